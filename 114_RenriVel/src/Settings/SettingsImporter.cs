/*
 * Turns an XML settings document into an ImportResult that holds general settings, quick texts,
 * signatures, templates, categories, accounts, rules, internet calendars, restrictions and
 * certificates, without applying any of them. Import(XmlDocument) checks for an error root and for
 * the settings root, then passes the settings element to Import(XmlNode). That method looks up
 * each section by child name and fills the matching result property only when the section is
 * present, so an absent section leaves its property null. Account elements go through
 * CreateAccount and CreateAccounts, which read protocol children through a namespace manager and
 * build per-protocol configurations, usually grouped under one binding mail account. Small static
 * helpers parse booleans, TLS modes, colors and item types with fallbacks, so many malformed
 * values become defaults instead of stopping the import.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Attachments;
using RenriVel.Common.UI;
using RenriVel.Common.UI.FormsCompat;
using RenriVel.Mail;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;
using RenriVel.Security;
using RenriVel.Settings.Schema;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Snippet.Data;
using RenriVel.Streams;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using static RenriVel.Accounts.SecretType;

namespace RenriVel.Settings
{
    /// <summary>
    /// Holds only a little state: a lazily created key converter, the LimitedSyncDefault flag and
    /// an optional avatar validator. Both are read while parsing, so set them before calling
    /// Import. Subclasses can handle extra protocol types, map lone protocol accounts, or supply
    /// MIME types through the protected virtual members.
    /// </summary>
    public class SettingsImporter
    {
        /// <summary>
        /// Setting keys under general-settings that Import matches and then skips. A startup
        /// password flag or hash in the file is never copied into the result, although an
        /// allow-edit="false" marker for them is still added.
        /// </summary>
        public const string UsePasswordProtectedStartupKey = "UsePasswordProtectedStartup";
        public const string StartupPasswordHashKey = "StartupPasswordHash";
        /// <summary>
        /// Both avatar keys are parsed with GetBool, so values other than true or false become
        /// false.
        /// </summary>
        public const string UseAvatarLookupSettingsKey = "UseAvatarLookup";
        public const string ShowMonogramAvatarsSettingsKey = "ShowMonogramAvatars";
        /// <summary>
        /// Group name given to every calendar that comes from an InternetCalendar element.
        /// </summary>
        public const string InternetCalendarsGroupName = "Internet Calendars";
        /// <summary>
        /// Serves both as the element name that marks a holiday calendar, compared ignoring case,
        /// and as the group name stored for it.
        /// </summary>
        public const string HolidaysGroupName = "Holidays";
        /// <summary>
        /// GetBool compares against this ignoring case, but Import(XmlDocument) compares the
        /// allow-refuse attribute exactly, so allow-refuse="True" gives false there.
        /// </summary>
        public const string TRUE = "true";
        /// <summary>
        /// Appended to a setting name to record that the setting may not be edited; for example a
        /// setting named Theme with allow-edit="false" also stores "Theme-AllowEdit" = false.
        /// </summary>
        public const string ALLOW_EDIT_POSTFIX = "-AllowEdit";
        /// <summary>
        /// Any general setting whose name starts with this prefix reaches the backup branch of the
        /// switch. Only the three keys below are stored, and other names with the prefix are
        /// dropped.
        /// </summary>
        public const string BACKUP_SETTING_PREFIX = "Backup_";
        public const string BACKUP_SETTING_KEY_ENABLED = "Backup_PeriodicBackup";
        public const string BACKUP_SETTING_KEY_FREQUENCY = "Backup_BackupFrequency";
        public const string BACKUP_SETTING_KEY_PRESERVED = "Backup_PreserveLatestBackups";

        /// <summary>
        /// Chosen from the text of accounts/crypted: "plain", "custom" and "yes" map to their
        /// members, and any other text or a missing element maps to Excluded.
        /// </summary>
        public enum ImportEncryption
        {
            Excluded,
            CustomPassword,
            DefaultPassword,
            Plaintext
        }

        /// <summary>
        /// Every collection stays null when its section is missing from the input. Error is set
        /// only when the document root is an error element, and then nothing else is filled.
        /// </summary>
        public class ImportResult
        {
            public string Error { get; set; }

            public bool AllowRefuse { get; set; }

            /// <summary>
            /// Values are bool, int or string depending on the key, plus bool false markers under
            /// keys that end in ALLOW_EDIT_POSTFIX.
            /// </summary>
            public Dictionary<string, object> Settings { get; set; }

            /// <summary>
            /// Each quick text is paired with the overwrite flag read from its attribute.
            /// </summary>
            public List<(Snippet quickText, bool overwrite)> QuickTexts { get; set; }
            
            public List<ImportSignature> Signatures { get; set; }

            /// <summary>
            /// Specifies integration URL where user can edit/delete content directly.
            /// </summary>
            public string QuickTextsUrl { get; set; }

            /// <summary>
            /// Holds the inner markup of the restrictions element, not only its text, and is set
            /// only when that markup is not blank.
            /// </summary>
            public string Restrictions { get; set; }

            public List<ImportCategory> Categories { get; set; }

            /// <summary>
            /// Each entry is either a MailAccountConfiguration that binds nested protocol accounts,
            /// or whatever the virtual CreateAccount hook returns for a lone protocol element.
            /// </summary>
            public List<IAccountConfiguration> Accounts { get; set; }

            /// <summary>
            /// Stays at its default, Excluded, when there is no accounts section, because Excluded
            /// is the first member.
            /// </summary>
            public ImportEncryption Encryption { get; set; }

            public List<ImportRule> Rules { get; set; }

            public List<ImportInternetCalendar> InternetCalendars { get; set; }

            /// <summary>
            /// Specifies integration URL for user to edit/delete content in.
            /// </summary>
            public string SignaturesUrl { get; set; }

            public List<ImportTemplate> Templates { get; set; }

            /// <summary>
            /// Specifies integration URL where user can edit/delete templates directly.
            /// </summary>
            public string TemplatesUrl { get; set; }
            
            public List<ImportCertificate> Certificates { get; set; }

            /// <summary>
            /// True when every collection whose flag is missing from exceptFor is null or empty;
            /// Restrictions and the URL properties are not checked. For example, with exceptFor =
            /// Settings, three settings and every other collection null, the result is true; adding
            /// one rule makes it false.
            /// </summary>
            public bool IsEmptyExceptFor(SettingImport exceptFor)
                => !((!exceptFor.HasFlag(SettingImport.Settings) && Settings?.Count > 0) ||
                     (!exceptFor.HasFlag(SettingImport.QuickTexts) && QuickTexts?.Count > 0) ||
                     (!exceptFor.HasFlag(SettingImport.Signatures) && Signatures?.Count > 0) ||
                     (!exceptFor.HasFlag(SettingImport.Categories) && Categories?.Count > 0) ||
                     (!exceptFor.HasFlag(SettingImport.Accounts) && Accounts?.Count > 0) ||
                     (!exceptFor.HasFlag(SettingImport.Rules) && Rules?.Count > 0) ||
                     (!exceptFor.HasFlag(SettingImport.InternetCalendars) && InternetCalendars?.Count > 0) ||
                     (!exceptFor.HasFlag(SettingImport.Templates) && Templates?.Count > 0) ||
                     (!exceptFor.HasFlag(SettingImport.Certificates) && Certificates?.Count > 0));
        }
        
        /// <summary>
        /// Filled from each rules/rule element. Text fields fall back to an empty string, except
        /// Sieve and Xml, which stay null when their element is missing.
        /// </summary>
        public class ImportRule
        {
            public string Name { get; set; }
            public bool Active { get; set; }
            /// <summary>
            /// Becomes OnSend only when the rule's name element reads OnSend, ignoring case; any
            /// other text, or no element, gives Incoming.
            /// </summary>
            public RuleInvocation Invocation { get; set; }
            public string Sieve { get; set; }
            /// <summary>
            /// Parsed from lowercase scope text: "specifiedaccount" gives Selected, "allaccounts"
            /// gives All, and anything else gives None.
            /// </summary>
            public RuleScope Scope { get; set; }
            public string Account { get; set; }
            /// <summary>
            /// Parsed from lowercase type text; unrecognised or missing text gives Raw.
            /// </summary>
            public RuleType Type { get; set; }
            public string Xml { get; set; }
        }
        
        /// <summary>
        /// Has two shapes. InternetCalendar entries get a new GUID as Name and a localized name,
        /// while holiday entries keep their own Name and have no localized name.
        /// </summary>
        public class ImportInternetCalendar
        {
            public string Name { get; set; }
            public string GroupName { get; set; }
            public string LocalizedName { get; set; }
            public string Url { get; set; }
        }

        public class ImportSignature
        {
            /// <summary>
            /// Gets a type of import containing all signature item properties.
            /// </summary>
            public Snippet Snippet { get; init; }
            
            /// <summary>
            /// Gets a value indicating whether the item should overwrite existing one with the same name. 
            /// </summary>
            public bool Overwrite { get; init; }
            
            /// <summary>
            /// Gets an account or mailbox address this signature should be bound to.
            /// </summary>
            public string Target { get; init; }

            /// <summary>
            /// Gets a list of templates and their flavors the signature should be used for.
            /// </summary>
            /// <remarks>
            /// If target account or mailbox isn't empty, the signature use for is confined only to it.
            /// </remarks>
            public List<(SignatureTemplateType type, string email, string primary)> UseFor { get; internal set; }
            
            /// <summary>
            /// UseFor is left null here and is created only when the first usable UseFor element is
            /// parsed.
            /// </summary>
            public ImportSignature(Snippet snippet, bool overwrite, string target)
            {
                Snippet = snippet;
                Overwrite = overwrite;
                Target = target;
            }
        }
        
        public class ImportTemplate
        {
            /// <summary>
            /// Gets a type of import containing all template item properties.
            /// </summary>
            public Template Template { get; init; }
            
            /// <summary>
            /// Gets a value indicating whether the item should overwrite existing one with the same name. 
            /// </summary>
            public bool Overwrite { get; init; }

            /// <summary>
            /// Gets a list of templates and their flavors the template should be used for.
            /// </summary>
            public List<(SignatureTemplateType type, string email, string primary)> UseFor { get; internal set; }
            
            /// <summary>
            /// As with signatures, UseFor stays null unless at least one usable UseFor element is
            /// found.
            /// </summary>
            public ImportTemplate(Template template, bool overwrite)
            {
                Template = template;
                Overwrite = overwrite;
            }
        }

        /// <summary>
        /// Color holds a 24-bit RGB value from ColorToInt, with no alpha byte, and Shortcut holds a
        /// Keys value cast to int.
        /// </summary>
        public class ImportCategory
        {
            public string Name { get; set; }

            public int Color { get; set; }

            public int Priority { get; set; }

            public int Shortcut { get; set; }

            public bool Localizable { get; set; }

            public bool IsUsedFirtTime { get; set; }

            /// <summary>
            /// Filled by StringToType, so it can be a single type, the five-type combination for
            /// "All", or None.
            /// </summary>
            public ItemType Types { get; set; }

            public ImportCategory(string name, int color, int priority, int shortcut, bool localizable, bool isUsedFirtTime, ItemType types)
            {
                Name = name;
                Color = color;
                Priority = priority;
                Shortcut = shortcut;
                Localizable = localizable;
                IsUsedFirtTime = isUsedFirtTime;
                Types = types;
            }
        }

        /// <summary>
        /// Data is always non-empty decoded base64, because ImportCertificates drops empty or
        /// undecodable entries.
        /// </summary>
        public class ImportCertificate
        {
            public CertificateType Type { get; set; }

            public byte[] Data { get; set; }

            public ImportCertificate(CertificateType type, byte[] data)
            {
                Type = type;
                Data = data;
            }
        }

        /// <summary>
        /// Unknown is only an interim value while parsing; certificates that stay Unknown are not
        /// added to the result.
        /// </summary>
        public enum CertificateType
        {
            Unknown,
            PGP,
            SMIME
        }

        /// <summary>
        /// Created on the first category that is not a system category and reused for later ones.
        /// </summary>
        private KeysConverter keysConverter;

        /// <summary>
        /// Used as the LimitedSyncEnabled default for IMAP and EXCH accounts when the element is
        /// missing or is neither true nor false.
        /// </summary>
        public bool LimitedSyncDefault { get; set; }

        /// <summary>
        /// Called with the decoded avatar bytes. A null validator accepts every avatar, while a
        /// false result drops the bytes and resets the avatar type to 0.
        /// </summary>
        public Func<byte[], bool> AvatarValidator { get; set; }

        /// <summary>
        /// Entry point for a whole document. An error root wins over everything else; otherwise the
        /// settings root is parsed and its allow-refuse attribute is copied onto the result.
        /// </summary>
        public ImportResult Import(XmlDocument xmlDoc)
        {
            // The absolute path only matches when the root element itself is named error.
            string error = xmlDoc.SelectSingleNode("/error")?.InnerText;
            if (error != null)
            {
                return new ImportResult { Error = error };
            }

            // The document indexer returns the first child element named settings, which for a
            // well-formed document can only be the root.
            var settingsNode = xmlDoc["settings"];
            if (settingsNode == null)
            {
                // Without a settings root nothing is parsed, so every collection in the returned
                // result stays null.
                return new ImportResult
                {
                    AllowRefuse = GetBool(xmlDoc.SelectSingleNode("/settings")?.Attributes["allow-refuse"]?.Value)
                };
            }

            var result = Import(settingsNode);
            // Set after parsing because Import(XmlNode) always leaves AllowRefuse false.
            result.AllowRefuse = xmlDoc.SelectSingleNode("/settings")?.Attributes["allow-refuse"]?.Value == TRUE;

            return result;
        }

        /// <summary>
        /// Parses each known section independently, in a fixed order, into one new result. Sections
        /// that are missing leave their properties null, and unknown children of the settings node
        /// are ignored.
        /// </summary>
        public ImportResult Import(XmlNode settingsNode)
        {
            var result = new ImportResult();
            
            var generalSettingsNode = settingsNode.SelectSingleNode("general-settings");

            if (generalSettingsNode != null)
            {
                var settings = result.Settings = new Dictionary<string, object>();

                // Only child elements whose names are in the valid key set are imported; any other
                // element is skipped without a trace.
                var validSettingKeys = GeneralSettings.GetValidSettingKeys(null);
                foreach (XmlNode setting in generalSettingsNode.ChildNodes)
                {
                    if (!validSettingKeys.Contains(setting.Name))
                        continue;

                    // Chooses how to type the value: boolean keys through GetBool, backup keys as
                    // bool or int, startup password keys not at all, and everything else as raw
                    // text.
                    switch (setting.Name)
                    {
                        case "ShowLocalFolders":
                            settings[setting.Name] = GetBool(setting.InnerText);
                            break;

                        case SettingsImporter.UseAvatarLookupSettingsKey:
                        case SettingsImporter.ShowMonogramAvatarsSettingsKey:
                            settings[setting.Name] = GetBool(setting.InnerText);
                            break;

                        case "UseSystemNotificationCenter":
                            settings[setting.Name] = GetBool(setting.InnerText);
                            break;
                        
                        case SettingsImporter.UsePasswordProtectedStartupKey:
                        case SettingsImporter.StartupPasswordHashKey:
                            break;
                        
                        // Placed after the specific cases, so only names that start with the
                        // backup prefix land here. If the inner switch has no match, for example
                        // Backup_BackupFrequency with text "abc", no value is stored, but the
                        // allow-edit marker below still applies.
                        case var backupSetting when setting.Name.StartsWith(BACKUP_SETTING_PREFIX):
                            switch (setting.Name)
                            {
                                case BACKUP_SETTING_KEY_ENABLED:
                                    settings[setting.Name] = GetBool(setting.InnerText);
                                    break;
                                
                                case BACKUP_SETTING_KEY_FREQUENCY when int.TryParse(setting.InnerText, out int frequency):
                                    settings[setting.Name] = frequency;
                                    break;
                                
                                case BACKUP_SETTING_KEY_PRESERVED when int.TryParse(setting.InnerText, out int preserved):
                                    settings[setting.Name] = preserved;
                                    break;
                            }
                            break;

                        // Any other valid key keeps its raw inner text as a string.
                        default:
                            settings[setting.Name] = setting.InnerText;
                            break;
                    }

                    // A missing or unrecognised allow-edit attribute counts as editable. Only an
                    // explicit "false" adds the marker entry, and it is added even for keys whose
                    // value was skipped above.
                    var v = setting.Attributes;
                    var allowEdit = GetBool(v, "allow-edit", true);
                    if (!allowEdit)
                        settings[setting.Name + ALLOW_EDIT_POSTFIX] = false;
                }
            }

            // QuickTexts
            var qutexts = settingsNode.SelectSingleNode("quicktexts");
            // Quick texts and their optional integration URL are read together by
            // ImportQuickTexts.
            if (qutexts != null)
            {
                (result.QuickTexts, result.QuickTextsUrl) = ImportQuickTexts(qutexts);
            }

            String restrictions;
            var restrictionspath = settingsNode.SelectSingleNode("restrictions");
            // The assignment inside the condition captures the inner markup, so nested restriction
            // elements are kept as XML text.
            if (restrictionspath != null && !String.IsNullOrWhiteSpace(restrictions = restrictionspath.InnerXml))
            {
                result.Restrictions = restrictions;
            }

            // Categories
            var categoryNodes = settingsNode.SelectNodes("categories/category");
            if (categoryNodes != null)
            {
                result.Categories = new List<ImportCategory>();
                foreach (XmlNode categoryNode in categoryNodes)
                {
                    // Categories marked as system categories are left out of the import.
                    if (GetBool(categoryNode.SelectSingleNode("isSystemCategory")?.InnerXml))
                        continue;

                    keysConverter ??= new KeysConverter();
                    string name = categoryNode.SelectSingleNode("name")?.InnerText ?? string.Empty;
                    var color = categoryNode.SelectSingleNode("color")?.InnerText ?? string.Empty;
                    // A missing or non-numeric priority becomes 0; the pattern after TryParse
                    // always matches and only copies the parsed value.
                    int priority = int.TryParse(categoryNode.SelectSingleNode("priority")?.InnerText, out int value) && value is var number
                        ? number
                        : 0;
                    // Converts the shortcut text into a Keys value and stores it as an int, using
                    // Keys.None when the converter returns null.
                    int shortcut = (int)(Keys)(keysConverter.ConvertFromString(categoryNode.SelectSingleNode("shortcut")?.InnerText) ?? Keys.None);
                    bool localizable = GetBool(categoryNode.SelectSingleNode("isLocalizable")?.InnerText);
                    var isUsedFirstTime = GetBool(categoryNode.SelectSingleNode("isUsedFirstTime")?.InnerText);
                    var types = StringToType(categoryNode.SelectSingleNode("parentTypes")?.InnerText);
                    // ColorToInt gets the name as well, so a color that cannot be parsed falls
                    // back to a preset chosen from the category name.
                    var category = new ImportCategory(name, ColorToInt(color, name), priority, shortcut, localizable, isUsedFirstTime, types);

                    result.Categories.Add(category);
                }
            }

            // Accounts
            var accountNodes = settingsNode.SelectSingleNode("accounts");
            if (accountNodes != null)
            {
                result.Accounts = new List<IAccountConfiguration>();
                // Read once for the whole accounts section, not once per account.
                result.Encryption = accountNodes.SelectSingleNode("crypted")?.InnerText switch
                {
                    "plain" => ImportEncryption.Plaintext,
                    "custom" => ImportEncryption.CustomPassword,
                    "yes" => ImportEncryption.DefaultPassword,
                    _ => ImportEncryption.Excluded
                };
                var accounts = accountNodes.SelectNodes("account");
                foreach (XmlNode accountnode in accounts)
                {
                    string name = accountnode.SelectSingleNode("AccountName")?.InnerText ?? string.Empty;
                    // Accounts without an AccountName use the operating system user name as their
                    // internal name.
                    if (string.IsNullOrEmpty(name)) name = Environment.UserName;

                    // Queries inside CreateAccount and CreateAccounts use the "accounts" and
                    // "protocol" prefixes, and XPath rejects prefixes that have not been declared,
                    // so these two mappings must exist before any account is parsed.
                    XmlNamespaceManager namespaceManager = new XmlNamespaceManager(accountNodes.OwnerDocument.NameTable);
                    namespaceManager.AddNamespace("accounts", "http://licensing.zaltavik.com/XSD/accounts");
                    namespaceManager.AddNamespace("protocol", "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a");

                    var account = CreateAccount(accountnode, namespaceManager, name);
                    // CreateAccount returns null when the element has neither an Account child nor
                    // a protocol element, or when the lone protocol type is not recognised; such
                    // entries are skipped.
                    if (account == null) continue;
                    result.Accounts.Add(account);
                }
            }

            // Rules
            var rulesNode = settingsNode.SelectSingleNode("rules");
            if (rulesNode != null)
            {
                result.Rules = new List<ImportRule>();
                // Each rule element produces one ImportRule, whatever its content; no field is
                // required.
                foreach (XmlNode ruleNode in rulesNode.SelectNodes("rule"))
                {
                    var rule = new ImportRule();
                    rule.Name = ruleNode.SelectSingleNode("name")?.InnerText ?? string.Empty;
                    rule.Active = GetBool(ruleNode.SelectSingleNode("active")?.InnerText);
                    rule.Invocation = "OnSend".Equals(ruleNode.SelectSingleNode("name")?.InnerText, StringComparison.OrdinalIgnoreCase) ? RuleInvocation.OnSend : RuleInvocation.Incoming;
                    rule.Account = ruleNode.SelectSingleNode("account")?.InnerText ?? string.Empty;
                    // A missing scope element gives a null string, which falls to the default arm,
                    // None.
                    rule.Scope = ruleNode.SelectSingleNode("scope")?.InnerText.ToLower() switch
                    {
                        "specifiedaccount" => RuleScope.Selected,
                        "allaccounts" => RuleScope.All,
                        _ => RuleScope.None
                    };
                    rule.Type = ruleNode.SelectSingleNode("type")?.InnerText.ToLower() switch
                    {
                        "composed" => RuleType.Composed,
                        "blacklist" => RuleType.Blacklist,
                        "whitelist" => RuleType.Whitelist,
                        _ => RuleType.Raw
                    };
                    rule.Sieve = ruleNode.SelectSingleNode("sieve")?.InnerText;
                    rule.Xml = ruleNode.SelectSingleNode("composeXml")?.InnerText;

                    result.Rules.Add(rule);
                }
            }

            // internet calendars
            var calendarsNode = settingsNode.SelectSingleNode("internet-calendars");
            if (calendarsNode != null)
            {
                result.InternetCalendars = new List<ImportInternetCalendar>();
                // Walks every child node, whatever its name; entries whose Address is not an
                // absolute URI are skipped before the element name is checked.
                foreach (XmlNode b in calendarsNode)
                {
                    var value = b.SelectSingleNode("Address")?.InnerText;
                    if (!Uri.TryCreate(value, UriKind.Absolute, out _))
                        continue;

                    // Generic calendars get a random GUID as Name, and the displayed name falls
                    // back to the URL when Name is blank or missing.
                    if (b.Name.Equals("InternetCalendar", StringComparison.OrdinalIgnoreCase))
                    {
                        result.InternetCalendars.Add(new ImportInternetCalendar
                        {
                            Name = Guid.NewGuid().ToString(),
                            GroupName = InternetCalendarsGroupName,
                            LocalizedName = b.SelectSingleNode("Name")?.InnerText is { } name && !string.IsNullOrWhiteSpace(name) ? name : value,
                            Url = value
                        });
                    }
                    else if (b.Name.Equals(HolidaysGroupName, StringComparison.OrdinalIgnoreCase)
                        && b.SelectSingleNode("Name")?.InnerText is { } name
                        && !string.IsNullOrWhiteSpace(name))
                    {
                        // Holiday calendars are added only when their Name is non-blank. That name
                        // becomes the identifying Name, and no localized name is stored.
                        result.InternetCalendars.Add(new ImportInternetCalendar
                        {
                            Name = name,
                            GroupName = HolidaysGroupName,
                            LocalizedName = null,
                            Url = value
                        });
                    }
                }
            }

            // signatures
            var signaturesNode = settingsNode.SelectSingleNode("signatures");
            // Signatures and their optional integration URL are read together by ImportSignatures.
            if (signaturesNode != null)
            {
                (result.Signatures, result.SignaturesUrl) = ImportSignatures(signaturesNode);
            }

            // templates
            var templatesNode = settingsNode.SelectSingleNode("templates");
            // Templates and their optional integration URL are read together by ImportTemplates.
            if (templatesNode != null)
            {
                (result.Templates, result.TemplatesUrl) = ImportTemplates(templatesNode);
            }
            
            // certificates
            var certificatesNode = settingsNode.SelectSingleNode("certificates");
            if (certificatesNode != null)
            {
                // Certificates are decoded here; entries without a known type or with bad base64
                // are dropped.
                result.Certificates = ImportCertificates(certificatesNode);
            }

            return result;
        }

        /// <summary>
        /// Accepts two shapes. An Account child produces a binding MailAccountConfiguration with
        /// nested protocol accounts; otherwise a single protocol element is parsed and handed to
        /// the virtual hook. Returns null when neither shape is present.
        /// </summary>
        private IAccountConfiguration CreateAccount(XmlNode accountnode, XmlNamespaceManager namespaceManager, string accountName)
        {
            var zaltavikNode = accountnode.SelectSingleNode("Account");
            if (zaltavikNode != null)
            {
                // PersonName is the display name on the binding, separate from the internal
                // account name, and it falls back to the user name further down.
                var accountName2 = zaltavikNode.SelectSingleNode("PersonName")?.InnerText ?? string.Empty;

                string notificationAddress = string.Empty;
                var addresses = new List<MailAddress>();
                var bccAddresses = new List<MailAddress>();
                foreach (XmlNode addressnode in zaltavikNode.SelectNodes("Addresses/Address"))
                {
                    var address = addressnode.InnerText;

                    if (string.IsNullOrEmpty(address))
                        continue;

                    // The first non-empty address becomes the notification address and every later
                    // one becomes an alias. For example, addresses A, B and C give notification A
                    // with aliases B and C.
                    if (string.IsNullOrEmpty(notificationAddress))
                        notificationAddress = address;
                    else
                    {
                        // Aliases are parsed with CreateFromDisplay, so display-name forms are
                        // accepted here, unlike the AutoBCC addresses below, which use Create.
                        var alias = MailAddress.CreateFromDisplay(address);
                        addresses.Add(alias);
                    }
                }

                // Keyed by email address, so a repeated email keeps only the last preset read.
                var presets = new Dictionary<string, SigningEncryptionPreset>();
                foreach (XmlNode presetNode in zaltavikNode.SelectNodes("SigningEncryptionPresets/SigningEncryptionPreset"))
                {
                    var email = presetNode.SelectSingleNode("Email")?.InnerText;
                    if (email is null || string.IsNullOrWhiteSpace(email))
                        continue;

                    var encryptMessages = GetBool(presetNode.SelectSingleNode("EncryptMessages")?.InnerText);
                    var signMessages = GetBool(presetNode.SelectSingleNode("SignMessages")?.InnerText);
                    var includeCertificates = GetBool(presetNode.SelectSingleNode("IncludeCertificates")?.InnerText);

                    presets[email] = new SigningEncryptionPreset(signMessages, encryptMessages, includeCertificates);
                }

                foreach (XmlNode bccNode in zaltavikNode.SelectNodes("AutoBCC/Address"))
                {
                    var address = bccNode.InnerText;

                    if (string.IsNullOrEmpty(address))
                        continue;

                    var alias = MailAddress.Create(address);
                    bccAddresses.Add(alias);
                }

                var protocolName = zaltavikNode.SelectSingleNode("ProviderName")?.InnerText ?? string.Empty;
                var loginName = zaltavikNode.SelectSingleNode("LoginName")?.InnerText ?? string.Empty;
                var advancedParameters = zaltavikNode.SelectSingleNode("AdvancedParameters")?.InnerText ?? string.Empty;
                // SaveSentMessageToSentFolder, IncludeInGlobalOperations,
                // UseAliasesFromSubaccounts and UseSeparateFolderTree all default to true when
                // missing or unrecognised.
                var saveSentItems = GetBool(zaltavikNode.SelectSingleNode("SaveSentMessageToSentFolder")?.InnerText, true);
                var password = Sensitive.From(zaltavikNode.SelectSingleNode("Password", namespaceManager)?.InnerText);
                var includeInGlobal = GetBool(zaltavikNode.SelectSingleNode("IncludeInGlobalOperations")?.InnerText, true);
                var useAliasesFromSubaccounts = GetBool(zaltavikNode.SelectSingleNode("UseAliasesFromSubaccounts")?.InnerText, true);
                var useSeparateFolderTree = GetBool(zaltavikNode.SelectSingleNode("UseSeparateFolderTree")?.InnerText, true);
                var authentication = "SSO".Equals(zaltavikNode.SelectSingleNode("Authentication")?.InnerText, StringComparison.OrdinalIgnoreCase)
                    ? AuthenticationSource.Sso
                    : AuthenticationSource.Password;
                // The plain refresh token is preferred; the crypted element is read only when the
                // plain one yields a clear secret.
                Secret<char> oAuthToken = Sensitive.From(zaltavikNode.SelectSingleNode("OAuthRefreshToken")?.InnerText);
                if (Sensitive.IsClear(oAuthToken)) oAuthToken = Sensitive.From(zaltavikNode.SelectSingleNode("CryptedOAuthRefreshToken")?.InnerText);

                if (string.IsNullOrEmpty(accountName2)) accountName2 = Environment.UserName;

                var internalName = accountName;
                var (avatarType, avatar) = ImportAvatar(zaltavikNode);
                // The credentials record whether a password was given, using the same IsClear test
                // that every protocol configuration uses.
                var binding = new MailAccountConfiguration(internalName, accountName2, notificationAddress, default, new CredentialsConfiguration(CredentialsMail, loginName, password, !Sensitive.IsClear(password)), true, includeInGlobal, default) 
                {
                    ProviderName = protocolName,
                    AdvancedParameters = advancedParameters is var parameters && !String.IsNullOrWhiteSpace(parameters) ? parameters : null,
                    SaveToSent = saveSentItems,
                    AvatarType = avatarType,
                    Avatar = avatar
                };
                // The refresh token is attached only when an OAuth helper can be created for the
                // provider name; otherwise it is dropped.
                var canUseOAuth = OAuthHelperBase.CanCreate(protocolName);
                if (canUseOAuth) binding.Credentials = binding.Credentials.SetOAuthRefreshToken(oAuthToken);
                binding.Aliases = addresses.ToArray();
                binding.AutoBcc = bccAddresses.ToArray();
                binding.UseAliasesFromSubaccounts = useAliasesFromSubaccounts;
                binding.Authentication = authentication;
                foreach (var pair in presets)
                    binding.SigningEncryptionPresets.Add(pair.Key, pair.Value);

                var accounts = new List<IAccountConfiguration>();
                // Every protocol element under the account is parsed into this local list before
                // any of them is bound.
                var nodes = zaltavikNode.SelectNodes("protocol:Protocol", namespaceManager);
                var createntpop3 = false;
                IBindableAccountConfiguration createntpop3account = null;
                var createntother = false;
                foreach (XmlNode protocol in nodes)
                {
                    CreateAccounts(accounts, protocol, namespaceManager, accountName);
                }

                // Records the last POP3 configuration seen and whether any IMAP configuration
                // exists, without changing the list during the scan.
                foreach (var account in accounts)
                {
                    if (account is Pop3AccountConfiguration pop3)
                    {
                        createntpop3 = true;
                        createntpop3account = pop3;
                        continue;
                    }

                    if (account is ImapAccountConfiguration)
                        createntother = true;
                }

                // When POP3 and IMAP appear together, the last POP3 configuration is removed and
                // the separate folder tree is turned off. For example, POP3, SMTP and IMAP leave
                // SMTP and IMAP to be bound.
                if (createntpop3 && createntother)
                {
                    if (createntpop3account != null) accounts.Remove(createntpop3account);
                    useSeparateFolderTree = false;
                }

                // Only bindable configurations are attached. Each one receives the binding's UID
                // so it can be linked back to the parent, and non-bindable ones are left out of
                // the result.
                foreach (var account in accounts)
                {
                    if (account is IBindableAccountConfiguration bindableAccount)
                    {
                        bindableAccount.BindingConfigurationUID = binding.ConfigurationUID;
                        binding.AccountConfigurations.Add(account);
                    }
                }

                // The separate folder tree is turned on only when a POP3 account survived and the
                // flag is still true; otherwise the binding keeps its own default.
                if (createntpop3 && useSeparateFolderTree)
                    binding.UseSeparateFolderTree = true;

                // Runs only after every sub-account has been attached, so it sees the final set of
                // configurations.
                AccountUtils.UnifyCredentialsModel(binding);
                return binding;
            }

            // With no Account wrapper, only the first configuration is used. For GDATA, which
            // creates three, only the calendar one reaches the hook, and an unknown type passes
            // null.
            var protocolnode2 = accountnode.SelectSingleNode("protocol:Protocol", namespaceManager);
            if (protocolnode2 != null)
            {
                var accounts = new List<IAccountConfiguration>();
                CreateAccounts(accounts, protocolnode2, namespaceManager, accountName);
                var account = accounts.FirstOrDefault();
                return CreateAccount(account);
            }

            return null;
        }

        /// <summary>
        /// Converts an account created from a lone protocol node into a specific account type.
        /// </summary>
        protected virtual IAccountConfiguration CreateAccount(IAccountConfiguration loneProtocolAccount)
            => loneProtocolAccount;

        /// <summary>
        /// The base hook returns null, so a template attachment without a contentType element ends
        /// up with an empty content type unless a subclass supplies one.
        /// </summary>
        protected virtual string MimeTypeFromFilename(string filename)
            => null;

        /// <summary>
        /// Reads the fields every protocol shares, including avatar and TLS settings, then passes
        /// them to the virtual overload that chooses the configuration type.
        /// </summary>
        private void CreateAccounts(List<IAccountConfiguration> accounts, XmlNode protocol, XmlNamespaceManager namespaceManager, string name)
        {
            var type = protocol.SelectSingleNode("protocol:Type", namespaceManager)?.InnerText ?? string.Empty;
            var server = protocol.SelectSingleNode("protocol:Server", namespaceManager)?.InnerText ?? string.Empty;
            // Port stays null when missing or non-numeric, so the protocol branches can apply
            // their own default port.
            var port = int.TryParse(protocol.SelectSingleNode("protocol:Port", namespaceManager)?.InnerText, out int parsedPort)
                ? parsedPort
                : (int?) null;
            var encryption = protocol.SelectSingleNode("protocol:Encryption", namespaceManager)?.InnerText ?? string.Empty;
            // DomainRequired counts as true only for the text "on", ignoring case.
            var domainrequired = "on".Equals(protocol.SelectSingleNode("protocol:DomainRequired", namespaceManager)?.InnerText, StringComparison.OrdinalIgnoreCase);
            var username = protocol.SelectSingleNode("protocol:LoginName", namespaceManager)?.InnerText ?? string.Empty;
            var password = Sensitive.From(protocol.SelectSingleNode("accounts:Password", namespaceManager)?.InnerText);
            var ssl = protocol.SelectSingleNode("protocol:SSL", namespaceManager)?.InnerText ?? string.Empty;
            var enabled = GetBool(protocol.SelectSingleNode("accounts:Enabled", namespaceManager)?.InnerText, true);
            // Dedicated is used unless CredentialsMode reads UseBindingAccount or Anonymous; any
            // other text keeps Dedicated.
            var credentialsMode = CredentialsModelTypes.Dedicated;
            if (protocol.SelectSingleNode("accounts:CredentialsMode", namespaceManager)?.InnerXml is { } mode)
            {
                if (mode.Equals("UseBindingAccount", StringComparison.OrdinalIgnoreCase))
                    credentialsMode = CredentialsModelTypes.Binding;
                else if (mode.Equals("Anonymous", StringComparison.OrdinalIgnoreCase))
                    credentialsMode = CredentialsModelTypes.Anonymous;
            }

            // The ssl flag is applied after the encryption name, so it can override it.
            var tlsType = GetTlsType(encryption, ssl);
            var (avatarType, avatar) = ImportAvatar(protocol);
            CreateAccounts(accounts, protocol, namespaceManager, name, type, server, port, domainrequired, username, password, enabled, credentialsMode, tlsType, avatarType, avatar);
        }

        /// <summary>
        /// Dispatches on the protocol type name, ignoring case. An unrecognised type adds nothing
        /// to the list, and a subclass can override this to handle more types.
        /// </summary>
        protected virtual void CreateAccounts(List<IAccountConfiguration> accounts, XmlNode protocol, XmlNamespaceManager namespaceManager, string name, string type, string server,
            int? port, bool domainrequired, string username, Secret<char> password, bool enabled, CredentialsModelTypes credentialsMode, TlsType tlsType, int? avatarType, byte[] avatar)
        {
            if (type.Equals("SMTP", StringComparison.InvariantCultureIgnoreCase))
            {
                // SMTP uses port 587 when none is given, and it takes no avatar.
                var smtpconfig = new SmtpAccountConfiguration(name, new CredentialsConfiguration(CredentialsMail, username, password, !Sensitive.IsClear(password)), enabled, 0,
                    server, port ?? 587, tlsType, credentialsMode);
                accounts.Add(smtpconfig);
            }
            else if (type.Equals("IMAP", StringComparison.InvariantCultureIgnoreCase))
            {
                // IMAP uses port 143 when none is given, whatever the TLS type.
                var imapconfig = new ImapAccountConfiguration(name, new CredentialsConfiguration(CredentialsMail, username, password, !Sensitive.IsClear(password)), enabled, 0,
                    server, port ?? 143, tlsType, credentialsMode, new NotificationSettingCollection())
                {
                    AvatarType = avatarType,
                    Avatar = avatar
                };
                // Extra tag options are read only when the server type reads Gmail, ignoring case;
                // they can only be switched on here, never off.
                if (protocol.SelectSingleNode("accounts:ServerType", namespaceManager)?.InnerText is { } serverType &&
                    serverType.Equals("Gmail", StringComparison.OrdinalIgnoreCase))
                {
                    imapconfig.ServerType = ImapServerType.Gmail;
                    if (GetBool(protocol.SelectSingleNode("accounts:GmailSpecialTags/HideTagImportant", namespaceManager)?.InnerText))
                        imapconfig.GmailSpecialTags.HideTagImportant = true;

                    if (GetBool(protocol.SelectSingleNode("accounts:GmailSpecialTags/HideTagImportantManualMode", namespaceManager)?.InnerText))
                        imapconfig.GmailSpecialTags.HideTagImportantManualMode = true;
                }

                // ShowLocalTagsOnly is considered only when the server is marked as supporting
                // tags.
                if (GetBool(protocol.SelectSingleNode("accounts:ServerSupportsTags", namespaceManager)?.InnerText))
                {
                    imapconfig.ServerSupportsTags = true;

                    if (GetBool(protocol.SelectSingleNode("accounts:ShowLocalTagsOnly", namespaceManager)?.InnerText))
                        imapconfig.ShowLocalTagsOnly = true;
                }

                // The window is stored as ticks. For example 864000000000 gives one day, while a
                // missing, non-numeric or non-positive value gives 14 days.
                if (GetBool(protocol.SelectSingleNode("accounts:LimitedSyncEnabled", namespaceManager)?.InnerText, LimitedSyncDefault))
                {
                    imapconfig.LimitedSyncEnabled = true;
                    if (long.TryParse(protocol.SelectSingleNode("accounts:LimitedSyncWindow", namespaceManager)?.InnerText, out long window) && window > 0)
                        imapconfig.LimitedSyncWindow = TimeSpan.FromTicks(window);
                    else
                        imapconfig.LimitedSyncWindow = TimeSpan.FromDays(14);
                }

                // Folder paths are read only when autodetection is explicitly turned off; missing
                // path elements leave those paths null.
                if (!GetBool(protocol.SelectSingleNode("accounts:AutodetectFolderNames", namespaceManager)?.InnerText, true))
                {
                    imapconfig.AutodetectFolderNames = false;
                    imapconfig.AllPath = protocol.SelectSingleNode("accounts:AllPath", namespaceManager)?.InnerText;
                    imapconfig.SentPath = protocol.SelectSingleNode("accounts:SentPath", namespaceManager)?.InnerText;
                    imapconfig.DraftsPath = protocol.SelectSingleNode("accounts:DraftsPath", namespaceManager)?.InnerText;
                    imapconfig.TrashPath = protocol.SelectSingleNode("accounts:TrashPath", namespaceManager)?.InnerText;
                    imapconfig.SpamPath = protocol.SelectSingleNode("accounts:SpamPath", namespaceManager)?.InnerText;
                    imapconfig.ArchivePath = protocol.SelectSingleNode("accounts:ArchivePath", namespaceManager)?.InnerText;
                }

                accounts.Add(imapconfig);
            }
            else if (type.Equals("POP3", StringComparison.InvariantCultureIgnoreCase))
            {
                // Leaving messages on the server and removing them on delete default to true. A
                // missing or non-numeric day count becomes -1.
                var leavemessage = GetBool(protocol.SelectSingleNode("protocol:LeaveMessagesOnServer", namespaceManager)?.InnerText, true);
                var removeonretrieve = GetBool(protocol.SelectSingleNode("protocol:RemoveWhenDeleted", namespaceManager)?.InnerText, true);
                var removeafter = int.TryParse(protocol.SelectSingleNode("protocol:DeleteMessageInDays", namespaceManager)?.InnerText, out int res) ? res : -1;
                // Without an explicit port, POP3 uses 110 when TLS is None and 995 for any other
                // TLS type.
                var pop3config = new Pop3AccountConfiguration(name, new CredentialsConfiguration(CredentialsMail, username, password, !Sensitive.IsClear(password)), enabled, 0,
                    server, port ?? (tlsType == TlsType.None ? 110 : 995), tlsType, credentialsMode, 
                    leavemessage, removeafter, removeonretrieve, new NotificationSettingCollection());
                accounts.Add(pop3config);
            }
            else if (type.Equals("DeltaSync", StringComparison.InvariantCultureIgnoreCase))
            {
                // The DeltaSync type maps to an AirSync configuration that takes the server string
                // and no port.
                var asConfig = new AirSyncAccountConfiguration(name, new CredentialsConfiguration(CredentialsMail, username, password, !Sensitive.IsClear(password)), enabled, server, 0)
                {
                    AvatarType = avatarType,
                    Avatar = avatar,
                    AccountCredentialsModel = credentialsMode
                };
                accounts.Add(asConfig);
            }
            else if (type.Equals("EXCH", StringComparison.InvariantCultureIgnoreCase))
            {
                var exchconfig = new ExchangeAccountConfiguration(name, new CredentialsConfiguration(CredentialsMail, username, password, !Sensitive.IsClear(password)), enabled, server, 0)
                {
                    AccountCredentialsModel = credentialsMode
                };
                // Limited sync is handled the same way as for IMAP, with a 14-day fallback window.
                if (GetBool(protocol.SelectSingleNode("accounts:LimitedSyncEnabled", namespaceManager)?.InnerText, LimitedSyncDefault))
                {
                    exchconfig.LimitedSyncEnabled = true;
                    if (long.TryParse(protocol.SelectSingleNode("accounts:LimitedSyncWindow", namespaceManager)?.InnerText, out long window) && window > 0)
                        exchconfig.LimitedSyncWindow = TimeSpan.FromTicks(window);
                    else
                        exchconfig.LimitedSyncWindow = TimeSpan.FromDays(14);
                }

                accounts.Add(exchconfig);
            }
            else if (type.Equals("EXCH-OAB", StringComparison.InvariantCultureIgnoreCase))
            {
                // The EXCH-OAB type maps to an address book configuration that takes the server
                // string, the avatar and the credentials mode.
                var oabConfig = new OabAccountConfiguration(name, new CredentialsConfiguration(CredentialsMail, username, password, !Sensitive.IsClear(password)), enabled, server, 0)
                {
                    AvatarType = avatarType,
                    Avatar = avatar,
                    AccountCredentialsModel = credentialsMode
                };
                accounts.Add(oabConfig);
            }
            else if (type.Equals("GDATA", StringComparison.InvariantCultureIgnoreCase))
            {
                // One GDATA element produces three configurations: calendar, contacts and
                // settings. All of them use OAuth credentials with no password.
                var gdataconfig = new GdataCalendarAccountConfiguration(
                    name, new CredentialsConfiguration(CredentialsOAuth, username, Sensitive.None, false), enabled, 0
                )
                {
                    AvatarType = avatarType,
                    Avatar = avatar,
                    AccountCredentialsModel = credentialsMode
                };
                accounts.Add(gdataconfig);

                // Contacts copies the calendar's avatar; the settings configuration below gets no
                // avatar.
                var gdataconfig2 = new GdataContactsAccountConfiguration(
                    name, new CredentialsConfiguration(CredentialsOAuth, username, Sensitive.None, false), enabled, 0
                )
                {
                    AvatarType = gdataconfig.AvatarType,
                    Avatar = gdataconfig.Avatar,
                    AccountCredentialsModel = credentialsMode
                };
                accounts.Add(gdataconfig2);

                var gdataconfig3 = new GdataSettingsAccountConfiguration(
                    name, new CredentialsConfiguration(CredentialsOAuth, username, Sensitive.None, false), enabled, 0
                )
                {
                    AccountCredentialsModel = credentialsMode
                };
                // A missing element counts as true; an explicit false only skips this assignment
                // and leaves the configuration's own default.
                if (GetBool(protocol.SelectSingleNode("accounts:ShowRandomColorForLabelsWithoutColor", namespaceManager)?.InnerText, true))
                    gdataconfig3.ShowRandomColorForLabelsWithoutColor = true;

                accounts.Add(gdataconfig3);
            }
        }

        /// <summary>
        /// Reads AvatarType, and reads avatar bytes only when that type is -1. An unparsable type
        /// gives null for both values.
        /// </summary>
        private (int? avatarType, byte[] avatar) ImportAvatar(XmlNode node)
        {
            int? avatarType = default;
            byte[] avatar = null;
            if (node.SelectSingleNode("AvatarType")?.InnerText is { } avatarTypeRaw &&
                !String.IsNullOrWhiteSpace(avatarTypeRaw) &&
                int.TryParse(avatarTypeRaw, out int avatarTypeParsed))
            {
                avatarType = avatarTypeParsed;

                if (avatarType == -1 &&
                    node.SelectSingleNode("Avatar")?.InnerText is { } avatarRaw &&
                    !String.IsNullOrWhiteSpace(avatarRaw))
                {
                    // The base64 text length is an upper bound on the decoded size; for example
                    // "AAAA" has 4 characters and decodes to 3 bytes, so the rented buffer is
                    // always large enough.
                    var buffer = ArrayPool<byte>.Shared.Rent(avatarRaw.Length);
                    var span = buffer.AsSpan();
                    // When decoding fails, avatar stays null while avatarType stays -1.
                    if (Convert.TryFromBase64String(avatarRaw, span, out var importedLength))
                    {
                        var importedBuffer = span[..importedLength].ToArray();
                        // The != false test means a null validator counts as acceptance; a
                        // rejection keeps no bytes and resets the type to 0.
                        if (AvatarValidator?.Invoke(importedBuffer) != false)
                            avatar = importedBuffer;
                        else
                            avatarType = 0;
                    }
                    // The buffer goes back to the pool on every path, after the decoded bytes have
                    // been copied into their own array.
                    ArrayPool<byte>.Shared.Return(buffer);
                }
            }

            return (avatarType, avatar);
        }

        /// <summary>
        /// Each signature needs name, allow-edit and overwrite attributes, or it is skipped.
        /// Returns the parsed list together with the section's url attribute, which may be null.
        /// </summary>
        public (List<ImportSignature>, string) ImportSignatures(XmlNode signaturesNode)
        {
            var signatures = new List<ImportSignature>();
            
            foreach (XmlNode signature in signaturesNode.SelectNodes("signature"))
            {
                if (signature.Attributes["name"] ==  null
                    || signature.Attributes["allow-edit"] == null
                    || signature.Attributes["overwrite"] == null)
                    continue;

                var name = signature.Attributes["name"].Value ?? string.Empty;
                var allowEdit = GetBool(signature.Attributes["allow-edit"]?.Value);
                var overwrite = GetBool(signature.Attributes["overwrite"]?.Value);
                // The indexer returns the first child element with that name, so a missing content
                // or styles element gives an empty string.
                var content = signature["content"]?.InnerText ?? string.Empty;
                var styles = signature["styles"]?.InnerText ?? string.Empty;

                // The targetMail attribute is optional, so the target can be null.
                var importSignature = new ImportSignature(new Snippet(SnippetType.Signature, name, allowEdit, content, styles), overwrite, signature.Attributes["targetMail"]?.Value);
                foreach (XmlNode usage in signature.SelectNodes("UseFor"))
                {
                    // A missing type attribute gives null and falls through to the sentinel -1.
                    // UseFor entries with the sentinel are skipped, so only new, reply and forward
                    // are kept.
                    var type = usage.Attributes["type"]?.Value.ToLower() switch
                    {
                        "new" => SignatureTemplateType.New,
                        "reply" => SignatureTemplateType.Reply,
                        "forward" => SignatureTemplateType.Forward,
                        _ => (SignatureTemplateType) (-1)
                    };

                    if ((int) type < 0)
                        continue;

                    var email = usage.InnerText;
                    var primary = usage.Attributes["primaryEmailAddress"]?.Value;
                    
                    (importSignature.UseFor ??= new()).Add((type, email, primary));
                }

                signatures.Add(importSignature);
            }

            return (signatures, signaturesNode.Attributes["url"]?.Value);
        }
        
        /// <summary>
        /// Only a non-blank name attribute is required here, unlike signatures and quick texts;
        /// missing allow-edit or overwrite attributes read as false.
        /// </summary>
        public (List<ImportTemplate>, string) ImportTemplates(XmlNode templatesNode)
        {
            var templates = new List<ImportTemplate>();
            
            foreach (XmlNode template in templatesNode.SelectNodes("template"))
            {
                var name = template.Attributes["name"]?.Value;
                if (String.IsNullOrWhiteSpace(name))
                    continue;

                var allowEdit = GetBool(template.Attributes["allow-edit"]?.Value);
                var overwrite = GetBool(template.Attributes["overwrite"]?.Value);
                var content = template["content"]?.InnerText ?? string.Empty;
                var fontFamily = template["fontFamily"]?.InnerText;
                // Blank or missing font family falls back to Tahoma, and a missing or non-numeric
                // size falls back to 12.
                if (string.IsNullOrWhiteSpace(fontFamily))
                    fontFamily = "Tahoma";

                var fontSize = 12;
                if (int.TryParse(template["fontSize"]?.InnerText, out var size))
                    fontSize = size;

                var fontBold = GetBool(template["fontIsBold"]?.InnerText);
                var fontItalic = GetBool(template["fontIsItalic"]?.InnerText);
                // CreateColor returns null for blank text and White for text with no #RRGGBB
                // pattern.
                var textColor = CreateColor(template["textColor"]?.InnerText, System.Drawing.Color.White);
                var backgroundColor = CreateColor(template["backgroundColor"]?.InnerText, System.Drawing.Color.White);
                var backgroundImage = template["backgroundImage"]?.InnerText;
                var subject = template["subject"]?.InnerText ?? string.Empty;
                var toAddress = template["to"]?.InnerText ?? string.Empty;
                var ccAddress = template["cc"]?.InnerText ?? string.Empty;
                var bccAddress = template["bcc"]?.InnerText ?? string.Empty;
                var styles = template["styles"]?.InnerText ?? string.Empty;

                var attachments = new List<IAttachment>();
                foreach (XmlNode attachemntNode in template.SelectNodes("attachments/attachment"))
                {
                    var filename = attachemntNode["filename"].InnerText;
                    // Content type falls back first to the virtual MimeTypeFromFilename hook and
                    // then to an empty string.
                    var type = attachemntNode["contentType"]?.InnerText ?? MimeTypeFromFilename(filename) ?? string.Empty;
                    var contentId = attachemntNode["contentId"]?.InnerText;
                    if (String.IsNullOrWhiteSpace(contentId)) contentId = null;

                    byte[] data = null;
                    var raw = attachemntNode["attachmentData"]?.InnerText ?? string.Empty;
                    // Decodes through a pooled buffer as ImportAvatar does; an attachment whose
                    // data is invalid or empty is skipped.
                    var buffer = ArrayPool<byte>.Shared.Rent(raw.Length);
                    var span = buffer.AsSpan();
                    if (Convert.TryFromBase64String(raw, span, out var importedLength))
                        data = span[..importedLength].ToArray();
                    ArrayPool<byte>.Shared.Return(buffer);

                    if (data == null || data.Length == 0)
                        continue;

                    // The copied bytes are wrapped in a stream and added as an attachment with a
                    // default first argument and an empty second string.
                    var f = new ScatteredMemoryStream(data);
                    attachments.Add(new AttachmentComposer(default, filename, string.Empty, f, null, type) { ContentId = contentId });
                }

                var importTemplate = new ImportTemplate(new Template(name, allowEdit, content, styles, toAddress, ccAddress, bccAddress, subject, fontFamily, 
                    fontSize, fontBold, fontItalic, textColor, backgroundColor, backgroundImage, attachments), overwrite);
                // Template usages sit under addresses/UseFor, while signature usages are direct
                // UseFor children.
                foreach (XmlNode usage in template.SelectNodes("addresses/UseFor"))
                {
                    var type = usage.Attributes["type"]?.Value.ToLower() switch
                    {
                        "new" => SignatureTemplateType.New,
                        "reply" => SignatureTemplateType.Reply,
                        "forward" => SignatureTemplateType.Forward,
                        _ => (SignatureTemplateType) (-1)
                    };

                    if ((int) type < 0)
                        continue;

                    var email = usage.InnerText;
                    var primary = usage.Attributes["primaryEmailAddress"]?.Value;
                    
                    (importTemplate.UseFor ??= new()).Add((type, email, primary));
                }

                templates.Add(importTemplate);
            }

            return (templates, templatesNode.Attributes["url"]?.Value);
        }
        
        /// <summary>
        /// Same three required attributes as signatures. Content comes from the element's own text
        /// rather than a content child, and the url attribute is returned as the second value.
        /// </summary>
        public (List<(Snippet quickText, bool overwrite)>, string) ImportQuickTexts(XmlNode quickTextsNode)
        {
            var quickTexts = new List<(Snippet quickText, bool overwrite)>();
            
            foreach (XmlNode quickText in quickTextsNode.SelectNodes("quicktext"))
            {
                if (quickText.Attributes["name"] ==  null
                    || quickText.Attributes["allow-edit"] == null
                    || quickText.Attributes["overwrite"] == null)
                    continue;

                var name = quickText.Attributes["name"].Value;
                var allowEdit = GetBool(quickText.Attributes["allow-edit"]?.Value);
                var overwrite = GetBool(quickText.Attributes["overwrite"]?.Value);

                string content = string.Empty;
                string styles = string.Empty;

                // With exactly two child nodes, the text node becomes the content and a styles
                // element supplies the styles. Any other shape, for example text only, puts all
                // inner text into the content and leaves styles empty.
                if (quickText.ChildNodes.Count == 2)
                {
                    var childNodes = quickText.ChildNodes.Cast<XmlNode>();
                    content = childNodes.Where(n => n.NodeType == XmlNodeType.Text).FirstOrDefault()?.InnerText ?? string.Empty;
                    styles = childNodes.Where(n => n.NodeType == XmlNodeType.Element && n.Name == "styles").FirstOrDefault()?.InnerText ?? string.Empty;
                }
                else
                {
                    content = quickText.InnerText;
                }

                var import = new Snippet(SnippetType.InlineSnippet, name, allowEdit, content, styles);

                quickTexts.Add((import, overwrite));

            }

            return (quickTexts, quickTextsNode.Attributes["url"]?.Value);
        }
        
        /// <summary>
        /// Only certificates whose type attribute reads pgp or smime, ignoring case, are kept, and
        /// only when their text decodes to non-empty bytes.
        /// </summary>
        public List<ImportCertificate> ImportCertificates(XmlNode certificatesNode)
        {
            var certificates = new List<ImportCertificate>();
            
            foreach (XmlNode certificate in certificatesNode.SelectNodes("certificate"))
            {
                if (certificate.Attributes["type"] == null)
                    continue;

                var type = CertificateType.Unknown;
                var typeAttribute = certificate.Attributes["type"].Value;
                if (typeAttribute.Equals("pgp", StringComparison.OrdinalIgnoreCase))
                    type = CertificateType.PGP;
                else if (typeAttribute.Equals("smime", StringComparison.OrdinalIgnoreCase))
                    type = CertificateType.SMIME;
                
                if (type == CertificateType.Unknown)
                {
                    continue;
                }

                byte[] raw;
                try
                {
                    // FromBase64String throws on malformed input; the catch drops only that
                    // certificate and keeps the loop going.
                    raw = Convert.FromBase64String(certificate.InnerText);
                }
                catch
                {
                    continue;
                }
                
                if (raw.Length == 0)
                {
                    continue;
                }

                var imported = new ImportCertificate(type, raw);
                certificates.Add(imported);
            }

            return certificates;
        }

        /// <summary>
        /// Returns null for blank text, the given default when no # followed by six letters or
        /// digits is found, and otherwise an opaque color.
        /// </summary>
        private static System.Drawing.Color? CreateColor(string hex, System.Drawing.Color defaultColor)
        {
            if (string.IsNullOrWhiteSpace(hex))
                return null;

            Regex regexHexValue = new Regex(@"#[A-Za-z0-9]{6}");

            var match = regexHexValue.Match(hex);
            if (match.Success)
            {
                var decimalColor = 0;
                var pow = 1;
                // Reads the characters at positions one to six of the input, last to first, with
                // rising powers of 16. For "#FF8000", 8 at position three gives 32768 and the two
                // Fs give 983040 and 15728640, which adds up to 0xFF8000.
                for (var i = 6; i > 0; i--)
                {
                    var digit = char.ToUpperInvariant(hex[i]);
                    // Digits keep their value, A to E map to 10 to 14, and any other letter counts
                    // as 15.
                    var decimalPart = char.IsNumber(digit) ? int.Parse(digit.ToString()) : digit.Equals('A') ? 10 : digit.Equals('B') ? 11 : digit.Equals('C') ? 12 : digit.Equals('D') ? 13 : digit.Equals('E') ? 14 : 15;

                    decimalColor += (pow * decimalPart);
                    pow *= 16;
                }

                // ORing in 0xFF000000 sets the alpha byte, so the result is always fully opaque.
                return System.Drawing.Color.FromArgb((decimalColor | unchecked((int) 0xFF000000)));
            }

            return defaultColor;
        }

        /// <summary>
        /// Returns the default when the attribute is missing or has no value.
        /// </summary>
        private static string GetString(XmlAttributeCollection attributes, string name, string defaultValue = null)
        {
            if (attributes[name] is { } attr && attr.Value is { } value)
                return value;
            return defaultValue;
        }

        private static bool GetBool(XmlAttributeCollection attributes, string name, bool defaultValue)
            => GetBool(GetString(attributes, name), defaultValue);

        /// <summary>
        /// Accepts only true or false, ignoring case. Anything else, including null, "yes" or "1",
        /// returns the default.
        /// </summary>
        private static bool GetBool(string value, bool defaultValue = false)
        {
            if (TRUE.Equals(value, StringComparison.OrdinalIgnoreCase))
                return true;
            if ("false".Equals(value, StringComparison.OrdinalIgnoreCase))
                return false;
            return defaultValue;
        }

        /// <summary>
        /// First maps the encryption name: NONE, AUTO, TLS and SSL, with anything else becoming
        /// Auto. Then ssl "on" forces Ssl3 and "off" forces Auto; for example encryption TLS with
        /// ssl off gives Auto.
        /// </summary>
        private static TlsType GetTlsType(string tls, string ssl)
        {
            TlsType type;
            if (tls.Equals("NONE", StringComparison.InvariantCultureIgnoreCase))
                type = TlsType.None;
            else if (tls.Equals("AUTO", StringComparison.InvariantCultureIgnoreCase))
                type = TlsType.Auto;
            else if (tls.Equals("TLS", StringComparison.InvariantCultureIgnoreCase))
                type = TlsType.Tls12;
            else if (tls.Equals("SSL", StringComparison.InvariantCultureIgnoreCase))
                type = TlsType.Ssl3;
            else
                type = TlsType.Auto;

            if (ssl.Equals("on", StringComparison.InvariantCultureIgnoreCase))
                type = TlsType.Ssl3;
            else if (ssl.Equals("off", StringComparison.InvariantCultureIgnoreCase))
                type = TlsType.Auto;

            return type;
        }

        /// <summary>
        /// Blank input gives None, and the named forms are matched ignoring case, with "All"
        /// combining five types. Other text goes to Enum.TryParse, which is case-sensitive and also
        /// accepts numbers or comma-separated member names, and anything that still fails gives
        /// None.
        /// </summary>
        internal static ItemType StringToType(string type)
        {
            if (string.IsNullOrWhiteSpace(type))
                return ItemType.None;

            if (type.Equals("All", StringComparison.OrdinalIgnoreCase))
                return ItemType.Contact | ItemType.Events | ItemType.Mail | ItemType.Tasks | ItemType.Note;
            if (type.Equals("Contact", StringComparison.OrdinalIgnoreCase))
                return ItemType.Contact;
            if (type.Equals("Event", StringComparison.OrdinalIgnoreCase))
                return ItemType.Events;
            if (type.Equals("Mail", StringComparison.OrdinalIgnoreCase))
                return ItemType.Mail;
            if (type.Equals("Task", StringComparison.OrdinalIgnoreCase))
                return ItemType.Tasks;
            if (type.Equals("Note", StringComparison.OrdinalIgnoreCase))
                return ItemType.Note;
            if (type.Equals("None", StringComparison.OrdinalIgnoreCase))
                return ItemType.None;

            if (Enum.TryParse<ItemType>(type, out var t)) return t;

            return ItemType.None;
        }

        /// <summary>
        /// Parses the color, and on any exception uses the pseudo-random preset chosen from the
        /// name. Both paths mask with 0xffffff to drop alpha; for example ARGB 0xFFFF8000 becomes
        /// 0xFF8000.
        /// </summary>
        internal static int ColorToInt(string color, string name)
        {
            try
            {
                var c = color.FromHtml();
                return c.ToArgb() & 0xffffff;
            }
            catch
            {
                var c = ColorPreset.GetPseudoRandomDefault(name).BaseColor;
                return c.ToArgb() & 0xffffff;
            }
        }
    }
}
