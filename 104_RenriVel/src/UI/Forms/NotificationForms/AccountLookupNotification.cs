/*
 * Shows a popup for an AccountLookupInfo item held as the base form's current notification, with
 * Yes, No and Postpone buttons. Each button takes the shown item, removes the notification and
 * then raises its own event carrying that item, so subscribers decide what each answer means. The
 * popup does not auto-hide but hides when the application is deactivated. Layout keeps Yes and No
 * right-aligned and stops the text area at the top of the button row.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RenriVel.UI.Controls;
using RenriVel.Resources;
using RenriVel.Accounts;

namespace RenriVel.UI.Forms.NotificationForms
{
    public class FormAccountLookupNotification : FormGenericNotification
    {
        /// <summary>
        /// InitializeComponent ends with PerformLayout, which runs OnLayout. The flag is set only
        /// after that, so the button positioning in OnLayout waits until construction has finished.
        /// </summary>
        private bool loaded;
        private ControlButtonAutoSize button_Postpone;
        private ControlButtonAutoSize button_No;
        private ControlButtonAutoSize button_Yes;

        public event EventHandler<AccountLookupInfoEventArgs> YesClicked;
        public event EventHandler<AccountLookupInfoEventArgs> NoClicked;
        public event EventHandler<AccountLookupInfoEventArgs> PostponeClicked;

        /// <summary>
        /// Null when the base notification does not carry an AccountLookupInfo; the button handlers then do
        /// nothing.
        /// </summary>
        public AccountLookupInfo CurrentNotification
        {
            get
            {
                // The cast yields null when there is no current notification or its item is of
                // another type.
                return base.CurrentNotification?.Item as AccountLookupInfo;
            }
        }

        public override bool HideAfterAppDeactivated
        {
            get
            {
                return true;
            }
        }

        public FormAccountLookupNotification()
        {
            InitializeComponent();

            autoHide = false;

            this.loaded = true;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager componentCountainer =
                new System.ComponentModel.ComponentResourceManager(typeof(FormAccountLookupNotification));

            this.button_Postpone = new ControlButtonAutoSize();
            this.button_No = new ControlButtonAutoSize();
            this.button_Yes = new ControlButtonAutoSize();
            this.SuspendLayout();
            // 
            // button_Postpone
            // 
            componentCountainer.ApplyResources(this.button_Postpone, "button_Postpone");
            this.button_Postpone.BackColor = Color.Transparent;
            this.button_Postpone.BackgroundImageCornerPixels = 5;
            this.button_Postpone.BitmapSource = global::RenriVel.Properties.Resources.btnBlue;
            this.button_Postpone.DisabledBitmapSource = null;
            this.button_Postpone.ForeColor = Color.White;
            this.button_Postpone.Image = null;
            this.button_Postpone.Name = "button_Postpone";
            this.button_Postpone.Type = RenriVel.UI.Controls.controlButton.ButtonType.PushAndHighlight;
            this.button_Postpone.Click += new System.EventHandler(this.buttonPostpone_Click);
            // 
            // button_No
            // 
            componentCountainer.ApplyResources(this.button_No, "button_No");
            this.button_No.BackColor = Color.Transparent;
            this.button_No.BackgroundImageCornerPixels = 5;
            this.button_No.BitmapSource = global::RenriVel.Properties.Resources.btnBlue;
            this.button_No.DisabledBitmapSource = null;
            this.button_No.ForeColor = Color.White;
            this.button_No.Image = null;
            this.button_No.Name = "button_No";
            this.button_No.Type = RenriVel.UI.Controls.controlButton.ButtonType.PushAndHighlight;
            this.button_No.Click += new System.EventHandler(this.buttonNo_Click);
            // 
            // button_Yes
            // 
            componentCountainer.ApplyResources(this.button_Yes, "button_Yes");
            this.button_Yes.BackColor = Color.Transparent;
            this.button_Yes.BackgroundImageCornerPixels = 5;
            this.button_Yes.BitmapSource = global::RenriVel.Properties.Resources.btnBlue;
            this.button_Yes.DisabledBitmapSource = null;
            this.button_Yes.ForeColor = Color.White;
            this.button_Yes.Image = null;
            this.button_Yes.Name = "button_Yes";
            this.button_Yes.Type = RenriVel.UI.Controls.controlButton.ButtonType.PushAndHighlight;
            this.button_Yes.Click += new System.EventHandler(this.buttonYes_Click);
            // 
            // FormAccountLookupNotification
            // 
            componentCountainer.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button_Yes);
            this.Controls.Add(this.button_No);
            this.Controls.Add(this.button_Postpone);
            this.Name = "FormAccountLookupNotification";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Returns without calling the base when the item is not account lookup info, so no content
        /// is set and the base handler does not run. The content format takes the brand name, mail
        /// address and service name as arguments 0, 1 and 2.
        /// </summary>
        protected override void OnDisplayedNotificationChanged(EventArgs e)
        {
            if (CurrentNotification == null)
            {
                return;
            }

            this.Title = string.Format(Resources.UI.Notifications.AccountFoundTitle, CurrentNotification.ServiceName);
            this.Content = string.Format(Resources.UI.Notifications.AccountMessage,
                                         BrandingUtils.BrandName, CurrentNotification.MailAddress,
                                         CurrentNotification.ServiceName);

            // A new 32 by 32 bitmap is drawn from the application icon on each change, scaling the
            // icon to fill it, because Image takes a bitmap rather than an icon.
            Bitmap img = new Bitmap(32, 32);
            using (Graphics gfx = Graphics.FromImage(img))
            {
                gfx.DrawIcon(BrandingUtils.ApplicationIcon, new Rectangle(0, 0, 32, 32));
            }

            this.Image = img;

            base.OnDisplayedNotificationChanged(e);
        }

        private void buttonYes_Click(object sender, EventArgs e)
        {
            if (CurrentNotification == null)
            {
                return;
            }

            // The args are built before removal so they hold the item that was displayed, whatever
            // removal does to the base's current notification.
            AccountLookupInfoEventArgs args = new AccountLookupInfoEventArgs(CurrentNotification);

            removeCurrentNotification();

            if (YesClicked != null)
            {
                YesClicked(this, args);
            }
        }

        /// <summary>
        /// Same order as Yes: capture the item, remove the notification, then raise NoClicked.
        /// </summary>
        private void buttonNo_Click(object sender, EventArgs e)
        {
            if (CurrentNotification == null)
            {
                return;
            }

            AccountLookupInfoEventArgs args = new AccountLookupInfoEventArgs(CurrentNotification);

            removeCurrentNotification();

            if (NoClicked != null)
            {
                NoClicked(this, args);
            }
        }

        /// <summary>
        /// Same order as Yes: capture the item, remove the notification, then raise
        /// PostponeClicked.
        /// </summary>
        private void buttonPostpone_Click(object sender, EventArgs e)
        {
            if (CurrentNotification == null)
            {
                return;
            }

            AccountLookupInfoEventArgs args = new AccountLookupInfoEventArgs(CurrentNotification);

            removeCurrentNotification();

            if (PostponeClicked != null)
            {
                PostponeClicked(this, args);
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            if (loaded)
            {
                // The text area ends where the button row starts: with a content top of 40 and Yes
                // at top 90, the height becomes 50.
                this.contentRect.Height = this.button_Yes.Top - this.contentRect.Top;

                // No sits flush with the right padding, and Yes sits 5 pixels to its left.
                // Postpone is not moved and keeps its resource position.
                this.button_No.Left = this.Width - this.Padding.Right - this.button_No.Width;
                this.button_Yes.Left = this.button_No.Left - 5 - this.button_Yes.Width;
            }
        }
    }

    /// <summary>
    /// Read-only wrapper passing the displayed AccountLookupInfo to the Yes, No and Postpone
    /// subscribers.
    /// </summary>
    public class AccountLookupInfoEventArgs : EventArgs
    {
        private AccountLookupInfo info;

        public AccountLookupInfoEventArgs(AccountLookupInfo info)
        {
            this.info = info;
        }

        public AccountLookupInfo Info
        {
            get
            {
                return this.info;
            }
        }
    }
}
