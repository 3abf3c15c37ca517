/*
 * An options panel for a LiveMessenger account that edits host, port, server domain and the
 * enabled flag. The constructor copies these from the account's configuration and remembers the
 * enabled state at opening. ValidateInput checks the port, and Close with OK writes any changes
 * back, reloads the account and reconnects it when that is wanted. GetDummyAccount builds a
 * throwaway account from whatever the controls hold at the moment.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Resources.UI;


namespace RenriVel.Live
{
    /// <summary>
    /// Represents LiveMessenger options control.
    /// </summary>
    public class OptionsControl : RenriVel.Accounts.OptionsControl
    {

        #region Private members

        /// <summary>
        /// The constructor subscribes to this account's Configuration.PropertyChanged, and Close
        /// removes the subscription.
        /// </summary>
        private LiveMessengerAccount account;
        /// <summary>
        /// The enabled state when the panel opened. Close uses it to decide whether to bring the
        /// account online.
        /// </summary>
        private bool wasEnabled;

        private System.ComponentModel.IContainer components;
        private RenriVel.Common.UI.Controls.SeparatorBox group_Servers_OutgoingServer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx text_Host;
        private System.Windows.Forms.Label label_Host;
        private System.Windows.Forms.Label label_Port;
        private RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx text_Port;
        private System.Windows.Forms.CheckBox check_EnableService;
        private System.Windows.Forms.Label label_Domain;
        private RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx text_Domain;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="account">Account for which this control is presenting options.</param>
        public OptionsControl(LiveMessengerAccount account)
        {
            InitializeComponent();

            this.account = account;
            this.account.Configuration.PropertyChanged += Configuration_PropertyChanged;

            // Load values to controls
            text_Host.Text = account.JabberConfiguration.Host;
            text_Port.Text = account.JabberConfiguration.Port.ToString();
            text_Domain.Text = account.JabberConfiguration.ServerDomain;
            check_EnableService.Checked = account.Configuration.Enabled;
            wasEnabled = account.Configuration.Enabled;
            // The handlers are wired in InitializeComponent, so filling the controls above can
            // already raise Changed. This call makes the server group match the checkbox.
            this.refreshEnabled();

        }

        #endregion

        #region Event handlers

        private void Configuration_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Closes the control and performs necessary actions according to the result.
        /// </summary>
        /// <param name="result">The result of the whole account options form.</param>
        public override void Close(DialogResult result)
        {
            // The handler is removed whatever the dialog result is.
            this.account.Configuration.PropertyChanged -= Configuration_PropertyChanged;
            
            if (result == DialogResult.OK)
            {
                // The credentials model is always written as UseAccountDefaults, so an account
                // with another model counts as changed.
                CredentialsModelTypes ct = CredentialsModelTypes.UseAccountDefaults;
                // This expects ValidateInput to have accepted the text; non-numeric or empty text
                // makes Convert.ToInt32 throw.
                int port = Convert.ToInt32(this.text_Port.Text);

                // If any single value differs, everything is written back and the account is
                // reloaded. If all are equal, nothing happens.
                bool changed =
                    account.JabberConfiguration.Host != text_Host.Text ||
                    account.JabberConfiguration.Port != port ||
                    account.JabberConfiguration.ServerDomain != text_Domain.Text ||
                    account.JabberConfiguration.AccountCredentialsModel != ct ||
                    account.Configuration.Enabled != check_EnableService.Checked;

                if (changed)
                {
                    account.JabberConfiguration.Host = text_Host.Text;
                    account.JabberConfiguration.Port = port;
                    account.JabberConfiguration.ServerDomain = text_Domain.Text;
                    account.JabberConfiguration.AccountCredentialsModel = ct;
                    account.Configuration.Enabled = check_EnableService.Checked;

                    // This also holds when the account was disabled at opening. Example: the
                    // account was disabled and the user ticks Enable, so wasEnabled is false and
                    // wasOnline is true, and the account goes online if the manager is online.
                    bool wasOnline = account.IsOnline || !this.wasEnabled;

                    // The account goes offline and is unloaded and loaded again so the new host,
                    // port and domain take effect.
                    account.GoOffline(OfflineReason.ConfigurationChanged);
                    account.Unload();
                    account.Load();

                    // The account reconnects only while the account manager as a whole is online.
                    if (wasOnline && AccountManager.Instance.Online)
                    {
                        account.GoOnline();
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new configuration from the current inputs, with empty strings for the first two
        /// arguments, Offline status, new notification settings and this account's priority. The
        /// port is parsed with the same precondition as in Close.
        /// </summary>
        public override IAccount GetDummyAccount()
        {
            int port = Convert.ToInt32(this.text_Port.Text);

            LiveMessengerAccount acc = new LiveMessengerAccount(
                new RenriVel.Live.Db.LiveMessengerAccountConfiguration(
                    string.Empty, string.Empty, check_EnableService.Checked, text_Host.Text, port,
                    text_Domain.Text, false, string.Empty, IM.OnlineStatus.Offline, new NotificationSettingCollection(),
                    account.Priority
                )
            );

            return acc;
        }

        /// <summary>
        /// Sets values of controls to those stored in the given account.
        /// </summary>
        /// <param name="account"></param>
        public override void ApplyChanges(IAccount account)
        {
            base.ApplyChanges(account);

            // This throws InvalidCastException for any account that is not a LiveMessengerAccount.
            LiveMessengerAccount lm = (LiveMessengerAccount)account;
            ILiveMessengerAccountConfiguration conf = lm.LiveMessengerConfiguration;
            this.text_Host.Text = conf.Host;
            this.text_Port.Text = conf.Port.ToString();
            this.check_EnableService.Checked = conf.Enabled;
            this.refreshEnabled();
        }

        /// <summary>
        /// Validates input in the controls.
        /// </summary>
        /// <returns></returns>
        public override bool ValidateInput()
        {
            int tmp;
            // Accepts only whole numbers from 0 to 65535. On failure it shows an error, focuses
            // the port box and returns false.
            if (!Int32.TryParse(this.text_Port.Text, out tmp) || (tmp < 0) || (tmp > 65535))
            {
                MessageBox.Show(Resources.UI.Forms.OutgoingPortMustBeNumerical, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.text_Port.Focus();
                return false;
            }

            return true;
        }

        #endregion

        #region Event handlers

        private void text_Port_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and Backspace can be typed. Text can still be set other ways, so
            // ValidateInput checks the value again.
            if (((e.KeyChar < '0') || (e.KeyChar > '9')) && (e.KeyChar != (char)Keys.Back))
            {
                e.Handled = true;
            }
        }

        private void check_EnableService_CheckedChanged(object sender, EventArgs e)
        {
            // Ticking or unticking the box updates the server group, raises IsEnabledChanged with
            // the new state and then raises Changed.
            this.refreshEnabled();

            this.OnIsEnabledChanged(new IsEnabledChangedEventArgs(this.check_EnableService.Checked));
            this.OnChanged(e);
        }

        #endregion

        #region Private methods

        private void refreshEnabled()
        {
            // When the service is disabled, the server fields are greyed out.
            this.group_Servers_OutgoingServer.Enabled = this.check_EnableService.Checked;
        }

        /// <summary>
        /// The setter goes through the checkbox, so CheckedChanged and its events fire just as for
        /// a user click.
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

        #endregion

        /// <summary>
        /// Shared by the host, port and domain text boxes.
        /// </summary>
        private void inputValueChanged(object sender, System.EventArgs e)
        {
            this.OnChanged(e);
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout from resources, this wires the three TextChanged events, the port
        /// KeyPress filter and the checkbox CheckedChanged handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsControl));
            this.group_Servers_OutgoingServer = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label_Domain = new System.Windows.Forms.Label();
            this.text_Port = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
            this.label_Port = new System.Windows.Forms.Label();
            this.label_Host = new System.Windows.Forms.Label();
            this.text_Host = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
            this.text_Domain = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
            this.check_EnableService = new System.Windows.Forms.CheckBox();
            this.group_Servers_OutgoingServer.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // group_Servers_OutgoingServer
            // 
            resources.ApplyResources(this.group_Servers_OutgoingServer, "group_Servers_OutgoingServer");
            this.group_Servers_OutgoingServer.Controls.Add(this.tableLayoutPanel1);
            this.group_Servers_OutgoingServer.Name = "group_Servers_OutgoingServer";
            this.group_Servers_OutgoingServer.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label_Domain, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.text_Port, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label_Port, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label_Host, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.text_Host, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.text_Domain, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label_Domain
            // 
            resources.ApplyResources(this.label_Domain, "label_Domain");
            this.label_Domain.Name = "label_Domain";
            // 
            // text_Port
            // 
            resources.ApplyResources(this.text_Port, "text_Port");
            this.text_Port.Name = "text_Port";
            this.text_Port.TextChanged += new System.EventHandler(this.inputValueChanged);
            this.text_Port.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.text_Port_KeyPress);
            // 
            // label_Port
            // 
            resources.ApplyResources(this.label_Port, "label_Port");
            this.label_Port.Name = "label_Port";
            // 
            // label_Host
            // 
            resources.ApplyResources(this.label_Host, "label_Host");
            this.label_Host.Name = "label_Host";
            // 
            // text_Host
            // 
            resources.ApplyResources(this.text_Host, "text_Host");
            this.text_Host.Name = "text_Host";
            this.text_Host.TextChanged += new System.EventHandler(this.inputValueChanged);
            // 
            // text_Domain
            // 
            resources.ApplyResources(this.text_Domain, "text_Domain");
            this.text_Domain.Name = "text_Domain";
            this.text_Domain.TextChanged += new System.EventHandler(this.inputValueChanged);
            // 
            // check_EnableService
            // 
            resources.ApplyResources(this.check_EnableService, "check_EnableService");
            this.check_EnableService.Name = "check_EnableService";
            this.check_EnableService.UseVisualStyleBackColor = true;
            this.check_EnableService.CheckedChanged += new System.EventHandler(this.check_EnableService_CheckedChanged);
            // 
            // OptionsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.group_Servers_OutgoingServer);
            this.Controls.Add(this.check_EnableService);
            this.Name = "OptionsControl";
            this.group_Servers_OutgoingServer.ResumeLayout(false);
            this.group_Servers_OutgoingServer.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
