/*
 * Edits a chat account's settings in an options page. The constructor copies the account name,
 * server URL, user name, password and end-to-end passphrase from the configuration into text
 * boxes, and Configuration_PropertyChanged keeps those boxes in step with later configuration
 * changes. Modified compares the boxes with the stored configuration, and ValidateInput requires
 * four of them to be non-empty. Apply writes the values back, taking a connected account offline
 * first and bringing it online again afterwards. An embedded EmSyncOptionsControl takes part in
 * both Modified and Apply, and Close detaches the configuration listener and applies only on
 * DialogResult.OK.
 */
using System;
using RenriVel.UI.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.UI;
using RenriVel.UI.Controls;
using RenriVel.Accounts;
using RenriVel.Security;
using RenriVel.Accounts.Mail;

namespace RenriVel.Protocols.RocketChat
{
    public partial class RocketChatOptionsControl : RenriVel.Common.UI.OptionsControl, IAccountConfigurationSource, IAccountNamePreviewSource
    {
        private readonly RocketChatAccountConfiguration accountConfiguration;
        private readonly RocketChatAccount account;
        private readonly EmSyncOptionsControl emSyncOptions;
        #region AccountSpefic Actions
        public event EventHandler AccountNameChanged;
        /// <summary>
        /// Returns the account name box exactly as typed, while Apply stores the trimmed text.
        /// </summary>
        public string PreviewAccountName => this.textBoxAccountName.Text;
        /// <summary>
        /// Starts with a no-op handler, so the delegate is not null before anyone subscribes.
        /// </summary>
        public event EventHandler AccountChanged = (s, e) => { };
        #endregion
        #region Constructor
        public RocketChatOptionsControl(RocketChatAccountConfiguration accountConfiguration, RocketChatAccount account)
        {
            using (new LayoutSuspender(this, false))
            {
                InitializeComponent();

                this.accountConfiguration = accountConfiguration;
                this.account = account;

                this.emSyncOptions = new EmSyncOptionsControl(accountConfiguration);
                Controls.Add(this.emSyncOptions);
                // Index 0 moves the sync options to the front of the z-order, ahead of the three
                // separator boxes added by InitializeComponent.
                Controls.SetChildIndex(this.emSyncOptions, 0);
                // From here on a configuration change is pushed into the boxes; Close removes this
                // subscription.
                this.accountConfiguration.PropertyChanged += Configuration_PropertyChanged;
                this.textBoxAccountName.Text = this.accountConfiguration.AccountName;
                this.textBoxHost.Text = accountConfiguration.BaseUrl;
                this.textBoxUserName.Text = this.accountConfiguration.Credentials.Username;
                // Password and passphrase are shown in the boxes as clear text, taken from
                // RevealPassword and RevealToString.
                this.textBoxPass.Text = this.accountConfiguration.Credentials.RevealPassword();
                this.textBoxEnd2endPassword.Text = this.accountConfiguration.Passphrase.RevealToString();
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Aligns the three table panels with one another; OnFontChanged repeats the same call
            // after a font change.
            AlignTableLayoutPanels(tableLayoutPanelEx1, tableLayoutPanelEx2, tableLayoutPanelEx3);
            
            if (!UIUtils.DesignMode)
            {
                // BeginInvoke defers the height correction until the message queue reaches it,
                // after creation has finished; it is skipped in design mode.
                BeginInvoke(CorrectInitialAutoSizeLayout);
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            AlignTableLayoutPanels(tableLayoutPanelEx1, tableLayoutPanelEx2, tableLayoutPanelEx3);
        }

        private void CorrectInitialAutoSizeLayout()
        {
            // Each panel's height is reset to its preferred height for its current width, then the
            // control lays itself out once.
            FixAutoSize(tableLayoutPanelEx1);
            FixAutoSize(tableLayoutPanelEx2);
            FixAutoSize(tableLayoutPanelEx3);

            PerformLayout();
        }
        #endregion
        private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.SafeBeginInvoke(() =>
            {
                // Each property name is tested on its own and unmatched names are ignored; a
                // Credentials change refreshes both the user name and the password box.
                if (e.PropertyName == nameof(this.accountConfiguration.Credentials))
                {
                    this.textBoxUserName.Text = this.accountConfiguration.Credentials.Username;
                    this.textBoxPass.Text = this.accountConfiguration.Credentials.RevealPassword();
                }

                if (e.PropertyName == nameof(this.accountConfiguration.AccountName))
                {
                    this.textBoxAccountName.Text = this.accountConfiguration.AccountName;
                }

                if (e.PropertyName == nameof(this.accountConfiguration.BaseUrl))
                {
                    this.textBoxHost.Text = this.accountConfiguration.BaseUrl;
                }

                if (e.PropertyName == nameof(this.accountConfiguration.Passphrase))
                {
                    this.textBoxEnd2endPassword.Text = this.accountConfiguration.Passphrase.RevealToString();
                }
            });
        }
        private void textBoxAccountName_TextChanged(object sender, RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs e)
        {
            // Raised for every TextChanged of the account name box, which can include text
            // assigned by the constructor, the PropertyChanged handler or ApplyChanges.
            this.AccountNameChanged?.Invoke(this, EventArgs.Empty);
        }
        #region Modification

        private bool AccountConfigurationModified
        {
            get
            {
                // Account name, host and user name are compared after trimming, so typing "Team "
                // over a stored "Team" is not a change; password and passphrase are compared
                // exactly, so an added space counts.
                if (this.accountConfiguration.AccountName != this.textBoxAccountName.Text.Trim())
                    return true;

                if (this.accountConfiguration.BaseUrl != this.textBoxHost.Text.Trim())
                    return true;

                if (this.accountConfiguration.Credentials.Username != this.textBoxUserName.Text.Trim())
                    return true;

                if (this.accountConfiguration.Credentials.RevealPassword() != this.textBoxPass.Text)
                    return true;

                if (this.accountConfiguration.Passphrase.RevealToString() != this.textBoxEnd2endPassword.Text)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// True when any of the five boxes differs from the stored configuration or the sync
        /// options report a change.
        /// </summary>
        public override bool Modified => AccountConfigurationModified || emSyncOptions.Modified;

        public override bool ValidateInput()
        {
            // The && chain stops at the first empty box and focuses it, in the order account name,
            // host, user name, password; the passphrase may stay empty, and whitespace-only text
            // passes IsNullOrEmpty.
            return ValidateNoEmptyText(this.textBoxAccountName) &&
                   ValidateNoEmptyText(this.textBoxHost) &&
                   ValidateNoEmptyText(this.textBoxUserName) &&
                   ValidateNoEmptyText(this.textBoxPass); 
        }
        public override void Apply()
        {
            // Read once before the configuration is overwritten, since the property would then
            // compare the boxes with the new values and no longer report the change;
            // emSyncOptions.Apply receives this captured value.
            bool accountConfigurationModified = AccountConfigurationModified;

            if (accountConfigurationModified)
            {
                bool reInitialize = false;
                // If the account reports itself online it is taken offline with
                // ConfigurationChanged before any setting is replaced, and reInitialize records
                // that it must be brought back.
                if (this.account.GetOnlineState(out OfflineReason reason))
                {
                    this.account.GoOffline(OfflineReason.ConfigurationChanged);
                    reInitialize = true;
                }

                var textBoxPassSecret = Sensitive.From(this.textBoxPass.Text);

                this.accountConfiguration.AccountName = this.textBoxAccountName.Text.Trim();
                this.accountConfiguration.BaseUrl = this.textBoxHost.Text.Trim();
                // The last argument saves the password only when Sensitive.IsClear reports false
                // for it.
                this.accountConfiguration.Credentials = new CredentialsConfiguration(SecretType.Password, this.textBoxUserName.Text.Trim(), textBoxPassSecret, !Sensitive.IsClear(textBoxPassSecret));
                // The passphrase may be saved only when the global policy keeps it Forever.
                this.accountConfiguration.Passphrase = new PassphraseConfiguration(
                    Sensitive.From(this.textBoxEnd2endPassword.Text), 
                    Program.Settings.ChatEndToEndPassphraseRemember == PassphraseStoragePolicy.Forever);

                // The account goes online if it was online before, or if GetOnlineState reported
                // NetworkAvailability or BrokenConnection; for any other reason it stays offline.
                if (reInitialize
                    || reason == OfflineReason.NetworkAvailability
                    || reason == OfflineReason.BrokenConnection)
                {
                    this.account.GoOnline();
                }
            }

            // Runs even when none of the five boxes changed, so edits to the sync options alone
            // are still applied.
            this.emSyncOptions.Apply(accountConfigurationModified, this);
        }
        public override void Close(DialogResult result)
        {
            // Detaching first means PropertyChanged events raised by Apply's writes no longer
            // reach the text boxes.
            this.accountConfiguration.PropertyChanged -= Configuration_PropertyChanged;
            if (result == DialogResult.OK)
                Apply();
        }
        #endregion
        public IAccountConfiguration AccountConfiguration
        {
            get
            {
                var textBoxPassSecret = Sensitive.From(this.textBoxPass.Text);
                // Unlike Apply, these values are not trimmed: the input is kept exactly as typed.
                var credentials = new CredentialsConfiguration(SecretType.Password, this.textBoxUserName.Text, textBoxPassSecret, saveSecret: true);
                // Builds a new configuration from the boxes and leaves the stored one untouched:
                // Enabled, Priority, EnableLog and ConfigurationUID come from the stored
                // configuration, the passphrase is not set, and saveSecret is passed as true.
                return new RocketChatAccountConfiguration(this.textBoxAccountName.Text, credentials, this.accountConfiguration.Enabled, this.accountConfiguration.Priority)
                {
                    EnableLog = this.accountConfiguration.EnableLog,
                    ConfigurationUID = this.accountConfiguration.ConfigurationUID,
                    BaseUrl = this.textBoxHost.Text
                };
            }
        }
        public void ApplyChanges(IAccountConfiguration accountConfigurations)
        {
            // The cast throws InvalidCastException for any other configuration type; only four
            // boxes are overwritten, leaving the passphrase box and the stored configuration as
            // they were.
            RocketChatAccountConfiguration configuration = (RocketChatAccountConfiguration)accountConfigurations;

            this.textBoxAccountName.Text = configuration.AccountName;
            this.textBoxHost.Text = configuration.BaseUrl;
            this.textBoxUserName.Text = configuration.Credentials.Username;
            this.textBoxPass.Text = configuration.Credentials.RevealPassword();
        }

        internal static void FixAutoSize(Control control)
        {
            // A height of 0 in the proposed size leaves the height unconstrained, so a panel 300
            // pixels wide gets the height its content needs at that width.
            control.Height = control.GetPreferredSize(new Size(control.Width, 0)).Height;
        }

        internal static bool ValidateNoEmptyText(RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textBox)
        {
            // Shared by the four checks in ValidateInput; focusing the empty box puts the caret on
            // the missing field.
            bool isEmpty = textBox.Text.IsNullOrEmpty();
            if (isEmpty)
                textBox.Focus();

            return !isEmpty;
        }
    }
}
