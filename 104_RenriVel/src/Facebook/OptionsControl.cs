/*
 * Edits host, port and the enabled flag of a Jabber-based chat account and writes them back to its
 * configuration. The constructor fills the inputs from the account and records whether it was
 * enabled. Edits report through OnChanged, and toggling the checkbox also enables or disables the
 * server group. Close with OK compares the inputs with the configuration; if they differ, it saves
 * them, takes the account offline, reloads it and reconnects it when appropriate. GetDummyAccount
 * builds a separate account from the inputs without touching the real one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.Sockets;

using RenriVel.Accounts;
using RenriVel.Facebook.Db;
using RenriVel.Security;

namespace RenriVel.Facebook
{
	/// <summary>
	/// Options control for a Facebook chat account.
	/// </summary>
	public partial class OptionsControl : Accounts.OptionsControl
	{
		#region Fields

		private FacebookChatAccount account;

		/// <summary>
		/// Enabled state captured at construction. Close uses it to reconnect an account that was
		/// offline only because it was disabled.
		/// </summary>
		private bool wasEnabled;

		#endregion

		#region Ctor

		public OptionsControl(FacebookChatAccount account)
		{
			InitializeComponent();

			this.account = account;

			// The handler does nothing. Close removes the subscription.
			account.Configuration.PropertyChanged += new PropertyChangedEventHandler(Configuration_PropertyChanged);

			text_Host.Text = account.JabberConfiguration.Host;
			text_Port.Text = account.JabberConfiguration.Port.ToString();
			
			check_EnableService.Checked = account.Configuration.Enabled;
			wasEnabled = account.Configuration.Enabled;

			refreshEnabled();
		}

		#endregion

		private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}

		public override void Close(DialogResult result)
		{
			// Detaches for every dialog result, before any saving.
			account.Configuration.PropertyChanged -= Configuration_PropertyChanged;

			if (result == DialogResult.OK)
			{
				// The credentials model is always reset to the account defaults, so a different
				// stored model counts as a change.
				CredentialsModelTypes newCredentialsModel = CredentialsModelTypes.UseAccountDefaults;

				// Convert.ToInt32 throws on empty, non-numeric or out-of-range text. ValidateInput
				// performs the matching Int32.TryParse check.
				int port = Convert.ToInt32(text_Port.Text);

				bool propertiesChanged = (
					account.JabberConfiguration.Host != text_Host.Text ||
					account.JabberConfiguration.Port != port ||
					account.JabberConfiguration.AccountCredentialsModel != newCredentialsModel ||
					account.Configuration.Enabled != check_EnableService.Checked
				);

				// Apply changes
				if (propertiesChanged)
				{
					// Update host
					account.JabberConfiguration.Host = text_Host.Text;

					// Set new account settings
					account.JabberConfiguration.Port = port;

					account.JabberConfiguration.AccountCredentialsModel = newCredentialsModel;

					account.Configuration.Enabled = check_EnableService.Checked;

					// Example: the account was disabled, the box is now ticked, and the account is
					// offline. !wasEnabled makes this true, so after the reload it goes online if
					// the manager is online.
					bool isCurrentlyOnline = account.IsOnline || !wasEnabled;// Also consider the case when offline because the account was disabled
					account.GoOffline(OfflineReason.ConfigurationChanged);

					// The reload follows GoOffline so the account restarts from the configuration
					// just saved.
					account.Unload();
					account.Load();

					if (isCurrentlyOnline && AccountManager.Instance.Online)
						account.GoOnline();
				}
			}
		}

		public override IAccount GetDummyAccount()
		{
			// This uses the same parse as Close, with the same exceptions on bad text.
			int port = Convert.ToInt32(text_Port.Text);

			// Uses empty names and access token, SSL off, offline status, fresh notification
			// settings and the real account's priority.
			var newAccount = new FacebookChatAccount(new FacebookChatAccountConfiguration(String.Empty, String.Empty, check_EnableService.Checked,
				text_Host.Text, port, false, String.Empty, IM.OnlineStatus.Offline, new NotificationSettingCollection(), this.account.Priority));

			return newAccount;
		}

		public override void ApplyChanges(IAccount account)
		{
			base.ApplyChanges(account);

			FacebookChatAccount profile = (FacebookChatAccount)account;
			IFacebookChatAccountConfiguration configuration = profile.FacebookConfiguration;

			// Assigning the text fires TextChanged and therefore OnChanged.
			text_Host.Text = configuration.Host;
			text_Port.Text = configuration.Port.ToString();

			check_EnableService.Checked = configuration.Enabled;

			refreshEnabled();
		}

		public override bool ValidateInput()
		{
			int port;
			// TryParse also fails on empty text and on values beyond Int32 range. In that case the
			// error box appears, the port box takes focus and validation fails.
			if (!Int32.TryParse(text_Port.Text, out port))
			{
				MessageBox.Show(Resources.UI.Forms.OutgoingPortMustBeNumerical, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				text_Port.Focus();
				return false;
			}

			return true;
		}

		/// <summary>
		/// Only the character codes '0' to '9' and backspace pass. Any other key is marked handled
		/// and never reaches the box.
		/// </summary>
		private void text_Port_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Abfangen von Ziffern - Für die Zahlenfelder des Dialoges
			if ((e.KeyChar < 48) || (e.KeyChar > 57))
			{
				//Nur die BackSpace-Taste zulassen
				if (e.KeyChar != (char)8)
				{
					//sonst die erhaltene Taste unterdrücken 
					e.Handled = true;
				}
			}
		}

		#region Enable / disable

		private void check_EnableService_CheckedChanged(object sender, EventArgs e)
		{
			refreshEnabled();

			OnIsEnabledChanged(new IsEnabledChangedEventArgs(check_EnableService.Checked));
			OnChanged(e);
		}

		private void refreshEnabled()
		{
			// The host and port fields are greyed out while the service is unchecked.
			group_Servers_OutgoingServer.Enabled = check_EnableService.Checked;
		}

		public override bool IsEnabled
		{
			get
			{
				return check_EnableService.Checked;
			}
			set
			{
				// Setting a different value fires CheckedChanged, which refreshes the group and
				// raises both change events.
				check_EnableService.Checked = value;
			}
		}

		#endregion

		private void inputValueChanged(object sender, EventArgs e)
		{
			OnChanged(e);
		}
	}
}
