/*
 * Builds a notification pop-up with one Dismiss button in its bottom-right corner; clicking it
 * raises Dismiss with this form as the sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Forms.NotificationForms
{
    /// <summary>
    /// Pop-up of a mail reminder: the reminder's title and detail, with a Dismiss button that
    /// raises <see cref="Dismiss"/>.
    /// </summary>
    public class FormMailReminderNotification : FormGenericNotification
    {
        private ControlButtonAutoSize button_Dismiss;

        /// <summary>Raised when the user dismisses the reminder.</summary>
        public event EventHandler Dismiss;

        protected override string NotificationDisplayName => Resources.UI.Notifications.Reminder;

        public FormMailReminderNotification()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The button's position comes from its current width and height, 10 pixels from the right
        /// and bottom edges, and its bottom-right anchor keeps that gap when the form resizes.
        /// </summary>
        private void InitializeComponent()
        {
            ((ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            button_Dismiss = new ControlButtonAutoSize();
            button_Dismiss.BackColor = Color.Transparent;
            button_Dismiss.BackgroundImageCornerPixels = 5;
            button_Dismiss.BitmapSource = RenriVel.Properties.Resources.btnBlue;
            button_Dismiss.DisabledBitmapSource = null;
            button_Dismiss.ForeColor = Color.White;
            button_Dismiss.Image = null;
            button_Dismiss.Name = "button_Dismiss";
            button_Dismiss.Text = Resources.UI.Notifications.Dismiss;
            button_Dismiss.Type = RenriVel.UI.Controls.controlButton.ButtonType.PushAndHighlight;
            button_Dismiss.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button_Dismiss.Click += (object sender, EventArgs e) => Dismiss?.Invoke(this, EventArgs.Empty);
            AutoScaleDimensions = new SizeF(96F, 96F);
            ClientSize = new Size(310, 115);
            Controls.Add(button_Dismiss);
            button_Dismiss.Location = new Point(ClientSize.Width - button_Dismiss.Width - 10, ClientSize.Height - button_Dismiss.Height - 10);
            Name = "FormMailReminderNotification";
            ((ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
