/*
 * Edits an XMPP account's host, port, domain, credentials, SSL and message-archive settings on a
 * WinForms options page backed by a shared JabberAccountConfiguration. The constructor copies the
 * configuration into the controls and subscribes to its PropertyChanged event, so later changes to
 * credentials, SSL or the archive flag are mirrored back into the controls. Apply compares the
 * controls with the configuration; when they differ, it takes the account offline if needed,
 * writes the values back, reconnects, and then applies the embedded EmSyncOptionsControl. Close
 * unsubscribes and applies only on OK. AccountConfiguration builds a separate configuration from
 * the controls without touching the stored one, and ApplyChanges loads one back into the controls.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.IM;
using System;
using System.Buffers;
using System.Windows.Forms;
using RenriVel.Resources.UI;
using RenriVel.UI.Controls;
using System.ComponentModel;
using RenriVel.Accounts.Mail;

namespace RenriVel.Protocols.Jabber
{
	/// <summary>
	/// XMPP account options.
	/// </summary>
	partial class JabberOptionsControl : RenriVel.Common.UI.OptionsControl, IAccountConfigurationSource
	{
		#region Data members

		/// <summary>
		/// May be null; Apply checks it before taking the account offline or bringing it back
		/// online.
		/// </summary>
		JabberAccount account;
		JabberAccountConfiguration accountConfiguration;
		EmSyncOptionsControl emSyncOptions;
		/// <summary>
		/// True only around code that sets check_UseSSL.Checked, so check_UseSSL_CheckedChanged
		/// leaves the user's port number alone.
		/// </summary>
		bool changingCheckStateProgramatically;

		#endregion

		#region Construction

		/// <summary>
		/// Creates a new instance of the <see cref="JabberOptionsControl"/> class.
		/// </summary>
		public JabberOptionsControl(JabberAccountConfiguration accountConfiguration, JabberAccount account, bool hideCredentials)
		{
			using (new LayoutSuspender(this, false))
			{
				InitializeComponent();

				this.account = account;
				this.accountConfiguration = accountConfiguration;
				this.emSyncOptions = new EmSyncOptionsControl(accountConfiguration);

				Controls.Add(emSyncOptions);
				// Index 0 puts the sync options ahead of the three designer-created group boxes in
				// the Controls z-order.
				Controls.SetChildIndex(this.emSyncOptions, 0);

				this.accountConfiguration.PropertyChanged += Configuration_PropertyChanged;

				this.text_Host.Text = accountConfiguration.Host;
				this.text_Port.Text = accountConfiguration.Port.ToString();
				this.text_Domain.Text = accountConfiguration.ServerDomain;

				// Only these two models are handled; any other value leaves both radio buttons
				// unchecked. UseAccountDefaults forces hideCredentials to false, because the login
				// fields are the credentials actually in use.
				switch(accountConfiguration.AccountCredentialsModel)
				{
					case CredentialsModelTypes.UseAccountDefaults:
						{
							hideCredentials = false;
							this.radio_UseAccountCredentials.Checked = true;
							break;
						}

					case CredentialsModelTypes.UseBindingAccount:
						{
							this.radio_UseIdentityCredentials.Checked = true;
							break;
						}
				}

				// Without a binding configuration there is nothing to choose between, and the
				// AccountCredentialsModel getter reports UseAccountDefaults whatever the radios
				// show.
				if (accountConfiguration.BindingConfigurationUID == null)
				{
					this.radio_UseIdentityCredentials.Visible = false;
					this.radio_UseAccountCredentials.Visible = false;
				}

				this.text_LoginName.Text = accountConfiguration.Credentials.Username;
				this.text_Password.Text = accountConfiguration.Credentials.RevealPassword();

				if (hideCredentials)
					this.group_Server_Authentication.Visible = false;

				// set the flag so it ignores programatic changes to the UseSSL control
				// and doesn't change the port number
				this.changingCheckStateProgramatically = true;
				// Setting Checked raises CheckedChanged when the value differs, which would
				// otherwise replace the stored port with 5222 or 5223.
				this.check_UseSSL.Checked = accountConfiguration.UseSSL;
				this.changingCheckStateProgramatically = false;

				// A null (unset) archive setting is shown as unchecked.
				this.check_disableMessageArchive.Checked = accountConfiguration.DisableMessageArchiveManagement.GetValueOrDefault();
			}
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Aligns the table layout panels.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			// Called here and in OnFontChanged so the two tables are realigned whenever the font
			// changes after creation.
			AlignTableLayoutPanels(this.tableLayoutPanel1, this.tableLayoutPanel2);
		}

		/// <summary>
		/// Raises the FontChanged event.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			AlignTableLayoutPanels(this.tableLayoutPanel1, this.tableLayoutPanel2);
		}

		/// <summary>
		/// Handles changes of the account configuration.
		/// </summary>
		void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Control updates are queued through Marshalling.SafeBeginInvoke instead of being made
			// directly in the handler. Only Credentials, DisableMessageArchiveManagement and
			// UseSSL are mirrored; host, port and domain changes are not.
			Marshalling.SafeBeginInvoke(this, () =>
			{
				if (e.PropertyName == nameof(accountConfiguration.Credentials))
				{
					text_LoginName.Text = accountConfiguration.Credentials.Username;
					text_Password.Text = accountConfiguration.Credentials.RevealPassword();
				}
				else if (e.PropertyName == nameof(accountConfiguration.DisableMessageArchiveManagement))
				{
					this.check_disableMessageArchive.Checked = accountConfiguration.DisableMessageArchiveManagement.GetValueOrDefault();
				}
				else if (e.PropertyName == nameof(accountConfiguration.UseSSL))
				{
					// set the flag so it ignores programatic changes to the UseSSL control
					// and doesn't change the port number
					changingCheckStateProgramatically = true;
					check_UseSSL.Checked = accountConfiguration.UseSSL;
					changingCheckStateProgramatically = false;
				}
			});
		}
		#endregion

		#region Helper Methods

		/// <summary>
		/// The selected credential model of the account.
		/// </summary>
		protected override CredentialsModelTypes AccountCredentialsModel
		{
			get
			{
				// With a binding configuration, a checked identity radio gives UseBindingAccount
				// and anything else gives UseAccountDefaults.
				if (accountConfiguration.BindingConfigurationUID != null)
				{
					return radio_UseIdentityCredentials.Checked ?
						CredentialsModelTypes.UseBindingAccount : CredentialsModelTypes.UseAccountDefaults;
				}

				return CredentialsModelTypes.UseAccountDefaults;
			}
		}

		/// <summary>
		/// Checks whether the information on the UI controls for the AccountConfiguration has changed.
		/// </summary>
		bool AccountConfigurationModified =>
			!(accountConfiguration.Host == this.text_Host.Text.Trim() &&
			accountConfiguration.Port == Int32.Parse(this.text_Port.Text) &&
			accountConfiguration.ServerDomain == this.text_Domain.Text &&
			accountConfiguration.AccountCredentialsModel == this.AccountCredentialsModel &&
			accountConfiguration.Credentials.Username == this.text_LoginName.Text.Trim() &&
			accountConfiguration.Credentials.RevealPassword() == this.text_Password.Text &&
			accountConfiguration.Credentials.SaveSecret == !String.IsNullOrEmpty(this.text_Password.Text) &&
			accountConfiguration.UseSSL == this.check_UseSSL.Checked &&
			accountConfiguration.DisableMessageArchiveManagement.GetValueOrDefault() == check_disableMessageArchive.Checked);

		/// <summary>
		/// Gets whether the properties on the page have been modified.
		/// </summary>
		public override bool Modified =>
			AccountConfigurationModified || emSyncOptions.Modified;

		/// <summary>
		/// Applies the option settings.
		/// </summary>
		public override void Apply()
		{
			// Read once, because after the values are written back the property would report
			// false; the original result is also passed to emSyncOptions.Apply. Computing it
			// parses text_Port with Int32.Parse, so the port text must already be an integer,
			// which ValidateInput checks.
			bool accountConfigurationModified = AccountConfigurationModified;
			if (accountConfigurationModified)
			{
				bool wasOnline = false;
				OfflineReason offlineReason = default;

				// GetOnlineState reports whether the account is online and outputs the reason it
				// is offline; going offline before the settings change means the connection is
				// rebuilt with the new values.
				if (this.account != null && this.account.GetOnlineState(out offlineReason))
				{
					this.account.GoOffline(OfflineReason.ConfigurationChanged);
					wasOnline = true;
				}

				Secret<char> password = Sensitive.From(this.text_Password.Text);

				accountConfiguration.Host = this.text_Host.Text.Trim();
				accountConfiguration.Port = Convert.ToInt32(this.text_Port.Text.Trim());
				accountConfiguration.ServerDomain = this.text_Domain.Text;
				accountConfiguration.AccountCredentialsModel = AccountCredentialsModel;
				// A new CredentialsConfiguration replaces the old one, so a PropertyChanged for
				// Credentials may be raised while this page is still subscribed.
				accountConfiguration.Credentials = new CredentialsConfiguration(SecretType.Password, this.text_LoginName.Text.Trim(), password, !Sensitive.IsClear(password));

				accountConfiguration.UseSSL = this.check_UseSSL.Checked;
				accountConfiguration.DisableMessageArchiveManagement = this.check_disableMessageArchive.Checked;

				// Reconnects if the account was online, or was offline because of a broken
				// connection or an authentication error, since the new settings may resolve those.
				// Accounts offline for any other reason stay offline.
				if (this.account != null && (wasOnline || offlineReason == OfflineReason.BrokenConnection || offlineReason == OfflineReason.AuthenticationError))
				{
					// come back online
					this.account.GoOnline();
				}
			}

			emSyncOptions.Apply(accountConfigurationModified, this);
		}

		/// <summary>
		/// Closes the page.
		/// </summary>
		public override void Close(DialogResult result)
		{
			// Unsubscribed before Apply, so the writes Apply makes to the configuration don't
			// queue updates to a page that is closing.
			accountConfiguration.PropertyChanged -= Configuration_PropertyChanged;

			if (result == DialogResult.OK)
				Apply();
		}

		/// <summary>
		/// Raised when the account selected in an options page changes it's value.
		/// </summary>
		public event EventHandler AccountChanged
		{
			// Empty accessors: handlers are accepted and removed, but this event is never raised.
			add { }
			remove { }
		}

		/// <summary>
		/// Gets the account configuration.
		/// </summary>
		public IAccountConfiguration AccountConfiguration
		{
			get
			{
				var password = Sensitive.From(this.text_Password.Text);

				// A stand-alone configuration with an empty name, an empty notification collection
				// and Online status. Priority, EnableLog and ConfigurationUID are copied from the
				// stored configuration, and the stored configuration itself is left unchanged.
				var accountConfiguration = new JabberAccountConfiguration(
					string.Empty,
					new CredentialsConfiguration(SecretType.Password, this.text_LoginName.Text.Trim(), password, !Sensitive.IsClear(password)),
					true,
					this.text_Host.Text.Trim(),
					Convert.ToInt32(this.text_Port.Text.Trim()),
					this.text_Domain.Text.Trim(),
					this.check_UseSSL.Checked,
					OnlineStatus.Online,
					this.AccountCredentialsModel,
					new NotificationSettingCollection(),
					this.accountConfiguration.Priority)
				{
					EnableLog = this.accountConfiguration.EnableLog,
					ConfigurationUID = this.accountConfiguration.ConfigurationUID,
				};
				return accountConfiguration;
			}
		}

		/// <summary>
		/// Applies changes to account configuration.
		/// </summary>
		public void ApplyChanges(IAccountConfiguration accountConfiguration)
		{
			// Throws InvalidCastException for a configuration that isn't a
			// JabberAccountConfiguration. Host, port, credentials model, credentials and SSL are
			// loaded; the domain and archive setting are left as they are.
			var jabberAccountConfiguration = (JabberAccountConfiguration)accountConfiguration;

			this.text_Host.Text = jabberAccountConfiguration.Host;
			this.text_Port.Text = jabberAccountConfiguration.Port.ToString();

			switch(jabberAccountConfiguration.AccountCredentialsModel)
			{
				case CredentialsModelTypes.UseAccountDefaults:
					{
						this.radio_UseAccountCredentials.Checked = true;
						break;
					}

				case CredentialsModelTypes.UseBindingAccount:
					{
						this.radio_UseIdentityCredentials.Checked = true;
						break;
					}
			}

			this.text_LoginName.Text = jabberAccountConfiguration.Credentials.Username;
			this.text_Password.Text = jabberAccountConfiguration.Credentials.RevealPassword();

			// Keeps the loaded port from being replaced by the SSL default.
			this.changingCheckStateProgramatically = true;
			this.check_UseSSL.Checked = jabberAccountConfiguration.UseSSL;
			this.changingCheckStateProgramatically = false;
		}

		/// <summary>
		/// Validates the input for the control.
		/// </summary>
		public override bool ValidateInput()
		{
			int portNumber;

			// For example, "abc" fails here, while "70000" parses but is rejected by the range
			// check below.
			if (!int.TryParse(this.text_Port.Text, out portNumber))
			{
				RenriVel.Common.UI.MessageBox.Show(this.ParentForm, Forms.OutgoingPortMustBeNumerical, Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				this.text_Port.Focus();
				return false;
			}
			else if (portNumber < 0 || portNumber > 65535)
			{
				RenriVel.Common.UI.MessageBox.Show(this.ParentForm, String.Format(Forms.PortNumberMustBeBetween, 0, 65535), Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				this.text_Port.Focus();
				return false;
			}

			return true;
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Checkbox indicating which credential model to use has changed.
		/// </summary>
		void radio_Authentication_CheckChanged(object sender, EventArgs e)
		{
			// Wired to both radio buttons; the login fields are editable only while account
			// credentials are selected.
			this.text_LoginName.Enabled = this.radio_UseAccountCredentials.Checked;
			this.text_Password.Enabled = this.radio_UseAccountCredentials.Checked;
		}

		/// <summary>
		/// UseSSL checkbox state changed.
		/// </summary>
		void check_UseSSL_CheckedChanged(object sender, EventArgs e)
		{
			// Only a user click changes the port: ticking the box sets 5223 and clearing it sets
			// 5222, overwriting any custom port typed earlier.
			if(!changingCheckStateProgramatically)
			{
				if (check_UseSSL.Checked)
					text_Port.Text = "5223";
				else
					text_Port.Text = "5222";
			}
		}
		#endregion
	}
}
