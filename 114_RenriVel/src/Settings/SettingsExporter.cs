/*
 * Serializes the application's configuration into one XML settings document: general settings and
 * restrictions, signatures, quick texts, templates, categories, rules, quick actions, search
 * folders, shortcuts, accounts with their protocols, and certificates. The caller sets the public
 * flags and Explicit lists first. Export then writes a header comment, lets WriteSettings run each
 * section writer in a fixed order against the same XmlWriter, and closes the document. The account
 * pass also collects the certificates found for account addresses, and the certificate section
 * reads that list afterwards. Static helpers turn single signatures, quick texts and templates
 * into sync payload fragments, and ExportToEMSyncAsync compresses, encrypts and uploads a whole
 * export.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using RenriVel.Attachments;
using RenriVel.Categories;
using RenriVel.Filters;
using RenriVel.Filters.UserRules;
using RenriVel.Mail;
using RenriVel.Protocols.Gdata;
using RenriVel.Security;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Streams;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Application;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using System.Drawing;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

using Snippet = RenriVel.Storage.Application.Snippet.Snippet;
using Template = RenriVel.Storage.Application.Template.Template;

namespace RenriVel.Settings
{
    /// <summary>
    /// Holds the export options and the stores the sections are read from. A subclass supplies the
    /// brand, the platform, web calendar handling and the text encryption used for passwords and
    /// tokens.
    /// </summary>
    public abstract class SettingsExporter
    {
        /// <summary>
        /// Stage passed to ReportProgress. Only general settings, categories, rules and accounts
        /// report progress; the other sections write without it.
        /// </summary>
        public enum Stage
        {
            Settings,
            Categoroies,
            Rules,
            Accounts,
        }

        #region Configuration flags

        /// <summary>
        /// Writes both the general-settings and the restrictions blocks inside the settings
        /// element.
        /// </summary>
        public bool ExportSettings { get; set; }
        public bool ExportRestrictions { get; set; }

        /// <summary>
        /// One switch for signatures and templates together. None writes neither,
        /// ReferencedByAccountsOnly writes only those assigned to an address of the exported mail
        /// accounts, and any other value writes all of them. IncludeSignatures and IncludeTemplates
        /// then choose which of the two kinds take part.
        /// </summary>
        public ExportSet ExportSignaturesAndTemplates { get; set; }
        /// <summary>
        /// Applies to both the mail account avatar and the avatars of protocol configurations;
        /// false writes neither AvatarType nor picture data.
        /// </summary>
        public bool IncludeAvatars { get; set; } = true;
        public bool IncludeTemplates { get; set; } = true;
        public bool IncludeSignatures { get; set; } = true;
        /// <summary>
        /// The two Uses flags decide whether UseFor entries, which list the addresses and roles a
        /// signature or template is assigned to, are written with each item.
        /// </summary>
        public bool IncludeSignatureUses { get; set; } = true;
        public bool IncludeTemplateUses { get; set; } = true;

        /// <summary>
        /// None writes no certificates, even when a plan has entries. ReferencedByAccountsOnly
        /// takes the certificates found for the addresses of the exported mail accounts. Any other
        /// value takes all stored certificates unless ExplicitCertificates is set.
        /// </summary>
        public ExportSet ExportCertificates { get; set; }
        /// <summary>
        /// Read by WriteCertificates only when no plan is passed; BuildCertificateExportPlan uses
        /// it to decide which entries request their private key.
        /// </summary>
        public bool ExportPrivateKeys { get; set; }

        public bool ExportQuickTexts { get; set; }

        public bool ExportCategories { get; set; }

        public bool ExportRules { get; set; }
        /// <summary>Writes the blacklist rules even when ExportRules is off.</summary>
        public bool ExportBlacklist { get; set; }

        public bool ExportQuickActions { get; set; }

        public bool ExportSearchFolders { get; set; }
        /// <summary>The item types whose search folders are written.</summary>
        public FolderType SearchFoldersTypes { get; set; } = FolderType.All;

        public bool ExportShortcuts { get; set; }

        public bool ExportAccounts { get; set; }
        /// <summary>
        /// Each Explicit list, when not null, replaces the store that section would otherwise read.
        /// ExplicitAccounts keeps its own order, while the store's accounts are sorted by priority.
        /// </summary>
        public List<IAccountConfiguration> ExplicitAccounts { get; set; }
        public List<Certificate> ExplicitCertificates { get; set; }
        public List<Snippet> ExplicitSnippets { get; set; }
        public List<Template> ExplicitTemplates { get; set; }

        /// <summary>
        /// No leaves passwords out, Plain writes them as clear text, and any other value passes
        /// them through EncryptText. The same value also picks the marker written in the crypted
        /// element.
        /// </summary>
        public PasswordExport IncludePassword { get; set; }
        public bool IncludeOAuthRefreshToken { get; set; }
        /// <summary>False leaves out the allow-edit restrictions of the general settings.</summary>
        public bool IncludeAllowEditRestrictions { get; set; } = true;
        /// <summary>
        /// Protects PFX exports of S/MIME private keys; null or empty exports the PFX without a
        /// password. With EncryptedByCustomPassword a non-empty value also switches the crypted
        /// marker to "custom".
        /// </summary>
        public string Password { get; set; }
        public Encryption Encryption { get; set; }

        #endregion

        private readonly Settings settings;
        private readonly RenriVel.Settings.ServerSettingsBase serverSettings;
        private readonly AccountManager accountManager;
        private readonly CategoryManager categoryManager;
        private readonly MailFilterManager mailFilterManager;
        private readonly RenriVel.QuickActions.QuickActionsManager quickActionsManager;
        /// <summary>
        /// Supplies the shortcuts that have a custom binding; a null delegate leads to an empty
        /// shortcuts element.
        /// </summary>
        private readonly Func<List<RenriVel.UI.Shortcuts.Shortcut>> getModifiedShortcuts;
        private readonly RenriVel.Storage.Application.Snippet.BaseSnippetList snippets;
        private readonly RenriVel.Storage.Application.Template.TemplateList templates;
        private readonly SecurityManager securityManager;
        /// <summary>
        /// Not readonly because WriteCategories and WriteShortcuts create a converter on first use
        /// when the constructor got null.
        /// </summary>
        private KeysConverter keysConverter;

        /// <summary>
        /// Appears in the header comment of every exported document.
        /// </summary>
        protected abstract string BrandName { get; }

        protected abstract Platform Platform { get; }

        /// <summary>
        /// Accounts for which this returns true are left out of the account list and are expected
        /// to be written by WriteInternetCalendars.
        /// </summary>
        protected abstract bool IsWebCalAccount(IAccountConfiguration accountConfiguration);

        /// <summary>
        /// Called right after the accounts element, still inside the settings element, and only on
        /// a real account export.
        /// </summary>
        protected abstract void WriteInternetCalendars(XmlWriter xml);

        /// <summary>
        /// Used for account passwords and OAuth refresh tokens whenever IncludePassword is not
        /// Plain.
        /// </summary>
        protected abstract string EncryptText(string toEncrypt);

        /// <summary>
        /// Only stores references; nothing is read from the stores until a Write method runs.
        /// keysConverter may be null.
        /// </summary>
        public SettingsExporter(Settings settings,
            ServerSettingsBase serverSettings,
            AccountManager accountManager,
            CategoryManager categoryManager,
            MailFilterManager mailFilterManager,
            RenriVel.QuickActions.QuickActionsManager quickActionsManager,
            Func<List<RenriVel.UI.Shortcuts.Shortcut>> getModifiedShortcuts,
            BaseSnippetList snippets,
            RenriVel.Storage.Application.Template.TemplateList templates,
            SecurityManager securityManager,
            KeysConverter keysConverter)
        {
            this.quickActionsManager = quickActionsManager;
            this.getModifiedShortcuts = getModifiedShortcuts;
            this.keysConverter = keysConverter;
            this.settings = settings;
            this.serverSettings = serverSettings;
            this.accountManager = accountManager;
            this.categoryManager = categoryManager;
            this.mailFilterManager = mailFilterManager;
            this.snippets = snippets;
            this.templates = templates;
            this.securityManager = securityManager;
        }

        /// <summary>
        /// Writes a complete document into the caller's writer. A non-null plan takes over the
        /// choice of certificates and private keys from the flags.
        /// </summary>
        public void Export(XmlWriter xml, CertificateExportPlan certificateExportPlan = null)
        {
            // The header is written even when no section is selected.
            WriteHeader(xml);

            // Signatures and templates count here only when the ExportSet is not None and at least
            // one of the two kinds is included, which matches the checks inside WriteSettings.
            if (ExportSettings || ExportRestrictions || (ExportSignaturesAndTemplates != ExportSet.None && (IncludeSignatures || IncludeTemplates)) || ExportQuickTexts || ExportCategories || ExportRules || ExportAccounts || ExportCertificates != ExportSet.None
                || ExportBlacklist || ExportQuickActions || ExportSearchFolders || ExportShortcuts)
            {
                WriteSettings(xml, certificateExportPlan);
            }

            // Ends the document and flushes; the writer stays open and belongs to the caller.
            WriteFooter(xml);
        }

        /// <summary>
        /// Records one assignment of a signature or template id. For example, with primary address
        /// a@x, the address A@X gets PrimaryEmailAddress null because the comparison ignores case,
        /// while the alias b@x gets a@x.
        /// </summary>
        private static void AddAssignmentToMappingDictionary(Dictionary<Guid, List<SignatureTemplateAssignment>> mapping, Guid id, string emailAddress, string primaryAddress, SignatureTemplateType signatureTemplateType)
        {
            // Signature or template is not assigned
            if (id == Guid.Empty)
                return;

            // The list for an id is created on first use. Later calls append to it, so one id
            // collects every address and role that uses it.
            if (!mapping.ContainsKey(id))
                mapping[id] = new List<SignatureTemplateAssignment>();

            mapping[id].Add(new SignatureTemplateAssignment
            {
                EmailAddress = emailAddress,
                SignatureTemplateType = signatureTemplateType,
                PrimaryEmailAddress = emailAddress.Equals(primaryAddress, StringComparison.OrdinalIgnoreCase) ? null : primaryAddress,
            });
        }

        private void WriteHeader(XmlWriter xml)
        {
            xml.WriteStartDocument();
            // The app information is text inside an XML comment, not an element, so it stays out
            // of the element tree under settings.
            xml.WriteComment($@"<app name=""{BrandName}"" platform=""{Platform}"" version=""9.0.1763+c3c2a6884a"" />");
        }

        private void WriteFooter(XmlWriter xml)
        {
            xml.WriteEndDocument();
            xml.Flush();
        }

        private void WriteSettings(XmlWriter xml, CertificateExportPlan certificateExportPlan)
        {
            // Root element; every section below is a child of it.
            xml.WriteStartElement("settings");

            xml.WriteStartElement("format-version");
            // Records the current format version; ExportToEMSyncAsync can lower the loaded
            // document to an older version through Transformation.
            xml.WriteValue(Transformation.CurrentFormatVersion);
            xml.WriteEndElement();

            if (ExportSettings)
            {
                WriteGeneralSettings(xml);

                // The restrictions follow the general settings only under ExportSettings.
                WriteRestrictions(xml);
            }

            // Explicit signatures cannot be combined with ReferencedByAccountsOnly. The throw
            // comes after the general settings have already been written, so the caller's writer
            // is left with a partial document.
            var newExportData = ExplicitSnippets?.Count(s => s.Type == Storage.Snippet.Data.SnippetType.Signature) > 0;
            if (newExportData == true && ExportSignaturesAndTemplates == ExportSet.ReferencedByAccountsOnly)
                throw new NotSupportedException("Invalid Export settings combination");

            // Both a selected set and IncludeSignatures are needed; otherwise no signatures
            // element is written.
            if (IncludeSignatures && ExportSignaturesAndTemplates != ExportSet.None)
            {
                WriteSignatures(xml);
            }

            if (ExportQuickTexts)
            {
                WriteQuickTexts(xml);
            }

            // Same rule for explicit templates; by now signatures and quick texts may already be
            // written.
            if (ExplicitTemplates?.Count > 0 && ExportSignaturesAndTemplates == ExportSet.ReferencedByAccountsOnly)
                throw new NotSupportedException("Invalid Export settings combination");

            if (IncludeTemplates && ExportSignaturesAndTemplates != ExportSet.None)
            {
                WriteTemplates(xml);
            }

            if (ExportCategories)
                WriteCategories(xml);

            // With only ExportBlacklist set, the rules element holds just the blacklist rules.
            if (ExportRules || ExportBlacklist)
                WriteRules(xml);

            if (ExportQuickActions)
                WriteQuickActions(xml);

            if (ExportSearchFolders)
                WriteSearchFolders(xml);

            if (ExportShortcuts)
                WriteShortcuts(xml);

            // Explicit certificates together with ReferencedByAccountsOnly are rejected, after all
            // earlier sections have been written.
            if (ExplicitCertificates?.Count > 0 && ExportCertificates == ExportSet.ReferencedByAccountsOnly)
                throw new NotSupportedException("Invalid Export settings combination");

            List<Certificate> referencedCertificates = null;
            if (ExportAccounts)
            {
                // On a real account export the referenced certificates come from this same pass.
                WriteAccounts(xml, out referencedCertificates);
                WriteInternetCalendars(xml);
            }
            else if (ExportCertificates == ExportSet.ReferencedByAccountsOnly)
            {
                // Perform dummy account export to get all certificates referenced by accounts
                using (var xmlTextWriter = new XmlTextWriter(Stream.Null, System.Text.Encoding.Default))
                {
                    // The account XML goes to Stream.Null and is discarded; only
                    // referencedCertificates is kept. This pass still calls ReportProgress for
                    // Stage.Accounts and EncryptText for passwords.
                    WriteAccounts(xmlTextWriter, out referencedCertificates);
                }
            }

            // A certificates element needs something to write and a set other than None.
            // ReferencedByAccountsOnly with no certificates found and no plan writes nothing; All
            // writes the element even when the store is empty; None writes nothing even with a
            // filled plan.
            if (referencedCertificates?.Count > 0 || ExportCertificates == ExportSet.All || certificateExportPlan?.HasEntries == true)
            {
                if (ExportCertificates != ExportSet.None)
                    WriteCertificates(xml, referencedCertificates, certificateExportPlan);
            }

            xml.WriteEndElement();
        }

        /// <summary>
        /// Writes only the settings reported as changed by serverSettings, each as an element named
        /// after the setting, so every SettingName must be a valid XML name.
        /// </summary>
        private void WriteGeneralSettings(XmlWriter xml)
        {
            xml.WriteStartElement("general-settings");
            var index = 0;
            var wds = serverSettings.GetAllChangedSettings();
            foreach (var point in wds)
            {
                // The two initial-wizard flags are never exported.
                if (point.SettingName == nameof(settings.ShowInitialWizard) ||
                    point.SettingName == nameof(settings.ShowInitialWizardThemeSelect))
                    continue;

                xml.WriteStartElement(point.SettingName);
                // allow-edit="false" is written only when restrictions are included and the
                // setting is explicitly not editable; null or true adds no attribute.
                if(IncludeAllowEditRestrictions && point.SettingIsAllowedToEdit != null && !point.SettingIsAllowedToEdit.Value)
                {
                    xml.WriteAttributeString("allow-edit", "false");
                }
                // WriteValue writes the value in XML schema form, so a boolean becomes "true" or
                // "false" whatever the current culture.
                xml.WriteValue(point.SettingValue);
                xml.WriteEndElement();
                index++;
                this.ReportProgress(index, wds.Count, Stage.Settings);
            }
            xml.WriteEndElement();
        }

        /// <summary>
        /// Writes every category from the category manager with its name, colour, priority,
        /// shortcut and flags.
        /// </summary>
        private void WriteCategories(XmlWriter xml)
        {
            xml.WriteStartElement("categories");

            var index = 0;
            var categories = categoryManager.GetInstanceList();
            foreach (var category in categories)
            {
                // The converter is created once and kept in the field for later sections.
                if (keysConverter == null)
                    keysConverter = new KeysConverter();

                xml.WriteStartElement("category");
                xml.WriteElementString("name", category.Name ?? string.Empty);
                // The colour is written in HTML notation through ToHtml.
                xml.WriteElementString("color", category.GetDrawingColor().ToHtml());
                xml.WriteElementString("priority", category.Priority.ToString());
                // The stored shortcut number is cast to Keys and written as its invariant key
                // name; a null result becomes an empty element.
                xml.WriteElementString("shortcut", keysConverter.ConvertToInvariantString((Keys)category.Shortcut) ?? string.Empty);
                xml.WriteElementString("isSystemCategory", category.IsSystemCategory ? "true" : "false");
                xml.WriteElementString("isLocalizable", category.IsLocalizable ? "true" : "false");
                xml.WriteElementString("isUsedFirstTime", category.IsUsedFirstTime ? "true" : "false");
                // See GetParentType for the names used.
                xml.WriteElementString("parentTypes", GetParentType(category.ParentTypes) ?? string.Empty);
                xml.WriteEndElement();

                index++;
                this.ReportProgress(index, categories.Count, Stage.Categoroies);
            }

            xml.WriteEndElement();
        }
    
        /// <summary>
        /// Writes user rules in a form that can be read on another installation, with account and
        /// folder ids replaced by addresses and paths where they resolve.
        /// </summary>
        private void WriteRules(XmlWriter xml)
        {
            xml.WriteStartElement("rules");
            var index = 0;
            // Without ExportRules only the blacklist rules are written.
            var rules = new List<LocalRule>(mailFilterManager.UserRules.GetRules().Where(r => ExportRules || r.Type == RuleType.Blacklist));
            foreach (var rule in rules)
            {
                xml.WriteStartElement("rule");
                xml.WriteElementString("name", rule.Name ?? string.Empty);
                xml.WriteElementString("active", rule.Active ? "true" : "false");
                // Any invocation other than OnReceive is written as "OnSend".
                xml.WriteElementString("invocation", rule.Invocation == RuleInvocation.OnReceive ? "OnReceive" : "OnSend");
                xml.WriteElementString("scope", GetRuleScope(rule.Scope));
                xml.WriteElementString("type", GetRuleType(rule.Type));

                // if rule is global -> export string empty  
                xml.WriteElementString("account", rule.AccountId != null ? accountManager.GetAccountById(rule.AccountId)?.Configuration.AccountName ?? string.Empty : string.Empty);

                // A rule without compose XML is written as raw sieve code. Otherwise the composed
                // rule is deserialized, its references are rewritten, and it is serialized again.
                if (string.IsNullOrEmpty(rule.ComposeRuleXml))
                {
                    xml.WriteElementString("sieve", rule.SieveCode);
                }
                else
                {
                    var deserialized = UIRule.Deserialize(rule.ComposeRuleXml);
                    // The using-account data holds an account id. It is replaced by that account's
                    // email address only when the id resolves to a MailAccount, and is otherwise
                    // kept as it is.
                    if (deserialized.usingAccount)
                    {
                        if (accountManager.GetAccountById(deserialized.usingAccountData) is MailAccount mailAccount)
                            deserialized.usingAccountData = mailAccount.MailConfiguration.EmailAddress.Address;
                    }

                    if (deserialized.moveToFolder &&
                        !string.IsNullOrWhiteSpace(deserialized.moveToFolderData))
                    {
                        // A folder id is replaced by the folder's path only when the folder is
                        // found and has a path; otherwise the original value stays.
                        var folder = accountManager.GetFolder(deserialized.moveToFolderData);
                        if (folder?.Path is var path && path != null) deserialized.moveToFolderData = path;
                    }

                    if (deserialized.moveCopyToFolder &&
                        !string.IsNullOrWhiteSpace(deserialized.moveCopyToFolderData))
                    {
                        var folder = accountManager.GetFolder(deserialized.moveCopyToFolderData);
                        if (folder?.Path is var path && path != null) deserialized.moveCopyToFolderData = path;
                    }

                    // The rewritten rule is stored as escaped text inside composeXml, not as child
                    // elements.
                    xml.WriteElementString("composeXml", deserialized.Serialize());
                }

                xml.WriteEndElement();

                index++;
                this.ReportProgress(index, rules.Count, Stage.Rules);
            }

            xml.WriteEndElement();
        }
    
        /// <summary>
        /// referencedCertificates is null unless ExportCertificates is ReferencedByAccountsOnly;
        /// only then are certificates looked up for each mail account.
        /// </summary>
        private void WriteAccounts(XmlWriter xml, out List<Certificate> referencedCertificates)
        {
            var exportedCertificates =  ExportCertificates == ExportSet.ReferencedByAccountsOnly ? new HashSet<Certificate>() : null;
            xml.WriteStartElement("accounts");
            var index = 0;
            // The crypted marker comes first so a reader knows how the passwords below are stored
            // before it meets them.
            xml.WriteElementString("crypted", GetEncryption());

            // Total used for progress reporting.
            var accountCount = accountManager.Accounts.Count();
            // Explicit accounts keep their given order; otherwise configurations are sorted by
            // ascending Priority.
            var accounts = ExplicitAccounts ?? accountManager.AccountConfigurations.OrderBy(c => c.Priority).ToList();

            foreach (var account in accounts)
            {
                // Web calendar accounts get no element here and do not advance the progress index.
                if (IsWebCalAccount(account))
                    continue;

                xml.WriteStartElement("account");
                xml.WriteElementString("AccountName", account.AccountName);

                // A mail account gets an inner Account element with its identity data and one
                // Protocol element per sub-configuration; any other account is written directly as
                // a single Protocol element.
                if (account is MailAccountConfiguration mailAccount)
                {
                    // Get referenced certificates
                    if (exportedCertificates != null)
                    {
                        // One timestamp is used for every lookup of this account. The primary
                        // address is searched first, then the aliases, and the set drops
                        // certificates found more than once, across accounts too.
                        var requestTime = DateTime.UtcNow;
                        foreach (var mailAddress in mailAccount.Aliases.Prepend(mailAccount.EmailAddress))
                        {
                            foreach (var c in this.securityManager.FindCertificatesByEmail(mailAddress, 
                                CertificateValidationOptions.NoValidation, 
                                CertificateFindType.Both, 
                                CertificateUseIntent.Unknown,
                                requestTime))
                            {
                                exportedCertificates.Add(c);
                            }
                        }
                    }

                    xml.WriteStartElement("Account");
                    xml.WriteElementString("PersonName", mailAccount.EmailAddress.Name);
                    if (!string.IsNullOrWhiteSpace(mailAccount.ProviderName))
                        xml.WriteElementString("ProviderName", mailAccount.ProviderName);
                    xml.WriteElementString("LoginName", mailAccount.Credentials.Username);
                    // A password is written only when one is set; Plain writes it as clear text,
                    // any other non-No value encrypts it.
                    if (IncludePassword != PasswordExport.No && mailAccount.HasPasswordSecretSet())
                    {
                        if (IncludePassword == PasswordExport.Plain)
                        {
                            xml.WriteElementString("Password", mailAccount.Credentials.RevealPassword());
                        }
                        else
                        {
                            xml.WriteElementString("Password", EncryptText(mailAccount.Credentials.RevealPassword()));
                        }
                    }
                    xml.WriteElementString("IncludeInGlobalOperations", mailAccount.IncludeInGlobalOperations ? "true" : "false");
                    xml.WriteElementString("UseAliasesFromSubaccounts", mailAccount.UseAliasesFromSubaccounts ? "true" : "false");
                    xml.WriteElementString("UseSeparateFolderTree", mailAccount.UseSeparateFolderTree ? "true" : "false");

                    // Any source other than SSO is written as "Stored".
                    xml.WriteElementString("Authentication", mailAccount.Authentication == AuthenticationSource.SSO ? "SSO" : "Stored");

                    // Whether the account uses OAuth is decided from its provider name alone.
                    var isOAuth = OAuthHelperBase.CanCreate(mailAccount.ProviderName);

                    // The token is written only when requested, the provider supports OAuth and a
                    // token is stored. Any IncludePassword value other than Plain, No included,
                    // passes it through EncryptText.
                    if (IncludeOAuthRefreshToken && isOAuth && mailAccount.HasOAuthSecretSet())
                    {
                        if (IncludePassword == PasswordExport.Plain)
                            xml.WriteElementString("CryptedOAuthRefreshToken", mailAccount.Credentials.RevealOAuthRefreshToken());
                        else
                            xml.WriteElementString("CryptedOAuthRefreshToken", EncryptText(mailAccount.Credentials.RevealOAuthRefreshToken()));
                    }

                    if (!string.IsNullOrWhiteSpace(mailAccount.AdvancedParameters))
                    {
                        xml.WriteElementString("AdvancedParameters", mailAccount.AdvancedParameters);
                    }

                    xml.WriteElementString("SaveSentMessageToSentFolder", mailAccount.SaveToSent ? "true" : "false");
                    WriteMailAddresses(xml, mailAccount);
                    WriteSigningEncryptionPresets(xml, mailAccount);
                    WriteAutoBCC(xml, mailAccount);
                    // The mail account's avatar is written without a namespace, unlike protocol
                    // avatars.
                    WriteAvatar(xml, string.Empty, mailAccount.AvatarType, mailAccount.Avatar);

                    // Only the first Gdata configuration of a mail account is written; later ones
                    // are skipped, while every other protocol is written in its stored order.
                    bool wroteGdata = false;
                    foreach (var accountConfiguration in mailAccount.AccountConfigurations)
                    {
                        if (accountConfiguration is GdataAccountConfiguration)
                        {
                            if (wroteGdata)
                            {
                                continue;
                            }

                            wroteGdata = true;
                        }
                        WriteProtocol(xml, accountConfiguration);
                    }

                    xml.WriteEndElement();
                }
                else
                    WriteProtocol(xml, account);

                xml.WriteEndElement();

                index++;
                ReportProgress(index, accountCount, Stage.Accounts);
            }

            xml.WriteEndElement();
            // The set becomes a list in the set's enumeration order.
            referencedCertificates = exportedCertificates?.ToList();
        }

        /// <summary>
        /// Certificate source, in order of precedence: ExplicitCertificates, the referenced list,
        /// then every stored certificate.
        /// </summary>
        private void WriteCertificates(XmlWriter xml, List<Certificate> referencedCertificates, CertificateExportPlan certificateExportPlan = null)
        {
            var certificates = ExplicitCertificates ?? referencedCertificates ?? securityManager.AllCertificates.ToList();

            // A prepared plan names the certificates written and whether each carries its private key.
            var entries = certificateExportPlan?.Entries.Where(e => e.Certificate != null).Select(e => (e.Certificate, e.ExportPrivateKey))
                ?? certificates.Select(c => (c, ExportPrivateKeys));

            xml.WriteStartElement("certificates");
            // Without a plan each certificate from that source uses ExportPrivateKeys. With a
            // plan, only its entries with a non-null certificate are written, each with its own
            // private-key choice.
            foreach (var (certificate, exportPrivateKey) in entries)
            {
                byte[] data;

                if (!certificate.IsPgpCertificate)
                {
                    // S/MIME entries without an X509 certificate are skipped without notice.
                    if (certificate.X509Certificate == null)
                    {
                        continue;
                    }

                    if (!exportPrivateKey)
                    {
                        // Public part only, as DER-encoded certificate bytes.
                        data = certificate.X509Certificate.Export(System.Security.Cryptography.X509Certificates.X509ContentType.Cert);
                    }
                    else
                    {
                        // With the private key the certificate is exported as PFX, protected by
                        // Password when it is non-empty and without a password otherwise.
                        data = string.IsNullOrEmpty(Password) switch
                        {
                            true => certificate.X509Certificate.Export(System.Security.Cryptography.X509Certificates.X509ContentType.Pfx),
                            _ => certificate.X509Certificate.Export(System.Security.Cryptography.X509Certificates.X509ContentType.Pfx, Password),
                        };
                    }
                }
                else
                {
                    if (!exportPrivateKey)
                    {
                        // The PGP public key comes from its armored stream; a certificate without
                        // one is skipped. The stream is copied into memory to get its bytes.
                        if (!certificate.TryGetPublicKeyArmoredStream(out _, out var s))
                        {
                            continue;
                        }
                        using var m = new ScatteredMemoryStream();
                        s.CopyTo(m);
                        m.Position = 0;
                        data = m.ToArray();
                    }
                    else
                    {
                        // With the private key, the stored serialized PGP certificate is written
                        // as it is.
                        data = certificate.dataObject.SerializedCertificate;
                    }
                }

                xml.WriteStartElement("certificate");
                // The type attribute tells the reader how to decode the base64 content.
                xml.WriteAttributeString("type", certificate.IsPgpCertificate ? "pgp" : "smime");
                xml.WriteBase64(data, 0, data.Length);
                xml.WriteEndElement();
            }
            xml.WriteEndElement();
        }

        /// <summary>
        /// Writes one entry per address with its sign, encrypt and include-certificates choices.
        /// </summary>
        private void WriteSigningEncryptionPresets(XmlWriter xml, MailAccountConfiguration config)
        {
            xml.WriteStartElement("SigningEncryptionPresets");
            foreach (var (email, preset) in config.SigningEncryptionPresets)
            {
                xml.WriteStartElement("SigningEncryptionPreset");
                xml.WriteElementString("Email", email);
                // bool.ToString gives "True" or "False", so the values are lowercased to match the
                // other boolean elements.
                xml.WriteElementString("SignMessages", preset.SignMessages.ToString().ToLowerInvariant());
                xml.WriteElementString("EncryptMessages", preset.EncryptMessages.ToString().ToLowerInvariant());
                xml.WriteElementString("IncludeCertificates", preset.IncludeCertificates.ToString().ToLowerInvariant());
                xml.WriteEndElement();
            }
            xml.WriteEndElement();
        }

        /// <summary>
        /// The signature assignments of the given accounts' addresses, by signature id.
        /// </summary>
        public static Dictionary<Guid, List<SignatureTemplateAssignment>> GetSignatureAssignment(List<MailAccount> accounts)
        {
            var mapping = new Dictionary<Guid, List<SignatureTemplateAssignment>>();
            foreach (var account in accounts)
            {
                // The first identity is taken as the primary address, so each account needs at
                // least one identity or First throws.
                var primaryAddress = account.Identities.First().Address;
                foreach (var mailAddress in account.MailAddresses.Select(x => x.Address))
                {
                    var signaturePreset = account.MailConfiguration.GetSignaturePresetForEmailAddress(mailAddress);
                    // Each address adds up to three entries, one per role, and roles with an empty
                    // id add nothing.
                    AddAssignmentToMappingDictionary(mapping, signaturePreset.New, mailAddress, primaryAddress, SignatureTemplateType.New);
                    AddAssignmentToMappingDictionary(mapping, signaturePreset.Reply, mailAddress, primaryAddress, SignatureTemplateType.Reply);
                    AddAssignmentToMappingDictionary(mapping, signaturePreset.Forward, mailAddress, primaryAddress, SignatureTemplateType.Forward);
                }
            }
            return mapping;
        }

        /// <summary>
        /// Writes the signatures not bound to an account, with their assignments from the exported
        /// mail accounts.
        /// </summary>
        private void WriteSignatures(XmlWriter xml)
        {
            // Only MailAccount entries count; explicit accounts are filtered the same way.
            var accounts = (ExplicitAccounts?.OfType<MailAccount>().ToList() ?? accountManager.Accounts.OfType<MailAccount>().ToList());
            var mapping = GetSignatureAssignment(accounts);
            bool headerSigWritten = false;

            IEnumerable<Snippet> explicitSnippets = ExplicitSnippets;

            foreach (var signature in explicitSnippets ?? snippets)
            {
                // Quick texts, other snippet types and signatures bound to an account are skipped.
                if (signature.Type != Storage.Snippet.Data.SnippetType.Signature || signature.Account != null)
                    continue;

                var used = mapping.TryGetValue(signature.UniqueId, out var uses);
                // ReferencedByAccountsOnly drops signatures that no exported address uses.
                if (!used && ExportSignaturesAndTemplates == ExportSet.ReferencedByAccountsOnly)
                {
                    continue;
                }

                // The signatures element is opened only before the first written signature, so
                // none written means no element at all.
                if (!headerSigWritten)
                {
                    headerSigWritten = true;
                    xml.WriteStartElement("signatures");
                }

                // UseFor entries go along only when IncludeSignatureUses is set and the signature
                // is assigned somewhere.
                WriteSignature(xml, signature, IncludeSignatureUses && used ? uses : null, null);
            }

            if (headerSigWritten)
                xml.WriteEndElement();
        }

        /// <summary>
        /// uses null writes no UseFor entries; payloadFormatVersion, set for a sync payload, also
        /// writes the id, priority and format version.
        /// </summary>
        private static void WriteSignature(XmlWriter xml, Snippet signature, List<SignatureTemplateAssignment> uses, int? payloadFormatVersion)
        {
            xml.WriteStartElement("signature");
            // Adds uid, priority and format-version only for a sync payload; a file export writes
            // none of them.
            WriteSyncAttributes(xml, signature.UniqueId, signature.Priority, payloadFormatVersion);
            xml.WriteAttributeString("name", signature.Name);
            xml.WriteAttributeString("allow-edit", signature.AllowEdit ? "true" : "false");
            // overwrite is always written as "false".
            xml.WriteAttributeString("overwrite", "false");

            if (uses != null)
            {
                foreach (var u in uses)
                {
                    xml.WriteStartElement("UseFor");
                    xml.WriteAttributeString("type", u.SignatureTemplateType.ToString());
                    // primaryEmailAddress is present only for an address that differs from the
                    // account's primary one.
                    if (u.PrimaryEmailAddress != null)
                        xml.WriteAttributeString("primaryEmailAddress", u.PrimaryEmailAddress);
                    xml.WriteString(u.EmailAddress);
                    xml.WriteEndElement();
                }
            }

            if (!string.IsNullOrWhiteSpace(signature.Styles))
                xml.WriteElementString("styles", signature.Styles);
            // The body is written as escaped text inside content.
            xml.WriteElementString("content", signature.Body);
            xml.WriteEndElement();
        }

        /// <summary>
        /// A sync payload item carries its id, priority and payload format version, so that the
        /// receiving client keeps the same item.
        /// </summary>
        private static void WriteSyncAttributes(XmlWriter xml, Guid uniqueId, int priority, int? payloadFormatVersion)
        {
            if (payloadFormatVersion == null)
                return;
            // Numbers use the invariant culture, and the id uses the default Guid text form.
            xml.WriteAttributeString("format-version", payloadFormatVersion.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xml.WriteAttributeString("uid", uniqueId.ToString());
            xml.WriteAttributeString("priority", priority.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Runs a write action into a string. The writer is disposed at the end of the using block,
        /// which flushes it into the builder before ToString; no XML declaration is written, so the
        /// result is a bare fragment.
        /// </summary>
        private static string WriteToString(Action<XmlWriter> write)
        {
            var text = new System.Text.StringBuilder();
            using (var xml = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
                write(xml);
            return text.ToString();
        }

        /// <summary>One signature as a sync payload, with the uses found in the assignment.</summary>
        public static string GetSignatureXml(Snippet signature, Dictionary<Guid, List<SignatureTemplateAssignment>> assignment, bool includeSignatureUses, int payloadFormatVersion)
        {
            // Uses are added only when requested and the assignment holds an entry for this
            // signature's id.
            var uses = includeSignatureUses && assignment.TryGetValue(signature.UniqueId, out var found) ? found : null;
            return WriteToString(xml => WriteSignature(xml, signature, uses, payloadFormatVersion));
        }

        /// <summary>One quick text as a sync payload.</summary>
        public static string GetQuickTextXml(Snippet quickText, int payloadFormatVersion)
        {
            return WriteToString(xml => WriteQuickText(xml, quickText, payloadFormatVersion));
        }

        /// <summary>One template as a sync payload, with the uses found in the assignment.</summary>
        public static string GetTemplateXml(Template template, Dictionary<Guid, List<SignatureTemplateAssignment>> assignment, bool includeTemplateUses, int payloadFormatVersion)
        {
            var uses = includeTemplateUses && assignment.TryGetValue(template.UniqueId, out var found) ? found : null;
            return WriteToString(xml => WriteTemplate(xml, template, uses, payloadFormatVersion));
        }

        /// <summary>
        /// The general settings as a sync payload; the allow-edit restrictions go along only while
        /// IncludeAllowEditRestrictions is set.
        /// </summary>
        public string GetSettingsXml(int payloadFormatVersion)
        {
            return WriteToString(xml =>
            {
                xml.WriteStartElement("settings");
                // Here the format version is a child element, unlike the attribute used by
                // GetSingleAccountXml.
                xml.WriteElementString("format-version", payloadFormatVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
                WriteGeneralSettings(xml);
                // Without IncludeAllowEditRestrictions both the allow-edit attributes and the
                // restrictions block are left out.
                if (IncludeAllowEditRestrictions)
                    WriteRestrictions(xml);
                xml.WriteEndElement();
            });
        }

        /// <summary>
        /// One account as a sync payload: a settings document holding just that account, with its
        /// secrets as IncludePassword says.
        /// </summary>
        public string GetSingleAccountXml(IAccountConfiguration account, int payloadFormatVersion)
        {
            // Only callers that also lock this instance are kept out while ExplicitAccounts is
            // swapped.
            lock (this)
            {
                var explicitAccounts = ExplicitAccounts;
                // The temporary one-item list makes WriteAccounts write just this account.
                ExplicitAccounts = [account];
                try
                {
                    return WriteToString(xml =>
                    {
                        xml.WriteStartElement("settings");
                        // The version goes in an attribute. The crypted marker appears both here
                        // and again inside the accounts element that WriteAccounts writes.
                        xml.WriteAttributeString("format-version", payloadFormatVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        xml.WriteElementString("crypted", GetEncryption());
                        // Referenced certificates are collected when ExportCertificates is
                        // ReferencedByAccountsOnly, but are discarded here.
                        WriteAccounts(xml, out _);
                        xml.WriteEndElement();
                    });
                }
                finally
                {
                    // The caller's list is restored even when writing throws.
                    ExplicitAccounts = explicitAccounts;
                }
            }
        }

        /// <summary>
        /// Writes every quick text from the explicit list or the store, whether or not it belongs
        /// to an account.
        /// </summary>
        private void WriteQuickTexts(XmlWriter xml)
        {
            bool headerQWritten = false;

            IEnumerable<Snippet> explicitSnippets = ExplicitSnippets;

            foreach (var quicktext in explicitSnippets ?? snippets)
            {
                if (quicktext.Type != Storage.Snippet.Data.SnippetType.QuickText)
                    continue;

                if (!headerQWritten)
                {
                    headerQWritten = true;
                    // Opened lazily like the signatures element, so no quick texts means no
                    // element.
                    xml.WriteStartElement("quicktexts");
                }

                WriteQuickText(xml, quicktext, null);
            }

            if (headerQWritten)
                xml.WriteEndElement();
        }

        private static void WriteQuickText(XmlWriter xml, Snippet quicktext, int? payloadFormatVersion)
        {
            xml.WriteStartElement("quicktext");
            WriteSyncAttributes(xml, quicktext.UniqueId, quicktext.Priority, payloadFormatVersion);
            xml.WriteAttributeString("name", quicktext.Name);
            xml.WriteAttributeString("allow-edit", quicktext.AllowEdit ? "true" : "false");
            xml.WriteAttributeString("overwrite", "false");
            if (!string.IsNullOrWhiteSpace(quicktext.Styles))
                xml.WriteElementString("styles", quicktext.Styles);
            // Unlike a signature, the body is the direct text content of the quicktext element.
            xml.WriteString(quicktext.Body);
            xml.WriteEndElement();
        }

        /// <summary>
        /// Writes the templates, building the assignment map the same way GetSignatureAssignment
        /// does but from template presets.
        /// </summary>
        private void WriteTemplates(XmlWriter xml)
        {
            var mapping = new Dictionary<Guid, List<SignatureTemplateAssignment>>();
            var accounts = (ExplicitAccounts?.OfType<MailAccount>().ToList() ?? accountManager.Accounts.OfType<MailAccount>().ToList());
            foreach (var account in accounts)
            {
                var primaryAddress = account.Identities.First().Address;
                foreach (var mailAddress in account.MailAddresses.Select(x => x.Address))
                {
                    var templatePreset = account.MailConfiguration.GetTemplatePresetForEmailAddress(mailAddress);
                    AddAssignmentToMappingDictionary(mapping, templatePreset.New, mailAddress, primaryAddress, SignatureTemplateType.New);
                    AddAssignmentToMappingDictionary(mapping, templatePreset.Reply, mailAddress, primaryAddress, SignatureTemplateType.Reply);
                    AddAssignmentToMappingDictionary(mapping, templatePreset.Forward, mailAddress, primaryAddress, SignatureTemplateType.Forward);
                }
            }

            // Unlike signatures and quick texts, the templates element is written even when no
            // template follows.
            xml.WriteStartElement("templates");

            IEnumerable<Template> explicitTemplates = ExplicitTemplates;

            foreach (var template in explicitTemplates ?? templates)
            {
                var used = mapping.TryGetValue(template.UniqueId, out var uses);
                // ReferencedByAccountsOnly drops templates that no exported address uses.
                if (!used && ExportSignaturesAndTemplates == ExportSet.ReferencedByAccountsOnly)
                {
                    continue;
                }

                WriteTemplate(xml, template, IncludeTemplateUses && used ? uses : null, null);
            }

            xml.WriteEndElement();
        }

        /// <summary>
        /// Optional parts (addresses, subject, body, styles, colours, background image) are written
        /// only when set, while the font elements are always present.
        /// </summary>
        private static void WriteTemplate(XmlWriter xml, Template template, List<SignatureTemplateAssignment> uses, int? payloadFormatVersion)
        {
            xml.WriteStartElement("template");
            WriteSyncAttributes(xml, template.UniqueId, template.Priority, payloadFormatVersion);
            xml.WriteAttributeString("name", template.Name);
            xml.WriteAttributeString("allow-edit", template.AllowEdit ? "true" : "false");
            xml.WriteAttributeString("overwrite", "false");
            if (!string.IsNullOrEmpty(template.To))
                xml.WriteElementString("to", template.To);
            if (!string.IsNullOrEmpty(template.Cc))
                xml.WriteElementString("cc", template.Cc);
            if (!string.IsNullOrEmpty(template.Bcc))
                xml.WriteElementString("bcc", template.Bcc);
            if (!string.IsNullOrEmpty(template.Subject))
                xml.WriteElementString("subject", template.Subject);
            if (!string.IsNullOrEmpty(template.Body))
                xml.WriteElementString("content", template.Body);

            if (!string.IsNullOrEmpty(template.Styles))
                xml.WriteElementString("styles", template.Styles);

            xml.WriteElementString("fontFamily", template.FontFamily);
            xml.WriteElementString("fontIsBold", template.FontIsBold ? "true" : "false");
            xml.WriteElementString("fontIsItalic", template.FontIsItalic ? "true" : "false");
            // FontSize is formatted with the current culture.
            xml.WriteElementString("fontSize", template.FontSize.ToString());
            if (template.TextColor != null)
                xml.WriteElementString("textColor", template.TextColor.Value.ColorToHexCode());
            if (template.BackgroundColor != null)
                xml.WriteElementString("backgroundColor", template.BackgroundColor.Value.ColorToHexCode());
            if (!string.IsNullOrWhiteSpace(template.BackgroundImage))
            {
                var backgroundImageUri = new Uri(template.BackgroundImage);
                xml.WriteElementString("backgroundImage", backgroundImageUri.AbsoluteUri);
            }

            if (uses != null)
            {
                // Template uses are wrapped in an addresses element, unlike signature uses, which
                // sit directly in the signature element.
                xml.WriteStartElement("addresses");
                foreach (var u in uses)
                {
                    xml.WriteStartElement("UseFor");
                    xml.WriteAttributeString("type", u.SignatureTemplateType.ToString());
                    if (u.PrimaryEmailAddress != null)
                        xml.WriteAttributeString("primaryEmailAddress", u.PrimaryEmailAddress);
                    xml.WriteString(u.EmailAddress);
                    xml.WriteEndElement();
                }
                xml.WriteEndElement();
            }

            var attachments = template.AllAttachments.ToList();
            if (attachments.Any())
            {
                xml.WriteStartElement("attachments");
                foreach (var a in attachments)
                {
                    // Each attachment is copied fully into memory before it is written as base64.
                    using var stream = new ScatteredMemoryStream();
                    a.ContentStream.CopyTo(stream);
                    stream.Position = 0;

                    xml.WriteStartElement("attachment");
                    xml.WriteElementString("filename", a.Filename);
                    if (!string.IsNullOrWhiteSpace(a.ContentType))
                        xml.WriteElementString("contentType", a.ContentType);
                    // A content id is written whenever it is non-null, an empty one included.
                    if (a?.ContentId is var ns && ns != null) xml.WriteElementString("contentId", ns);
                    xml.WriteStartElement("attachmentData");
                    xml.WriteBase64(stream.ToArray(), 0, (int)stream.Length);
                    xml.WriteEndElement();
                    xml.WriteEndElement();
                }
                xml.WriteEndElement();
            }

            xml.WriteEndElement();
        }

        /// <summary>
        /// Copies the stored restrictions text into the element with WriteRaw, without escaping, so
        /// that text must itself be well-formed markup; a null or blank value leaves the element
        /// empty.
        /// </summary>
        private void WriteRestrictions(XmlWriter xml)
        {
            var data = settings.RestrictionsCustomUserInfo;
            xml.WriteStartElement("restrictions");
            if (!string.IsNullOrWhiteSpace(data))
            {
                xml.WriteRaw(data);
            }
            xml.WriteEndElement();
        }

        private void WriteMailAddresses(XmlWriter xml, MailAccountConfiguration accountConfiguration)
        {
            // The primary address comes first, followed by the aliases; null aliases are skipped.
            xml.WriteStartElement("Addresses");
            xml.WriteElementString("Address", accountConfiguration.EmailAddress.Address);

            foreach (var address in accountConfiguration.Aliases)
            {
                if (address != null) xml.WriteElementString("Address", address.ToString());
            }
            xml.WriteEndElement();
        }

        private void WriteAutoBCC(XmlWriter xml, MailAccountConfiguration accountConfiguration)
        {
            // The AutoBCC element is written only when at least one address is set.
            if (accountConfiguration.AutoBcc.Length > 0)
            {
                xml.WriteStartElement("AutoBCC");
                foreach (var address in accountConfiguration.AutoBcc)
                    xml.WriteElementString("Address", address.Address);
                xml.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes the avatar only when IncludeAvatars is set and the type has a value. Picture
        /// bytes follow only for type -1 and only when data exists.
        /// </summary>
        private void WriteAvatar(XmlWriter xml, string ns, int? accountAvatarType, byte[]? avatar)
        {
            if (IncludeAvatars && accountAvatarType is int avatarType)
            {
                xml.WriteElementString("AvatarType", ns, avatarType.ToString());
                if (avatarType == -1 && avatar != null)
                {
                    xml.WriteStartElement("Avatar", ns);
                    xml.WriteBase64(avatar, 0, avatar.Length);
                    xml.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Writes the protocol-specific elements; a configuration of a type not listed here gets no
        /// Type element at all. Subclasses can override this to add or change elements.
        /// </summary>
        protected virtual void WriteAccountConfiguration(XmlWriter xml, IAccountConfiguration accountConfiguration)
        {
            if (accountConfiguration is ImapAccountConfiguration imapAccountConfiguration)
            {
                xml.WriteElementString("Type", "IMAP");
                xml.WriteElementString("Server", imapAccountConfiguration.Host);
                xml.WriteElementString("Port", imapAccountConfiguration.Port.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xml.WriteElementString("Encryption", GetEncryption(imapAccountConfiguration.SSL));
                // DomainRequired is "on" when the user name equals the account name by an ordinal,
                // case-sensitive comparison; for example, user name user1 and account name User1
                // give "off".
                xml.WriteElementString("DomainRequired", imapAccountConfiguration.Credentials.Username.Equals(imapAccountConfiguration.AccountName) ? "on" : "off");

                if (imapAccountConfiguration.ServerType.IsGmail())
                {
                    // Gmail-only elements go in the accounts namespace and appear only for Gmail
                    // servers.
                    xml.WriteElementString("ServerType", "http://licensing.zaltavik.com/XSD/accounts", "Gmail");
                    if (imapAccountConfiguration.GmailSpecialTags.HideTagImportant ||
                        imapAccountConfiguration.GmailSpecialTags.HideTagImportantManualMode)
                    {
                        xml.WriteStartElement("GmailSpecialTags", "http://licensing.zaltavik.com/XSD/accounts");
                        if (imapAccountConfiguration.GmailSpecialTags.HideTagImportant)
                            xml.WriteElementString("HideTagImportant", "true");
                        if (imapAccountConfiguration.GmailSpecialTags.HideTagImportantManualMode)
                            xml.WriteElementString("HideTagImportantManualMode", "true");
                        xml.WriteEndElement();
                    }
                }

                if (imapAccountConfiguration.ServerSupportsTags)
                {
                    xml.WriteElementString("ServerSupportsTags", "http://licensing.zaltavik.com/XSD/accounts", "true");
                    if (imapAccountConfiguration.ShowLocalTagsOnly)
                        xml.WriteElementString("ShowLocalTagsOnly", "http://licensing.zaltavik.com/XSD/accounts", "true");
                }

                if (imapAccountConfiguration.LimitedSyncEnabled)
                {
                    xml.WriteElementString("LimitedSyncEnabled", "http://licensing.zaltavik.com/XSD/accounts", "true");
                    // The sync window is written as TimeSpan ticks; a 30-day window gives
                    // 25920000000000.
                    xml.WriteElementString("LimitedSyncWindow", "http://licensing.zaltavik.com/XSD/accounts", imapAccountConfiguration.LimitedSyncWindow.Ticks.ToString());
                }

                // Folder paths are written only when automatic detection of folder names is turned
                // off.
                if (!imapAccountConfiguration.AutodetectFolderNames)
                {
                    xml.WriteElementString("AutodetectFolderNames", "http://licensing.zaltavik.com/XSD/accounts", "false");
                    xml.WriteElementString("AllPath", "http://licensing.zaltavik.com/XSD/accounts", imapAccountConfiguration.AllPath);
                    xml.WriteElementString("SentPath", "http://licensing.zaltavik.com/XSD/accounts", imapAccountConfiguration.SentPath);
                    xml.WriteElementString("DraftsPath", "http://licensing.zaltavik.com/XSD/accounts", imapAccountConfiguration.DraftsPath);
                    xml.WriteElementString("TrashPath", "http://licensing.zaltavik.com/XSD/accounts", imapAccountConfiguration.TrashPath);
                    xml.WriteElementString("SpamPath", "http://licensing.zaltavik.com/XSD/accounts", imapAccountConfiguration.SpamPath);
                    xml.WriteElementString("ArchivePath", "http://licensing.zaltavik.com/XSD/accounts", imapAccountConfiguration.ArchivePath);                    
                }
            }
            else if (accountConfiguration is Pop3AccountConfiguration pop3AccountConfiguration)
            {
                xml.WriteElementString("Type", "POP3");
                xml.WriteElementString("Server", pop3AccountConfiguration.Host);
                xml.WriteElementString("Port", pop3AccountConfiguration.Port.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xml.WriteElementString("Encryption", GetEncryption(pop3AccountConfiguration.SSL));
                // Booleans are lowercased to "true" or "false".
                xml.WriteElementString("LeaveMessagesOnServer", pop3AccountConfiguration.LeaveMessagesOnServer.ToString().ToLowerInvariant());
                xml.WriteElementString("DeleteMessageInDays", pop3AccountConfiguration.DeleteMessageInDays.ToString());
                xml.WriteElementString("RemoveWhenDeleted", pop3AccountConfiguration.RemoveWhenDeleted.ToString().ToLowerInvariant());
            }
            else if (accountConfiguration is SmtpAccountConfiguration smtpAccountConfiguration)
            {
                xml.WriteElementString("Type", "SMTP");
                xml.WriteElementString("Server", smtpAccountConfiguration.Host);
                xml.WriteElementString("Port", smtpAccountConfiguration.Port.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xml.WriteElementString("Encryption", GetEncryption(smtpAccountConfiguration.SSL));

                xml.WriteElementString("DomainRequired", smtpAccountConfiguration.Credentials.Username.Equals(smtpAccountConfiguration.AccountName) ? "on" : "off");
            }
            else if (accountConfiguration is GdataAccountConfiguration gdataAccountConfiguration)
            {
                xml.WriteElementString("Type", "GDATA");
                xml.WriteElementString("DomainRequired", gdataAccountConfiguration.Credentials.Username.Equals(gdataAccountConfiguration.AccountName) ? "on" : "off");
                // Only the Gdata settings subtype carries the label-colour option.
                if (gdataAccountConfiguration is GdataSettingsAccountConfiguration gdataGroupwareAccountConfiguration)
                {
                    xml.WriteElementString("ShowRandomColorForLabelsWithoutColor", "http://licensing.zaltavik.com/XSD/accounts", gdataGroupwareAccountConfiguration.ShowRandomColorForLabelsWithoutColor ? "true" : "false");
                }
            }
            else if (accountConfiguration is AirSyncAccountConfiguration airsyncAccountConfiguration)
            {
                // AirSync configurations are tagged with the type name "DeltaSync".
                xml.WriteElementString("Type", "DeltaSync");
                xml.WriteElementString("Server", airsyncAccountConfiguration.Server);
                xml.WriteElementString("DomainRequired", airsyncAccountConfiguration.Credentials.Username.Equals(airsyncAccountConfiguration.AccountName) ? "on" : "off");
            }
            else if (accountConfiguration is ExchangeAccountConfiguration exchangeAccountConfiguration)
            {
                xml.WriteElementString("Type", "EXCH");
                xml.WriteElementString("Server", exchangeAccountConfiguration.Server);
                xml.WriteElementString("DomainRequired", exchangeAccountConfiguration.Credentials.Username.Equals(exchangeAccountConfiguration.AccountName) ? "on" : "off");
                
                if (exchangeAccountConfiguration.LimitedSyncEnabled)
                {
                    xml.WriteElementString("LimitedSyncEnabled", "http://licensing.zaltavik.com/XSD/accounts", "true");
                    xml.WriteElementString("LimitedSyncWindow", "http://licensing.zaltavik.com/XSD/accounts", exchangeAccountConfiguration.LimitedSyncWindow.Ticks.ToString());
                }
            }
            else if (accountConfiguration is OabAccountConfiguration oabAccountConfiguration)
            {
                xml.WriteElementString("Type", "EXCH-OAB");
                xml.WriteElementString("Server", oabAccountConfiguration.Server);
                xml.WriteElementString("DomainRequired", oabAccountConfiguration.Credentials.Username.Equals(oabAccountConfiguration.AccountName) ? "on" : "off");
            }
        }

        /// <summary>
        /// Wraps one configuration in a Protocol element. Children written without a namespace
        /// argument take the Protocol element's default namespace, while the extra elements name
        /// the accounts namespace explicitly.
        /// </summary>
        private void WriteProtocol(XmlWriter xml, IAccountConfiguration accountConfiguration)
        {
            xml.WriteStartElement("Protocol", "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a");

            WriteAccountConfiguration(xml, accountConfiguration);

            // Only the binding-account and anonymous models change the written mode; every other
            // case stays "UseAccountDefaults".
            var credentialsMode = "UseAccountDefaults";
            if (accountConfiguration is IBindableAccountConfiguration bindableAccount)
            {
                switch (bindableAccount.AccountCredentialsModel)
                {
                    case CredentialsModelTypes.UseBindingAccount:
                        credentialsMode = "UseBindingAccount";
                        break;
                    case CredentialsModelTypes.Anonymous:
                        credentialsMode = "Anonymous";
                        break;
                }
            }
            xml.WriteElementString("CredentialsMode", "http://licensing.zaltavik.com/XSD/accounts", credentialsMode);

            // Login name and password belong only to configurations that use their own
            // credentials: non-bindable ones, or bindable ones set to account defaults.
            if (!(accountConfiguration is IBindableAccountConfiguration acc) || acc.AccountCredentialsModel == CredentialsModelTypes.UseAccountDefaults)
            {
                xml.WriteElementString("LoginName", accountConfiguration.Credentials.Username);
                if (IncludePassword != PasswordExport.No && accountConfiguration.HasPasswordSecretSet())
                {
                    if (IncludePassword == PasswordExport.Plain)
                    {
                        xml.WriteElementString("Password", "http://licensing.zaltavik.com/XSD/accounts", accountConfiguration.Credentials.RevealPassword());
                    }
                    else
                    {
                        xml.WriteElementString("Password", "http://licensing.zaltavik.com/XSD/accounts", EncryptText(accountConfiguration.Credentials.RevealPassword()));
                    }
                }
            }

            xml.WriteElementString("Enabled", "http://licensing.zaltavik.com/XSD/accounts", accountConfiguration.Enabled ? "true" : "false");

            // Protocol avatars are written in the accounts namespace, under the same
            // IncludeAvatars rule.
            if (accountConfiguration is IAccountConfigurationWithAvatar withAvatar)
                WriteAvatar(xml, "http://licensing.zaltavik.com/XSD/accounts", withAvatar.AvatarType, withAvatar.Avatar);

            xml.WriteEndElement();
        }

        /// <summary>
        /// Maps the TLS setting to the names used in the file; any value not listed is written as
        /// "AUTO".
        /// </summary>
        private string GetEncryption(TlsType type)
        {
            return type switch
            {
                TlsType.NoTls => "NONE",
                TlsType.UseTlsIfAvailable => "AUTO",
                TlsType.UseTlsAlways => "TLS",
                TlsType.UseTlsOnSpecialPort => "SSL",
                _ => "AUTO",
            };
        }

        /// <summary>
        /// Any scope other than the two named ones is written as "AllLocalAccounts".
        /// </summary>
        private string GetRuleScope(RuleScope scope)
        {
            return scope switch
            {
                RuleScope.SpecifiedAccount => "SpecifiedAccount",
                RuleScope.AllAccounts => "AllAccounts",
                _ => "AllLocalAccounts",
            };
        }

        /// <summary>
        /// Listed item types get fixed names; any other value, such as a combination of flags,
        /// falls back to the enum's own text.
        /// </summary>
        private string GetParentType(Storage.Application.ItemType type)
        {
            return type switch
            {
                Storage.Application.ItemType.All => "All",
                Storage.Application.ItemType.Contact => "Contact",
                Storage.Application.ItemType.Event => "Event",
                Storage.Application.ItemType.Mail => "Mail",
                Storage.Application.ItemType.Task => "Task",
                Storage.Application.ItemType.Note => "Note",
                Storage.Application.ItemType.None => "None",
                _ => type.ToString(),
            };
        }

        /// <summary>
        /// Any rule type other than the three named ones is written as "None".
        /// </summary>
        private string GetRuleType(RuleType type)
        {
            return type switch
            {
                RuleType.Composed => "Composed",
                RuleType.Blacklist => "Blacklist",
                RuleType.Whitelist => "Whitelist",
                _ => "None",
            };
        }

        /// <summary>
        /// Writes each quick action with its name, its shortcut as an invariant number and its
        /// actions as JSON, using empty text for null names or JSON.
        /// </summary>
        private void WriteQuickActions(XmlWriter xml)
        {
            xml.WriteStartElement("quickActions");
            foreach (var quickAction in quickActionsManager.GetQuickActions())
            {
                xml.WriteStartElement("quickAction");
                xml.WriteElementString("name", quickAction.Name ?? string.Empty);
                xml.WriteElementString("shortcut", quickAction.Shortcut.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xml.WriteElementString("actionJson", quickAction.GetActionsJson() ?? string.Empty);
                xml.WriteEndElement();
            }
            xml.WriteEndElement();
        }

        /// <summary>
        /// Writes the search folders of the types in SearchFoldersTypes. Folder paths are written
        /// relative to their account, which the importer rebases onto its own account.
        /// </summary>
        private void WriteSearchFolders(XmlWriter xml)
        {
            xml.WriteStartElement("search-folders");
            // The five types are checked in this fixed order against the flags; for example,
            // Mail|Task writes the mail and task search folders and skips the other three.
            foreach (var type in new[] { FolderType.Mail, FolderType.Contact, FolderType.Event, FolderType.Task, FolderType.Note })
            {
                if ((SearchFoldersTypes & type) == 0)
                    continue;

                // A type without a search folder root contributes nothing.
                foreach (var folder in accountManager.GetSearchFolderRoot((ItemType)type)?.Subfolders ?? Enumerable.Empty<Folder>())
                {
                    var query = folder.QueryTextAndFolders;
                    xml.WriteStartElement("search-folder");
                    xml.WriteElementString("name", folder.Name);
                    xml.WriteElementString("type", type.ToString());
                    xml.WriteElementString("query", query?.Text ?? string.Empty);
                    xml.WriteElementString("include-archive", query?.IncludeArchive == true ? "true" : "false");
                    xml.WriteElementString("include-trash-spam", query?.IncludeTrashAndSpam == true ? "true" : "false");

                    // A current-account query writes only that account's id, and its name and
                    // email when the id still resolves.
                    if (query?.IsCurrentAccountScope == true)
                    {
                        xml.WriteStartElement("current-account");
                        WriteSearchFolderAccount(xml, accountManager.GetAccountById(query.CurrentAccountConfigurationId)?.Configuration, query.CurrentAccountConfigurationId);
                        xml.WriteEndElement();
                    }
                    else if (query?.Folders != null)
                    {
                        xml.WriteStartElement("accounts");
                        // Folders are grouped per account, and folders without an account or
                        // without a path are dropped.
                        foreach (var group in query.Folders.Where(f => f.Account != null).GroupBy(f => f.Account))
                        {
                            var uid = group.Key.Configuration.ConfigurationUID;
                            xml.WriteStartElement("account");
                            WriteSearchFolderAccount(xml, group.Key.Configuration, uid);
                            xml.WriteStartElement("folders");
                            foreach (var path in group.Select(f => f.Path).Where(p => p != null))
                                xml.WriteElementString("folder", path.StartsWith("/" + uid, StringComparison.Ordinal) ? path.Substring(uid.Length + 1) : path);
                            xml.WriteEndElement();
                            xml.WriteEndElement();
                        }
                        xml.WriteEndElement();
                    }

                    xml.WriteEndElement();
                }
            }
            xml.WriteEndElement();
        }

        /// <summary>
        /// A missing configuration or a non-mail account leaves name and email empty; a null uid is
        /// written as empty text.
        /// </summary>
        private static void WriteSearchFolderAccount(XmlWriter xml, IAccountConfiguration configuration, string uid)
        {
            xml.WriteElementString("uid", uid ?? string.Empty);
            xml.WriteElementString("name", configuration?.AccountName ?? string.Empty);
            xml.WriteElementString("email", (configuration as MailAccountConfiguration)?.EmailAddress?.Address ?? string.Empty);
        }

        /// <summary>
        /// Writes the shortcuts with a custom binding, tagged with the exporting OS family; "None"
        /// stands for a shortcut explicitly left without keys.
        /// </summary>
        private void WriteShortcuts(XmlWriter xml)
        {
            keysConverter ??= new KeysConverter();
            xml.WriteStartElement("shortcuts");
            // The source attribute is written only for Windows and Mac; other platforms leave it
            // out.
            string source = Platform switch
            {
                Platform.Windows => "win",
                Platform.Mac => "mac",
                _ => null
            };
            if (source != null)
                xml.WriteAttributeString("source", source);

            foreach (var shortcut in getModifiedShortcuts?.Invoke() ?? new List<RenriVel.UI.Shortcuts.Shortcut>())
            {
                xml.WriteStartElement("shortcut");
                xml.WriteElementString("group", shortcut.Group);
                xml.WriteElementString("name", shortcut.Key);
                // A Data value of -1 is written as "None"; any other value is converted as a Keys
                // combination.
                xml.WriteElementString("shortcutKeys", shortcut.Data == -1 ? "None" : keysConverter.ConvertToInvariantString((Keys)shortcut.Data));
                xml.WriteEndElement();
            }
            xml.WriteEndElement();
        }

        /// <summary>The certificates stored for the addresses of the exported mail accounts.</summary>
        private List<Certificate> GetReferencedCertificates()
        {
            // One timestamp serves all lookups. Addresses come from each mail configuration,
            // primary first then aliases, and Distinct removes certificates found more than once.
            var requestTime = DateTime.UtcNow;
            return (ExplicitAccounts ?? accountManager.AccountConfigurations.ToList()).OfType<MailAccountConfiguration>()
                .SelectMany(a => a.Aliases.Prepend(a.EmailAddress))
                .SelectMany(address => securityManager.FindCertificatesByEmail(address, CertificateValidationOptions.NoValidation,
                    CertificateFindType.Both, CertificateUseIntent.Unknown, requestTime))
                .Distinct().ToList();
        }

        /// <summary>
        /// Probes whether the certificate can be exported as PFX, which needs an exportable private
        /// key; only CryptographicException is turned into false, and other exceptions propagate.
        /// </summary>
        private static bool CanExportPfx(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate)
        {
            try
            {
                certificate.Export(System.Security.Cryptography.X509Certificates.X509ContentType.Pfx);
                return true;
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks which certificates the export would write. A certificate whose private key was
        /// requested but cannot be exported, or that cannot be exported at all, is an issue; the
        /// plan then holds no entries, unless the fallback PublicOnlyOrSkip writes such a
        /// certificate without its private key where it can, and skips it otherwise.
        /// </summary>
        public CertificateExportPlan BuildCertificateExportPlan(CertificateExportFallback fallback = CertificateExportFallback.None)
        {
            // Picks the same source WriteCertificates would use, except that referenced
            // certificates are looked up directly here instead of through an account pass.
            var certificates = ExplicitCertificates
                ?? (ExportCertificates == ExportSet.ReferencedByAccountsOnly ? GetReferencedCertificates() : securityManager.AllCertificates.ToList());
            var entries = new List<CertificateExportEntry>();
            var issues = new List<CertificateExportIssue>();

            foreach (var certificate in certificates)
            {
                // S/MIME entries without an X509 certificate are skipped silently, as in WriteCertificates.
                if (!certificate.IsPgpCertificate && certificate.X509Certificate == null)
                    continue;

                var type = certificate.IsPgpCertificate ? SettingsImporter.CertificateType.PGP : SettingsImporter.CertificateType.SMIME;
                // Public export always succeeds for S/MIME here; PGP needs an armored public key
                // stream.
                bool canExportPublic = !certificate.IsPgpCertificate || certificate.TryGetPublicKeyArmoredStream(out _, out _);
                // A private key is requested only when ExportPrivateKeys is set and the
                // certificate has one, so a certificate without a key is judged by its public
                // part.
                bool requestedPrivateKey = ExportPrivateKeys && certificate.HasPrivateKey;
                bool canExportPrivate = certificate.IsPgpCertificate
                    ? certificate.dataObject.SerializedCertificate != null
                    : CanExportPfx(certificate.X509Certificate);

                // Example: an S/MIME certificate with a key, ExportPrivateKeys set and a failing
                // PFX probe becomes an issue; with PublicOnlyOrSkip it is still added without its
                // key, because its public part can always be exported.
                if (requestedPrivateKey ? canExportPrivate : canExportPublic)
                {
                    entries.Add(new CertificateExportEntry(type, requestedPrivateKey, certificate));
                    continue;
                }

                issues.Add(new CertificateExportIssue(certificate.FriendlyName, type, requestedPrivateKey, canExportPublic));
                if (fallback == CertificateExportFallback.PublicOnlyOrSkip && canExportPublic)
                    entries.Add(new CertificateExportEntry(type, false, certificate));
            }

            // Any issue with fallback None gives a plan that holds only the issues. Any other
            // fallback keeps the entries that were gathered, together with the issues.
            return issues.Count > 0 && fallback == CertificateExportFallback.None
                ? new CertificateExportPlan(issues)
                : new CertificateExportPlan(entries, issues);
        }

        /// <summary>
        /// Uploads the export for a transfer by QR code: the document, in the given format version,
        /// is deflated and encrypted with a new AES key and IV (CBC, PKCS7) and posted to the
        /// transfer service, which answers with the id of the stored package. The key and IV,
        /// base64, never leave this client but through the caller's link.
        /// </summary>
        public async Task<(string blobId, string aesKey, string aesIV)> ExportToEMSyncAsync(
            HttpClient httpClient,
            string exportApiUrl,
            string appName,
            string appVersion,
            string deviceId,
            CancellationToken cancellationToken,
            CertificateExportPlan certificateExportPlan = null,
            int targetFormatVersion = -1)
        {
            var document = new XmlDocument();
            using (var exported = new MemoryStream())
            {
                // UTF-8 without a byte order mark. The writer is disposed before the stream is
                // rewound, so all output is flushed before the document is loaded.
                using (var writer = XmlWriter.Create(exported, new XmlWriterSettings { Encoding = new System.Text.UTF8Encoding(false) }))
                    Export(writer, certificateExportPlan);
                exported.Position = 0;
                document.Load(exported);
            }
            // The default of -1, or any version at or above the current one, leaves the document
            // unchanged; only lower versions are transformed.
            if (targetFormatVersion >= 0 && targetFormatVersion < Transformation.CurrentFormatVersion)
                document = Transformation.TransformToFormat(document, targetFormatVersion);

            using var aes = Aes.Create();
            // A new key and IV are created for every upload.
            aes.GenerateKey();
            aes.GenerateIV();

            using var payload = new MemoryStream();
            // The streams nest so that data is compressed first and encrypted second. Disposing
            // them inner-first flushes the deflate stream before the cipher writes its final
            // block.
            using (var encryptor = aes.CreateEncryptor())
            using (var cryptoStream = new CryptoStream(payload, encryptor, CryptoStreamMode.Write))
            using (var deflateStream = new DeflateStream(cryptoStream, CompressionMode.Compress))
                document.Save(deflateStream);

            // Each query value is escaped, and a null value is sent as empty text.
            string url = exportApiUrl + "?app=" + Uri.EscapeDataString(appName ?? string.Empty)
                + "&version=" + Uri.EscapeDataString(appVersion ?? string.Empty)
                + "&device=" + Uri.EscapeDataString(deviceId ?? string.Empty);
            // MemoryStream.ToArray still returns the bytes after the crypto stream has closed the
            // payload stream.
            using var content = new ByteArrayContent(payload.ToArray());
            content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            using var response = await httpClient.PostAsync(url, content, cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                // Failure carries the status code both in the message and in the exception's Data
                // under the key StatusCode.
                var exception = new HttpRequestException($"Response status code does not indicate success: {(int)response.StatusCode} ({response.ReasonPhrase}).");
                exception.Data[nameof(HttpResponseMessage.StatusCode)] = response.StatusCode;
                throw exception;
            }

            // Surrounding whitespace and quotes are removed, so a JSON string body "abc" followed
            // by a newline yields abc.
            string blobId = (await response.Content.ReadAsStringAsync().ConfigureAwait(false)).Trim().Trim('"');
            // Key and IV are returned as base64; they are needed to decrypt the uploaded package.
            return (blobId, Convert.ToBase64String(aes.Key), Convert.ToBase64String(aes.IV));
        }

        /// <summary>
        /// Plain gives "plain"; EncryptedByCustomPassword gives "custom" with a non-empty Password
        /// and "yes" without one; any other value gives "no".
        /// </summary>
        private string GetEncryption()
        {
            if (IncludePassword == PasswordExport.Plain)
                return "plain";
            else if (IncludePassword == PasswordExport.EncryptedByCustomPassword)
            {
                if (!string.IsNullOrEmpty(Password))
                    return "custom";
                else
                    return "yes";
            }
            else
                return "no";
        }

        /// <summary>
        /// No-op in the base class. Sections call it after each item with a one-based count and
        /// their total, so a subclass can override it to show progress.
        /// </summary>
        protected virtual void ReportProgress(int exported, int totalCount, SettingsExporter.Stage stage)
        {
        }
    }
}
