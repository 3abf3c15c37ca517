using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Avatar;
using RenriVel.ErrorReporter;
using RenriVel.Filters;
using RenriVel.Licensing;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.CloudStorage.CloudStorageManager;
using RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager;
using RenriVel.QuickActions;
using RenriVel.Reminders;
using RenriVel.Security;
using RenriVel.Security.CertificateStorage;
using RenriVel.Storage.Application.Prompt;
using RenriVel.Storage.Application.Template;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.UI;
using RenriVel.UI.Backup;
using RenriVel.UI.CommandPalette;
using RenriVel.UI.InAppNotifications;
using RenriVel.UI.Mail;
using RenriVel.UI.Security;
using RenriVel.Weather;
using RenriVel.Widget;

namespace RenriVel
{
    /// <summary>
    /// The desktop program: its start-up (Program.Main.cs) and the services it creates there, which
    /// the rest of the program reads from here. Every service is null until Main has created it.
    /// </summary>
    public static partial class Program
    {
        // Core services.

        public static global::RenriVel.Settings.Settings Settings { get; private set; }

        /// <summary>
        /// The settings, or null while they are not open yet; never throws (theme code runs before).
        /// </summary>
        public static global::RenriVel.Settings.Settings? TrySettings => Settings;

        public static DesktopAccountManager AccountManager { get; private set; }

        public static DesktopAccountManager? TryAccountManager => AccountManager;

        /// <summary>
        /// The roaming database of the profile in use.
        /// </summary>
        public static global::RenriVel.Storage.Data.DataStore DataStore { get; private set; }

        /// <summary>
        /// The local database; the desktop program keeps both in the one profile folder.
        /// </summary>
        public static global::RenriVel.Storage.Data.DataStore LocalDataStore { get; private set; }

        /// <summary>
        /// The profile folder in use.
        /// </summary>
        public static string DbLocation { get; private set; }

        /// <summary>
        /// The profile folder given with /dblocation, or null when none was given.
        /// </summary>
        public static string? CliDbLocation { get; private set; }

        public static string ExecutablePath { get; private set; }

        /// <summary>
        /// The folder of the program's files.
        /// </summary>
        public static string Directory { get; private set; }

        public static string ResourcePath { get; private set; }

        public static int AppMajorVersion { get; private set; }

        public static MultipleFormsApplicationContext Context { get; private set; }

        public static bool ShuttingDown { get; private set; }

        /// <summary>
        /// The form that is to stay above the others (a reminder window), or null.
        /// </summary>
        public static Form? OnTopForm { get; set; }

        /// <summary>
        /// Null when the program shows no tray icon.
        /// </summary>
        public static GUITrayIcon? GuiTrayIcon { get; private set; }

        public static global::RenriVel.Utils.DesktopLogger? Logger { get; private set; }

        internal static global::RenriVel.Utils.Telemetry? Telemetry { get; private set; }

        public static IErrorReporterFactory ErrorReporterFactory { get; private set; }

        public static StartupOptions Startup { get; private set; }

        // Mail, contacts and calendar services.

        /// <summary>
        /// The account manager creates the categories; null before it exists.
        /// </summary>
        public static global::RenriVel.Categories.CategoryManager? CategoryManager => AccountManager?.CategoryManager;

        public static SnippetList Snippets { get; private set; }

        public static global::RenriVel.Storage.Application.Template.TemplateList Templates { get; private set; }

        public static MailFilterManager MailFilterManager { get; private set; }

        public static DesktopReminderManager ReminderManager { get; private set; }

        public static global::RenriVel.Scheduler.Scheduler Scheduler { get; private set; }

        public static BackupManager BackupManager { get; private set; }

        public static FolderHistory MoveToFolderHistory { get; private set; }

        public static FolderHistory CopyToFolderHistory { get; private set; }

        public static QuerySuggestionProvider QuerySuggestionProvider { get; private set; }

        public static ISuggestionProvider EmailSuggestionProvider { get; private set; }

        /// <summary>
        /// Where an imported vCard's contact is looked for and put: the contacts of the accounts.
        /// </summary>
        public static global::RenriVel.Accounts.AccountManager? ContactSources => AccountManager;

        public static WidgetList WidgetList { get; private set; }

        public static ReadOnlyCollection<TimeZoneInfo> SystemTimeZones => systemTimeZones ??= TimeZoneInfo.GetSystemTimeZones();

        private static ReadOnlyCollection<TimeZoneInfo>? systemTimeZones;

        public static global::RenriVel.Emoticons.Emoticons.EmoticonManager EmoticonManager { get; private set; }

        public static InMemoryTranslationCache InMemoryTranslationCache { get; private set; }

        public static TranslateHelper TranslateHelper { get; private set; }

        public static IWeatherProvider WeatherProvider { get; private set; }

        public static QuickActionsManager QuickActionsManager { get; private set; }

        public static MailClassificationFeature MailClassificationFeature { get; private set; }

        public static IMailClassifier MailClassifier { get; private set; }

        public static StoredPrompts StoredPrompts { get; private set; }

        public static IInAppNotifier InAppNotifier { get; private set; }

        public static ICloudStorageManager CloudStorageManager { get; private set; }

        public static OnlineMeetingManager OnlineMeetingManager { get; private set; }

        internal static DesktopAvatarManager AvatarManager { get; private set; }

        // Security, licensing, AI and infrastructure.

        public static LicensingManager LicensingManager { get; private set; }

        public static MasterPasswordManager MasterPasswordManager { get; private set; }

        public static SecurityManager SecurityManager { get; private set; }

        public static PassphraseSource PassphraseSource { get; private set; }

        public static KeybookCertificateStorageService KeybookCertificateStorageService { get; private set; }

        public static ICertificateStorageService CertificateStorageService => KeybookCertificateStorageService;

        public static IEnumerable<ICertificateStorageService> CertificateStorageServices { get; private set; }

        public static IEnumerable<ICertificateLookupService> CertificateLookupServices { get; private set; }

        public static EndToEndEncryptionKeyManager EndToEndEncryptionKeyManager { get; private set; }

        public static BiometricProtection BiometricProtection { get; private set; }

        public static global::RenriVel.Protocols.InteractionController InteractionController { get; private set; }

        public static IInteractionControllerFactory ControllerFactory => InteractionController;

        public static ILongOperationService LongOperationService { get; private set; }

        public static global::RenriVel.Protocols.AI.AIServiceManager AIServiceManager => ServiceProvider?.GetService(typeof(global::RenriVel.Protocols.AI.AIServiceManager)) as global::RenriVel.Protocols.AI.AIServiceManager;

        public static IServiceProvider ServiceProvider { get; private set; }

        public static ICommandPaletteMediator Mediator { get; private set; }
    }
}
