using System;
using System.ComponentModel;

using RenriVel.Accounts;
using Imap = RenriVel.Imap;

namespace RenriVel.Imap.Db
{
	/// <summary>
	/// Serializable settings record for an IMAP account: server endpoint, security, credentials
	/// model and special-folder paths. Changes are announced only when a value actually differs.
	/// </summary>
	[Serializable]
	class ImapAccountConfiguration : AccountConfiguration, IImapAccountConfiguration, IBindableAccountConfiguration
	{
		#region Privates
		/// <summary>
		/// The name of the host
		/// </summary>
		protected String host;
        /// <summary>
		/// The port of the host
		/// </summary>
		protected Int32 port;
        /// <summary>
		/// The type of the security
		/// </summary>
		protected TlsType sSL;
        /// <summary>
		/// The GUID of the IMAP binding account configuration
		/// </summary>
		protected String bindingConfigurationUID;
        /// <summary>
		/// The type of the credentials model used by the account
		/// </summary>
		protected CredentialsModelTypes accountCredentialsModel;
        /// <summary>
		/// The path to the sent folder
		/// </summary>
		protected String sentPath;
        /// <summary>
		/// The path to the drafts folder
		/// </summary>
		protected String draftsPath;
        /// <summary>
		/// The path to the trash folder
		/// </summary>
		protected String trashPath;
        /// <summary>
		/// The path to the spam folder
		/// </summary>
		protected String spamPath;
        /// <summary>
		/// The path to the archive folder
		/// </summary>
		protected String archivePath;
        /// <summary>
		/// The flag indicate manual specified folder names
		/// </summary>
		protected Boolean manualFolderNames;
        /// <summary>
		/// The flag indicate creation of special localized folders
		/// </summary>
		protected Boolean createLocalizedSpecialFolders;
        /// <summary>
		/// The flag indicate using of imap outbox
		/// </summary>
		protected Boolean useImapOutbox;
		#endregion
		/// <summary>
		/// Initializes a new instance of the <see cref="ImapAccountConfiguration"/> class.
		/// </summary>
		/// <param name="accountName">The account name.</param>
		/// <param name="username">The username.</param>
		/// <param name="password">The password.</param>
		/// <param name="passwordIsSet">if set to <c>true</c> [password is set].</param>
		/// <param name="enabled">if set to <c>true</c> [enabled].</param>
		/// <param name="priority">The priority.</param>
		/// <param name="host">The host.</param>
		/// <param name="port">The port.</param>
		/// <param name="sSL">The SSL.</param>
		/// <param name="accountCredentialsModel">Type of the account credentials model.</param>
		/// <param name="notificationSettings">Provides the settings for the mail notification feature</param>
		public ImapAccountConfiguration(String accountName, String username, String password, Boolean passwordIsSet, Boolean enabled,
			Int32 priority, String host, Int32 port, TlsType sSL, CredentialsModelTypes accountCredentialsModel, NotificationSettingCollection notificationSettings)
			: base(accountName, username, password, passwordIsSet, enabled, priority)
		{
			this.host = host;
			this.port = port;
			this.sSL = sSL;
			this.accountCredentialsModel = accountCredentialsModel;

			this.notificationSettings = notificationSettings;
			// The notificationSettings argument must not be null, because it is subscribed to
			// immediately.
			notificationSettings.PropertyChanged += new PropertyChangedEventHandler(notificationSettings_PropertyChanged);
		}

		#region IImapAccountConfiguration Members

		public override String AccountName
		{
			get
			{
				// The display name comes from the bound account's configuration, not from the
				// stored base name. This throws if Account is null or does not implement
				// IBindableAccount.
				IBindingAccount asBinding = (Account as IBindableAccount).BindingAccount;

				String name = asBinding != null ? asBinding.Configuration.AccountName : null;

				// Falls back to Host when there is no binding account or its name is empty. The
				// setter stores the base name, so a value that is set may not be what the getter
				// reads back.
				return String.IsNullOrEmpty(name) ? Host : name;
			}
			set
			{
				base.AccountName = value;
			}
		}

		/// <summary>
		/// Gets or sets the Host.
		/// </summary>
		/// <value>The Host.</value>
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
		/// Gets or sets the Port.
		/// </summary>
		/// <value>The Port.</value>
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
		/// Gets or sets the TLS type.
		/// </summary>
		/// <value>The SSL.</value>
		public TlsType SSL
		{
			get
			{
				return sSL;
			}
			set
			{
				if (sSL != value)
				{
					sSL = value;

					OnPropertyChanged("SSL");
				}
			}
		}

		/// <summary>
		/// Gets or sets the GUID of the IMAP binding account configuration.
		/// </summary>
		/// <value>The GUID of the IMAP binding account configuration.</value>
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
		/// Gets or sets the type of the credentials model used by the account.
		/// </summary>
		/// <value>The type of the credentials model used by the account.</value>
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
		/// Gets or sets the path to the sent folder.
		/// </summary>
		/// <value>The path to the sent folder.</value>
		public String SentPath
		{
			get
			{
				return sentPath;
			}
			set
			{
				if (sentPath != value)
				{
					sentPath = value;

					OnPropertyChanged("SentPath");
				}
			}
		}

		/// <summary>
		/// Gets or sets the path to the drafts folder.
		/// </summary>
		/// <value>The path to the drafts folder.</value>
		public String DraftsPath
		{
			get
			{
				return draftsPath;
			}
			set
			{
				if (draftsPath != value)
				{
					draftsPath = value;

					OnPropertyChanged("DraftsPath");
				}
			}
		}

		/// <summary>
		/// Gets or sets the path to the trash folder.
		/// </summary>
		/// <value>The path to the trash folder.</value>
		public String TrashPath
		{
			get
			{
				return trashPath;
			}
			set
			{
				if (trashPath != value)
				{
					trashPath = value;

					OnPropertyChanged("TrashPath");
				}
			}
		}

		/// <summary>
		/// Gets or sets the path to the spam folder.
		/// </summary>
		/// <value>The path to the spam folder.</value>
		public String SpamPath
		{
			get
			{
				return spamPath;
			}
			set
			{
				if (spamPath != value)
				{
					spamPath = value;

					OnPropertyChanged("SpamPath");
				}
			}
		}

		/// <summary>
		/// Gets or sets the path to the archive folder.
		/// </summary>
		/// <value>The path to the archive folder.</value>
		public String ArchivePath
		{
			get
			{
				return archivePath;
			}
			set
			{
				if (archivePath != value)
				{
					archivePath = value;

					OnPropertyChanged("ArchivePath");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [autodetect folder names].
		/// </summary>
		/// <value>
		/// <c>true</c> if [autodetect folder names]; otherwise, <c>false</c>.
		/// </value>
		public Boolean AutodetectFolderNames
		{
			get
			{
				// The flag is stored inverted: the default false of manualFolderNames means
				// autodetection is on.
				return !manualFolderNames;
			}
			set
			{
				// Equality with value means the inverted stored flag disagrees with the requested
				// value, so this is the "changed" case.
				if (manualFolderNames == value)
				{
					manualFolderNames = !value;

					OnPropertyChanged("AutodetectFolderNames");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [create localized special folders on local].
		/// </summary>
		/// <value>
		///   <c>true</c> if [create localized special folders on local]; otherwise, <c>false</c>.
		/// </value>
		public Boolean CreateLocalizedSpecialFolders
		{
			get
			{
				return createLocalizedSpecialFolders;
			}
			set
			{
				if (createLocalizedSpecialFolders != value)
				{
					createLocalizedSpecialFolders = value;

					OnPropertyChanged("CreateLocalizedSpecialFolders");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [use imap outbox - if supported by server].
		/// </summary>
		/// <value><c>true</c> if [use imap outbox - if supported by server]; otherwise, <c>false</c>.</value>
		public Boolean UseImapOutbox
		{
			get
			{
				return useImapOutbox;
			}
			set
			{
				if (useImapOutbox != value)
				{
					useImapOutbox = value;

					OnPropertyChanged("UseImapOutbox");
				}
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
			// Created lazily when missing, and subscribed for forwarding exactly once at creation.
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

		#region AccountConfiguration Members
		internal override IAccount CreateAccount()
		{
			return new ImapAccount(this);
		}
		/// <summary>
		/// The notification forwarding is re-attached after the base restore. A null collection is
		/// left for the lazy getter to create.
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
	}
}
