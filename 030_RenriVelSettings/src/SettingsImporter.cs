/*
 * Reads an exported settings XML document into an ImportResult but does not apply anything to the
 * client. Import walks the settings element one section at a time (general settings, quick texts,
 * restrictions, categories, accounts, rules, internet calendars, signatures, templates,
 * certificates, search folders, quick actions and shortcuts) and fills one collection per section.
 * Account elements pass through CreateAccount and the two CreateAccounts overloads, which build
 * one configuration per protocol type and attach subaccounts to their parents. Secrets are kept as
 * read until the end of Import, where a single password from the caller's resolver decrypts
 * account credentials and parses certificates. TransformAndValidate and ImportFromDravaNorAsync
 * prepare or fetch documents separately, and subclasses can override account wrapping, MIME
 * lookup, settings filtering and per-protocol account creation.
 */
using System;
using System.Buffers;
using static System.Buffers.Secret;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using RenriVel;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Attachments;
using RenriVel.Categories;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.ZaltaVex.Settings;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.Smtp;
using RenriVel.Security;
using RenriVel.Settings.Schema;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Storage.Classification;
using RenriVel.Storage.Data;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Snippet.Data;
using RenriVel.Streams;
using Microsoft.Extensions.Logging;

namespace RenriVel.Settings;

/// <summary>
/// Its only instance state is the key converter, the color parser, LimitedSyncDefault and
/// AvatarValidator. Each parse call builds new result objects instead of keeping per-document
/// state, so one importer can serve several documents one after another.
/// </summary>
public class SettingsImporter
{
    /// <summary>
    /// Maps a category's parentTypes text to an ItemType. The seven known names match
    /// case-insensitively. Any other text goes to Enum.TryParse. Blank or unparsable text gives
    /// ItemType.None, so a category is never rejected for a bad type string.
    /// </summary>
    internal static ItemType GetItemType(string? type)
    {
        if (string.IsNullOrWhiteSpace(type))
        {
            return ItemType.None;
        }

        if (type.Equals("All", StringComparison.OrdinalIgnoreCase))
        {
            return ItemType.All;
        }

        if (type.Equals("Contact", StringComparison.OrdinalIgnoreCase))
        {
            return ItemType.Contact;
        }

        if (type.Equals("Event", StringComparison.OrdinalIgnoreCase))
        {
            return ItemType.Event;
        }

        if (type.Equals("Mail", StringComparison.OrdinalIgnoreCase))
        {
            return ItemType.Mail;
        }

        if (type.Equals("Task", StringComparison.OrdinalIgnoreCase))
        {
            return ItemType.Task;
        }

        if (type.Equals("Note", StringComparison.OrdinalIgnoreCase))
        {
            return ItemType.Note;
        }

        if (type.Equals("None", StringComparison.OrdinalIgnoreCase))
        {
            return ItemType.None;
        }

        // Fallback for text the named checks cannot match, such as a numeric value or
        // comma-separated member names. Unlike the checks above, this parse is case-sensitive, so
        // "mail, task" fails here and ends as None.
        if (Enum.TryParse(type, out ItemType result))
        {
            return result;
        }

        return ItemType.None;
    }

    /// <summary>
    /// Carries everything parsed from one document. Most collections stay null when their section
    /// is missing from the export, so consumers must handle null as well as an empty collection.
    /// </summary>
    public class ImportResult
    {
        /// <summary>
        /// SettingsTotalProgress is one flat amount for the whole general-settings section, however
        /// many keys it holds. Each Weight constant is multiplied by the item count of its section
        /// in CalculateTotalProgress. At 100 per account, accounts outweigh every other item type.
        /// </summary>
        public const int SettingsTotalProgress = 10;
        public const int QuickTextProgressWeight = 2;
        public const int CategoryProgressWeight = 1;
        public const int AccountProgressWeight = 100;
        public const int RuleProgressWeight = 1;
        public const int InternetCalendarProgressWeight = 2;
        public const int SignatureProgressWeight = 2;
        public const int TemplateProgressWeight = 3;
        public const int CertificateProgressWeight = 3;
        public const int QuickActionsProgressWeight = 2;
        public const int ShortcutsProgressWeight = 1;

        // Error message
        public string Error { get; set; }

        // Operation not allowed
        // can refuse, cannot refuse
        public bool AllowRefuse { get; set; }

        // Source platform from &lt;app platform="..."&gt; comment in the export
        public Platform? Platform { get; set; }

        /// <summary>
        /// Maps a setting key to a value whose type (bool, int or string) is chosen in
        /// GetGeneralSettingsFromXml. It also holds key-AllowEdit entries set to false for settings
        /// that the export locks.
        /// </summary>
        public Dictionary<string, object> Settings { get; set; }
        /// <summary>
        /// Each snippet is paired with the overwrite flag read from its quicktext element.
        /// </summary>
        public List<(Snippet Snippet, bool Overwrite)> QuickTexts { get; set; }
        public List<ImportSignature> Signatures { get; set; }
        /// <summary>
        /// Holds the quicktexts element's url attribute, or null when the attribute is absent. The
        /// same pattern applies to SignaturesUrl and TemplatesUrl.
        /// </summary>
        public string QuickTextsUrl { get; set; }
        /// <summary>
        /// Holds the raw inner XML of the restrictions element, stored only when it is not blank.
        /// Nothing in this class parses it further.
        /// </summary>
        public string Restrictions { get; set; }

        public List<ImportCategory> Categories { get; set; }
        /// <summary>
        /// Holds top-level configurations only. IMAP, Exchange, CalDav and Graph subaccounts are
        /// reached through their parent's AccountConfigurations, not listed here.
        /// </summary>
        public List<IAccountConfiguration> Accounts { get; set; }
        /// <summary>
        /// Set from the crypted element. At the end of Import it decides how account secrets and
        /// certificate passwords are treated.
        /// </summary>
        public ImportEncryption Encryption { get; set; }
        public List<ImportRule> Rules { get; set; }
        public List<ImportInternetCalendar> InternetCalendars { get; set; }

        public string SignaturesUrl { get; set; }

        public List<ImportTemplate> Templates { get; set; }
        public string TemplatesUrl { get; set; }

        /// <summary>
        /// Holds the raw bytes decoded from each certificate element, with any PKCS#12 password
        /// protection still in place.
        /// </summary>
        public List<ImportCertificate> Certificates { get; set; }

        /// <summary>
        /// Filled only when a certificates section exists. It has one entry per Certificates entry,
        /// in the same order, pairing the raw bytes with what GetCertificateCollection parsed from
        /// them.
        /// </summary>
        public List<DecryptedImportCertificate> DecryptedCertificates { get; set; }

        /// <summary>
        /// Not examined by IsEmptyExceptFor and not weighted by CalculateTotalProgress.
        /// </summary>
        public List<ImportSearchFolder> SearchFolders { get; set; }

        public List<ImportQuickAction> QuickActions { get; set; }

        public List<ImportShortcut> Shortcuts { get; set; }

        /// <summary>
        /// Returns true when every section not flagged in exceptFor is null or has no items. It
        /// returns false at the first non-empty one. Example: with exceptFor = Settings, a result
        /// holding only general settings counts as empty, but a single rule makes it non-empty.
        /// SearchFolders, Restrictions and the URL strings are not checked.
        /// </summary>
        public bool IsEmptyExceptFor(SettingImport exceptFor)
        {
            if (!exceptFor.HasFlag(SettingImport.Settings))
            {
                if (Settings?.Count > 0)
                {
                    return false;
                }
            }

            if (!exceptFor.HasFlag(SettingImport.QuickTexts))
            {
                if (QuickTexts?.Count > 0)
                {
                    return false;
                }
            }

            if (!exceptFor.HasFlag(SettingImport.Signatures))
            {
                if (Signatures?.Count > 0)
                {
                    return false;
                }
            }

            if (!exceptFor.HasFlag(SettingImport.Categories))
            {
                if (Categories?.Count > 0)
                {
                    return false;
                }
            }

            if (!exceptFor.HasFlag(SettingImport.Accounts))
            {
                if (Accounts?.Count > 0)
                {
                    return false;
                }
            }

            if (!exceptFor.HasFlag(SettingImport.Rules))
            {
                if (Rules?.Count > 0)
                {
                    return false;
                }
            }

            if (!exceptFor.HasFlag(SettingImport.InternetCalendars))
            {
                if (InternetCalendars?.Count > 0)
                {
                    return false;
                }
            }

            if (!exceptFor.HasFlag(SettingImport.Templates))
            {
                if (Templates?.Count > 0)
                {
                    return false;
                }
            }

            if (!exceptFor.HasFlag(SettingImport.Certificates))
            {
                if (Certificates?.Count > 0)
                {
                    return false;
                }
            }

            if (!exceptFor.HasFlag(SettingImport.QuickActions))
            {
                if (QuickActions?.Count > 0)
                {
                    return false;
                }
            }
            
            if (!exceptFor.HasFlag(SettingImport.Shortcuts))
            {
                if (Shortcuts?.Count > 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Adds the flat settings amount plus count times weight for each flagged section that has
        /// items. Example: flags Settings, Accounts and Rules with 3 accounts and 2 rules give 10 +
        /// 3×100 + 2×1 = 312. A flagged section that is null or empty adds nothing, except
        /// Settings, which adds 10 whenever its flag is set.
        /// </summary>
        public int CalculateTotalProgress(SettingImport importFlag)
        {
            int totalProgress = 0;
            if ((importFlag & SettingImport.Settings) != 0)
            {
                totalProgress += SettingsTotalProgress;
            }

            if ((importFlag & SettingImport.QuickTexts) != 0)
            {
                if (QuickTexts is { Count: > 0 })
                {
                    totalProgress += QuickTexts.Count * QuickTextProgressWeight;
                }
            }

            if ((importFlag & SettingImport.Categories) != 0)
            {
                if (Categories is { Count: > 0 })
                {
                    totalProgress += Categories.Count * CategoryProgressWeight;
                }
            }

            if ((importFlag & SettingImport.Accounts) != 0)
            {
                if (Accounts is { Count: > 0 })
                {
                    totalProgress += Accounts.Count * AccountProgressWeight;
                }
            }

            if ((importFlag & SettingImport.Rules) != 0)
            {
                if (Rules is { Count: > 0 })
                {
                    totalProgress += Rules.Count * RuleProgressWeight;
                }
            }

            if ((importFlag & SettingImport.InternetCalendars) != 0)
            {
                if (InternetCalendars is { Count: > 0 })
                {
                    totalProgress += InternetCalendars.Count * InternetCalendarProgressWeight;
                }
            }

            if ((importFlag & SettingImport.Signatures) != 0)
            {
                if (Signatures is { Count: > 0 })
                {
                    totalProgress += Signatures.Count * SignatureProgressWeight;
                }
            }

            if ((importFlag & SettingImport.Templates) != 0)
            {
                if (Templates is { Count: > 0 })
                {
                    totalProgress += Templates.Count * TemplateProgressWeight;
                }
            }

            if ((importFlag & SettingImport.Certificates) != 0)
            {
                if (Certificates is { Count: > 0 })
                {
                    totalProgress += Certificates.Count * CertificateProgressWeight;
                }
            }

            if ((importFlag & SettingImport.QuickActions) != 0)
            {
                if (QuickActions is { Count: > 0 })
                {
                    totalProgress += QuickActions.Count * QuickActionsProgressWeight;
                }
            }

            if ((importFlag & SettingImport.Shortcuts) != 0)
            {
                if (Shortcuts is { Count: > 0 })
                {
                    totalProgress += Shortcuts.Count * ShortcutsProgressWeight;
                }
            }

            return totalProgress;
        }
    }

    /// <summary>
    /// One rule as read from a rule element. Its body is carried either as Sieve text or as the
    /// composeXml text in Xml. Account holds the account element's text and AccountUID its uid
    /// attribute, and either may be null.
    /// </summary>
    public class ImportRule
    {
        public string Name { get; set; }
        public bool Active { get; set; }
        public RuleInvocation Invocation { get; set; }
        public string Sieve { get; set; }
        public RuleScope Scope { get; set; }
        public string Account { get; set; }
        public string AccountUID { get; set; }
        public RuleType Type { get; set; }
        public string Xml { get; set; }
    }

    /// <summary>
    /// Content is the raw actionJson text and is not parsed here. Shortcut is 0 when the shortcut
    /// text does not parse as an integer.
    /// </summary>
    public class ImportQuickAction
    {
        public string Name { get; set; }
        public int Shortcut { get; set; }
        public string Content { get; set; }
    }
    
    /// <summary>
    /// Keycode is the key converter's integer for the shortcutKeys text, or -1 when the export says
    /// None.
    /// </summary>
    public record ImportShortcut(
        string Group,
        string Name,
        int Keycode);

    /// <summary>
    /// For GroupName InternetCalendarsGroupName, Name repeats Uid and LocalizedName carries the
    /// display text. For HolidaysGroupName, Name carries the exported name and LocalizedName is
    /// null.
    /// </summary>
    public class ImportInternetCalendar
    {
        public string Uid { get; set; }
        public string Name { get; set; }
        public string GroupName { get; set; }
        public string LocalizedName { get; set; }
        public string Url { get; set; }
    }

    /// <summary>
    /// Wraps a signature snippet together with its overwrite flag and the targetMail attribute.
    /// UseFor stays null until at least one valid UseFor child is read.
    /// </summary>
    public class ImportSignature
    {
        public Snippet Snippet { get; init; }

        public bool Overwrite { get; init; }
        public string Target { get; init; }
        /// <summary>
        /// Holds one entry per UseFor child whose type is new, reply or forward. position is null
        /// when the attribute is missing or is not a SignaturePosition name. templateArguments is
        /// the element's text.
        /// </summary>
        public List<(SignatureTemplateType type, SignaturePosition? position, string templateArguments, string primaryEmailAddress)> UseFor { get; internal set; }

        public ImportSignature(Snippet snippet, bool overwrite, string target)
        {
            this.Snippet = snippet;
            this.Overwrite = overwrite;
            this.Target = target;
        }

        public string Name => this.Snippet.Name;
        public SnippetType Type => this.Snippet.Type;
        public Guid UniqueId => this.Snippet.UniqueId;
    }

    /// <summary>
    /// Same shape as ImportSignature, but its UseFor entries carry no position and are read from
    /// the addresses/UseFor path.
    /// </summary>
    public class ImportTemplate
    {
        public Template Template { get; init; }

        public bool Overwrite { get; init; }
        public List<(SignatureTemplateType type, string templateArguments, string primaryEmailAddress)> UseFor { get; internal set; }

        public ImportTemplate(Template template, bool overwrite)
        {
            this.Template = template;
            this.Overwrite = overwrite;
        }

        public string Name => this.Template.Name;
        public Guid UniqueId => this.Template.UniqueId;
    }

    /// <summary>
    /// Color is a 24-bit RGB integer with the alpha byte masked off. Shortcut is 0 when there is
    /// none or when it could not be converted.
    /// </summary>
    public class ImportCategory
    {
        public string Name { get; set; }
        public int Color { get; set; }
        public int Priority { get; set; }
        public int Shortcut { get; set; }
        public bool Localizable { get; set; }
        /// <summary>
        /// Filled from the isUsedFirstTime element through GetBool, so anything other than true or
        /// false reads as false.
        /// </summary>
        public bool IsUsedFirtTime { get; set; }

        public ItemType Types { get; set; }

        public ImportCategory(string name, int color, int priority, int shortcut, bool localizable, bool isUsedFirtTime, ItemType types)
        {
            this.Name = name;
            this.Color = color;
            this.Priority = priority;
            this.Shortcut = shortcut;
            this.Localizable = localizable;
            this.IsUsedFirtTime = isUsedFirtTime;
            this.Types = types;
        }
    }

    /// <summary>
    /// ImportCertificates adds no Unknown entries, because an unrecognised type attribute drops the
    /// element.
    /// </summary>
    public enum CertificateType
    {
        Unknown,
        PGP,
        SMIME
    }

    /// <summary>
    /// Data is the result of base64-decoding the certificate element's text. It can be PGP key
    /// material, a DER certificate or a PKCS#12 blob.
    /// </summary>
    public class ImportCertificate
    {
        public CertificateType Type { get; set; }
        public byte[] Data { get; set; }

        public ImportCertificate(CertificateType type, byte[] data)
        {
            this.Type = type;
            this.Data = data;
        }
    }

    /// <summary>
    /// Keeps the raw bytes next to the certificates parsed from them. Certificates is an empty
    /// list, not null, when parsing failed in GetCertificateCollection.
    /// </summary>
    public class DecryptedImportCertificate : ImportCertificate
    {
        public DecryptedImportCertificate(CertificateType type, byte[] data, List<Certificate> certificates) : base(
            type, data)
        {
            this.Certificates = certificates;
        }

        public DecryptedImportCertificate(ImportCertificate cert, List<Certificate> certificates) : this(cert.Type,
            cert.Data, certificates)
        {
        }

        public List<Certificate> Certificates { get; }
    }

    /// <summary>
    /// One saved search as exported: a folder type and a query text, plus the accounts and folder
    /// paths it was scoped to.
    /// </summary>
    public class ImportSearchFolder
    {
        public ImportSearchFolder(string name, FolderType type, string query, bool includeArchive, bool includeTrashAndSpam)
        {
            this.Name = name;
            this.Type = type;
            this.Query = query;
            this.IncludeArchive = includeArchive;
            this.IncludeTrashAndSpam = includeTrashAndSpam;
        }

        public string Name { get; set; }
        public FolderType Type { get; set; }
        public string Query { get; set; }
        public bool IncludeArchive { get; set; }
        public bool IncludeTrashAndSpam { get; set; }
        /// <summary>
        /// Null when the export has no current-account element. The uid, name and email parts may
        /// each be null independently.
        /// </summary>
        public Account CurrentAccount { get; set; }
        /// <summary>
        /// Contains only accounts that have at least one identifier and at least one non-blank
        /// folder path.
        /// </summary>
        public List<Account> Accounts { get; } = new List<Account>();

        public class Account
        {
            public string Uid { get; set; }
            public string Name { get; set; }
            public string Email { get; set; }
            public List<string> Folders { get; } = new List<string>();
        }
    }
    
    /// <summary>
    /// Returned by ImportSingleQuickText. ImportQuickTexts unpacks it into the plain tuple that
    /// ImportResult.QuickTexts holds.
    /// </summary>
    public record ImportQuickText(
        Snippet Snippet,
        bool Overwrite
        );

    /// <summary>
    /// Key under which ImportClassificationRules stores an account's list of (pattern, source,
    /// classification) tuples in its TransientData.
    /// </summary>
    public const string ClassificationRulesKey = "ClassificationRules";
    /// <summary>
    /// Names of general settings that consumers look up in ImportResult.Settings. UseAvatarLookup
    /// and ShowMonogramAvatars are among the keys that GetGeneralSettingsFromXml stores as bools.
    /// </summary>
    public const string UsePasswordProtectedStartupKey = "UsePasswordProtectedStartup";
    public const string StartupPasswordHashKey = "StartupPasswordHash";
    public const string UseAvatarLookupSettingsKey = "UseAvatarLookup";
    public const string ShowMonogramAvatarsSettingsKey = "ShowMonogramAvatars";
    /// <summary>
    /// Group names given to imported internet calendars. HolidaysGroupName is also the child
    /// element name matched in the internet-calendars section.
    /// </summary>
    public const string InternetCalendarsGroupName = "Internet Calendars";
    public const string HolidaysGroupName = "Holidays";
    /// <summary>
    /// GetBool compares this case-insensitively, but Import compares the allow-refuse attribute to
    /// it with an exact ==.
    /// </summary>
    public const string TRUE = "true";
    /// <summary>
    /// Appended to a setting key to flag it as locked: setting ABC with allow-edit="false" also
    /// yields ABC-AllowEdit = false.
    /// </summary>
    public const string ALLOW_EDIT_POSTFIX = "-AllowEdit";
    /// <summary>
    /// Backup settings share this prefix. GetGeneralSettingsFromXml uses it to pick typed parsing,
    /// and FilterOutInvalidSettings uses it to drop the whole group for desktop sources.
    /// </summary>
    public const string BACKUP_SETTING_PREFIX = "Backup_";
    public const string BACKUP_SETTING_KEY_ENABLED = BACKUP_SETTING_PREFIX + "PeriodicBackup";
    public const string BACKUP_SETTING_KEY_FREQUENCY = BACKUP_SETTING_PREFIX + "BackupFrequency";
    public const string BACKUP_SETTING_KEY_PRESERVED = BACKUP_SETTING_PREFIX + "PreserveLatestBackups";

    /// <summary>
    /// Settings read from imported XML that should NOT be applied to the local client.
    /// </summary>
    private static readonly HashSet<string> ImportIgnoredSettingKeys = new HashSet<string>
    {
        "LoggingDirectory"
    };

    /// <summary>
    /// Used only to log certificate parsing failures in GetCertificateCollection.
    /// </summary>
    private readonly ILogger<SettingsImporter> logger = new TraceBasedLogger<SettingsImporter>(TraceSwitches.Import);

    /// <summary>
    /// Turns shortcut text into an integer for category shortcuts and ImportShortcuts. Its
    /// invariant-culture result is unboxed as int. A converter exception drops only the affected
    /// shortcut.
    /// </summary>
    private TypeConverter keysConverter;
    /// <summary>
    /// Parses category color text into a Color. Any exception it throws makes GetColor fall back to
    /// a color derived from the category name.
    /// </summary>
    private readonly Func<string, Color> htmlToColor;

    /// <summary>
    /// Used when an IMAP, Exchange or Graph account element, or a subaccount handled by
    /// ImportLimitedSync, has no LimitedSyncEnabled value or a value other than true or false. IMAP
    /// subaccounts fall back to their parent's setting instead.
    /// </summary>
    public bool LimitedSyncDefault { get; set; }

    /// <summary>
    /// Optional logo validation used when importing avatar settings. Return
    /// <c>false</c> to drop avatars that fail validation (the account then falls
    /// back to "no avatar"); return <c>true</c> to keep the avatar.
    /// <c>null</c> trusts the imported bytes.
    /// </summary>
    public Func<byte[], bool> AvatarValidator { get; set; }

    /// <summary>
    /// Both dependencies are used without null checks. keysConverter is needed only when a category
    /// shortcut or a shortcuts section is present, and htmlToColor for every category.
    /// </summary>
    public SettingsImporter(TypeConverter keysConverter, Func<string, Color> htmlToColor)
    {
        this.keysConverter = keysConverter;
        this.htmlToColor = htmlToColor;
    }

    /// <summary>
    /// Upgrades the document to the current format, then validates it against the schema. It
    /// returns false on a transformation exception, on a document from a newer format version, or
    /// on validation errors. Exactly one of the out values explains a false result.
    /// </summary>
    public static bool TransformAndValidate(
        ref XmlDocument xmlDoc, out bool fromNewerVersion,
        out Exception? transformationError, out XmlValidationError[]? validationErrors)
    {
        try
        {
            // The document is replaced through ref. After this call succeeds, the caller holds the
            // transformed document, not the one it passed in.
            xmlDoc = Transformation.Transform(xmlDoc);
        }
        catch (Exception ex)
        {
            fromNewerVersion = false;
            transformationError = ex;
            validationErrors = null;

            return false;
        }

        transformationError = null;

        // The version check runs after transformation. A newer-format document is refused before
        // validation, and fromNewerVersion lets the caller report that case apart from schema
        // errors.
        if (Transformation.ParseInputFormatVersion(xmlDoc) > Transformation.CurrentFormatVersion)
        {
            fromNewerVersion = true;
            validationErrors = null;
            return false;
        }

        fromNewerVersion = false;

        // Only this path produces validationErrors. The earlier exits set it to null.
        return Validation.IsValid(xmlDoc, out validationErrors);
    }

    /// <summary>
    /// Entry point for a whole document. It handles an error root and a missing settings root,
    /// hands the settings element to the node overload, then adds AllowRefuse and the source
    /// platform taken from a top-level comment.
    /// </summary>
    public ImportResult Import(XmlDocument xmlDoc, Func<ImportEncryption, string> passwordResolver = null,
        DataSource dataSource = DataSource.Local)
    {
        // A document whose root element is error is returned as a result that holds only that
        // element's text in Error.
        string error = xmlDoc.SelectSingleNode("/error")?.InnerText;
        if (error != null)
        {
            return new ImportResult
            {
                Error = error
            };
        }

        // The indexer finds the root only when it is an element named settings.
        XmlElement settingsNode = xmlDoc["settings"];
        if (settingsNode == null)
        {
            // Without a settings root, nothing is imported and the result carries only
            // AllowRefuse.
            return new ImportResult()
            {
                AllowRefuse = GetBool(xmlDoc.SelectSingleNode("/settings")?.Attributes?["allow-refuse"]?.Value)
            };
        }

        var result = Import(settingsNode, passwordResolver, dataSource);
        // Only the exact text "true" counts here. Other spellings such as True give false, unlike
        // GetBool.
        result.AllowRefuse = xmlDoc.SelectSingleNode("/settings")?.Attributes?["allow-refuse"]?.Value == TRUE;

        // Parse source platform from &lt;app platform="..."&gt; comment (if present)
        string? appXml = xmlDoc.SelectNodes("comment()")
            ?.OfType<XmlComment>()
            .FirstOrDefault(c => c.Value?.StartsWith("<app ") == true)
            ?.Value;

        // The app comment holds an XML fragment. Loading it as a document of its own lets the
        // platform attribute be read and parsed case-insensitively into Platform.
        if (appXml is not null)
        {
            var detectDoc = new XmlDocument();
            // Malformed comment text throws from LoadXml and is ignored. That case, like an
            // unknown platform name, leaves Platform null.
            try
            {
                detectDoc.LoadXml(appXml);
                string? platformStr = detectDoc.DocumentElement?.Attributes?["platform"]?.Value;
                if (Enum.TryParse<Platform>(platformStr, ignoreCase: true, out var platform))
                {
                    result.Platform = platform;
                }
            }
            catch
            {
            }
        }

        return result;
    }

    /// <summary>
    /// Parses each known child section of a settings element into the result. It then asks for one
    /// password and decrypts account secrets and certificates with it. The sections are
    /// independent, so a missing section leaves its field untouched.
    /// </summary>
    public ImportResult Import(XmlNode settingsNode, Func<ImportEncryption, string> passwordResolver = null,
        DataSource dataSource = DataSource.Local)
    {
        var result = new ImportResult();

        // A missing crypted element or an unknown value falls to Excluded. Later, DecryptPasswords
        // then strips every imported account secret.
        result.Encryption = settingsNode.SelectSingleNode("crypted")?.InnerText switch
        {
            // don't change passwords, use what client already has
            "no" => ImportEncryption.Excluded,
            // passwords are in plaintext
            "plain" => ImportEncryption.Plaintext,
            // encrypted with the user's password
            "custom" => ImportEncryption.CustomPassword,
            // encrypted with the default password
            "yes" => ImportEncryption.DefaultPassword,
            // unknown value
            _ => ImportEncryption.Excluded
        };

        // import settings
        XmlNode generalSettingsNode = settingsNode.SelectSingleNode("general-settings");
        // Unfiltered at this stage: FilterOutInvalidSettings is not applied here, so
        // platform-specific keys stay in the result.
        if (generalSettingsNode != null)
        {
            var xmlItems = GetGeneralSettingsFromXml(generalSettingsNode);
            result.Settings = xmlItems;
        }

        XmlNode quicktextsNode = settingsNode.SelectSingleNode("quicktexts");
        // The method also returns the url attribute, so the list and its URL are assigned
        // together.
        if (quicktextsNode != null)
        {
            (result.QuickTexts, result.QuickTextsUrl) = ImportQuickTexts(quicktextsNode, dataSource);
        }

        XmlNode restrictionsNode = settingsNode.SelectSingleNode("restrictions");
        if (restrictionsNode != null)
        {
            string innerXml = restrictionsNode.InnerXml;
            // Whitespace-only content leaves Restrictions null rather than storing an empty
            // fragment.
            if (!string.IsNullOrWhiteSpace(innerXml))
            {
                result.Restrictions = innerXml;
            }
        }

        var categoryNodes = settingsNode.SelectNodes("categories/category");
        // Categories are always read in full. Elements with missing parts get defaults (empty
        // name, priority 0, no shortcut) instead of being skipped.
        if (categoryNodes != null)
        {
            var categories = result.Categories = new List<ImportCategory>();
            foreach (XmlNode categoryNode in categoryNodes)
            {
                string name = categoryNode.SelectSingleNode("name")?.InnerText ?? string.Empty;
                string htmlColor = categoryNode.SelectSingleNode("color")?.InnerText ?? string.Empty;

                // Invariant-culture parse. Missing or non-numeric text gives priority 0.
                int priority = int.TryParse(categoryNode.SelectSingleNode("priority")?.InnerText, CultureInfo.InvariantCulture, out int prio)
                    ? prio
                    : 0;

                int shortcut = 0;
                string shortcutText = categoryNode.SelectSingleNode("shortcut")?.InnerText;
                if (!string.IsNullOrWhiteSpace(shortcutText))
                {
                    // On Windows, shortcuts that use Cmd+ or Meta+ modifiers are dropped, so such
                    // a category imports without a shortcut.
                    if (OperatingSystem.IsWindows() && (shortcutText.Contains("Cmd+", StringComparison.OrdinalIgnoreCase) || shortcutText.Contains("Meta+", StringComparison.OrdinalIgnoreCase)))
                    {
                        shortcutText = null;
                    }

                    if (shortcutText is not null)
                    {
                        // Conversion exceptions are swallowed, so a bad shortcut leaves shortcut
                        // at 0 and the category still imports.
                        try
                        {
                            // The converter's boxed result is unboxed as int, and a null result
                            // becomes 0.
                            shortcut = (int)(keysConverter.ConvertFromInvariantString(shortcutText) ?? 0);
                            // Only the low 16 bits are tested. A value such as 0x00020000, with
                            // nothing in them, is stored as 0, meaning no shortcut.
                            if ((shortcut & 0x0000FFFF) == 0)
                            {
                                shortcut = 0;
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                bool isLocalizable = GetBool(categoryNode.SelectSingleNode("isLocalizable")?.InnerText);
                bool isUsedFirstTime = GetBool(categoryNode.SelectSingleNode("isUsedFirstTime")?.InnerText);

                // Missing or unrecognised parentTypes gives ItemType.None.
                ItemType parentTypes = GetItemType(categoryNode.SelectSingleNode("parentTypes")?.InnerText);
                // An empty or unparsable color does not fail the category. It gets a color derived
                // from its name.
                int color = GetColor(htmlColor, name, htmlToColor);

                ImportCategory category = new ImportCategory(name, color, priority, shortcut, isLocalizable, isUsedFirstTime, parentTypes);
                categories.Add(category);
            }
        }

        // import accounts
        var accountsNode = settingsNode.SelectSingleNode("accounts");
        // Accounts are collected in document order. ImportSingleAccount returns null for an
        // account element with neither an Account child nor a Protocol child, and those entries
        // are skipped.
        if (accountsNode != null)
        {
            result.Accounts = new List<IAccountConfiguration>();
            // accountsNode is passed so the namespace manager shares the document's name table.
            foreach (XmlNode accountNode in accountsNode.SelectNodes("account"))
            {
                IAccountConfiguration account = ImportSingleAccount(accountNode, accountsNode);
                if (account != null)
                {
                    result.Accounts.Add(account);
                }
            }
        }

        // import rules
        var rulesNode = settingsNode.SelectSingleNode("rules");
        if (rulesNode != null)
        {
            result.Rules = new List<ImportRule>();
            foreach (XmlNode ruleNode in rulesNode.SelectNodes("rule"))
            {
                XmlNode accountNode = ruleNode.SelectSingleNode("account");
                // A missing name becomes empty. Scope defaults to SpecifiedAccount and Type to
                // None for missing or unknown text. Both switches lower-case the text first, so
                // AllAccounts matches allaccounts.
                var importRule = new ImportRule
                {
                    Name = ruleNode.SelectSingleNode("name")?.InnerText ?? string.Empty,
                    Active = GetBool(ruleNode.SelectSingleNode("active")?.InnerText),
                    Invocation = ParseInvocation(ruleNode.SelectSingleNode("invocation")?.InnerText),
                    Account = accountNode?.InnerText,
                    AccountUID = accountNode?.Attributes?["uid"]?.Value,
                    Scope = ruleNode.SelectSingleNode("scope")?.InnerText.ToLower() switch
                    {
                        "specifiedaccount" => RuleScope.SpecifiedAccount,
                        "allaccounts" => RuleScope.AllAccounts,
                        _ => RuleScope.SpecifiedAccount
                    },
                    Type = ruleNode.SelectSingleNode("type")?.InnerText.ToLower() switch
                    {
                        "composed" => RuleType.Composed,
                        "blacklist" => RuleType.Blacklist,
                        "whitelist" => RuleType.Whitelist,
                        _ => RuleType.None
                    },
                    Sieve = ruleNode.SelectSingleNode("sieve")?.InnerText,
                    Xml = ruleNode.SelectSingleNode("composeXml")?.InnerText
                };

                result.Rules.Add(importRule);
            }
        }

        // import internet calendars
        var calendarsNode = settingsNode.SelectSingleNode("internet-calendars");
        if (calendarsNode != null)
        {
            result.InternetCalendars = new List<ImportInternetCalendar>();
            // Iterates every child node, not only elements. A node named neither InternetCalendar
            // nor Holidays falls through both branches and is ignored.
            foreach (XmlNode calNode in calendarsNode)
            {
                string uid = calNode.Attributes?["uid"]?.Value;
                // A calendar without a uid gets a new version 7 GUID, so importing the same export
                // twice gives that calendar two identities.
                if (string.IsNullOrWhiteSpace(uid))
                {
                    uid = Guid.CreateVersion7().ToString();
                }

                string urlStr = calNode.SelectSingleNode("Address")?.InnerText;
                // Entries without an absolute URI address, such as empty text or a relative path,
                // are dropped for both calendar kinds.
                if (!Uri.TryCreate(urlStr, UriKind.Absolute, out var _))
                {
                    continue;
                }

                if (calNode.Name.Equals("InternetCalendar", StringComparison.OrdinalIgnoreCase))
                {
                    // The display name falls back to the URL when the Name element is missing or
                    // blank. Name is set to the UID, not the display text.
                    var calendar = new ImportInternetCalendar
                    {
                        Uid = uid,
                        Name = uid,
                        GroupName = InternetCalendarsGroupName,
                        LocalizedName = string.IsNullOrWhiteSpace(calNode.SelectSingleNode("Name")?.InnerText)
                            ? urlStr
                            : calNode.SelectSingleNode("Name")?.InnerText,
                        Url = urlStr
                    };

                    result.InternetCalendars.Add(calendar);
                }
                else if (calNode.Name.Equals(HolidaysGroupName, StringComparison.OrdinalIgnoreCase))
                {
                    string name = calNode.SelectSingleNode("Name")?.InnerText;
                    // A holiday calendar is identified by its Name, so one without a name is
                    // skipped.
                    if (string.IsNullOrWhiteSpace(name))
                    {
                        continue;
                    }

                    var calendar = new ImportInternetCalendar
                    {
                        Uid = uid,
                        Name = name,
                        GroupName = HolidaysGroupName,
                        LocalizedName = null,
                        Url = urlStr
                    };

                    result.InternetCalendars.Add(calendar);
                }
            }
        }

        // import signatures
        XmlNode signaturesNode = settingsNode.SelectSingleNode("signatures");
        // Signatures without the name, allow-edit or overwrite attribute are filtered out inside
        // ImportSignatures.
        if (signaturesNode != null)
        {
            (result.Signatures, result.SignaturesUrl) = ImportSignatures(signaturesNode, dataSource);
        }

        // import templates
        XmlNode templatesNode = settingsNode.SelectSingleNode("templates");
        // Unlike signatures and quick texts, templates are not filtered on required attributes
        // here. ImportSingleTemplate decides per element.
        if (templatesNode != null)
        {
            (result.Templates, result.TemplatesUrl) = ImportTemplates(templatesNode, dataSource);
        }

        // import  certificates
        XmlNode certificatesNode = settingsNode.SelectSingleNode("certificates");
        if (certificatesNode != null)
        {
            // Holds raw bytes only. Parsing waits until the password is known at the end of this
            // method.
            result.Certificates = ImportCertificates(certificatesNode);
        }

        // import search folders
        XmlNode searchFoldersNode = settingsNode.SelectSingleNode("search-folders");
        if (searchFoldersNode != null)
        {
            // Search folders are only collected here. Matching their accounts and folders to local
            // ones is left to consumers of ImportResult.
            result.SearchFolders = ImportSearchFolders(searchFoldersNode);
        }

        XmlNode quickActionsNode = settingsNode.SelectSingleNode("quickActions");
        if (quickActionsNode != null)
        {
            result.QuickActions = ImportQuickActions(quickActionsNode);
        }
        
        XmlNode shortcutsNode = settingsNode.SelectSingleNode("shortcuts"); 
        if (shortcutsNode != null)
        {
            result.Shortcuts = ImportShortcuts(shortcutsNode);
        }

        // string.Empty is the password when nothing needs decrypting, so the resolver is not
        // called for documents without accounts or certificates. The resolver receives the
        // encryption mode so it can decide whether to prompt.
        string password = string.Empty;
        if (result.Accounts is { Count: > 0 } || (result.Certificates != null && result.Certificates.Count > 0))
        {
            // A null resolver yields a null password. DecryptPasswords and
            // GetCertificateCollection both replace null with an empty string.
            password = passwordResolver != null ? passwordResolver(result.Encryption) : null;
        }

        if (result.Accounts != null)
        {
            // Runs after every section has been read, so credentials and tokens are decrypted in
            // one pass. DecryptPasswords recurses into subaccounts.
            foreach (IAccountConfiguration account in result.Accounts)
            {
                DecryptPasswords(account, result.Encryption, password);
            }
        }

        if (result.Certificates != null)
        {
            // Each certificate is parsed with the same password. A failure leaves an empty
            // certificate list for that entry instead of dropping it, so DecryptedCertificates
            // lines up index for index with Certificates.
            result.DecryptedCertificates = result.Certificates.Select(cert =>
            {
                var certificateCollection = GetCertificateCollection(cert, result.Encryption, password);
                return new DecryptedImportCertificate(cert, certificateCollection);
            }).ToList();
        }


        return result;

        // Converts category color text to a 24-bit RGB integer, using the injected parser.
        int GetColor(string color, string name, Func<string, Color> htmlToColor)
        {
            try
            {
                Color htmlColor = htmlToColor(color);
                // Masks off the alpha byte: an ARGB value of 0xFF336699 becomes 0x336699.
                return htmlColor.ToArgb() & 0xffffff;
            }
            catch
            {
                // Any parser exception, including one for empty text, gives a color computed from
                // the category name, so the same name maps to the same fallback color.
                return CategoryManager.GetPseudoRandomColor(name);
            }
        }
    }

    /// <summary>
    /// Overload for callers without an accounts element. The namespace manager then gets a fresh
    /// name table.
    /// </summary>
    public IAccountConfiguration ImportSingleAccount(XmlNode accountNode)
    {
        return ImportSingleAccount(accountNode, null);
    }

    /// <summary>
    /// Builds one account from an account element. It sets up a namespace manager for the accounts
    /// and protocol prefixes and delegates to CreateAccount.
    /// </summary>
    public IAccountConfiguration ImportSingleAccount(XmlNode accountNode, XmlNode accountsNode)
    {
        // A missing or empty AccountName falls back to the current OS user name, so every account
        // has a name.
        string accountName = accountNode.SelectSingleNode("AccountName")?.InnerText ?? string.Empty;
        if (string.IsNullOrEmpty(accountName))
        {
            accountName = Environment.UserName;
        }

        // Reuses the document's name table when available, so element names are matched against
        // strings already atomized by that document.
        var xmlNameTable = accountsNode?.OwnerDocument?.NameTable;
        if (xmlNameTable == null)
        {
            xmlNameTable = new NameTable();
        }

        // The accounts: and protocol: prefixes registered here are the ones used by every XPath
        // query in CreateAccount and both CreateAccounts overloads.
        XmlNamespaceManager namespaceManager = new XmlNamespaceManager(xmlNameTable);
        namespaceManager.AddNamespace("accounts", "http://licensing.zaltavik.com/XSD/accounts");
        namespaceManager.AddNamespace("protocol", "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a");

        return CreateAccount(accountNode, namespaceManager, accountName);
    }

    /// <summary>
    /// Downloads an exported settings blob by session id, decrypts it with AES using the given
    /// base64 key and IV, inflates it and loads the result as XML. HTTP, base64, decryption and XML
    /// errors are thrown to the caller rather than returned.
    /// </summary>
    public async Task<XmlDocument> ImportFromDravaNorAsync(
        HttpClient httpClient,
        string exportApiUrl,
        string id,
        string key,
        string iv,
        CancellationToken cancellationToken)
    {
        // Fetch encrypted, compressed settings blob.
        string url = exportApiUrl + "?sessionId=" + id;
        // Asks for raw bytes. The body is neither text nor XML until it has been decrypted and
        // inflated.
        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/octet-stream"));
        // ResponseHeadersRead returns once headers arrive, so the body streams through decryption
        // instead of being buffered whole first.
        using var response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
        // Throws for any non-success status before the body is read.
        response.EnsureSuccessStatusCode();

        // Decrypt and decompress directly into an XML document.
        using var blobStream = await response.Content.ReadAsStreamAsync(cancellationToken);
        using var sms = new ScatteredMemoryStream();

        // Convert.FromBase64String throws FormatException for malformed key or IV text.
        byte[] keyBytes = Convert.FromBase64String(key);
        byte[] ivBytes = Convert.FromBase64String(iv);

        // Aes.Create defaults to CBC mode with PKCS7 padding. The key length (16, 24 or 32 bytes)
        // selects AES-128, 192 or 256.
        using var aes = Aes.Create();
        // Decryption comes before inflation because the blob was compressed and then encrypted.
        // Bytes flow from the response through CryptoStream and then DeflateStream (raw deflate,
        // no zlib header) into sms.
        using (var encryptor = aes.CreateDecryptor(keyBytes, ivBytes))
        using (var encryptionStream = new CryptoStream(blobStream, encryptor, CryptoStreamMode.Read, leaveOpen: true))
        using (var deflateStream = new DeflateStream(encryptionStream, CompressionMode.Decompress, leaveOpen: true))
        {
            // Copies in 64 KB chunks. A wrong key or IV usually surfaces here as a
            // CryptographicException or as invalid deflate data.
            await deflateStream.CopyToAsync(sms, bufferSize: 65536, cancellationToken: cancellationToken);
            await deflateStream.FlushAsync(cancellationToken);
        }

        // Rewinds the buffer so XmlDocument.Load reads from the first byte written.
        sms.Position = 0;

        var xmlSettings = new XmlDocument();
        xmlSettings.Load(sms);
        return xmlSettings;
    }


    /// <summary>
    /// Filters override to restrict ignored settings for different platform settings
    /// </summary>
    public virtual Dictionary<string, object> FilterOutInvalidSettings(Dictionary<string, object> settings,
        Platform? sourcePlatform = null,
        SettingsFilterMode filterMode = SettingsFilterMode.SourceAware)
    {
        // Works on a copy, so the caller's dictionary and ImportResult.Settings stay intact.
        Dictionary<string, object> filteredSettings = new(settings);

        if (filterMode == SettingsFilterMode.StrictCrossPlatform)
        {
            // Strict mode keeps only the keys that GeneralSettings.IsDravaNorSettingKey accepts,
            // and skips every other rule below.
            filteredSettings.Keys
                .Where(key => !GeneralSettings.IsDravaNorSettingKey(key))
                .ToList()
                .ForEach(x => filteredSettings.Remove(x));

            return filteredSettings;
        }

        // A null source counts as desktop. Example: Backup_PeriodicBackup is removed for a
        // Windows, Mac or unknown source but kept for any other platform.
        bool applyDesktopFilters = sourcePlatform is Platform.Windows or Platform.Mac || sourcePlatform is null;

        // Prefix matches use string.StartsWith with its default comparison. These groups are
        // removed only when applyDesktopFilters is true.
        string[] ignoredPrefixes =
        [
            BACKUP_SETTING_PREFIX,
            "notification_",
            "Notifications_",
        ];

        // These keys are removed for every source platform, before and apart from the prefix rule.
        HashSet<string> ignoredKeys =
        [
            "Culture",
            "FirstExecution",
            "EmailViewZoomFactor",
            "EmailEditorZoomFactor",
            "DefaultMessageFontInvariant",
            "DefaultMessageFont",
            "DefaultSendMessageFontInvariant",
            "DefaultSendMessageFont",
            "CheckForNewMessages",
            "CheckForNewMessagesInBackground",
            "CheckForNewMessagesFrequency",
            "UserFontScaleFactor",
            "LogAccountManager",
            "LogSecurity",
            "LogAuth",
            "LogFilters",
            "LogWidget",
            "LogPushNotifications",
            "LogImport",
            "LogXMPP",
            "LogUpdates",
            "LogReminders",
            "LogIndexer",
            "LogTranslations",
            "LogLicensing",
            "LogAutomaticArchiving",
            "LogOperations",
            "LogExtendedApplicationInfo",
            "LogMcp",
            "LogAIAssistant",
            "LogAIFeatures",
        ];

        // ToList collects the keys to remove before any removal, because removing from a
        // dictionary while enumerating its Keys would throw.
        filteredSettings.Keys
            .Where(key => ignoredKeys.Contains(key) || (applyDesktopFilters && ignoredPrefixes.Any(x => key.StartsWith(x))))
            .ToList()
            .ForEach(x => filteredSettings.Remove(x));

        return filteredSettings;
    }

    /// <summary>
    /// Reads the raw settings and filters them in one step. platform and filterMode are passed
    /// through unchanged to the virtual filter, so subclass overrides apply here too.
    /// </summary>
    public Dictionary<string, object> GetGeneralSettingsFromXmlForCurrentPlatform(
        XmlNode serverSettingsNode,
        Platform? platform = null,
        SettingsFilterMode filterMode = SettingsFilterMode.SourceAware)
    {
        var xmlItems = GetGeneralSettingsFromXml(serverSettingsNode);
        return FilterOutInvalidSettings(xmlItems, platform, filterMode);
    }

    /// <summary>
    /// Turns each direct child element of a general-settings node into one dictionary entry, keyed
    /// by element name. It keeps only names that GeneralSettings accepts and skips
    /// ImportIgnoredSettingKeys. A later duplicate element overwrites an earlier one.
    /// </summary>
    public static Dictionary<string, object> GetGeneralSettingsFromXml(XmlNode serverSettingsNode)
    {
        var xmlItems = new Dictionary<string, object>();

        // Unknown element names are dropped silently rather than stored as strings.
        var validKeys = GeneralSettings.GetValidSettingKeys();
        foreach (XmlNode node in serverSettingsNode.ChildNodes)
        {
            if (!validKeys.Contains(node.Name) || ImportIgnoredSettingKeys.Contains(node.Name)) continue;

            string category = node.Name;
            string value = node.InnerText;
            // allow-edit defaults to true, so only an explicit false locks the setting.
            bool allowEdit = GetBool(node.Attributes, "allow-edit", true);
            // These four keys are stored as bool. Text other than true or false becomes false.
            if (category == "ShowLocalFolders" ||
                category == UseAvatarLookupSettingsKey ||
                category == ShowMonogramAvatarsSettingsKey ||
                category == "UseSystemNotificationCenter")
            {
                xmlItems[category] = GetBool(value);
            }
            else if (category.StartsWith(BACKUP_SETTING_PREFIX))
            {
                // Only the three known backup keys are stored, typed as bool or int. Any other
                // Backup_ key, or an integer that fails the invariant-culture parse, stores no
                // value.
                switch (category)
                {
                    case BACKUP_SETTING_KEY_ENABLED:
                    {
                        xmlItems[category] = GetBool(value);
                        break;
                    }
                    case BACKUP_SETTING_KEY_FREQUENCY:
                    {
                        if (!int.TryParse(value, CultureInfo.InvariantCulture, out int val))
                        {
                            break;
                        }

                        xmlItems[category] = val;
                        break;
                    }
                    case BACKUP_SETTING_KEY_PRESERVED:
                    {
                        if (!int.TryParse(value, CultureInfo.InvariantCulture, out int choice))
                        {
                            break;
                        }

                        xmlItems[category] = choice;
                        break;
                    }
                }
            }
            else
            {
                // All remaining keys are kept as their raw inner text.
                xmlItems[category] = value;
            }

            // This runs even when no value was stored above. An unparsable Backup_BackupFrequency
            // with allow-edit="false" still adds its -AllowEdit entry.
            if (!allowEdit)
            {
                xmlItems[category + ALLOW_EDIT_POSTFIX] = false;
            }
        }

        return xmlItems;
    }

    /// <summary>
    /// Handles two layouts. An Account child produces a mail account with bound protocol accounts.
    /// A lone Protocol child produces a single configuration passed through the virtual
    /// CreateAccount hook. An element with neither yields null.
    /// </summary>
    private IAccountConfiguration CreateAccount(XmlNode accountnode, XmlNamespaceManager namespaceManager,
        string accountName)
    {
        XmlNode mailAccountNode = accountnode.SelectSingleNode("Account");
        if (mailAccountNode != null)
        {
            // The UID is normalized, so a non-GUID uid such as a config placeholder always maps to
            // the same GUID, and a missing uid gets a new one.
            string configurationUID = GetConfigurationUid(mailAccountNode);
            string personName = mailAccountNode.SelectSingleNode("PersonName")?.InnerText ?? string.Empty;
            string providerName = mailAccountNode.SelectSingleNode("ProviderName")?.InnerText ?? string.Empty;
            string username = mailAccountNode.SelectSingleNode("LoginName")?.InnerText ?? string.Empty;
            string advancedParameters = mailAccountNode.SelectSingleNode("AdvancedParameters")?.InnerText ?? string.Empty;
            // These flags default to true when missing or unreadable. SaveSentMessageToSentFolder
            // also gates SaveSentReplyToOriginalFolder below.
            bool saveToSent = GetBool(mailAccountNode.SelectSingleNode("SaveSentMessageToSentFolder")?.InnerText, true);
            bool saveReplyToOriginalFolder = GetBool(mailAccountNode.SelectSingleNode("SaveSentReplyToOriginalFolder")?.InnerText, true);
            Secret<char> password = Sensitive.From(mailAccountNode.SelectSingleNode("Password", namespaceManager)?.InnerText);
            bool includeInGlobalOperations = GetBool(mailAccountNode.SelectSingleNode("IncludeInGlobalOperations")?.InnerText, true);
            bool includeInFilteredGlobalFolders = GetBool(mailAccountNode.SelectSingleNode("IncludeInFilteredGlobalFolders")?.InnerText, true);
            bool useAliasesFromSubaccounts = GetBool(mailAccountNode.SelectSingleNode("UseAliasesFromSubaccounts")?.InnerText, true);
            bool useSeparateFolderTree = GetBool(mailAccountNode.SelectSingleNode("UseSeparateFolderTree")?.InnerText, true);
            // Only the exact text SSO, case-insensitive, selects SSO. Anything else, including no
            // element, means stored credentials.
            var authentification = mailAccountNode.SelectSingleNode("Authentication")?.InnerText
                .Equals("SSO", StringComparison.OrdinalIgnoreCase) == true
                ? AuthenticationSource.SSO
                : AuthenticationSource.Stored;
            // The plain token element wins. The crypted element is read only when the plain one is
            // missing or empty.
            Secret<char> refreshToken = Sensitive.From(mailAccountNode.SelectSingleNode("OAuthRefreshToken")?.InnerText);
            if (Sensitive.IsClear(refreshToken))
            {
                refreshToken = Sensitive.From(mailAccountNode.SelectSingleNode("CryptedOAuthRefreshToken")?.InnerText);
            }

            string emailAddress = null;

            var aliases = new List<MailAddress>();
            var autoBcc = new List<MailAddress>();

            // Entries that are empty or fail MailAddress.TryCreateFromDisplay are skipped.
            foreach (XmlNode node in mailAccountNode.SelectNodes("Addresses/Address"))
            {
                var address = node.InnerText;
                if (!string.IsNullOrEmpty(address) && MailAddress.TryCreateFromDisplay(address, out MailAddress mailAddress))
                {
                    // The first valid address becomes the primary address, kept as its raw text.
                    // Every later valid address becomes an alias.
                    if (string.IsNullOrEmpty(emailAddress))
                    {
                        emailAddress = address;
                        continue;
                    }

                    aliases.Add(mailAddress);
                }
            }

            // signing & encryption presets
            var signingEncryptionPresets = new Dictionary<string, SigningEncryptionPreset>();

            foreach (XmlNode preset in mailAccountNode.SelectNodes(
                         "SigningEncryptionPresets/SigningEncryptionPreset"))
            {
                string email = preset.SelectSingleNode("Email")?.InnerText;
                // Presets are keyed by email. One without an email is skipped, and a later preset
                // for the same email replaces the earlier one.
                if (email == null || string.IsNullOrWhiteSpace(email))
                    continue;

                bool encryptMessages = GetBool(preset.SelectSingleNode("EncryptMessages")?.InnerText);
                bool signMessages = GetBool(preset.SelectSingleNode("SignMessages")?.InnerText);
                bool includeCertificates = GetBool(preset.SelectSingleNode("IncludeCertificates")?.InnerText);

                // Only the three booleans come from the export. The trailing nulls leave the
                // preset's remaining parts unset.
                signingEncryptionPresets[email] = new SigningEncryptionPreset(
                    signMessages,
                    encryptMessages,
                    includeCertificates,
                    null,
                    null,
                    null
                );
            }

            // signing positions
            var signaturePresets = new Dictionary<string, SignaturePreset>();

            foreach (XmlNode position in mailAccountNode.SelectNodes("SignaturePositions/Position"))
            {
                string email = position.Attributes?["Email"]?.Value;
                if (email == null || string.IsNullOrWhiteSpace(email))
                    continue;

                // Accepts the long or short form, e.g. after and afterquotedtext. Unknown or empty
                // text defaults to BeforeQuotedText.
                var position_type = position.InnerText?.ToLowerInvariant() switch
                {
                    "beforequotedtext" or "before" => SignaturePosition.BeforeQuotedText,
                    "afterquotedtext" or "after" => SignaturePosition.AfterQuotedText,
                    _ => SignaturePosition.BeforeQuotedText
                };

                // The three GUIDs are empty because only the signature position is imported per
                // address.
                signaturePresets[email] = new SignaturePreset(Guid.Empty, Guid.Empty, Guid.Empty, position_type);
            }

            // Each non-empty AutoBCC address is added in document order.
            foreach (XmlNode node in mailAccountNode.SelectNodes("AutoBCC/Address"))
            {
                var address = node.InnerText;
                if (!string.IsNullOrEmpty(address))
                {
                    MailAddress mailAddress = MailAddress.Create(address);
                    autoBcc.Add(mailAddress);
                }
            }

            // A missing display name falls back to the OS user name, as AccountName does.
            if (string.IsNullOrEmpty(personName))
            {
                personName = Environment.UserName;
            }

            var accounts = new List<IAccountConfiguration>();
            // The constructor receives Stored authentication. The value read from the export is
            // assigned to Authentication further down.
            var loneAccount = new MailAccountConfiguration(accountName, personName, emailAddress,
                AuthenticationSource.Stored,
                new CredentialsConfiguration(SecretType.Password, username, password, !Sensitive.IsClear(password)), enabled: true,
                includeInGlobalOperations, 0)
            {
                ConfigurationUID = configurationUID,
                ProviderName = providerName
            };

            if (!string.IsNullOrWhiteSpace(advancedParameters))
            {
                loneAccount.AdvancedParameters = advancedParameters;
            }
            loneAccount.SaveToSent = saveToSent;
            // Replies go to the original folder only when sent mail is saved at all. Example:
            // saveToSent = false and saveReplyToOriginalFolder = true give false.
            loneAccount.SaveSentReplyToOriginalFolder = saveReplyToOriginalFolder && saveToSent;

            // mailAccount and loneAccount are the same object. Both names are used below.
            var mailAccount = loneAccount;
            // imap & pop3 specific settings
            var avatarResult = ImportAvatar(mailAccountNode);
            loneAccount.AvatarType = avatarResult.AvatarType;
            loneAccount.Avatar = avatarResult.Avatar;
            // The refresh token is attached only for providers that OAuthHelperBase can handle and
            // whose refresh tokens are not single-use.
            if (OAuthHelperBase.CanCreate(providerName) && !OAuthHelperBase.IsSingleUseRefreshToken(providerName))
            {
                loneAccount.Credentials = loneAccount.Credentials.SetOAuthRefreshToken(refreshToken);
            }

            mailAccount.Aliases = aliases.ToArray();
            mailAccount.AutoBcc = autoBcc.ToArray();
            mailAccount.UseAliasesFromSubaccounts = useAliasesFromSubaccounts;
            mailAccount.Authentication = authentification;

            foreach (var preset in signingEncryptionPresets)
            {
                loneAccount.SigningEncryptionPresets.Add(preset.Key, preset.Value);
            }

            foreach (var item in signaturePresets)
            {
                string email = item.Key;
                var preset = item.Value;
                loneAccount.SignaturePresets[email] = preset;
            }

            var protocols = mailAccountNode.SelectNodes("protocol:Protocol", namespaceManager);

            bool importedPop3 = false;
            Pop3AccountConfiguration importedPop3Account = null;
            bool importedImap = false;
            // Protocol accounts inherit the mail account's IncludeInFilteredGlobalFolders as their
            // default. A protocol's own element overrides it.
            foreach (XmlNode protocol in protocols)
            {
                CreateAccounts(accounts, protocol, namespaceManager, accountName, includeInFilteredGlobalFolders);
            }

            // Records whether both POP3 and IMAP accounts were produced. importedPop3Account ends
            // up as the last POP3 account in the list.
            foreach (IAccountConfiguration account in accounts)
            {
                if (account is Pop3AccountConfiguration popAccount)
                {
                    importedPop3 = true;
                    importedPop3Account = popAccount;
                }
                else if (account is ImapAccountConfiguration)
                {
                    importedImap = true;
                }
            }

            // With both present, the POP3 account is removed and a separate folder tree is
            // disabled, so the same inbox is not imported twice.
            if (importedPop3 && importedImap)
            {
                // INBOX would be duplicated
                if (importedPop3Account != null)
                {
                    accounts.Remove(importedPop3Account);
                }

                useSeparateFolderTree = false;
            }

            foreach (IAccountConfiguration account in accounts)
            {
                // Only bindable configurations get the mail account's UID and are attached. Any
                // other configuration produced here is not attached to the result.
                if (account is IBindableAccountConfiguration bindableAccount)
                {
                    bindableAccount.BindingConfigurationUID = mailAccount.ConfigurationUID;
                    mailAccount.AccountConfigurations.Add(account);
                }
            }

            // The separate tree is enabled only when a POP3 account remains. Otherwise the
            // imported flag is ignored.
            if (importedPop3 && useSeparateFolderTree)
            {
                mailAccount.UseSeparateFolderTree = true;
            }

            // Runs last, after every bound account has been attached.
            AccountUtils.UnifyCredentialsModel(mailAccount);
            return mailAccount;
        }

        XmlNode loneProtocol = accountnode.SelectSingleNode("protocol:Protocol", namespaceManager);
        if (loneProtocol != null)
        {
            string uid = GetConfigurationUid(loneProtocol);
            var accounts = new List<IAccountConfiguration>();
            // Passing uid stops CreateAccounts from generating a second UID for the same protocol
            // element.
            CreateAccounts(accounts, loneProtocol, namespaceManager, accountName, uid: uid);
            var loneProtocolAccount = accounts.FirstOrDefault();
            if (loneProtocolAccount != null)
            {
                // For types that build several accounts, such as GDATA, only the first one
                // receives the protocol UID here.
                loneProtocolAccount.ConfigurationUID = uid;
            }
            // The hook receives null when the protocol type is not recognised. The base
            // implementation returns it unchanged.
            return CreateAccount(loneProtocolAccount);
        }

        return null;
    }

    /// <summary>
    /// Extension point for the lone-protocol layout. The base returns its argument as is, null
    /// included.
    /// </summary>
    protected virtual IAccountConfiguration CreateAccount(IAccountConfiguration loneProtocolAccount)
    {
        return loneProtocolAccount;
    }

    /// <summary>
    /// Used when an attachment has no contentType element. The base returns null, so the attachment
    /// type ends up as an empty string.
    /// </summary>
    protected virtual string MimeTypeFromFilename(string filename)
    {
        return null;
    }

    /// <summary>
    /// Reads the fields common to every protocol type, builds the accounts through the virtual
    /// overload, then sets IncludeInFilteredGlobalFolders on each new account that supports it.
    /// </summary>
    private void CreateAccounts(List<IAccountConfiguration> accounts, XmlNode protocol,
        XmlNamespaceManager namespaceManager, string name, bool defaultIncludeInFilteredGlobalFolders = true, string uid = null)
    {
        if (uid is null)
        {
            uid = GetConfigurationUid(protocol);
        }

        string type = protocol.SelectSingleNode("protocol:Type", namespaceManager)?.InnerText ?? string.Empty;
        string server = protocol.SelectSingleNode("protocol:Server", namespaceManager)?.InnerText ?? string.Empty;
        // A missing or non-numeric port stays null, so the per-type default applies later.
        int? port = int.TryParse(protocol.SelectSingleNode("protocol:Port", namespaceManager)?.InnerText,
            CultureInfo.InvariantCulture, out int val)
            ? val
            : default(int?);
        string tls = protocol.SelectSingleNode("protocol:Encryption", namespaceManager)?.InnerText ?? string.Empty;
        // DomainRequired counts only when the text is on, case-insensitive.
        bool domainrequired =
            "on".Equals(protocol.SelectSingleNode("protocol:DomainRequired", namespaceManager)?.InnerText, StringComparison.OrdinalIgnoreCase);
        string username = protocol.SelectSingleNode("protocol:LoginName", namespaceManager)?.InnerText ?? string.Empty;
        Secret<char> password = Sensitive.From(protocol.SelectSingleNode("accounts:Password", namespaceManager)?.InnerText);
        string ssl = protocol.SelectSingleNode("protocol:SSL", namespaceManager)?.InnerText ?? string.Empty;
        var enabled = GetBool(protocol.SelectSingleNode("accounts:Enabled", namespaceManager)?.InnerText, true);
        var includeInFilteredGlobalFolders = GetBool(
            protocol.SelectSingleNode("accounts:IncludeInFilteredGlobalFolders", namespaceManager)?.InnerText,
            defaultIncludeInFilteredGlobalFolders);
        // Only UseBindingAccount and Anonymous are recognised. Anything else keeps
        // UseAccountDefaults.
        var credentialsMode = CredentialsModelTypes.UseAccountDefaults;
        string credentialsModeInnerXml = protocol.SelectSingleNode("accounts:CredentialsMode", namespaceManager)?.InnerXml;

        if (credentialsModeInnerXml is not null)
        {
            if (credentialsModeInnerXml.Equals("UseBindingAccount", StringComparison.OrdinalIgnoreCase))
            {
                credentialsMode = CredentialsModelTypes.UseBindingAccount;
            }
            else if (credentialsModeInnerXml.Equals("Anonymous", StringComparison.OrdinalIgnoreCase))
            {
                credentialsMode = CredentialsModelTypes.Anonymous;
            }
        }

        // SSL, when given as on or off, overrides Encryption. See GetTlsType.
        TlsType tlsType = GetTlsType(tls, ssl);

        var avatarResult = ImportAvatar(protocol);
        var avatarType = avatarResult.AvatarType;
        var avatarData = avatarResult.Avatar;

        // The list may already hold accounts from earlier protocols, so the current count marks
        // where this call's output begins.
        int fromIndex = accounts.Count;
        CreateAccounts(accounts, protocol, namespaceManager, uid, name, type, server, port, domainrequired, username,
            password,
            enabled, credentialsMode, tlsType, avatarType, avatarData);
        var importedAccounts = accounts.Skip(fromIndex);
        // Only the accounts added by this call are updated, and only those that implement the
        // filtered-global-folders interface.
        foreach (var filteredGlobalFolders in importedAccounts.OfType<IAccountConfigurationWithFilteredGlobalFolders>())
        {
            filteredGlobalFolders.IncludeInFilteredGlobalFolders = includeInFilteredGlobalFolders;
        }
    }

    /// <summary>
    /// Dispatches on the protocol Type text, compared case-insensitively, and appends the resulting
    /// configurations to accounts. An unrecognised type appends nothing. Subclasses can override it
    /// to add types or change defaults.
    /// </summary>
    protected virtual void CreateAccounts(
        List<IAccountConfiguration> accounts,
        XmlNode protocol,
        XmlNamespaceManager namespaceManager,
        string uid,
        string name,
        string type,
        string server,
        int? port,
        bool domainrequired,
        string username,
        Secret<char> password,
        bool enabled,
        CredentialsModelTypes credentialsMode,
        TlsType tlsType,
        int? avatarType,
        byte[] avatar)
    {
        // SMTP defaults to port 587 when no port was given.
        if (type.Equals("SMTP", StringComparison.InvariantCultureIgnoreCase))
        {
            var account = new SmtpAccountConfiguration(name,
                new CredentialsConfiguration(SecretType.Password, username, password, !Sensitive.IsClear(password)), enabled, 0,
                server,
                port ?? 587,
                tlsType,
                credentialsMode)
            {
                ConfigurationUID = uid
            };
            accounts.Add(account);
        }
        else if (type.Equals("IMAP", StringComparison.InvariantCultureIgnoreCase))
        {
            // IMAP defaults to port 143 when no port was given.
            var account = new ImapAccountConfiguration(name,
                new CredentialsConfiguration(SecretType.Password, username, password, !Sensitive.IsClear(password)), enabled, 0, server,
                port ?? 143,
                tlsType,
                credentialsMode,
                new NotificationSettingCollection())
            {
                ConfigurationUID = uid,
                AvatarType = avatarType,
                Avatar = avatar,
                // required to correctly assign email and flags to draft message (composition)
                UseThreadId = true
            };

            var serverType = protocol.SelectSingleNode("accounts:ServerType", namespaceManager)?.InnerText;
            // The Gmail-only options are read only when ServerType says Gmail. Each hide flag is
            // set only by an explicit true.
            if (serverType != null && serverType.Equals("Gmail", StringComparison.OrdinalIgnoreCase))
            {
                account.ServerType = ImapServerType.Gmail;

                if (GetBool(protocol.SelectSingleNode("accounts:GmailSpecialTags/accounts:HideTagImportant", namespaceManager)?.InnerText))
                {
                    account.GmailSpecialTags.HideTagImportant = true;
                }

                if (GetBool(protocol.SelectSingleNode("accounts:GmailSpecialTags/accounts:HideTagImportantManualMode", namespaceManager)?.InnerText))
                {
                    account.GmailSpecialTags.HideTagImportantManualMode = true;
                }

                XmlNodeList? labelNodes = protocol.SelectNodes(
                    "accounts:GmailSpecialTags/accounts:ShowNotificationsForLabels/accounts:Label", namespaceManager);
                var labels = labelNodes?.OfType<XmlElement>().Select(e => e.InnerText).ToArray();
                if (labels != null && labels.Length > 0)
                {
                    // Duplicate label names are removed. An absent or empty list keeps the
                    // account's default.
                    account.ShowNotificationsForLabels = labels.Distinct().ToArray();
                }
            }

            ImportMailNotificationSettings(account, protocol, namespaceManager);

            // ShowLocalTagsOnly is read only when the server is marked as supporting tags.
            if (GetBool(protocol.SelectSingleNode("accounts:ServerSupportsTags", namespaceManager)?.InnerText, false))
            {
                account.ServerSupportsTags = true;

                if (GetBool(protocol.SelectSingleNode("accounts:ShowLocalTagsOnly", namespaceManager)?.InnerText, false))
                {
                    account.ShowLocalTagsOnly = true;
                }
            }

            // A window of 864000000000 ticks is one day. A missing, non-numeric, zero or negative
            // window gives 14 days.
            if (GetBool(protocol.SelectSingleNode("accounts:LimitedSyncEnabled", namespaceManager)?.InnerText, this.LimitedSyncDefault))
            {
                account.LimitedSyncEnabled = true;
                if (long.TryParse(protocol.SelectSingleNode("accounts:LimitedSyncWindow", namespaceManager)?.InnerText, CultureInfo.InvariantCulture, out long window) && window > 0)
                {
                    account.LimitedSyncWindow = TimeSpan.FromTicks(window);
                }
                else
                {
                    account.LimitedSyncWindow = TimeSpan.FromDays(14);
                }
            }

            if (GetBool(protocol.SelectSingleNode("accounts:SyncMessagesRaw", namespaceManager)?.InnerText, false))
            {
                account.SyncMessagesRaw = true;
            }

            if (GetBool(protocol.SelectSingleNode("accounts:DisableHybridMode", namespaceManager)?.InnerText, false))
            {
                account.DisableHybridMode = true;
            }

            // Explicit folder paths are read only when auto-detection is switched off. Missing
            // path elements leave null paths.
            if (!GetBool(protocol.SelectSingleNode("accounts:AutodetectFolderNames", namespaceManager)?.InnerText, true))
            {
                account.AutodetectFolderNames = false;
                account.AllPath = protocol.SelectSingleNode("accounts:AllPath", namespaceManager)?.InnerText;
                account.SentPath = protocol.SelectSingleNode("accounts:SentPath", namespaceManager)?.InnerText;
                account.DraftsPath = protocol.SelectSingleNode("accounts:DraftsPath", namespaceManager)?.InnerText;
                account.TrashPath = protocol.SelectSingleNode("accounts:TrashPath", namespaceManager)?.InnerText;
                account.SpamPath = protocol.SelectSingleNode("accounts:SpamPath", namespaceManager)?.InnerText;
                account.ArchivePath = protocol.SelectSingleNode("accounts:ArchivePath", namespaceManager)?.InnerText;
            }

            ImportClassificationRules(account, protocol, namespaceManager);

            // These two flags are set only when their element exists, so a missing element keeps
            // the account's default.
            var autodetectDelegatedAccountsNode =
                protocol.SelectSingleNode("accounts:AutodetectDelegatedAccounts", namespaceManager);
            if (autodetectDelegatedAccountsNode is not null)
            {
                account.AutodetectDelegatedAccounts = GetBool(autodetectDelegatedAccountsNode.InnerText, false);
            }

            var autodetectPublicFoldersNode = protocol.SelectSingleNode("accounts:AutodetectPublicFolders", namespaceManager);
            if (autodetectPublicFoldersNode is not null)
            {
                account.AutodetectPublicFolders = GetBool(autodetectPublicFoldersNode.InnerText, false);
            }

            // Each path list keeps only non-blank trimmed patterns. Wildcard is set only by an
            // explicit wildcard="true".
            var delegatedAccountPaths = protocol.SelectNodes(
                "accounts:DelegatedAccountPaths/accounts:Path", namespaceManager);

            if (delegatedAccountPaths is not null)
            {
                var paths = new List<ImapAccountConfiguration.PathMatch>();

                foreach (XmlNode pathNode in delegatedAccountPaths)
                {
                    string pattern = pathNode.InnerText?.Trim();
                    bool wildcard = GetBool(pathNode.Attributes?["wildcard"]?.Value, false);

                    if (!string.IsNullOrWhiteSpace(pattern))
                    {
                        paths.Add(new ImapAccountConfiguration.PathMatch(pattern, wildcard));
                    }
                }

                account.DelegatedAccountPaths = paths.ToArray();
            }

            var publicFolderPaths = protocol.SelectNodes(
                "accounts:PublicFolderPaths/accounts:Path", namespaceManager);

            if (publicFolderPaths is not null)
            {
                var patterns = new List<ImapAccountConfiguration.PathMatch>();

                foreach (XmlNode pathNode in publicFolderPaths)
                {
                    string pattern = pathNode.InnerText?.Trim();
                    bool wildcard = GetBool(pathNode.Attributes?["wildcard"]?.Value, false);

                    if (!string.IsNullOrWhiteSpace(pattern))
                    {
                        patterns.Add(new ImapAccountConfiguration.PathMatch(pattern, wildcard));
                    }
                }

                account.PublicFolderPaths = patterns.ToArray();
            }

            var ignoredPaths = protocol
                .SelectNodes("accounts:IgnoredPaths/accounts:Path", namespaceManager);

            if (ignoredPaths is not null)
            {
                var ignorePatterns = new List<ImapAccountConfiguration.PathMatch>();

                foreach (XmlNode pathNode in ignoredPaths)
                {
                    string pattern = pathNode.InnerText?.Trim();
                    bool wildcard = GetBool(pathNode.Attributes?["wildcard"]?.Value, false);

                    if (!string.IsNullOrWhiteSpace(pattern))
                    {
                        ignorePatterns.Add(new ImapAccountConfiguration.PathMatch(pattern, wildcard));
                    }
                }

                account.IgnoredPaths = ignorePatterns.ToArray();
            }

            // Subaccounts are built under the IMAP account and attached to its
            // AccountConfigurations, not added to the accounts list.
            var subaccounts = protocol.SelectNodes("accounts:Subaccounts/accounts:Subaccount", namespaceManager);
            if (subaccounts is { Count: > 0 })
            {
                foreach (XmlNode subaccountNode in subaccounts)
                {
                    string subaccountName = subaccountNode.SelectSingleNode("accounts:AccountName", namespaceManager)?.InnerText ?? string.Empty;
                    var includeInFilteredGlobalFolders = GetBool(
                        subaccountNode.SelectSingleNode("accounts:IncludeInFilteredGlobalFolders", namespaceManager)?.InnerText, true);

                    XmlNode namespaceNode = subaccountNode.SelectSingleNode("accounts:Namespace", namespaceManager);
                    if (namespaceNode is null)
                    {
                        continue;
                    }

                    // A namespace needs a non-blank prefix. Without one the subaccount is skipped.
                    string prefix = namespaceNode.Attributes?["prefix"]?.Value;
                    if (prefix is null || string.IsNullOrWhiteSpace(prefix))
                    {
                        continue;
                    }

                    // The delimiter must be exactly one character: "/" is accepted, while "//" or
                    // an empty string skips the subaccount.
                    string delimiter = namespaceNode.Attributes?["delimiter"]?.Value;
                    if (delimiter is null || delimiter.Length != 1)
                    {
                        continue;
                    }

                    var ns = new RenriVel.Imap.Base.Namespace(prefix, delimiter[0]);

                    string subaccountType = subaccountNode.SelectSingleNode("accounts:Type", namespaceManager)?.InnerText ?? string.Empty;

                    ImapSubaccountConfiguration account2;
                    // Only the four known subaccount type strings are accepted,
                    // case-insensitively. Any other type skips the entry.
                    if (subaccountType.Equals("IMAP-IW-Delegated-Account", StringComparison.OrdinalIgnoreCase))
                    {
                        account2 = new IceWarpDelegatedImapAccountConfiguration(subaccountName, account, ns);
                    }
                    else if (subaccountType.Equals("IMAP-IW-Public-Folder", StringComparison.OrdinalIgnoreCase))
                    {
                        account2 = new IceWarpPublicFolderImapAccountConfiguration(subaccountName, account, ns);
                    }
                    else if (subaccountType.Equals("IMAP-Delegated-Account", StringComparison.OrdinalIgnoreCase))
                    {
                        account2 = new DelegatedImapAccountConfiguration(subaccountName, account, ns);
                    }
                    else if (subaccountType.Equals("IMAP-Public-Folder", StringComparison.OrdinalIgnoreCase))
                    {
                        account2 = new PublicFolderImapAccountConfiguration(subaccountName, account, ns);
                    }
                    else
                    {
                        continue;
                    }

                    ImportMailNotificationSettings(account2, subaccountNode, namespaceManager);

                    account2.IncludeInFilteredGlobalFolders = includeInFilteredGlobalFolders;

                    if (GetBool(subaccountNode.SelectSingleNode("accounts:ShowLocalTagsOnly", namespaceManager)?.InnerText, false))
                    {
                        account2.ShowLocalTagsOnly = true;
                    }

                    // A subaccount without its own value inherits the parent's LimitedSyncEnabled,
                    // not LimitedSyncDefault.
                    if (GetBool(subaccountNode.SelectSingleNode("accounts:LimitedSyncEnabled", namespaceManager)?.InnerText, account.LimitedSyncEnabled))
                    {
                        account2.LimitedSyncEnabled = true;
                        if (long.TryParse(subaccountNode.SelectSingleNode("accounts:LimitedSyncWindow", namespaceManager)?.InnerText, CultureInfo.InvariantCulture, out long window) && window > 0)
                        {
                            account2.LimitedSyncWindow = TimeSpan.FromTicks(window);
                        }
                        else
                        {
                            account2.LimitedSyncWindow = TimeSpan.FromDays(14);
                        }
                    }

                    if (GetBool(subaccountNode.SelectSingleNode("accounts:SyncMessagesRaw", namespaceManager)?.InnerText, false))
                    {
                        account2.SyncMessagesRaw = true;
                    }

                    // Always assigned, so a missing element sets false rather than keeping a
                    // constructor default.
                    account2.DisableHybridMode = GetBool(subaccountNode.SelectSingleNode("accounts:DisableHybridMode", namespaceManager)?.InnerText, false);

                    if (!GetBool(subaccountNode.SelectSingleNode("accounts:AutodetectFolderNames", namespaceManager)?.InnerText, true))
                    {
                        account2.AutodetectFolderNames = false;
                        account2.AllPath = subaccountNode.SelectSingleNode("accounts:AllPath", namespaceManager)?.InnerText;
                        account2.SentPath = subaccountNode.SelectSingleNode("accounts:SentPath", namespaceManager)?.InnerText;
                        account2.DraftsPath = subaccountNode.SelectSingleNode("accounts:DraftsPath", namespaceManager)?.InnerText;
                        account2.TrashPath = subaccountNode.SelectSingleNode("accounts:TrashPath", namespaceManager)?.InnerText;
                        account2.SpamPath = subaccountNode.SelectSingleNode("accounts:SpamPath", namespaceManager)?.InnerText;
                        account2.ArchivePath = subaccountNode.SelectSingleNode("accounts:ArchivePath", namespaceManager)?.InnerText;
                    }

                    var avatarResult = ImportAvatar(subaccountNode);
                    account2.AvatarType = avatarResult.AvatarType;
                    account2.Avatar = avatarResult.Avatar;
                    account.AccountConfigurations.Add(account2);
                }
            }

            // The parent is appended after all its subaccounts are attached.
            accounts.Add(account);
        }
        else if (type.Equals("POP3", StringComparison.InvariantCultureIgnoreCase))
        {
            bool leaveMessagesOnServer = GetBool(protocol.SelectSingleNode("protocol:LeaveMessagesOnServer", namespaceManager)?.InnerText,
                true);
            bool removeWhenDeleted = GetBool(protocol.SelectSingleNode("protocol:RemoveWhenDeleted", namespaceManager)?.InnerText, true);
            // A missing or non-numeric DeleteMessageInDays becomes -1.
            int deleteMessageDays =
                int.TryParse(protocol.SelectSingleNode("protocol:DeleteMessageInDays", namespaceManager)?.InnerText, CultureInfo.InvariantCulture,
                out int val) ? val : -1;

            // Port defaults depend on TLS: with no port given, NoTls gives 110 and any other TLS
            // mode 995.
            var account = new Pop3AccountConfiguration(name, username, null, false,
                enabled, 0, server, (port != null) ? port.Value : tlsType == TlsType.NoTls ? 110 : 995, tlsType, credentialsMode,
                leaveMessagesOnServer, deleteMessageDays,
                removeWhenDeleted, new NotificationSettingCollection())
            {
                Credentials = new CredentialsConfiguration(SecretType.Password, username, password, !Sensitive.IsClear(password)),
                ConfigurationUID = uid
            };
            ImportMailNotificationSettings(account, protocol, namespaceManager);
            ImportClassificationRules(account, protocol, namespaceManager);
            accounts.Add(account);
        }
        else if (type.Equals("DeltaSync", StringComparison.InvariantCultureIgnoreCase))
        {
            //EAS
            var account = new AirSyncAccountConfiguration(name,
                new CredentialsConfiguration(SecretType.Password, username, password, !Sensitive.IsClear(password)), enabled, server)
            {
                AccountCredentialsModel = credentialsMode,
                ConfigurationUID = uid,
                AvatarType = avatarType,
                Avatar = avatar
            };
            // DeltaSync builds an AirSync account. No limited-sync, notification, classification
            // or subaccount data is read for it.
            accounts.Add(account);
        }
        else if (type.Equals("EXCH", StringComparison.InvariantCultureIgnoreCase))
        {
            //EWS
            var account = new ExchangeAccountConfiguration(name,
                new CredentialsConfiguration(SecretType.Password, username, password, !Sensitive.IsClear(password)), enabled, server, 0)
            {
                AccountCredentialsModel = credentialsMode,
                ConfigurationUID = uid
            };

            if (GetBool(protocol.SelectSingleNode("accounts:LimitedSyncEnabled", namespaceManager)?.InnerText, this.LimitedSyncDefault))
            {
                account.LimitedSyncEnabled = true;
                if (long.TryParse(protocol.SelectSingleNode("accounts:LimitedSyncWindow", namespaceManager)?.InnerText, CultureInfo.InvariantCulture, out long window) && window > 0)
                {
                    account.LimitedSyncWindow = TimeSpan.FromTicks(window);
                }
                else
                {
                    account.LimitedSyncWindow = TimeSpan.FromDays(14);
                }
            }

            ImportMailNotificationSettings(account, protocol, namespaceManager);
            ImportClassificationRules(account, protocol, namespaceManager);

            var subaccounts = protocol.SelectNodes("accounts:Subaccounts/accounts:Subaccount", namespaceManager);
            if (subaccounts is { Count: > 0 })
            {
                foreach (XmlNode subaccountNode in subaccounts)
                {
                    string subaccountName = subaccountNode.SelectSingleNode("accounts:AccountName", namespaceManager)?.InnerText ?? string.Empty;

                    var includeInFilteredGlobalFolders = GetBool(
                        subaccountNode.SelectSingleNode("accounts:IncludeInFilteredGlobalFolders", namespaceManager)?.InnerText, true);

                    string mailboxId = subaccountNode.SelectSingleNode("accounts:MailboxId", namespaceManager)?.InnerText;
                    // Exchange subaccounts carry no credentials of their own. They reuse the
                    // parent's server and bind to it through BindingConfigurationUID.
                    var account2 = new ExchangeAccountConfiguration(subaccountName, CredentialsConfiguration.None,
                        enabled: true, account.Server, 0)
                    {
                        MailboxId = mailboxId,
                        BindingConfigurationUID = account.ConfigurationUID,
                        AccountCredentialsModel = CredentialsModelTypes.UseBindingAccount,
                        IncludeInFilteredGlobalFolders = includeInFilteredGlobalFolders
                    };

                    ImportMailNotificationSettings(account2, subaccountNode, namespaceManager);
                    ImportLimitedSync(account2, subaccountNode, namespaceManager);

                    var avatarResult = ImportAvatar(subaccountNode);
                    account2.AvatarType = avatarResult.AvatarType;
                    account2.Avatar = avatarResult.Avatar;
                    account.AccountConfigurations.Add(account2);
                }
            }

            accounts.Add(account);
        }
        else if (type.Equals("EXCH-OAB", StringComparison.InvariantCultureIgnoreCase))
        {
            // The credentials passed to the constructor are replaced by the initializer's
            // CredentialsConfiguration that holds the imported password.
            var account = new OabAccountConfiguration(name, username, null, false, enabled, server, 0)
            {
                Credentials = new CredentialsConfiguration(SecretType.Password, username, password, !Sensitive.IsClear(password)),
                AccountCredentialsModel = credentialsMode,
                ConfigurationUID = uid,
                AvatarType = avatarType,
                Avatar = avatar
            };
            accounts.Add(account);
        }
        else if (type.Equals("GDATA", StringComparison.InvariantCultureIgnoreCase))
        {
            // GDATA expands into three accounts: calendar, contacts and settings. Calendar and
            // contacts default to the protocol's enabled flag, and settings defaults to true.
            var calendarNode = protocol.SelectSingleNode("accounts:CalendarEnabled", namespaceManager);
            bool calendarEnabled = GetBool(calendarNode?.InnerText, enabled);
            // The protocol's uid parameter is not used here. Each of the three accounts takes its
            // UID from its own enable element, or a new GUID when that element or its uid is
            // missing.
            string calendarUid = GetConfigurationUid(calendarNode);

            var contactsNode = protocol.SelectSingleNode("accounts:ContactsEnabled", namespaceManager);
            bool contactsEnabled = GetBool(contactsNode?.InnerText, enabled);
            string contactsUid = GetConfigurationUid(contactsNode);

            var settingsNode = protocol.SelectSingleNode("accounts:SettingsEnabled", namespaceManager);
            bool settingsEnabled = GetBool(settingsNode?.InnerText, true);
            string settingsUid = GetConfigurationUid(settingsNode);

            //Google Calendar
            var calendarAccount = new GdataCalendarAccountConfiguration(name, username,
                calendarEnabled, 0)
            {
                Credentials = new CredentialsConfiguration(SecretType.OAuthRefreshToken, username, Sensitive.None, false),
                ConfigurationUID = calendarUid,
                AvatarType = avatarType,
                Avatar = avatar,
                AccountCredentialsModel = credentialsMode
            };
            // The GDATA accounts start with an empty OAuth refresh token secret. No password from
            // the export is stored for them.
            accounts.Add(calendarAccount);

            //Google Contacts
            var contactsAccount = new GdataContactsAccountConfiguration(name,
                username, contactsEnabled, 0)
            {
                Credentials = new CredentialsConfiguration(SecretType.OAuthRefreshToken, username, Sensitive.None, false),
                ConfigurationUID = contactsUid,
                AvatarType = calendarAccount.AvatarType,
                Avatar = calendarAccount.Avatar,
                AccountCredentialsModel = credentialsMode
            };
            accounts.Add(contactsAccount);

            //Google Settings
            var settingsAccount =
                new GdataSettingsAccountConfiguration(name, username, settingsEnabled, 0)
                {
                    Credentials = new CredentialsConfiguration(SecretType.OAuthRefreshToken, username, Sensitive.None, false),
                    ConfigurationUID = settingsUid,
                    AccountCredentialsModel = credentialsMode
                };

            // Defaults to true. Only an explicit false leaves the flag off.
            if (GetBool(protocol.SelectSingleNode("accounts:ShowRandomColorForLabelsWithoutColor", namespaceManager)?.InnerText, true))
            {
                settingsAccount.ShowRandomColorForLabelsWithoutColor = true;
            }

            accounts.Add(settingsAccount);
        }
        else if (type.Equals("X-SMARTERMAIL-ONLINEMEETING", StringComparison.InvariantCultureIgnoreCase))
        {
            //SmarterMail online meeting
            var account = new SmarterMailAccountConfiguration();
            // These X- extension types get a new UID on every import and keep only server and user
            // name, with no secret.
            account.ConfigurationUID = Guid.CreateVersion7().ToString();
            account.ServerRoot = server;
            account.Credentials = new CredentialsConfiguration(SecretType.Password, username, Sensitive.None, false);
            accounts.Add(account);
        }
        else if (type.Equals("X-IMAGEWAY-SETTINGS", StringComparison.InvariantCultureIgnoreCase))
        {
            //ImageWay settings
            var account = new ImageWaySettingsAccountConfiguration(name,
                new CredentialsConfiguration(SecretType.Password, username, Sensitive.None, false));
            accounts.Add(account);
        }
        else if (type.Equals("X-SMARTERMAIL-EXT-APIS", StringComparison.InvariantCultureIgnoreCase))
        {
            //SmarterMail extension for SmarterMail system APIs not available in CAL API
            var account = new SmarterMailSettingsAccountConfiguration();
            account.AccountName = name;
            account.ConfigurationUID = Guid.CreateVersion7().ToString();
            account.ServerRoot = server;
            account.Credentials = new CredentialsConfiguration(SecretType.Password, username, Sensitive.None, false);
            accounts.Add(account);
        }
        else if (type.Equals("MDXMLAPI", StringComparison.InvariantCultureIgnoreCase))
        {
            //MDaemon XmlApi extension for settings APIs not available in CAL API
            var account = new MDaemonSettingsAccountConfiguration();
            account.AccountName = name;
            account.ConfigurationUID = Guid.CreateVersion7().ToString();
            account.ServerRoot = server;
            account.Credentials = new CredentialsConfiguration(SecretType.Password, username, Sensitive.None, false);
            accounts.Add(account);
        }
        else if (type.Equals("Dav", StringComparison.InvariantCultureIgnoreCase))
        {
            //Cal+CardDav
            var account = new CalDavAccountConfiguration(name,
                new CredentialsConfiguration(SecretType.Password, username, password, !Sensitive.IsClear(password)), enabled, server,
                credentialsMode, new NotificationSettingCollection(), 0)
            {
                ConfigurationUID = uid,
                AvatarType = avatarType,
                Avatar = avatar
            };

            // Subaccounts copy the parent's DavOptionsMask, so for CardDav and CalDav the mask is
            // narrowed before this call.
            ImportCalDavSubaccounts(account, protocol, namespaceManager);

            accounts.Add(account);
        }
        else if (type.Equals("CardDav", StringComparison.InvariantCultureIgnoreCase))
        {
            //CardDav
            var account = new CalDavAccountConfiguration(name,
                new CredentialsConfiguration(SecretType.Password, username, password, !Sensitive.IsClear(password)), enabled, server,
                credentialsMode, new NotificationSettingCollection(), 0)
            {
                ConfigurationUID = uid,
                AvatarType = avatarType,
                Avatar = avatar
            };
            // CardDav clears calendar access, so the account and its subaccounts serve only
            // address books.
            account.DavOptionsMask &= ~DavOptions.CalendarAccess;
            ImportCalDavSubaccounts(account, protocol, namespaceManager);
            accounts.Add(account);
        }
        else if (type.Equals("CalDav", StringComparison.InvariantCultureIgnoreCase))
        {
            //CalDav
            var account = new CalDavAccountConfiguration(name,
                new CredentialsConfiguration(SecretType.Password, username, password, !Sensitive.IsClear(password)), enabled, server,
                credentialsMode, new NotificationSettingCollection(), 0)
            {
                ConfigurationUID = uid,
                AvatarType = avatarType,
                Avatar = avatar
            };

            // CalDav clears address book access, so the account and its subaccounts serve only
            // calendars.
            account.DavOptionsMask &= ~DavOptions.Addressbook;
            ImportCalDavSubaccounts(account, protocol, namespaceManager);
            accounts.Add(account);
        }
        else if (type.Equals("X-ICEWARP-LICENSE", StringComparison.InvariantCultureIgnoreCase))
        {
            // Always created enabled, whatever the imported Enabled value.
            var account = new ZaltaVexSettingsAccountConfiguration(name, server,
                new CredentialsConfiguration(SecretType.Password, username, password, !Sensitive.IsClear(password)), true, 0)
            {
                ConfigurationUID = uid
            };

            accounts.Add(account);
        }
        else if (type.Equals("MSGRAPH", StringComparison.InvariantCultureIgnoreCase))
        {
            // MSGraph
            var account = new MSGraphAccountConfiguration(name,
                new CredentialsConfiguration(SecretType.Password, username, password, !Sensitive.IsClear(password)), enabled,
                0, credentialsMode, new NotificationSettingCollection())
            {
                ConfigurationUID = uid,
                AvatarType = avatarType,
                Avatar = avatar
            };

            if (GetBool(protocol.SelectSingleNode("accounts:LimitedSyncEnabled", namespaceManager)?.InnerText, this.LimitedSyncDefault))
            {
                account.LimitedSyncEnabled = true;
                if (long.TryParse(protocol.SelectSingleNode("accounts:LimitedSyncWindow", namespaceManager)?.InnerText, CultureInfo.InvariantCulture, out long window) && window > 0)
                {
                    account.LimitedSyncWindow = TimeSpan.FromTicks(window);
                }
                else
                {
                    account.LimitedSyncWindow = TimeSpan.FromDays(14);
                }
            }

            // Limited sync is applied to the parent first. Graph subaccounts read their own
            // setting, falling back to LimitedSyncDefault.
            ImportMSGraphSubaccounts(account, protocol, namespaceManager);
            accounts.Add(account);
        }
    }

    /// <summary>
    /// Adds one CalDav subaccount per Subaccount element that has a non-blank PrincipalUri. Each
    /// one binds to the parent, takes the parent's host and DAV mask, and uses SRV bootstrap.
    /// </summary>
    private void ImportCalDavSubaccounts(CalDavAccountConfiguration configuration, XmlNode protocol, XmlNamespaceManager namespaceManager)
    {
        var subaccounts = protocol.SelectNodes("accounts:Subaccounts/accounts:Subaccount", namespaceManager);
        if (subaccounts is not { Count: > 0 })
        {
            return;
        }

        foreach (XmlNode subaccountNode in subaccounts)
        {
            string principalUri = subaccountNode.SelectSingleNode("accounts:PrincipalUri", namespaceManager)?.InnerText?.Trim();
            // The principal URI identifies the subaccount, so entries without one are skipped.
            if (string.IsNullOrEmpty(principalUri))
            {
                continue;
            }
            string subaccountUid = GetConfigurationUid(subaccountNode);
            string subaccountName = subaccountNode.SelectSingleNode("accounts:AccountName", namespaceManager)?.InnerText ?? string.Empty;
            var account = new CalDavAccountConfiguration(subaccountName,
                CredentialsConfiguration.None, true, configuration.Host, CredentialsModelTypes.UseBindingAccount,
                new NotificationSettingCollection(), 0)
            {
                ConfigurationUID = subaccountUid,
                UseSrvBootstrap = true,
                DavOptionsMask = configuration.DavOptionsMask,
                PrincipalUri = principalUri,
                ReadOnly = GetBool(subaccountNode.SelectSingleNode("accounts:ReadOnly", namespaceManager)?.InnerText),
                BindingConfigurationUID = configuration.ConfigurationUID
            };

            var avatarResult = ImportAvatar(subaccountNode);
            account.AvatarType = avatarResult.AvatarType;
            account.Avatar = avatarResult.Avatar;
            configuration.AccountConfigurations.Add(account);
        }
    }

    /// <summary>
    /// Adds one Graph subaccount per Subaccount element, with no credentials, bound to the parent's
    /// UID. A blank MailboxId is stored as null.
    /// </summary>
    private void ImportMSGraphSubaccounts(MSGraphAccountConfiguration configuration, XmlNode protocol, XmlNamespaceManager namespaceManager)
    {
        var subaccounts = protocol.SelectNodes("accounts:Subaccounts/accounts:Subaccount", namespaceManager);
        if (subaccounts is not { Count: > 0 })
        {
            return;
        }

        foreach (XmlNode subaccountNode in subaccounts)
        {
            string subaccountUid = GetConfigurationUid(subaccountNode);
            string subaccountName = subaccountNode.SelectSingleNode("accounts:AccountName", namespaceManager)?.InnerText ?? string.Empty;
            string mailboxId = subaccountNode.SelectSingleNode("accounts:MailboxId", namespaceManager)?.InnerText;
            var account = new MSGraphAccountConfiguration(subaccountName,
                CredentialsConfiguration.None, true,
                0, CredentialsModelTypes.UseBindingAccount, new NotificationSettingCollection())
            {
                ConfigurationUID = subaccountUid,
                MailboxId = string.IsNullOrWhiteSpace(mailboxId) ? null : mailboxId,
                BindingConfigurationUID = configuration.ConfigurationUID,
                IncludeInFilteredGlobalFolders = GetBool(
                    subaccountNode.SelectSingleNode("accounts:IncludeInFilteredGlobalFolders", namespaceManager)?.InnerText, true),
            };

            ImportMailNotificationSettings(account, subaccountNode, namespaceManager);
            ImportLimitedSync(account, subaccountNode, namespaceManager);

            var avatarResult = ImportAvatar(subaccountNode);
            account.AvatarType = avatarResult.AvatarType;
            account.Avatar = avatarResult.Avatar;
            configuration.AccountConfigurations.Add(account);
        }
    }

    /// <summary>
    /// Sets limited sync on a subaccount only when it is enabled, either explicitly or through
    /// LimitedSyncDefault. The window is in ticks, with 14 days for a missing or non-positive
    /// value. When sync is disabled, the configuration's existing values are left as they are.
    /// </summary>
    private void ImportLimitedSync(
        IAccountConfigurationWithLimitedSync configuration,
        XmlNode node,
        XmlNamespaceManager namespaceManager)
    {
        if (!GetBool(node.SelectSingleNode("accounts:LimitedSyncEnabled", namespaceManager)?.InnerText, this.LimitedSyncDefault))
        {
            return;
        }

        configuration.LimitedSyncEnabled = true;

        if (long.TryParse(node.SelectSingleNode("accounts:LimitedSyncWindow", namespaceManager)?.InnerText, CultureInfo.InvariantCulture,
                out long window) && window > 0)
        {
            configuration.LimitedSyncWindow = TimeSpan.FromTicks(window);
        }
        else
        {
            configuration.LimitedSyncWindow = TimeSpan.FromDays(14);
        }
    }

    /// <summary>
    /// Reads the classification blacklist and the base64-encoded JSON notification actions from the
    /// given node. The blacklist is replaced only when it has entries, while
    /// CustomNotificationActions is always overwritten.
    /// </summary>
    private void ImportMailNotificationSettings(
        IAccountConfigurationWithMailNotificationSettings configuration,
        XmlNode node,
        XmlNamespaceManager namespaceManager)
    {
        // Unparsable names are mapped to -2 and removed by the >= -1 filter, so a parsed value of
        // -1 survives. Duplicates collapse in the immutable set.
        var classifications = node
            .SelectNodes("accounts:NotificationsClassificationBlacklist/accounts:Classification", namespaceManager)
            ?.OfType<XmlNode>().Select(n => n.InnerText)
            .Select(s => Enum.TryParse<MailClassification>(s, ignoreCase: true, out MailClassification result) ? result : (MailClassification)(-2))
            .Where(c => (int)c >= -1)
            .ToImmutableHashSet();

        IReadOnlyList<JsonElement> actions = null;
        if (node.SelectSingleNode("accounts:CustomNotificationActions", namespaceManager) is { } actionsNode)
        {
            var s = actionsNode.InnerText;
            if (s is not null && !string.IsNullOrWhiteSpace(s))
            {
                // Base64 decodes to at most three quarters of its length, so s.Length × 0.75 + 2
                // bytes are enough. For 100 characters, 77 bytes are rented for at most 75
                // decoded.
                var rented = ArrayPool<byte>.Shared.Rent((int)(s.Length * 0.75 + 2));
                var requestBytes = rented.AsSpan();
                // Invalid base64 leaves actions null, and only the first bytes that were actually
                // decoded go to the JSON reader.
                if (Convert.TryFromBase64String(s,requestBytes, out int bytes))
                {
                    actions = JsonUtils.DeserializeNotificationActionsFromSpan(requestBytes[0..bytes]);
                }
                // The buffer returns to the pool once the JSON has been read from the span.
                ArrayPool<byte>.Shared.Return(rented);
            }
        }

        // Only overwrite the model's default values when the imported blacklist is non-empty.
        if (classifications is { IsEmpty: false })
        {
            configuration.NotificationsClassificationBlacklist = classifications;
        }

        // Assigned even when null, so a node without actions clears any actions the configuration
        // already had.
        configuration.CustomNotificationActions = actions;
    }

    /// <summary>
    /// Reads AvatarType and, for type -1 only, base64 avatar bytes from the node. Other numeric
    /// types are returned without data, and missing or non-numeric text gives (null, null).
    /// </summary>
    private (int? AvatarType, byte[] Avatar) ImportAvatar(XmlNode node)
    {
        string avatarTypeStr = node.SelectSingleNode("AvatarType")?.InnerText;
        int? avatarType = null;
        byte[] avatarData = null;

        if (!string.IsNullOrWhiteSpace(avatarTypeStr) &&
            int.TryParse(avatarTypeStr, CultureInfo.InvariantCulture, out int parsed))
        {
            avatarType = parsed;
            if (avatarType == -1)
            {
                string avatarStr = node.SelectSingleNode("Avatar")?.InnerText;
                if (avatarStr is not null && !string.IsNullOrWhiteSpace(avatarStr))
                {
                    // The rented buffer is at least as long as the base64 text, which always
                    // exceeds the decoded size.
                    byte[] rented = ArrayPool<byte>.Shared.Rent(avatarStr.Length);
                    var avatarSpan = rented.AsSpan();
                    if (Convert.TryFromBase64String(avatarStr, avatarSpan, out int bytes))
                    {
                        // The decoded bytes are copied out of the rented array before it returns
                        // to the pool, so the result does not share pooled memory.
                        var candidate = avatarSpan.Slice(0, bytes).ToArray();
                        // Without a validator every decoded avatar is kept. A validator returning
                        // false discards the bytes and sets type 0.
                        if (AvatarValidator?.Invoke(candidate) ?? true)
                        {
                            avatarData = candidate;
                        }
                        else
                        {
                            // Invalid base64 leaves the type at -1 with null data. Only a
                            // validator rejection resets the type to 0.
                            avatarType = 0;
                        }
                    }

                    ArrayPool<byte>.Shared.Return(rented);
                }
            }
        }

        return (avatarType, avatarData);
    }

    /// <summary>
    /// Collects the classification rules under a protocol's Classifications element into the
    /// account's TransientData. Rules with a blank pattern, an unknown source, an unparsable
    /// classification or a negative classification are skipped.
    /// </summary>
    private void ImportClassificationRules(
        IAccountConfiguration account,
        XmlNode protocol,
        XmlNamespaceManager namespaceManager)
    {
        var classificationsNode = protocol.SelectSingleNode("accounts:Classifications", namespaceManager);
        if (classificationsNode != null)
        {
            var rules = classificationsNode.SelectNodes("accounts:Rule", namespaceManager);
            if (rules != null)
            {
                foreach (XmlNode ruleNode in rules)
                {
                    var pattern = ruleNode.Attributes?["pattern"]?.Value;
                    if (string.IsNullOrWhiteSpace(pattern))
                    {
                        continue;
                    }

                    var sourceAttr = ruleNode.Attributes?["source"]?.Value;
                    // MailSource names match case-insensitively. A missing source attribute skips
                    // the rule.
                    if (!Enum.TryParse<MailSource>(sourceAttr, ignoreCase: true, out var source))
                    {
                        continue;
                    }

                    var classAttr = ruleNode.Attributes?["classification"]?.Value;
                    if (!classAttr.TryParseMailClassification(out var classification))
                    {
                        continue;
                    }

                    // Negative classification values parse successfully but are not stored as
                    // rules.
                    if ((int)classification < 0)
                    {
                        continue;
                    }

                    // The list is created on the first valid rule, so an account without rules
                    // gets no TransientData entry. Later rules append to the same list.
                    if (!account.TransientData.TryGetValue(ClassificationRulesKey, out object existingRules))
                    {
                        account.TransientData[ClassificationRulesKey] = existingRules = new List<(string pattern, MailSource type, MailClassification classification)>();
                    }

                    ((List<(string pattern, MailSource type, MailClassification classification)>)existingRules).Add(new (pattern, source, classification));
                }
            }
        }
    }

    /// <summary>
    /// Only signature elements that have name, allow-edit and overwrite attributes are imported.
    /// The others are skipped without an error.
    /// </summary>
    public (List<ImportSignature>, string url) ImportSignatures(XmlNode signaturesNode, DataSource dataSource = DataSource.Local)
    {
        var signatures = new List<ImportSignature>();
        foreach (XmlElement signatureNode in signaturesNode.SelectNodes("signature"))
        {
            if (signatureNode.Attributes["name"] == null || signatureNode.Attributes["allow-edit"] == null ||
                signatureNode.Attributes["overwrite"] == null)
            {
                continue;
            }

            var signature = ImportSingleSignature(signatureNode, dataSource: dataSource);
            signatures.Add(signature);
        }

        // The url attribute is returned as is, or null when absent.
        return (signatures, signaturesNode.Attributes["url"]?.Value);
    }

    /// <summary>
    /// Builds one signature snippet from attributes and child elements, with a missing or invalid
    /// uid replaced by a new version 7 GUID. version defaults to 0 when not given, and the snippet
    /// records dataSource.
    /// </summary>
    public static ImportSignature ImportSingleSignature(XmlNode node, VersionId version = null, DataSource dataSource = DataSource.Local)
    {
        Guid uid = Guid.TryParse(node.Attributes?["uid"]?.Value, out var parsed) ? parsed : Guid.CreateVersion7();
        string name = node.Attributes?["name"]?.Value ?? string.Empty;
        // Zero, negative or unparsable priorities become 0.
        int priority = int.TryParse(node.Attributes?["priority"]?.Value, CultureInfo.InvariantCulture, out int prio) && prio > 0 ? prio : 0;
        bool allowEdit = GetBool(node.Attributes?["allow-edit"]?.Value);
        bool overwrite = GetBool(node.Attributes?["overwrite"]?.Value);
        string target = node.Attributes?["targetMail"]?.Value;

        string content = node["content"]?.InnerText ?? string.Empty;
        string styles = node["styles"]?.InnerText ?? string.Empty;

        var snippet = new Snippet(uid, SnippetType.Signature, name, priority, allowEdit, content, styles, null, null, null, null, version ?? 0, dataSource);

        var signature = new ImportSignature(snippet, overwrite, target);

        foreach (XmlNode useForNode in node.SelectNodes("UseFor"))
        {
            // The type is lower-cased, so Reply works. A missing or unknown type maps to -1 and
            // the entry is skipped.
            SignatureTemplateType type = useForNode.Attributes?["type"]?.Value.ToLower() switch
            {
                "new" => SignatureTemplateType.New,
                "reply" => SignatureTemplateType.Reply,
                "forward" => SignatureTemplateType.Forward,
                _ => (SignatureTemplateType)(-1)
            };

            if ((int)type < 0)
            {
                continue;
            }

            SignaturePosition? position = null;
            // The position name matches case-insensitively. A missing or unknown value leaves it
            // null, for the consumer to apply its default.
            if (Enum.TryParse(useForNode.Attributes?["position"]?.Value, ignoreCase: true, out SignaturePosition pos))
            {
                position = pos;
            }

            string templateArguments = useForNode.InnerText;
            string primaryEmailAddress = useForNode.Attributes?["primaryEmailAddress"]?.Value;

            // The list is created on the first valid entry, so UseFor stays null when no entry
            // qualifies.
            signature.UseFor ??= [];
            signature.UseFor.Add((type, position, templateArguments, primaryEmailAddress));
        }

        return signature;
    }

    /// <summary>
    /// Imports every template element, in document order, together with the section's url
    /// attribute.
    /// </summary>
    public (List<ImportTemplate>, string url) ImportTemplates(XmlNode templatesNode, DataSource dataSource = DataSource.Local)
    {
        var templates = new List<ImportTemplate>();
        foreach (XmlElement templateNode in templatesNode.SelectNodes("template"))
        {
            var template = ImportSingleTemplate(templateNode, dataSource: dataSource);
            templates.Add(template);
        }

        return (templates, templatesNode.Attributes["url"]?.Value);
    }

    /// <summary>
    /// Builds a template with defaults for the missing parts: Tahoma, size 12, not bold or italic,
    /// empty text fields. Attachments are decoded from base64 into memory streams.
    /// </summary>
    public ImportTemplate ImportSingleTemplate(XmlNode node, VersionId version = null, DataSource dataSource = DataSource.Local)
    {
        Guid uid = Guid.TryParse(node.Attributes["uid"]?.Value, out var parsed) ? parsed : Guid.CreateVersion7();
        string name = node.Attributes["name"]?.Value;
        // A template without a non-blank name yields null instead of an ImportTemplate.
        if (string.IsNullOrWhiteSpace(name))
        {
            return null;
        }

        int priority = 0;
        // Any integer is kept as the priority, negative ones included, unlike signatures and quick
        // texts.
        if (int.TryParse(node.Attributes["priority"]?.Value, CultureInfo.InvariantCulture, out int prio))
        {
            priority = prio;
        }

        bool allowEdit = GetBool(node.Attributes["allow-edit"]?.Value);
        bool overwrite = GetBool(node.Attributes["overwrite"]?.Value);

        string content = node["content"]?.InnerText ?? string.Empty;
        string font = node["fontFamily"]?.InnerText;
        if (string.IsNullOrWhiteSpace(font))
        {
            font = "Tahoma";
        }

        int fontSize = 12;
        if (int.TryParse(node["fontSize"]?.InnerText, CultureInfo.InvariantCulture, out int fs))
        {
            fontSize = fs;
        }

        bool bold = GetBool(node["fontIsBold"]?.InnerText);
        bool italic = GetBool(node["fontIsItalic"]?.InnerText);

        // A blank color gives null. Non-hex text gives the fallback white.
        Color? textColor = CreateColor(node["textColor"]?.InnerText, Color.White);
        Color? backgroundColor = CreateColor(node["backgroundColor"]?.InnerText, Color.White);
        string backgroundImage = node["backgroundImage"]?.InnerText;

        string subject = node["subject"]?.InnerText ?? string.Empty;
        string to = node["to"]?.InnerText ?? string.Empty;
        string cc = node["cc"]?.InnerText ?? string.Empty;
        string bcc = node["bcc"]?.InnerText ?? string.Empty;
        string styles = node["styles"]?.InnerText ?? string.Empty;

        var attachments = new List<IAttachment>();
        foreach (XmlNode attachmentNode in node.SelectNodes("attachments/attachment"))
        {
            string filename = attachmentNode["filename"].InnerText;
            // The attachment type comes from contentType, then from MimeTypeFromFilename, then
            // falls back to an empty string.
            string type = attachmentNode["contentType"]?.InnerText ?? MimeTypeFromFilename(filename) ?? string.Empty;
            string contentId = attachmentNode["contentId"]?.InnerText;
            // A blank content ID is stored as null.
            if (string.IsNullOrWhiteSpace(contentId))
            {
                contentId = null;
            }

            byte[] data = null;
            string dataStr = attachmentNode["attachmentData"]?.InnerText ?? string.Empty;
            // The rented buffer matches the text length, which always exceeds the decoded size.
            // Missing data becomes empty text and decodes to nothing.
            byte[] rented = ArrayPool<byte>.Shared.Rent(dataStr.Length);
            var span = rented.AsSpan();
            if (Convert.TryFromBase64String(dataStr, span, out int bytes))
            {
                var span2 = span.Slice(0, bytes);
                data = span2.ToArray();
            }

            ArrayPool<byte>.Shared.Return(rented);

            // Attachments with invalid or empty base64 data are skipped, not added empty.
            if (data is null || data.Length == 0)
            {
                continue;
            }

            // Each attachment gets its own stream over a copy of the decoded bytes.
            var memoryStream = new ScatteredMemoryStream(data);
            attachments.Add(new AttachmentComposer(AttachmentType.Local, filename, string.Empty, memoryStream, null, type)
            {
                ContentId = contentId
            });
        }

        var template = new ImportTemplate(
            new Template(uid, name, priority, allowEdit, content, styles, to, cc, bcc, subject, font, fontSize, bold, italic, textColor, backgroundColor, backgroundImage, version ?? 0, attachments, dataSource),
            overwrite);

        // Template UseFor entries live under addresses, unlike signatures, and carry no position.
        foreach (XmlNode useForNode in node.SelectNodes("addresses/UseFor"))
        {
            SignatureTemplateType type = useForNode.Attributes?["type"]?.Value.ToLower() switch
            {
                "new" => SignatureTemplateType.New,
                "reply" => SignatureTemplateType.Reply,
                "forward" => SignatureTemplateType.Forward,
                _ => (SignatureTemplateType)(-1)
            };

            if ((int)type < 0)
            {
                continue;
            }

            string templateArguments = useForNode.InnerText;
            string primaryEmailAddress = useForNode.Attributes?["primaryEmailAddress"]?.Value;

            template.UseFor ??= [];
            template.UseFor.Add((type, templateArguments, primaryEmailAddress));
        }

        return template;
    }

    public (List<(Snippet Snippet, bool Overwrite)>, string url) ImportQuickTexts(XmlNode quickTextsNode, DataSource dataSource = DataSource.Local)
    {
        var quickTexts = new List<(Snippet Snippet, bool Overwrite)>();
        foreach (XmlElement quickTextNode in quickTextsNode.SelectNodes("quicktext"))
        {
            // Same attribute gate as signatures: name, allow-edit and overwrite must all be
            // present.
            if (quickTextNode.Attributes["name"] == null || quickTextNode.Attributes["allow-edit"] == null ||
                quickTextNode.Attributes["overwrite"] == null)
            {
                continue;
            }

            var quicktext = ImportSingleQuickText(quickTextNode, dataSource: dataSource);
            quickTexts.Add((quicktext.Snippet, quicktext.Overwrite));
        }

        return (quickTexts, quickTextsNode.Attributes["url"]?.Value);
    }

    /// <summary>
    /// Builds one quick-text snippet. The content is either the element's whole text or, with a
    /// styles child, the text node and the styles text kept apart.
    /// </summary>
    public static ImportQuickText ImportSingleQuickText(XmlNode node, VersionId version = null, DataSource dataSource = DataSource.Local)
    {
        Guid uid = Guid.TryParse(node.Attributes["uid"]?.Value, out var parsed) ? parsed : Guid.CreateVersion7();
        // Read without a null check, so the caller must ensure a name attribute exists, as
        // ImportQuickTexts does.
        string name = node.Attributes["name"].Value;
        int priority = int.TryParse(node.Attributes["priority"]?.Value, CultureInfo.InvariantCulture, out int prio) && prio > 0 ? prio : 0;
        bool allowEdit = GetBool(node.Attributes["allow-edit"]?.Value);
        bool overwrite = GetBool(node.Attributes["overwrite"]?.Value);

        string content = string.Empty;
        string styles = string.Empty;
        // Exactly two children means a text node followed by a styles element. The first text
        // child becomes content and the styles element's text becomes styles.
        if (node.ChildNodes.Count == 2)
        {
            var contentNodes = node.ChildNodes.Cast<XmlNode>();
            content = contentNodes
                .Where(n => n.NodeType == XmlNodeType.Text)
                .FirstOrDefault()?.InnerText ?? string.Empty;

            styles = contentNodes
                .Where(n => n.NodeType == XmlNodeType.Element && n.Name == "styles")
                .FirstOrDefault()?.InnerText ?? string.Empty;
        }
        else
        {
            // Any other shape uses the full inner text as content and leaves styles empty.
            content = node.InnerText;
        }

        var quicktext = new ImportQuickText(new Snippet(uid, SnippetType.QuickText, name, priority, allowEdit, content, styles, null, null, null, null, version ?? 0, dataSource), overwrite);

        return quicktext;
    }

    public enum ImportEncryption
    {
        Excluded,
        CustomPassword,
        DefaultPassword,
        Plaintext
    }

    /// <summary>
    /// Keeps certificate elements whose type is pgp or smime, case-insensitive, and whose text
    /// decodes from base64 to at least one byte. All others are skipped.
    /// </summary>
    public List<ImportCertificate> ImportCertificates(XmlNode certificatesNode)
    {
        var list = new List<ImportCertificate>();

        foreach (XmlNode node in certificatesNode.SelectNodes("certificate"))
        {
            if (node.Attributes["type"] != null)
            {
                CertificateType type = CertificateType.Unknown;

                var typeValue = node.Attributes["type"].Value;
                if (typeValue.Equals("pgp", StringComparison.OrdinalIgnoreCase))
                {
                    type = CertificateType.PGP;
                }
                else if (typeValue.Equals("smime", StringComparison.OrdinalIgnoreCase))
                {
                    type = CertificateType.SMIME;
                }

                if (type != CertificateType.Unknown)
                {
                    byte[] data;

                    // Malformed base64 skips only that certificate.
                    try
                    {
                        //convert from Base64
                        data = Convert.FromBase64String(node.InnerText);
                    }
                    catch
                    {
                        continue;
                    }

                    // An empty decode result, such as from empty text, adds nothing.
                    if (data.Length > 0)
                    {
                        var importCertificate = new ImportCertificate(type, data);
                        list.Add(importCertificate);
                    }
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Reads search-folder elements that have a non-blank name and a type that parses as
    /// FolderType. Account scopes are attached when present, and entries that fail either check are
    /// skipped.
    /// </summary>
    public List<ImportSearchFolder> ImportSearchFolders(XmlNode searchFoldersNode)
    {
        var searchFolders = new List<ImportSearchFolder>();

        foreach (XmlElement searchFolderNode in searchFoldersNode.SelectNodes("search-folder"))
        {
            string? folderName = searchFolderNode["name"]?.InnerText;

            if (string.IsNullOrWhiteSpace(folderName))
            {
                continue;
            }

            // Case-sensitive parse that also accepts numeric text, so a numeric type value can
            // still pass.
            if (!Enum.TryParse(searchFolderNode["type"]?.InnerText, out FolderType folderType))
            {
                continue;
            }

            // The query defaults to empty, and both include flags default to false.
            string query = searchFolderNode["query"]?.InnerText ?? string.Empty;
            bool includeArchive = GetBool(searchFolderNode["include-archive"]?.InnerText);
            bool includeTrashSpam = GetBool(searchFolderNode["include-trash-spam"]?.InnerText);
            var item = new ImportSearchFolder(folderName, folderType, query, includeArchive, includeTrashSpam);

            // The current account is taken as is. Its parts may be null, and it needs no folders.
            var currentAccountNode = searchFolderNode["current-account"];
            if (currentAccountNode is not null)
            {
                item.CurrentAccount = new ImportSearchFolder.Account
                {
                    Uid = currentAccountNode["uid"]?.InnerText,
                    Name = currentAccountNode["name"]?.InnerText,
                    Email = currentAccountNode["email"]?.InnerText
                };
            }

            var accountsNode = searchFolderNode["accounts"];
            if (accountsNode is not null)
            {
                foreach (XmlNode accountNode in accountsNode.SelectNodes("account"))
                {
                    string? accountName = accountNode["name"]?.InnerText;
                    string? accountUid = accountNode["uid"]?.InnerText;
                    string? accountEmail = accountNode["email"]?.InnerText;
                    // An account entry with no uid, email or name can't be matched to anything and
                    // is skipped.
                    if (string.IsNullOrWhiteSpace(accountUid)
                        && string.IsNullOrWhiteSpace(accountEmail)
                        && string.IsNullOrWhiteSpace(accountName))
                    {
                        continue;
                    }

                    // An account without a folders element is skipped before any object is built
                    // for it.
                    var foldersNode = accountNode["folders"];
                    if (foldersNode is null)
                    {
                        continue;
                    }

                    var account = new ImportSearchFolder.Account
                    {
                        Uid = accountUid,
                        Name = accountName,
                        Email = accountEmail
                    };

                    foreach (XmlNode folderNode in foldersNode.SelectNodes("folder"))
                    {
                        string? folderPath = folderNode.InnerText;
                        if (!string.IsNullOrWhiteSpace(folderPath))
                        {
                            account.Folders.Add(folderPath);
                        }
                    }

                    // Accounts whose folder list ended up empty are not attached.
                    if (account.Folders.Count > 0)
                    {
                        item.Accounts.Add(account);
                    }
                }
            }

            // The search folder is added even when none of its accounts qualified.
            searchFolders.Add(item);
        }

        return searchFolders;
    }

    /// <summary>
    /// Reads every quickAction element in document order. The name, shortcut and actionJson
    /// children are accessed directly, and a non-numeric shortcut gives 0.
    /// </summary>
    public List<ImportQuickAction> ImportQuickActions(XmlNode certificatesNode)
    {
        List<ImportQuickAction> actions = new List<ImportQuickAction>();
        foreach (XmlNode node in certificatesNode.SelectNodes("quickAction"))
        {
            string name = node["name"].InnerText;
            // The TryParse result is not checked, so failure leaves shortcut at 0.
            int.TryParse(node["shortcut"].InnerText, CultureInfo.InvariantCulture, out int shortcut);
            string content = node["actionJson"].InnerText;

            if (name != null && content != null)
            {
                actions.Add(new ImportQuickAction() { Name = name, Shortcut = shortcut, Content = content });
            }
        }

        return actions;
    }

    /// <summary>
    /// Reads keyboard shortcuts when the section's source attribute suits the running OS. Entries
    /// need a group, a name and a keys text, and an incompatible section gives an empty list.
    /// </summary>
    public List<ImportShortcut> ImportShortcuts(XmlNode shortcutsNode)
    {
        // Ignore sections of the XML that were exported on a different OS-family
        // (e.g., skip a Windows section when running on macOS).
        string source = shortcutsNode.Attributes?["source"]?.Value;
        // Example: a section marked mac, read on Windows, returns an empty list instead of
        // importing keys meant for another layout.
        if (!IsCompatibleSource(source))
        {
            return new List<ImportShortcut>();
        }

        var list = new List<ImportShortcut>();
        foreach (XmlNode node in shortcutsNode.SelectNodes("shortcut"))
        {
            string group = node["group"]?.InnerText;
            if (string.IsNullOrEmpty(group))
            {
                continue;
            }

            string name = node["name"]?.InnerText;
            if (string.IsNullOrEmpty(name))
            {
                continue;
            }

            string shortcutText = node["shortcutKeys"]?.InnerText;
            if (string.IsNullOrEmpty(shortcutText))
            {
                continue;
            }

            try
            {
                // None is stored as -1. Other text goes through the converter, and a null result
                // becomes 0.
                int keycode = string.Equals(shortcutText, "None", StringComparison.OrdinalIgnoreCase)
                    ? -1
                    : (int)(keysConverter.ConvertFromInvariantString(shortcutText) ?? 0);
                list.Add(new ImportShortcut(group, name, keycode));
            }
            catch
            {
                // Unparseable keys string - skip this entry rather than failing the whole import
            }
        }

        return list;
    }

    /// <summary>
    /// An empty or missing source is accepted everywhere. On Windows only win matches, and on macOS
    /// only mac. On any other OS only source-less sections pass.
    /// </summary>
    private static bool IsCompatibleSource(string source)
    {
        if (string.IsNullOrEmpty(source))
        {
            // Source-agnostic export (e.g. user shortcuts) - always importable
            return true;
        }

        if (OperatingSystem.IsWindows())
        {
            return string.Equals(source, "win", StringComparison.OrdinalIgnoreCase);
        }

        return OperatingSystem.IsMacOS() && string.Equals(source, "mac", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Parses #RRGGBB text into an opaque Color. It returns null for blank input and defaultColor
    /// when no six-character #-prefixed run is found.
    /// </summary>
    private static Color? CreateColor(string hex, Color defaultColor)
    {
        if (string.IsNullOrWhiteSpace(hex))
        {
            return null;
        }

        // The match can occur anywhere in the string, but the digits below are read from positions
        // 1 to 6, which assumes the # is the first character.
        var regex = new Regex("#[A-Za-z0-9]{6}");
        if (regex.Match(hex).Success)
        {
            //convert from HTML 
            int value = 0;
            int unit = 1;
            // Reads the hex digits from right to left, multiplying each by a rising power of 16.
            // For #1A2B3C: C=12, 3×16, B×256, 2×4096, A×65536 and 1×1048576 sum to 1715004, which
            // is 0x1A2B3C.
            for (int i = 6; i > 0; i--)
            {
                char digit = char.ToUpperInvariant(hex[i]);
                // Digits map to their value, A to E to 10 to 14, and any other character to 15.
                int number = char.IsNumber(digit) ? int.Parse(digit.ToString()) : digit.Equals('A') ? 10 : digit.Equals('B') ? 11 : digit.Equals('C') ? 12 : digit.Equals('D') ? 13 : digit.Equals('E') ? 14 : 15;
                value += unit * number;
                unit *= 16;
            }

            // Adds an alpha of 255, so the imported color is always fully opaque.
            Color color = Color.FromArgb(value | (255 << 24));

            return color;
        }

        return defaultColor;
    }

    /// <summary>
    /// Returns the attribute's value, or defaultValue when the attribute or its value is null.
    /// </summary>
    private static string GetString(XmlAttributeCollection attributes, string name, string defaultValue = null)
    {
        return attributes[name] is { Value: { } value } ? value : defaultValue;
    }

    /// <summary>
    /// Attribute form of GetBool. A missing attribute yields defaultValue, as does unrecognised
    /// text.
    /// </summary>
    private static bool GetBool(XmlAttributeCollection attributes, string name, bool defaultValue)
    {
        return GetBool(GetString(attributes, name), defaultValue);
    }

    /// <summary>
    /// Recognises only true and false, case-insensitive. Values such as 1, yes or on give
    /// defaultValue, which is false unless a caller passes something else.
    /// </summary>
    private static bool GetBool(string value, bool defaultValue = false)
    {
        if (TRUE.Equals(value, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        if ("false".Equals(value, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        return defaultValue;
    }

    /// <summary>
    /// Used for account, protocol and subaccount elements, and for a null node too, which gets a
    /// new version 7 GUID.
    /// </summary>
    private static string GetConfigurationUid(XmlNode node)
    {
        string uid = NormalizeAccountUid(node?.Attributes?["uid"]?.Value);
        // An empty or missing uid gets a new GUID, which differs on each import. A non-GUID value
        // gets a stable one from NormalizeAccountUid.
        if (uid is null || string.IsNullOrWhiteSpace(uid))
        {
            return Guid.CreateVersion7().ToString();
        }

        return uid;
    }

    /// <summary>
    /// RFC 4122 namespace for deterministic v5 UIDs of accounts that arrive
    /// without a GUID (e.g. pre-migration exports).
    /// </summary>
    private static readonly Guid AccountUidNamespace = new("08118e5c-8cad-4ada-bc4f-2b641f8fc216");

    /// <summary>
    /// Resolves an account UID from an export to a canonical GUID string. GUIDs
    /// pass through; any other non-empty value (e.g. "@ConfigAccount")
    /// becomes a stable UUIDv5 of the same string, so the same export imports to
    /// the same UID every time — settings files can reference the account (rules)
    /// without ever seeing the GUID the client generated later.
    /// </summary>
    public static string NormalizeAccountUid(string uid)
    {
        // Blank input is returned unchanged for the caller to handle, and GUID text passes through
        // in its original formatting.
        if (string.IsNullOrWhiteSpace(uid) || Guid.TryParse(uid, out _))
        {
            return uid;
        }

        // UUIDv5: SHA-1 over namespace bytes + name, version 5 / RFC 4122 variant.
        byte[] nameBytes = Encoding.UTF8.GetBytes(uid);
        // The hash input is the 16 namespace bytes followed by the UTF-8 bytes of the name.
        byte[] hashInput = new byte[16 + nameBytes.Length];
        // Guid.ToByteArray yields the first three fields little-endian. The swap puts them in the
        // big-endian order the UUIDv5 hash input uses.
        ToBigEndianGuidBytes(AccountUidNamespace.ToByteArray()).CopyTo(hashInput, 0);
        nameBytes.CopyTo(hashInput, 16);

        // SHA-1 gives 20 bytes, and only the first 16 form the UUID.
        var hash = SHA1.HashData(hashInput).AsSpan(0, 16);
        // Keeps the low nibble of byte 6 and sets version 5 in the high nibble.
        hash[6] = (byte)((hash[6] & 0x0F) | 0x50);
        // Keeps the low six bits of byte 8 and sets the two top bits to 10, the RFC 4122 variant.
        hash[8] = (byte)((hash[8] & 0x3F) | 0x80);

        // The hash bytes are big-endian, so they are swapped back before the Guid constructor,
        // which reads the first three fields little-endian. The string then shows the hash bytes
        // in order.
        return new Guid(ToBigEndianGuidBytes(hash.ToArray())).ToString();
    }

    /// <summary>
    /// Swaps the first three fields of a GUID's bytes between the little-endian order of
    /// Guid.ToByteArray and the big-endian order of RFC 4122; the swap is its own inverse.
    /// </summary>
    private static byte[] ToBigEndianGuidBytes(byte[] bytes)
    {
        // Reverses the 4-byte, 2-byte and 2-byte fields in place. The array is modified and
        // returned, not copied.
        Array.Reverse(bytes, 0, 4);
        Array.Reverse(bytes, 4, 2);
        Array.Reverse(bytes, 6, 2);
        return bytes;
    }

    /// <summary>
    /// Combines space- or comma-separated RuleInvocation names into one flag value. Blank input, or
    /// input with no valid token, gives OnReceive.
    /// </summary>
    private static RuleInvocation ParseInvocation(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return RuleInvocation.OnReceive;
        }

        var result = default(RuleInvocation);
        // Empty entries from repeated separators are dropped, so "OnReceive,, OnReceive" yields
        // one OnReceive.
        foreach (var token in value.Split([' ', ','], StringSplitOptions.RemoveEmptyEntries).Select(t => t.Trim()))
        {
            // Enum.IsDefined rejects numeric tokens that are not a single defined member, so only
            // named or exactly matching values are combined.
            if (Enum.TryParse<RuleInvocation>(token, ignoreCase: true, out var parsed) && Enum.IsDefined(typeof(RuleInvocation), parsed))
            {
                result |= parsed;
            }
        }

        // If every token was invalid, the result stays at default and OnReceive is returned
        // instead.
        return result != default(RuleInvocation) ? result : RuleInvocation.OnReceive;
    }

    /// <summary>
    /// Maps the Encryption text to a TlsType, then lets the SSL flag override it. Example:
    /// Encryption TLS with SSL on gives UseTlsOnSpecialPort, and SSL off gives UseTlsIfAvailable
    /// whatever Encryption said.
    /// </summary>
    private static TlsType GetTlsType(string tls, string ssl)
    {
        // NONE, AUTO, TLS and SSL match case-insensitively. Empty or unknown text gives
        // UseTlsIfAvailable.
        TlsType tlsType = tls.Equals("NONE", StringComparison.InvariantCultureIgnoreCase)
            ? TlsType.NoTls
            : tls.Equals("AUTO", StringComparison.InvariantCultureIgnoreCase)
                ? TlsType.UseTlsIfAvailable
                : tls.Equals("TLS", StringComparison.InvariantCultureIgnoreCase)
                    ? TlsType.UseTlsAlways
                    : tls.Equals("SSL", StringComparison.InvariantCultureIgnoreCase)
                        ? TlsType.UseTlsOnSpecialPort
                        : TlsType.UseTlsIfAvailable;

        if (ssl.Equals("on", StringComparison.InvariantCultureIgnoreCase))
        {
            tlsType = TlsType.UseTlsOnSpecialPort;
        }
        else if (ssl.Equals("off", StringComparison.InvariantCultureIgnoreCase))
        {
            tlsType = TlsType.UseTlsIfAvailable;
        }

        return tlsType;
    }

    /// <summary>
    /// Converts imported credential secrets in place according to the encryption mode, then handles
    /// a Slack cookie token and recurses into bound subaccounts. Plaintext leaves every secret
    /// untouched.
    /// </summary>
    public static void DecryptPasswords(IAccountConfiguration configuration, ImportEncryption encryption, string decryptionPassword)
    {
        // only can import plaintext passwords or passwords crypted with the established passwords
        string password = encryption is ImportEncryption.DefaultPassword
            ? Obfuscation.DefaultPassword
            : (decryptionPassword ?? string.Empty);

        // decrypt the passwords of main accounts
        if (encryption is ImportEncryption.CustomPassword or ImportEncryption.DefaultPassword)
        {
            string cryptedPassword = Sensitive.Reveal(configuration.Credentials.Secret);
            if (!string.IsNullOrEmpty(cryptedPassword))
            {
                try
                {
                    string plainPassword = Obfuscation.DeobfuscateString(cryptedPassword, password);

                    configuration.Credentials = configuration.Credentials with
                    {
                        Secret = Sensitive.From(plainPassword)
                    };
                }
                catch (FormatException)
                {
                    configuration.Credentials = configuration.Credentials with
                    {
                        Type = SecretType.OAuthRefreshToken,
                        Secret = Sensitive.None
                    };
                }
            }
        }
        else if (encryption is ImportEncryption.Excluded)
        {
            // password is not assigned, only username - we need reset credentials type!
            configuration.Credentials = configuration.Credentials with
            {
                Type = SecretType.OAuthRefreshToken,
                Secret = Sensitive.None
            };
        }

        // Cookie tokens follow the same modes as passwords. They are cleared when missing,
        // undecryptable or excluded, and left as read for Plaintext.
        if (configuration is SlackAccountConfiguration slackConfiguration &&
            slackConfiguration.CookieToken is not null)
        {
            if (encryption is ImportEncryption.CustomPassword or ImportEncryption.DefaultPassword)
            {
                var token = Sensitive.Reveal(slackConfiguration.CookieToken);
                // With an empty password nothing is attempted and the token is cleared.
                if (!string.IsNullOrEmpty(token) && !string.IsNullOrEmpty(password))
                {
                    try
                    {
                        slackConfiguration.CookieToken =
                            Sensitive.From(Obfuscation.DeobfuscateString(token, password));
                    }
                    catch (FormatException)
                    {
                        slackConfiguration.CookieToken = Sensitive.None;
                    }
                }
                else
                {
                    slackConfiguration.CookieToken = Sensitive.None;
                }
            }
            else if (encryption is ImportEncryption.Excluded)
            {
                slackConfiguration.CookieToken = Sensitive.None;
            }
        }

        // decrypt passwords of subaccounts
        if (configuration is IBindingAccountConfiguration bindingConfiguration)
        {
            // Subaccounts get the original decryptionPassword, so the DefaultPassword substitution
            // is made again inside each recursive call.
            foreach (var subAccountConfiguration in bindingConfiguration.AccountConfigurations)
            {
                DecryptPasswords(subAccountConfiguration, encryption, decryptionPassword);
            }
        }
    }

    /// <summary>
    /// Parses one imported certificate into Certificate objects. PGP data uses the PGP reader and
    /// any other type goes to the S/MIME loader. Failures are logged and give an empty list rather
    /// than an exception.
    /// </summary>
    protected List<Certificate> GetCertificateCollection(ImportCertificate certificate, ImportEncryption encryption, string decryptionPassword)
    {
        // only can import plaintext passwords or passwords crypted with the established passwords
        string password = encryption == ImportEncryption.DefaultPassword
            ? Obfuscation.DefaultPassword
            : (decryptionPassword ?? string.Empty);

        // decrypt the passwords of certificates
        bool crypted = encryption is ImportEncryption.CustomPassword or ImportEncryption.DefaultPassword;
        var list = new List<Certificate>();
        // Any type other than PGP, including Unknown, takes the S/MIME path.
        if (certificate.Type == CertificateType.PGP)
        {
            try
            {
                // A null result from the reader is treated as no certificates.
                var items = Certificate.ManyFromPGP(new ReadOnlyMemoryStream(certificate.Data), CancellationToken.None);
                list.AddRange(items ?? new List<Certificate>());
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Failed to load PGP certificate from data");
            }
        }
        else
        {
            try
            {
                var list2 = LoadSmimeCertificateCollection(certificate, crypted, password);
                // Every X.509 certificate in the collection, PKCS#12 chain members included,
                // becomes its own Certificate.
                list.AddRange(list2.Cast<X509Certificate2>().Select(x => Certificate.FromX509(x)));
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Failed to load SMIME certificate from data");
            }
        }

        return list;
    }

    /// <summary>
    /// Loads a DER certificate or a PKCS#12 collection, choosing by detected content type. Other
    /// content types give an empty collection. A password is used only when the export is marked
    /// crypted.
    /// </summary>
    protected static X509Certificate2Collection LoadSmimeCertificateCollection(ImportCertificate certificate, bool crypted, string decryptionPassword)
    {
        var list = new X509Certificate2Collection();
        // Detection reads the bytes themselves, so the element's type attribute does not decide
        // between single certificate and PKCS#12 here.
        var type = X509Certificate2.GetCertContentType(certificate.Data);
        if (type == X509ContentType.Cert)
        {
            list.Add(X509CertificateLoader.LoadCertificate(certificate.Data));
        }
        else if (type == X509ContentType.Pfx)
        {
            var passwordToUse = crypted ? decryptionPassword : null;
            try
            {
                // A password is used only when the export is encrypted. Otherwise the PKCS#12 is
                // opened with null.
                list = X509CertificateLoader.LoadPkcs12Collection(certificate.Data, passwordToUse, Certificate.CERTIFICATE_FLAGS, Pkcs12LoaderLimits.Defaults);
            }
            catch (CryptographicException) when (!string.IsNullOrEmpty(passwordToUse))
            {
                // The password sent by the app may not match the key-store password
                // of legacy exports. Retry without a password so the PFX is loaded anyway.
                list = X509CertificateLoader.LoadPkcs12Collection(certificate.Data, null, Certificate.CERTIFICATE_FLAGS, Pkcs12LoaderLimits.Defaults);
            }
        }

        return list;
    }

    /// <summary>
    /// Single-certificate form of LoadSmimeCertificateCollection. For PKCS#12 input it returns the
    /// one certificate that LoadPkcs12 selects. Content types other than Cert or Pfx throw
    /// NotSupportedException.
    /// </summary>
    public static Certificate LoadSmimeCertificate(ImportCertificate certificate, bool crypted, string decryptionPassword)
    {
        var passwordToUse = crypted ? decryptionPassword : null;
        var type = X509Certificate2.GetCertContentType(certificate.Data);

        X509Certificate2 result;
        try
        {
            // Only Cert and Pfx content is supported. Any other type throws before reaching the
            // password retry.
            result = type switch
            {
                X509ContentType.Cert => X509CertificateLoader.LoadCertificate(certificate.Data),
                X509ContentType.Pfx => X509CertificateLoader.LoadPkcs12(
                    certificate.Data, passwordToUse, Certificate.CERTIFICATE_FLAGS,
                    Pkcs12LoaderLimits.Defaults),
                _ => throw new NotSupportedException($"Certification data of type '{type}' not supported.")
            };
        }
        catch (CryptographicException) when (type == X509ContentType.Pfx && !string.IsNullOrEmpty(passwordToUse))
        {
            // The password sent by the app may not match the key-store password
            // of legacy exports. Retry without a password so the PFX is loaded anyway.
            result = X509CertificateLoader.LoadPkcs12(
                certificate.Data, null, Certificate.CERTIFICATE_FLAGS,
                Pkcs12LoaderLimits.Defaults);
        }

        // Wraps the loaded X.509 certificate. Private key access follows the CERTIFICATE_FLAGS
        // used when loading.
        return Certificate.FromX509(result);
    }
}
