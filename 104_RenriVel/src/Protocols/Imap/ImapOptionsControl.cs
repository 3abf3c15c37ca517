/*
 * Builds the IMAP server and credentials page, fills it from the account's
 * ImapAccountConfiguration and compares against those values to report Modified. Apply writes
 * every field back while the account is offline. AccountConfiguration builds a separate
 * configuration from the shown values, and ApplyChanges loads such a configuration into the
 * controls. The security combo and the port field are linked: choosing a security kind can swap
 * the port between 143 and 993. The updatingComboFromCode flag stops that swap while the code
 * itself sets the selection.
 */
using System;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.UI.Controls;
using TextBox = RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox;

namespace RenriVel.Protocols.Imap
{
    /// <summary>
    /// The options page of an IMAP account (the page its mail account's options show in their IMAP
    /// tab, as the old account's CreateOptionsControl made it): the incoming server (host, port,
    /// security) and the credentials, the binding account's or its own, as the SMTP page has them.
    /// Apply takes the account offline, writes the changes and brings it back.
    /// </summary>
    internal sealed class ImapOptionsControl : RenriVel.Common.UI.OptionsControl, IAccountConfigurationSource
    {
        private readonly ImapAccount account;
        private readonly ImapAccountConfiguration accountConfiguration;
        private readonly TextBox text_Host = new TextBox { Name = "text_Host", Anchor = AnchorStyles.Left | AnchorStyles.Right, Width = 250 };
        private readonly TextBox text_Port = new TextBox { Name = "text_Port", AllowOnlyNumericInput = true, Width = 80 };
        private readonly ComboBoxWithDataGrid combo_Security = new ComboBoxWithDataGrid { Name = "combo_Security", Width = 220 };
        private readonly ControlRadioButton radio_UseIdentityCredentials = new ControlRadioButton { Name = "radio_UseIdentityCredentials", Text = "Use the identity's credentials", AutoSize = true };
        private readonly ControlRadioButton radio_UseAccountCredentials = new ControlRadioButton { Name = "radio_UseAccountCredentials", Text = "Use these credentials:", AutoSize = true };
        private readonly TextBox text_LoginName = new TextBox { Name = "text_LoginName", Anchor = AnchorStyles.Left | AnchorStyles.Right, Width = 250 };
        private readonly TextBox text_Password = new TextBox { Name = "text_Password", Anchor = AnchorStyles.Left | AnchorStyles.Right, Width = 250, UseSystemPasswordChar = true };
        /// <summary>
        /// Set while code assigns the security index, so combo_Security_SelectedIndexChanged leaves
        /// the port as loaded.
        /// </summary>
        private bool updatingComboFromCode;

        public ImapOptionsControl(ImapAccount account, bool hideCredentials)
        {
            this.account = account;
            accountConfiguration = account.IMAPConfiguration;

            // The item order is the index order that TlsTypeToIndex and IndexToTlsType map.
            combo_Security.Items.AddRange(["No encryption", "Use TLS if available", "Use TLS always (STARTTLS)", "Use TLS on a special port"]);
            var server = new TableLayoutPanel { Name = "tableLayoutPanel1", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
            server.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            server.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            AddRow(server, "Incoming server (IMAP):", text_Host);
            AddRow(server, "Port:", text_Port);
            AddRow(server, "Security:", combo_Security);

            var credentials = new TableLayoutPanel { Name = "tableLayoutPanel2", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
            credentials.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            credentials.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            credentials.Controls.Add(radio_UseIdentityCredentials);
            credentials.SetColumnSpan(radio_UseIdentityCredentials, 2);
            credentials.Controls.Add(radio_UseAccountCredentials);
            credentials.SetColumnSpan(radio_UseAccountCredentials, 2);
            AddRow(credentials, "Login name:", text_LoginName);
            AddRow(credentials, "Password:", text_Password);

            // Dock Top lays out the last added control first, so the server table shows above the
            // credentials table.
            Controls.Add(credentials);
            Controls.Add(server);

            text_Host.Text = accountConfiguration.Host;
            text_Port.Text = accountConfiguration.Port.ToString();
            // The stored port survives loading the security choice.
            updatingComboFromCode = true;
            combo_Security.SelectedIndex = TlsTypeToIndex(accountConfiguration.SSL);
            updatingComboFromCode = false;
            // Only UseBindingAccount selects the identity's credentials; any other model selects
            // the account's own.
            if (accountConfiguration.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount)
                radio_UseIdentityCredentials.Checked = true;
            else
                radio_UseAccountCredentials.Checked = true;
            // A configuration of its own keeps the credentials shown, whatever the caller asked.
            credentials.Visible = !hideCredentials || accountConfiguration.AccountCredentialsModel != CredentialsModelTypes.UseBindingAccount;
            // The login fields are filled even when disabled, so switching to own credentials
            // shows the stored values.
            text_LoginName.Text = accountConfiguration.Credentials.Username;
            text_Password.Text = accountConfiguration.Credentials.RevealPassword();
            UpdateCredentialsEnabled();

            // The handlers are attached only after the controls are filled, so loading raises no
            // value change.
            radio_UseIdentityCredentials.CheckedChanged += (s, e) => UpdateCredentialsEnabled();
            radio_UseAccountCredentials.CheckedChanged += (s, e) => UpdateCredentialsEnabled();
            combo_Security.SelectedIndexChanged += combo_Security_SelectedIndexChanged;
            // The combo is listed because its text changes with the selection, so picking a
            // security kind also reports a change.
            foreach (Control control in new Control[] { text_Host, text_Port, text_LoginName, text_Password, combo_Security })
                control.TextChanged += (s, e) => OnValueChanged(this, e);
        }

        private static void AddRow(TableLayoutPanel table, string label, Control control)
        {
            table.Controls.Add(new RightAlignedLabel { Text = label, AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Right });
            table.Controls.Add(control);
        }

        /// <summary>
        /// Any choice other than the identity's credentials is stored as UseAccountDefaults.
        /// </summary>
        protected override CredentialsModelTypes AccountCredentialsModel =>
            radio_UseIdentityCredentials.Checked ? CredentialsModelTypes.UseBindingAccount : CredentialsModelTypes.UseAccountDefaults;

        /// <summary>
        /// Port text that is not a number counts as modified, e.g. "abc" makes this true whatever
        /// else is shown. The password is compared as revealed text.
        /// </summary>
        public override bool Modified =>
            accountConfiguration.Host != text_Host.Text
            || !int.TryParse(text_Port.Text, out int port) || accountConfiguration.Port != port
            || accountConfiguration.SSL != IndexToTlsType(combo_Security.SelectedIndex)
            || accountConfiguration.AccountCredentialsModel != AccountCredentialsModel
            || accountConfiguration.Credentials.Username != text_LoginName.Text
            || accountConfiguration.Credentials.RevealPassword() != text_Password.Text;

        public override void Apply()
        {
            // Nothing is written or reconnected when the shown values match the stored ones.
            if (!Modified)
                return;

            // The account goes offline before any setting is written, so it never runs on a mix of
            // old and new values; it comes back when it was online or failed to sign in.
            bool wasOnline = account.GetOnlineState(out OfflineReason offlineReason);
            if (wasOnline)
                account.GoOffline(OfflineReason.ConfigurationChanged);

            accountConfiguration.Host = text_Host.Text.Trim();
            // Expects the port text to be a number, as ValidateInput requires; Convert.ToInt32
            // throws on anything else.
            accountConfiguration.Port = Convert.ToInt32(text_Port.Text.Trim());
            accountConfiguration.SSL = IndexToTlsType(combo_Security.SelectedIndex);
            accountConfiguration.AccountCredentialsModel = AccountCredentialsModel;
            // The login name is trimmed but the password is kept as typed; the last argument
            // records whether a password was given.
            accountConfiguration.Credentials = new CredentialsConfiguration(SecretType.Password,
                text_LoginName.Text.Trim(), Sensitive.From(text_Password.Text), !string.IsNullOrEmpty(text_Password.Text));

            // An account that was offline for a sign-in failure is also brought online, to retry
            // with the new credentials. One offline for another reason stays offline.
            if (wasOnline || offlineReason == OfflineReason.AuthenticationError)
                account.GoOnline();
        }

        public override void Close(DialogResult result)
        {
            // Only OK applies; any other result drops the shown changes.
            if (result == DialogResult.OK)
                Apply();
        }

        public override bool ValidateInput()
        {
            // Accepts 0 to 65535. For example, "70000" or an empty field shows the error, moves
            // focus to the port and returns false.
            if (!int.TryParse(text_Port.Text, out int port) || port < 0 || port > 65535)
            {
                RenriVel.Common.UI.MessageBox.Show(ParentForm, global::RenriVel.Resources.UI.Forms.IncomingPortMustBeNumerical, global::RenriVel.Resources.UI.Forms.ErrorTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                text_Port.Focus();
                return false;
            }

            return true;
        }

        /// <summary>Handlers are discarded: this page never raises it.</summary>
        public event EventHandler AccountChanged
        {
            add { }
            remove { }
        }

        /// <summary>A detached configuration of the values shown, for the account tester.</summary>
        public IAccountConfiguration AccountConfiguration =>
            new ImapAccountConfiguration(string.Empty,
                new CredentialsConfiguration(SecretType.Password, text_LoginName.Text, Sensitive.From(text_Password.Text), !string.IsNullOrEmpty(text_Password.Text)),
                true, accountConfiguration.Priority, text_Host.Text, Convert.ToInt32(text_Port.Text), IndexToTlsType(combo_Security.SelectedIndex),
                AccountCredentialsModel, new NotificationSettingCollection())
            {
                // The log setting and the configuration UID come from the stored configuration,
                // since the page shows neither.
                EnableLog = accountConfiguration.EnableLog,
                ConfigurationUID = accountConfiguration.ConfigurationUID
            };

        public void ApplyChanges(IAccountConfiguration configuration)
        {
            // The cast throws InvalidCastException for any configuration that is not an
            // ImapAccountConfiguration.
            var imapConfiguration = (ImapAccountConfiguration)configuration;
            text_Host.Text = imapConfiguration.Host;
            text_Port.Text = imapConfiguration.Port.ToString();
            // The flag keeps the loaded port from being swapped by the security change.
            updatingComboFromCode = true;
            combo_Security.SelectedIndex = TlsTypeToIndex(imapConfiguration.SSL);
            updatingComboFromCode = false;
            // Both radios are set explicitly, so the result does not depend on the buttons
            // clearing each other.
            radio_UseIdentityCredentials.Checked = imapConfiguration.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount;
            radio_UseAccountCredentials.Checked = !radio_UseIdentityCredentials.Checked;
            text_LoginName.Text = imapConfiguration.Credentials.Username;
            text_Password.Text = imapConfiguration.Credentials.RevealPassword();
        }

        /// <summary>
        /// Login name and password are editable only with the account's own credentials.
        /// </summary>
        private void UpdateCredentialsEnabled()
        {
            text_LoginName.Enabled = radio_UseAccountCredentials.Checked;
            text_Password.Enabled = radio_UseAccountCredentials.Checked;
        }

        /// <summary>
        /// The port follows the security choice only while it holds the standard port of the other
        /// kind: 143 for plain or STARTTLS, 993 for TLS from the start.
        /// </summary>
        private void combo_Security_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (updatingComboFromCode)
                return;
            // Index -1 and ports other than 143 and 993 are left alone. Choosing index 3 with
            // "143" gives "993", choosing 0 to 2 with "993" gives "143", and "1143" never changes.
            if (combo_Security.SelectedIndex >= 0 && combo_Security.SelectedIndex < 3 && text_Port.Text == "993")
                text_Port.Text = "143";
            else if (combo_Security.SelectedIndex == 3 && text_Port.Text == "143")
                text_Port.Text = "993";
        }

        /// <summary>
        /// Legacy TLS and TLS on a special port share index 3; NoTls and any unlisted value show as
        /// index 0.
        /// </summary>
        private static int TlsTypeToIndex(TlsType type) => type switch
        {
            TlsType.UseTlsIfAvailable => 1,
            TlsType.UseTlsAlways => 2,
            TlsType.UseTlsLegacy or TlsType.UseTlsOnSpecialPort => 3,
            _ => 0,
        };

        /// <summary>
        /// Index 3 always maps back to UseTlsOnSpecialPort. So a stored UseTlsLegacy differs from
        /// the shown value, and Modified reports true until Apply stores UseTlsOnSpecialPort. Index
        /// -1 and other indexes give NoTls.
        /// </summary>
        private static TlsType IndexToTlsType(int index) => index switch
        {
            1 => TlsType.UseTlsIfAvailable,
            2 => TlsType.UseTlsAlways,
            3 => TlsType.UseTlsOnSpecialPort,
            _ => TlsType.NoTls,
        };
    }
}
