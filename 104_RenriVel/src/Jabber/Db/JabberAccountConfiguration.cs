using System;
using System.ComponentModel;
using System.Collections.Generic;

using RenriVel.Accounts;
using RenriVel.Security;
using RenriVel.IM;

namespace RenriVel.Jabber.Db
{
	/// <summary>
	/// Serializable settings record for a Jabber chat account. It does not implement
	/// IBindableAccountConfiguration, unlike the CalDAV and IMAP records.
	/// </summary>
	[Serializable]
	class JabberAccountConfiguration : AccountConfiguration, IJabberAccountConfiguration
	{
		#region Privates

		/// <summary>
		/// The protected host.
		/// </summary>
		protected String host;

		/// <summary>
		/// The protected server domain.
		/// </summary>
		protected String serverDomain;

		/// <summary>
		/// The protected binding configuration UID.
		/// </summary>
		protected String bindingConfigurationUID;

		/// <summary>
		/// The account credentials model.
		/// </summary>
		protected CredentialsModelTypes accountCredentialsModel;

		// Port of the host
		private Int32 port;

		// SSL flag
		private Boolean useSSL;

		// The user status
		private OnlineStatus userStatus;

		// Ignored contacts
		private IEnumerable<string> ignoredContacts;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="JabberAccountConfiguration"/> class.
		/// </summary>
		/// <param name="accountName">Name of the account.</param>
		/// <param name="username">The username.</param>
		/// <param name="password">The password.</param>
		/// <param name="passwordIsSet">if set to <c>true</c> [password is set].</param>
		/// <param name="enabled">if set to <c>true</c> [enabled].</param>
		/// <param name="host">The host.</param>
		/// <param name="port">The port.</param>
		/// <param name="serverDomain">The server domain.</param>
		/// <param name="useSSL">if set to <c>true</c> [use SSL].</param>
		/// <param name="userStatus">The user status.</param>
		/// <param name="accountCredentialsModel">Type of the account credentials model.</param>
		/// <param name="notificationSettings">Provides the settings for the mail notification feature</param>
		/// <param name="priority">The priority.</param>
		public JabberAccountConfiguration(String accountName, String username, String password, Boolean passwordIsSet, Boolean enabled,
			String host, Int32 port, String serverDomain, Boolean useSSL, OnlineStatus userStatus, CredentialsModelTypes accountCredentialsModel,
			NotificationSettingCollection notificationSettings, Int32 priority)
			: base(accountName, username, password, passwordIsSet, enabled, priority)
		{
			this.host = host;
			this.serverDomain = serverDomain;
			this.accountCredentialsModel = accountCredentialsModel;

			this.port = port;
			this.useSSL = useSSL;
			this.userStatus = userStatus;

			this.notificationSettings = notificationSettings;
			// The notificationSettings argument must not be null, because it is subscribed to
			// immediately.
			notificationSettings.PropertyChanged += new PropertyChangedEventHandler(notificationSettings_PropertyChanged);
		}

		/// <summary>
		/// Gets or sets the name of the account.
		/// </summary>
		public override String AccountName
		{
			get
			{
				// Falls back to Host when no account name is stored.
				return (String.IsNullOrEmpty(base.AccountName)) ? Host : base.AccountName;
			}
			set
			{
				base.AccountName = value;
			}
		}

		#region IJabberAccountConfiguration Members

		/// <summary>
		/// Gets or sets host
		/// </summary>
		public String Host
		{
			get
			{
				return host;
			}
			set
			{
				if (host != value)
				{
					host = value;
					OnPropertyChanged("Host");
				}
			}
		}

		/// <summary>
		/// Gets or sets the server domain.
		/// </summary>
		/// <value>The server domain.</value>
		public String ServerDomain
		{
			get
			{
				return serverDomain;
			}
			set
			{
				if (serverDomain != value)
				{
					serverDomain = value;

					OnPropertyChanged("ServerDomain");
				}
			}
		}

		/// <summary>
		/// Gets or sets the port.
		/// </summary>
		/// <value>The port.</value>
		public Int32 Port
		{
			get
			{
				return port;
			}
			set
			{
				if (port != value)
				{
					port = value;
					OnPropertyChanged("Port");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [use SSL].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [use SSL]; otherwise, <c>false</c>.
		/// </value>
		public Boolean UseSSL
		{
			get
			{
				return useSSL;
			}
			set
			{
				if (useSSL != value)
				{
					useSSL = value;
					OnPropertyChanged("UseSSL");
				}
			}
		}

		/// <summary>
		/// Gets or sets the user status.
		/// </summary>
		/// <value>The user status.</value>
		public OnlineStatus UserStatus
		{
			get
			{
				return userStatus;
			}
			set
			{
				if (userStatus != value)
				{
					userStatus = value;
					// The event name here is lower-case "userStatus" and differs from the property
					// name UserStatus.
					OnPropertyChanged("userStatus");
				}
			}
		}

		/// <summary>
		/// Gets or sets the binding configuration UID.
		/// </summary>
		/// <value>The binding configuration UID.</value>
		public String BindingConfigurationUID
		{
			get
			{
				return bindingConfigurationUID;
			}
			set
			{
				if (bindingConfigurationUID != value)
				{
					bindingConfigurationUID = value;
					OnPropertyChanged("BindingConfigurationUID");
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of the account credentials model.
		/// </summary>
		/// <value>The type of the account credentials model.</value>
		public CredentialsModelTypes AccountCredentialsModel
		{
			get
			{
				return accountCredentialsModel;
			}
			set
			{
				if (accountCredentialsModel != value)
				{
					accountCredentialsModel = value;

					OnPropertyChanged("AccountCredentialsModel");
				}
			}
		}

		/// <summary>
		/// The ignored contacts
		/// </summary>
		public IEnumerable<string> IgnoredContacts
		{
			get
			{
				// Can be null, because nothing initializes it.
				return ignoredContacts;
			}
			set
			{
				ignoredContacts = value;
				// Raised on every assignment under the name "IgnoredContact", which differs from
				// the property name IgnoredContacts.
				OnPropertyChanged("IgnoredContact");
			}
		}

		#endregion

		protected NotificationSettingCollection notificationSettings;

		/// <summary>
		/// Provides the settings for the mail notification feature
		/// </summary>
		/// <see cref="RenriVel.Accounts.NotificationSettingCollection"/>
		public NotificationSettingCollection NotificationSettings
		{
			// Created lazily and subscribed once, matching the other account configurations.
			get
			{
				if (notificationSettings == null)
				{
					notificationSettings = new NotificationSettingCollection();
					notificationSettings.PropertyChanged += new PropertyChangedEventHandler(notificationSettings_PropertyChanged);
				}
				return notificationSettings;
			}
		}
		private void notificationSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(e.PropertyName);
		}

		internal override IAccount CreateAccount()
		{
			return new JabberAccount(this);
		}

		/// <summary>
		/// The forwarding handler is re-attached after deserialization, when settings exist.
		/// </summary>
		internal override void OnFinishedDeserialization(IAccountCollection localAccounts)
		{
			base.OnFinishedDeserialization(localAccounts);

			if (notificationSettings != null)
			{
				notificationSettings.OnFinishedDeserialization();
				notificationSettings.PropertyChanged += new PropertyChangedEventHandler(notificationSettings_PropertyChanged);
			}
		}

		#region IJabberAccountConfiguration Members


		/// <summary>
		/// Always returns the fixed list name "primary"; the setter discards any value given to it.
		/// </summary>
		public string PrimaryPrivacyListName
		{
			get
			{
				return "primary";
			}
			set
			{
			}
		}

		/// <summary>
		/// Always returns the fixed list name "invisibility"; assignments are ignored.
		/// </summary>
		public string InvisibilityPrivacyListName
		{
			get
			{
				return "invisibility";
			}
			set
			{
			}
		}
		#endregion
	}
}
