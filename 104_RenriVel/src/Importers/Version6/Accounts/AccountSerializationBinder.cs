/*
 * Steers deserialization of stored account data to the importer's own types. A formatter calls
 * BindToType for each type name in the stream, and the method first reduces the assembly name to
 * its simple name. Known full type names from the RenriVel assembly map to local configuration
 * classes or to current enum and notification types. Names from the mail, core library or System
 * assembly are resolved directly in those assemblies. Any other assembly name, or an unlisted
 * RenriVel type, raises a SerializationException.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace RenriVel.Import.Version6.Accounts
{
	internal class AccountSerializationBinder : SerializationBinder
	{
        public override Type BindToType(string assemblyName, string typeName)
        {
            // AssemblyName.Name drops version, culture and public key token. A stored name such as
            // "RenriVel, Version=..., Culture=neutral" therefore matches the "RenriVel" case
            // whatever version wrote it.
            switch (new AssemblyName(assemblyName).Name)
            {
                case "RenriVel":
                    switch (typeName)
                    {
						#region Configurations
						// Each stored configuration class maps to the importer's class of the same
						// short name, whose Update produces the current configurations.
						case "RenriVel.Accounts.Db.MailAccountConfiguration":
							return typeof(MailAccountConfiguration);
                        case "RenriVel.Imap.Db.ImapAccountConfiguration":
                            return typeof(ImapAccountConfiguration);
                        case "RenriVel.Pop3.Db.Pop3AccountConfiguration":
                            return typeof(Pop3AccountConfiguration);
                        case "RenriVel.Smtp.Db.SmtpAccountConfiguration":
                            return typeof(SmtpAccountConfiguration);
		                case "RenriVel.Jabber.Db.JabberAccountConfiguration":
			                return typeof(JabberAccountConfiguration);
                        case "RenriVel.CalDav.Db.CalDavAccountConfiguration":
                            return typeof(CalDavAccountConfiguration);
						case "RenriVel.Protocols.AirSync.AirSyncAccountConfiguration":
							return typeof(AirSyncAccountConfiguration);
						case "RenriVel.Protocols.Exchange.ExchangeAccountConfiguration":
							return typeof(ExchangeAccountConfiguration);
						case "RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration":
							return typeof(OabAccountConfiguration);
						case "RenriVel.Protocols.Gdata.GdataAccountConfiguration":
							return typeof(GdataAccountConfiguration);
		                case "RenriVel.Licensing.LicensingAccountConfiguration":
							return typeof(LicensingAccountConfiguration);
						#endregion

                        #region Enums
                        case "RenriVel.Accounts.CredentialsModelTypes":
				            return typeof(CredentialsModelTypes);
                        case "RenriVel.Accounts.ArchivingScope":
							return typeof(ArchivingScope);
						case "RenriVel.Accounts.TlsType":
				            return typeof(TlsType);
						// The stored CalDav enums resolve to enums in the
						// RenriVel.Protocols.CalDav namespace, not to a local copy.
						case "RenriVel.CalDav.DavOptions":
				            return typeof(RenriVel.Protocols.CalDav.DavOptions);
						case "RenriVel.CalDav.AllowOptions":
				            return typeof(RenriVel.Protocols.CalDav.AllowOptions);
						case "RenriVel.CalDav.HackOptions":
				            return typeof(RenriVel.Protocols.CalDav.HackOptions);
						case "RenriVel.CalDav.DefaultFolderPriority":
				            return typeof(RenriVel.Protocols.CalDav.DefaultFolderPriority);
					    #endregion

						#region Notifications
                        case "RenriVel.Accounts.NotificationSettingCollection":
							return typeof(RenriVel.Accounts.NotificationSettingCollection);
						// The value type is accepted both with and without its namespace.
						case "NotificationSettingValue":
                        case "RenriVel.Accounts.NotificationSettingValue":
							return typeof(RenriVel.Accounts.NotificationSettingValue);
						case "RenriVel.Accounts.NotificationSetting": return typeof(RenriVel.Accounts.NotificationSetting);
						#endregion

						case "RenriVel.IM.OnlineStatus":
							return typeof(RenriVel.IM.OnlineStatus);
                    }
                    // An unlisted type from the RenriVel assembly falls through to the exception
                    // below.
                    break;
				// Any type name is looked up in the assembly that defines MailAddress, with no
				// per-type list.
				case "RenriVel.Mail":
					return FormatterServices.GetTypeFromAssembly(
						typeof(RenriVel.Mail.MailAddress).Assembly,
						typeName);
				// Generic types from mscorlib carry their type arguments inside typeName. The
				// NotificationSetting argument's assembly name is rewritten to RenriVel.Accounts
				// before the lookup.
				case "mscorlib":
					// Only the exact text "NotificationSetting, RenriVel" is rewritten.
					// NotificationSettingCollection and NotificationSettingValue references do not
					// contain it, because other letters follow "NotificationSetting", so they stay
					// as they are. A list argument reading "RenriVel.Accounts.NotificationSetting,
					// RenriVel, Version=..." ends up naming the RenriVel.Accounts assembly.
					typeName = typeName.Replace("RenriVel.Accounts.NotificationSetting, RenriVel",
						"RenriVel.Accounts.NotificationSetting, RenriVel.Accounts");
					return FormatterServices.GetTypeFromAssembly(
						typeof(Delegate).Assembly,
						typeName);
				case "System":
					return FormatterServices.GetTypeFromAssembly(
						typeof(Uri).Assembly,
						typeName);
            }

            throw new SerializationException("Unexpected type: " + typeName);
        }
    }
}
