/*
 * Holds a mail account's presets and options, plus the small value types it uses: addresses and
 * per-key notification settings. The record constructor reads the members from an NRBF
 * ClassRecord. ApplyDeserializedMailAccountConfiguration then merges legacy signature and template
 * GUIDs into the preset dictionaries and picks up a signing/encryption preset from the
 * deserialization context, all keyed by the account's email address. The preset dictionaries,
 * provider name, advanced parameters and notification entries are created on demand by their
 * getters, so readers never see null there.
 */
using RenriVel.Accounts;
using System;
using System.Collections.Generic;
using System.Formats.Nrbf;
using System.Linq;
using System.Net.Mail;

namespace RenriVel.BinaryAccountConfiguration.Dto
{
    [Serializable]
    public sealed class MailAccountConfiguration : BindingAccountConfiguration
    {
        /// <summary>
        /// These legacy GUIDs feed HandleLegacyPresets; Guid.Empty in all three of a group means
        /// there is no legacy preset.
        /// </summary>
        private Guid signatureForNew;

        /// <summary>
        /// True if any one of the three signature GUIDs is non-empty; for example, only
        /// signatureForReplies being set is enough.
        /// </summary>
        public bool IsLegacySignaturePresetPresent => signatureForNew != Guid.Empty || signatureForReplies != Guid.Empty || signatureForForwards != Guid.Empty;


        private Guid signatureForReplies;

        private Guid signatureForForwards;

        private Guid templateForNew;

        public bool IsLegacyTemplatePresetPresent => templateForNew != Guid.Empty || templateForReplies != Guid.Empty || templateForForwards != Guid.Empty;


        private Guid templateForReplies;

        private Guid templateForForwards;

        private bool includeInGlobalOperations;

        private Dictionary<string, SigningEncryptionPreset> signingEncryptionPreset;

        private Dictionary<string, SignaturePreset> signaturePresets;

        private Dictionary<string, TemplatePreset> templatePresets;

        private bool useSeparateFolderTree;


        private bool catchAllEnabled;

        private Guid securityProfile;

        private string providerName;

        private ArchivingScope archivingScope;

        private string advancedParameters;

        IReadOnlyList<string> advancedParametersArgs;

        /// <summary>
        /// Only includeInGlobalOperations is stored here. Presets, profile, provider and the legacy
        /// GUIDs keep their defaults until the dictionary getters create them.
        /// </summary>
        public MailAccountConfiguration(string accountName, string personName, string address, AuthenticationSource authentication, string username, string password, bool passwordIsSet, bool enabled, bool includeInGlobalOperations, int priority) : base(accountName, personName, address, authentication, username, password, passwordIsSet, enabled, priority)
        {
            this.includeInGlobalOperations = includeInGlobalOperations;
        }

        internal MailAccountConfiguration(ClassRecord record, AccountConfigurationDeserializationContext context) : base(record, context)
        {
            signatureForNew = record.GetGuid("signatureForNew");
            signatureForReplies = record.GetGuid("signatureForReplies");
            signatureForForwards = record.GetGuid("signatureForForwards");
            templateForNew = record.GetGuid("templateForNew");
            templateForReplies = record.GetGuid("templateForReplies");
            templateForForwards = record.GetGuid("templateForForwards");
            includeInGlobalOperations = record.HasMember("includeInGlobalOperations") && record.GetBoolean("includeInGlobalOperations");
            signingEncryptionPreset = record.GetSigningEncryptionPresetDictionary("signingEncryptionPreset");
            signaturePresets = record.GetSignaturePresetDictionary("signaturePresets");
            templatePresets = record.GetTemplatePresetDictionary("templatePresets");
            useSeparateFolderTree = record.HasMember("useSeparateFolderTree") && record.GetBoolean("useSeparateFolderTree");
            catchAllEnabled = record.HasMember("catchAllEnabled") && record.GetBoolean("catchAllEnabled");
            securityProfile = record.GetGuid("securityProfile");
            providerName = record.HasMember("providerName") ? record.GetString("providerName") : null;
            archivingScope = record.GetEnum<ArchivingScope>("archivingScope");
            advancedParameters = record.HasMember("advancedParameters") ? record.GetString("advancedParameters") : null;
            // Must run after the dictionaries are read above. The merge writes into them by key,
            // and assigning the record's own dictionaries afterwards would discard those entries.
            ApplyDeserializedMailAccountConfiguration(context);
        }

        internal void ApplyDeserializedMailAccountConfiguration(AccountConfigurationDeserializationContext context)
        {
            HandleLegacyPresets();
            HandleSigningEncryptionPresets(context);
        }

        public bool IncludeInGlobalOperations { get { return this.includeInGlobalOperations; } }

        public bool UseSeparateFolderTree => useSeparateFolderTree;

        public Guid SecurityProfileID { get => securityProfile; set => securityProfile = value; }

        public string ProviderName => providerName ?? string.Empty;

        public string AdvancedParameters => advancedParameters ?? string.Empty;

        public IReadOnlyList<string> AdvancedParametersArgs
        {
            get
            {
                // Splits once and caches the result. Since advancedParameters has no setter, the
                // cached list stays in step with AdvancedParameters. An absent value splits the
                // empty string.
                return advancedParametersArgs ?? (advancedParametersArgs = AdvancedParameters.SplitAsCommandLineArgs());
            }
        }

        public ArchivingScope ArchivingScope => archivingScope;

        public IDictionary<string, SigningEncryptionPreset> SigningEncryptionPresets => signingEncryptionPreset ?? (signingEncryptionPreset = new Dictionary<string, SigningEncryptionPreset>());

        public IDictionary<string, SignaturePreset> SignaturePresets => signaturePresets ?? (signaturePresets = new Dictionary<string, SignaturePreset>());

        public IDictionary<string, TemplatePreset> TemplatePresets => templatePresets ?? (templatePresets = new Dictionary<string, TemplatePreset>());

        private void HandleLegacyPresets()
        {
            if (IsLegacySignaturePresetPresent)
            {
                // A present legacy group replaces any preset the record stored under the account
                // address. Example: signatureForNew = G with the other two empty gives
                // SignaturePresets[address] = (G, Empty, Empty).
                SignaturePresets[EmailAddress.Address] = new(signatureForNew, signatureForReplies, signatureForForwards);
            }

            if (IsLegacyTemplatePresetPresent)
            {
                TemplatePresets[EmailAddress.Address] = new(templateForNew, templateForReplies, templateForForwards);
            }
        }

        private void HandleSigningEncryptionPresets(AccountConfigurationDeserializationContext context)
        {
            // Looks up SecurityProfileID in the context's presets. With no match, nothing is
            // written and any preset already stored for the address stays.
            if (context.SigningEncryptionPresets.TryGetValue(SecurityProfileID, out var preset))
            {
                SigningEncryptionPresets[EmailAddress.Address] = preset;
            }
        }

        public bool CatchAllEnabled => catchAllEnabled;
    }

    [Serializable]
    public sealed class MailAddress
    {
        private readonly string name = string.Empty;
        private readonly string address = string.Empty;

        public string Name { get { return this.name; } }

        public string Address { get { return this.address; } }

        public MailAddress(string name, string address)
        {
            // Throws before any field is assigned, so no instance is returned with an empty
            // address.
            if (string.IsNullOrEmpty(address)) throw new ArgumentException("Address cannot be null or empty.", "address");

            this.name = name ?? string.Empty;
            this.address = address;
        }

        /// <summary>
        /// Delegates to the public constructor, so records go through the same address check and
        /// null-name normalization.
        /// </summary>
        internal MailAddress(ClassRecord record) : this(
            record.GetStringValue("name"),
            record.GetStringValue("address", "invalid")
        )
        { }
    }

    [Serializable]
    public class NotificationSetting
    {
        private NotificationSettingValue popup;
        private NotificationSettingValue icon;
        private NotificationSettingValue sound;
        private string soundFile;

        public NotificationSetting(NotificationSettingValue popup, NotificationSettingValue icon, NotificationSettingValue sound, string soundFile)
        {
            this.popup = popup;
            this.icon = icon;
            this.sound = sound;
            this.soundFile = soundFile;
        }

        internal NotificationSetting(ClassRecord record) : this(
            record.GetEnum<NotificationSettingValue>("popup"),
            record.GetEnum<NotificationSettingValue>("icon"),
            record.GetEnum<NotificationSettingValue>("sound"),
            record.GetStringValue("soundFile")
        )
        { }

        /// <summary>
        /// All three values are the enum's zero value and the sound file is empty; the collection
        /// indexer uses this constructor for unknown keys.
        /// </summary>
        public NotificationSetting() : this(0, 0, 0, string.Empty)
        {
        }

        /// <summary>
        /// Copies all four fields; a null argument throws NullReferenceException.
        /// </summary>
        public NotificationSetting(NotificationSetting setting)
        {
            this.popup = setting.popup;
            this.icon = setting.icon;
            this.sound = setting.sound;
            soundFile = setting.soundFile;
        }

        public NotificationSettingValue Popup { get { return this.popup; } }

        public NotificationSettingValue Icon { get { return this.icon; } }

        public NotificationSettingValue Sound { get { return this.sound; } }

        public string SoundFile => soundFile;
    }

    [Serializable]
    public class NotificationSettingCollection
    {
        private readonly Dictionary<string, NotificationSetting> collection;

        public NotificationSettingCollection()
        {
            collection = new Dictionary<string, NotificationSetting>();
        }

        internal NotificationSettingCollection(ClassRecord record) : this()
        {
            // A null dictionary from the record becomes empty. Entries are copied one by one via
            // Add into the collection created by this().
            var collection = record.GetNotificationSettingDictionary("collection") ?? new Dictionary<string, NotificationSetting>();
            foreach (var (key, value) in collection)
                Add(key, value);
        }

        public NotificationSetting this[string key]
        {
            get
            {
                // Get-or-create: an unknown key inserts a default NotificationSetting and returns
                // it, so reading changes the collection and Keys grows. A null key throws
                // ArgumentNullException.
                return collection.ContainsKey(key) ? collection[key] : collection[key] = new();
            }
        }

        public IEnumerable<string> Keys
        {
            get
            {
                // Returns a copied array, so callers may enumerate it while the indexer adds
                // entries.
                return collection.Keys.ToArray();
            }
        }

        /// <summary>
        /// Throws ArgumentException if the key already exists; the indexer, by contrast, only
        /// inserts missing keys.
        /// </summary>
        public void Add(string key, NotificationSetting setting) => collection.Add(key, setting);
    }
}
