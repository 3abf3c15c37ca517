/*
 * Options page for a Gdata account: a choice between the binding account's credentials and its own
 * user name and password, plus an enable switch. The constructor fills the controls from the
 * account's configuration and subscribes to its PropertyChanged. Close detaches that handler and,
 * on OK, calls Apply, which writes the inputs back only when Modified reports a difference and
 * then reloads the account. AccountConfiguration and ApplyChanges copy the controls to and from
 * configurations without saving them, and every input change is reported through OnValueChanged.
 */
namespace RenriVel.Protocols.Gdata
{
    using System;
    using System.Windows.Forms;

    using RenriVel.Accounts;
    using RenriVel.Accounts.Mail;
    using RenriVel.Common.UI;
    using RenriVel.UI.Controls;
    using OptionsControl = RenriVel.Common.UI.OptionsControl;

    /// <summary>
    /// Holds main account options
    /// </summary>
    class GdataOptionsControl : OptionsControl, IAccountConfigurationSource
    {
        /// <summary>
        /// The account being edited; Apply and GetDummyAccount read from and write to its
        /// configuration.
        /// </summary>
        GdataAccount account;

        /// <summary>
        /// Enabled state captured when the page opened; Apply uses it to bring a newly enabled
        /// account online.
        /// </summary>
        bool wasEnabled;

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GdataOptionsControl));
            this.group_Server_Authentication = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label_LoginName = new System.Windows.Forms.Label();
            this.label_Password = new System.Windows.Forms.Label();
            this.text_Password = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
            this.text_LoginName = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.radio_UseIdentityCredentials = new System.Windows.Forms.RadioButton();
            this.radio_UseAccountCredentials = new System.Windows.Forms.RadioButton();
            this.check_EnableService = new System.Windows.Forms.CheckBox();
            this.group_Server_Authentication.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // group_Server_Authentication
            // 
            resources.ApplyResources(this.group_Server_Authentication, "group_Server_Authentication");
            this.group_Server_Authentication.Controls.Add(this.tableLayoutPanel2);
            this.group_Server_Authentication.Controls.Add(this.flowLayoutPanel1);
            this.group_Server_Authentication.Name = "group_Server_Authentication";
            this.group_Server_Authentication.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label_LoginName, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label_Password, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.text_Password, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.text_LoginName, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label_LoginName
            // 
            resources.ApplyResources(this.label_LoginName, "label_LoginName");
            this.label_LoginName.Name = "label_LoginName";
            // 
            // label_Password
            // 
            resources.ApplyResources(this.label_Password, "label_Password");
            this.label_Password.Name = "label_Password";
            // 
            // text_Password
            // 
            resources.ApplyResources(this.text_Password, "text_Password");
            this.text_Password.Name = "text_Password";
            this.text_Password.TextChanged += new System.EventHandler(this.inputValueChanged);
            // 
            // text_LoginName
            // 
            resources.ApplyResources(this.text_LoginName, "text_LoginName");
            this.text_LoginName.Name = "text_LoginName";
            this.text_LoginName.TextChanged += new System.EventHandler(this.inputValueChanged);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.radio_UseIdentityCredentials);
            this.flowLayoutPanel1.Controls.Add(this.radio_UseAccountCredentials);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // radio_UseIdentityCredentials
            // 
            resources.ApplyResources(this.radio_UseIdentityCredentials, "radio_UseIdentityCredentials");
            this.flowLayoutPanel1.SetFlowBreak(this.radio_UseIdentityCredentials, true);
            this.radio_UseIdentityCredentials.Name = "radio_UseIdentityCredentials";
            this.radio_UseIdentityCredentials.TabStop = true;
            this.radio_UseIdentityCredentials.UseVisualStyleBackColor = true;
            this.radio_UseIdentityCredentials.CheckedChanged += new System.EventHandler(this.radio_Authentication_CheckChanged);
            // 
            // radio_UseAccountCredentials
            // 
            resources.ApplyResources(this.radio_UseAccountCredentials, "radio_UseAccountCredentials");
            this.flowLayoutPanel1.SetFlowBreak(this.radio_UseAccountCredentials, true);
            this.radio_UseAccountCredentials.Name = "radio_UseAccountCredentials";
            this.radio_UseAccountCredentials.TabStop = true;
            this.radio_UseAccountCredentials.UseVisualStyleBackColor = true;
            this.radio_UseAccountCredentials.CheckedChanged += new System.EventHandler(this.radio_Authentication_CheckChanged);
            // 
            // check_EnableService
            // 
            resources.ApplyResources(this.check_EnableService, "check_EnableService");
            this.check_EnableService.Name = "check_EnableService";
            this.check_EnableService.UseVisualStyleBackColor = true;
            this.check_EnableService.CheckedChanged += new System.EventHandler(this.check_EnableService_CheckedChanged);
            // 
            // GdataOptionsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.group_Server_Authentication);
            this.Controls.Add(this.check_EnableService);
            this.Name = "GdataOptionsControl";
            this.group_Server_Authentication.ResumeLayout(false);
            this.group_Server_Authentication.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region View

        private RenriVel.Common.UI.Controls.SeparatorBox group_Server_Authentication;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label_LoginName;
        private System.Windows.Forms.Label label_Password;
        private RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx text_Password;
        private RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx text_LoginName;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.RadioButton radio_UseIdentityCredentials;
        private System.Windows.Forms.RadioButton radio_UseAccountCredentials;
        private System.ComponentModel.IContainer components;
        private CheckBox check_EnableService;
        #endregion

        #region Contructors

        public GdataOptionsControl(GdataAccount account)
        {
            this.InitializeComponent();

            this.account = account;
            account.Configuration.PropertyChanged += Configuration_PropertyChanged;

            // Setting a radio raises CheckedChanged, which also decides whether the login and
            // password boxes are editable.
            switch (account.GdataConfiguration.AccountCredentialsModel)
            {
                case CredentialsModelTypes.UseBindingAccount:
                    this.radio_UseIdentityCredentials.Checked = true;
                    break;
                case CredentialsModelTypes.UseAccountDefaults:
                    this.radio_UseAccountCredentials.Checked = true;
                    break;
            }
            this.text_LoginName.Text = account.GdataConfiguration.Username;
            this.text_Password.Text = account.GdataConfiguration.Password;

            // The credentials group is hidden when the binding account is a mail account whose
            // provider name lets OAuthHelper.TryCreate succeed. It is set only here, so later
            // radio changes don't show it again.
            if ((account.GdataConfiguration.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount) &&
                (account.BindingAccount != null))
            {
                MailAccountConfiguration mac = account.BindingAccount.Configuration as MailAccountConfiguration;
                if (mac != null)
                {
                    OAuthHelper helper;
                    if (OAuthHelper.TryCreate(mac.ProviderName, out helper))
                        this.group_Server_Authentication.Visible = false;
                }
            }

            this.check_EnableService.Checked = account.Configuration.Enabled;
            this.wasEnabled = account.Configuration.Enabled;
            // Set directly because assigning false to an unchecked box raises no CheckedChanged,
            // so the handler alone would leave the group enabled for a disabled account.
            this.group_Server_Authentication.Enabled = this.wasEnabled;
        }

        private void Configuration_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Queued through SafeBeginInvoke onto the control, since WinForms controls are updated
            // on their own thread. Only Username and Password are mirrored, and other property
            // names are ignored.
            this.SafeBeginInvoke(new MethodInvoker(() =>
            {
                if (e.PropertyName.Equals("Username"))
                    text_LoginName.Text = this.account.GdataConfiguration.Username;
                else if (e.PropertyName.Equals("Password"))
                    text_Password.Text = this.account.GdataConfiguration.Password;
            }));
        }
        #endregion

        #region OptionsControl overrides

        public override void Close(DialogResult result)
        {
            // Detached on every result, not only OK, so the closed page stops receiving
            // configuration updates.
            this.account.Configuration.PropertyChanged -= Configuration_PropertyChanged;

            if (result == DialogResult.OK)
                Apply();
        }

        public override bool Modified
        {
            get
            {
                // Any state other than the identity radio being checked counts as account
                // defaults.
                CredentialsModelTypes credentialsModel =
                    radio_UseIdentityCredentials.Checked ?
                    CredentialsModelTypes.UseBindingAccount :
                    CredentialsModelTypes.UseAccountDefaults;

                // Also true when the stored PasswordIsSet flag disagrees with whether the password
                // box is empty, e.g. a set flag with an empty stored password.
                bool changed =
                     this.account.GdataConfiguration.AccountCredentialsModel != credentialsModel ||
                     this.account.GdataConfiguration.Username != this.text_LoginName.Text ||
                     this.account.GdataConfiguration.Password != this.text_Password.Text ||
                     this.account.GdataConfiguration.PasswordIsSet != !string.IsNullOrEmpty(this.text_Password.Text) ||
                     this.account.Configuration.Enabled != this.check_EnableService.Checked;
                return changed;
            }
        }

        /// <summary>
        /// Writes the inputs into the account's configuration and reloads the account.
        /// </summary>
        public override void Apply()
        {
            {
                CredentialsModelTypes credentialsModel =
                    radio_UseIdentityCredentials.Checked ?
                    CredentialsModelTypes.UseBindingAccount :
                    CredentialsModelTypes.UseAccountDefaults;

                // Unchanged inputs return here, which skips the offline, unload and load cycle
                // below.
                if (!Modified)
                    return;

                this.account.GdataConfiguration.AccountCredentialsModel = credentialsModel;

                this.account.GdataConfiguration.Username = text_LoginName.Text;
                this.account.GdataConfiguration.Password = text_Password.Text;
                this.account.GdataConfiguration.PasswordIsSet = !string.IsNullOrEmpty(this.text_Password.Text);

                this.account.Configuration.Enabled = this.check_EnableService.Checked;

                // Captured before the account is taken offline below. Example: a page opened with
                // the service disabled and saved enabled gives wasEnabled false, so reopen is true
                // and the account goes online if the manager is online.
                bool reopen = account.IsOnline || !wasEnabled;

                // These three calls run in this order for every saved change, whatever was edited.
                this.account.GoOffline(OfflineReason.ConfigurationChanged);
                this.account.Unload();
                this.account.Load();

                if (reopen && Program.AccountManager.IsOnline)
                    this.account.GoOnline();
            }
        }

        /// <summary>
        /// Builds an unsaved configuration of the edited account's kind from the current inputs and
        /// leaves the edited account untouched. Priority and EnableLog come from the edited account.
        /// </summary>
        public IAccountConfiguration AccountConfiguration => GetDummyAccount();

        public event EventHandler AccountChanged;

        /// <summary>
        /// Activator picks the constructor at run time from the argument types, so a configuration
        /// type without a matching (string, string, bool, priority) constructor throws
        /// MissingMethodException here rather than failing at compile time.
        /// </summary>
        private IAccountConfiguration GetDummyAccount()
        {
            CredentialsModelTypes credentialsModel =
                    radio_UseIdentityCredentials.Checked ?
                    CredentialsModelTypes.UseBindingAccount :
                    CredentialsModelTypes.UseAccountDefaults;

            // Contacts and settings accounts share this page; each configuration kind takes the
            // same (name, user name, enabled, priority) arguments.
            GdataAccountConfiguration configuration = (GdataAccountConfiguration)Activator.CreateInstance(account.GdataConfiguration.GetType(),
                    string.Empty,
                    text_LoginName.Text,
                    this.check_EnableService.Checked,
                    account.Configuration.Priority);
            configuration.Password = text_Password.Text;
            // PasswordIsSet follows the box the same way Apply does, so an empty password yields
            // false.
            configuration.PasswordIsSet = !string.IsNullOrEmpty(this.text_Password.Text);

            configuration.AccountCredentialsModel = credentialsModel;
            configuration.EnableLog = account.Configuration.EnableLog;

            return configuration;
        }

        /// <summary>
        /// Loads another account's settings into the controls. The cast throws InvalidCastException
        /// for anything but a Gdata account's configuration.
        /// </summary>
        public void ApplyChanges(IAccountConfiguration account)
        {
            GdataAccountConfiguration configuration = (GdataAccountConfiguration)account;

            // Unlike the constructor, this neither hides the credentials group nor changes
            // wasEnabled. Controls whose value differs raise their change handlers, so the page
            // reports a change.
            switch (configuration.AccountCredentialsModel)
            {
                case CredentialsModelTypes.UseBindingAccount:
                    this.radio_UseIdentityCredentials.Checked = true;
                    break;
                case CredentialsModelTypes.UseAccountDefaults:
                    this.radio_UseAccountCredentials.Checked = true;
                    break;
            }
            this.text_LoginName.Text = configuration.Username;
            this.text_Password.Text = configuration.Password;

            this.check_EnableService.Checked = configuration.Enabled;
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// Both radios share this handler, and WinForms raises CheckedChanged on the radio being
        /// cleared as well as the one being set, so switching reports a change twice.
        /// </summary>
        private void radio_Authentication_CheckChanged(object sender, EventArgs e)
        {
            this.text_LoginName.Enabled = this.radio_UseAccountCredentials.Checked;
            this.text_Password.Enabled = this.radio_UseAccountCredentials.Checked;

            this.OnChanged(e);
        }

        /// <summary>
        /// Login and password can be changed only while the service is enabled.
        /// </summary>
        private void check_EnableService_CheckedChanged(object sender, EventArgs e)
        {
            this.group_Server_Authentication.Enabled = this.check_EnableService.Checked;
            this.OnChanged(e);
        }
        #endregion

        /// <summary>
        /// Setting a different value goes through check_EnableService_CheckedChanged, enabling or
        /// disabling the credentials group.
        /// </summary>
        public bool IsEnabled { get { return this.check_EnableService.Checked; } set { this.check_EnableService.Checked = value; } }

        #region Validation

        /// <summary>
        /// No input is rejected; an empty login or password is accepted.
        /// </summary>
        public override bool ValidateInput()
        {
            return true;
        }
        #endregion

        private void inputValueChanged(object sender, EventArgs e)
        {
            this.OnChanged(e);
        }

        /// <summary>
        /// Forwards to the base class's OnValueChanged with this control as sender, whatever
        /// control raised the event.
        /// </summary>
        private void OnChanged(EventArgs e) => OnValueChanged(this, e);
    }
}
