/*
 * Binds one POP3 account's settings to a settings page: the constructor and ApplyChanges copy a
 * configuration into the controls, Modified compares the controls with the stored configuration,
 * and Apply writes them back and restarts the account. Change handlers keep dependent controls
 * enabled or disabled and forward every edit through OnChanged to the base class's OnValueChanged.
 * Two flags, updatingComboFromCode and updatingEnabled, mark changes made by code so the security
 * and enable handlers skip their own reactions. Close must be called to unsubscribe from the
 * account's PropertyChanged event; only an OK result applies the edits. GetDummyConfiguration
 * builds a separate configuration from the same controls without changing the account.
 */
using System;
using System.Windows.Forms;

using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Protocols.Pop3;
using RenriVel.Resources.UI;
using RenriVel.UI;
using RenriVel.UI.Controls;
using RenriVel.Common.UI;
using OptionsControl = RenriVel.Common.UI.OptionsControl;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.Pop3
{
    public partial class Pop3OptionsControl : OptionsControl, IAccountConfigurationSource
    {
        /// <summary>
        /// Fills the controls from the account and subscribes to its configuration changes; each
        /// assignment that changes a control raises its handler, so OnChanged fires during
        /// construction.
        /// </summary>
        public Pop3OptionsControl(Pop3Account account)
        {
            InitializeComponent();

            this.account = account;
            account.Configuration.PropertyChanged += Configuration_PropertyChanged;

            this.text_Host.Text = account.POP3Configuration.Host;
            this.text_Port.Text = account.POP3Configuration.Port.ToString();
            // Raised so combo_Security_SelectedIndexChanged leaves the loaded port alone instead
            // of swapping 110 and 995.
            this.updatingComboFromCode = true;
            this.combo_Security.SelectedIndex = TlsTypeToIndex(account.POP3Configuration.SSL);
            this.updatingComboFromCode = false;

            this.check_LeaveACopy.Checked = account.POP3Configuration.LeaveMessagesOnServer;
            this.check_RemoveWhenDeleted.Checked = account.POP3Configuration.RemoveWhenDeleted;
            // Zero or a negative count means messages are not removed after some days; the spinner
            // then shows 7 so ticking the box starts from a usable value.
            if (account.POP3Configuration.DeleteMessageInDays <= 0)
            {
                this.numeric_RemoveFromServer.Value = 7;
                this.check_RemoveFromServer.Checked = false;
            }
            else
            {
                this.numeric_RemoveFromServer.Value = account.POP3Configuration.DeleteMessageInDays;
                this.check_RemoveFromServer.Checked = true;
            }

            MailAccountConfiguration emailAccount;
            OAuthHelper oauthHelper;
            // When credentials come from the binding account and that account's mail provider has
            // an OAuth helper, the identity option is disabled and account credentials are
            // selected instead.
            if (account.POP3Configuration.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount
                && (emailAccount = account.BindingAccount.Configuration as MailAccountConfiguration) != null
                && OAuthHelper.TryCreate(emailAccount.ProviderName, out oauthHelper))
            {
                this.radio_UseIdentityCredentials.Enabled = false;
                this.radio_UseAccountCredentials.Checked = true;
            }
            else
            {
                // A credentials model other than these two leaves both radios unchecked; Modified
                // and Apply then read that as UseAccountDefaults.
                switch (account.POP3Configuration.AccountCredentialsModel)
                {
                    case CredentialsModelTypes.UseBindingAccount:
                        this.radio_UseIdentityCredentials.Checked = true;
                        break;
                    case CredentialsModelTypes.UseAccountDefaults:
                        this.radio_UseAccountCredentials.Checked = true;
                        break;
                }
            }

            this.text_LoginName.Text = account.POP3Configuration.Username;
            this.text_Password.Text = account.POP3Configuration.Password;

            // Raises check_EnableService_CheckedChanged, which may refuse to uncheck the box for
            // the default local account's service.
            this.check_EnableService.Checked = account.Configuration.Enabled;

            // Remembered so Apply can tell whether the account was disabled before this edit.
            this.wasEnabled = account.Configuration.Enabled;

            // Called explicitly because the CheckedChanged handler does not run when the value
            // equals the designer default.
            this.refreshEnabled();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Run in OnLoad, after the base class has loaded, so both panels are aligned when the
            // page is shown.
            this.AlignTableLayoutPanels(this.tableLayoutPanel1, this.tableLayoutPanel2);
        }

        private void Configuration_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The event may be raised off the UI thread, so the update is posted through
            // SafeBeginInvoke and reads the configuration's values when it runs.
            this.SafeBeginInvoke(new MethodInvoker(() =>
                                                        {
                                                            // Only Username and Password are mirrored into the
                                                            // page; other property changes are ignored.
                                                            if (e.PropertyName.Equals("Username"))
                                                                this.text_LoginName.Text = this.account.POP3Configuration.Username;
                                                            else if (e.PropertyName.Equals("Password"))
                                                                this.text_Password.Text = this.account.POP3Configuration.Password;
                                                        }));
        }

        public override void Close(DialogResult result)
        {
            // Unsubscribes first so the account stops posting updates to a closed page, whatever
            // the result.
            this.account.Configuration.PropertyChanged -= this.Configuration_PropertyChanged;

            if (result == DialogResult.OK)
                Apply();
        }

        // The settings window asks each page whether it changed (to ask to save) and has it apply
        // its changes (Apply, OK), as it does the other accounts' pages.
        public override bool Modified
        {
            get
            {
                // A port that is no number yet is a change (ValidateInput stops it before it is applied).
                if (!int.TryParse(this.text_Port.Text, out int port))
                    return true;

                // Index 3 maps to UseTlsOnSpecialPort, so a stored UseTlsLegacy value shows as
                // changed even when the selection is untouched.
                TlsType ssl = this.IndexToTlsType(this.combo_Security.SelectedIndex);

                CredentialsModelTypes accountCredentialsModel = this.radio_UseIdentityCredentials.Checked ? CredentialsModelTypes.UseBindingAccount : CredentialsModelTypes.UseAccountDefaults;

                // Removal days: stored -1 or 0 with the box unticked is no change; stored 0 with
                // it ticked is a change; with it ticked the count must match, e.g. stored 14
                // versus spinner 7 is a change.
                bool changes =
                              this.account.POP3Configuration.Host != this.text_Host.Text
                           || this.account.POP3Configuration.Port != port
                           || this.account.POP3Configuration.SSL != ssl
                           || this.account.POP3Configuration.LeaveMessagesOnServer != this.check_LeaveACopy.Checked
                           || this.account.POP3Configuration.RemoveWhenDeleted != this.check_RemoveWhenDeleted.Checked
                           || (this.account.POP3Configuration.DeleteMessageInDays == 0 && this.check_RemoveFromServer.Checked)
                           || (this.account.POP3Configuration.DeleteMessageInDays > 0 && !this.check_RemoveFromServer.Checked)
                           || (this.check_RemoveFromServer.Checked && this.account.POP3Configuration.DeleteMessageInDays != (int)this.numeric_RemoveFromServer.Value)
                           || this.account.POP3Configuration.AccountCredentialsModel != accountCredentialsModel
                           || this.account.POP3Configuration.Username != this.text_LoginName.Text
                           || this.account.POP3Configuration.Password != this.text_Password.Text
                           || this.account.POP3Configuration.PasswordIsSet != !string.IsNullOrEmpty(this.text_Password.Text)
                           || this.account.Configuration.Enabled != this.check_EnableService.Checked;
                return changes;
            }
        }

        public override void Apply()
        {
                // Does nothing when Modified is false, so the account is not restarted without a
                // change.
                if (this.Modified)
                {
                    // Convert.ToInt32 throws FormatException on text that is not a number, so the
                    // port text must parse before this runs.
                    int port = Convert.ToInt32(this.text_Port.Text);
                    CredentialsModelTypes accountCredentialsModel = this.radio_UseIdentityCredentials.Checked ? CredentialsModelTypes.UseBindingAccount : CredentialsModelTypes.UseAccountDefaults;
                    account.POP3Configuration.Host = this.text_Host.Text;
                    account.POP3Configuration.Port = port;
                    account.POP3Configuration.SSL = this.IndexToTlsType(this.combo_Security.SelectedIndex);
                    account.POP3Configuration.AccountCredentialsModel = accountCredentialsModel;
                    account.POP3Configuration.LeaveMessagesOnServer = this.check_LeaveACopy.Checked;
                    account.POP3Configuration.RemoveWhenDeleted = this.check_RemoveWhenDeleted.Checked;
                    // An unticked box stores -1, which the constructor and ApplyChanges read back
                    // as removal turned off.
                    account.POP3Configuration.DeleteMessageInDays = this.check_RemoveFromServer.Checked ? (int)this.numeric_RemoveFromServer.Value : -1;
                    account.POP3Configuration.Username = this.text_LoginName.Text;
                    account.POP3Configuration.Password = this.text_Password.Text;
                    account.POP3Configuration.PasswordIsSet = !string.IsNullOrEmpty(this.text_Password.Text);
                    account.Configuration.Enabled = this.check_EnableService.Checked;

                    // An account that was disabled counts as online, e.g. disabled before and
                    // enabled now gives wasEnabled false and wasOnline true, so the account goes
                    // online after reloading.
                    bool wasOnline = account.IsOnline || !this.wasEnabled;
                    // The account is taken offline, unloaded and loaded again so it runs with the
                    // new settings; it only goes back online if the account manager is online too.
                    account.GoOffline(OfflineReason.ConfigurationChanged);
                    account.Unload();
                    account.Load();
                    if (wasOnline && Program.AccountManager.IsOnline)
                        account.GoOnline();
                    // Updated so a later Apply on the same page compares against the state just
                    // saved.
                    this.wasEnabled = account.Configuration.Enabled;
                }
        }

        /// <summary>
        /// This builds a separate configuration from the current form values without changing the
        /// edited account. It has the same port precondition as Close and an empty notification list,
        /// and it copies Priority and EnableLog.
        /// </summary>
        public IAccountConfiguration AccountConfiguration => GetDummyConfiguration();

        public event EventHandler AccountChanged;

        /// <summary>
        /// Uses the same control-to-value rules as Apply, including -1 for unticked removal days,
        /// but builds a new Pop3AccountConfiguration whose first argument is an empty string.
        /// </summary>
        private IAccountConfiguration GetDummyConfiguration()
        {
            // Throws on a non-numeric port, like Apply.
            int port = Convert.ToInt32(this.text_Port.Text);

            TlsType ssl = this.IndexToTlsType(this.combo_Security.SelectedIndex);

            CredentialsModelTypes accountCredentialsModel = this.radio_UseIdentityCredentials.Checked ? CredentialsModelTypes.UseBindingAccount : CredentialsModelTypes.UseAccountDefaults;

            var account =
                                            new Pop3AccountConfiguration(string.Empty,
                                                                        this.text_LoginName.Text,
                                                                        this.text_Password.Text,
                                                                        !string.IsNullOrEmpty(this.text_Password.Text),
                                                                        this.check_EnableService.Checked,
                                                                        this.account.Priority,
                                                                        text_Host.Text,
                                                                        port,
                                                                        ssl,
                                                                        accountCredentialsModel,
                                                                        check_LeaveACopy.Checked,
                                                                        check_RemoveFromServer.Checked ? (int)numeric_RemoveFromServer.Value : -1,
                                                                        check_RemoveWhenDeleted.Checked,
                                                                        new NotificationSettingCollection())
            {
                EnableLog = this.account.Configuration.EnableLog
            };

            return account;
        }

        /// <summary>
        /// The direct cast throws InvalidCastException for any configuration that is not a
        /// Pop3AccountConfiguration.
        /// </summary>
        public void ApplyChanges(IAccountConfiguration configuration)
        {
            Pop3AccountConfiguration pop3Configuration = (Pop3AccountConfiguration)configuration;

            this.text_Host.Text = pop3Configuration.Host;
            this.text_Port.Text = pop3Configuration.Port.ToString();
            // Suppresses the port swap so the port just copied from the configuration stays as
            // given.
            this.updatingComboFromCode = true;
            this.combo_Security.SelectedIndex = this.TlsTypeToIndex(pop3Configuration.SSL);
            this.updatingComboFromCode = false;

            this.check_LeaveACopy.Checked = pop3Configuration.LeaveMessagesOnServer;
            this.check_RemoveWhenDeleted.Checked = pop3Configuration.RemoveWhenDeleted;
            if (pop3Configuration.DeleteMessageInDays <= 0)
            {
                // Unlike the constructor, the spinner falls back to 1, the designer minimum, when
                // removal is turned off.
                this.numeric_RemoveFromServer.Value = 1;
                this.check_RemoveFromServer.Checked = false;
            }
            else
            {
                this.numeric_RemoveFromServer.Value = pop3Configuration.DeleteMessageInDays;
                this.check_RemoveFromServer.Checked = true;
            }

            // Unlike the constructor, no OAuth check is made and the identity option's Enabled
            // state is left as it was.
            switch (pop3Configuration.AccountCredentialsModel)
            {
                case CredentialsModelTypes.UseBindingAccount:
                    this.radio_UseIdentityCredentials.Checked = true;
                    break;
                case CredentialsModelTypes.UseAccountDefaults:
                    this.radio_UseAccountCredentials.Checked = true;
                    break;
            }

            this.text_LoginName.Text = pop3Configuration.Username;
            this.text_Password.Text = pop3Configuration.Password;

            this.check_EnableService.Checked = configuration.Enabled;

            // Only controls are changed; the account, wasEnabled and the event subscription are
            // untouched.
            this.refreshEnabled();
        }

        public override bool ValidateInput()
        {
            int port;
            // Accepts 0 through 65535; the error box is shown and focus returns to the port field
            // before false is returned.
            if (!int.TryParse(this.text_Port.Text, out port) || port < 0 || port > 65535)
            {
                MessageBox.Show(Forms.IncomingPortMustBeNumerical, Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                text_Port.Focus();
                return false;
            }

            return true;
        }

        private void text_Port_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets through digits and backspace (character 8); every other typed key is swallowed.
            if (e.KeyChar < '0' || e.KeyChar > '9')
                if (e.KeyChar != 8)
                    e.Handled = true;
        }


        private void check_LeaveACopy_CheckedChanged(object sender, EventArgs e)
        {
            // Both removal options only apply while a copy is kept on the server, so they follow
            // this box.
            check_RemoveFromServer.Enabled = check_LeaveACopy.Checked;
            check_RemoveWhenDeleted.Enabled = check_LeaveACopy.Checked;

            OnChanged(e);
        }

        private void radio_Authentication_CheckChanged(object sender, EventArgs e)
        {
            // Login name and password are only editable when the account's own credentials are
            // used.
            this.text_LoginName.Enabled = this.radio_UseAccountCredentials.Checked;
            this.text_Password.Enabled = this.radio_UseAccountCredentials.Checked;

            OnChanged(e);
        }

        /// <summary>
        /// Both UseTlsLegacy and UseTlsOnSpecialPort share item 3; any other value shows as item 0.
        /// </summary>
        private int TlsTypeToIndex(TlsType type)
        {
            switch (type)
            {
                case TlsType.NoTls:
                    return 0;
                case TlsType.UseTlsIfAvailable:
                    return 1;
                case TlsType.UseTlsAlways:
                    return 2;
                case TlsType.UseTlsLegacy:
                case TlsType.UseTlsOnSpecialPort:
                    return 3;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Reverse mapping for the four list items; any other index, including -1 for no selection,
        /// gives NoTls.
        /// </summary>
        private TlsType IndexToTlsType(int index)
        {
            switch (index)
            {
                case 0:
                    return TlsType.NoTls;
                case 1:
                    return TlsType.UseTlsIfAvailable;
                case 2:
                    return TlsType.UseTlsAlways;
                case 3:
                    return TlsType.UseTlsOnSpecialPort;
                default:
                    return TlsType.NoTls;
            }

        }

        private void check_RemoveFromServer_CheckedChanged(object sender, EventArgs e)
        {
            this.numeric_RemoveFromServer.Enabled = check_RemoveFromServer.Checked;

            OnChanged(e);
        }

        private void check_EnableService_CheckedChanged(object sender, EventArgs e)
        {
            // updatingEnabled is set while this handler re-ticks the box itself, so the nested
            // CheckedChanged skips the check and the message.
            if (!updatingEnabled)
            {
                // The service of the default local account cannot be turned off: the box is ticked
                // again and a message explains why.
                if (!check_EnableService.Checked && (this.account.BindingAccount == Program.AccountManager.DefaultLocalAccount))
                {
                    updatingEnabled = true;
                    check_EnableService.Checked = true;
                    updatingEnabled = false;

                    MessageBox.Show(this, string.Format(Forms.ThisServiceIsRequiredByDefaultMailAccount, DesktopAccountUtils.AccountTypeToString(this.account.AccountType)),
                                    string.Format(Forms.CannotDisableService, DesktopAccountUtils.AccountTypeToString(this.account.AccountType)));
                }
                else
                {
                    refreshEnabled();
                }
            }

            // Raised on every change, including the refused one and the nested call it triggers.
            OnChanged(e);
        }

        private void refreshEnabled()
        {
            // The three groups follow the enable box; check_EnableService itself stays usable.
            group_Advanced_POP3.Enabled = check_EnableService.Checked;
            group_Server_Authentication.Enabled = check_EnableService.Checked;
            group_Servers_OutgoingServer.Enabled = check_EnableService.Checked;
        }
        public bool IsEnabled
        {
            get { return check_EnableService.Checked; }
            // Setting this goes through check_EnableService_CheckedChanged, so the default-account
            // rule still applies.
            set { check_EnableService.Checked = value; }
        }

        private void combo_Security_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.updatingComboFromCode)
            {
                // Switching to items 0–2 changes port 995 to 110, and switching to item 3 changes
                // 110 to 995; any other port text is kept.
                if (this.combo_Security.SelectedIndex >= 0 && this.combo_Security.SelectedIndex < 3 && this.text_Port.Text == "995")
                {
                    // Setting the text raises TextChanged, so inputValueChanged also reports a
                    // change.
                    this.text_Port.Text = "110";
                }
                else if (this.combo_Security.SelectedIndex == 3 && this.text_Port.Text == "110")
                {
                    this.text_Port.Text = "995";
                }
            }

            OnChanged(e);
        }

        private void inputValueChanged(object sender, EventArgs e)
        {
            OnChanged(e);
        }

        /// <summary>
        /// Passes the page itself as the sender, whichever control raised the original event.
        /// </summary>
        private void OnChanged(EventArgs e) => OnValueChanged(this, e);

    }
}
