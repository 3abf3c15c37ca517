/*
 * Edits an SMTP account's outgoing-server settings: host, port, security mode, and how credentials
 * are supplied. The constructor copies a stored configuration into the widgets and subscribes to
 * its PropertyChanged, so credential changes made elsewhere refresh the login fields. Modified
 * compares the widgets with the stored configuration. Apply writes them back, taking a live
 * account offline around the change. AccountConfiguration builds a separate configuration from the
 * widgets without touching the stored one, and ApplyChanges loads one into the widgets. Close
 * removes the subscription and applies only when the dialog result is OK.
 */
using System;
using System.Buffers;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Resources.UI;
using RenriVel.UI.Controls;

namespace RenriVel.Protocols.Smtp
{
    /// <summary>
    /// Works on one stored configuration and an optional account, both held for the control's
    /// lifetime.
    /// </summary>
    internal class SmtpOptionsControl
        : RenriVel.Common.UI.OptionsControl, IAccountConfigurationSource
    {
        #region Private Members

        /// <summary>
        /// May be null; Apply then edits the configuration without any offline/online handling.
        /// </summary>
        private SmtpAccount account;
        private SmtpAccountConfiguration accountConfiguration;
        /// <summary>
        /// True only while code sets combo_Security.SelectedIndex, so
        /// combo_Security_SelectedIndexChanged leaves the port text alone during loading.
        /// </summary>
        private bool updatingComboFromCode;

        #endregion

        #region Constructor

        public SmtpOptionsControl(
            SmtpAccountConfiguration accountConfiguration, 
            SmtpAccount account,
            bool hideCredentials)
        {
            using (new LayoutSuspender(this))
            {
                InitializeComponent();

                this.account = account;
                this.accountConfiguration = accountConfiguration;
                
                // The configuration then holds a reference to this control until Close removes the
                // handler.
                accountConfiguration.PropertyChanged += Configuration_PropertyChanged;

                text_Host.Text = accountConfiguration.Host;
                text_Port.Text = accountConfiguration.Port.ToString();

                // Without the guard, loading a stored port of 25 or 465 could be swapped by the
                // combo handler before the user touched anything.
                updatingComboFromCode = true;
                combo_Security.SelectedIndex = TlsTypeToIndex(accountConfiguration.SSL);
                updatingComboFromCode = false;

                // The designer starts check_Authenticate checked, so only Anonymous unchecks it.
                // It still selects the identity radio so that one radio is always set.
                switch (accountConfiguration.AccountCredentialsModel)
                {
                    case CredentialsModelTypes.Anonymous:
                        {
                            check_Authenticate.Checked = false;
                            radio_UseIdentityCredentials.Checked = true;
                            break;
                        }
                    case CredentialsModelTypes.UseBindingAccount:
                        {
                            // Inherit the identity's credentials
                            radio_UseIdentityCredentials.Checked = true;
                            break;
                        }
                    case CredentialsModelTypes.UseAccountDefaults:
                        {
                            // Explicit account credentials must stay editable, so the
                            // authentication group is shown even if the caller asked to hide it.
                            hideCredentials = false;
                            radio_UseAccountCredentials.Checked = true;
                            break;
                        }
                }

                // Filled for every model, including when the boxes end up disabled, so switching
                // to account credentials shows the stored values.
                text_LoginName.Text = accountConfiguration.Credentials.Username;
                text_Password.Text = accountConfiguration.Credentials.RevealPassword();

                if (hideCredentials)
                {
                    group_Server_Authentication.Visible = false;
                }
            }
        }

        #endregion

        #region Protected Members

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Run again whenever the font changes, because the font affects the sizes of both
            // panels.
            AlignTableLayoutPanels(tableLayoutPanel1, tableLayoutPanel2);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            AlignTableLayoutPanels(tableLayoutPanel1, tableLayoutPanel2);
        }

        /// <summary>
        /// Notifications with no property name are ignored. The refresh goes through
        /// SafeBeginInvoke rather than setting the text boxes here, and only a Credentials change
        /// causes one.
        /// </summary>
        private void Configuration_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(e.PropertyName))
                return;

            this.SafeBeginInvoke(() =>
            {
                if (e.PropertyName == nameof(SmtpAccountConfiguration.Credentials))
                {
                    this.text_LoginName.Text = this.accountConfiguration.Credentials.Username;
                    this.text_Password.Text = this.accountConfiguration.Credentials.RevealPassword();
                }
            });
        }

        /// <summary>
        /// Derived only from the widgets. If check_Authenticate is unchecked, the result is
        /// Anonymous whatever the radios say. If it is checked, the identity radio gives
        /// UseBindingAccount and the other radio gives UseAccountDefaults.
        /// </summary>
        protected override CredentialsModelTypes AccountCredentialsModel
        {
            get
            {
                if (!check_Authenticate.Checked)
                    return CredentialsModelTypes.Anonymous;

                if (radio_UseIdentityCredentials.Checked)
                    return CredentialsModelTypes.UseBindingAccount;

                return CredentialsModelTypes.UseAccountDefaults;
            }
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Checks each field in turn and returns true at the first difference. Port text that is
        /// not a positive integer (for example "" or "0") always counts as a change.
        /// </summary>
        public override bool Modified
        {
            get
            {
                if (accountConfiguration.Host != text_Host.Text)
                    return true;

                if (int.TryParse(text_Port.Text, out int port) && port > 0)
                {
                    if (accountConfiguration.Port != port)
                        return true;
                }
                else
                    return true;

                if (accountConfiguration.SSL != IndexToTlsType(combo_Security.SelectedIndex))
                    return true;

                if (accountConfiguration.AccountCredentialsModel != AccountCredentialsModel)
                    return true;

                if (accountConfiguration.Credentials.Username != text_LoginName.Text)
                    return true;

                if (accountConfiguration.Credentials.RevealPassword() != text_Password.Text)
                    return true;

                // The stored save flag is expected to be true exactly when the password box is
                // non-empty, the same rule Apply uses when it builds credentials.
                if (accountConfiguration.Credentials.SaveSecret != !string.IsNullOrEmpty(text_Password.Text))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Does nothing unless Modified reports a difference, so an unchanged dialog never cycles
        /// the account offline.
        /// </summary>
        public override void Apply()
        {
            if (Modified)
            {
                // If the account is valid and online ensure it's going offline before changing credentials
                bool forceOnline = false;
                OfflineReason offlineReason = default;
                // offlineReason is filled even when the account is offline. If GetOnlineState
                // returns true, the account goes offline before any field changes, and forceOnline
                // records that it must be brought back.
                if (account != null && account.GetOnlineState(out offlineReason))
                {
                    account.GoOffline(OfflineReason.ConfigurationChanged);
                    forceOnline = true;
                }

                // Host and login name are trimmed before storing. The port is converted from the
                // trimmed text.
                accountConfiguration.Host = text_Host.Text.Trim();
                accountConfiguration.Port = Convert.ToInt32(text_Port.Text.Trim());
                accountConfiguration.SSL = IndexToTlsType(combo_Security.SelectedIndex);
                accountConfiguration.AccountCredentialsModel = AccountCredentialsModel;
                // Replaces the whole credentials object. The save flag is true only for a
                // non-empty password, for example "" gives false.
                accountConfiguration.Credentials = new CredentialsConfiguration(SecretType.Password,
                    this.text_LoginName.Text.Trim(), Sensitive.From(this.text_Password.Text), !string.IsNullOrEmpty(this.text_Password.Text));

                // Go back online if it was online before making changes or if it went offline due to an authentication failure
                if (account != null && (forceOnline || offlineReason == OfflineReason.AuthenticationError))
                    account.GoOnline();
            }
        }

        /// <summary>
        /// The handler is removed before applying, so the configuration's own change notifications
        /// during Apply no longer reach this control. Any result other than OK discards the edits.
        /// </summary>
        public override void Close(DialogResult result)
        {
            accountConfiguration.PropertyChanged -= Configuration_PropertyChanged;
            
            if (result == DialogResult.OK)
                Apply();
        }

        /// <summary>
        /// Hides the base event with empty accessors, so subscribers are silently ignored and the
        /// event is never raised.
        /// </summary>
        public new event EventHandler AccountChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Builds a new configuration from the current widgets. The first argument is empty and the
        /// enabled flag is true. Priority, EnableLog and ConfigurationUID are copied from the
        /// stored configuration. Convert.ToInt32 throws on non-numeric port text, so the port must
        /// have passed ValidateInput first.
        /// </summary>
        public IAccountConfiguration AccountConfiguration
        {
            get
            {
                int port = Convert.ToInt32(text_Port.Text);
                TlsType tlsType = IndexToTlsType(combo_Security.SelectedIndex);
                Secret<char> password = Sensitive.From(text_Password.Text);

                return new SmtpAccountConfiguration(
                    String.Empty,
                    new CredentialsConfiguration(
                        SecretType.Password,
                        this.text_LoginName.Text,
                        password, !password.IsClear()),
                    true,
                    accountConfiguration.Priority,
                    this.text_Host.Text,
                    port,
                    IndexToTlsType(combo_Security.SelectedIndex),
                    AccountCredentialsModel)
                {
                    SSL = tlsType,
                    EnableLog = accountConfiguration.EnableLog,
                    ConfigurationUID = accountConfiguration.ConfigurationUID
                };
            }
        }

        /// <summary>
        /// Loads another configuration into the widgets only; the stored configuration is unchanged
        /// until Apply. A configuration that is not an SmtpAccountConfiguration fails the cast with
        /// InvalidCastException. Unlike the constructor, it does not change the authentication
        /// group's visibility.
        /// </summary>
        public void ApplyChanges(IAccountConfiguration accountConfiguration)
        {
            SmtpAccountConfiguration smtpAccountConfiguration = (SmtpAccountConfiguration)accountConfiguration;
            text_Host.Text = smtpAccountConfiguration.Host;
            text_Port.Text = smtpAccountConfiguration.Port.ToString();

            updatingComboFromCode = true;
            combo_Security.SelectedIndex = TlsTypeToIndex(smtpAccountConfiguration.SSL);
            updatingComboFromCode = false;

            switch (smtpAccountConfiguration.AccountCredentialsModel)
            {
                case CredentialsModelTypes.Anonymous:
                    {
                        check_Authenticate.Checked = false;
                        radio_UseIdentityCredentials.Checked = true;

                        break;
                    }
                case CredentialsModelTypes.UseBindingAccount:
                    {
                        radio_UseIdentityCredentials.Checked = true;
                        break;
                    }
                case CredentialsModelTypes.UseAccountDefaults:
                    {
                        radio_UseAccountCredentials.Checked = true;
                        break;
                    }
            }

            text_LoginName.Text = smtpAccountConfiguration.Credentials.Username;
            text_Password.Text = smtpAccountConfiguration.Credentials.RevealPassword();
        }
        
        /// <summary>
        /// Accepts any integer from 0 to 65535 inclusive; for example 70000 is rejected with the
        /// range message and focus moves to the port box.
        /// </summary>
        public override bool ValidateInput()
        {
            if (!Int32.TryParse(text_Port.Text, out int value))
            {
                RenriVel.Common.UI.MessageBox.Show(ParentForm, global::RenriVel.Resources.UI.Forms.OutgoingPortMustBeNumerical, global::RenriVel.Resources.UI.Forms.ErrorTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                text_Port.Focus();

                return false;
            }
            else if (value < 0 || value > 65535)
            {
                RenriVel.Common.UI.MessageBox.Show(ParentForm, string.Format(global::RenriVel.Resources.UI.Forms.PortNumberMustBeBetween, 0, 65535),
                    global::RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                text_Port.Focus();

                return false;
            }

            return true;
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Index order matches the four combo items added in InitializeComponent. UseTlsLegacy and
        /// UseTlsOnSpecialPort both map to 3, and IndexToTlsType maps 3 back to
        /// UseTlsOnSpecialPort, so a saved Legacy setting becomes OnSpecialPort. Unlisted values
        /// show as index 0.
        /// </summary>
        static int TlsTypeToIndex(TlsType type)
        {
            switch (type)
            {
                case TlsType.NoTls: return 0;
                case TlsType.UseTlsIfAvailable: return 1;
                case TlsType.UseTlsAlways: return 2;
                case TlsType.UseTlsLegacy:
                case TlsType.UseTlsOnSpecialPort: return 3;
            }

            return 0;
        }

        /// <summary>
        /// Any index outside 0 to 3, including -1 for no selection, gives NoTls.
        /// </summary>
        static TlsType IndexToTlsType(int index)
        {
            switch (index)
            {
                case 0: return TlsType.NoTls;
                case 1: return TlsType.UseTlsIfAvailable;
                case 2: return TlsType.UseTlsAlways;
                case 3: return TlsType.UseTlsOnSpecialPort;
            }

            return TlsType.NoTls;
        }

        #region UI Events

        /// <summary>
        /// Shared by both radios; the login boxes are editable only when account credentials are
        /// chosen.
        /// </summary>
        private void radio_Authentication_CheckChanged(object sender, EventArgs e)
        {
            text_LoginName.Enabled = radio_UseAccountCredentials.Checked;
            text_Password.Enabled = radio_UseAccountCredentials.Checked;
        }

        /// <summary>
        /// The login boxes need both the checkbox and the account-credentials radio to be enabled.
        /// </summary>
        private void check_Authenticate_CheckedChanged(object sender, EventArgs e)
        {
            radio_UseIdentityCredentials.Enabled = check_Authenticate.Checked;
            radio_UseAccountCredentials.Enabled = check_Authenticate.Checked;
            label_LoginName.Enabled = check_Authenticate.Checked;
            label_Password.Enabled = check_Authenticate.Checked;
            text_LoginName.Enabled = radio_UseAccountCredentials.Checked && check_Authenticate.Checked;
            text_Password.Enabled = radio_UseAccountCredentials.Checked && check_Authenticate.Checked;
        }

        private void combo_Security_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!updatingComboFromCode)
            {
                // Swaps only the two default ports. For example, choosing index 3 with port "25"
                // sets "465", and choosing 0 to 2 with "465" sets "25". Any other port text is
                // kept as typed.
                if (combo_Security.SelectedIndex >= 0 && combo_Security.SelectedIndex < 3 && text_Port.Text == "465")
                    text_Port.Text = "25";
                else if (combo_Security.SelectedIndex == 3 && text_Port.Text == "25")
                    text_Port.Text = "465";
            }
        }

        #endregion

        #endregion

        #region UI

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container along with the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmtpOptionsControl));
            this.group_Server_Authentication = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.label_LoginName = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.text_LoginName = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.label_Password = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.text_Password = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.flowLayoutPanel1 = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.check_Authenticate = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.radio_UseIdentityCredentials = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.radio_UseAccountCredentials = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.group_Servers_OutgoingServer = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.label_Host = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.text_Host = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.label_Port = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.text_Port = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.label_Security = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.combo_Security = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.group_Server_Authentication.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.group_Servers_OutgoingServer.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // group_Server_Authentication
            // 
            resources.ApplyResources(this.group_Server_Authentication, "group_Server_Authentication");
            this.group_Server_Authentication.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.GroupBox;
            this.group_Server_Authentication.Controls.Add(this.tableLayoutPanel2);
            this.group_Server_Authentication.Controls.Add(this.flowLayoutPanel1);
            this.group_Server_Authentication.Name = "group_Server_Authentication";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label_LoginName, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.text_LoginName, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.label_Password, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.text_Password, 1, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label_LoginName
            // 
            resources.ApplyResources(this.label_LoginName, "label_LoginName");
            this.label_LoginName.Name = "label_LoginName";
            // 
            // text_LoginName
            // 
            resources.ApplyResources(this.text_LoginName, "text_LoginName");
            this.text_LoginName.Name = "text_LoginName";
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
            this.text_Password.UseSystemPasswordChar = true;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.check_Authenticate);
            this.flowLayoutPanel1.Controls.Add(this.radio_UseIdentityCredentials);
            this.flowLayoutPanel1.Controls.Add(this.radio_UseAccountCredentials);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // check_Authenticate
            // 
            this.check_Authenticate.Checked = true;
            this.check_Authenticate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.flowLayoutPanel1.SetFlowBreak(this.check_Authenticate, true);
            resources.ApplyResources(this.check_Authenticate, "check_Authenticate");
            this.check_Authenticate.Name = "check_Authenticate";
            this.check_Authenticate.CheckedChanged += new System.EventHandler(this.check_Authenticate_CheckedChanged);
            // 
            // radio_UseIdentityCredentials
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.radio_UseIdentityCredentials, true);
            resources.ApplyResources(this.radio_UseIdentityCredentials, "radio_UseIdentityCredentials");
            this.radio_UseIdentityCredentials.Name = "radio_UseIdentityCredentials";
            this.radio_UseIdentityCredentials.CheckedChanged += new System.EventHandler(this.radio_Authentication_CheckChanged);
            // 
            // radio_UseAccountCredentials
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.radio_UseAccountCredentials, true);
            resources.ApplyResources(this.radio_UseAccountCredentials, "radio_UseAccountCredentials");
            this.radio_UseAccountCredentials.Name = "radio_UseAccountCredentials";
            this.radio_UseAccountCredentials.CheckedChanged += new System.EventHandler(this.radio_Authentication_CheckChanged);
            // 
            // group_Servers_OutgoingServer
            // 
            resources.ApplyResources(this.group_Servers_OutgoingServer, "group_Servers_OutgoingServer");
            this.group_Servers_OutgoingServer.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.GroupBox;
            this.group_Servers_OutgoingServer.Controls.Add(this.tableLayoutPanel1);
            this.group_Servers_OutgoingServer.Name = "group_Servers_OutgoingServer";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label_Host, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.text_Host, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_Port, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.text_Port, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label_Security, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.combo_Security, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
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
            // 
            // label_Port
            // 
            resources.ApplyResources(this.label_Port, "label_Port");
            this.label_Port.Name = "label_Port";
            // 
            // text_Port
            // 
            this.text_Port.AllowOnlyNumericInput = true;
            resources.ApplyResources(this.text_Port, "text_Port");
            this.text_Port.Name = "text_Port";
            // 
            // label_Security
            // 
            resources.ApplyResources(this.label_Security, "label_Security");
            this.label_Security.Name = "label_Security";
            // 
            // combo_Security
            // 
            resources.ApplyResources(this.combo_Security, "combo_Security");
            this.combo_Security.Items.Add(resources.GetString("combo_Security.Items"));
            this.combo_Security.Items.Add(resources.GetString("combo_Security.Items1"));
            this.combo_Security.Items.Add(resources.GetString("combo_Security.Items2"));
            this.combo_Security.Items.Add(resources.GetString("combo_Security.Items3"));
            this.combo_Security.Name = "combo_Security";
            this.combo_Security.SelectedIndexChanged += this.combo_Security_SelectedIndexChanged;
            // 
            // SmtpOptionsControl
            // 
            this.Controls.Add(this.group_Server_Authentication);
            this.Controls.Add(this.group_Servers_OutgoingServer);
            this.Name = "SmtpOptionsControl";
            resources.ApplyResources(this, "$this");
            this.group_Server_Authentication.ResumeLayout(false);
            this.group_Server_Authentication.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.group_Servers_OutgoingServer.ResumeLayout(false);
            this.group_Servers_OutgoingServer.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion

        #region Control members

                /// <summary>
                /// Created by InitializeComponent and released in Dispose.
                /// </summary>
                private System.ComponentModel.IContainer components;
                private RenriVel.Common.UI.Controls.SeparatorBox group_Servers_OutgoingServer;
                private TableLayoutPanelEx tableLayoutPanel1;
                private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox text_Host;
                private RenriVel.Common.UI.Controls.RightAlignedLabel label_Host;
                private RenriVel.Common.UI.Controls.RightAlignedLabel label_Port;
                private RenriVel.Common.UI.Controls.RightAlignedLabel label_Security;
                private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid combo_Security;
                private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox text_Port;
                private RenriVel.Common.UI.Controls.SeparatorBox group_Server_Authentication;
                private TableLayoutPanelEx tableLayoutPanel2;
                private RenriVel.Common.UI.Controls.RightAlignedLabel label_LoginName;
                private RenriVel.Common.UI.Controls.RightAlignedLabel label_Password;
                private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox text_Password;
                private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox text_LoginName;
                private FlowLayoutPanelEx flowLayoutPanel1;
                private ControlRadioButton radio_UseIdentityCredentials;
                private ControlRadioButton radio_UseAccountCredentials;
                private ControlCheckBox check_Authenticate;

        #endregion
    }
}
