/*
 * Settings page for three certificate lookup services: each can be switched on or off, and each
 * can search for certificates by email address. LoadSettings copies the stored flags into the
 * checkboxes, applies their visibility effects by calling the CheckedChanged handlers directly,
 * and fills every search box with the accounts' mail addresses. SaveSettingsInternal writes the
 * checkbox states back. Search buttons, the Enter key and the information links all find a
 * provider by comparing a fixed string with each service's Name.
 */
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Resources;
using RenriVel.Security.CertificateStorage;
using RenriVel.UI.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Controls.SettingsControls
{
    public class ControlSettingsKeyLookupServices : ControlSettingsBase
    {
        /// <summary>
        /// Keys that GetAllowedControls maps to the checkbox for each service.
        /// </summary>
        public const string SettingsEnableKeybookSupport = "EnableKeybook";
        public const string SettingsEnableKeysOpenPGPOrg = "EnableKeysOpenPGPOrg";
        public const string SettingsEnableProtonMail = "EnableProtonMail";

        private IContainer components;
        private TableLayoutPanel tableLayoutMain;
        private SeparatorBox group_keybook;
        private TableLayoutPanel tableLayoutKeybook;
        private SeparatorBox group_OpenPGPKeysOrg;
        private ControlCheckBox check_KeybookEnabled;
        private ComboBoxWithDataGrid combo_zenviLixSearchEmail;
        private ControlButton button_zenviLix_Search;
        private TableLayoutPanel tableLayoutKeysOpenPGPOrg;
        private ControlCheckBox check_KeysOpenPGPOrgEnabled;
        private ComboBoxWithDataGrid combo_KeysOpenPGPOrgSearchEmail;
        private ControlButton button_KeysOpenPGPOrg_Search;
        private SeparatorBox group_ProtonMail;
        private TableLayoutPanel tableLayoutProtonMail;
        private ControlCheckBox check_ProtonMailEnabled;
        private ComboBoxWithDataGrid combo_ProtonMailSearchEmail;
        private ControlButton button_ProtonMail_Search;
        private LinkLabelEx linkLabel_Keybook;
        private LinkLabelEx linkLabel_KeysOpenPGPOrg;
        private LinkLabelEx linkLabel_ProtonMail;

        #region ControlSettingsBase

        public ControlSettingsKeyLookupServices()
        {
            this.InitializeComponent();
            // The Keybook group is hidden unless the branding features include KeybookSupport, but
            // its checkbox is still loaded and saved either way.
            this.group_keybook.Visible = BrandingUtils.Features.HasFlag(ApplicationFeatures.KeybookSupport);
        }

        /// <summary>
        /// Expects one call per instance after construction, because AddRange appends and a second
        /// call would list every address twice.
        /// </summary>
        public override void LoadSettings()
        {
            // Load setting into controls.
            this.check_KeybookEnabled.Checked = Program.Settings.EnableKeybook;
            this.check_KeysOpenPGPOrgEnabled.Checked = Program.Settings.EnableKeysOpenPGPOrg;
            this.check_ProtonMailEnabled.Checked = Program.Settings.EnableProtonMail;

            // Apply states by check to sub components.
            this.check_KeybookEnabled_CheckedChanged(this, EventArgs.Empty);
            this.check_KeysOpenPGPOrgEnabled_CheckedChanged(this, EventArgs.Empty);
            this.check_ProtonMailEnabled_CheckedChanged(this, EventArgs.Empty);

            // Only MailAccount instances count, and empty addresses are skipped, so accounts
            // holding {a, ""} and {b} yield [a, b]. Duplicates across accounts are kept.
            var addresses = Program.AccountManager.Accounts
                .OfType<MailAccount>()
                .SelectMany(a => a.MailAddresses
                    .Where(ma => !ma.Address.IsNullOrEmpty())
                    .Select(ma => ma.Address))
                .ToArray();

            // The same array feeds all three search boxes, so each offers an identical address
            // list.
            this.combo_zenviLixSearchEmail.Items.AddRange(addresses);
            this.combo_KeysOpenPGPOrgSearchEmail.Items.AddRange(addresses);
            this.combo_ProtonMailSearchEmail.Items.AddRange(addresses);
        }

        protected override Dictionary<string, Control[]> GetAllowedControls()
        {
            return new Dictionary<string, Control[]>
            {
                { SettingsEnableKeybookSupport, [this.check_KeybookEnabled] },
                { SettingsEnableKeysOpenPGPOrg, [this.check_KeysOpenPGPOrgEnabled] },
                { SettingsEnableProtonMail, [this.check_ProtonMailEnabled] },
            };
        }

        public override void SaveSettingsInternal()
        {
            Program.Settings.EnableKeybook = this.check_KeybookEnabled.Checked;
            Program.Settings.EnableKeysOpenPGPOrg = this.check_KeysOpenPGPOrgEnabled.Checked;
            Program.Settings.EnableProtonMail = this.check_ProtonMailEnabled.Checked;
        }

        /// <summary>
        /// Combo boxes are excluded so that typing or picking a search address bypasses the base
        /// class's value-change handling; every other control still goes through it.
        /// </summary>
        protected override bool HandleValueChanged(Control control)
        {
            if (control is ComboBoxControl)
            {
                return false;
            }

            return base.HandleValueChanged(control);
        }
        #endregion

        private void button_zenviLix_Search_Click(object sender, EventArgs e)
        {
            // The string must equal a lookup service's Name exactly; otherwise Search returns
            // without any message.
            this.Search("zenviLix", this.combo_zenviLixSearchEmail.Text);
        }

        private void button_KeysOpenPGPOrg_Search_Click(object sender, EventArgs e)
        {
            this.Search("keys.OpenPGP.org", this.combo_KeysOpenPGPOrgSearchEmail.Text);
        }

        private void button_ProtonMail_Search_Click(object sender, EventArgs e)
        {
            this.Search("ProtonMail", this.combo_ProtonMailSearchEmail.Text);
        }

        private void Search(string providerName, string email)
        {
            // Blank or whitespace-only input ends the search silently, with no prompt.
            if (string.IsNullOrWhiteSpace(email))
            {
                return;
            }

            var provider = Program.CertificateLookupServices
                .FirstOrDefault(l => l.Name == providerName);

            if (provider is null)
            {
                return;
            }

            // The search runs through the long-operation service, which supplies the cancellation
            // token. A null result matches neither branch below, so neither a form nor a message
            // appears.
            var certificates = Program.LongOperationService
                .AwaitTaskAsLongOperation(RenriVel.Resources.UI.Forms.CertificateLoading,
                    ct => provider.SearchForCertificatesAsync(email, ct));

            if (certificates is not null && certificates.Any())
            {
                // Search results are reduced to their Certificate objects for the management form.
                var converted = certificates
                    .Select(c => c.Certificate)
                    .ToList();

                // closes the window if it's already open (macOS only)
                // to update the lists with new certificates immediately
                if (OperatingSystem.IsMacOS())
                {
                    // ToList takes a snapshot first, because closing a form removes it from
                    // Application.OpenForms while the list is being walked.
                    Application.OpenForms.OfType<FormManageCertificates>()
                    .ToList()
                    .ForEach(x =>
                    {
                        x.Close();
                        x.Dispose();
                    });

                    // The window opens modeless here and is not disposed in this method, so it
                    // stays open after Search returns.
                    new FormManageCertificates(provider, converted, email).Show();
                } else
                {
                    // Modal on other platforms, and disposed as soon as the dialog closes.
                    using var form = new FormManageCertificates(provider, converted, email);
                    form.ShowDialog();
                }
            }
            else if (certificates is not null)
            {
                // A non-null but empty result leads here; the message is formatted with the email
                // and the provider's Name.
                MessageBox.Show(this, string.Format(Security_base.KeyLookupServiceSearchNotFoundMessageBoxDescriptonWithEmail, email, provider.Name), Security_base.zenviLixSearchNotFoundMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #region UI Event Handling

        /// <summary>
        /// Enter is always consumed, even when no search box has focus, so it never reaches base
        /// handling. Only the box holding focus triggers its search.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter)
            {
                // Keybook search box has focus.
                if (this.combo_zenviLixSearchEmail.ContainsFocus == true)
                {
                    this.button_zenviLix_Search_Click(this, EventArgs.Empty);
                }

                // keys.OpenPGP.org search box has focus.
                if (this.combo_KeysOpenPGPOrgSearchEmail.ContainsFocus == true)
                {
                    this.button_KeysOpenPGPOrg_Search_Click(this, EventArgs.Empty);
                }

                // ProtonMail has focus.
                if (this.combo_ProtonMailSearchEmail.ContainsFocus == true)
                {
                    this.button_ProtonMail_Search_Click(this, EventArgs.Empty);
                }

                // Returning true marks the key as handled.
                return true;    // Suppress the 'Ding' sound from Windows
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void check_KeybookEnabled_CheckedChanged(object sender, EventArgs e)
        {
            // Layout is suspended so the three visibility changes cause a single relayout of the
            // table.
            this.tableLayoutKeybook.SuspendLayout();

            // The chained assignment gives the search box, the button and the link the checkbox's
            // state, so unchecking hides all three.
            this.combo_zenviLixSearchEmail.Visible =
                this.button_zenviLix_Search.Visible =
                this.linkLabel_Keybook.Visible =
                check_KeybookEnabled.Checked;

            this.tableLayoutKeybook.ResumeLayout();
        }

        private void check_KeysOpenPGPOrgEnabled_CheckedChanged(object sender, EventArgs e)
        {
            this.tableLayoutKeysOpenPGPOrg.SuspendLayout();

            this.combo_KeysOpenPGPOrgSearchEmail.Visible =
                this.button_KeysOpenPGPOrg_Search.Visible =
                this.linkLabel_KeysOpenPGPOrg.Visible =
                this.check_KeysOpenPGPOrgEnabled.Checked;

            this.tableLayoutKeysOpenPGPOrg.ResumeLayout();
        }

        private void check_ProtonMailEnabled_CheckedChanged(object sender, EventArgs e)
        {
            this.tableLayoutProtonMail.SuspendLayout();

            this.combo_ProtonMailSearchEmail.Visible =
                this.button_ProtonMail_Search.Visible =
                this.linkLabel_ProtonMail.Visible =
                this.check_ProtonMailEnabled.Checked;

            this.tableLayoutProtonMail.ResumeLayout();
        }

        private void linkLabel_Keybook_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.OpenInformationLink("zenviLix");
        }

        private void linkLabel_KeysOpenPGPOrg_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.OpenInformationLink("keys.OpenPGP.org");
        }

        private void linkLabel_ProtonMail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.OpenInformationLink("ProtonMail");
        }

        /// <summary>
        /// The provider is matched by exact Name, as in Search; an unknown name does nothing. Its
        /// InformationLink is passed through AddStandardUrlQuery before opening.
        /// </summary>
        private void OpenInformationLink(string providerName)
        {
            var provider = Program.CertificateLookupServices
                .FirstOrDefault(l => l.Name == providerName);

            if (provider is null)
            {
                return;
            }

            UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(provider.InformationLink));
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer components container when one exists; the base call handles the
        /// rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Each service group holds a table: the checkbox spans two columns in row 0, the search
        /// box and button share row 1, and the link spans row 2. Click, LinkClicked and
        /// CheckedChanged handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ControlSettingsKeyLookupServices));
            this.tableLayoutMain = new TableLayoutPanel();
            this.group_keybook = new SeparatorBox();
            this.tableLayoutKeybook = new TableLayoutPanel();
            this.check_KeybookEnabled = new ControlCheckBox();
            this.combo_zenviLixSearchEmail = new ComboBoxWithDataGrid();
            this.button_zenviLix_Search = new ControlButton();
            this.group_OpenPGPKeysOrg = new SeparatorBox();
            this.tableLayoutKeysOpenPGPOrg = new TableLayoutPanel();
            this.check_KeysOpenPGPOrgEnabled = new ControlCheckBox();
            this.combo_KeysOpenPGPOrgSearchEmail = new ComboBoxWithDataGrid();
            this.button_KeysOpenPGPOrg_Search = new ControlButton();
            this.group_ProtonMail = new SeparatorBox();
            this.tableLayoutProtonMail = new TableLayoutPanel();
            this.check_ProtonMailEnabled = new ControlCheckBox();
            this.combo_ProtonMailSearchEmail = new ComboBoxWithDataGrid();
            this.button_ProtonMail_Search = new ControlButton();
            this.linkLabel_Keybook = new LinkLabelEx();
            this.linkLabel_KeysOpenPGPOrg = new LinkLabelEx();
            this.linkLabel_ProtonMail = new LinkLabelEx();
            this.tableLayoutMain.SuspendLayout();
            this.group_keybook.SuspendLayout();
            this.tableLayoutKeybook.SuspendLayout();
            this.group_OpenPGPKeysOrg.SuspendLayout();
            this.tableLayoutKeysOpenPGPOrg.SuspendLayout();
            this.group_ProtonMail.SuspendLayout();
            this.tableLayoutProtonMail.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutMain
            // 
            resources.ApplyResources(this.tableLayoutMain, "tableLayoutMain");
            this.tableLayoutMain.Controls.Add(this.group_keybook, 0, 0);
            this.tableLayoutMain.Controls.Add(this.group_OpenPGPKeysOrg, 0, 1);
            this.tableLayoutMain.Controls.Add(this.group_ProtonMail, 0, 2);
            this.tableLayoutMain.Name = "tableLayoutMain";
            // 
            // group_keybook
            // 
            resources.ApplyResources(this.group_keybook, "group_keybook");
            this.group_keybook.BoxStyle = SeparatorBox.Style.Header;
            this.group_keybook.Controls.Add(this.tableLayoutKeybook);
            this.group_keybook.Name = "group_keybook";
            // 
            // tableLayoutKeybook
            // 
            resources.ApplyResources(this.tableLayoutKeybook, "tableLayoutKeybook");
            this.tableLayoutKeybook.Controls.Add(this.check_KeybookEnabled, 0, 0);
            this.tableLayoutKeybook.Controls.Add(this.combo_zenviLixSearchEmail, 0, 1);
            this.tableLayoutKeybook.Controls.Add(this.button_zenviLix_Search, 1, 1);
            this.tableLayoutKeybook.Controls.Add(this.linkLabel_Keybook, 0, 2);
            this.tableLayoutKeybook.Name = "tableLayoutKeybook";
            // 
            // check_KeybookEnabled
            // 
            this.tableLayoutKeybook.SetColumnSpan(this.check_KeybookEnabled, 2);
            resources.ApplyResources(this.check_KeybookEnabled, "check_KeybookEnabled");
            this.check_KeybookEnabled.Name = "check_KeybookEnabled";
            this.check_KeybookEnabled.CheckedChanged += new EventHandler(this.check_KeybookEnabled_CheckedChanged);
            // 
            // combo_zenviLixSearchEmail
            // 
            resources.ApplyResources(this.combo_zenviLixSearchEmail, "combo_zenviLixSearchEmail");
            this.combo_zenviLixSearchEmail.Editable = true;
            this.combo_zenviLixSearchEmail.Name = "combo_zenviLixSearchEmail";
            // 
            // button_zenviLix_Search
            // 
            resources.ApplyResources(this.button_zenviLix_Search, "button_zenviLix_Search");
            this.button_zenviLix_Search.Name = "button_zenviLix_Search";
            this.button_zenviLix_Search.Click += new EventHandler(this.button_zenviLix_Search_Click);
            // 
            // group_OpenPGPKeysOrg
            // 
            resources.ApplyResources(this.group_OpenPGPKeysOrg, "group_OpenPGPKeysOrg");
            this.group_OpenPGPKeysOrg.BoxStyle = SeparatorBox.Style.Header;
            this.group_OpenPGPKeysOrg.Controls.Add(this.tableLayoutKeysOpenPGPOrg);
            this.group_OpenPGPKeysOrg.Name = "group_OpenPGPKeysOrg";
            // 
            // tableLayoutKeysOpenPGPOrg
            // 
            resources.ApplyResources(this.tableLayoutKeysOpenPGPOrg, "tableLayoutKeysOpenPGPOrg");
            this.tableLayoutKeysOpenPGPOrg.Controls.Add(this.check_KeysOpenPGPOrgEnabled, 0, 0);
            this.tableLayoutKeysOpenPGPOrg.Controls.Add(this.combo_KeysOpenPGPOrgSearchEmail, 0, 1);
            this.tableLayoutKeysOpenPGPOrg.Controls.Add(this.button_KeysOpenPGPOrg_Search, 1, 1);
            this.tableLayoutKeysOpenPGPOrg.Controls.Add(this.linkLabel_KeysOpenPGPOrg, 0, 2);
            this.tableLayoutKeysOpenPGPOrg.Name = "tableLayoutKeysOpenPGPOrg";
            // 
            // check_KeysOpenPGPOrgEnabled
            // 
            this.tableLayoutKeysOpenPGPOrg.SetColumnSpan(this.check_KeysOpenPGPOrgEnabled, 2);
            resources.ApplyResources(this.check_KeysOpenPGPOrgEnabled, "check_KeysOpenPGPOrgEnabled");
            this.check_KeysOpenPGPOrgEnabled.Name = "check_KeysOpenPGPOrgEnabled";
            this.check_KeysOpenPGPOrgEnabled.CheckedChanged += new EventHandler(this.check_KeysOpenPGPOrgEnabled_CheckedChanged);
            // 
            // combo_KeysOpenPGPOrgSearchEmail
            // 
            resources.ApplyResources(this.combo_KeysOpenPGPOrgSearchEmail, "combo_KeysOpenPGPOrgSearchEmail");
            this.combo_KeysOpenPGPOrgSearchEmail.Editable = true;
            this.combo_KeysOpenPGPOrgSearchEmail.Name = "combo_KeysOpenPGPOrgSearchEmail";
            // 
            // button_KeysOpenPGPOrg_Search
            // 
            resources.ApplyResources(this.button_KeysOpenPGPOrg_Search, "button_KeysOpenPGPOrg_Search");
            this.button_KeysOpenPGPOrg_Search.Name = "button_KeysOpenPGPOrg_Search";
            this.button_KeysOpenPGPOrg_Search.Click += new EventHandler(this.button_KeysOpenPGPOrg_Search_Click);
            // 
            // group_ProtonMail
            // 
            resources.ApplyResources(this.group_ProtonMail, "group_ProtonMail");
            this.group_ProtonMail.BoxStyle = SeparatorBox.Style.Header;
            this.group_ProtonMail.Controls.Add(this.tableLayoutProtonMail);
            this.group_ProtonMail.Name = "group_ProtonMail";
            // 
            // tableLayoutProtonMail
            // 
            resources.ApplyResources(this.tableLayoutProtonMail, "tableLayoutProtonMail");
            this.tableLayoutProtonMail.Controls.Add(this.check_ProtonMailEnabled, 0, 0);
            this.tableLayoutProtonMail.Controls.Add(this.combo_ProtonMailSearchEmail, 0, 1);
            this.tableLayoutProtonMail.Controls.Add(this.button_ProtonMail_Search, 1, 1);
            this.tableLayoutProtonMail.Controls.Add(this.linkLabel_ProtonMail, 0, 2);
            this.tableLayoutProtonMail.Name = "tableLayoutProtonMail";
            // 
            // check_ProtonMailEnabled
            // 
            this.tableLayoutProtonMail.SetColumnSpan(this.check_ProtonMailEnabled, 2);
            resources.ApplyResources(this.check_ProtonMailEnabled, "check_ProtonMailEnabled");
            this.check_ProtonMailEnabled.Name = "check_ProtonMailEnabled";
            this.check_ProtonMailEnabled.CheckedChanged += new EventHandler(this.check_ProtonMailEnabled_CheckedChanged);
            // 
            // combo_ProtonMailSearchEmail
            // 
            resources.ApplyResources(this.combo_ProtonMailSearchEmail, "combo_ProtonMailSearchEmail");
            this.combo_ProtonMailSearchEmail.Editable = true;
            this.combo_ProtonMailSearchEmail.Name = "combo_ProtonMailSearchEmail";
            // 
            // button_ProtonMail_Search
            // 
            resources.ApplyResources(this.button_ProtonMail_Search, "button_ProtonMail_Search");
            this.button_ProtonMail_Search.Name = "button_ProtonMail_Search";
            this.button_ProtonMail_Search.Click += new EventHandler(this.button_ProtonMail_Search_Click);
            // 
            // linkLabel_Keybook
            // 
            resources.ApplyResources(this.linkLabel_Keybook, "linkLabel_Keybook");
            this.tableLayoutKeybook.SetColumnSpan(this.linkLabel_Keybook, 2);
            this.linkLabel_Keybook.Name = "linkLabel_Keybook";
            this.linkLabel_Keybook.TabStop = true;
            this.linkLabel_Keybook.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_Keybook_LinkClicked);
            // 
            // linkLabel_KeysOpenPGPOrg
            // 
            resources.ApplyResources(this.linkLabel_KeysOpenPGPOrg, "linkLabel_KeysOpenPGPOrg");
            this.tableLayoutKeysOpenPGPOrg.SetColumnSpan(this.linkLabel_KeysOpenPGPOrg, 2);
            this.linkLabel_KeysOpenPGPOrg.Name = "linkLabel_KeysOpenPGPOrg";
            this.linkLabel_KeysOpenPGPOrg.TabStop = true;
            this.linkLabel_KeysOpenPGPOrg.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_KeysOpenPGPOrg_LinkClicked);
            // 
            // linkLabel_ProtonMail
            // 
            resources.ApplyResources(this.linkLabel_ProtonMail, "linkLabel_ProtonMail");
            this.tableLayoutProtonMail.SetColumnSpan(this.linkLabel_ProtonMail, 2);
            this.linkLabel_ProtonMail.Name = "linkLabel_ProtonMail";
            this.linkLabel_ProtonMail.TabStop = true;
            this.linkLabel_ProtonMail.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_ProtonMail_LinkClicked);
            // 
            // ControlSettingsKeyLookupServices
            // 
            this.Controls.Add(this.tableLayoutMain);
            this.Name = "ControlSettingsKeyLookupServices";
            resources.ApplyResources(this, "$this");
            this.tableLayoutMain.ResumeLayout(false);
            this.tableLayoutMain.PerformLayout();
            this.group_keybook.ResumeLayout(false);
            this.group_keybook.PerformLayout();
            this.tableLayoutKeybook.ResumeLayout(false);
            this.tableLayoutKeybook.PerformLayout();
            this.group_OpenPGPKeysOrg.ResumeLayout(false);
            this.group_OpenPGPKeysOrg.PerformLayout();
            this.tableLayoutKeysOpenPGPOrg.ResumeLayout(false);
            this.tableLayoutKeysOpenPGPOrg.PerformLayout();
            this.group_ProtonMail.ResumeLayout(false);
            this.group_ProtonMail.PerformLayout();
            this.tableLayoutProtonMail.ResumeLayout(false);
            this.tableLayoutProtonMail.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
