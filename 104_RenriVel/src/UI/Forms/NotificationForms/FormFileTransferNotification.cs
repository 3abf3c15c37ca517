/*
 * Shows a popup for an incoming file transfer, with the sender as title and the file name and
 * description as text, plus Accept and Decline buttons. Button clicks become AcceptIncomingFile or
 * DeclineIncomingFile events, raised only while the displayed item is a FileTransferInfo;
 * subscribers decide what to do with the file. The constructor turns autoHide off, and the layout
 * shrinks the text area so it ends above the button row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Contact;
using System.Diagnostics.CodeAnalysis;
using RenriVel.IM;

namespace RenriVel.UI.Forms.NotificationForms
{
    public class FormFileTransferNotification : FormGenericNotification
    {
        ControlToolStripButton button_Accept;
        ControlToolStripButton button_Decline;
        TableLayoutPanelEx tableLayoutPanel1;
        /// <summary>
        /// Set only at the end of the constructor, so layout passes fired inside
        /// InitializeComponent leave contentRect alone.
        /// </summary>
        readonly bool loaded;
        string contactDisplayName = string.Empty;

        /// <summary>
        /// Null when nothing is displayed or the displayed item is not a FileTransferInfo.
        /// </summary>
        public FileTransferInfo CurrentNotification =>
            base.CurrentNotification?.Item as FileTransferInfo;

        public event EventHandler DeclineIncomingFile;
        public event EventHandler AcceptIncomingFile;

        protected virtual void OnDeclineIncomingFile(EventArgs e)
        {
            DeclineIncomingFile?.Invoke(this, e);
        }

        protected virtual void OnAcceptIncomingFile(EventArgs e)
        {
            AcceptIncomingFile?.Invoke(this, e);
        }

        public override IAccount CurrentNotificationAccount
        {
            get
            {
                var notification = CurrentNotification;
                // Uses the transfer's own account only when a sender is present, otherwise the
                // base account.
                if(notification?.From != null)
                    return notification.Account;
                return base.CurrentNotificationAccount;
            }
        }

        protected override string NotificationDisplayName => Resources.UI.Notifications.IncomingFile;

        public FormFileTransferNotification()
        {
            InitializeComponent();
            autoHide = false;
            loaded = true;
            ImageList = MultiResImageResources.FileTransfer;
        }

        [MemberNotNull(nameof(button_Accept))]
        [MemberNotNull(nameof(button_Decline))]
        [MemberNotNull(nameof(tableLayoutPanel1))]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFileTransferNotification));
            button_Accept = new ControlToolStripButton();
            button_Decline = new ControlToolStripButton();
            tableLayoutPanel1 = new TableLayoutPanelEx();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // button_Accept
            // 
            resources.ApplyResources(this.button_Accept, "button_Accept");
            this.button_Accept.IsHighlighted = true;
            this.button_Accept.Name = "button_Accept";
            this.button_Accept.Style = ButtonDisplayStyle.ImageAndText;
            this.button_Accept.ToolStripStyle = false;
            this.button_Accept.Click += Accept;
            // 
            // button_Decline
            // 
            resources.ApplyResources(this.button_Decline, "button_Decline");
            this.button_Decline.Name = "button_Decline";
            this.button_Decline.Style = ButtonDisplayStyle.ImageAndText;
            this.button_Decline.ToolStripStyle = false;
            this.button_Decline.Click += Decline;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.Controls.Add(this.button_Decline, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.button_Accept, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.AllowImageInvert = true;
            resources.ApplyResources(this, "$this");
            Controls.Add(this.tableLayoutPanel1);
            HandCursorOverText = true;
            Name = "FormFileTransferNotification";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            if(loaded)
            {
                // Example: content top 30 and button row top 90 give a height of 60.
                contentRect.Height = tableLayoutPanel1.Top - contentRect.Top;
            }
        }

        protected override void OnDisplayedNotificationChanged(EventArgs e)
        {
            var notification = CurrentNotification;
            if(notification == null)
                return;
            contactDisplayName = notification.From.DisplayName;
            Title = contactDisplayName;
            // Three lines joined with CRLF: the incoming-file label, the file name, then the
            // description.
            Content =
                $"{Resources.UI.Notifications.IncomingFile}\r\n" +
                $"{notification.FileName}\r\n" +
                $"{notification.Description}";

            base.OnDisplayedNotificationChanged(e);
        }

        protected void Accept(object sender, EventArgs ea)
        {
            // A click with no file transfer displayed raises nothing.
            if(CurrentNotification != null)
                OnAcceptIncomingFile(EventArgs.Empty);
        }

        protected void Decline(object sender, EventArgs ea)
        {
            if(CurrentNotification != null)
                OnDeclineIncomingFile(EventArgs.Empty);
        }
    }
}
