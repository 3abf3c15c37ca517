/*
 * Holds the stored settings for a Jabber-based chat account and reports changes to them. Setters
 * call the base class's OnPropertyChanged, and a handler forwards changes inside the notification
 * settings collection through the same call, so listeners on the configuration see both. The host
 * serves as the server domain and as the fallback account name. CreateAccount wraps this
 * configuration in a new account object, and OnFinishedDeserialization reconnects the notification
 * collection after loading.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.Jabber;

namespace RenriVel.Facebook.Db
{
	/// <summary>
	/// Configuration information for a Facebook chat account profile.
	/// </summary>
	[Serializable]
	class FacebookChatAccountConfiguration : AccountConfiguration, IFacebookChatAccountConfiguration
	{
		#region Fields

		protected string host;
		protected string bindingConfigurationUID;
		protected CredentialsModelTypes accountCredentialsModel;
		private int port;
		private bool useSSL;
		private IM.OnlineStatus userStatus;
		private IEnumerable<string> ignoredContacts;

		protected NotificationSettingCollection notificationSettings;
		protected string accessToken;

		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the FacebookChatAccountConfiguration class.
		/// </summary>
		/// <param name="accountName">The value for the AccountName property.</param>
		/// <param name="userName">The value for the UserName property.</param>
		/// <param name="enabled">The value for the Enabled property.</param>
		public FacebookChatAccountConfiguration(string accountName, string userName, bool enabled, string host,
			int port, bool useSSL, string accessToken, IM.OnlineStatus userStatus, NotificationSettingCollection notificationSettings, int priority)
			: base(accountName, userName, String.Empty, true, enabled, priority)
		{
			this.host = host;
			this.port = port;
			this.useSSL = useSSL;

			this.accessToken = accessToken;

			this.userStatus = userStatus;

			this.notificationSettings = notificationSettings;
			// notificationSettings must not be null here, because the subscription dereferences
			// it. From now on each property change inside the collection is raised again under the
			// same property name on this configuration.
			notificationSettings.PropertyChanged += new PropertyChangedEventHandler(notificationSettings_PropertyChanged);
		}

		#endregion

		#region Properties

		/// <summary>
		/// A null or empty stored name falls back to Host, so a configuration created with an empty
		/// account name still shows its host.
		/// </summary>
		public override string AccountName
		{
			get
			{
				string result = base.AccountName;
				if (String.IsNullOrEmpty(result))
					return Host;
				else
					return result;
			}
			set
			{
				base.AccountName = value;
			}
		}

		public string Host
		{
			get { return host; }
			set
			{
				// Comparing first means assigning the current value raises no notification. The
				// other compare-and-set setters here do the same.
				if (host != value)
				{
					host = value;
					OnPropertyChanged("Host");
				}
			}
		}

		/// <summary>
		/// Read-only: within this class only the constructor assigns the field.
		/// </summary>
		public string AccessToken
		{
			get { return accessToken; }
		}

		public int Port
		{
			get { return port; }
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
		/// Always reads the host. Assigned values are discarded, so the domain cannot differ from
		/// Host.
		/// </summary>
		public string ServerDomain
		{
			get
			{
				return host;
			}
			set
			{
			}
		}

		public bool UseSSL
		{
			get { return useSSL; }
			set
			{
				if (useSSL != value)
				{
					useSSL = value;
					OnPropertyChanged("UseSSL");
				}
			}
		}

		public IM.OnlineStatus UserStatus
		{
			get { return userStatus; }
			set
			{
				if (userStatus != value)
				{
					userStatus = value;
					OnPropertyChanged("userStatus");
				}
			}
		}

		public string BindingConfigurationUID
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

		public CredentialsModelTypes AccountCredentialsModel
		{
			get { return accountCredentialsModel; }
			set
			{
				if (accountCredentialsModel != value)
				{
					accountCredentialsModel = value;
					OnPropertyChanged("AccountCredentialsModel");
				}
			}
		}

		public IEnumerable<string> IgnoredContacts
		{
			get { return ignoredContacts; }
			// No comparison with the previous value, so every assignment raises a notification.
			set
			{
				ignoredContacts = value;
				OnPropertyChanged("IgnoredContact");
			}
		}

		public NotificationSettingCollection NotificationSettings
		{
			get
			{
				// Lazily creates and wires a collection when none is held, for example after
				// loading a configuration stored without one. Callers therefore never get null.
				if (notificationSettings == null)
				{
					notificationSettings = new NotificationSettingCollection();

					notificationSettings.PropertyChanged += new PropertyChangedEventHandler(notificationSettings_PropertyChanged);
				}

				return notificationSettings;
			}
		}

		#endregion

		#region Methods

		void notificationSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(e.PropertyName);
		}

		internal override IAccount CreateAccount()
		{
			return new FacebookChatAccount(this);
		}

		#endregion

		#region String Parsing & Serialization

		/// <summary>
		/// The base restore runs first. The handler is then attached to the restored collection so
		/// its changes surface on this configuration. A null collection is left for the
		/// NotificationSettings getter to create.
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

		#endregion

		#region IJabberAccountConfiguration Members


		/// <summary>
		/// Both privacy list names are fixed, and their setters ignore what is assigned.
		/// </summary>
		public string PrimaryPrivacyListName
		{
			get { return "primary"; }
			set { }
		}

		public string InvisibilityPrivacyListName
		{
			get { return "invisibility"; }
			set { }
		}

		/// <summary>
		/// The explicit interface member returns the same field as the public AccessToken property.
		/// </summary>
		string IFacebookChatAccountConfiguration.AccessToken { get { return accessToken; } }
		#endregion
	}
}
