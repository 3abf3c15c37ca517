/*
 * Mirrors an IceWarp Chat account configuration into host and credential fields, and hosts a
 * shared sync-options control built from the same configuration. The constructor fills the fields
 * from the configuration. `Modified` compares the fields against the stored values. `Apply` writes
 * back only what differs, then reconnects an online account if anything changed. `Close`
 * unsubscribes from configuration change notifications on every result, and applies changes only
 * when the dialog ends with OK.
 */
using System;
using System.Buffers;
using System.Windows.Forms;

using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.UI.Controls;

namespace RenriVel.Protocols.IceWarpChat {
    /// <summary>
    /// Implements an IceWarp Chat options control.
    /// </summary>
    public partial class IceWarpChatOptionsControl : RenriVel.Common.UI.OptionsControl, IAccountConfigurationSource {
        /// <summary>
        /// Configuration edited in place by `Apply`; the constructor subscribes to its
        /// `PropertyChanged`, and `Close` unsubscribes.
        /// </summary>
        private readonly IceWarpChatAccountConfiguration accountConfiguration;
        private readonly IceWarpChatAccount account;

        // Common sync options
        private readonly RenriVel.Accounts.Mail.EmSyncOptionsControl dravaNorOptions;

        // Events =============================================================
        // Interface's "AccountConfigurationSource" event obsolete handler.

        /// <inheritdoc />
        public event EventHandler AccountChanged { add { } remove { } }


        // Ctors, dtors =======================================================
        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="configuration">Account configuration.</param>
        /// <param name="account">Object representing account.</param>
        public IceWarpChatOptionsControl( IceWarpChatAccountConfiguration configuration, IceWarpChatAccount account ) {
            this.InitializeComponent();

            this.accountConfiguration = configuration;
            this.account = account;

            // The sync-options child gets the same configuration object, so both controls write to
            // one configuration.
            this.dravaNorOptions = new RenriVel.Accounts.Mail.EmSyncOptionsControl(configuration);
            this.Controls.Add(this.dravaNorOptions);
            this.Controls.SetChildIndex(this.dravaNorOptions, 0);


            this.textBox_Host.Text = configuration.Server;

            this.textBox_UserName.Text = configuration.Credentials.Username;
            this.textBox_Password.Text = configuration.Credentials.RevealPassword();

            // Identity credentials can only be chosen when the binding account is a mail account;
            // otherwise the radio stays disabled, even if it is checked below.
            this.controlRadioButton_IdentityCredentials.Enabled = account.BindingAccount is RenriVel.Accounts.Mail.MailAccount;
            // Exactly one radio is checked: custom when the stored model is `UseAccountDefaults`,
            // identity for any other model. The `CheckedChanged` handler is wired in
            // `InitializeComponent`, so it runs here whenever this assignment changes the custom
            // radio's value.
            this.controlRadioButton_IdentityCredentials.Checked = configuration.AccountCredentialsModel != CredentialsModelTypes.UseAccountDefaults;
            this.controlRadioButton_CustomCredentials.Checked = configuration.AccountCredentialsModel== CredentialsModelTypes.UseAccountDefaults;
            this.accountConfiguration.PropertyChanged += this.Configuration_PropertyChanged;
        }


        // Properties =========================================================
        /// <summary>
        ///     Gets the underlying account configuration that this object represents.
        /// </summary>
        public IAccountConfiguration AccountConfiguration => this.accountConfiguration;

        private bool AccountConfigurationModified =>
            this.textBox_Host.Text.Trim() != this.accountConfiguration.Server ||
            this.CredentialsChanged;

        /// <inheritdoc />
        public override bool Modified =>
            this.AccountConfigurationModified ||
            this.dravaNorOptions.Modified;

        /// <summary>
        /// The custom radio maps to `UseAccountDefaults`, which is the model that keeps its own
        /// user name and password; anything else maps to `UseBindingAccount`.
        /// </summary>
        private CredentialsModelTypes SelectedCredentialsMode =>
            this.controlRadioButton_CustomCredentials.Checked
                ? CredentialsModelTypes.UseAccountDefaults
                : CredentialsModelTypes.UseBindingAccount;

        /// <summary>
        /// True whenever the selected mode differs from the stored model. In binding mode with an
        /// unchanged model it is always false. In account-defaults mode it compares the trimmed
        /// user name and the untrimmed password text, so a trailing space in the password counts as
        /// a change.
        /// </summary>
        private bool CredentialsChanged {
            get {
                bool result = false;
                
                CredentialsModelTypes mode = this.SelectedCredentialsMode;
                if (mode != this.accountConfiguration.AccountCredentialsModel) {
                    return true;
                }

                if (mode == CredentialsModelTypes.UseAccountDefaults) {
                    result =
                        this.accountConfiguration.Credentials.Username != this.textBox_UserName.Text.Trim() ||
                        this.accountConfiguration.Credentials.RevealPassword() != this.textBox_Password.Text;
                }
                return result;
            }
        }


        // Interface implementation ===========================================
        /// <summary>
        /// Applies configuration changes on main form update.
        /// </summary>
        /// <param name="accountConfigurations">Collection of available account configurations.</param>
        public void ApplyChanges(IAccountConfiguration? accountConfigurations) {
        }


        // Overrides  =========================================================
        /// <inheritdoc />
        public override bool ValidateInput() {
            return base.ValidateInput();
        }

        /// <inheritdoc />
        public override void Apply() {
            bool sync = this.AccountConfigurationModified;

            bool syncNeeded = false;

            // The host is stored trimmed. For example, " chat.example " differs from a stored
            // "chat.example" only before trimming, so no write happens here.
            if (this.accountConfiguration.Server != this.textBox_Host.Text.Trim()) {
                this.accountConfiguration.Server = this.textBox_Host.Text.Trim();
                syncNeeded = true;
            }
            // Credentials are handled before the model is written back at 296, because
            // `CredentialsChanged` compares against the stored model. If the model were updated
            // first, switching to binding mode would report no change, and the binding account's
            // credentials would never be copied.
            if (this.SelectedCredentialsMode == CredentialsModelTypes.UseAccountDefaults
                && this.CredentialsChanged) {
                // The password is wrapped as a secret; its cleared state decides the last argument
                // of the new credentials.
                Secret<char> password = Sensitive.From(this.textBox_Password.Text);
                this.accountConfiguration.Credentials = new CredentialsConfiguration(
                    SecretType.Password,
                    this.textBox_UserName.Text.Trim(),
                    password, !Sensitive.IsClear(password));

                syncNeeded = true;
            } else if (this.SelectedCredentialsMode == CredentialsModelTypes.UseBindingAccount
                && this.CredentialsChanged
                && this.account.BindingAccount is not null) {
                // Binding mode copies the binding account's credentials reference; nothing is
                // copied when there is no binding account.
                this.accountConfiguration.Credentials = this.account.BindingAccount.Configuration.Credentials;
                syncNeeded = true;
            }

            if (this.accountConfiguration.AccountCredentialsModel != this.SelectedCredentialsMode) {
                this.accountConfiguration.AccountCredentialsModel= this.SelectedCredentialsMode;
                syncNeeded = true;
            }

            // An online account is taken offline and brought back so it reconnects with the new
            // settings; an offline account is left as is.
            if (this.account.IsOnline && syncNeeded) {
                this.account.GoOffline(OfflineReason.ConfigurationChanged);
                this.account.GoOnline();
            }

            sync = syncNeeded;
            // The sync options apply their own changes, told whether the account settings above
            // changed.
            this.dravaNorOptions.Apply(sync, this);
        }

        /// <inheritdoc />
        public override void Close(DialogResult result) {
            this.accountConfiguration.PropertyChanged -= this.Configuration_PropertyChanged;
            // The unsubscription above runs for every result; only OK continues to `Apply`.
            if (result != DialogResult.OK) { return; }
            this.Apply();
        }

        /// <summary>
        /// Called on property changed events on memory account configuration object.
        /// </summary>
        private void Configuration_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) {
        }

        /// <summary>
        /// Enables the user name and password fields when custom credentials are selected.
        /// </summary>
        private void controlRadioButton_CustomCredentials_CheckedChanged(object? sender, EventArgs e) {
            // Username and password are editable only while custom credentials are selected.
            bool specialEnabled = this.controlRadioButton_CustomCredentials.Checked;

            this.textBox_UserName.Enabled = specialEnabled;
            this.textBox_Password.Enabled = specialEnabled;
        }
    }
}
