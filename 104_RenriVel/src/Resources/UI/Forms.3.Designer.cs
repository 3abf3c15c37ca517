namespace RenriVel.Resources.UI {
    internal partial class Forms {
        
        internal static string ErrorPublicFoldersOffline {
            get {
                return ResourceManager.GetString("ErrorPublicFoldersOffline", resourceCulture);
            }
        }
        
        internal static string ErrorsImport {
            get {
                return ResourceManager.GetString("ErrorsImport", resourceCulture);
            }
        }
        
        internal static string ErrorTitle {
            get {
                return ResourceManager.GetString("ErrorTitle", resourceCulture);
            }
        }
        
        internal static string ErrorWhenDownloadingDictionaries {
            get {
                return ResourceManager.GetString("ErrorWhenDownloadingDictionaries", resourceCulture);
            }
        }
        
        internal static string ErrorWhenDownloadingDictionaryFile {
            get {
                return ResourceManager.GetString("ErrorWhenDownloadingDictionaryFile", resourceCulture);
            }
        }
        
        internal static string ErrorWhenLoadingDatabase {
            get {
                return ResourceManager.GetString("ErrorWhenLoadingDatabase", resourceCulture);
            }
        }
        
        internal static string ErrorWhenLoadingEMLFile {
            get {
                return ResourceManager.GetString("ErrorWhenLoadingEMLFile", resourceCulture);
            }
        }
        
        internal static string ErrorWhenOpeningFile {
            get {
                return ResourceManager.GetString("ErrorWhenOpeningFile", resourceCulture);
            }
        }
        
        internal static string ErrorWhenPreparingImport {
            get {
                return ResourceManager.GetString("ErrorWhenPreparingImport", resourceCulture);
            }
        }
        
        internal static string ErrorWhenProcessingImage {
            get {
                return ResourceManager.GetString("ErrorWhenProcessingImage", resourceCulture);
            }
        }
        
        internal static string ErrorWhenSavingFile {
            get {
                return ResourceManager.GetString("ErrorWhenSavingFile", resourceCulture);
            }
        }
        
        internal static string ErrorWhenSavingTheme {
            get {
                return ResourceManager.GetString("ErrorWhenSavingTheme", resourceCulture);
            }
        }
        
        internal static string Event {
            get {
                return ResourceManager.GetString("Event", resourceCulture);
            }
        }
        
        internal static string EventRecurrenceUntilBeforeStart {
            get {
                return ResourceManager.GetString("EventRecurrenceUntilBeforeStart", resourceCulture);
            }
        }
        
        internal static string EventsExport {
            get {
                return ResourceManager.GetString("EventsExport", resourceCulture);
            }
        }
        
        internal static string EwsCannotMixContainsAndExact {
            get {
                return ResourceManager.GetString("EwsCannotMixContainsAndExact", resourceCulture);
            }
        }
        
        internal static string ExecuteRule {
            get {
                return ResourceManager.GetString("ExecuteRule", resourceCulture);
            }
        }
        
        internal static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        internal static string ExpirationDate {
            get {
                return ResourceManager.GetString("ExpirationDate", resourceCulture);
            }
        }
        
        internal static string ExportTitle {
            get {
                return ResourceManager.GetString("ExportTitle", resourceCulture);
            }
        }
        
        internal static string FailedToDeleteProfile {
            get {
                return ResourceManager.GetString("FailedToDeleteProfile", resourceCulture);
            }
        }
        
        internal static string FileDoesNotExistDoYouWantToCreate {
            get {
                return ResourceManager.GetString("FileDoesNotExistDoYouWantToCreate", resourceCulture);
            }
        }
        
        internal static string FileHasAlreadyBeenAddedToAttachments {
            get {
                return ResourceManager.GetString("FileHasAlreadyBeenAddedToAttachments", resourceCulture);
            }
        }
        
        internal static string FileInCloudStorageShareableLink {
            get {
                return ResourceManager.GetString("FileInCloudStorageShareableLink", resourceCulture);
            }
        }
        
        internal static string FileInCloudStorageShareableLinkDescription {
            get {
                return ResourceManager.GetString("FileInCloudStorageShareableLinkDescription", resourceCulture);
            }
        }
        
        internal static string FileInCloudStorageShareableLinkFailedToCreate {
            get {
                return ResourceManager.GetString("FileInCloudStorageShareableLinkFailedToCreate", resourceCulture);
            }
        }
        
        internal static string Filename {
            get {
                return ResourceManager.GetString("Filename", resourceCulture);
            }
        }
        
        internal static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }
        
        internal static string FileNotFoundCheckIfExists {
            get {
                return ResourceManager.GetString("FileNotFoundCheckIfExists", resourceCulture);
            }
        }
        
        internal static string Finish {
            get {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        
        internal static string First4DayWeek {
            get {
                return ResourceManager.GetString("First4DayWeek", resourceCulture);
            }
        }
        
        internal static string FirstFullWeek {
            get {
                return ResourceManager.GetString("FirstFullWeek", resourceCulture);
            }
        }
        
        internal static string Folder {
            get {
                return ResourceManager.GetString("Folder", resourceCulture);
            }
        }
        
        internal static string FolderHasBeenDeleted {
            get {
                return ResourceManager.GetString("FolderHasBeenDeleted", resourceCulture);
            }
        }
        
        internal static string FolderWithItemsCount {
            get {
                return ResourceManager.GetString("FolderWithItemsCount", resourceCulture);
            }
        }
        
        internal static string FolderWithItemsCountUnread {
            get {
                return ResourceManager.GetString("FolderWithItemsCountUnread", resourceCulture);
            }
        }
        
        internal static string FontNotTrueType {
            get {
                return ResourceManager.GetString("FontNotTrueType", resourceCulture);
            }
        }
        
        internal static string FontNotTrueTypeCaption {
            get {
                return ResourceManager.GetString("FontNotTrueTypeCaption", resourceCulture);
            }
        }
        
        internal static string FontSizeTooLarge {
            get {
                return ResourceManager.GetString("FontSizeTooLarge", resourceCulture);
            }
        }
        
        internal static string For5Minutes {
            get {
                return ResourceManager.GetString("For5Minutes", resourceCulture);
            }
        }
        
        internal static string formAccountLoggingOut {
            get {
                return ResourceManager.GetString("formAccountLoggingOut", resourceCulture);
            }
        }
        
        internal static string formAccountLogoutFailed {
            get {
                return ResourceManager.GetString("formAccountLogoutFailed", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_ConfirmClose {
            get {
                return ResourceManager.GetString("FormApplicationClosing_ConfirmClose", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_MessagesToSentMessage {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessagesToSentMessage", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_MessagesToSentNoConfirm {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessagesToSentNoConfirm", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_MessagesToSentTitle {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessagesToSentTitle", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_MessagesWereSentMessage {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessagesWereSentMessage", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_MessagesWereSentNoCountdown {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessagesWereSentNoCountdown", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_MessageToSentMessage {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessageToSentMessage", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_MessageToSentTitle {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessageToSentTitle", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_MessageWasSentMessage {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessageWasSentMessage", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_MessageWasSentNoCountdown {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessageWasSentNoCountdown", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_SendFailed {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendFailed", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_SendFailedCloseAnyway {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendFailedCloseAnyway", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_SendingAllMessagesLOSTitle {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendingAllMessagesLOSTitle", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_SendLaterMessageOfThoseScheduled {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendLaterMessageOfThoseScheduled", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_SendLaterMessageScheduled {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendLaterMessageScheduled", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_SendLaterMessagesOfThoseScheduled {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendLaterMessagesOfThoseScheduled", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_SendLaterMessagesScheduled {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendLaterMessagesScheduled", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_SendLaterMessagesStillScheduled {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendLaterMessagesStillScheduled", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_SendLaterMessageStillScheduled {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendLaterMessageStillScheduled", resourceCulture);
            }
        }
        
        internal static string FormApplicationClosing_YesCountdownButton {
            get {
                return ResourceManager.GetString("FormApplicationClosing_YesCountdownButton", resourceCulture);
            }
        }
        
        internal static string FormatGeneral {
            get {
                return ResourceManager.GetString("FormatGeneral", resourceCulture);
            }
        }
        
        internal static string FormCertificateExportCaption {
            get {
                return ResourceManager.GetString("FormCertificateExportCaption", resourceCulture);
            }
        }
        
        internal static string FormCertificateExportDescription1 {
            get {
                return ResourceManager.GetString("FormCertificateExportDescription1", resourceCulture);
            }
        }
        
        internal static string FormCertificateExportDescription2 {
            get {
                return ResourceManager.GetString("FormCertificateExportDescription2", resourceCulture);
            }
        }
        
        internal static string FormCertificateExportTitle {
            get {
                return ResourceManager.GetString("FormCertificateExportTitle", resourceCulture);
            }
        }
        
        internal static string FormCertificateExportTitle1 {
            get {
                return ResourceManager.GetString("FormCertificateExportTitle1", resourceCulture);
            }
        }
        
        internal static string FormCertificateExportTitle2 {
            get {
                return ResourceManager.GetString("FormCertificateExportTitle2", resourceCulture);
            }
        }
        
        internal static string FormCreateRuleCaption {
            get {
                return ResourceManager.GetString("FormCreateRuleCaption", resourceCulture);
            }
        }
        
        internal static string FormCreateRuleOptionAIDescription {
            get {
                return ResourceManager.GetString("FormCreateRuleOptionAIDescription", resourceCulture);
            }
        }
        
        internal static string FormCreateRuleOptionAITitle {
            get {
                return ResourceManager.GetString("FormCreateRuleOptionAITitle", resourceCulture);
            }
        }
        
        internal static string FormCreateRuleOptionCustomDescription {
            get {
                return ResourceManager.GetString("FormCreateRuleOptionCustomDescription", resourceCulture);
            }
        }
        
        internal static string FormCreateRuleOptionCustomTitle {
            get {
                return ResourceManager.GetString("FormCreateRuleOptionCustomTitle", resourceCulture);
            }
        }
        
        internal static string FormCreateRuleOptionRuleLibraryDescription {
            get {
                return ResourceManager.GetString("FormCreateRuleOptionRuleLibraryDescription", resourceCulture);
            }
        }
        
        internal static string FormCreateRuleOptionRuleLibraryTitle {
            get {
                return ResourceManager.GetString("FormCreateRuleOptionRuleLibraryTitle", resourceCulture);
            }
        }
        
        internal static string FormCreateRulePromptSuggestion1 {
            get {
                return ResourceManager.GetString("FormCreateRulePromptSuggestion1", resourceCulture);
            }
        }
        
        internal static string FormCreateRulePromptSuggestion2 {
            get {
                return ResourceManager.GetString("FormCreateRulePromptSuggestion2", resourceCulture);
            }
        }
        
        internal static string FormCreateRulePromptSuggestion3 {
            get {
                return ResourceManager.GetString("FormCreateRulePromptSuggestion3", resourceCulture);
            }
        }
        
        internal static string FormCreateRulePromptSuggestion4 {
            get {
                return ResourceManager.GetString("FormCreateRulePromptSuggestion4", resourceCulture);
            }
        }
        
        internal static string FormCreateRulePromptSuggestion5 {
            get {
                return ResourceManager.GetString("FormCreateRulePromptSuggestion5", resourceCulture);
            }
        }
        
        internal static string FormCreateRulePromptSuggestionLastUsedGroup {
            get {
                return ResourceManager.GetString("FormCreateRulePromptSuggestionLastUsedGroup", resourceCulture);
            }
        }
        
        internal static string FormCreateRulePromptSuggestionSuggestionsGroup {
            get {
                return ResourceManager.GetString("FormCreateRulePromptSuggestionSuggestionsGroup", resourceCulture);
            }
        }
        
        internal static string FormCreateRuleTitle {
            get {
                return ResourceManager.GetString("FormCreateRuleTitle", resourceCulture);
            }
        }
        
        internal static string formDateTimeSelectChatSnoozeLabelText {
            get {
                return ResourceManager.GetString("formDateTimeSelectChatSnoozeLabelText", resourceCulture);
            }
        }
        
        internal static string formDateTimeSelectChatSnoozeTitle {
            get {
                return ResourceManager.GetString("formDateTimeSelectChatSnoozeTitle", resourceCulture);
            }
        }
        
        internal static string formDateTimeSelectCloudAttachmentExpirationLabelText {
            get {
                return ResourceManager.GetString("formDateTimeSelectCloudAttachmentExpirationLabelText", resourceCulture);
            }
        }
        
        internal static string formDateTimeSelectCloudAttachmentExpirationTitle {
            get {
                return ResourceManager.GetString("formDateTimeSelectCloudAttachmentExpirationTitle", resourceCulture);
            }
        }
        
        internal static string formDateTimeSelectCustomReminderLabelText {
            get {
                return ResourceManager.GetString("formDateTimeSelectCustomReminderLabelText", resourceCulture);
            }
        }
        
        internal static string formDateTimeSelectCustomReminderTitle {
            get {
                return ResourceManager.GetString("formDateTimeSelectCustomReminderTitle", resourceCulture);
            }
        }
        
        internal static string formDateTimeSelectDelayedSendLabelText {
            get {
                return ResourceManager.GetString("formDateTimeSelectDelayedSendLabelText", resourceCulture);
            }
        }
        
        internal static string formDateTimeSelectDelayedSendTitle {
            get {
                return ResourceManager.GetString("formDateTimeSelectDelayedSendTitle", resourceCulture);
            }
        }
        
        internal static string formDateTimeSelectSnoozeLabelText {
            get {
                return ResourceManager.GetString("formDateTimeSelectSnoozeLabelText", resourceCulture);
            }
        }
        
        internal static string formDateTimeSelectSnoozeTitle {
            get {
                return ResourceManager.GetString("formDateTimeSelectSnoozeTitle", resourceCulture);
            }
        }
        
        internal static string formDateTimeSelectWatchForReplyNotifyWhenNotRepliedLabelText {
            get {
                return ResourceManager.GetString("formDateTimeSelectWatchForReplyNotifyWhenNotRepliedLabelText", resourceCulture);
            }
        }
        
        internal static string formDateTimeSelectWatchForReplyNotifyWhenNotRepliedTitle {
            get {
                return ResourceManager.GetString("formDateTimeSelectWatchForReplyNotifyWhenNotRepliedTitle", resourceCulture);
            }
        }
        
        internal static string FormEventAttendeeChangeFolderWarningCaption {
            get {
                return ResourceManager.GetString("FormEventAttendeeChangeFolderWarningCaption", resourceCulture);
            }
        }
        
        internal static string FormEventAttendeeChangeFolderWarningText {
            get {
                return ResourceManager.GetString("FormEventAttendeeChangeFolderWarningText", resourceCulture);
            }
        }
        
        internal static string FormEventOnlineLinkLabelText {
            get {
                return ResourceManager.GetString("FormEventOnlineLinkLabelText", resourceCulture);
            }
        }
        
        internal static string FormEventOnlineMeetingDescriptionText {
            get {
                return ResourceManager.GetString("FormEventOnlineMeetingDescriptionText", resourceCulture);
            }
        }
        
        internal static string FormEventOnlineMeetingLabelText {
            get {
                return ResourceManager.GetString("FormEventOnlineMeetingLabelText", resourceCulture);
            }
        }
        
        internal static string FormEventPleaseWaitOnlineMeetingTitle {
            get {
                return ResourceManager.GetString("FormEventPleaseWaitOnlineMeetingTitle", resourceCulture);
            }
        }
        
        internal static string FormIMProfileLoadingProfile {
            get {
                return ResourceManager.GetString("FormIMProfileLoadingProfile", resourceCulture);
            }
        }
        
        internal static string FormManageCertificatesCertificateValidFromOnly {
            get {
                return ResourceManager.GetString("FormManageCertificatesCertificateValidFromOnly", resourceCulture);
            }
        }
        
        internal static string FormManageCertificatesCertificateValidFromTo {
            get {
                return ResourceManager.GetString("FormManageCertificatesCertificateValidFromTo", resourceCulture);
            }
        }
        
        internal static string FormManageCertificatesKeybookSearchInfoText {
            get {
                return ResourceManager.GetString("FormManageCertificatesKeybookSearchInfoText", resourceCulture);
            }
        }
        
        internal static string FormManageCertificatesKeybookWindowTitleWithEmail {
            get {
                return ResourceManager.GetString("FormManageCertificatesKeybookWindowTitleWithEmail", resourceCulture);
            }
        }
        
        internal static string FormManageCertificatesLookupServiceDescription {
            get {
                return ResourceManager.GetString("FormManageCertificatesLookupServiceDescription", resourceCulture);
            }
        }
        
        internal static string FormManageCertificatesMenuTextRemoveFromEmKeybook {
            get {
                return ResourceManager.GetString("FormManageCertificatesMenuTextRemoveFromEmKeybook", resourceCulture);
            }
        }
        
        internal static string FormManageCertificatesMenuTextRemoveFromOpenPGPOrg {
            get {
                return ResourceManager.GetString("FormManageCertificatesMenuTextRemoveFromOpenPGPOrg", resourceCulture);
            }
        }
        
        internal static string FormManageCertificatesMenuTextUploadToEmKeybook {
            get {
                return ResourceManager.GetString("FormManageCertificatesMenuTextUploadToEmKeybook", resourceCulture);
            }
        }
        
        internal static string FormManageCertificatesMenuTextUploadToOpenPGPOrg {
            get {
                return ResourceManager.GetString("FormManageCertificatesMenuTextUploadToOpenPGPOrg", resourceCulture);
            }
        }
        
        internal static string FormManageCertificatesMoreInfoAboutLookupService {
            get {
                return ResourceManager.GetString("FormManageCertificatesMoreInfoAboutLookupService", resourceCulture);
            }
        }
        
        internal static string FormManageCertificatesRemoveFromProviderDescription {
            get {
                return ResourceManager.GetString("FormManageCertificatesRemoveFromProviderDescription", resourceCulture);
            }
        }
        
        internal static string FormManageCertificatesRemoveFromService {
            get {
                return ResourceManager.GetString("FormManageCertificatesRemoveFromService", resourceCulture);
            }
        }
        
        internal static string FormManageCertificatesTabTitleKeybook {
            get {
                return ResourceManager.GetString("FormManageCertificatesTabTitleKeybook", resourceCulture);
            }
        }
        
        internal static string FormManageCertificatesUploadToService {
            get {
                return ResourceManager.GetString("FormManageCertificatesUploadToService", resourceCulture);
            }
        }
        
        internal static string FormMeetingTypeCaption {
            get {
                return ResourceManager.GetString("FormMeetingTypeCaption", resourceCulture);
            }
        }
        
        internal static string FormMeetingTypeOptionDescription1 {
            get {
                return ResourceManager.GetString("FormMeetingTypeOptionDescription1", resourceCulture);
            }
        }
        
        internal static string FormMeetingTypeOptionDescription2 {
            get {
                return ResourceManager.GetString("FormMeetingTypeOptionDescription2", resourceCulture);
            }
        }
        
        internal static string FormMeetingTypeOptionTitle1 {
            get {
                return ResourceManager.GetString("FormMeetingTypeOptionTitle1", resourceCulture);
            }
        }
        
        internal static string FormMeetingTypeOptionTitle2 {
            get {
                return ResourceManager.GetString("FormMeetingTypeOptionTitle2", resourceCulture);
            }
        }
        
        internal static string FormMeetingTypeTitle {
            get {
                return ResourceManager.GetString("FormMeetingTypeTitle", resourceCulture);
            }
        }
        
        internal static string FormProfileManagerTitle {
            get {
                return ResourceManager.GetString("FormProfileManagerTitle", resourceCulture);
            }
        }
        
        internal static string formQuickActionManagerDeleteAllSelectedQuickActionsDescription {
            get {
                return ResourceManager.GetString("formQuickActionManagerDeleteAllSelectedQuickActionsDescription", resourceCulture);
            }
        }
        
        internal static string formQuickActionManagerDeleteAllSelectedQuickActionsTitle {
            get {
                return ResourceManager.GetString("formQuickActionManagerDeleteAllSelectedQuickActionsTitle", resourceCulture);
            }
        }
        
        internal static string formRecoverEmailsSelectFolder {
            get {
                return ResourceManager.GetString("formRecoverEmailsSelectFolder", resourceCulture);
            }
        }
        
        internal static string FormRuleManagerErrorRuleHasNoAction {
            get {
                return ResourceManager.GetString("FormRuleManagerErrorRuleHasNoAction", resourceCulture);
            }
        }
        
        internal static string formRuleManagerRuleColumnText {
            get {
                return ResourceManager.GetString("formRuleManagerRuleColumnText", resourceCulture);
            }
        }
        
        internal static string FormRuleTypeCaption {
            get {
                return ResourceManager.GetString("FormRuleTypeCaption", resourceCulture);
            }
        }
        
        internal static string FormRuleTypeOptionTitle1 {
            get {
                return ResourceManager.GetString("FormRuleTypeOptionTitle1", resourceCulture);
            }
        }
        
        internal static string FormRuleTypeOptionTitle2 {
            get {
                return ResourceManager.GetString("FormRuleTypeOptionTitle2", resourceCulture);
            }
        }
        
        internal static string FormRuleTypeTitle {
            get {
                return ResourceManager.GetString("FormRuleTypeTitle", resourceCulture);
            }
        }
        
        internal static string FormSendMailAISelectTextDescription {
            get {
                return ResourceManager.GetString("FormSendMailAISelectTextDescription", resourceCulture);
            }
        }
        
        internal static string FormSendMailAISelectTextTitle {
            get {
                return ResourceManager.GetString("FormSendMailAISelectTextTitle", resourceCulture);
            }
        }
        
        internal static string formSendMailNoSubject {
            get {
                return ResourceManager.GetString("formSendMailNoSubject", resourceCulture);
            }
        }
        
        internal static string formSendMailTitle {
            get {
                return ResourceManager.GetString("formSendMailTitle", resourceCulture);
            }
        }
        
        internal static string FormSendMailTrackingPixelDialogDescription {
            get {
                return ResourceManager.GetString("FormSendMailTrackingPixelDialogDescription", resourceCulture);
            }
        }
        
        internal static string FormSendMailTrackingPixelDialogTitle {
            get {
                return ResourceManager.GetString("FormSendMailTrackingPixelDialogTitle", resourceCulture);
            }
        }
        
        internal static string FormSendMailUnsafeContentDialogDescription {
            get {
                return ResourceManager.GetString("FormSendMailUnsafeContentDialogDescription", resourceCulture);
            }
        }
        
        internal static string FormSendMailUnsafeContentDialogTitle {
            get {
                return ResourceManager.GetString("FormSendMailUnsafeContentDialogTitle", resourceCulture);
            }
        }
        
        internal static string FormSpellCheckTitle {
            get {
                return ResourceManager.GetString("FormSpellCheckTitle", resourceCulture);
            }
        }
        
        internal static string FormTrialCaption {
            get {
                return ResourceManager.GetString("FormTrialCaption", resourceCulture);
            }
        }
        
        internal static string FormTrialOptionDescription1 {
            get {
                return ResourceManager.GetString("FormTrialOptionDescription1", resourceCulture);
            }
        }
        
        internal static string FormTrialOptionDescription2 {
            get {
                return ResourceManager.GetString("FormTrialOptionDescription2", resourceCulture);
            }
        }
        
        internal static string FormTrialOptionTitle1 {
            get {
                return ResourceManager.GetString("FormTrialOptionTitle1", resourceCulture);
            }
        }
        
        internal static string FormTrialOptionTitle2 {
            get {
                return ResourceManager.GetString("FormTrialOptionTitle2", resourceCulture);
            }
        }
        
        internal static string FormTrialTitle {
            get {
                return ResourceManager.GetString("FormTrialTitle", resourceCulture);
            }
        }
        
        internal static string ForwardedMessage {
            get {
                return ResourceManager.GetString("ForwardedMessage", resourceCulture);
            }
        }
        
        internal static string ForwardingMessageError {
            get {
                return ResourceManager.GetString("ForwardingMessageError", resourceCulture);
            }
        }
        
        internal static string ForwardingMessagesError {
            get {
                return ResourceManager.GetString("ForwardingMessagesError", resourceCulture);
            }
        }
        
        internal static string ForwardingTooManyMessages {
            get {
                return ResourceManager.GetString("ForwardingTooManyMessages", resourceCulture);
            }
        }
        
        internal static string ForwardingTooManyMessagesWarning {
            get {
                return ResourceManager.GetString("ForwardingTooManyMessagesWarning", resourceCulture);
            }
        }
        
        internal static string ForwardInvite {
            get {
                return ResourceManager.GetString("ForwardInvite", resourceCulture);
            }
        }
        
        internal static string FullName {
            get {
                return ResourceManager.GetString("FullName", resourceCulture);
            }
        }
        
        internal static string GenderFemale {
            get {
                return ResourceManager.GetString("GenderFemale", resourceCulture);
            }
        }
        
        internal static string GenderMale {
            get {
                return ResourceManager.GetString("GenderMale", resourceCulture);
            }
        }
        
        internal static string GenderUnknown {
            get {
                return ResourceManager.GetString("GenderUnknown", resourceCulture);
            }
        }
        
        internal static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        internal static string Generating {
            get {
                return ResourceManager.GetString("Generating", resourceCulture);
            }
        }
        
        internal static string GeneratingPgpKeypair {
            get {
                return ResourceManager.GetString("GeneratingPgpKeypair", resourceCulture);
            }
        }
        
        internal static string GeneratingReply {
            get {
                return ResourceManager.GetString("GeneratingReply", resourceCulture);
            }
        }
        
        internal static string Global {
            get {
                return ResourceManager.GetString("Global", resourceCulture);
            }
        }
        
        internal static string GlobalUnread {
            get {
                return ResourceManager.GetString("GlobalUnread", resourceCulture);
            }
        }
        
        internal static string GoingOffline {
            get {
                return ResourceManager.GetString("GoingOffline", resourceCulture);
            }
        }
        
        internal static string GoingOnline {
            get {
                return ResourceManager.GetString("GoingOnline", resourceCulture);
            }
        }
        
        internal static string GPS {
            get {
                return ResourceManager.GetString("GPS", resourceCulture);
            }
        }
        
        internal static string GranularityMinutes {
            get {
                return ResourceManager.GetString("GranularityMinutes", resourceCulture);
            }
        }
        
        internal static string GreenTheme {
            get {
                return ResourceManager.GetString("GreenTheme", resourceCulture);
            }
        }
        
        internal static string GroupOrUserNames {
            get {
                return ResourceManager.GetString("GroupOrUserNames", resourceCulture);
            }
        }
        
        internal static string HashAlgorithm {
            get {
                return ResourceManager.GetString("HashAlgorithm", resourceCulture);
            }
        }
        
        internal static string HeaderWordsMustBeSpecified3 {
            get {
                return ResourceManager.GetString("HeaderWordsMustBeSpecified3", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIAccept {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIAccept", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIChangeTone {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIChangeTone", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIChangeTonePrompt {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIChangeTonePrompt", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIDeny {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIDeny", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIDiscard {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIDiscard", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIDiscardPromptText {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIDiscardPromptText", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIDiscardPromptTitle {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIDiscardPromptTitle", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIEmptyHint {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIEmptyHint", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIInsertBelow {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIInsertBelow", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIKeepIt {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIKeepIt", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAILengthen {
            get {
                return ResourceManager.GetString("HtmlEditorWithAILengthen", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIModifyContentLabel {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIModifyContentLabel", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAINextStepLabel {
            get {
                return ResourceManager.GetString("HtmlEditorWithAINextStepLabel", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAINextStepPlaceholder {
            get {
                return ResourceManager.GetString("HtmlEditorWithAINextStepPlaceholder", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAINextVersion {
            get {
                return ResourceManager.GetString("HtmlEditorWithAINextVersion", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIPreferences {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIPreferences", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIPreviousVersion {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIPreviousVersion", resourceCulture);
            }
        }
        
        internal static string HtmlEditorWithAIPromptPlaceholder {
            get {
                return ResourceManager.GetString("HtmlEditorWithAIPromptPlaceholder", resourceCulture);
            }
        }
    }
}
