/*
 * Shows authorization popups on the generic notification form, with a fixed 310x115 client size.
 * Outside designer mode the content area is limited to two text lines. DismissEventHandler invokes
 * the public Dismiss delegate.
 */
using RenriVel.Attachments;
using RenriVel.Common.UI;
using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Mail.Notifications;
using RenriVel.UI.Notifications;
using RenriVel.Utils;

namespace RenriVel.UI.Forms.NotificationForms
{
    public class FormOAuthNotification : FormGenericNotification
    {
        protected override string NotificationDisplayName
        {
            get { return RenriVel.Resources.UI.Notifications.Authorization; }
        }

        public EventHandler Dismiss;

        public FormOAuthNotification()
        {
            InitializeComponent();
        }

        void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            // 
            // FormOAuthNotification
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            ClientSize = new System.Drawing.Size(310, 115);
            Name = "FormOAuthNotification";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            if (UIUtils.DesignMode)
            {
                return;
            }

            contentRect.Height = (Font.Height * 2) + 2;
        }

        void DismissEventHandler(object sender, EventArgs ea)
        {
            // The delegate is copied to a local so it cannot become null between the check and the
            // call. The form itself is passed as sender.
            var h = Dismiss;
            if (h != null)
            {
                h(this, EventArgs.Empty);
            }
        }
    }
}
