using System;
using RenriVel.Accounts;
using RenriVel.Storage.Data;
using System.ComponentModel;

namespace RenriVel.Protocols.Imap
{
	/// <summary>
	/// Individual configuration settings for an Imap Account.
	/// </summary>
	[Serializable]
	public sealed class ImapAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration, IAccountWithNotificationConfiguration
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="accountName">Name of the account.</param>
		/// <param name="username">The username.</param>
		/// <param name="password">The password.</param>
		/// <param name="passwordIsSet"><c>true</c> if a password is set; otherwise, <c>false</c>.</param>
		/// <param name="enabled">if set to <c>true</c> the account will automatically be connected when the client is online.</param>
		/// <param name="priority">Priority among the other accounts.</param>
		/// <param name="host">Hostname of the server.</param>
		/// <param name="port">Port number.</param>
		/// <param name="sSL">Type of TLS and SSL to use.</param>
		/// <param name="accountCredentialsModel">The account credentials model that it applies to.</param>
		/// <param name="notificationSettings">Information about how to handle notifications, as defined by the user in the account configuration.</param>
		public ImapAccountConfiguration(string accountName, string username, string password, bool passwordIsSet, bool enabled, int priority, string host, int port, TlsType sSL, CredentialsModelTypes accountCredentialsModel, NotificationSettingCollection notificationSettings)
			: base(accountName, username, password, passwordIsSet, enabled, priority)
		{
			this.host = host;
			this.port = port;
			this.sSL = sSL;
			this.accountCredentialsModel = accountCredentialsModel;
			this.notificationSettings = notificationSettings;
			// The notification settings must not be null here, because the handler is attached to
			// them directly. Their changes are passed on as property changes of this
			// configuration.
			notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
		}

		private string host, sentPath, draftsPath, trashPath, spamPath, archivePath, allPath;
		private int port;
		private TlsType sSL;
		private string bindingConfigurationUID;
		private CredentialsModelTypes accountCredentialsModel;
		private NotificationSettingCollection notificationSettings;
		/// <summary>
		/// Only manualFolderNames is stored. AutodetectFolderNames is exposed as its negation, so
		/// the default false means autodetect is on.
		/// </summary>
		private bool manualFolderNames, createLocalizedSpecialFolders, useImapOutbox;
		private ImapServerType serverType;

		/// <summary>
		/// Gets or sets the hostname of the server.
		/// </summary>
		/// <value>The hostname of the server.</value>
		public string Host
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
		/// Gets or sets the port on the server to use.
		/// <para>The default port for IMAP is 143.</para>
		/// </summary>
		/// <value>The port.</value>
		public int Port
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
		/// Gets or sets the Transport Layer Security level to use.
		/// </summary>
		/// <value>The transport layer security level to use.</value>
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
		/// Gets or sets the UID of the binding account.
		/// </summary>
		/// <value>The UID of the binding account</value>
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

		/// <summary>
		/// Gets or sets the account credentials model used by the account.
		/// </summary>
		/// <value>The account credentials model used by the account.</value>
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

		/// <summary>
		/// Gets or sets the special folder for the sent items.
		/// <para>This is the full path on the server that uniquely describes the special folder. Set to null to use default behaviour.</para>
		/// </summary>
		/// <value>The full path of the sent items folder.</value>
		public string SentPath
		{
			get
			{
				return sentPath;
			}
			set
			{
				// Setters raise PropertyChanged only on a real change, so assigning the same path
				// again does nothing.
				if (sentPath != value)
				{
					sentPath = value;
					OnPropertyChanged("SentPath");
				}
			}
		}

		/// <summary>
		/// Gets or sets the special folder for the draft items.
		/// <para>This is the full path on the server that uniquely describes the special folder. Set to null to use default behaviour.</para>
		/// </summary>
		/// <value>The full path of the draft items folder.</value>
		public string DraftsPath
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
		/// Gets or sets the special folder for the trashed items.
		/// <para>This is the full path on the server that uniquely describes the special folder. Set to null to use default behaviour.</para>
		/// </summary>
		/// <value>The full path of the trashed items folder.</value>
		public string TrashPath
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
		/// Gets or sets the special folder for the spam items.
		/// <para>This is the full path on the server that uniquely describes the special folder. Set to null to use default behaviour.</para>
		/// </summary>
		/// <value>The full path of the spam items folder.</value>
		public string SpamPath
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
		/// Gets or sets the special folder for the archived items.
		/// <para>This is the full path on the server that uniquely describes the special folder. Set to null to use default behaviour.</para>
		/// </summary>
		/// <value>The full path of the archived items folder.</value>
		public string ArchivePath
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
		/// Gets or sets the special folder for all items on a gmail account.
		/// <para>This is the full path on the server that uniquely describes the special folder. Set to null to use default behaviour.</para>
		/// </summary>
		/// <value>The full path of all items.</value>
		public string AllPath
		{
			get
			{
				return allPath;
			}
			set
			{
				if (allPath != value)
				{
					allPath = value;
					OnPropertyChanged("AllPath");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to automatically set the paths of the special folders.
		/// </summary>
		/// <value>
		/// <c>true</c> if the special folder paths are detected automatically; otherwise, <c>false</c>.
		/// </value>
		public bool AutodetectFolderNames
		{
			get
			{
				return !manualFolderNames;
			}
			set
			{
				// Since the stored value is the negation, equal values here mean the setting is
				// actually changing. Example: manual=false with value=false turns autodetect off.
				if (manualFolderNames == value)
				{
					manualFolderNames = !value;
					OnPropertyChanged("AutodetectFolderNames");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to create localized folder names.
		/// </summary>
		/// <value>
		/// <c>true</c> if localized folder names should be created; otherwise, <c>false</c>.
		/// </value>
		public bool CreateLocalizedSpecialFolders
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
		/// Gets or sets a value indicating whether to use an IMAP outbox.
		/// </summary>
		/// <value>
		///   <c>true</c> if an IMAP outbox should be used; otherwise, <c>false</c>.
		/// </value>
		public bool UseImapOutbox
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

		/// <summary>
		/// Gets or sets the server type.
		/// </summary>
		/// <value>The server type.</value>
		public ImapServerType ServerType
		{
			get
			{
				return serverType;
			}
			set
			{
				if (serverType != value)
				{
					serverType = value;
					OnPropertyChanged("ServerType");
				}
			}
		}

		/// <summary>
		/// Gets the object holding information about how to handle this accounts notifications.
		/// </summary>
		/// <value>The notification settings.</value>
		public NotificationSettingCollection NotificationSettings
		{
			get
			{
				// Created lazily for instances whose settings were not set, such as after
				// deserialization. The handler is attached here only because the object is new.
				if (notificationSettings == null)
				{
					notificationSettings = new NotificationSettingCollection();
					notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
				}

				return notificationSettings;
			}
		}

		void notificationSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(e.PropertyName);
		}

		public override AccountType AccountType => AccountType.Imap;

		public override string ProtocolName => "IMAP";

		/// <summary>
		/// Instantiates <see cref="RenriVel.Protocols.Imap.ImapAccount"/> object.
		/// </summary>
		/// <param name="dataStore">The data store instance that should be used.</param>
		/// <param name="bindingAccount">An account that is used when sending composed messages.</param>
		/// <param name="controllerFactory">A factory that can be used to create an interaction controller with.</param>
		/// <returns>A <see cref="RenriVel.Protocols.Imap.ImapAccount"/> object instantiated from the current configuration.</returns>
		protected override IAccount CreateAccount(DataStore dataStore, IBindingAccount bindingAccount, IInteractionControllerFactory controllerFactory)
		{
			// Each account gets its own interaction controller from the factory.
			return new ImapAccount(dataStore, bindingAccount, this, controllerFactory.GetController(this));
		}

		/// <summary>
		/// Called when finished deserialization.
		/// </summary>
		public override void OnFinishedDeserialization()
		{
			base.OnFinishedDeserialization();

			// The handler is attached again after deserialization because event subscriptions are
			// not restored with the object. This runs only when settings were deserialized. If
			// settings are missing, the NotificationSettings getter creates them later.
			if (notificationSettings != null)
			{
				notificationSettings.OnFinishedDeserialization();
				notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
			}
		}
	}
}
