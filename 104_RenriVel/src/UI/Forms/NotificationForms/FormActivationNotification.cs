/*
 * Shows an activation-key notification with Yes and No buttons and turns their clicks into the
 * YesClicked and NoClicked events. The constructor wires the designer buttons and clears the
 * inherited autoHide flag. OnDisplayedNotificationChanged fills in the title and content text each
 * time a notification is displayed. OnLayout shortens the content area so that it ends above the
 * button row.
 */
using RenriVel.UI.Controls;
using Win = System.Windows.Forms;

namespace RenriVel.UI.Forms.NotificationForms
{
    public partial class FormActivationNotification : FormGenericNotification
    {
        public event System.EventHandler<System.EventArgs> YesClicked;
        public event System.EventHandler<System.EventArgs> NoClicked;

        /// <summary>
        /// Set only at the end of the constructor, so layout passes raised before then, including
        /// those during InitializeComponent, leave contentRect unchanged.
        /// </summary>
        private readonly bool loaded;
        protected override string NotificationDisplayName => Resources.UI.Notifications.Activation;

        public FormActivationNotification()
        {
            InitializeComponent();

            button_Yes.Click += (sender, e) => Yes();
            button_No.Click += (sender, e) => No();

            autoHide = false;
            loaded = true;
        }

        protected override void OnDisplayedNotificationChanged(System.EventArgs e)
        {
            // Without a current notification the text is left as it is and the base handler is not
            // called.
            if (CurrentNotification == null)
                return;

            Title = Resources.UI.Notifications.ActivationKeyDetected;
            Content = string.Format(Resources.UI.Notifications.ActivationKeyReceived, BrandingUtils.ShortBrandName);
            base.OnDisplayedNotificationChanged(e);
        }

        protected override void OnLayout(Win.LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // Cuts the content height so the content ends where the button panel starts. For
            // example, contentRect.Top 40 and tableLayoutPanel1.Top 120 give a height of 80.
            if (loaded)
                contentRect.Height = tableLayoutPanel1.Top - contentRect.Top;
        }

        protected void Yes()
        {
            // A click is ignored when no notification is displayed or when the event has no
            // subscribers.
            if (CurrentNotification != null && YesClicked != null)
            {
                var args = new System.EventArgs();
                YesClicked(this, args);
            }
        }

        protected void No()
        {
            if (CurrentNotification != null && NoClicked != null)
            {
                var args = new System.EventArgs();
                NoClicked(this, args);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
