/*
 * Shows a popup for an IMPairingInfo item on its first connection, offering Import and Pair, Pair,
 * and Dismiss. Text and image depend on the item's account: without one it shows the Skype
 * first-connection text, and with one it names the Jabber account. In the Jabber case it also
 * subscribes to that account's configuration changes so the popup hides once the account reports
 * Deleted. Each button captures the item, removes the notification and raises its own event with
 * that item. Dispose detaches the configuration handler from the account that is current at that
 * moment.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;

using RenriVel.UI.Controls;
using RenriVel.Resources;
using RenriVel.IM;
using RenriVel.Accounts;

namespace RenriVel.UI.Forms.NotificationForms
{
    public class FormIMPairingNotification : FormGenericNotification
    {
        /// <summary>
        /// Keeps OnLayout from repositioning buttons during InitializeComponent's PerformLayout; it
        /// is set only at the end of the constructor.
        /// </summary>
        private bool loaded;
        ControlButtonAutoSize button_Import;
        ControlButtonAutoSize button_Pair;
        ControlButtonAutoSize button_Dismiss;

        public event EventHandler<IMPairingEventArgs> ImportAndPairClicked;
        public event EventHandler<IMPairingEventArgs> PairClicked;
        public event EventHandler<IMPairingEventArgs> DismissClicked;

        public IMPairingInfo CurrentNotification
        {
            get
            {
                return base.CurrentNotification?.Item as IMPairingInfo;
            }
        }

        /// <summary>
        /// When the displayed item is pairing info, its Account is returned even if it is null. The
        /// base value is used only when the item is not pairing info.
        /// </summary>
        public override IAccount CurrentNotificationAccount
        {
            get
            {
                IMPairingInfo info = CurrentNotification;
                if (info != null)
                {
                    return info.Account;
                }
                else
                {
                    return base.CurrentNotificationAccount;
                }
            }
        }

        protected override string NotificationDisplayName
        {
            get
            {
                return Resources.UI.Notifications.IMPairing;
            }
        }

        public override bool HideAfterAppDeactivated
        {
            get
            {
                return true;
            }
        }

        public FormIMPairingNotification()
        {
            InitializeComponent();

            autoHide = false;

            this.loaded = true;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager componentCountainer =
                new System.ComponentModel.ComponentResourceManager(typeof(FormIMPairingNotification));

            this.button_Import = new ControlButtonAutoSize();
            this.button_Pair = new ControlButtonAutoSize();
            this.button_Dismiss = new ControlButtonAutoSize();
            this.SuspendLayout();
            // 
            // button_Import
            // 
            componentCountainer.ApplyResources(this.button_Import, "button_Import");
            this.button_Import.BackColor = Color.Transparent;
            this.button_Import.BackgroundImageCornerPixels = 5;
            this.button_Import.BitmapSource = global::RenriVel.Properties.Resources.btnBlue;
            this.button_Import.DisabledBitmapSource = null;
            this.button_Import.ForeColor = Color.White;
            this.button_Import.Image = null;
            this.button_Import.Name = "button_Import";
            this.button_Import.Type = RenriVel.UI.Controls.controlButton.ButtonType.PushAndHighlight;
            this.button_Import.Click += new System.EventHandler(this.buttonImportAndPair_Click);
            // 
            // button_Pair
            // 
            componentCountainer.ApplyResources(this.button_Pair, "button_Pair");
            this.button_Pair.BackColor = Color.Transparent;
            this.button_Pair.BackgroundImageCornerPixels = 5;
            this.button_Pair.BitmapSource = global::RenriVel.Properties.Resources.btnBlue;
            this.button_Pair.DisabledBitmapSource = null;
            this.button_Pair.ForeColor = Color.White;
            this.button_Pair.Image = null;
            this.button_Pair.Name = "button_Pair";
            this.button_Pair.Type = RenriVel.UI.Controls.controlButton.ButtonType.PushAndHighlight;
            this.button_Pair.Click += new System.EventHandler(this.buttonPair_Click);
            // 
            // button_Dismiss
            // 
            componentCountainer.ApplyResources(this.button_Dismiss, "button_Dismiss");
            this.button_Dismiss.BackColor = Color.Transparent;
            this.button_Dismiss.BackgroundImageCornerPixels = 5;
            this.button_Dismiss.BitmapSource = global::RenriVel.Properties.Resources.btnBlue;
            this.button_Dismiss.DisabledBitmapSource = null;
            this.button_Dismiss.ForeColor = Color.White;
            this.button_Dismiss.Image = null;
            this.button_Dismiss.Name = "button_Dismiss";
            this.button_Dismiss.Type = RenriVel.UI.Controls.controlButton.ButtonType.PushAndHighlight;
            this.button_Dismiss.Click += new System.EventHandler(this.buttonDismiss_Click);
            // 
            // FormIMPairingNotification
            // 
            componentCountainer.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button_Import);
            this.Controls.Add(this.button_Pair);
            this.Controls.Add(this.button_Dismiss);
            this.Name = "FormIMPairingNotification";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Only the account returned at disposal is detached. Removing a delegate that is not
        /// subscribed has no effect in .NET.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing && CurrentNotificationAccount != null)
            {
                CurrentNotificationAccount.Configuration.PropertyChanged -=
                    new PropertyChangedEventHandler(Configuration_PropertyChanged);
            }
        }

        protected override void OnDisplayedNotificationChanged(EventArgs e)
        {
            if (CurrentNotification == null)
            {
                return;
            }

            // A null account selects the Skype texts and image, and no configuration handler is
            // attached in this branch.
            if (CurrentNotification.Account == null)
            {
                this.Title = Resources.SkypeInterop.FirstConnectionToSkype;
                this.Content = Resources.SkypeInterop.YouConnectedToSkypeFirstTime;
                this.Image = RenriVel.Properties.Resources.skype1;
            }
            else
            {
                this.Title = String.Format(Resources.UI.Forms.FirstConnectionToJabber,
                                           CurrentNotification.Account.Configuration.AccountName);
                this.Content = Resources.UI.Forms.ClientConnectedToJabberFirstTime;
                this.Image = RenriVel.Properties.Resources.account_jabber;
                // The handler lets the popup react when this account's configuration reports it
                // was deleted.
                CurrentNotification.Account.Configuration.PropertyChanged +=
                    new PropertyChangedEventHandler(Configuration_PropertyChanged);
            }

            base.OnDisplayedNotificationChanged(e);
        }

        /// <summary>
        /// Only the exact property name "Deleted" matters. Hide is queued through SafeBeginInvoke
        /// instead of being called directly, because the event is raised on whichever thread
        /// changes the configuration.
        /// </summary>
        private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Deleted")
            {
                this.SafeBeginInvoke(new MethodInvoker(delegate()
                {
                    this.Hide();
                }));
            }
        }

        private void buttonImportAndPair_Click(object sender, EventArgs e)
        {
            // The item is read before removal so the event still carries the pairing info that was
            // shown. Nothing happens when no pairing info is displayed.
            IMPairingInfo info = CurrentNotification;

            if (info != null)
            {
                removeCurrentNotification();

                if (ImportAndPairClicked != null && info != null)
                {
                    this.ImportAndPairClicked(this, new IMPairingEventArgs(info));
                }
            }
        }

        private void buttonPair_Click(object sender, EventArgs e)
        {
            // Same capture, remove and raise order as Import and Pair, raising PairClicked.
            IMPairingInfo info = CurrentNotification;

            if (info != null)
            {
                removeCurrentNotification();

                if (PairClicked != null && info != null)
                {
                    this.PairClicked(this, new IMPairingEventArgs(info));
                }
            }
        }

        private void buttonDismiss_Click(object sender, EventArgs e)
        {
            // Same capture, remove and raise order as Import and Pair, raising DismissClicked.
            IMPairingInfo info = CurrentNotification;

            if (info != null)
            {
                removeCurrentNotification();

                if (DismissClicked != null && info != null)
                {
                    this.DismissClicked(this, new IMPairingEventArgs(info));
                }
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            if (loaded)
            {
                // The text area ends at the top of the button row, which is taken from Pair's top.
                this.contentRect.Height = this.button_Pair.Top - this.contentRect.Top;

                // Buttons are chained from the right edge with 5-pixel gaps. With Width 300, right
                // padding 10 and widths Dismiss 80, Pair 60 and Import 100, the left edges are
                // 209, 144 and 39.
                this.button_Dismiss.Left = this.Width - this.Padding.Right - this.button_Dismiss.Width - 1;
                this.button_Pair.Left = this.button_Dismiss.Left - 5 - this.button_Pair.Width;
                this.button_Import.Left = this.button_Pair.Left - 5 - this.button_Import.Width;
            }
        }
    }

    /// <summary>
    /// Read-only wrapper passing the displayed IMPairingInfo to the three button events'
    /// subscribers.
    /// </summary>
    public class IMPairingEventArgs : EventArgs
    {
        IMPairingInfo info;

        public IMPairingEventArgs(IMPairingInfo info)
        {
            this.info = info;
        }

        public IMPairingInfo Info
        {
            get
            {
                return this.info;
            }
        }
    }
}
