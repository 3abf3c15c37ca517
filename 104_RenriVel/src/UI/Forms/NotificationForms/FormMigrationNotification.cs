/*
 * Shows a notification with three choices (yes, no and later) on top of the generic notification
 * form, and turns each button press into a public event. Each press removes the current
 * notification before raising its event, so handlers run after it is gone. The title and branded
 * content are filled in whenever a notification becomes current. Layout shrinks the content area
 * so that it ends where the button row starts.
 */
using System;
using System.Windows.Forms;
using RenriVel.Resources.UI;

namespace RenriVel.UI.Forms.NotificationForms
{
    public partial class FormMigrationNotification : FormGenericNotification
    {
        /// <summary>
        /// Stays false until the constructor ends, because InitializeComponent triggers layout
        /// before the button panel is in place; OnLayout adjusts the content height only once this
        /// is true.
        /// </summary>
        bool loaded = false;

        protected override string NotificationDisplayName 
        {
            get 
            {
                return RenriVel.Resources.UI.Notifications.Updates;
            }
        }

        public event EventHandler YesClicked;
        public event EventHandler NoClicked;
        public event EventHandler LaterClicked;

        public FormMigrationNotification()
        {
            InitializeComponent();

            button_Yes.Click += delegate(object sender, EventArgs e)
            {
                Yes();
            };

            button_No.Click += delegate(object sender, EventArgs e)
            {
                No();
            };

            button_Later.Click += delegate(object sender, EventArgs e)
            {
                Later();
            };

            autoHide = false;

            loaded = true;
        }

        protected override void OnDisplayedNotificationChanged(EventArgs e)
        {
            // With no current notification, nothing is filled in and the base handler is skipped
            // as well.
            if (CurrentNotification == null)
                return;

            Title = RenriVel.Resources.UI.Notifications.MigrationTitle;
            Content = String.Format(RenriVel.Resources.UI.Notifications.PreviousVersion, BrandingUtils.BrandName);

            base.OnDisplayedNotificationChanged(e);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            // Example: a content top of 40 and a panel top of 120 give a content height of 80, so
            // the text stops above the buttons.
            if (loaded)
                contentRect.Height = tableLayoutPanel1.Top - contentRect.Top;
        }

        protected void Yes()
        {
            removeCurrentNotification();

            if (YesClicked != null)
                YesClicked(this, EventArgs.Empty);
        }

        protected void No()
        {
            removeCurrentNotification();

            if (NoClicked != null)
                NoClicked(this, EventArgs.Empty);
        }

        protected void Later()
        {
            removeCurrentNotification();

            if (LaterClicked != null)
                LaterClicked(this, EventArgs.Empty);
        }
    }
}
