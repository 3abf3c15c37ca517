/*
 * Edits an account's display name in an options page and hands its other options to an embedded
 * EmSyncOptionsControl. The constructor fills the name box from the configuration and listens for
 * later AccountName changes. Modified compares the trimmed box text with the stored name, and
 * Apply writes it back, taking the account offline around the change when an account is present.
 * AccountConfiguration builds a copy that carries every other setting over unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.UI.Controls;
using RenriVel.UI.Forms;
using RenriVel.Accounts.Mail;

namespace RenriVel.Protocols.Slack
{
    public partial class SlackOptionsControl : RenriVel.Common.UI.OptionsControl, IAccountConfigurationSource, IAccountNamePreviewSource
    {
        private readonly SlackAccountConfiguration accountConfiguration;
        private readonly SlackAccount account;
        private readonly EmSyncOptionsControl emSyncOptions;
        #region AccountSpefic Actions
        /// <summary>
        /// Empty accessors discard every subscription, so no handler attached to AccountChanged is
        /// ever called.
        /// </summary>
        public event EventHandler AccountChanged { add { } remove { } }
        public event EventHandler AccountNameChanged;
        public string PreviewAccountName => controlTextBoxAccountName.Text;
        #endregion
        #region Constructor
        public SlackOptionsControl(SlackAccountConfiguration accountConfiguration, SlackAccount account)
        {
            InitializeComponent();

            this.accountConfiguration = accountConfiguration;
            this.account = account;

            this.emSyncOptions = new EmSyncOptionsControl(accountConfiguration);
            Controls.Add(this.emSyncOptions);
            // Index 0 moves the sync options to the front of the z-order, ahead of the separator
            // box from InitializeComponent.
            Controls.SetChildIndex(this.emSyncOptions, 0);
            this.accountConfiguration.PropertyChanged += Configuration_PropertyChanged;
            this.controlTextBoxAccountName.Text = this.accountConfiguration.AccountName;
        }
        #endregion
        /// <summary>
        /// Each access builds a new configuration: only the account name comes from the box,
        /// untrimmed, and every other value is copied from the stored configuration, which is not
        /// modified.
        /// </summary>
        public IAccountConfiguration AccountConfiguration => new SlackAccountConfiguration(controlTextBoxAccountName.Text, accountConfiguration.Credentials, accountConfiguration.Enabled, accountConfiguration.Priority)
        {
            EnableLog = accountConfiguration.EnableLog,
            ConfigurationUID = accountConfiguration.ConfigurationUID,
            SlackApiUrl = accountConfiguration.SlackApiUrl,
            UserId = accountConfiguration.UserId,
            UserName = accountConfiguration.UserName,
            TeamId = accountConfiguration.TeamId,
            TeamName = accountConfiguration.TeamName,
            SlackUrl = accountConfiguration.SlackUrl,
            ShowRealName = accountConfiguration.ShowRealName,
            AvatarHash = accountConfiguration.AvatarHash,
            CookieToken = accountConfiguration.CookieToken,
            UserStatus = accountConfiguration.UserStatus,
            UserStatusText = accountConfiguration.UserStatusText,
            IgnoredContacts = accountConfiguration.IgnoredContacts,
            NotificationSettings = accountConfiguration.NotificationSettings,
        };
        #region Modification
        /// <summary>
        /// Compares after trimming, so "Work " typed over a stored "Work" is not a change.
        /// </summary>
        private bool AccountConfigurationModified => this.accountConfiguration.AccountName != controlTextBoxAccountName.Text.Trim();
        public override bool Modified => AccountConfigurationModified || emSyncOptions.Modified;
        /// <summary>
        /// Does nothing: no value of the given configuration is copied into this control.
        /// </summary>
        public void ApplyChanges(IAccountConfiguration accountConfigurations)
        {

        }
        public override bool ValidateInput()
        {

            // Adds no check of its own to the base validation.
            return base.ValidateInput();
        }
        public override void Apply()
        {
            // Captured before the name is written, because afterwards the property would compare
            // against the new name and report no change; emSyncOptions.Apply receives this value.
            bool accountConfigurationModified = AccountConfigurationModified;

            if (accountConfigurationModified)
            {
                bool reInitialize = false;
                OfflineReason reason = default;
                // account may be null; then GetOnlineState is not called, reason keeps its default
                // value, and only the name is written.
                if (this.account != null
                    && this.account.GetOnlineState(out reason))
                {
                    this.account.GoOffline(OfflineReason.ConfigurationChanged);
                    reInitialize = true;
                }

                this.accountConfiguration.AccountName = controlTextBoxAccountName.Text.Trim();

                if (this.account != null)
                {
                    // Also goes online when the account was offline because of the network or
                    // Error reasons, not only when it was online before.
                    if (reInitialize
                        || reason == OfflineReason.NetworkAvailability
                        || reason == OfflineReason.BrokenConnection)
                    {
                        this.account.GoOnline();
                    }
                }
            }

            // Called even when the name is unchanged, so edits to the sync options alone are still
            // applied.
            this.emSyncOptions.Apply(accountConfigurationModified, this);
        }
        public override void Close(DialogResult result)
        {
            // Detaching before Apply keeps the name written by Apply from being pushed back
            // through Configuration_PropertyChanged.
            this.accountConfiguration.PropertyChanged -= Configuration_PropertyChanged;
            if (result == DialogResult.OK)
                Apply();
        }
        private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only AccountName is handled; changes to other properties leave the box alone.
            this.SafeBeginInvoke(() =>
            {
                if (e.PropertyName == nameof(accountConfiguration.AccountName))
                {
                    controlTextBoxAccountName.Text = this.accountConfiguration.AccountName;
                }
            });
        }
        #endregion
        private void controlTextBoxAccountName_TextChanged(object sender, RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs e)
        {
            // Raised on every TextChanged of the name box, so listeners can read the untrimmed
            // PreviewAccountName.
            this.AccountNameChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
