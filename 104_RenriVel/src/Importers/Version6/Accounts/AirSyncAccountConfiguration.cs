/*
 * Converts a stored AirSync account into current configurations, branching on the server name. For
 * the m.hotmail.com server, Update yields an IMAP and an SMTP configuration with fixed outlook.com
 * hosts and OAuth credentials. Any other server yields a single AirSync configuration. Every
 * result gets its binding id through idMaps, and takes name, credentials, enabled flag and
 * priority from the base class.
 */
using System;
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Smtp;

namespace RenriVel.Import.Version6.Accounts
{
	[Serializable]
	internal class AirSyncAccountConfiguration : AccountConfiguration
	{
		protected string bindingConfigurationUID;

		protected CredentialsModelTypes accountCredentialsModel;

		protected string server;

		protected string inboxPath;

		protected string sentPath;

		protected string draftsPath;

		protected string trashPath;

		protected string spamPath;

		protected string contactsPath;

		protected string calendarPath;

		protected string policyKey;

		protected NotificationSettingCollection notificationSettings;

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

		public string ContactsPath { get { return contactsPath; } }

		public string CalendarPath { get { return calendarPath; } }

		public string PolicyKey { get { return policyKey; } }

		public NotificationSettingCollection NotificationSettings
		{
			// Never returns null: when no collection was stored, each read creates a new empty
			// one.
			get { return notificationSettings ?? new NotificationSettingCollection(); }
		}

		#endregion

		protected AirSyncAccountConfiguration() { }

		public override IEnumerable<RenriVel.Accounts.IAccountConfiguration> Update(IdToGuidMaps idMaps)
		{
			// Ordinal, case-sensitive match, so "M.Hotmail.com" takes the AirSync branch.
			if (Server == "m.hotmail.com")
			{
				// The saved notification settings reach this configuration only through its
				// constructor. Neither result of this branch goes through
				// UpdateNotificationSettings, and the SMTP one receives no notification settings.
				yield return new RenriVel.Protocols.Imap.ImapAccountConfiguration(
					accountName: AccountName,
					credentials: new CredentialsConfiguration(SecretType.Password, Username, Sensitive.From(Password), PasswordIsSet),
					enabled: Enabled,
					priority: Priority,
					host: "imap-mail.outlook.com",
					port: 993,
					sSL: RenriVel.Accounts.TlsType.UseTlsOnSpecialPort,
					accountCredentialsModel: RenriVel.Accounts.CredentialsModelTypes.OAuth,
					notificationSettings: NotificationSettings)
				{
					// bindingConfigurationUID must parse as a decimal ulong. A null or non-numeric
					// value throws when the enumerator reaches this line, not when Update is
					// called.
					BindingConfigurationUID = idMaps.Accounts.GetGuid(ulong.Parse(bindingConfigurationUID))
				};

				yield return new RenriVel.Protocols.Smtp.SmtpAccountConfiguration(
					accountName: AccountName,
					credentials: new CredentialsConfiguration(SecretType.Password, Username, Sensitive.From(Password), PasswordIsSet),
					enabled: Enabled,
					priority: Priority,
					host: "smtp-mail.outlook.com",
					port: 25,
					sSL: RenriVel.Accounts.TlsType.UseTlsAlways,
					accountCredentialsModel: RenriVel.Accounts.CredentialsModelTypes.OAuth)
				{
					BindingConfigurationUID = idMaps.Accounts.GetGuid(ulong.Parse(bindingConfigurationUID))
				};
			}
			else
			{
				// The credentials model and policy key are carried over. Of the stored folder
				// paths, only contacts and calendar are passed on, each with a leading slash:
				// "Contacts" becomes "/Contacts" and null becomes "/".
				yield return UpdateNotificationSettings(new RenriVel.Protocols.AirSync.AirSyncAccountConfiguration(
					accountName: AccountName,
					credentials: new CredentialsConfiguration(SecretType.Password, Username, Sensitive.From(Password), PasswordIsSet),
					enabled: Enabled,
					server: Server,
					priority: Priority)
				{
					BindingConfigurationUID = idMaps.Accounts.GetGuid(ulong.Parse(bindingConfigurationUID)),

					AccountCredentialsModel = (RenriVel.Accounts.CredentialsModelTypes)accountCredentialsModel,

					PolicyKey = policyKey,

					ContactsPath = "/" + ContactsPath,
					CalendarPath = "/" + CalendarPath
				}, NotificationSettings);
			}
		}
	}
}
