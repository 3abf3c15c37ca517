/*
 * Exposes one Thunderbird account's settings as typed properties, read from a flat map of
 * preference names to raw string values taken from a profile. The constructor stores the profile,
 * the map and the account ID, then works out the default flag, the local-folders flag and the
 * identity list once. Every other property builds its preference keys again on each read. The
 * account ID leads to a server ID, which keys the mail.server.* entries. The first identity leads
 * to an SMTP server ID, or else the global default, which keys the mail.smtpserver.* entries. The
 * map is only read here, and most absent or unparsable values become empty strings, false or fixed
 * defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;

using RenriVel.Accounts;

namespace RenriVel.Importers.Thunderbird
{
    public class ThunderbirdAccount
    {
        /// <summary>
        /// Preference names mapped to unparsed string values; every property below looks values up
        /// here by formatted key.
        /// </summary>
        Dictionary<string, string> preferences;
        /// <summary>
        /// Fills the {0} slot of mail.account.{0}.* keys, from which ServerID and the identity list
        /// are found.
        /// </summary>
        string accountID;
        /// <summary>
        /// Filled once in the constructor from the comma list; element 0 acts as the primary
        /// identity and drives the SMTP lookups.
        /// </summary>
        string[] identities;

        bool isDefault;
        public bool IsDefault
        {
            get { return isDefault; }
        }

        ThunderbirdProfile profile;
        public ThunderbirdProfile Profile
        {
            get { return profile; }
        }

        bool isLocalAccount;

        /// <summary>
        /// A local account shows the resource name for local folders, whatever its server name is;
        /// otherwise it shows the server's name preference, or empty when that is absent.
        /// </summary>
        public string DisplayAccountName
        {
            get
            {
                if (IsLocalAccount)
                    return RenriVel.Resources.Importers.Thunderbird.LocalFolders;

                string displayAccountName;
                if (preferences.TryGetValue(String.Format("mail.server.{0}.name", ServerID), out displayAccountName))
                    return displayAccountName;

                return string.Empty;
            }
        }

        /// <summary>
        /// When the type key is absent, TryGetValue leaves accountType null, which matches neither
        /// literal and so gives None; the comparison is case-sensitive, so "IMAP" also gives None.
        /// </summary>
        public ThunderbirdAccountType AccountType
        {
            get
            {
                string accountType = "";
                preferences.TryGetValue(String.Format("mail.server.{0}.type", ServerID), out accountType);

                if (accountType == "imap")
                    return ThunderbirdAccountType.IMAP;

                if (accountType == "pop3")
                    return ThunderbirdAccountType.POP3;

                return ThunderbirdAccountType.None;
            }
        }

        /// <summary>
        /// The fields must be assigned before the local-folders check, because ServerID reads both
        /// preferences and accountID.
        /// </summary>
        public ThunderbirdAccount(ThunderbirdProfile profile, Dictionary<string, string> preferences, string accountID)
        {
            this.profile = profile;
            this.preferences = preferences;
            this.accountID = accountID;

            string defaultAccount = "";
            // The account is the default only on an exact, case-sensitive match of its ID with the
            // default-account preference.
            if (preferences.TryGetValue("mail.accountmanager.defaultaccount", out defaultAccount))
                if (defaultAccount == accountID)
                    isDefault = true;

            string localFoldersServer = "";
            // If the account has no server preference, ServerID is null, which never equals a
            // string found here, so the flag stays false.
            if (preferences.TryGetValue("mail.accountmanager.localfoldersserver", out localFoldersServer))
                if (ServerID == localFoldersServer)
                    isLocalAccount = true;

            // Split does no trimming: "id1,id2" gives ["id1","id2"], "id1, id2" gives a second
            // entry " id2", and an empty value gives one empty entry.
            if (preferences.ContainsKey(string.Format("mail.account.{0}.identities", accountID)))
                identities =
                    preferences[string.Format("mail.account.{0}.identities", accountID)].Split(new char[]{','});
            else
                identities = new string[] { };
        }

        public bool IsLocalAccount
        {
            get { return isLocalAccount; }
        }

        /// <summary>
        /// Null when the account has no server preference; string.Format turns a null argument into
        /// an empty string, so callers then look up keys such as "mail.server..type".
        /// </summary>
        string ServerID
        {
            get
            {
                string serverID = "";
                preferences.TryGetValue(string.Format("mail.account.{0}.server", accountID), out serverID);
                return serverID;
            }
        }

        /// <summary>
        /// Hands out the array held by this object, so changing its elements changes
        /// PrimaryIdentity and SMTPID as well.
        /// </summary>
        public string[] Identities
        {
            get { return identities; }
        }

        public string PrimaryIdentity
        {
            get
            {
                if (identities.Length > 0)
                    return identities[0];

                return string.Empty;
            }
        }

        /// <summary>
        /// Only the first identity is consulted; SMTP servers set on later identities are ignored.
        /// </summary>
        string SMTPID
        {
            get
            {
                string[] userIdentities = Identities;

                string SMTPIdentity;
                if (userIdentities.Length > 0 && preferences.TryGetValue(String.Format("mail.identity.{0}.smtpServer", userIdentities[0]), out SMTPIdentity))
                    return SMTPIdentity;

                return string.Empty;
            }
        }

        /// <summary>
        /// Global default SMTP server ID, shared by all accounts in the same preference map.
        /// </summary>
        string DefaultSMTPID
        {
            get
            {
                string defaultSMTPID;
                if (preferences.TryGetValue("mail.smtp.defaultserver", out defaultSMTPID))
                    return defaultSMTPID;

                return string.Empty;
            }
        }

        /// <summary>
        /// The absolute directory, with doubled backslashes collapsed, wins only if it exists on
        /// disk, checked with the long-path API. Otherwise the relative path is used:
        /// "[ProfD]Mail/Local Folders" becomes Profile.Path combined with "Mail\Local Folders"
        /// (Substring(7) drops the seven-character prefix). A relative value without that prefix is
        /// returned unchanged.
        /// </summary>
        public string Directory
        {
            get
            {
                string tempDirectory;
                if (preferences.TryGetValue(string.Format("mail.server.{0}.directory", ServerID), out tempDirectory))
                    tempDirectory = tempDirectory.Replace(@"\\", @"\");

                string relativeDirectory;
                if (preferences.TryGetValue(String.Format("mail.server.{0}.directory-rel", ServerID), out relativeDirectory))
                    if (relativeDirectory.StartsWith("[ProfD]", StringComparison.InvariantCultureIgnoreCase))
                        relativeDirectory = Path.Combine(Profile.Path, relativeDirectory.Substring(7).Replace('/', Path.DirectorySeparatorChar));

                if (!string.IsNullOrEmpty(tempDirectory) && Microsoft.Experimental.IO.LongPathDirectory.Exists(tempDirectory))
                    return tempDirectory;

                if (!string.IsNullOrEmpty(relativeDirectory))
                    return relativeDirectory;

                return string.Empty;
            }
        }

        /// <summary>
        /// Follows the same type test as AccountType but returns display text; the local check
        /// comes first, so local folders show as local even if their type is pop3.
        /// </summary>
        public string DisplayAccountType
        {
            get
            {
                if (IsLocalAccount)
                    return RenriVel.Resources.Importers.Thunderbird.Local;

                string accountType = "";
                preferences.TryGetValue(string.Format("mail.server.{0}.type", ServerID), out accountType);

                if (accountType == "imap")
                    return "IMAP";

                if (accountType == "pop3")
                    return "POP3";

                return RenriVel.Resources.Importers.Thunderbird.Unknown;
            }
        }

        /// <summary>
        /// realhostname is preferred over hostname when both are present.
        /// </summary>
        public string IncomingHost
        {
            get
            {
                string realHost;
                if (preferences.TryGetValue(string.Format("mail.server.{0}.realhostname", ServerID), out realHost))
                    return realHost;

                string hostname;
                if (preferences.TryGetValue(string.Format("mail.server.{0}.hostname", ServerID), out hostname))
                    return hostname;

                return string.Empty;
            }
        }

        /// <summary>
        /// Only the exact value "true" counts; an absent key or any other text gives false.
        /// </summary>
        public bool IncomingUseSecureAuthentication
        {
            get
            {
                return preferences.ContainsKey(string.Format("mail.server.{0}.useSecAuth", ServerID)) &&
                    preferences[string.Format("mail.server.{0}.useSecAuth", ServerID)] == "true";
            }
        }

        public string IncomingUserName
        {
            get
            {
                string userName;
                if (preferences.TryGetValue(string.Format("mail.server.{0}.userName", ServerID), out userName))
                    return userName;

                return string.Empty;
            }
        }

        /// <summary>
        /// An explicit port wins; with none set, IMAP gets 143 and every other type, None included,
        /// gets 110.
        /// </summary>
        public int IncomingPort
        {
            get
            {
                if (preferences.ContainsKey(string.Format("mail.server.{0}.port", ServerID)))
                    return Convert.ToInt32(preferences[string.Format("mail.server.{0}.port", ServerID)]);
                
                if(AccountType == ThunderbirdAccountType.IMAP)
                    return 143;
                
                return 110;
            }
        }

        /// <summary>
        /// Incoming authType codes 1 to 5 map in order to None, Password, EncryptedPassword,
        /// Kerberos and NTLM; other codes and an absent key give Autodetect.
        /// </summary>
        public ThunderbirdAuthenticationType IncomingAuthenticationType
        {
            get
            {
                if (preferences.ContainsKey(string.Format("mail.server.{0}.authType", ServerID)))
                    switch (Convert.ToInt32(preferences[string.Format("mail.server.{0}.authType", ServerID)]))
                    {
                        case 1:
                            return ThunderbirdAuthenticationType.None;
                        case 2:
                            return ThunderbirdAuthenticationType.Password;
                        case 3:
                            return ThunderbirdAuthenticationType.EncryptedPassword;
                        case 4:
                            return ThunderbirdAuthenticationType.Kerberos;
                        case 5:
                            return ThunderbirdAuthenticationType.NTLM;
                        default:
                            return ThunderbirdAuthenticationType.Autodetect;
                    }

                return ThunderbirdAuthenticationType.Autodetect;
            }
        }

        /// <summary>
        /// socketType 1 maps to Auto, the same result as an absent, unparsable or unknown value,
        /// which falls out of the switch.
        /// </summary>
        public TlsType IncomingSSLType
        {
            get
            {
                string sslType;
                int sslTypeInt;
                if (preferences.TryGetValue(string.Format("mail.server.{0}.socketType", ServerID), out sslType) &&
                    Int32.TryParse(sslType, out sslTypeInt))
                    switch (sslTypeInt)
                    {
                        case 0:
                            return TlsType.None;
                        case 1: //STARTTLS if available
                            return TlsType.Auto;
                        case 2:
                            return TlsType.StartTls;
                        case 3:
                            return TlsType.SslTls;
                    }

                return TlsType.Auto;
            }
        }

        /// <summary>
        /// False unless the preference is present and exactly "true".
        /// </summary>
        public bool CheckNewMail
        {
            get
            {
                string checkNewMail = "";
                preferences.TryGetValue(string.Format("mail.server.{0}.check_new_mail", ServerID), out checkNewMail);

                return checkNewMail == "true";
            }
        }

        /// <summary>
        /// True only when the first identity names its own SMTP server.
        /// </summary>
        public bool HasOutgoing
        {
            get { return !string.IsNullOrEmpty(SMTPID); }
        }

        /// <summary>
        /// True only when there is no identity SMTP server but a global default exists; when both
        /// are false, the account has no outgoing server.
        /// </summary>
        public bool UsesDefaultOutgoing
        {
            get
            {
                if (HasOutgoing)
                    return false;

                return !string.IsNullOrEmpty(DefaultSMTPID);
            }
        }

        /// <summary>
        /// Each Outgoing property keys on the identity's SMTP ID when HasOutgoing is true, else on
        /// the default ID; with neither set, the key becomes "mail.smtpserver..hostname".
        /// </summary>
        public string OutgoingHost
        {
            get
            {
                string outgoingHost;
                if (preferences.TryGetValue(string.Format("mail.smtpserver.{0}.hostname", HasOutgoing ? SMTPID : DefaultSMTPID), out outgoingHost))
                    return outgoingHost;

                return string.Empty;
            }
        }

        /// <summary>
        /// An absent key gives false, and so does any value other than "true".
        /// </summary>
        public bool OutgoingUseSecureAuthentication
        {
            get
            {
                if (preferences.ContainsKey(string.Format("mail.smtpserver.{0}.useSecAuth", HasOutgoing ? SMTPID : DefaultSMTPID)))
                    return preferences[string.Format("mail.smtpserver.{0}.useSecAuth", HasOutgoing ? SMTPID : DefaultSMTPID)] == "true";

                return false;
            }
        }

        public string OutgoingUserName
        {
            get
            {
                string userName;
                if (preferences.TryGetValue(string.Format("mail.smtpserver.{0}.username", HasOutgoing ? SMTPID : DefaultSMTPID), out userName))
                    return userName;

                return string.Empty;
            }
        }

        /// <summary>
        /// Falls back to 25 when the port is absent or not an integer.
        /// </summary>
        public int OutgoingPort
        {
            get
            {
                string port;
                int portInt;
                if (preferences.TryGetValue(string.Format("mail.smtpserver.{0}.port", HasOutgoing ? SMTPID : DefaultSMTPID), out port) &&
                    int.TryParse(port, out portInt))
                    return portInt;

                return 25;
            }
        }

        /// <summary>
        /// The outgoing codes are shifted from the incoming ones: 3 to 6 map to Password through
        /// NTLM, and 2 has no case, so it gives Autodetect, as does any other unlisted value.
        /// </summary>
        public ThunderbirdAuthenticationType OutgoingAuthenticationType
        {
            get
            {
                string authType;
                int authTypeInt;
                if (preferences.TryGetValue(string.Format("mail.smtpserver.{0}.authMethod", HasOutgoing ? SMTPID : DefaultSMTPID), out authType) &&
                    int.TryParse(authType, out authTypeInt))
                    switch (authTypeInt)
                    {
                        case 1:
                            return ThunderbirdAuthenticationType.None;
                        case 3:
                            return ThunderbirdAuthenticationType.Password;
                        case 4:
                            return ThunderbirdAuthenticationType.EncryptedPassword;
                        case 5:
                            return ThunderbirdAuthenticationType.Kerberos;
                        case 6:
                            return ThunderbirdAuthenticationType.NTLM;
                        default:
                            return ThunderbirdAuthenticationType.Autodetect;
                    }

                return ThunderbirdAuthenticationType.Autodetect;
            }
        }

        /// <summary>
        /// try_ssl uses the same code table as the incoming socketType: 0 None, 1 and anything
        /// unknown Auto, 2 StartTls, 3 SslTls.
        /// </summary>
        public TlsType OutgoingSSLType
        {
            get
            {
                string sslType;
                int sslTypeInt;
                if (preferences.TryGetValue(string.Format("mail.smtpserver.{0}.try_ssl", HasOutgoing ? SMTPID : DefaultSMTPID), out sslType) &&
                    Int32.TryParse(sslType, out sslTypeInt))
                    switch (sslTypeInt)
                    {
                        case 0:
                            return TlsType.None;
                        case 1: //STARTTLS if available
                            return TlsType.Auto;
                        case 2:
                            return TlsType.StartTls;
                        case 3:
                            return TlsType.SslTls;
                    }

                return TlsType.Auto;
            }
        }

        /// <summary>
        /// Defaults to true when the key is absent; a present value other than "true" gives false.
        /// </summary>
        public bool LeaveMessagesOnServer
        {
            get
            {
                return !preferences.ContainsKey(string.Format("mail.server.{0}.leave_on_server", ServerID)) ||
                    preferences[string.Format("mail.server.{0}.leave_on_server", ServerID)] == "true";
            }
        }

        /// <summary>
        /// 14 is returned when the day count is absent or not an integer.
        /// </summary>
        public int DeleteMessageInDays
        {
            get
            {
                string daysToDelete;
                int daysToDeleteInt;
                if (preferences.TryGetValue(string.Format("mail.server.{0}.num_days_to_leave_on_server", ServerID), out daysToDelete) &&
                    int.TryParse(daysToDelete, out daysToDeleteInt)) 
                    return daysToDeleteInt;

                return 14;
            }
        }

        /// <summary>
        /// Absent or not exactly "true" gives false.
        /// </summary>
        public bool DeleteFromServerAfterTime
        {
            get
            {
                return preferences.ContainsKey(String.Format("mail.server.{0}.delete_by_age_from_server", ServerID)) &&
                    preferences[String.Format("mail.server.{0}.delete_by_age_from_server", ServerID)] == "true";
            }
        }

        /// <summary>
        /// Absent or not exactly "true" gives false.
        /// </summary>
        public bool RemoveWhenDeleted
        {
            get
            {
                return preferences.ContainsKey(String.Format("mail.server.{0}.delete_mail_left_on_server", ServerID)) &&
                    preferences[String.Format("mail.server.{0}.delete_mail_left_on_server", ServerID)] == "true";
            }
        }

        /// <summary>
        /// Takes an identity ID, such as an element of Identities, and returns its address or
        /// empty.
        /// </summary>
        public string GetEmailAddress(string identity)
        {
            string emailAddress;
            if (preferences.TryGetValue(string.Format("mail.identity.{0}.useremail", identity), out emailAddress))
                return emailAddress;

            return string.Empty;
        }

        /// <summary>
        /// Takes an identity ID and returns that identity's full name, or empty when no fullName
        /// preference exists for it.
        /// </summary>
        public string GetFullName(string identity)
        {
            string fullName;
            if (preferences.TryGetValue(String.Format("mail.identity.{0}.fullName", identity), out fullName))
                return fullName;

            return string.Empty;
        }
    }
}
