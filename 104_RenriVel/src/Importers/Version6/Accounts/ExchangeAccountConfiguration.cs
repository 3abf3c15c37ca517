/*
 * Converts a stored Exchange account into one current Exchange configuration. It copies server,
 * credentials, delegator, listed public folder ids, and the mail, contacts, calendar and tasks
 * folder paths. The saved notification settings are then applied through the base class helper.
 * The properties wrap the stored fields and replace a null array or null notification collection
 * with an empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Protocols.Exchange;

namespace RenriVel.Import.Version6.Accounts
{
	[Serializable]
	internal class ExchangeAccountConfiguration : AccountConfiguration
	{
		protected string bindingConfigurationUID;

		protected CredentialsModelTypes accountCredentialsModel;

		protected string server;

		protected string inboxPath;

		protected string sentPath;

		protected string draftsPath;

		protected string trashPath;

		protected string spamPath;

		protected string outboxPath;

		protected string contactsPath;

		protected string calendarPath;

		protected string tasksPath;

		protected string delegator;

		protected int pathsVersion = 1;

		protected string[] accountIds;

		protected NotificationSettingCollection notificationSettings;

		/// <summary>
		/// May be null in stored data; PublicFolderIds turns that into an empty array, so the
		/// ToArray in Update always has a source.
		/// </summary>
		protected string[] publicFolderIds;

		#region Properties

		public string Server
		{
			get { return server; }
		}

		public override string BindingConfigurationUID
		{
			get { return bindingConfigurationUID; }
		}

		public CredentialsModelTypes AccountCredentialsModel
		{
			get { return accountCredentialsModel; }
		}

		public string InboxPath { get { return inboxPath; } }

		public string SentPath { get { return sentPath; } }

		public string DraftsPath { get { return draftsPath; } }

		public string TrashPath { get { return trashPath; } }

		public string SpamPath { get { return spamPath; } }

		public string OutboxPath { get { return outboxPath; } }

		public string ContactsPath { get { return contactsPath; } }

		public string CalendarPath { get { return calendarPath; } }

		public string TasksPath { get { return tasksPath; } }

		public string Delegator { get { return delegator; } }

		public string[] PublicFolderIds { get { return publicFolderIds ?? new string[0]; } }

		public NotificationSettingCollection NotificationSettings
		{
			// Never null: with no stored collection, each read creates a new empty one, which
			// UpdateNotificationSettings then applies.
			get { return notificationSettings ?? new NotificationSettingCollection(); }
		}

		#endregion

		/// <summary>
		/// Protected, so the type cannot be constructed from outside its own hierarchy.
		/// </summary>
		protected ExchangeAccountConfiguration() { }

		/// <summary>
		/// Runs only when the result is enumerated. bindingConfigurationUID must then parse as a
		/// decimal ulong, or the parse throws. PublicFolderIds is copied with ToArray into ListedFolderIds, so the
		/// new account does not share the saved array. Every folder path gets a leading slash: "Inbox"
		/// becomes "/Inbox", and null becomes "/".
		/// </summary>
		public override IEnumerable<RenriVel.Accounts.IAccountConfiguration> Update(IdToGuidMaps idMaps)
		{
			yield return UpdateNotificationSettings(new RenriVel.Protocols.Exchange.ExchangeAccountConfiguration(
					accountName: AccountName,
					credentials: new CredentialsConfiguration(SecretType.Password, Username, Sensitive.From(Password), PasswordIsSet),
					enabled: Enabled,
					server: Server,
					priority: Priority)
			{
				// The stored credentials model is cast to RenriVel.Accounts.CredentialsModelTypes.
				// Delegator is copied unchanged into DelegatorMailbox, null included.
				BindingConfigurationUID = idMaps.Accounts.GetGuid(ulong.Parse(bindingConfigurationUID)),
				AccountCredentialsModel = (RenriVel.Accounts.CredentialsModelTypes)accountCredentialsModel,
				DelegatorMailbox = Delegator,
				ListedFolderIds = PublicFolderIds.ToArray(),

				InboxPath = "/" + InboxPath,
				SentPath = "/" + SentPath,
				DraftsPath = "/" + DraftsPath,
				TrashPath = "/" + TrashPath,
				SpamPath = "/" + SpamPath,
				OutboxPath = "/" + OutboxPath,

				ContactsPath = "/" + ContactsPath,
				CalendarPath = "/" + CalendarPath,
				TasksPath = "/" + TasksPath
			}, NotificationSettings);
		}
	}
}
