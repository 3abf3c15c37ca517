using RenriVel.Common.UI;
using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Controls;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// The attachment history of a contact or of a mail address in a window of its own, as the
    /// address menu of the message detail opens it (beside the communication history window).
    /// </summary>
    public class formAttachmentHistory : BorderlessBaseForm
    {
        private readonly ControlAttachmentHistory controlAttachmentHistory;

        private formAttachmentHistory()
        {
            this.controlAttachmentHistory = new ControlAttachmentHistory { Dock = DockStyle.Fill };
            this.Controls.Add(this.controlAttachmentHistory);

            if (!UIUtils.DesignMode)
            {
                this.Icon = BrandingUtils.ApplicationIcon;
            }
        }

        public formAttachmentHistory(ContactItem contact) : this()
        {
            this.controlAttachmentHistory.SetOwner(contact);
            this.Text = string.Format(Resources.UI.Forms.AttachmentHistoryTitle, contact.Caption);
        }

        public formAttachmentHistory(MailAddress mailaddress) : this()
        {
            this.controlAttachmentHistory.SetOwner(mailaddress);
            this.Text = string.Format(Resources.UI.Forms.AttachmentHistoryTitle, mailaddress.ToString());
        }

        /// <summary>Escape closes the window from any focused child.</summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData & Keys.KeyCode) == Keys.Escape)
            {
                this.Close();
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }
    }
}
