namespace RenriVel.Resources.UI {
    internal partial class Forms {
        
        internal static string HtmlEditorWithAIProofread {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIProofread", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIRephrase {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIRephrase", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIReplace {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIReplace", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIRetry {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIRetry", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIRewriteInMyVoice {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIRewriteInMyVoice", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIRewritePlaceholder {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIRewritePlaceholder", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAISelectedTextLabel {
            get {
                return ResourceManager.GetString("HtmlEditorWithAISelectedTextLabel", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIShorten {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIShorten", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIStop {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIStop", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAISuggestionNewAnnouncementLabel {
            get {
                return ResourceManager.GetString("HtmlEditorWithAISuggestionNewAnnouncementLabel", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAISuggestionNewAnnouncementPrompt {
            get {
                return ResourceManager.GetString("HtmlEditorWithAISuggestionNewAnnouncementPrompt", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAISuggestionNewNewsletterLabel {
            get {
                return ResourceManager.GetString("HtmlEditorWithAISuggestionNewNewsletterLabel", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAISuggestionNewNewsletterPrompt {
            get {
                return ResourceManager.GetString("HtmlEditorWithAISuggestionNewNewsletterPrompt", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAISuggestionNewRequestInformationLabel {
            get {
                return ResourceManager.GetString("HtmlEditorWithAISuggestionNewRequestInformationLabel", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAISuggestionNewRequestInformationPrompt {
            get {
                return ResourceManager.GetString("HtmlEditorWithAISuggestionNewRequestInformationPrompt", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAISuggestionNewWriteMessageLabel {
            get {
                return ResourceManager.GetString("HtmlEditorWithAISuggestionNewWriteMessageLabel", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAISuggestionNewWriteMessagePrompt {
            get {
                return ResourceManager.GetString("HtmlEditorWithAISuggestionNewWriteMessagePrompt", resourceCulture);
            }
        }

        internal static string HtmlEditorWithAISuggestionsTitle {
            get {
                return ResourceManager.GetString("HtmlEditorWithAISuggestionsTitle", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIToneFormal {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIToneFormal", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIToneFriendly {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIToneFriendly", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIToneStrict {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIToneStrict", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIUnavailable {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIUnavailable", resourceCulture);
            }
        }

        internal static string HtmlEditorWithAIVersionFormat {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIVersionFormat", resourceCulture);
            }
        }

        internal static string HTMLFile {
            get {
                return ResourceManager.GetString("HTMLFile", resourceCulture);
            }
        }
        
        internal static string Icon {
            get {
                return ResourceManager.GetString("Icon", resourceCulture);
            }
        }
        
        internal static string IM0ContactsWereMergedWithExistingContacts {
            get {
                return ResourceManager.GetString("IM0ContactsWereMergedWithExistingContacts", resourceCulture);
            }
        }
        
        internal static string ImageDownloadSuccessful {
            get {
                return ResourceManager.GetString("ImageDownloadSuccessful", resourceCulture);
            }
        }
        
        internal static string Images {
            get {
                return ResourceManager.GetString("Images", resourceCulture);
            }
        }
        
        internal static string ImapOptionsIgnorePathsIncludeSubfoldersColumn {
            get {
                return ResourceManager.GetString("ImapOptionsIgnorePathsIncludeSubfoldersColumn", resourceCulture);
            }
        }
        
        internal static string ImapOptionsIgnorePathsPathColumn {
            get {
                return ResourceManager.GetString("ImapOptionsIgnorePathsPathColumn", resourceCulture);
            }
        }
        
        internal static string ImapOptionsSubaccountsPathColumn {
            get {
                return ResourceManager.GetString("ImapOptionsSubaccountsPathColumn", resourceCulture);
            }
        }
        
        internal static string ImapOptionsSubaccountsUseSubfoldersColumn {
            get {
                return ResourceManager.GetString("ImapOptionsSubaccountsUseSubfoldersColumn", resourceCulture);
            }
        }
        
        internal static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        internal static string ImportAccounts {
            get {
                return ResourceManager.GetString("ImportAccounts", resourceCulture);
            }
        }
        
        internal static string ImportAccountsOutlook {
            get {
                return ResourceManager.GetString("ImportAccountsOutlook", resourceCulture);
            }
        }
        
        internal static string Imported {
            get {
                return ResourceManager.GetString("Imported", resourceCulture);
            }
        }
        
        internal static string ImportedToLocalFolders {
            get {
                return ResourceManager.GetString("ImportedToLocalFolders", resourceCulture);
            }
        }
        
        internal static string ImportFolders {
            get {
                return ResourceManager.GetString("ImportFolders", resourceCulture);
            }
        }
        
        internal static string ImportFoldersOutlook {
            get {
                return ResourceManager.GetString("ImportFoldersOutlook", resourceCulture);
            }
        }
        
        internal static string ImportFrom {
            get {
                return ResourceManager.GetString("ImportFrom", resourceCulture);
            }
        }
        
        internal static string ImportLoadFolders {
            get {
                return ResourceManager.GetString("ImportLoadFolders", resourceCulture);
            }
        }
        
        internal static string ImportNotes {
            get {
                return ResourceManager.GetString("ImportNotes", resourceCulture);
            }
        }
        
        internal static string ImportOutlookNoPSTDescription {
            get {
                return ResourceManager.GetString("ImportOutlookNoPSTDescription", resourceCulture);
            }
        }
        
        internal static string ImportOutlookNoPSTTitle {
            get {
                return ResourceManager.GetString("ImportOutlookNoPSTTitle", resourceCulture);
            }
        }
        
        internal static string InAppNotificationConfirm {
            get {
                return ResourceManager.GetString("InAppNotificationConfirm", resourceCulture);
            }
        }
        
        internal static string IncomingPortMustBeNumerical {
            get {
                return ResourceManager.GetString("IncomingPortMustBeNumerical", resourceCulture);
            }
        }
        
        internal static string IncorrectPassword {
            get {
                return ResourceManager.GetString("IncorrectPassword", resourceCulture);
            }
        }
        
        internal static string IndustryTheme {
            get {
                return ResourceManager.GetString("IndustryTheme", resourceCulture);
            }
        }
        
        internal static string InitialProfile {
            get {
                return ResourceManager.GetString("InitialProfile", resourceCulture);
            }
        }
        
        internal static string InputValidation {
            get {
                return ResourceManager.GetString("InputValidation", resourceCulture);
            }
        }
        
        internal static string InsertSignatureOnCaret {
            get {
                return ResourceManager.GetString("InsertSignatureOnCaret", resourceCulture);
            }
        }
        
        internal static string InstantMessaging {
            get {
                return ResourceManager.GetString("InstantMessaging", resourceCulture);
            }
        }
        
        internal static string InsufficientFolderAccessRights {
            get {
                return ResourceManager.GetString("InsufficientFolderAccessRights", resourceCulture);
            }
        }
        
        internal static string InternalErrorOfTheServer {
            get {
                return ResourceManager.GetString("InternalErrorOfTheServer", resourceCulture);
            }
        }
        
        internal static string InvalidBccRecipientsFormat {
            get {
                return ResourceManager.GetString("InvalidBccRecipientsFormat", resourceCulture);
            }
        }
        
        internal static string InvalidCcRecipientsFormat {
            get {
                return ResourceManager.GetString("InvalidCcRecipientsFormat", resourceCulture);
            }
        }
        
        internal static string InvalidCommandLineParameter {
            get {
                return ResourceManager.GetString("InvalidCommandLineParameter", resourceCulture);
            }
        }
        
        internal static string InvalidDatabaseLocation {
            get {
                return ResourceManager.GetString("InvalidDatabaseLocation", resourceCulture);
            }
        }
        
        internal static string InvalidDayOfMonthNumber {
            get {
                return ResourceManager.GetString("InvalidDayOfMonthNumber", resourceCulture);
            }
        }
        
        internal static string InvalidDayOfMonthNumber2 {
            get {
                return ResourceManager.GetString("InvalidDayOfMonthNumber2", resourceCulture);
            }
        }
        
        internal static string InvalidNumberInDaysInterval {
            get {
                return ResourceManager.GetString("InvalidNumberInDaysInterval", resourceCulture);
            }
        }
        
        internal static string InvalidNumberInMonthInterval {
            get {
                return ResourceManager.GetString("InvalidNumberInMonthInterval", resourceCulture);
            }
        }
        
        internal static string InvalidNumberInWeeksInterval {
            get {
                return ResourceManager.GetString("InvalidNumberInWeeksInterval", resourceCulture);
            }
        }
        
        internal static string InvalidNumberInYearInterval {
            get {
                return ResourceManager.GetString("InvalidNumberInYearInterval", resourceCulture);
            }
        }
        
        internal static string InvalidNumberOfOccurrences {
            get {
                return ResourceManager.GetString("InvalidNumberOfOccurrences", resourceCulture);
            }
        }
        
        internal static string InvalidRecipientsFormat {
            get {
                return ResourceManager.GetString("InvalidRecipientsFormat", resourceCulture);
            }
        }
        
        internal static string InvalidToRecipientsFormat {
            get {
                return ResourceManager.GetString("InvalidToRecipientsFormat", resourceCulture);
            }
        }
        
        internal static string InvitationPreview {
            get {
                return ResourceManager.GetString("InvitationPreview", resourceCulture);
            }
        }
        
        internal static string ItemAlreadyExistsText {
            get {
                return ResourceManager.GetString("ItemAlreadyExistsText", resourceCulture);
            }
        }
        
        internal static string ItemAlreadyExistsTitle {
            get {
                return ResourceManager.GetString("ItemAlreadyExistsTitle", resourceCulture);
            }
        }
        
        internal static string ItemNameMustBeSetText {
            get {
                return ResourceManager.GetString("ItemNameMustBeSetText", resourceCulture);
            }
        }
        
        internal static string ItemNameMustBeSetTitle {
            get {
                return ResourceManager.GetString("ItemNameMustBeSetTitle", resourceCulture);
            }
        }
        
        internal static string ItemsFoundInJunk {
            get {
                return ResourceManager.GetString("ItemsFoundInJunk", resourceCulture);
            }
        }
        
        internal static string ItemWasnTDownloaded {
            get {
                return ResourceManager.GetString("ItemWasnTDownloaded", resourceCulture);
            }
        }
        
        internal static string ItSeemsYouMightHaveForgotten {
            get {
                return ResourceManager.GetString("ItSeemsYouMightHaveForgotten", resourceCulture);
            }
        }
        
        internal static string IUnderstand {
            get {
                return ResourceManager.GetString("IUnderstand", resourceCulture);
            }
        }
        
        internal static string IwdcEnterLicenseKeyButton {
            get {
                return ResourceManager.GetString("IwdcEnterLicenseKeyButton", resourceCulture);
            }
        }
        
        internal static string IwdcLaterButton {
            get {
                return ResourceManager.GetString("IwdcLaterButton", resourceCulture);
            }
        }
        
        internal static string IwdcLicenseCannotBeActivatedLabel {
            get {
                return ResourceManager.GetString("IwdcLicenseCannotBeActivatedLabel", resourceCulture);
            }
        }
        
        internal static string IwdcLicenseCannotBeActivatedTitle {
            get {
                return ResourceManager.GetString("IwdcLicenseCannotBeActivatedTitle", resourceCulture);
            }
        }
        
        internal static string JID {
            get {
                return ResourceManager.GetString("JID", resourceCulture);
            }
        }
        
        internal static string Keep {
            get {
                return ResourceManager.GetString("Keep", resourceCulture);
            }
        }
        
        internal static string KeepTheDraft {
            get {
                return ResourceManager.GetString("KeepTheDraft", resourceCulture);
            }
        }
        
        internal static string KeyAlgorithm {
            get {
                return ResourceManager.GetString("KeyAlgorithm", resourceCulture);
            }
        }
        
        internal static string KeyID {
            get {
                return ResourceManager.GetString("KeyID", resourceCulture);
            }
        }
        
        internal static string KeyValidity {
            get {
                return ResourceManager.GetString("KeyValidity", resourceCulture);
            }
        }
        
        internal static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        internal static string LanguageOfApplication {
            get {
                return ResourceManager.GetString("LanguageOfApplication", resourceCulture);
            }
        }
        
        internal static string LargeAttachmentInEmail {
            get {
                return ResourceManager.GetString("LargeAttachmentInEmail", resourceCulture);
            }
        }
        
        internal static string LargeAttachmentInEmailButtonSendAnyways {
            get {
                return ResourceManager.GetString("LargeAttachmentInEmailButtonSendAnyways", resourceCulture);
            }
        }
        
        internal static string LargeAttachmentInEmailButtonUpload {
            get {
                return ResourceManager.GetString("LargeAttachmentInEmailButtonUpload", resourceCulture);
            }
        }
        
        internal static string LastColumnCannotBeRemoved {
            get {
                return ResourceManager.GetString("LastColumnCannotBeRemoved", resourceCulture);
            }
        }
        
        internal static string LastSelectedFolder {
            get {
                return ResourceManager.GetString("LastSelectedFolder", resourceCulture);
            }
        }
        
        internal static string LearnMore {
            get {
                return ResourceManager.GetString("LearnMore", resourceCulture);
            }
        }
        
        internal static string LicenseDeactivation {
            get {
                return ResourceManager.GetString("LicenseDeactivation", resourceCulture);
            }
        }
        
        internal static string LicenseDemonstration {
            get {
                return ResourceManager.GetString("LicenseDemonstration", resourceCulture);
            }
        }
        
        internal static string LicenseForVersion {
            get {
                return ResourceManager.GetString("LicenseForVersion", resourceCulture);
            }
        }
        
        internal static string LicenseFree {
            get {
                return ResourceManager.GetString("LicenseFree", resourceCulture);
            }
        }
        
        internal static string LicenseNormal {
            get {
                return ResourceManager.GetString("LicenseNormal", resourceCulture);
            }
        }
        
        internal static string LicenseNormalWithLifetimeUpdates {
            get {
                return ResourceManager.GetString("LicenseNormalWithLifetimeUpdates", resourceCulture);
            }
        }
        
        internal static string LicenseNotForResale {
            get {
                return ResourceManager.GetString("LicenseNotForResale", resourceCulture);
            }
        }
        
        internal static string LicensingLogging {
            get {
                return ResourceManager.GetString("LicensingLogging", resourceCulture);
            }
        }
        
        internal static string LightTheme {
            get {
                return ResourceManager.GetString("LightTheme", resourceCulture);
            }
        }
        
        internal static string LimitedSync14DaysWindow {
            get {
                return ResourceManager.GetString("LimitedSync14DaysWindow", resourceCulture);
            }
        }
        
        internal static string LimitedSync1DayWindow {
            get {
                return ResourceManager.GetString("LimitedSync1DayWindow", resourceCulture);
            }
        }
        
        internal static string LimitedSync1YearWindow {
            get {
                return ResourceManager.GetString("LimitedSync1YearWindow", resourceCulture);
            }
        }
        
        internal static string LimitedSync30DaysWindow {
            get {
                return ResourceManager.GetString("LimitedSync30DaysWindow", resourceCulture);
            }
        }
        
        internal static string LimitedSync3DaysWindow {
            get {
                return ResourceManager.GetString("LimitedSync3DaysWindow", resourceCulture);
            }
        }
        
        internal static string LimitedSync7DaysWindow {
            get {
                return ResourceManager.GetString("LimitedSync7DaysWindow", resourceCulture);
            }
        }
        
        internal static string LimitedSync90DaysWindow {
            get {
                return ResourceManager.GetString("LimitedSync90DaysWindow", resourceCulture);
            }
        }
        
        internal static string LimitedSyncDaysWindow {
            get {
                return ResourceManager.GetString("LimitedSyncDaysWindow", resourceCulture);
            }
        }
        
        internal static string LimitedSyncWillDisableAutomaticArchiving {
            get {
                return ResourceManager.GetString("LimitedSyncWillDisableAutomaticArchiving", resourceCulture);
            }
        }
        
        internal static string LoadingLanguagesOperationCaption {
            get {
                return ResourceManager.GetString("LoadingLanguagesOperationCaption", resourceCulture);
            }
        }
        
        internal static string LocalFolders {
            get {
                return ResourceManager.GetString("LocalFolders", resourceCulture);
            }
        }
        
        internal static string LocalFoldersHidden {
            get {
                return ResourceManager.GetString("LocalFoldersHidden", resourceCulture);
            }
        }
        
        internal static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }
        
        internal static string LogAuth {
            get {
                return ResourceManager.GetString("LogAuth", resourceCulture);
            }
        }
        
        internal static string LogEmSync {
            get {
                return ResourceManager.GetString("LogEmSync", resourceCulture);
            }
        }
        
        internal static string LogFile {
            get {
                return ResourceManager.GetString("LogFile", resourceCulture);
            }
        }
        
        internal static string LogFilters {
            get {
                return ResourceManager.GetString("LogFilters", resourceCulture);
            }
        }
        
        internal static string LoggingDirectoryDoesntExist {
            get {
                return ResourceManager.GetString("LoggingDirectoryDoesntExist", resourceCulture);
            }
        }
        
        internal static string LoggingDirectoryDoesntExistsCannotClear {
            get {
                return ResourceManager.GetString("LoggingDirectoryDoesntExistsCannotClear", resourceCulture);
            }
        }
        
        internal static string LoggingInEmSyncAccount {
            get {
                return ResourceManager.GetString("LoggingInEmSyncAccount", resourceCulture);
            }
        }
        
        internal static string LogOperations {
            get {
                return ResourceManager.GetString("LogOperations", resourceCulture);
            }
        }
        
        internal static string LogRow {
            get {
                return ResourceManager.GetString("LogRow", resourceCulture);
            }
        }
        
        internal static string LogSecurity {
            get {
                return ResourceManager.GetString("LogSecurity", resourceCulture);
            }
        }
        
        internal static string Mail {
            get {
                return ResourceManager.GetString("Mail", resourceCulture);
            }
        }
        
        internal static string GalleFenUnsupportedSchemaClassicMissingSchemaInfoTable {
            get {
                return ResourceManager.GetString("GalleFenUnsupportedSchemaClassicMissingSchemaInfoTable", resourceCulture);
            }
        }
        
        internal static string GalleFenUnsupportedSchemaClassicWithoutSchemaVersion {
            get {
                return ResourceManager.GetString("GalleFenUnsupportedSchemaClassicWithoutSchemaVersion", resourceCulture);
            }
        }
        
        internal static string GalleFenUnsupportedSchemaClassicWithSchemaVersion {
            get {
                return ResourceManager.GetString("GalleFenUnsupportedSchemaClassicWithSchemaVersion", resourceCulture);
            }
        }
        
        internal static string GalleFenUnsupportedSchemaDetectedLayout {
            get {
                return ResourceManager.GetString("GalleFenUnsupportedSchemaDetectedLayout", resourceCulture);
            }
        }
        
        internal static string GalleFenUnsupportedSchemaHeader {
            get {
                return ResourceManager.GetString("GalleFenUnsupportedSchemaHeader", resourceCulture);
            }
        }
        
        internal static string GalleFenUnsupportedSchemaMissingColumns {
            get {
                return ResourceManager.GetString("GalleFenUnsupportedSchemaMissingColumns", resourceCulture);
            }
        }
        
        internal static string GalleFenUnsupportedSchemaMissingTable {
            get {
                return ResourceManager.GetString("GalleFenUnsupportedSchemaMissingTable", resourceCulture);
            }
        }
        
        internal static string GalleFenUnsupportedSchemaNextMissingMigrationHistoryTable {
            get {
                return ResourceManager.GetString("GalleFenUnsupportedSchemaNextMissingMigrationHistoryTable", resourceCulture);
            }
        }
        
        internal static string GalleFenUnsupportedSchemaNextWithMigration {
            get {
                return ResourceManager.GetString("GalleFenUnsupportedSchemaNextWithMigration", resourceCulture);
            }
        }
        
        internal static string GalleFenUnsupportedSchemaNextWithoutMigration {
            get {
                return ResourceManager.GetString("GalleFenUnsupportedSchemaNextWithoutMigration", resourceCulture);
            }
        }
        
        internal static string MailComposeSelectedAccountPolicy_AlwaysUseDefaultAccount {
            get {
                return ResourceManager.GetString("MailComposeSelectedAccountPolicy_AlwaysUseDefaultAccount", resourceCulture);
            }
        }
        
        internal static string MailComposeSelectedAccountPolicy_DoNotSelectAnyAccount {
            get {
                return ResourceManager.GetString("MailComposeSelectedAccountPolicy_DoNotSelectAnyAccount", resourceCulture);
            }
        }
        
        internal static string MailComposeSelectedAccountPolicy_FallbackToDefaultAccount {
            get {
                return ResourceManager.GetString("MailComposeSelectedAccountPolicy_FallbackToDefaultAccount", resourceCulture);
            }
        }
        
        internal static string MailComposeSelectedAccountPolicy_NeverFallbackToDefaultAccount {
            get {
                return ResourceManager.GetString("MailComposeSelectedAccountPolicy_NeverFallbackToDefaultAccount", resourceCulture);
            }
        }
        
        internal static string MailFormatAutodetect {
            get {
                return ResourceManager.GetString("MailFormatAutodetect", resourceCulture);
            }
        }
        
        internal static string MailFormatHtml {
            get {
                return ResourceManager.GetString("MailFormatHtml", resourceCulture);
            }
        }
        
        internal static string MailFormatPlain {
            get {
                return ResourceManager.GetString("MailFormatPlain", resourceCulture);
            }
        }
        
        internal static string MailForwarder {
            get {
                return ResourceManager.GetString("MailForwarder", resourceCulture);
            }
        }
        
        internal static string MailForwarderAccountOffline {
            get {
                return ResourceManager.GetString("MailForwarderAccountOffline", resourceCulture);
            }
        }
        
        internal static string MailForwarderHasBeenSuccessfullySetUp {
            get {
                return ResourceManager.GetString("MailForwarderHasBeenSuccessfullySetUp", resourceCulture);
            }
        }
        
        internal static string MailingName {
            get {
                return ResourceManager.GetString("MailingName", resourceCulture);
            }
        }
        
        internal static string Manage2 {
            get {
                return ResourceManager.GetString("Manage2", resourceCulture);
            }
        }
        
        internal static string ManageProfiles {
            get {
                return ResourceManager.GetString("ManageProfiles", resourceCulture);
            }
        }
        
        internal static string ManageQuickActionsStripButtonItem {
            get {
                return ResourceManager.GetString("ManageQuickActionsStripButtonItem", resourceCulture);
            }
        }
        
        internal static string MAPI {
            get {
                return ResourceManager.GetString("MAPI", resourceCulture);
            }
        }
        
        internal static string MassMail {
            get {
                return ResourceManager.GetString("MassMail", resourceCulture);
            }
        }
        
        internal static string MassMailCcBcc {
            get {
                return ResourceManager.GetString("MassMailCcBcc", resourceCulture);
            }
        }
        
        internal static string MboxFileFilter {
            get {
                return ResourceManager.GetString("MboxFileFilter", resourceCulture);
            }
        }
        
        internal static string McpCodexServerAlreadyConfigured {
            get {
                return ResourceManager.GetString("McpCodexServerAlreadyConfigured", resourceCulture);
            }
        }
        
        internal static string McpConfigurationErrorTitle {
            get {
                return ResourceManager.GetString("McpConfigurationErrorTitle", resourceCulture);
            }
        }
        
        internal static string McpConfigurationFileCannotBeOpenedOrCreated {
            get {
                return ResourceManager.GetString("McpConfigurationFileCannotBeOpenedOrCreated", resourceCulture);
            }
        }
        
        internal static string McpConfigurationFileInvalidJson {
            get {
                return ResourceManager.GetString("McpConfigurationFileInvalidJson", resourceCulture);
            }
        }
        
        internal static string McpConfigurationFileUpdateSuccessMessage {
            get {
                return ResourceManager.GetString("McpConfigurationFileUpdateSuccessMessage", resourceCulture);
            }
        }
        
        internal static string McpConfigurationFileUpdateSuccessTitle {
            get {
                return ResourceManager.GetString("McpConfigurationFileUpdateSuccessTitle", resourceCulture);
            }
        }
        
        internal static string McpDirectoryNotFound {
            get {
                return ResourceManager.GetString("McpDirectoryNotFound", resourceCulture);
            }
        }
        
        internal static string McpDirectoryNotFoundTitle {
            get {
                return ResourceManager.GetString("McpDirectoryNotFoundTitle", resourceCulture);
            }
        }
        
        internal static string McpFailedToCreateFile {
            get {
                return ResourceManager.GetString("McpFailedToCreateFile", resourceCulture);
            }
        }
        
        internal static string McpFailedToUpdateConfigurationFile {
            get {
                return ResourceManager.GetString("McpFailedToUpdateConfigurationFile", resourceCulture);
            }
        }
        
        internal static string McpFileDoesNotExistDoYouWantToCreate {
            get {
                return ResourceManager.GetString("McpFileDoesNotExistDoYouWantToCreate", resourceCulture);
            }
        }
        
        internal static string McpFileNotFoundTitle {
            get {
                return ResourceManager.GetString("McpFileNotFoundTitle", resourceCulture);
            }
        }
        
        internal static string McpHttpPortInUse {
            get {
                return ResourceManager.GetString("McpHttpPortInUse", resourceCulture);
            }
        }
        
        internal static string McpHttpPortInvalid {
            get {
                return ResourceManager.GetString("McpHttpPortInvalid", resourceCulture);
            }
        }
        
        internal static string McpLogging {
            get {
                return ResourceManager.GetString("McpLogging", resourceCulture);
            }
        }
        
        internal static string McpOverwriteServerConfigurationTitle {
            get {
                return ResourceManager.GetString("McpOverwriteServerConfigurationTitle", resourceCulture);
            }
        }
        
        internal static string McpServerAlreadyConfigured {
            get {
                return ResourceManager.GetString("McpServerAlreadyConfigured", resourceCulture);
            }
        }

        internal static string MemoryDumpContent {
            get {
                return ResourceManager.GetString("MemoryDumpContent", resourceCulture);
            }
        }
        
        internal static string MemoryDumpDescription {
            get {
                return ResourceManager.GetString("MemoryDumpDescription", resourceCulture);
            }
        }
        
        internal static string MemoryDumpFailedDescription {
            get {
                return ResourceManager.GetString("MemoryDumpFailedDescription", resourceCulture);
            }
        }
        
        internal static string MemoryDumpFailedTitle {
            get {
                return ResourceManager.GetString("MemoryDumpFailedTitle", resourceCulture);
            }
        }
        
        internal static string MemoryDumpProgressDescription {
            get {
                return ResourceManager.GetString("MemoryDumpProgressDescription", resourceCulture);
            }
        }
        
        internal static string MemoryDumpProgressTitle {
            get {
                return ResourceManager.GetString("MemoryDumpProgressTitle", resourceCulture);
            }
        }
        
        internal static string MemoryDumpSend {
            get {
                return ResourceManager.GetString("MemoryDumpSend", resourceCulture);
            }
        }
        
        internal static string MemoryDumpTitle {
            get {
                return ResourceManager.GetString("MemoryDumpTitle", resourceCulture);
            }
        }
        
        internal static string Merge {
            get {
                return ResourceManager.GetString("Merge", resourceCulture);
            }
        }

        internal static string Message {
            get {
                return ResourceManager.GetString("Message", resourceCulture);
            }
        }
        
        internal static string MessageDecryptedSuccessfully {
            get {
                return ResourceManager.GetString("MessageDecryptedSuccessfully", resourceCulture);
            }
        }
        
        internal static string MessageExceedsSqlLimit {
            get {
                return ResourceManager.GetString("MessageExceedsSqlLimit", resourceCulture);
            }
        }
        
        internal static string MessageHasAlreadyBeenSent {
            get {
                return ResourceManager.GetString("MessageHasAlreadyBeenSent", resourceCulture);
            }
        }
        
        internal static string MessageHasNeitherIntegrityNorSignature {
            get {
                return ResourceManager.GetString("MessageHasNeitherIntegrityNorSignature", resourceCulture);
            }
        }

        internal static string MessageIsMalformed {
            get {
                return ResourceManager.GetString("MessageIsMalformed", resourceCulture);
            }
        }
        
        internal static string Messages {
            get {
                return ResourceManager.GetString("Messages", resourceCulture);
            }
        }
        
        internal static string MessageSendingOperationFailed {
            get {
                return ResourceManager.GetString("MessageSendingOperationFailed", resourceCulture);
            }
        }
        
        internal static string MessageWasNotSent {
            get {
                return ResourceManager.GetString("MessageWasNotSent", resourceCulture);
            }
        }
        
        internal static string MessageWasSentSuccesfully {
            get {
                return ResourceManager.GetString("MessageWasSentSuccesfully", resourceCulture);
            }
        }
        
        internal static string MicrosoftStoreBuySubscription {
            get {
                return ResourceManager.GetString("MicrosoftStoreBuySubscription", resourceCulture);
            }
        }
        
        internal static string MicrosoftStoreLiceseRestricted {
            get {
                return ResourceManager.GetString("MicrosoftStoreLiceseRestricted", resourceCulture);
            }
        }
        
        internal static string MigrateFrom {
            get {
                return ResourceManager.GetString("MigrateFrom", resourceCulture);
            }
        }
        
        internal static string MissingAttachment {
            get {
                return ResourceManager.GetString("MissingAttachment", resourceCulture);
            }
        }
        
        internal static string MissingAttachmentWords {
            get {
                return ResourceManager.GetString("MissingAttachmentWords", resourceCulture);
            }
        }
        
        internal static string MissingMethodMessage {
            get {
                return ResourceManager.GetString("MissingMethodMessage", resourceCulture);
            }
        }
        
        internal static string MissingSomeInformation {
            get {
                return ResourceManager.GetString("MissingSomeInformation", resourceCulture);
            }
        }
        
        internal static string ClassicTheme {
            get {
                return ResourceManager.GetString("ClassicTheme", resourceCulture);
            }
        }

        internal static string ModernTheme {
            get {
                return ResourceManager.GetString("ModernTheme", resourceCulture);
            }
        }
        
        internal static string ModifyingItems {
            get {
                return ResourceManager.GetString("ModifyingItems", resourceCulture);
            }
        }
        
        internal static string ModifyWidget {
            get {
                return ResourceManager.GetString("ModifyWidget", resourceCulture);
            }
        }
        
        internal static string Module {
            get {
                return ResourceManager.GetString("Module", resourceCulture);
            }
        }
        
        internal static string MoveToCustomFolder {
            get {
                return ResourceManager.GetString("MoveToCustomFolder", resourceCulture);
            }
        }
            
        internal static string ThisServiceIsRequiredByDefaultMailAccount {
            get {
                return ResourceManager.GetString("ThisServiceIsRequiredByDefaultMailAccount", resourceCulture);
            }
        }
        
        internal static string CannotDisableService {
            get {
                return ResourceManager.GetString("CannotDisableService", resourceCulture);
            }
        }
    }
}
