/*
 * Edits a Jabber account's settings through the controls built in InitializeComponent. The
 * constructor copies the account's configuration into the controls and subscribes to its
 * PropertyChanged. Most edits report back through base.OnChanged. ValidateInput checks the port,
 * and Close on OK compares every control with the stored configuration and, only if something
 * differs, writes the values back and reloads the account. The changingCheckStateProgramatically
 * flag is shared by the constructor, ApplyChanges and the SSL handler, so stored settings can be
 * loaded without the handler rewriting the port.
 */
namespace RenriVel.Jabber
{
    using RenriVel.Accounts;
    using RenriVel.IM;
    using RenriVel.Jabber.Db;
    using RenriVel.Resources.UI;
    using RenriVel.UI;
    using RenriVel.UI.Controls;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public partial class OptionsControl : RenriVel.Accounts.OptionsControl
    {
        /// <summary>
        /// The account whose configuration is loaded in the constructor and written in Close;
        /// GetDummyAccount also copies its Priority and EnableLog.
        /// </summary>
        private JabberAccount account;
        /// <summary>
        /// True only while code, not the user, sets check_UseSSL, so check_UseSSL_CheckedChanged
        /// leaves the port text alone.
        /// </summary>
        private bool changingCheckStateProgramatically;
        /// <summary>
        /// The enabled state captured at construction; Close uses it to put a newly enabled account
        /// online.
        /// </summary>
        private bool wasEnabled;

        public OptionsControl(JabberAccount account)
        {
            this.InitializeComponent();
            this.account = account;
            account.Configuration.PropertyChanged += new PropertyChangedEventHandler(this.Configuration_PropertyChanged);
            this.text_Host.Text = account.JabberConfiguration.Host;
            this.text_Port.Text = account.JabberConfiguration.Port.ToString();
            this.text_Domain.Text = account.JabberConfiguration.ServerDomain;
            // Only these two models select a radio button; any other value leaves both unchecked.
            switch (account.JabberConfiguration.AccountCredentialsModel)
            {
                case CredentialsModelTypes.UseBindingAccount:
                    this.radio_UseIdentityCredentials.Checked = true;
                    break;

                case CredentialsModelTypes.UseAccountDefaults:
                    this.radio_UseAccountCredentials.Checked = true;
                    break;
            }
            // Without a binding account both radios are hidden, and Close and GetDummyAccount then
            // force UseAccountDefaults.
            if (account.BindingAccount == null)
            {
                this.radio_UseIdentityCredentials.Visible = false;
                this.radio_UseAccountCredentials.Visible = false;
            }
            this.text_LoginName.Text = account.JabberConfiguration.Username;
            this.text_Password.Text = account.JabberConfiguration.Password;
            // When credentials come from a binding mail account whose provider
            // OAuthHelper.TryCreate accepts, the whole authentication group is hidden.
            if ((account.JabberConfiguration.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount) && (account.BindingAccount != null))
            {
                IMailAccountConfiguration configuration = account.BindingAccount.Configuration as IMailAccountConfiguration;
                OAuthHelper helper;
                if ((configuration != null) && OAuthHelper.TryCreate(configuration.ProviderName, out helper))
                {
                    this.group_Server_Authentication.Visible = false;
                }
            }
            // Guard set so loading the stored UseSSL value does not replace the stored port with a
            // default one.
            this.changingCheckStateProgramatically = true;
            this.check_UseSSL.Checked = account.JabberConfiguration.UseSSL;
            this.changingCheckStateProgramatically = false;
            this.check_EnableService.Checked = account.Configuration.Enabled;
            this.wasEnabled = account.Configuration.Enabled;
            // Needed because setting Checked to its current value raises no CheckedChanged, so the
            // groups would otherwise keep their designer state.
            this.refreshEnabled();
        }

        private void check_EnableService_CheckedChanged(object sender, EventArgs e)
        {
            this.refreshEnabled();
            // The enabled-state notification is raised before the general change notification.
            base.OnIsEnabledChanged(new RenriVel.Accounts.OptionsControl.IsEnabledChangedEventArgs(this.check_EnableService.Checked));
            base.OnChanged(e);
        }

        private void check_UseSSL_CheckedChanged(object sender, EventArgs e)
        {
            // Only a user toggle rewrites the port: checked gives "5223", unchecked "5222",
            // overwriting whatever was typed.
            if (!this.changingCheckStateProgramatically)
            {
                if (this.check_UseSSL.Checked)
                {
                    this.text_Port.Text = "5223";
                }
                else
                {
                    this.text_Port.Text = "5222";
                }
            }
            base.OnChanged(e);
        }

        /// <summary>
        /// Only Username and Password changes are mirrored into the text boxes; the update is
        /// posted to the control through Marshaling.SafeBeginInvoke.
        /// </summary>
        private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Marshaling.SafeBeginInvoke(this, new MethodInvoker(() => {
                if (!e.PropertyName.Equals("Username"))
                {
                    if (e.PropertyName.Equals("Password"))
                    {
                        this.text_Password.Text = this.account.Configuration.Password;
                    }
                }
                else
                {
                    this.text_LoginName.Text = this.account.Configuration.Username;
                }
            }), new object[0]);
        }

        /// <summary>
        /// Reloads the controls from the given account after the base class has applied its part,
        /// using the same SSL guard as the constructor.
        /// </summary>
        public override void ApplyChanges(IAccount account)
        {
            base.ApplyChanges(account);
            JabberAccount account2 = (JabberAccount) account;
            IJabberAccountConfiguration jabberConfiguration = account2.JabberConfiguration;
            this.text_Host.Text = jabberConfiguration.Host;
            this.text_Port.Text = jabberConfiguration.Port.ToString();
            switch (jabberConfiguration.AccountCredentialsModel)
            {
                case CredentialsModelTypes.UseBindingAccount:
                    this.radio_UseIdentityCredentials.Checked = true;
                    break;

                case CredentialsModelTypes.UseAccountDefaults:
                    this.radio_UseAccountCredentials.Checked = true;
                    break;
            }
            this.text_LoginName.Text = jabberConfiguration.Username;
            this.text_Password.Text = jabberConfiguration.Password;
            this.changingCheckStateProgramatically = true;
            this.check_UseSSL.Checked = jabberConfiguration.UseSSL;
            this.changingCheckStateProgramatically = false;
            this.check_EnableService.Checked = jabberConfiguration.Enabled;
            this.refreshEnabled();
        }

        /// <summary>
        /// Unsubscribes first, so the configuration writes below do not echo back into the
        /// controls. Any result other than OK leaves the configuration untouched.
        /// </summary>
        public override void Close(DialogResult result)
        {
            this.account.Configuration.PropertyChanged -= new PropertyChangedEventHandler(this.Configuration_PropertyChanged);
            if (result == DialogResult.OK)
            {
                // The radio choice counts only when a binding account exists.
                CredentialsModelTypes accountCredentialsModel = (this.account.BindingAccount == null) ? CredentialsModelTypes.UseAccountDefaults : (this.radio_UseIdentityCredentials.Checked ? CredentialsModelTypes.UseBindingAccount : CredentialsModelTypes.UseAccountDefaults);
                int port = Convert.ToInt32(this.text_Port.Text);
                // True if any field differs. PasswordIsSet is compared with whether the password
                // box is non-empty: stored false with the box holding "x" gives true.
                bool flag = (((((((this.account.JabberConfiguration.Host != this.text_Host.Text) || (this.account.JabberConfiguration.Port != port)) || (this.account.JabberConfiguration.ServerDomain != this.text_Domain.Text)) || (this.account.JabberConfiguration.AccountCredentialsModel != accountCredentialsModel)) || ((this.account.JabberConfiguration.Username != this.text_LoginName.Text) || (this.account.JabberConfiguration.Password != this.text_Password.Text))) || (this.account.JabberConfiguration.PasswordIsSet != !string.IsNullOrEmpty(this.text_Password.Text))) || ((this.account.JabberConfiguration.UseSSL != this.check_UseSSL.Checked) || (this.account.Configuration.Enabled != this.check_EnableService.Checked)));
                if (flag)
                {
                    this.account.JabberConfiguration.Host = this.text_Host.Text;
                    this.account.JabberConfiguration.Port = port;
                    this.account.JabberConfiguration.ServerDomain = this.text_Domain.Text;
                    this.account.JabberConfiguration.AccountCredentialsModel = accountCredentialsModel;
                    this.account.JabberConfiguration.Username = this.text_LoginName.Text;
                    this.account.JabberConfiguration.Password = this.text_Password.Text;
                    this.account.JabberConfiguration.PasswordIsSet = !string.IsNullOrEmpty(this.text_Password.Text);
                    this.account.JabberConfiguration.UseSSL = this.check_UseSSL.Checked;
                    this.account.Configuration.Enabled = this.check_EnableService.Checked;
                    // Computed before GoOffline changes IsOnline: the account is restarted if it
                    // was online, or if it was disabled when the page opened, for example because
                    // it was just enabled here.
                    bool flag2 = this.account.IsOnline || !this.wasEnabled;
                    // Going offline, unloading and loading again lets the new settings take
                    // effect; GoOnline follows only if the AccountManager is online too.
                    this.account.GoOffline(OfflineReason.ConfigurationChanged);
                    this.account.Unload();
                    this.account.Load();
                    if (flag2 && AccountManager.Instance.Online)
                    {
                        this.account.GoOnline();
                    }
                }
            }
        }

        /// <summary>
        /// Builds an unsaved JabberAccount from the current control values, with an empty first
        /// argument, Offline status and a new notification collection. Its credential model is
        /// derived as in Close.
        /// </summary>
        public override IAccount GetDummyAccount()
        {
            CredentialsModelTypes accountCredentialsModel = (this.account.BindingAccount == null) ? CredentialsModelTypes.UseAccountDefaults : (this.radio_UseIdentityCredentials.Checked ? CredentialsModelTypes.UseBindingAccount : CredentialsModelTypes.UseAccountDefaults);
            int num = Convert.ToInt32(this.text_Port.Text);
            return new JabberAccount(new JabberAccountConfiguration(string.Empty, this.text_LoginName.Text, this.text_Password.Text, !string.IsNullOrEmpty(this.text_Password.Text), this.check_EnableService.Checked, this.text_Host.Text, num, this.text_Domain.Text, this.check_UseSSL.Checked, OnlineStatus.Offline, accountCredentialsModel, new RenriVel.Accounts.NotificationSettingCollection(), this.account.Priority), null) { 
                Configuration = { 
                    EnableLog = this.account.Configuration.EnableLog
                }
            };
        }

        private void inputValueChanged(object sender, EventArgs e)
        {
            base.OnChanged(e);
        }

        private void OptionsControl_Load(object sender, EventArgs e)
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Lines up the label columns of both tables after the base load.
            base.AlignTableLayoutPanels(new TableLayoutPanel[] { this.tableLayoutPanel1, this.tableLayoutPanel2 });
        }

        /// <summary>
        /// Shared by both radios: the login and password boxes stay editable only while account
        /// credentials are chosen.
        /// </summary>
        private void radio_Authentication_CheckChanged(object sender, EventArgs e)
        {
            this.text_LoginName.Enabled = this.radio_UseAccountCredentials.Checked;
            this.text_Password.Enabled = this.radio_UseAccountCredentials.Checked;
            base.OnChanged(e);
        }

        /// <summary>
        /// Both server groups follow the enable-service checkbox.
        /// </summary>
        private void refreshEnabled()
        {
            this.group_Server_Authentication.Enabled = this.check_EnableService.Checked;
            this.group_Servers_OutgoingServer.Enabled = this.check_EnableService.Checked;
        }

        private void text_Port_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace get through. Pasted text does not raise KeyPress, so
            // ValidateInput still parses the port.
            if (((e.KeyChar < '0') || (e.KeyChar > '9')) && (e.KeyChar != '\b'))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Maps straight to the checkbox. Setting a different value raises its CheckedChanged, and
        /// with it OnIsEnabledChanged and OnChanged.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                return this.check_EnableService.Checked;
            }
            set
            {
                this.check_EnableService.Checked = value;
            }
        }

        public override bool ValidateInput()
        {
            int num;
            // Accepts 0 through 65535: "70000" fails the range check, and "" fails TryParse.
            if (!(int.TryParse(this.text_Port.Text, out num) && ((num >= 0) && (num <= 0xffff))))
            {
                MessageBox.Show(RenriVel.Resources.UI.Forms.OutgoingPortMustBeNumerical, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.text_Port.Focus();
                return false;
            }
            return true;
        }
    }
}
