/*
 * Settings page for a keybook on/off flag, plus a certificate search by email address.
 * LoadSettings reads the flag (default true) and adds every non-empty address from the mail
 * accounts to the search combo. The search group is visible only while the flag is checked. A
 * search runs as a long operation and then opens a certificate management dialog or a not-found
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Resources;
using RenriVel.Security;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Controls.SettingsControls
{
    public partial class ControlSettingsSigningKeybook : ControlSettingsBase
    {
        public const string SettingsEnableKeybookSupport = "EnableKeybook";

        public ControlSettingsSigningKeybook()
        {
            InitializeComponent();
        }

        public override void LoadSettings()
        {
            check_KeybookEnabled.Checked = Program.Settings.GetValue(SettingsEnableKeybookSupport, true);
            foreach (var account in Program.AccountManager.Accounts.OfType<MailAccount>())
            {
                combo_SearchEmail.Items.AddRange(
                    account.MailAddresses.Where(ma => !ma.Address.IsNullOrEmpty())
                        .Select(ma => ma.Address).ToArray());
            }
            // Visibility is set directly so it matches the loaded value even if no change event
            // fires.
            group_Search.Visible = check_KeybookEnabled.Checked;
        }

        protected override Dictionary<string, Control[]> GetAllowedControls()
        {
            var dict = new Dictionary<string, Control[]>();
            // Only the enable checkbox is tied to a settings key; the search controls have none.
            dict.Add(SettingsEnableKeybookSupport, new Control[] {check_KeybookEnabled});
            return dict;
        }

        public override void SaveSettingsInternal()
        {
            Program.Settings.SetValue(SettingsEnableKeybookSupport, check_KeybookEnabled.Checked);
        }

        private void check_KeybookEnabled_CheckedChanged(object sender, EventArgs e)
        {
            group_Search.Visible = check_KeybookEnabled.Checked;
        }

        private void button_Search_Search_Click(object sender, EventArgs e)
        {
            string selectedEmail = combo_SearchEmail.Text;
            // Blank or whitespace-only text does nothing.
            if (!selectedEmail.IsNullOrEmptyOrWhitespace())
            {
                var certificates =
                    Program.LongOperationService.AwaitTaskAsLongOperation(RenriVel.Resources.UI.Forms.CertificateLoading,
                        ct =>
                            Program.CertificateStorageService.SearchForCertificatesAsync(selectedEmail, ct));
                // A null result shows nothing. An empty result shows the not-found message with
                // the address. Any certificates open the management dialog, which is disposed
                // after it closes.
                if (certificates != null && certificates.Any())
                {
                    using (var formCertificates = new FormManageCertificates(Program.CertificateStorageService, certificates.Select(c => c.Certificate).ToList(), selectedEmail))
                    {
                        formCertificates.ShowDialog();
                    }
                }
                else if (certificates != null)
                {
                    RenriVel.Common.UI.MessageBox.Show(this,
                        string.Format(Security_base.emKeybookSearchNotFoundMessageBoxDescriptonWithEmail, selectedEmail),
                        Security_base.eMKeybookSearchNotFoundMessageBoxTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Enter anywhere on this page runs the search and is consumed, so it goes no further.
            if (keyData == Keys.Enter)
            {
                this.button_Search_Search_Click(this, new EventArgs());
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
