/*
 * Reads a version 6 mail account from serialized data and maps it to a current
 * RenriVel.Accounts.Mail.MailAccountConfiguration. Because the class implements ISerializable, the
 * deserializer calls the (SerializationInfo, StreamingContext) constructor. That constructor takes
 * base-class values under keys prefixed with AccountConfiguration+, then walks every stored entry,
 * so data lacking later keys still loads with defaults. GetObjectData refuses writing. The getters
 * replace missing arrays with empty ones. Update builds the new configuration, adds signature and
 * template presets for the account's own address through the id maps, and carries the refresh
 * token over.
 */
namespace RenriVel.Import.Version6.Accounts
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using RenriVel.Accounts;
    using Mail;

    [Serializable]
    internal class MailAccountConfiguration : AccountConfiguration, ISerializable
    {
        #region Properties

        protected string personName;
        protected string address;
        protected MailAddress[] aliases;
        
        protected MailAddress[] autoBCC;
        protected ulong defaultScheduleFolderId;
        protected ulong defaultTaskFolderId;
        protected ulong defaultContactFolderId;
        protected bool includeInGlobalOperations;
        protected bool useSeparateFolderTree;

        /// <summary>
        /// Old numeric signature ids; Update casts each to ulong and looks up its new id in the
        /// signatures map.
        /// </summary>
        protected int signatureForNew;
        protected int signatureForReplies;
        protected int signatureForForwards;

        /// <summary>
        /// Old numeric template ids, mapped through the templates map in Update the same way as the
        /// signatures.
        /// </summary>
        protected int templateForNew;
        protected int templateForReplies;
        protected int templateForForwards;
        
        /// <summary>
        /// Defaults to true, and the deserializing constructor sets it again before reading, so
        /// data without that key keeps true.
        /// </summary>
        protected bool useAliasesFromSubaccounts = true;
        protected ulong securityProfile;
        protected string providerName;
        private ArchivingScope archivingScope;

        /// <summary>
        /// Filled from either serializationAccounts or serializationAccounts2 in the constructor;
        /// AccountIds returns an empty array when neither is present.
        /// </summary>
        protected string[] accountIds;
        private string oauthCode;
        private string oauthAccessToken;
        private string oauthRefreshToken;
        private DateTime oauthExpiration;

        #endregion

        #region Construction

        protected MailAccountConfiguration()
        {
        }

        /// <summary>
        /// Five keys are read by name first. SerializationInfo.GetString and GetBoolean throw
        /// SerializationException when a key is absent, so those five are required. Every other
        /// value is optional and is taken from the enumeration below.
        /// </summary>
        public MailAccountConfiguration(SerializationInfo serializationInfo, StreamingContext streamContext)
        {
            this.accountName = serializationInfo.GetString("AccountConfiguration+accountName");
            this.username = serializationInfo.GetString("AccountConfiguration+username");
            this.password = serializationInfo.GetString("AccountConfiguration+password");
            this.passwordIsSet = serializationInfo.GetBoolean("AccountConfiguration+passwordIsSet");
            this.deleted = serializationInfo.GetBoolean("AccountConfiguration+deleted");
            // Defaults are set before the loop because the loop assigns only keys that are
            // present, so securityProfile stays 0 when no such entry exists.
            this.securityProfile = 0;
            this.useAliasesFromSubaccounts = true;

            // Enumerating entries, rather than calling a Get method per name, lets absent keys
            // pass and ignores names the switch does not list. Each cast unboxes, so the stored
            // value must be of exactly that type; for example, a priority stored as a long would
            // throw InvalidCastException.
            SerializationInfoEnumerator enumerator = serializationInfo.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SerializationEntry entry = enumerator.Current;
                switch (entry.Name)
                {
                    case "AccountConfiguration+personName":
                        this.personName = (string)entry.Value;
                        break;
                    case "AccountConfiguration+address":
                        this.address = (string)entry.Value;
                        break;
                    // The enabled and priority keys are optional here, unlike the five base keys
                    // read above; when absent, those fields keep their current value.
                    case "AccountConfiguration+enabled":
                        this.enabled = (bool)entry.Value;
                        break;
                    case "AccountConfiguration+priority":
                        this.priority = (int)entry.Value;
                        break;
                    case "serializationAccounts":
                        // Older form: a List<int> of ids turned into invariant-culture strings, so
                        // {3, 17} becomes ["3", "17"]. If both this key and serializationAccounts2
                        // appear, whichever the enumerator reaches last wins.
                        this.accountIds = (entry.Value as List<int>).Select(a => a.ToString(CultureInfo.InvariantCulture)).ToArray();
                        break;
                    case "serializationAccounts2":
                        // Newer form, already strings, taken as it is.
                        this.accountIds = (string[])entry.Value;
                        break;
                    case "signatureForNew":
                        this.signatureForNew = (int)entry.Value;
                        break;
                    case "signatureForReplies":
                        this.signatureForReplies = (int)entry.Value;
                        break;
                    case "signatureForForwards":
                        this.signatureForForwards = (int)entry.Value;
                        break;
                    case "templateForNew":
                        this.templateForNew = (int)entry.Value;
                        break;
                    case "templateForReplies":
                        this.templateForReplies = (int)entry.Value;
                        break;
                    case "templateForForwards":
                        this.templateForForwards = (int)entry.Value;
                        break;
                    case "includeInGlobalOperations":
                        this.includeInGlobalOperations = (bool)entry.Value;
                        break;
                    case "securityProfile":
                        this.securityProfile = (ulong)entry.Value;
                        break;
                    case "defaultScheduleFolderId":
                        this.defaultScheduleFolderId = (ulong)entry.Value;
                        break;
                    case "defaultTaskFolderId":
                        this.defaultTaskFolderId = (ulong)entry.Value;
                        break;
                    case "defaultContactFolderId":
                        this.defaultContactFolderId = (ulong)entry.Value;
                        break;
                    case "useSeparateFolderTree":
                        this.useSeparateFolderTree = (bool)entry.Value;
                        break;
                    case "aliases":
                        this.aliases = (MailAddress[])entry.Value;
                        break;
                    case "useAliasesFromSubaccounts":
                        this.useAliasesFromSubaccounts = (bool)entry.Value;
                        break;
                    case "autoBCC":
                        this.autoBCC = (MailAddress[])entry.Value;
                        break;
                    case "providerName":
                        this.providerName = (string)entry.Value;
                        break;
                    case "archivingScope":
                        // Unboxed as this importer's ArchivingScope; Update later casts it by
                        // numeric value to the accounts ArchivingScope.
                        this.archivingScope = (ArchivingScope)entry.Value;
                        break;
                    case "oauthCode":
                        this.oauthCode = (string)entry.Value;
                        break;
                    case "oauthAccessToken":
                        this.oauthAccessToken = (string)entry.Value;
                        break;
                    case "oauthRefreshToken":
                        this.oauthRefreshToken = (string)entry.Value;
                        break;
                    case "oauthExpiration":
                        // When this key is absent the field stays at default(DateTime), which is
                        // DateTime.MinValue.
                        this.oauthExpiration = (DateTime)entry.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// Objects of this type are only read from old data; serializing one throws
        /// NotSupportedException.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            throw new NotSupportedException();
        }

        #endregion

        public string PersonName
        {
            get
            {
                return personName;
            }
        }

        public string Address
        {
            get
            {
                return address;
            }
        }

        public bool IncludeInGlobalOperations
        {
            get
            {
                return includeInGlobalOperations;
            }
        }

        public bool UseSeparateFolderTree
        {
            get
            {
                return this.useSeparateFolderTree;
            }
        }

        public MailAddress[] Aliases
        {
            get
            {
                // With a null field, each call returns a new empty array, so Aliases, AutoBCC and
                // AccountIds never give null.
                return aliases ?? new MailAddress[0];
            }
        }

        public bool UseAliasesFromSubaccounts
        {
            get
            {
                return this.useAliasesFromSubaccounts;
            }
        }

        public MailAddress[] AutoBCC
        {
            get
            {
                return autoBCC ?? new MailAddress[0];
            }
        }

        public ulong DefaultSchedulingFolderId
        {
            get
            {
                return defaultScheduleFolderId;
            }
        }

        public ulong DefaultTaskFolderId
        {
            get
            {
                return defaultTaskFolderId;
            }
        }

        public ulong DefaultContactFolderId
        {
            get
            {
                return defaultContactFolderId;
            }
        }

        public int SignatureForNew
        {
            get
            {
                return signatureForNew;
            }
        }

        public int SignatureForReplies
        {
            get
            {
                return signatureForReplies;
            }
        }

        public int SignatureForForwards
        {
            get
            {
                return signatureForForwards;
            }
        }

        public int TemplateForNew
        {
            get
            {
                return templateForNew;
            }
        }

        public int TemplateForReplies
        {
            get
            {
                return templateForReplies;
            }
        }

        public int TemplateForForwards
        {
            get
            {
                return templateForForwards;
            }
        }

        public ulong SecurityProfileID
        {
            get
            {
                return securityProfile;
            }
        }

        public string ProviderName
        {
            get
            {
                return providerName;
            }
        }

        public ArchivingScope ArchivingScope
        {
            get
            {
                return archivingScope;
            }
        }

        public string[] AccountIds
        {
            get
            {
                return accountIds ?? new string[0];
            }
        }

        public string OAuthCode
        {
            get
            {
                return oauthCode; 
            }
        }

        public string OAuthAccessToken
        {
            get
            {
                return oauthAccessToken; 
            }
        }

        public string OAuthRefreshToken
        {
            get
            {
                return oauthRefreshToken; 
            }
        }

        public DateTime OAuthExpiration
        {
            get
            {
                return oauthExpiration; 
            }
        }

        public override string BindingConfigurationUID
        {
            get
            {
                // This type never reports a binding id, so Update has none to map.
                return null;
            }
        }

        /// <summary>
        /// Lazy single-item iterator: the construction and every map lookup run on the first
        /// MoveNext, not when Update is called. The credentials pair the stored password with
        /// PasswordIsSet under AuthenticationSource.Stored.
        /// </summary>
        public override IEnumerable<RenriVel.Accounts.IAccountConfiguration> Update(IdToGuidMaps idMaps)
        {
            var configuration = new RenriVel.Accounts.Mail.MailAccountConfiguration(
                this.AccountName, 
                this.PersonName, 
                this.Address, 
                AuthenticationSource.Stored, 
                new CredentialsConfiguration(SecretType.Password, this.Username, Sensitive.From(this.Password), this.PasswordIsSet), 
                true,
                this.IncludeInGlobalOperations,
                this.Priority)
            {
                // Aliases and AutoBCC come through the getters, so null stored arrays become empty
                // ones. ArchivingScope is cast by underlying value between the two enum types.
                UseSeparateFolderTree = this.UseSeparateFolderTree,
                Aliases = this.Aliases,
                UseAliasesFromSubaccounts = this.UseAliasesFromSubaccounts,
                AutoBcc = this.AutoBCC,
                ProviderName = this.ProviderName,
                ArchivingScope = (RenriVel.Accounts.ArchivingScope)this.ArchivingScope
            };
            // The signatures and templates of the account's own address; the stored OAuth
            // refresh token goes into the credentials (access token, code and expiry are renewed
            // from it at sign-in).
            configuration.SignaturePresets[this.Address] = new RenriVel.Accounts.Mail.SignaturePreset(
                new Guid(idMaps.Signatures.GetGuid((ulong)this.SignatureForNew)),
                new Guid(idMaps.Signatures.GetGuid((ulong)this.SignatureForReplies)),
                new Guid(idMaps.Signatures.GetGuid((ulong)this.SignatureForForwards)));
            // Template ids follow the same path as the signatures above: each int is cast to ulong
            // (7 looks up 7), mapped to its new id and passed to the Guid constructor.
            configuration.TemplatePresets[this.Address] = new RenriVel.Accounts.Mail.TemplatePreset(
                new Guid(idMaps.Templates.GetGuid((ulong)this.TemplateForNew)),
                new Guid(idMaps.Templates.GetGuid((ulong)this.TemplateForReplies)),
                new Guid(idMaps.Templates.GetGuid((ulong)this.TemplateForForwards)));
            // A null or empty stored token leaves the new configuration's token as the constructor
            // set it; the assignment goes through the IOAuthConfiguration interface.
            if (!string.IsNullOrEmpty(this.OAuthRefreshToken))
                ((IOAuthConfiguration)configuration).OAuthRefreshToken = this.OAuthRefreshToken;
            yield return configuration;
        }
    }
}
