/*
 * Exposes one Thunderbird account's settings from a flat map of preference keys to string values,
 * building each key from ids at call time. The account id leads to a server id
 * (mail.account.<id>.server), which keys the incoming settings under mail.server.<server>.*.
 * Identity ids key mail.identity.<identity>.*. Outgoing settings use the first identity's
 * smtpServer, or the global default SMTP server when that is absent. The constructor works out the
 * default and local-folders flags and the identity list once, while every other getter re-reads
 * the map and falls back to a fixed default when a value is missing or cannot be parsed. A CalDAV
 * import account class turns a calendar's URL and login into a CalDAV account configuration and
 * offers no importers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Importers.Thunderbird;
using ThunderbirdAccountType = RenriVel.Importers.Thunderbird.ThunderbirdAccountType;

namespace RenriVel.Import.Thunderbird
{
    public class ThunderbirdAccount
    {
        /// <summary>
        /// The whole preference map is shared by reference; getters look values up in it each time
        /// they are read.
        /// </summary>
        private readonly Dictionary<string, string> preferences;
        private readonly ThunderbirdProfile profile;
        private readonly string accountID;
        /// <summary>
        /// Identity ids taken from mail.account.&lt;id&gt;.identities; this is an empty array when
        /// the key is missing.
        /// </summary>
        private readonly string[] identities;
        private readonly bool isDefault, isLocalAccount;

        public ThunderbirdProfile Profile
        {
            get
            {
                return profile;
            }
        }

        public string AccountID
        {
            get
            {
                return accountID;
            }
        }

        public bool IsDefault
        {
            get
            {
                return isDefault;
            }
        }

        /// <summary>
        /// The local-folders account shows a resource string; any other account uses
        /// mail.server.&lt;server&gt;.name, or an empty string.
        /// </summary>
        public string DisplayAccountName
        {
            get
            {
                if (IsLocalAccount)
                    return Resources.Importers.Thunderbird.LocalFolders;

                string serverName;
                if (preferences.TryGetValue(String.Format("mail.server.{0}.name", ServerID), out serverName))
                    return serverName;

                return String.Empty;
            }
        }

        public ThunderbirdAccountType AccountType
        {
            get
            {
                // True only when the group preference exists and bool.TryParse accepts it, which
                // takes "true" in any letter case.
                bool IsGroup()
                {
                    if(preferences.TryGetValue(String.Format("mail.server.{0}.group", ServerID), out string isGroupString) && bool.TryParse(isGroupString, out bool isGroup))
                    {
                        return isGroup;
                    }

                    return false;
                }

                string mailType;

                // A missing type leaves mailType null, which falls through to the default arm.
                preferences.TryGetValue(String.Format("mail.server.{0}.type", ServerID), out mailType);

                // Example: type "imap" gives IMAP; a missing type with group "true" gives Group;
                // type "nntp" gives Unknown unless group is true.
                return (mailType) switch
                {
                    "imap" => ThunderbirdAccountType.IMAP,
                    "pop3" => ThunderbirdAccountType.POP3,
                    "ews" => ThunderbirdAccountType.EWS,
                    "owl" => ThunderbirdAccountType.OWL,
                    _ => IsGroup() ? ThunderbirdAccountType.Group : ThunderbirdAccountType.Unknown
                };
            }
        }

        public ThunderbirdAccount(ThunderbirdProfile profile, Dictionary<string, string> preferences, string accountID)
        {
            this.profile = profile;
            this.preferences = preferences;
            this.accountID = accountID;

            string defaultAccount;

            // isDefault is set only when the stored default account id equals this account id
            // exactly.
            if (preferences.TryGetValue("mail.accountmanager.defaultaccount", out defaultAccount))
            {
                if (defaultAccount == accountID)
                {
                    this.isDefault = true;
                }
            }

            string localFoldersServer;

            if (preferences.TryGetValue("mail.accountmanager.localfoldersserver", out localFoldersServer))
            {
                // ServerID reads preferences and accountID, so both fields must be assigned before
                // this check.
                if (this.ServerID == localFoldersServer)
                {
                    this.isLocalAccount = true;
                }
            }

            if (preferences.ContainsKey(String.Format("mail.account.{0}.identities", accountID)))
            {
                // The split keeps surrounding spaces: "id1,id2" gives ["id1","id2"], and an empty
                // value gives one empty id.
                this.identities = preferences[String.Format("mail.account.{0}.identities", accountID)].Split(',');
            }
            else
            {
                this.identities = new string[] { };
            }
        }

        public bool IsLocalAccount
        {
            get
            {
                return isLocalAccount;
            }
        }

        /// <summary>
        /// Empty when the account has no server entry, so keys built from it become
        /// "mail.server..name" and similar.
        /// </summary>
        private string ServerID
        {
            get
            {
                string serverID;

                preferences.TryGetValue(String.Format("mail.account.{0}.server", accountID), out serverID);

                return serverID ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets a string array of Identity IDs
        /// </summary>
        public string[] Identities
        {
            get
            {
                return identities;
            }
        }

        /// <summary>
        /// The first listed identity, or an empty string when there are none.
        /// </summary>
        public string PrimaryIdentity
        {
            get
            {
                if (identities.Length > 0)
                    return identities[0];
                else
                    return String.Empty;
            }
        }

        /// <summary>
        /// Gets the SMTP server ID for the first identity
        /// </summary>
        private string SMTPID
        {
            // Only the first identity's smtpServer is consulted; later identities are not checked.
            get
            {
                var indenties = Identities;

                if(indenties.Length > 0)
                {
                    string smtpServer;

                    if (preferences.TryGetValue($"mail.identity.{indenties[0]}.smtpServer", out smtpServer))
                    {
                        return smtpServer;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the default SMTP server ID
        /// </summary>
        private string DefaultSMTPID
        {
            get
            {
                string defaultSmtpServer;

                if (preferences.TryGetValue("mail.smtp.defaultserver", out defaultSmtpServer))
                {
                    return defaultSmtpServer;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// An absolute directory is used only if it exists on disk. Otherwise the relative one is
        /// used: for example "[ProfD]Mail/Local Folders" drops its 7-character prefix, takes the
        /// platform separator, and is joined to the profile path. A relative value without the
        /// prefix is returned unchanged.
        /// </summary>
        public string Directory
        {
            get
            {
                string rootDirectory;

                // When the key is missing, rootDirectory stays null, which the IsNullOrEmpty check
                // below handles.
                if (preferences.TryGetValue(String.Format("mail.server.{0}.directory", ServerID), out rootDirectory))
                    rootDirectory = rootDirectory.Replace(@"\\", @"\");

                string relativeDirectory;

                if(preferences.TryGetValue(String.Format("mail.server.{0}.directory-rel", ServerID), out relativeDirectory))
                {
                    if (relativeDirectory.StartsWith(@"[ProfD]", StringComparison.InvariantCultureIgnoreCase))
                    {
                        relativeDirectory = System.IO.Path.Combine(this.Profile.Path, relativeDirectory.Substring(7).Replace('/', System.IO.Path.DirectorySeparatorChar));
                    }
                }

                if (!string.IsNullOrEmpty(rootDirectory) && System.IO.Directory.Exists(rootDirectory) )
                    return rootDirectory;

                if (!string.IsNullOrEmpty(relativeDirectory))
                    return relativeDirectory;

                return string.Empty;
            }
        }

        /// <summary>
        /// Uses the same [ProfD] resolution as Directory, but has no absolute-path fallback.
        /// </summary>
        public string FilterDirectory
        {
            get
            {
                string relativeDirectory;

                if (preferences.TryGetValue(String.Format("mail.server.{0}.directory-filter-rel", ServerID), out relativeDirectory))
                {
                    if (relativeDirectory.StartsWith(@"[ProfD]", StringComparison.InvariantCultureIgnoreCase))
                    {
                        relativeDirectory = System.IO.Path.Combine(this.Profile.Path, relativeDirectory.Substring(7).Replace('/', System.IO.Path.DirectorySeparatorChar));
                    }
                }

                if (!string.IsNullOrEmpty(relativeDirectory))
                    return relativeDirectory;

                return string.Empty;
            }
        }

        /// <summary>
        /// realhostname wins over hostname when both are set.
        /// </summary>
        public string IncomingHost
        {
            get
            {
                string realHost;

                if (preferences.TryGetValue(String.Format("mail.server.{0}.realhostname", ServerID), out realHost))
                    return realHost;

                string host;

                if(preferences.TryGetValue(String.Format("mail.server.{0}.hostname", ServerID), out host))
                    return host;

                return String.Empty;
            }
        }

        public bool IncomingUseSecureAuthentication
        {
            get
            {
                // Only the exact lowercase string "true" counts as enabled.
                return preferences.ContainsKey(String.Format("mail.server.{0}.useSecAuth", ServerID)) &&
                    preferences[String.Format("mail.server.{0}.useSecAuth", ServerID)] == "true";
            }
        }

        public string IncomingUserName
        {
            get
            {
                string userName;

                if (preferences.TryGetValue(String.Format("mail.server.{0}.userName", ServerID), out userName))
                    return userName;

                return String.Empty;
            }
        }

        /// <summary>
        /// A stored port is parsed with Convert.ToInt32, and an unparsable value yields 993. With
        /// no stored port, IMAP gets 143 and every other type, EWS included, gets 110.
        /// </summary>
        public int IncomingPort
        {
            get
            {
                if(preferences.ContainsKey(String.Format("mail.server.{0}.port", ServerID)))
                {
                    try
                    {
                        return Convert.ToInt32(preferences[String.Format("mail.server.{0}.port", ServerID)]);
                    }
                    catch
                    {
                        return 993;
                    }
                }

                return AccountType == ThunderbirdAccountType.IMAP ? 143 : 110;
            }
        }

        public ThunderbirdAuthenticationType IncomingAuthenticationType
        {
            get
            {
                if (preferences.ContainsKey(String.Format("mail.server.{0}.authType", ServerID)))
                {
                    // A value that is not an integer makes Convert.ToInt32 throw here, unlike the
                    // TryParse used for the outgoing method. Example: 3 gives EncryptedPassword,
                    // while 0 or 6 gives Autodetect.
                    switch (Convert.ToInt32(preferences[String.Format("mail.server.{0}.authType", ServerID)]))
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
                }

                return ThunderbirdAuthenticationType.Autodetect;
            }
        }

        public RenriVel.Accounts.TlsType IncomingSSLType
        {
            get
            {
                string serverType;
                int serverTypeInt;

                // 0 means no TLS, 1 means TLS on a special port, and both 2 and 3 mean TLS always;
                // a missing or other value falls back to the special port.
                if( preferences.TryGetValue(String.Format("mail.server.{0}.socketType", ServerID), out serverType ) && int.TryParse(serverType, out serverTypeInt) )
                {
                    switch(serverTypeInt)
                    {
                        case 0:
                            return RenriVel.Accounts.TlsType.NoTls;
                        case 1:
                            return RenriVel.Accounts.TlsType.UseTlsOnSpecialPort;
                        case 2:
                            return RenriVel.Accounts.TlsType.UseTlsAlways;
                        case 3:
                            return RenriVel.Accounts.TlsType.UseTlsAlways;
                    }
                }

                return RenriVel.Accounts.TlsType.UseTlsOnSpecialPort;
            }
        }

        public bool CheckNewMail
        {            
            get
            {
                // A missing key leaves value null, which reads as false.
                preferences.TryGetValue(String.Format("mail.server.{0}.check_new_mail", ServerID), out string value);
                return value == "true";
            }
        }

        public bool HasOutgoing
        {
            get
            {
                return !string.IsNullOrEmpty(SMTPID);
            }
        }

        /// <summary>
        /// True only when the first identity names no SMTP server and a global default SMTP server
        /// exists.
        /// </summary>
        public bool UsesDefaultOutgoing
        {
            get
            {
                if (HasOutgoing == false)
                {
                    return !string.IsNullOrEmpty(DefaultSMTPID);
                }

                return false;
            }
        }

        public string OutgoingHost
        {
            get
            {
                string hostName;

                // When both the identity's and the default SMTP ids are empty, the key becomes
                // "mail.smtpserver..hostname", which normally yields an empty result.
                if(preferences.TryGetValue(String.Format("mail.smtpserver.{0}.hostname", HasOutgoing ? SMTPID : DefaultSMTPID), out hostName))
                    return hostName;

                return String.Empty;
            }
        }

        public bool OutgoingUseSecureAuthentication
        {
            get
            {
                if(preferences.ContainsKey(String.Format("mail.smtpserver.{0}.useSecAuth", HasOutgoing ? SMTPID : DefaultSMTPID)))
                    return preferences[String.Format("mail.smtpserver.{0}.useSecAuth", HasOutgoing ? SMTPID : DefaultSMTPID)] == "true";

                return false;
            }
        }

        public string OutgoingUserName
        {
            get
            {
                string userName;

                if (preferences.TryGetValue(String.Format("mail.smtpserver.{0}.username", HasOutgoing ? SMTPID : DefaultSMTPID), out userName))
                    return userName;

                return String.Empty;
            }
        }

        public int OutgoingPort
        {
            get
            {
                string serverPort;
                int serverPortInt;

                // Falls back to 25 when the port is missing or not an integer.
                if( preferences.TryGetValue(String.Format("mail.smtpserver.{0}.port", (HasOutgoing ? SMTPID : DefaultSMTPID)), out serverPort)
                    && int.TryParse(serverPort, out serverPortInt))
                    return serverPortInt;

                return 25;
            }
        }

        public ThunderbirdAuthenticationType OutgoingAuthenticationType
        {
            get
            {
                string authMethod;
                int authMethodInt;

                // The numbering differs from the incoming authType: here 3 is Password and 2 falls
                // to Autodetect, while for incoming 2 is Password.
                if(preferences.TryGetValue(String.Format("mail.smtpserver.{0}.authMethod", HasOutgoing ? SMTPID : DefaultSMTPID), out authMethod) && int.TryParse(authMethod, out authMethodInt))
                {
                    switch(authMethodInt)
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
                }

                return ThunderbirdAuthenticationType.Autodetect;
            }
        }

        public RenriVel.Accounts.TlsType OutgoingSSLType
        {
            get
            {
                string trySsl;
                int trySslInt;

                // try_ssl uses the same 0–3 mapping as the incoming socketType.
                if( preferences.TryGetValue( String.Format("mail.smtpserver.{0}.try_ssl", HasOutgoing ? SMTPID : DefaultSMTPID), out trySsl) && int.TryParse(trySsl, out trySslInt) )
                {
                    switch(trySslInt)
                    {
                        case 0:
                            return RenriVel.Accounts.TlsType.NoTls;
                        case 1:
                            return RenriVel.Accounts.TlsType.UseTlsOnSpecialPort;
                        case 2:
                            return RenriVel.Accounts.TlsType.UseTlsAlways;
                        case 3:
                            return RenriVel.Accounts.TlsType.UseTlsAlways;
                    }
                }

                return RenriVel.Accounts.TlsType.UseTlsOnSpecialPort;
            }
        }

        public bool LeaveMessagesOnServer
        {
            get
            {
                // A missing key counts as leaving messages on the server; a present key counts
                // only when it is exactly "true".
                return (preferences.ContainsKey(String.Format("mail.server.{0}.leave_on_server", ServerID)) == false ||
                       (preferences[String.Format("mail.server.{0}.leave_on_server", ServerID)] == "true"));
            }
        }

        public int DeleteMessageInDays
        {
            get
            {
                string days;
                int daysInt;

                // Defaults to 14 days when the value is missing or not an integer.
                if (preferences.TryGetValue(String.Format("mail.server.{0}.num_days_to_leave_on_server", ServerID), out days) && int.TryParse(days, out daysInt))
                {
                    return daysInt;
                }
                else
                {
                    return 14;
                }
            }
        }

        public bool DeleteFromServerAfterTime
        {
            get
            {
                return preferences.ContainsKey(String.Format("mail.server.{0}.delete_by_age_from_server", ServerID)) &&
                    preferences[String.Format("mail.server.{0}.delete_by_age_from_server", ServerID)] == "true";
            }
        }

        public bool RemoveWhenDeleted
        {
            get
            {
                return preferences.ContainsKey(String.Format("mail.server.{0}.delete_mail_left_on_server", ServerID)) &&
                    preferences[String.Format("mail.server.{0}.delete_mail_left_on_server", ServerID)] == "true";
            }
        }

        /// <summary>
        /// Identity lookups take an id such as an entry of Identities and return an empty string
        /// when the preference is missing.
        /// </summary>
        public string GetEmailAddress(string identity)
        {
            string userEmail;

            if (preferences.TryGetValue(String.Format("mail.identity.{0}.useremail", identity), out userEmail))
                return userEmail;

            return String.Empty;
        }

        public string GetFullName(string identity)
        {
            string fullName;

            if (preferences.TryGetValue(String.Format("mail.identity.{0}.fullName", identity), out fullName))
                return fullName;

            return String.Empty;
        }

        public string GetSignature(string identity)
        {
            string signatureKey;

            // Returns the identity's pbSignatureKey value as stored, or an empty string.
            if(preferences.TryGetValue(String.Format("mail.identity.{0}.pbSignatureKey", identity), out signatureKey))
                return signatureKey;

            return string.Empty;
        }

        public MailAddress[] GetBccList(string identity)
        {
            string bccs;

            if(preferences.TryGetValue(String.Format("mail.identity.{0}.doBccList", identity), out bccs))
            {
                List<MailAddress> addresses = new List<MailAddress>();
                foreach (var bcc in bccs.Split(new char[] { ';', ',', ' ' }))
                {
                    if(MailAddress.TryCreate(bcc, out var address))
                    {
                        addresses.Add(address);
                    }
                }

                return addresses.ToArray();
            }

            return Array.Empty<MailAddress>();
        }

        public string EwsUrl
        {
            get
            {
                string url;

                if (preferences.TryGetValue(String.Format("mail.server.{0}.ews_url", ServerID), out url))
                    return url;

                return String.Empty;
            }
        }

        /// <summary>
        /// Comma-separated ids from the server's group_accounts preference, split without trimming;
        /// an empty list when the key is missing.
        /// </summary>
        public List<string> GroupAccounts()
        {
            if(preferences.TryGetValue($"mail.server.{ServerID}.group_accounts", out string group_accounts))
            {
                return group_accounts.Split(',').ToList();
            }
            return new List<string>();
        }
    }

    /// <summary>
    /// A CalDAV calendar of a Thunderbird profile: selecting it adds a CalDAV account for it; it
    /// offers no importers, the items stay on the server.
    /// </summary>
    class ThunderbirdCalDavImportAccount : IImportAccount
    {
        /// <summary>
        /// The login and server address are held only so that GetAccountConfiguration can build the
        /// CalDAV account from them.
        /// </summary>
        private string userName;
        private string password;
        private string url;

        public ThunderbirdCalDavImportAccount(string profileName, string accountName, string userName, string password, string url)
        {
            this.ProfileName = profileName;
            this.AccountName = accountName;
            this.userName = userName;
            this.password = password;
            this.url = url;            
        }

        public string AccountName
        {
            get;
            private set;
        }

        public string ProfileName
        {
            get;
            private set;
        }

        public AccountType SupportedData
        {
            get
            {
                return AccountType.Calendar;
            }
        }

        /// <summary>
        /// A CalDAV account for the calendar, with the server address and login Thunderbird keeps.
        /// </summary>
        public IAccountConfiguration GetAccountConfiguration()
        {
            // The password is wrapped with Sensitive.From, and the credentials' flag is true only
            // when a non-empty password was given.
            return new RenriVel.Protocols.CalDav.CalDavAccountConfiguration(AccountName,
                new CredentialsConfiguration(SecretType.Password, userName, Sensitive.From(password), !string.IsNullOrEmpty(password)),
                true, url, CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection(), 0);
        }

        /// <summary>
        /// yield break gives an empty sequence for any requested data type.
        /// </summary>
        public IEnumerable<Importer> GetImporters(AccountType importData)
        {
            yield break;
        }
    }
}
