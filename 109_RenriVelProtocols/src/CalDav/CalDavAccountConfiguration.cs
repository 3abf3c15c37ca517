/*
 * Holds the stored settings of a CalDAV/CardDAV account: the server host, the discovered principal
 * and scheduling URIs, the DAV capability flags, the default folder paths and the notification
 * settings. Scalar setters raise a property-changed notification only when the value really
 * changes, while the two array setters raise it on every assignment. The account type and the
 * protocol label are worked out from the DavOptions flags, and DavOptionsMask is used when no
 * flags are set. CreateAccount turns this configuration into a live CalDavAccount. Changes inside
 * the notification settings are forwarded as changes of this object, and that forwarding is
 * attached again after deserialization.
 */
using System;
using RenriVel.Accounts;
using System.ComponentModel;
using RenriVel.Collections;
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule;
using RenriVel.Storage.Folders;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Attachment;
using RenriVel.Storage.Contact;

namespace RenriVel.Protocols.CalDav
{
	[Serializable]
	public sealed class CalDavAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration
	{
		private string host;
		private bool useSrvBootstrap;
		private string principalUri;
		private string scheduleInboxUri;
		private string scheduleOutboxUri;
		private string displayName;
		private string[] calendarUserAddressSet;
		private string[] homeSet;
		private DavOptions davOptions;
		private DavOptions davOptionsMask;
		private AllowOptions allowOptions;
		private HackOptions hackOptions;
		private bool readOnly;
		private string bindingConfigurationUID;
		private CredentialsModelTypes accountCredentialsModel;
		private string defaultCalendarPath;
		private DefaultFolderPriority defaultCalendarPriority;
		private string defaultTasksPath;
		private DefaultFolderPriority defaultTasksPriority;
		private string defaultContactsPath;
		private DefaultFolderPriority defaultContactsPriority;
		private NotificationSettingCollection notificationSettings;
		/// <summary>
		/// Not persisted, so a deserialized configuration starts without a list; the
		/// AccountConfigurations getter creates an empty one on first access.
		/// </summary>
		[NonSerialized]
		private IBindableList<IAccountConfiguration> boundAccountConfigurations;

		/// <summary>
		/// notificationSettings must not be null here, because its PropertyChanged event is
		/// subscribed directly; only the NotificationSettings getter copes with a missing
		/// collection.
		/// </summary>
		public CalDavAccountConfiguration(
			string accountName, string username, string password,
			bool passwordIsSet, bool enabled, string host,
			CredentialsModelTypes accountCredentialsModel, NotificationSettingCollection notificationSettings,
			int priority)
			: base(accountName, username, password, passwordIsSet, enabled, priority)
		{
			this.host = host;
			this.accountCredentialsModel = accountCredentialsModel;
			this.notificationSettings = notificationSettings;

			this.notificationSettings = notificationSettings;
			notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
		}

		#region Config values

		/// <summary>
		/// An empty or null stored name falls back to Host, so the name shown is the normalized
		/// host: a stored host of "server/dav" is shown as "server/dav/".
		/// </summary>
		public override string AccountName
		{
			get
			{
				var accountName = base.AccountName;
				if (!string.IsNullOrEmpty(accountName))
					return accountName;
				else
					return Host;
			}
			set { base.AccountName = value; }
		}

		public string Host
		{
			get
			{
				// Only the value returned is normalized; the field keeps what was assigned, and
				// the setter compares against that raw field. A value ending in
				// "/.well-known/caldav" or "/.well-known/carddav" is left without a trailing
				// slash.
				if (!host.EndsWith("/") && !host.EndsWith("/.well-known/caldav") && !host.EndsWith("/.well-known/carddav"))
					return host + '/';
				else
					return host;
			}
			set
			{
				if (host != value)
				{
					host = value;
					OnPropertyChanged(nameof(Host));
				}
			}
		}

		public bool UseSrvBootstrap
		{
			get { return useSrvBootstrap; }
			set
			{
				if (useSrvBootstrap != value)
				{
					useSrvBootstrap = value;
					OnPropertyChanged(nameof(UseSrvBootstrap));
				}
			}
		}

		public string PrincipalUri
		{
			get { return principalUri; }
			set
			{
				if (principalUri != value)
				{
					principalUri = value;
					OnPropertyChanged(nameof(PrincipalUri));
				}
			}
		}

		public string ScheduleInboxUri
		{
			get { return scheduleInboxUri; }
			set
			{
				if (scheduleInboxUri != value)
				{
					scheduleInboxUri = value;
					OnPropertyChanged(nameof(ScheduleInboxUri));
				}
			}
		}

		public string ScheduleOutboxUri
		{
			get { return scheduleOutboxUri; }
			set
			{
				if (scheduleOutboxUri != value)
				{
					scheduleOutboxUri = value;
					OnPropertyChanged(nameof(ScheduleOutboxUri));
				}
			}
		}

		public string DisplayName
		{
			get { return displayName; }
			set
			{
				if (displayName != value)
				{
					displayName = value;
					OnPropertyChanged(nameof(DisplayName));
				}
			}
		}

		public string[] CalendarUserAddressSet
		{
			// Never returns null, so callers can enumerate without checks; an unset field reads as
			// an empty array.
			get { return calendarUserAddressSet ?? new string[0]; }
			set
			{
				calendarUserAddressSet = value;
				// No equality check for arrays, so assigning the same array again still raises a
				// notification.
				OnPropertyChanged(nameof(CalendarUserAddressSet));
			}
		}

		public string[] HomeSet
		{
			get { return homeSet ?? new string[0]; }
			set
			{
				homeSet = value;
				OnPropertyChanged(nameof(HomeSet));
			}
		}

		public DavOptions DavOptionsMask
		{
			// A stored 0 is read as every bit set, so an unset mask masks nothing out.
			get { return (davOptionsMask == 0) ? (DavOptions)(-1) : davOptionsMask; }
			set
			{
				if (davOptionsMask != value)
				{
					davOptionsMask = value;
					OnPropertyChanged(nameof(DavOptionsMask));
				}
			}
		}

		public DavOptions DavOptions
		{
			get { return davOptions; }
			set
			{
				if (davOptions != value)
				{
					davOptions = value;
					OnPropertyChanged(nameof(DavOptions));
				}
			}
		}

		public AllowOptions AllowOptions
		{
			get { return allowOptions; }
			set
			{
				if (allowOptions != value)
				{
					allowOptions = value;
					OnPropertyChanged(nameof(AllowOptions));
				}
			}
		}

		public HackOptions HackOptions
		{
			get { return hackOptions; }
			set
			{
				if (hackOptions != value)
				{
					hackOptions = value;
					OnPropertyChanged(nameof(HackOptions));
				}
			}
		}

		public bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				if (readOnly != value)
				{
					readOnly = value;
					OnPropertyChanged(nameof(ReadOnly));
				}
			}
		}

		#endregion

		#region IBindableAccountConfiguration Members

		public string BindingConfigurationUID
		{
			get { return bindingConfigurationUID; }
			set
			{
				if (bindingConfigurationUID != value)
				{
					bindingConfigurationUID = value;
					OnPropertyChanged(nameof(BindingConfigurationUID));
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
					OnPropertyChanged(nameof(AccountCredentialsModel));
				}
			}
		}

		public string DefaultCalendarPath
		{
			get { return defaultCalendarPath; }
			set
			{
				if (defaultCalendarPath != value)
				{
					defaultCalendarPath = value;
					OnPropertyChanged(nameof(DefaultCalendarPath));
				}
			}
		}

		public DefaultFolderPriority DefaultCalendarPriority
		{
			get { return defaultCalendarPriority; }
			set
			{
				if (defaultCalendarPriority != value)
				{
					defaultCalendarPriority = value;
					OnPropertyChanged(nameof(DefaultCalendarPriority));
				}
			}
		}

		public string DefaultTasksPath
		{
			get { return defaultTasksPath; }
			set
			{
				if (defaultTasksPath != value)
				{
					defaultTasksPath = value;
					OnPropertyChanged(nameof(DefaultTasksPath));
				}
			}
		}

		public DefaultFolderPriority DefaultTasksPriority
		{
			get { return defaultTasksPriority; }
			set
			{
				if (defaultTasksPriority != value)
				{
					defaultTasksPriority = value;
					OnPropertyChanged(nameof(DefaultTasksPriority));
				}
			}
		}

		public string DefaultContactsPath
		{
			get { return defaultContactsPath; }
			set
			{
				if (defaultContactsPath != value)
				{
					defaultContactsPath = value;
					OnPropertyChanged(nameof(DefaultContactsPath));
				}
			}
		}

		public DefaultFolderPriority DefaultContactsPriority
		{
			get { return defaultContactsPriority; }
			set
			{
				if (defaultContactsPriority != value)
				{
					defaultContactsPriority = value;
					OnPropertyChanged(nameof(DefaultContactsPriority));
				}
			}
		}

		public IBindableList<IAccountConfiguration> AccountConfigurations
		{
			// Created lazily, and the field is not serialized, so the list is empty after
			// deserialization until it is filled again.
			get { return boundAccountConfigurations ?? (boundAccountConfigurations = new BindableList<IAccountConfiguration>()); }
		}

		#endregion

		#region IAccountWithNotificationConfiguration Members

		public NotificationSettingCollection NotificationSettings
		{
			get
			{
				// Covers configurations deserialized without a collection: a new one is created
				// and wired up on first access, so this getter never returns null.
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
			// The inner property name is passed through unchanged, so listeners see the name of
			// the changed notification setting, not NotificationSettings.
			OnPropertyChanged(e.PropertyName);
		}

		#endregion

		public override AccountType AccountType
		{
			get
			{
				// When no DavOptions are known yet, the mask decides the type. With both fields at
				// 0 the mask reads as -1, so both CalendarContacts and Contacts are set and
				// ProtocolName gives "CalDAV / CardDAV".
				var result = AccountType.None;
				var davOptions = DavOptions;
				if (davOptions == 0)
					davOptions = (DavOptions)(-1) & DavOptionsMask;

				if ((davOptions & DavOptions.CalendarAccess) != 0)
					result |= AccountType.CalendarContacts;
				if ((davOptions & DavOptions.Addressbook) != 0)
					result |= AccountType.Contacts;

				return result;
			}
		}

		public override string ProtocolName
		{
			get
			{
				var accountType = AccountType;
				// Both flags give the combined label, and so does neither flag; only a single flag
				// picks "CalDAV" or "CardDAV".
				if ((accountType & (AccountType.CalendarContacts | AccountType.Contacts)) == (AccountType.CalendarContacts | AccountType.Contacts))
					return "CalDAV / CardDAV";
				else if ((accountType & AccountType.CalendarContacts) != 0)
					return "CalDAV";
				else if ((accountType & AccountType.Contacts) != 0)
					return "CardDAV";
				else
					return "CalDAV / CardDAV";
			}
		}

		protected override IAccount CreateAccount(DataStore dataStore, IBindingAccount bindingAccount,
			IInteractionControllerFactory controllerFactory)
		{
			// The account gets this configuration instance itself, so later changes to these
			// settings are visible through that reference.
			return new CalDavAccount(dataStore, bindingAccount, this, controllerFactory);
		}

		public override void OnFinishedDeserialization()
		{
			// The base class finishes its own restore first. The collection is then told it has
			// been deserialized before the change handler is attached again.
			base.OnFinishedDeserialization();

			if (notificationSettings != null)
			{
				notificationSettings.OnFinishedDeserialization();
				notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
			}
		}
	}
}
