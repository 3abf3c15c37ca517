/*
 * Imports a parsed settings document into the running application and supplies the backup values
 * and color format that the base class asks for. ImportXml parses the node once with
 * SettingsImporter. For each kind that is both selected in the import flags and present in the
 * result, it passes the items to the matching store: general settings to
 * GeneralSettingsImportService, signatures and quick texts to the shared snippet store through
 * ImportSnippet, and templates, accounts and rules to the program-wide managers. Each kind has its
 * own counter in an out parameter. ServerSettingsImported is raised once at the end, whatever was
 * selected.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using RenriVel.Settings;

namespace RenriVel
{
    public delegate void ServerSettingsImportedEventHandler();

    /// <summary>
    /// The desktop's server settings: which settings the user may edit, the backup values for
    /// export, and the import of a settings document into the running application.
    /// </summary>
    public class ServerSettings : ServerSettingsBase
    {
        private static ServerSettings instance;

        /// <summary>
        /// The shared instance is built on first read from Program.Settings and reused afterwards.
        /// </summary>
        public static ServerSettings Instance => instance ??= new ServerSettings(Program.Settings);

        /// <summary>
        /// Raised after a settings document was imported.
        /// </summary>
        public event ServerSettingsImportedEventHandler ServerSettingsImported;

        /// <summary>
        /// The public constructor also allows settings objects other than the shared instance to be
        /// wrapped.
        /// </summary>
        public ServerSettings(global::RenriVel.Settings.Settings settings) : base(settings)
        {
        }

        /// <summary>
        /// These three values are read from Program.BackupManager on every access, so an export
        /// carries the current backup configuration.
        /// </summary>
        protected override bool BackupEnabled => Program.BackupManager.BackupEnabled;
        protected override int BackupFrequency => Program.BackupManager.BackupFrequency;
        protected override int BackupPreserveCount => Program.BackupManager.BackupPreserveCount;

        protected override string ColorToHexCode(string htmlColor)
        {
            // FromHtml accepts an HTML color name or a hex code. The result keeps only red, green
            // and blue as two uppercase hex digits each, so "red" gives R=255, G=0, B=0 and
            // becomes "#FF0000".
            var color = ColorTranslator.FromHtml(htmlColor);
            return $"#{color.R:X2}{color.G:X2}{color.B:X2}";
        }

        /// <summary>
        /// Imports the parts of the settings node that importFlag selects and reports how many
        /// items of each kind were taken over.
        /// </summary>
        public void ImportXml(XmlNode settingsNode, SettingImport importFlag,
            out int settingsImported, out int settingsNotImported, out int signaturesImported, out int quickTextsImported,
            out int templatesImported, out int accountsImported, out int rulesImported)
        {
            // Every counter starts at zero, so a kind left out by the flags or missing from the
            // document reports 0.
            settingsImported = settingsNotImported = signaturesImported = quickTextsImported = templatesImported = accountsImported = rulesImported = 0;

            // The importer is given a KeysConverter and ColorTranslator.FromHtml as converters for
            // the values it reads.
            var importer = new SettingsImporter(new KeysConverter(), ColorTranslator.FromHtml);
            var result = importer.Import(settingsNode);

            if (importFlag.HasFlag(SettingImport.Settings) && result.Settings != null)
            {
                // Edit restrictions from the document are applied only when the Restrictions flag
                // is set together with Settings.
                var imported = new GeneralSettingsImportService().Import(settings, result.Settings,
                    options: new GeneralSettingsImportOptions { ApplyAllowEditRestrictions = importFlag.HasFlag(SettingImport.Restrictions) });
                settingsImported = imported.ImportedSettingsCount;
                // The not-imported count adds the invalid settings to those skipped because the
                // master password owns them.
                settingsNotImported = imported.SkippedInvalidSettingsCount + imported.SkippedMasterPasswordOwnedCount;
            }

            if (importFlag.HasFlag(SettingImport.Signatures) && result.Signatures != null)
            {
                foreach (var signature in result.Signatures)
                {
                    // A signature is counted only when ImportSnippet actually added it.
                    if (ImportSnippet(signature.Snippet, signature.Overwrite))
                        signaturesImported++;
                }
            }

            if (importFlag.HasFlag(SettingImport.QuickTexts) && result.QuickTexts != null)
            {
                // Quick texts arrive as (snippet, overwrite) pairs and go into the same snippet
                // store as signatures.
                foreach (var (snippet, overwrite) in result.QuickTexts)
                {
                    if (ImportSnippet(snippet, overwrite))
                        quickTextsImported++;
                }
            }

            if (importFlag.HasFlag(SettingImport.Templates) && result.Templates != null)
            {
                foreach (var template in result.Templates)
                {
                    var existing = Program.Templates.GetByUniqueId(template.UniqueId);
                    if (existing != null)
                    {
                        // A template whose unique id already exists is skipped unless it asks to
                        // overwrite. On overwrite, the old one is removed before the add, so the
                        // store never holds two templates with one id.
                        if (!template.Overwrite)
                            continue;
                        Program.Templates.Remove(existing);
                    }
                    Program.Templates.Add(template.Template);
                    templatesImported++;
                }
            }

            if (importFlag.HasFlag(SettingImport.Accounts) && result.Accounts != null)
            {
                foreach (var account in result.Accounts)
                {
                    // Existing accounts are never replaced: a match on configuration UID, name and
                    // type skips the imported account.
                    if (FindExistingAccount(Program.AccountManager.Accounts, account.ConfigurationUID, account.AccountName, account.AccountType) != null)
                        continue;
                    Program.AccountManager.Add(account);
                    accountsImported++;
                }
            }

            if (importFlag.HasFlag(SettingImport.Rules) && result.Rules != null)
            {
                foreach (var rule in result.Rules)
                {
                    // Rules are created with no lookup for existing ones, and each one is stamped
                    // with the current SieveCodeVersion.
                    Program.MailFilterManager.UserRules.CreateRule(rule.Name, rule.Active, rule.Invocation, rule.Sieve, rule.Scope,
                        rule.AccountUID, rule.Type, rule.Xml, global::RenriVel.Filters.UserRules.UIRule.SieveCodeVersion);
                    rulesImported++;
                }
            }

            // The event is raised after every call, even when nothing was imported.
            ServerSettingsImported?.Invoke();
        }

        /// <summary>
        /// Adds the snippet, replacing one with the same unique id only when overwrite is set.
        /// </summary>
        private static bool ImportSnippet(global::RenriVel.Storage.Application.Snippet.Snippet snippet, bool overwrite)
        {
            // Returns true only when the snippet was added; an existing snippet with the same id
            // is kept unless overwrite is set.
            var existing = Program.Snippets.GetByUniqueId(snippet.UniqueId);
            if (existing != null)
            {
                if (!overwrite)
                    return false;
                Program.Snippets.Remove(existing);
            }
            Program.Snippets.Add(snippet);
            return true;
        }
    }
}
