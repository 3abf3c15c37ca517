/*
 * Lets the user pick which kinds of settings data go into a QR code export, and turns those picks
 * into a SettingsExport that the inherited FormQRExport gets through GetExporter. The constructor
 * adds each checkbox to both the shared checkboxes list and the inherited options panel. It then
 * wires handlers that disable and clear sub-options when their parent option is unchecked, and
 * makes every checkbox refresh the export button. Last, it hides and unchecks each option with
 * nothing to export and pre-checks the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Exporters.Settings;
using RenriVel.Resources.UI;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Snippet;

namespace RenriVel.UI.Forms
{
    public class FormSettingsQRExport : FormQRExport
    {
        private readonly ControlCheckBox checkIncludeSettings = new ControlCheckBox() { Checked = true, Text = QRCodeExport.Settings_IncludeSettingsOption };
        private readonly ControlCheckBox checkIncludeAccounts = new ControlCheckBox() { Text = QRCodeExport.Settings_IncludeAccountsOption };
        /// <summary>
        /// The 25-pixel left margin indents this option under the accounts option, and the avatars
        /// and private-keys options get the same indent.
        /// </summary>
        private readonly ControlCheckBox checkIncludeAccountPasswords = new ControlCheckBox() { Margin = new Padding(25, 5, 3, 5), Text = QRCodeExport.Account_IncludePasswordsOption };
        private readonly ControlCheckBox checkIncludeAccountAvatars = new ControlCheckBox() { Margin = new Padding(25, 5, 3, 5), Text = QRCodeExport.Account_IncludeAvatarsOption };
        private readonly ControlCheckBox checkIncludeTags = new ControlCheckBox() { Text = QRCodeExport.Settings_IncludeTagsOption };
        private readonly ControlCheckBox checkIncludeCertificates = new ControlCheckBox() { Text = QRCodeExport.Settings_IncludeCertificatesOption };
        /// <summary>
        /// Starts disabled and is only enabled by the certificates CheckedChanged handler below.
        /// </summary>
        private readonly ControlCheckBox checkIncludePrivateKeys = new ControlCheckBox() { Enabled = false, Margin = new Padding(25, 5, 3, 5), Text = QRCodeExport.Settings_IncludePrivateKeysOption };
        private readonly ControlCheckBox checkIncludeTemplates = new ControlCheckBox() { Text = QRCodeExport.Settings_IncludeTemplatesOption };
        private readonly ControlCheckBox checkIncludeSignatures = new ControlCheckBox() { Text = QRCodeExport.Settings_IncludeSignaturesOption };
        private readonly ControlCheckBox checkIncludeQuicktexts = new ControlCheckBox() { Text = QRCodeExport.Settings_IncludeQuicktextsOption };
        private readonly ControlCheckBox checkIncludeSearchFolders = new ControlCheckBox() { Text = QRCodeExport.Settings_IncludeSearchFoldersOption };
        private readonly ControlCheckBox checkIncludeBlacklist = new ControlCheckBox() { Checked = true, Text = QRCodeExport.Settings_IncludeBlacklistOption };

        /// <summary>
        /// Holds the checkboxes in the order they were added to the panel, and is the set
        /// UpdateExportButtonEnabled scans.
        /// </summary>
        private readonly List<ControlCheckBox> checkboxes = new List<ControlCheckBox>();

        public FormSettingsQRExport()
        {
            // In the designer the constructor stops here, so the panel gets no checkboxes.
            if (UIUtils.DesignMode)
            {
                return;
            }

            // Layout stays suspended while controls are added and their visibility changes, and is
            // resumed once at the end.
            SuspendLayout();

            labelCaption.Text = QRCodeExport.Settings_Title;
            labelDescription.Text = QRCodeExport.Settings_Description;

            AddCheckbox(checkIncludeSettings);

            AddCheckbox(checkIncludeAccounts);
            AddCheckbox(checkIncludeAccountPasswords);
            AddCheckbox(checkIncludeAccountAvatars);

            AddCheckbox(checkIncludeTags);
            AddCheckbox(checkIncludeCertificates);
            AddCheckbox(checkIncludePrivateKeys);
            AddCheckbox(checkIncludeTemplates);
            AddCheckbox(checkIncludeSignatures);
            AddCheckbox(checkIncludeQuicktexts);

            AddCheckbox(checkIncludeSearchFolders);

            AddCheckbox(checkIncludeBlacklist);

            // These handlers are attached before the availability checks below, so a Checked
            // change made there also updates the dependent boxes.
            checkIncludeCertificates.CheckedChanged += new EventHandler((s, e) =>
            {
                checkIncludePrivateKeys.Enabled = checkIncludeCertificates.Checked;
                if(!checkIncludeCertificates.Checked)
                {
                    checkIncludePrivateKeys.Checked = false;
                }
            });

            checkIncludeAccounts.CheckedChanged += new EventHandler((s, e) =>
            {
                // The chained assignment gives passwords and avatars the same Enabled state,
                // following the accounts option.
                checkIncludeAccountAvatars.Enabled = checkIncludeAccountPasswords.Enabled = checkIncludeAccounts.Checked;

                if(!checkIncludeAccounts.Checked)
                {
                    checkIncludeAccountPasswords.Checked = false;
                    checkIncludeAccountAvatars.Checked = false;
                }
            });

            // Covers sub-options too, so checking only a sub-option still counts toward enabling
            // export.
            foreach(ControlCheckBox ch in checkboxes)
            {
                ch.CheckedChanged += new EventHandler((s, e) => UpdateExportButtonEnabled());
            }

            // The probe exporter uses ReferencedByAccountsOnly, the same set GetExporter asks for
            // when certificates are checked, so the option only shows when that export has
            // candidates.
            bool certAvailable = false;
            bool keyAvailable = false;

            (certAvailable, keyAvailable) = new SettingsExport() { ExportCertificates = ExportSet.ReferencedByAccountsOnly }.HasCertificateCandidatesForExport();
            // Visible and Checked get the same value, so an option with data is shown pre-checked
            // and one without is hidden and unchecked; private keys need both a certificate and a
            // key.
            checkIncludeCertificates.Visible = checkIncludeCertificates.Checked = certAvailable;
            checkIncludePrivateKeys.Visible = checkIncludePrivateKeys.Checked = certAvailable && keyAvailable;

            bool accountsAvailable = Program.AccountManager.Accounts.Any();
            checkIncludeAccounts.Visible = checkIncludeAccounts.Checked = accountsAvailable;
            checkIncludeAccountPasswords.Visible = checkIncludeAccountPasswords.Checked = accountsAvailable;
            // Avatars only show when at least one account configuration implements
            // IAccountConfigurationWithAvatar and has a non-null Avatar.
            checkIncludeAccountAvatars.Visible = checkIncludeAccountAvatars.Checked = accountsAvailable && Program.AccountManager.Accounts.Any(a => a.Configuration is IAccountConfigurationWithAvatar avatar && avatar.Avatar != null);

            checkIncludeTemplates.Visible = checkIncludeTemplates.Checked = Program.Templates.Count > 0;
            // Only signatures with no Account count here.
            checkIncludeSignatures.Visible = checkIncludeSignatures.Checked = Program.Snippets.Signatures.Any(s => s.Account == null);

            checkIncludeQuicktexts.Visible = checkIncludeQuicktexts.Checked = Program.Snippets.QuickTexts.Any();

            // Search folders count if any of the five item types has at least one subfolder under
            // its search-folder root.
            checkIncludeSearchFolders.Visible = checkIncludeSearchFolders.Checked = Program.AccountManager.GetSearchFolderRoot(ItemType.Mail).Subfolders.Any() ||
                                                                                                Program.AccountManager.GetSearchFolderRoot(ItemType.Task).Subfolders.Any() ||
                                                                                                Program.AccountManager.GetSearchFolderRoot(ItemType.Event).Subfolders.Any() ||
                                                                                                Program.AccountManager.GetSearchFolderRoot(ItemType.Note).Subfolders.Any() ||
                                                                                                Program.AccountManager.GetSearchFolderRoot(ItemType.Contact).Subfolders.Any();

            UpdateExportButtonEnabled();

            ResumeLayout(true);
        }

        /// <summary>
        /// Recomputes the button state once Visible is true, so hidden checkboxes stop counting.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            UpdateExportButtonEnabled();
        }

        private void UpdateExportButtonEnabled()
        {
            // Before the form is shown, Visible is false, so any checked box counts even if
            // hidden; afterward only checked and visible boxes count. Example: if Settings and
            // Blacklist are both unchecked and only hidden boxes are checked, export is enabled in
            // the constructor but disabled after OnShown.
            buttonExport.Enabled = checkboxes.Any(ch => ch.Checked && (!Visible || ch.Visible));
        }

        /// <summary>
        /// Maps the checkboxes onto an exporter that always uses custom-password encryption. The
        /// passwords option controls both password export and OAuth refresh tokens. Signatures and
        /// templates share one ExportSet value that is set when either is checked, with separate
        /// Include flags choosing between them. Search folders always cover all five folder types.
        /// </summary>
        protected override SettingsExport GetExporter()
        {
            return new SettingsExport()
            {
                Encryption = Encryption.EncryptedByCustomPassword,
                ExportSettings = checkIncludeSettings.Checked,
                ExportAccounts = checkIncludeAccounts.Checked,
                IncludeAvatars = checkIncludeAccountAvatars.Checked,
                IncludePassword = checkIncludeAccountPasswords.Checked ? PasswordExport.EncryptedByCustomPassword : PasswordExport.No,
                IncludeOAuthRefreshToken = checkIncludeAccountPasswords.Checked,
                ExportCategories = checkIncludeTags.Checked,
                ExportCertificates = checkIncludeCertificates.Checked ? ExportSet.ReferencedByAccountsOnly : ExportSet.None,
                ExportPrivateKeys = checkIncludePrivateKeys.Checked,
                ExportSignaturesAndTemplates = checkIncludeSignatures.Checked || checkIncludeTemplates.Checked ? ExportSet.ReferencedByAccountsOnly : ExportSet.None,
                IncludeSignatures = checkIncludeSignatures.Checked,
                IncludeTemplates = checkIncludeTemplates.Checked,
                ExportQuickTexts = checkIncludeQuicktexts.Checked,
                ExportSearchFolders = checkIncludeSearchFolders.Checked,
                SearchFoldersTypes = FolderType.Mail | FolderType.Task | FolderType.Event | FolderType.Note | FolderType.Contact,
                ExportBlacklist = checkIncludeBlacklist.Checked
            };
        }
        
        /// <summary>
        /// The list and the panel get the checkbox in the same call, so they stay in the same
        /// order.
        /// </summary>
        private void AddCheckbox(ControlCheckBox ch)
        {
            checkboxes.Add(ch);
            panelOptions.Controls.Add(ch);
        }
    }
}
