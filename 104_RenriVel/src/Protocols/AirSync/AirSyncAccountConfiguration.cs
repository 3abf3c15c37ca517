/*
 * Holds the settings of one AirSync account: server, folder paths, policy key, negotiated protocol
 * version, calendar user addresses, credentials model, binding UID and notification settings. Each
 * setter stores a value and raises OnPropertyChanged with the property's name, and changes inside
 * the notification settings are forwarded through the same event. CreateAccount hands this object
 * to a new AirSyncAccount together with the data stores, binding account and interaction
 * controller.
 */
using System;
using System.ComponentModel;
using RenriVel.Accounts;

namespace RenriVel.Protocols.AirSync
{
	/// <summary>
	/// Serializable, so the fields are persisted; OnFinishedDeserialization reconnects the
	/// notification settings handler after loading.
	/// </summary>
	[Serializable]
	public class AirSyncAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration, IAccountWithNotificationConfiguration
	{
		private string bindingConfigurationUID;
		private CredentialsModelTypes accountCredentialsModel;
		private string server;
		private string inboxPath;
		private string sentPath;
		private string draftsPath;
		private string trashPath;
		private string spamPath;
		private string contactsPath;
		private string calendarPath;
		private string policyKey;
		private string tasksPath;
		private string negotiatedProtocolVersion;
		/// <summary>
		/// Kept as given, possibly null; the property getter turns null into an empty array.
		/// </summary>
		private string[] calendarUserAddressSet;
		/// <summary>
		/// Its PropertyChanged events are forwarded by notificationSettings_PropertyChanged, and
		/// the handler is attached wherever the collection is created or restored.
		/// </summary>
		private NotificationSettingCollection notificationSettings;

		/// <summary>
		/// Defaults: empty account name, no credentials, enabled, empty server and priority 0.
		/// </summary>
		public AirSyncAccountConfiguration()
			: this(string.Empty, CredentialsConfiguration.None, true, string.Empty)
		{
		}

		public AirSyncAccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, string server, int priority = 0)
			: base(accountName, credentials, enabled, priority)
		{
			this.server = server;

			// Created and subscribed at once, so changes to notification settings raise this
			// object's PropertyChanged from the start.
			notificationSettings = new NotificationSettingCollection();
			notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
		}


		public string Server
		{
			get
			{
				return server;
			}
			set
			{
				// String != compares content, so assigning an equal string raises no event; the
				// other string setters follow the same rule.
				if (server != value)
				{
					server = value;
					OnPropertyChanged("Server");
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

		public string InboxPath 
		{ 
			get
			{
				return inboxPath;
			}
			set
			{
				if (inboxPath != value)
				{
					inboxPath = value;
					OnPropertyChanged("InboxPath");
				}
			}
		}

		public string SentPath 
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

		public string ContactsPath
		{
			get
			{
				return contactsPath;
			}
			set
			{
				if (contactsPath != value)
				{
					contactsPath = value;
					OnPropertyChanged("ContactsPath");
				}
			}
		}

		public string CalendarPath
		{
			get
			{
				return calendarPath;
			}
			set
			{
				if (calendarPath != value)
				{
					calendarPath = value;
					OnPropertyChanged("CalendarPath");
				}
			}
		}

		public string TasksPath
		{
			get
			{
				return tasksPath;
			}
			set
			{
				if (tasksPath != value)
				{
					tasksPath = value;
					OnPropertyChanged("TasksPath");
				}
			}
		}

		/// <summary>
		/// The protocol version agreed with the server; null until it was negotiated.
		/// </summary>
		public string NegotiatedProtocolVersion
		{
			get
			{
				return negotiatedProtocolVersion;
			}
			set
			{
				if (negotiatedProtocolVersion != value)
				{
					negotiatedProtocolVersion = value;
					OnPropertyChanged("NegotiatedProtocolVersion");
				}
			}
		}

		/// <summary>
		/// The addresses the user is known by in calendar invitations; never null when read.
		/// </summary>
		public string[] CalendarUserAddressSet
		{
			get
			{
				// A fresh empty array is returned each time the field is null, so writing into it
				// does not change the stored set.
				return calendarUserAddressSet ?? new string[0];
			}
			set
			{
				// Unlike the other setters there is no equality check, so every assignment raises
				// the event, even with the same array.
				calendarUserAddressSet = value;
				OnPropertyChanged("CalendarUserAddressSet");
			}
		}

		public string PolicyKey
		{
			get
			{
				return policyKey;
			}
			set
			{
				if (policyKey != value)
				{
					policyKey = value;
					OnPropertyChanged("PolicyKey");
				}
			}
		}

		public NotificationSettingCollection NotificationSettings
		{
			get
			{
				// Creates and subscribes the collection lazily when the field is null, so callers
				// never receive null.
				if (notificationSettings == null)
				{
					notificationSettings = new NotificationSettingCollection();
					notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
				}

				return notificationSettings;
			}
		}

		private void notificationSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Re-raises with the inner property's name unchanged, so a change in the collection
			// reaches listeners as a change of this configuration.
			OnPropertyChanged(e.PropertyName);
		}

		public override void OnFinishedDeserialization()
		{
			base.OnFinishedDeserialization();

			// Only an existing collection is restored and subscribed; a null one is left for the
			// NotificationSettings getter to create.
			if (notificationSettings != null)
			{
				notificationSettings.OnFinishedDeserialization();
				notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
			}
		}

		public override IAccount CreateAccount(Storage.Data.DataStore localDataStore, Storage.Data.DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
		{
			// Passes this configuration itself, so the account works with the same object whose
			// setters raise change events.
			return new AirSyncAccount(localDataStore, roamingDataStore, bindingAccount, this, interactionController);
		}

		/// <summary>
		/// Exchange ActiveSync brings the contacts, the calendar and the tasks (in calendar folders) of the account.
		/// </summary>
		public override AccountType AccountType => AccountType.Contact | AccountType.Calendar;

		public override string ProtocolName => "AirSync";
	}
}
