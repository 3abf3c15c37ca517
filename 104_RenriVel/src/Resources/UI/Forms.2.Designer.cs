namespace RenriVel.Resources.UI {
    internal partial class Forms {
        internal static string SoundFilesDescription => "Sound files";
        internal static string UndoSendHasBeenDisabled => "Undo send has been disabled";
        internal static string UntilApplicationExit => "Until application exit";
        internal static string SettingsOnlineMeetingsMeetnRoomNameTitle => "Meetn room";
        internal static string SettingsOnlineMeetingsNextcloudTalkServerTitle => "Nextcloud Talk server";
        internal static string SettingsOnlineMeetingsProviderName => "Provider";
        internal static string SettingsOnlineMeetingsProviderUsername => "User name";
        internal static string SettingsOnlineMeetingsSmarterMailServerTitle => "SmarterMail server";
        internal static string SomethingWasntSynchronized => "Something wasnt synchronized";
        internal static string SpecificFolder => "Specific folder";
        internal static string SpecificFolderFavorites => "Specific folder favorites";
        internal static string SpecificFolderSearchFolders => "Specific folder search folders";
        internal static string SpecificFolderTags => "Specific folder tags";
        internal static string SpellCheckDictionaryNotFound => "Spell check dictionary not found";
        internal static string StartsOnJan1 => "Starts on jan 1";
        internal static string StateCounty => "State county";
        internal static string Street => "Street";
        internal static string SubfolderOfTheSameNameAlreadyExists => "Subfolder of the same name already exists";
        internal static string SummarizeButtonGeneratingMessageText => "Summarize button generating message text";
        internal static string SummarizeButtonReadyText => "Summarize button ready text";
        internal static string SummarizeMessageFailedText => "Summarize message failed text";
        internal static string SummarizeMessageSubjectText => "Summarize message subject text";
        internal static string Tasks => "Tasks";
        internal static string Theme => "Theme";
        internal static string ThemeBy0Author => "Theme by 0 author";
        internal static string ThemeGroupClassic => "Theme group classic";
        internal static string ThemeGroupDark => "Theme group dark";
        internal static string ThemeGroupDefaults => "Theme group defaults";
        internal static string ThemeGroupHighContrast => "Theme group high contrast";
        internal static string ThemeGroupLight => "Theme group light";
        internal static string Themes => "Themes";
        internal static string ThirdPartyAIAuthenticationFailed => "Third party AI authentication failed";
        internal static string ThirdPartyAIConnectionSucceeded => "Third party AI connection succeeded";
        internal static string ThirdPartyAIConnectionTimedOut => "Third party AI connection timed out";
        internal static string ThirdPartyAIInvalidModelsResponse => "Third party AI invalid models response";
        internal static string ThirdPartyAIModelsEndpointNotFound => "Third party AI models endpoint not found";
        internal static string ThirdPartyAINoModelsFound => "Third party AI no models found";
        internal static string ThirdPartyAIPrimaryModelRequired => "Third party AI primary model required";
        internal static string TranslatingOperationCaption => "Translating operation caption";
        internal static string TranslationException => "Translation exception";
        internal static string TwoOrMoreBackups => "Two or more backups";
        internal static string UpdatingRules => "Updating rules";
        internal static string WaitingForTheMessageToBeLoaded => "Waiting for the message to be loaded";
        internal static string WarningSomeFoldersReadOnly => "Warning some folders read only";
        internal static string WatchForReplyRemoveFromFolderIn1Day => "Watch for reply remove from folder in 1 day";
        internal static string WatchForReplyRemoveFromFolderIn1Month => "Watch for reply remove from folder in 1 month";
        internal static string WatchForReplyRemoveFromFolderIn1Week => "Watch for reply remove from folder in 1 week";
        internal static string WatchForReplyRemoveFromFolderIn2Weeks => "Watch for reply remove from folder in 2 weeks";
        internal static string WatchForReplyRemoveFromFolderIn3Days => "Watch for reply remove from folder in 3 days";
        internal static string WatchForReplyRemoveFromFolderNever => "Watch for reply remove from folder never";
        internal static string WatchForReplyRemoveFromFolderWhenReceived => "Watch for reply remove from folder when received";
        internal static string WebWidgets => "Web widgets";
        internal static string Widgets => "Widgets";
        internal static string WorkDayDurationMustBe => "Work day duration must be";
        internal static string WorkDayEndMustBeGreater => "Work day end must be greater";
        internal static string WorkDayHours => "Work day hours";
        internal static string WorkDaySettingsError => "Work day settings error";
        internal static string YouAreTryingToAttachDirectory => "You are trying to attach directory";
        internal static string YouMustSelectAtLeastOne => "You must select at least one";
        
        internal static string Chat {
            get {
                return ResourceManager.GetString("Chat", resourceCulture);
            }
        }
        
        internal static string ChatHistoryHasBeenCleared {
            get {
                return ResourceManager.GetString("ChatHistoryHasBeenCleared", resourceCulture);
            }
        }
        
        internal static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
            }
        }
        
        internal static string CityLookupFailed {
            get {
                return ResourceManager.GetString("CityLookupFailed", resourceCulture);
            }
        }
        
        internal static string CityLookupFailedTitle {
            get {
                return ResourceManager.GetString("CityLookupFailedTitle", resourceCulture);
            }
        }
        
        internal static string CityZIP {
            get {
                return ResourceManager.GetString("CityZIP", resourceCulture);
            }
        }
        
        internal static string ClassificationAddToCustomRules {
            get {
                return ResourceManager.GetString("ClassificationAddToCustomRules", resourceCulture);
            }
        }
        
        internal static string ClassificationApplyForAllSimilarMessages {
            get {
                return ResourceManager.GetString("ClassificationApplyForAllSimilarMessages", resourceCulture);
            }
        }
        
        internal static string ClearAvatarCacheOperationCaption {
            get {
                return ResourceManager.GetString("ClearAvatarCacheOperationCaption", resourceCulture);
            }
        }
        
        internal static string ClearChatHistory {
            get {
                return ResourceManager.GetString("ClearChatHistory", resourceCulture);
            }
        }
        
        internal static string ClearLogFiles {
            get {
                return ResourceManager.GetString("ClearLogFiles", resourceCulture);
            }
        }
        
        internal static string ClearSearch {
            get {
                return ResourceManager.GetString("ClearSearch", resourceCulture);
            }
        }
        
        internal static string ClientDetectedCtrlKey {
            get {
                return ResourceManager.GetString("ClientDetectedCtrlKey", resourceCulture);
            }
        }
        
        internal static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        internal static string Close_Ask {
            get {
                return ResourceManager.GetString("Close_Ask", resourceCulture);
            }
        }
        
        internal static string Close_CloseImmediately {
            get {
                return ResourceManager.GetString("Close_CloseImmediately", resourceCulture);
            }
        }
        
        internal static string Close_SendAndClose {
            get {
                return ResourceManager.GetString("Close_SendAndClose", resourceCulture);
            }
        }
        
        internal static string CloudStorageAttachmentsPasteActionAddAsRegularAttachment {
            get {
                return ResourceManager.GetString("CloudStorageAttachmentsPasteActionAddAsRegularAttachment", resourceCulture);
            }
        }
        
        internal static string CloudStorageAttachmentsPasteActionAddAsShareableLink {
            get {
                return ResourceManager.GetString("CloudStorageAttachmentsPasteActionAddAsShareableLink", resourceCulture);
            }
        }
        
        internal static string CloudStorageAttachmentsPasteActionAlwaysAsk {
            get {
                return ResourceManager.GetString("CloudStorageAttachmentsPasteActionAlwaysAsk", resourceCulture);
            }
        }
        
        internal static string CloudStorageLoggingCheckboxName {
            get {
                return ResourceManager.GetString("CloudStorageLoggingCheckboxName", resourceCulture);
            }
        }
        
        internal static string CmdReturnPressed {
            get {
                return ResourceManager.GetString("CmdReturnPressed", resourceCulture);
            }
        }
        
        internal static string CommunicationHistoryTitle {
            get {
                return ResourceManager.GetString("CommunicationHistoryTitle", resourceCulture);
            }
        }
        
        internal static string CommunicationWithPrevious {
            get {
                return ResourceManager.GetString("CommunicationWithPrevious", resourceCulture);
            }
        }
        
        internal static string Completed {
            get {
                return ResourceManager.GetString("Completed", resourceCulture);
            }
        }
        
        internal static string ComposeAddFromQuickTextLibraryDescription {
            get {
                return ResourceManager.GetString("ComposeAddFromQuickTextLibraryDescription", resourceCulture);
            }
        }
        
        internal static string ComposeAddFromQuickTextLibraryTitle {
            get {
                return ResourceManager.GetString("ComposeAddFromQuickTextLibraryTitle", resourceCulture);
            }
        }
        
        internal static string ComposeAddFromSignatureLibraryDescription {
            get {
                return ResourceManager.GetString("ComposeAddFromSignatureLibraryDescription", resourceCulture);
            }
        }
        
        internal static string ComposeAddFromSignatureLibraryTitle {
            get {
                return ResourceManager.GetString("ComposeAddFromSignatureLibraryTitle", resourceCulture);
            }
        }
        
        internal static string ComposingMessage {
            get {
                return ResourceManager.GetString("ComposingMessage", resourceCulture);
            }
        }
        
        internal static string Contact {
            get {
                return ResourceManager.GetString("Contact", resourceCulture);
            }
        }
        
        internal static string ContactID {
            get {
                return ResourceManager.GetString("ContactID", resourceCulture);
            }
        }
        
        internal static string ContactImportFinished {
            get {
                return ResourceManager.GetString("ContactImportFinished", resourceCulture);
            }
        }
        
        internal static string ContactIs {
            get {
                return ResourceManager.GetString("ContactIs", resourceCulture);
            }
        }
        
        internal static string ContactListView {
            get {
                return ResourceManager.GetString("ContactListView", resourceCulture);
            }
        }
        
        internal static string ContactPresence {
            get {
                return ResourceManager.GetString("ContactPresence", resourceCulture);
            }
        }
        
        internal static string Contacts {
            get {
                return ResourceManager.GetString("Contacts", resourceCulture);
            }
        }
        
        internal static string Contacts0WereCreated {
            get {
                return ResourceManager.GetString("Contacts0WereCreated", resourceCulture);
            }
        }
        
        internal static string Contacts0WereCreatedAnd1IMContactsWereMerged {
            get {
                return ResourceManager.GetString("Contacts0WereCreatedAnd1IMContactsWereMerged", resourceCulture);
            }
        }
        
        internal static string ContactsMerged {
            get {
                return ResourceManager.GetString("ContactsMerged", resourceCulture);
            }
        }
        
        internal static string CopyingItems {
            get {
                return ResourceManager.GetString("CopyingItems", resourceCulture);
            }
        }
        
        internal static string CorrectSettingsCouldNotBeDetermined {
            get {
                return ResourceManager.GetString("CorrectSettingsCouldNotBeDetermined", resourceCulture);
            }
        }
        
        internal static string CouldnTProcessTheMessage {
            get {
                return ResourceManager.GetString("CouldnTProcessTheMessage", resourceCulture);
            }
        }
        
        internal static string CouldnTProcessTheMessageConsiderOtherAccount {
            get {
                return ResourceManager.GetString("CouldnTProcessTheMessageConsiderOtherAccount", resourceCulture);
            }
        }
        
        internal static string Country {
            get {
                return ResourceManager.GetString("Country", resourceCulture);
            }
        }
        
        internal static string Created {
            get {
                return ResourceManager.GetString("Created", resourceCulture);
            }
        }
        
        internal static string CreatedBy {
            get {
                return ResourceManager.GetString("CreatedBy", resourceCulture);
            }
        }
        
        internal static string CreatingDravaNorAccount {
            get {
                return ResourceManager.GetString("CreatingDravaNorAccount", resourceCulture);
            }
        }
        
        internal static string CreatingFolderFailedWith {
            get {
                return ResourceManager.GetString("CreatingFolderFailedWith", resourceCulture);
            }
        }
        
        internal static string CSVFile {
            get {
                return ResourceManager.GetString("CSVFile", resourceCulture);
            }
        }
        
        internal static string CsvFileFilter {
            get {
                return ResourceManager.GetString("CsvFileFilter", resourceCulture);
            }
        }
        
        internal static string CsvSelectFile {
            get {
                return ResourceManager.GetString("CsvSelectFile", resourceCulture);
            }
        }
        
        internal static string CtrlEnterPressed {
            get {
                return ResourceManager.GetString("CtrlEnterPressed", resourceCulture);
            }
        }
        
        internal static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        
        internal static string CustomDatabaseLocation {
            get {
                return ResourceManager.GetString("CustomDatabaseLocation", resourceCulture);
            }
        }
        
        internal static string CustomizeNotifications {
            get {
                return ResourceManager.GetString("CustomizeNotifications", resourceCulture);
            }
        }
        
        internal static string CustomizeNotificationsFor {
            get {
                return ResourceManager.GetString("CustomizeNotificationsFor", resourceCulture);
            }
        }
        
        internal static string CustomRange {
            get {
                return ResourceManager.GetString("CustomRange", resourceCulture);
            }
        }
        
        internal static string CustomThemes {
            get {
                return ResourceManager.GetString("CustomThemes", resourceCulture);
            }
        }
        
        internal static string DarkTheme {
            get {
                return ResourceManager.GetString("DarkTheme", resourceCulture);
            }
        }
        
        internal static string Database {
            get {
                return ResourceManager.GetString("Database", resourceCulture);
            }
        }
        
        internal static string DatabaseInitializationFailed {
            get {
                return ResourceManager.GetString("DatabaseInitializationFailed", resourceCulture);
            }
        }
        
        internal static string DatabaseLocationCloudFileProviderWarning {
            get {
                return ResourceManager.GetString("DatabaseLocationCloudFileProviderWarning", resourceCulture);
            }
        }
        
        internal static string DatabaseLocationCloudFileProviderWarningTitle {
            get {
                return ResourceManager.GetString("DatabaseLocationCloudFileProviderWarningTitle", resourceCulture);
            }
        }
        
        internal static string DatabaseLocationInvalidCharacter {
            get {
                return ResourceManager.GetString("DatabaseLocationInvalidCharacter", resourceCulture);
            }
        }
        
        internal static string DatabaseLocationNoPermission {
            get {
                return ResourceManager.GetString("DatabaseLocationNoPermission", resourceCulture);
            }
        }
        
        internal static string DatabaseLocationNotAccessibleUnauthorized {
            get {
                return ResourceManager.GetString("DatabaseLocationNotAccessibleUnauthorized", resourceCulture);
            }
        }
        
        internal static string DatabaseNotPresentOrTooOld {
            get {
                return ResourceManager.GetString("DatabaseNotPresentOrTooOld", resourceCulture);
            }
        }
        
        internal static string DataIntegrityHasBeenCompromised {
            get {
                return ResourceManager.GetString("DataIntegrityHasBeenCompromised", resourceCulture);
            }
        }
        
        internal static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        internal static string Day {
            get {
                return ResourceManager.GetString("Day", resourceCulture);
            }
        }
        
        internal static string Days {
            get {
                return ResourceManager.GetString("Days", resourceCulture);
            }
        }
        
        internal static string Deactivate {
            get {
                return ResourceManager.GetString("Deactivate", resourceCulture);
            }
        }
        
        internal static string Decryption {
            get {
                return ResourceManager.GetString("Decryption", resourceCulture);
            }
        }
        
        internal static string DecryptionFailed {
            get {
                return ResourceManager.GetString("DecryptionFailed", resourceCulture);
            }
        }
        
        internal static string Deduplicating {
            get {
                return ResourceManager.GetString("Deduplicating", resourceCulture);
            }
        }
        
        internal static string DefaultAction {
            get {
                return ResourceManager.GetString("DefaultAction", resourceCulture);
            }
        }
        
        internal static string DefaultAppsWindowsInfo {
            get {
                return ResourceManager.GetString("DefaultAppsWindowsInfo", resourceCulture);
            }
        }
        
        internal static string DefaultContactsExportDirectory {
            get {
                return ResourceManager.GetString("DefaultContactsExportDirectory", resourceCulture);
            }
        }
        
        internal static string DefaultEventsExportDirectory {
            get {
                return ResourceManager.GetString("DefaultEventsExportDirectory", resourceCulture);
            }
        }
        
        internal static string DefaultExportDirectory {
            get {
                return ResourceManager.GetString("DefaultExportDirectory", resourceCulture);
            }
        }
        
        internal static string DefaultImageSizeLarge {
            get {
                return ResourceManager.GetString("DefaultImageSizeLarge", resourceCulture);
            }
        }
        
        internal static string DefaultImageSizeMedium {
            get {
                return ResourceManager.GetString("DefaultImageSizeMedium", resourceCulture);
            }
        }
        
        internal static string DefaultImageSizeOriginal {
            get {
                return ResourceManager.GetString("DefaultImageSizeOriginal", resourceCulture);
            }
        }
        
        internal static string DefaultImageSizeSmall {
            get {
                return ResourceManager.GetString("DefaultImageSizeSmall", resourceCulture);
            }
        }
        
        internal static string DefaultMailAccountIsRequired {
            get {
                return ResourceManager.GetString("DefaultMailAccountIsRequired", resourceCulture);
            }
        }
        
        internal static string DefaultNotesExportDirectory {
            get {
                return ResourceManager.GetString("DefaultNotesExportDirectory", resourceCulture);
            }
        }
        
        internal static string DefaultPasteKeepFormatting {
            get {
                return ResourceManager.GetString("DefaultPasteKeepFormatting", resourceCulture);
            }
        }
        
        internal static string DefaultPasteKeepText {
            get {
                return ResourceManager.GetString("DefaultPasteKeepText", resourceCulture);
            }
        }
        
        internal static string DefaultReminderAdvance {
            get {
                return ResourceManager.GetString("DefaultReminderAdvance", resourceCulture);
            }
        }
        
        internal static string DefaultSettings {
            get {
                return ResourceManager.GetString("DefaultSettings", resourceCulture);
            }
        }
        
        internal static string DefaultSignature {
            get {
                return ResourceManager.GetString("DefaultSignature", resourceCulture);
            }
        }
        
        internal static string DefaultSnoozeInterval {
            get {
                return ResourceManager.GetString("DefaultSnoozeInterval", resourceCulture);
            }
        }
        
        internal static string DefaultTasksExportDirectory {
            get {
                return ResourceManager.GetString("DefaultTasksExportDirectory", resourceCulture);
            }
        }
        
        internal static string DefaultTemplate {
            get {
                return ResourceManager.GetString("DefaultTemplate", resourceCulture);
            }
        }
        
        internal static string DeletedAccount {
            get {
                return ResourceManager.GetString("DeletedAccount", resourceCulture);
            }
        }
        
        internal static string DeleteDatabase {
            get {
                return ResourceManager.GetString("DeleteDatabase", resourceCulture);
            }
        }
        
        internal static string DeleteProfile {
            get {
                return ResourceManager.GetString("DeleteProfile", resourceCulture);
            }
        }
        
        internal static string DeleteRule {
            get {
                return ResourceManager.GetString("DeleteRule", resourceCulture);
            }
        }
        
        internal static string DeleteTheme {
            get {
                return ResourceManager.GetString("DeleteTheme", resourceCulture);
            }
        }
        
        internal static string DeletingFolderContentsOperationCaption {
            get {
                return ResourceManager.GetString("DeletingFolderContentsOperationCaption", resourceCulture);
            }
        }
        
        internal static string DeletingOldSpam {
            get {
                return ResourceManager.GetString("DeletingOldSpam", resourceCulture);
            }
        }
        
        internal static string DeletingSpam {
            get {
                return ResourceManager.GetString("DeletingSpam", resourceCulture);
            }
        }
        
        internal static string Denied {
            get {
                return ResourceManager.GetString("Denied", resourceCulture);
            }
        }
        
        internal static string Deny {
            get {
                return ResourceManager.GetString("Deny", resourceCulture);
            }
        }
        
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        internal static string DetectFromSystem {
            get {
                return ResourceManager.GetString("DetectFromSystem", resourceCulture);
            }
        }
        
        internal static string DialogConvertPstToEmdfDescription {
            get {
                return ResourceManager.GetString("DialogConvertPstToEmdfDescription", resourceCulture);
            }
        }
        
        internal static string DialogConvertPstToEmdfTitle {
            get {
                return ResourceManager.GetString("DialogConvertPstToEmdfTitle", resourceCulture);
            }
        }
        
        internal static string DictionaryNotFound {
            get {
                return ResourceManager.GetString("DictionaryNotFound", resourceCulture);
            }
        }
        
        internal static string DictionaryNotFoundDownload {
            get {
                return ResourceManager.GetString("DictionaryNotFoundDownload", resourceCulture);
            }
        }
        
        internal static string DigestAlgorithm {
            get {
                return ResourceManager.GetString("DigestAlgorithm", resourceCulture);
            }
        }
        
        internal static string Direction {
            get {
                return ResourceManager.GetString("Direction", resourceCulture);
            }
        }
        
        internal static string DirectoryDoesntExist {
            get {
                return ResourceManager.GetString("DirectoryDoesntExist", resourceCulture);
            }
        }
        
        internal static string DisableDiagnosticsLoggingAsk {
            get {
                return ResourceManager.GetString("DisableDiagnosticsLoggingAsk", resourceCulture);
            }
        }
        
        internal static string Dismiss {
            get {
                return ResourceManager.GetString("Dismiss", resourceCulture);
            }
        }
        
        internal static string DisplayAs {
            get {
                return ResourceManager.GetString("DisplayAs", resourceCulture);
            }
        }
        
        internal static string DistributionListsAreNotAvailableInThisAccount {
            get {
                return ResourceManager.GetString("DistributionListsAreNotAvailableInThisAccount", resourceCulture);
            }
        }
        
        internal static string DomainNameCannotBeVerified {
            get {
                return ResourceManager.GetString("DomainNameCannotBeVerified", resourceCulture);
            }
        }
        
        internal static string DontReplaceVariables {
            get {
                return ResourceManager.GetString("DontReplaceVariables", resourceCulture);
            }
        }
        
        internal static string DontShowPopupFor {
            get {
                return ResourceManager.GetString("DontShowPopupFor", resourceCulture);
            }
        }
        
        internal static string DownloadDictionaries {
            get {
                return ResourceManager.GetString("DownloadDictionaries", resourceCulture);
            }
        }
        
        internal static string DownloadError {
            get {
                return ResourceManager.GetString("DownloadError", resourceCulture);
            }
        }
        
        internal static string DownloadFinished {
            get {
                return ResourceManager.GetString("DownloadFinished", resourceCulture);
            }
        }
        
        internal static string DownloadingDictionaries {
            get {
                return ResourceManager.GetString("DownloadingDictionaries", resourceCulture);
            }
        }
        
        internal static string DownloadIngDictionary0Of1 {
            get {
                return ResourceManager.GetString("DownloadIngDictionary0Of1", resourceCulture);
            }
        }
        
        internal static string DownloadingFile0Of1 {
            get {
                return ResourceManager.GetString("DownloadingFile0Of1", resourceCulture);
            }
        }
        
        internal static string DownloadingMessages {
            get {
                return ResourceManager.GetString("DownloadingMessages", resourceCulture);
            }
        }
        
        internal static string DoYouReallyWantToRemoveSelectedCertificates {
            get {
                return ResourceManager.GetString("DoYouReallyWantToRemoveSelectedCertificates", resourceCulture);
            }
        }
        
        internal static string DoYouReallyWishToExecute {
            get {
                return ResourceManager.GetString("DoYouReallyWishToExecute", resourceCulture);
            }
        }
        
        internal static string DoYouWantToClear {
            get {
                return ResourceManager.GetString("DoYouWantToClear", resourceCulture);
            }
        }
        
        internal static string DoYouWantToClear1 {
            get {
                return ResourceManager.GetString("DoYouWantToClear1", resourceCulture);
            }
        }
        
        internal static string DoYouWantToDeleteTheDatabaseFolder {
            get {
                return ResourceManager.GetString("DoYouWantToDeleteTheDatabaseFolder", resourceCulture);
            }
        }
        
        internal static string DoYouWantToDeleteTheme {
            get {
                return ResourceManager.GetString("DoYouWantToDeleteTheme", resourceCulture);
            }
        }
        
        internal static string DoYouWantToKeepTheDraft {
            get {
                return ResourceManager.GetString("DoYouWantToKeepTheDraft", resourceCulture);
            }
        }
        
        internal static string DoYouWantToSaveChanges {
            get {
                return ResourceManager.GetString("DoYouWantToSaveChanges", resourceCulture);
            }
        }
        
        internal static string DoYouWantToSendTheEmailAnyway {
            get {
                return ResourceManager.GetString("DoYouWantToSendTheEmailAnyway", resourceCulture);
            }
        }
        
        internal static string DoYouWantToSendUnsigned {
            get {
                return ResourceManager.GetString("DoYouWantToSendUnsigned", resourceCulture);
            }
        }
        
        internal static string DoYouWantToUseCmdReturn {
            get {
                return ResourceManager.GetString("DoYouWantToUseCmdReturn", resourceCulture);
            }
        }
        
        internal static string DoYouWantToUseCtrlEnter {
            get {
                return ResourceManager.GetString("DoYouWantToUseCtrlEnter", resourceCulture);
            }
        }
        
        internal static string DoYouWishToContinue {
            get {
                return ResourceManager.GetString("DoYouWishToContinue", resourceCulture);
            }
        }
        
        internal static string DraftMessageError {
            get {
                return ResourceManager.GetString("DraftMessageError", resourceCulture);
            }
        }
        
        internal static string DuplicateAddressRuleTitle {
            get {
                return ResourceManager.GetString("DuplicateAddressRuleTitle", resourceCulture);
            }
        }
        
        internal static string DuplicatedItemsWillBeDeleted {
            get {
                return ResourceManager.GetString("DuplicatedItemsWillBeDeleted", resourceCulture);
            }
        }
        
        internal static string DuplicatedItemsWillBeMerged {
            get {
                return ResourceManager.GetString("DuplicatedItemsWillBeMerged", resourceCulture);
            }
        }
        
        internal static string DuplicatedItemsWillBeMovedIntoFolder {
            get {
                return ResourceManager.GetString("DuplicatedItemsWillBeMovedIntoFolder", resourceCulture);
            }
        }
        
        internal static string DuplicatedItemsWillBeMovedIntoTrash {
            get {
                return ResourceManager.GetString("DuplicatedItemsWillBeMovedIntoTrash", resourceCulture);
            }
        }
        
        internal static string DuplicatesCount {
            get {
                return ResourceManager.GetString("DuplicatesCount", resourceCulture);
            }
        }
        
        internal static string DuplicatesFound {
            get {
                return ResourceManager.GetString("DuplicatesFound", resourceCulture);
            }
        }
        
        internal static string EditItem {
            get {
                return ResourceManager.GetString("EditItem", resourceCulture);
            }
        }
        
        internal static string EditPrompt {
            get {
                return ResourceManager.GetString("EditPrompt", resourceCulture);
            }
        }
        
        internal static string EditSearchFolder {
            get {
                return ResourceManager.GetString("EditSearchFolder", resourceCulture);
            }
        }
        
        internal static string EditStoredPrompt {
            get {
                return ResourceManager.GetString("EditStoredPrompt", resourceCulture);
            }
        }
        
        internal static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        internal static string EmailAddress {
            get {
                return ResourceManager.GetString("EmailAddress", resourceCulture);
            }
        }
        
        internal static string EmailAddressCannotBeEmpty {
            get {
                return ResourceManager.GetString("EmailAddressCannotBeEmpty", resourceCulture);
            }
        }
        
        internal static string EmailBodyLengthHasExceeded {
            get {
                return ResourceManager.GetString("EmailBodyLengthHasExceeded", resourceCulture);
            }
        }
        
        internal static string EmailDateInsideKeyValidity {
            get {
                return ResourceManager.GetString("EmailDateInsideKeyValidity", resourceCulture);
            }
        }
        
        internal static string EmailDateOutsideKeyValidity {
            get {
                return ResourceManager.GetString("EmailDateOutsideKeyValidity", resourceCulture);
            }
        }
        
        internal static string EmailDoesNotMatchSender {
            get {
                return ResourceManager.GetString("EmailDoesNotMatchSender", resourceCulture);
            }
        }
        
        internal static string EmailHome {
            get {
                return ResourceManager.GetString("EmailHome", resourceCulture);
            }
        }
        
        internal static string EmailMatchesSender {
            get {
                return ResourceManager.GetString("EmailMatchesSender", resourceCulture);
            }
        }
        
        internal static string EmailWork {
            get {
                return ResourceManager.GetString("EmailWork", resourceCulture);
            }
        }
        
        internal static string EmdfExport {
            get {
                return ResourceManager.GetString("EmdfExport", resourceCulture);
            }
        }
        
        internal static string EMLExport {
            get {
                return ResourceManager.GetString("EMLExport", resourceCulture);
            }
        }
        
        internal static string EmptyingTrash {
            get {
                return ResourceManager.GetString("EmptyingTrash", resourceCulture);
            }
        }
        
        internal static string EmptyPassword {
            get {
                return ResourceManager.GetString("EmptyPassword", resourceCulture);
            }
        }
        
        internal static string DravaNorAccountAlreadyExists {
            get {
                return ResourceManager.GetString("DravaNorAccountAlreadyExists", resourceCulture);
            }
        }
        
        internal static string DravaNorAccountNotSignedIn {
            get {
                return ResourceManager.GetString("DravaNorAccountNotSignedIn", resourceCulture);
            }
        }
        
        internal static string DravaNorImportAccountsDescription {
            get {
                return ResourceManager.GetString("DravaNorImportAccountsDescription", resourceCulture);
            }
        }
        
        internal static string DravaNorImportAccountsTitle {
            get {
                return ResourceManager.GetString("DravaNorImportAccountsTitle", resourceCulture);
            }
        }
        
        internal static string DravaNorInvalidCredentials {
            get {
                return ResourceManager.GetString("DravaNorInvalidCredentials", resourceCulture);
            }
        }
        
        internal static string DravaNorInvalidOldPassword {
            get {
                return ResourceManager.GetString("DravaNorInvalidOldPassword", resourceCulture);
            }
        }
        
        internal static string DravaNorLogoutDescription {
            get {
                return ResourceManager.GetString("DravaNorLogoutDescription", resourceCulture);
            }
        }
        
        internal static string DravaNorLogoutPrompt {
            get {
                return ResourceManager.GetString("DravaNorLogoutPrompt", resourceCulture);
            }
        }
        
        internal static string DravaNorLogoutTitle {
            get {
                return ResourceManager.GetString("DravaNorLogoutTitle", resourceCulture);
            }
        }
        
        internal static string DravaNorPasswordChangedSuccessfully {
            get {
                return ResourceManager.GetString("DravaNorPasswordChangedSuccessfully", resourceCulture);
            }
        }
        
        internal static string DravaNorPasswordIsTooWeak {
            get {
                return ResourceManager.GetString("DravaNorPasswordIsTooWeak", resourceCulture);
            }
        }
        
        internal static string Encryption {
            get {
                return ResourceManager.GetString("Encryption", resourceCulture);
            }
        }
        
        internal static string EncryptionCertificateRequiredCaption {
            get {
                return ResourceManager.GetString("EncryptionCertificateRequiredCaption", resourceCulture);
            }
        }
        
        internal static string EncryptionInfoAlgorithm {
            get {
                return ResourceManager.GetString("EncryptionInfoAlgorithm", resourceCulture);
            }
        }
        
        internal static string EncryptionInfoAlgorithmDescription {
            get {
                return ResourceManager.GetString("EncryptionInfoAlgorithmDescription", resourceCulture);
            }
        }
        
        internal static string EncryptionInfoColumnDescription {
            get {
                return ResourceManager.GetString("EncryptionInfoColumnDescription", resourceCulture);
            }
        }
        
        internal static string EncryptionInfoColumnItem {
            get {
                return ResourceManager.GetString("EncryptionInfoColumnItem", resourceCulture);
            }
        }
        
        internal static string EncryptionInfoIdentification {
            get {
                return ResourceManager.GetString("EncryptionInfoIdentification", resourceCulture);
            }
        }
        
        internal static string EncryptionInfoIdentificationDescription {
            get {
                return ResourceManager.GetString("EncryptionInfoIdentificationDescription", resourceCulture);
            }
        }
        
        internal static string EncryptionInfoIdentificationDescriptionSerialOnly {
            get {
                return ResourceManager.GetString("EncryptionInfoIdentificationDescriptionSerialOnly", resourceCulture);
            }
        }
        
        internal static string EncryptionInfoLocalCertificate {
            get {
                return ResourceManager.GetString("EncryptionInfoLocalCertificate", resourceCulture);
            }
        }
        
        internal static string EncryptionInfoLocalCertificateDescription {
            get {
                return ResourceManager.GetString("EncryptionInfoLocalCertificateDescription", resourceCulture);
            }
        }
        
        internal static string EncryptionInfoUnknownStatus {
            get {
                return ResourceManager.GetString("EncryptionInfoUnknownStatus", resourceCulture);
            }
        }
        
        internal static string EncryptionInfoValidation {
            get {
                return ResourceManager.GetString("EncryptionInfoValidation", resourceCulture);
            }
        }
        
        internal static string EncryptionKey {
            get {
                return ResourceManager.GetString("EncryptionKey", resourceCulture);
            }
        }
        
        internal static string EncryptionMessageErrorCaption {
            get {
                return ResourceManager.GetString("EncryptionMessageErrorCaption", resourceCulture);
            }
        }
        
        internal static string EncryptionMessageErrorContent {
            get {
                return ResourceManager.GetString("EncryptionMessageErrorContent", resourceCulture);
            }
        }
        
        internal static string EncryptionMessageErrorRelated {
            get {
                return ResourceManager.GetString("EncryptionMessageErrorRelated", resourceCulture);
            }
        }
        
        internal static string EncryptionMessageErrorSendWithoutEncryption {
            get {
                return ResourceManager.GetString("EncryptionMessageErrorSendWithoutEncryption", resourceCulture);
            }
        }
        
        internal static string EncryptionWarning {
            get {
                return ResourceManager.GetString("EncryptionWarning", resourceCulture);
            }
        }
        
        internal static string End {
            get {
                return ResourceManager.GetString("End", resourceCulture);
            }
        }
        
        internal static string Enter0 {
            get {
                return ResourceManager.GetString("Enter0", resourceCulture);
            }
        }
        
        internal static string EnterDisplayAsForEmail {
            get {
                return ResourceManager.GetString("EnterDisplayAsForEmail", resourceCulture);
            }
        }
        
        internal static string EnterEmailAddress {
            get {
                return ResourceManager.GetString("EnterEmailAddress", resourceCulture);
            }
        }
        
        internal static string EnterForwardAddress {
            get {
                return ResourceManager.GetString("EnterForwardAddress", resourceCulture);
            }
        }
        
        internal static string EnterLoginInformation {
            get {
                return ResourceManager.GetString("EnterLoginInformation", resourceCulture);
            }
        }
        
        internal static string EnterLoginInformationFor {
            get {
                return ResourceManager.GetString("EnterLoginInformationFor", resourceCulture);
            }
        }
        
        internal static string EnterReplyToAddress {
            get {
                return ResourceManager.GetString("EnterReplyToAddress", resourceCulture);
            }
        }
        
        internal static string ErrorAddingAttachmentText {
            get {
                return ResourceManager.GetString("ErrorAddingAttachmentText", resourceCulture);
            }
        }
        
        internal static string ErrorAddingAttachmentTitle {
            get {
                return ResourceManager.GetString("ErrorAddingAttachmentTitle", resourceCulture);
            }
        }
        
        internal static string ErrorArchiveFoldersOffline {
            get {
                return ResourceManager.GetString("ErrorArchiveFoldersOffline", resourceCulture);
            }
        }
        
        internal static string ErrorLoadingPredefinedProvidersCaption {
            get {
                return ResourceManager.GetString("ErrorLoadingPredefinedProvidersCaption", resourceCulture);
            }
        }
        
        internal static string ErrorLoadingPredefinedProvidersText {
            get {
                return ResourceManager.GetString("ErrorLoadingPredefinedProvidersText", resourceCulture);
            }
        }
        
        internal static string ErrorMissingArchiveFolders {
            get {
                return ResourceManager.GetString("ErrorMissingArchiveFolders", resourceCulture);
            }
        }
        
        internal static string ErrorOccurredDuringDownloading {
            get {
                return ResourceManager.GetString("ErrorOccurredDuringDownloading", resourceCulture);
            }
        }
        
        internal static string ErrorOccurredDuringUpdateInstallation {
            get {
                return ResourceManager.GetString("ErrorOccurredDuringUpdateInstallation", resourceCulture);
            }
        }
        
        internal static string ErrorOccurredWhenLoadingThemeFile {
            get {
                return ResourceManager.GetString("ErrorOccurredWhenLoadingThemeFile", resourceCulture);
            }
        }
    }
}
