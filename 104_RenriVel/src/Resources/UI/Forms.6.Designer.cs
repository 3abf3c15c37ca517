namespace RenriVel.Resources.UI {
    internal partial class Forms {
        internal static string SignatureSaveDialogTitle => "Saving signature";
        internal static string OccursEvery => "Occurs every";
        internal static string RecurrenceEndAfterOccurrences => "After (occurrences)";
        internal static string RecurrenceEndUntil => "On date";
        internal static string Second => "Second";
        internal static string Seconds => "Seconds";
        internal static string Minute => "Minute";
        internal static string Minutes => "Minutes";
        internal static string Hour => "Hour";
        internal static string Hours => "Hours";
        internal static string Week => "Week";
        internal static string Weeks => "Weeks";
        internal static string Month => "Month";
        internal static string Months => "Months";
        internal static string Year => "Year";
        internal static string Years => "Years";
        internal static string SignatureSaveMessage => "The signature could not be saved.";
        internal static string URLWebPage => "Web page";
        internal static string URLFreeBusy => "Free/busy";
        internal static string URICalendar => "Calendar";
        internal static string URICalendarRequest => "Calendar request";
        internal static string URIHomepage => "Home page";
        internal static string URIWork => "Work";
        internal static string URIProfile => "Profile";
        internal static string URIOther => "Other";
        internal static string StartupPasswordPrompt => "Enter the password to start the program:";
        internal static string StartupPasswordCaption => "Startup password";
        internal static string UnsupportedFeature => "Unsupported feature";
        internal static string YourLicenseIsRestrictedCustomUserRestriction => "Your {0} license is restricted by your settings to {1} accounts.";
        internal static string GartavikLicenseCannotBeActivatedLabel => "The {0} license cannot be activated.";
        internal static string GartavikLicenseCannotBeActivatedTitle => "License cannot be activated";
        internal static string GartavikEnterLicenseKeyButton => "Enter license key";
        internal static string GartavikLaterButton => "Later";
        internal static string SorbetTheme => "Sorbet theme";
        internal static string LagoonTheme => "Lagoon theme";
        internal static string MeadowTheme => "Meadow theme";
        internal static string PorcelainTheme => "Porcelain theme";
        internal static string ApricotTheme => "Apricot theme";
        internal static string GlacierTheme => "Glacier theme";
        internal static string LinenTheme => "Linen theme";
        internal static string PistachioTheme => "Pistachio theme";
        internal static string SignalTheme => "Signal theme";
        internal static string GraphiteTheme => "Graphite theme";
        internal static string NocturneTheme => "Nocturne theme";
        internal static string PineTheme => "Pine theme";
        internal static string AmethystTheme => "Amethyst theme";
        internal static string CacaoTheme => "Cacao theme";
        internal static string CobaltTheme => "Cobalt theme";
        internal static string DeepwaterTheme => "Deepwater theme";
        internal static string EmberTheme => "Ember theme";
        internal static string MossTheme => "Moss theme";
        internal static string ObsidianTheme => "Obsidian theme";
        internal static string VelvetTheme => "Velvet theme";
        internal static string HCBlackTheme => "High contrast black theme";
        internal static string HCIvoryTheme => "High contrast ivory theme";
        internal static string HCNightTheme => "High contrast night theme";
        internal static string HCPaperTheme => "High contrast paper theme";
        internal static string YellowJacketTheme => "Yellow jacket theme";
        internal static string ViolaTheme => "Viola theme";

        internal static string ProfilesCannotDeleteCurrentProfile {
            get {
                return ResourceManager.GetString("ProfilesCannotDeleteCurrentProfile", resourceCulture);
            }
        }

        internal static string ProfilesDeleteQuestion {
            get {
                return ResourceManager.GetString("ProfilesDeleteQuestion", resourceCulture);
            }
        }

        internal static string ProfilesDeleteQuestionDeleteData {
            get {
                return ResourceManager.GetString("ProfilesDeleteQuestionDeleteData", resourceCulture);
            }
        }

        internal static string ProfilesDeleteQuestionDoNotDeleteData {
            get {
                return ResourceManager.GetString("ProfilesDeleteQuestionDoNotDeleteData", resourceCulture);
            }
        }

        internal static string ProxyDescription {
            get {
                return ResourceManager.GetString("ProxyDescription", resourceCulture);
            }
        }

        internal static string PublicFoldersLongOperationTitle {
            get {
                return ResourceManager.GetString("PublicFoldersLongOperationTitle", resourceCulture);
            }
        }

        internal static string PublicKey {
            get {
                return ResourceManager.GetString("PublicKey", resourceCulture);
            }
        }

        internal static string PublicKeyNotFound {
            get {
                return ResourceManager.GetString("PublicKeyNotFound", resourceCulture);
            }
        }

        internal static string PublishingYourProfileFailed {
            get {
                return ResourceManager.GetString("PublishingYourProfileFailed", resourceCulture);
            }
        }

        internal static string QRCodeExportDescriptionApplicationName {
            get {
                return ResourceManager.GetString("QRCodeExportDescriptionApplicationName", resourceCulture);
            }
        }

        internal static string QRExport {
            get {
                return ResourceManager.GetString("QRExport", resourceCulture);
            }
        }

        internal static string QuestionSendInvitation {
            get {
                return ResourceManager.GetString("QuestionSendInvitation", resourceCulture);
            }
        }

        internal static string QuickActionDeleteDescription {
            get {
                return ResourceManager.GetString("QuickActionDeleteDescription", resourceCulture);
            }
        }

        internal static string QuickActionDeleteTitle {
            get {
                return ResourceManager.GetString("QuickActionDeleteTitle", resourceCulture);
            }
        }

        internal static string QuickActionExecutionErrorDescription {
            get {
                return ResourceManager.GetString("QuickActionExecutionErrorDescription", resourceCulture);
            }
        }

        internal static string QuickActionExecutionErrorTitle {
            get {
                return ResourceManager.GetString("QuickActionExecutionErrorTitle", resourceCulture);
            }
        }

        internal static string FormMessagesAvatarColumnCaption {
            get {
                return ResourceManager.GetString("FormMessagesAvatarColumnCaption", resourceCulture);
            }
        }

        internal static string FormMessagesSenderColumnCaption {
            get {
                return ResourceManager.GetString("FormMessagesSenderColumnCaption", resourceCulture);
            }
        }

        internal static string FormMessagesSubjectColumnCaption {
            get {
                return ResourceManager.GetString("FormMessagesSubjectColumnCaption", resourceCulture);
            }
        }

        internal static string QuickActionName {
            get {
                return ResourceManager.GetString("QuickActionName", resourceCulture);
            }
        }

        internal static string QuickActionsEmptyName {
            get {
                return ResourceManager.GetString("QuickActionsEmptyName", resourceCulture);
            }
        }

        internal static string QuickActionShortcut {
            get {
                return ResourceManager.GetString("QuickActionShortcut", resourceCulture);
            }
        }

        internal static string QuickActionsNoAction {
            get {
                return ResourceManager.GetString("QuickActionsNoAction", resourceCulture);
            }
        }

        internal static string QuickActionsSubject {
            get {
                return ResourceManager.GetString("QuickActionsSubject", resourceCulture);
            }
        }

        internal static string QuickActionsSubjectDescription {
            get {
                return ResourceManager.GetString("QuickActionsSubjectDescription", resourceCulture);
            }
        }

        internal static string QuickActionType {
            get {
                return ResourceManager.GetString("QuickActionType", resourceCulture);
            }
        }

        internal static string QuickActionValue {
            get {
                return ResourceManager.GetString("QuickActionValue", resourceCulture);
            }
        }

        internal static string QuickMessageSent {
            get {
                return ResourceManager.GetString("QuickMessageSent", resourceCulture);
            }
        }

        internal static string QuickTextEditing {
            get {
                return ResourceManager.GetString("QuickTextEditing", resourceCulture);
            }
        }

        internal static string QuickTextIsNotAllowedToModify {
            get {
                return ResourceManager.GetString("QuickTextIsNotAllowedToModify", resourceCulture);
            }
        }

        internal static string QuickTextIsNotAllowedToRemove {
            get {
                return ResourceManager.GetString("QuickTextIsNotAllowedToRemove", resourceCulture);
            }
        }

        internal static string QuickTextLibrary {
            get {
                return ResourceManager.GetString("QuickTextLibrary", resourceCulture);
            }
        }

        internal static string QuickTexts {
            get {
                return ResourceManager.GetString("QuickTexts", resourceCulture);
            }
        }

        internal static string Range1Hour {
            get {
                return ResourceManager.GetString("Range1Hour", resourceCulture);
            }
        }

        internal static string RangeHours {
            get {
                return ResourceManager.GetString("RangeHours", resourceCulture);
            }
        }

        internal static string ReadOnly {
            get {
                return ResourceManager.GetString("ReadOnly", resourceCulture);
            }
        }

        internal static string RebootRequiredDescription {
            get {
                return ResourceManager.GetString("RebootRequiredDescription", resourceCulture);
            }
        }

        internal static string RebootRequiredTitle {
            get {
                return ResourceManager.GetString("RebootRequiredTitle", resourceCulture);
            }
        }

        internal static string ReceiveAllMessages {
            get {
                return ResourceManager.GetString("ReceiveAllMessages", resourceCulture);
            }
        }

        internal static string RecipientsHistory {
            get {
                return ResourceManager.GetString("RecipientsHistory", resourceCulture);
            }
        }

        internal static string RecommendUpdate {
            get {
                return ResourceManager.GetString("RecommendUpdate", resourceCulture);
            }
        }

        internal static string RecommendUpgrade {
            get {
                return ResourceManager.GetString("RecommendUpgrade", resourceCulture);
            }
        }

        internal static string RecoverMessagesInfoBarAction {
            get {
                return ResourceManager.GetString("RecoverMessagesInfoBarAction", resourceCulture);
            }
        }

        internal static string RecoverMessagesInfoBarText {
            get {
                return ResourceManager.GetString("RecoverMessagesInfoBarText", resourceCulture);
            }
        }

        internal static string Recurrence {
            get {
                return ResourceManager.GetString("Recurrence", resourceCulture);
            }
        }

        internal static string RecurrencePatternInThe {
            get {
                return ResourceManager.GetString("RecurrencePatternInThe", resourceCulture);
            }
        }

        internal static string RecurringTaskMustHaveValidStartValue {
            get {
                return ResourceManager.GetString("RecurringTaskMustHaveValidStartValue", resourceCulture);
            }
        }

        internal static string TaskWithStartDateRequiresDueDate {
            get {
                return ResourceManager.GetString("TaskWithStartDateRequiresDueDate", resourceCulture);
            }
        }

        internal static string RecurringTaskOccurrenceMustHaveValidStartValue {
            get {
                return ResourceManager.GetString("RecurringTaskOccurrenceMustHaveValidStartValue", resourceCulture);
            }
        }

        internal static string RedEffectTheme {
            get {
                return ResourceManager.GetString("RedEffectTheme", resourceCulture);
            }
        }

        internal static string RedundantAddressRuleTitle {
            get {
                return ResourceManager.GetString("RedundantAddressRuleTitle", resourceCulture);
            }
        }

        internal static string RegisteringAccount {
            get {
                return ResourceManager.GetString("RegisteringAccount", resourceCulture);
            }
        }

        internal static string Reminder {
            get {
                return ResourceManager.GetString("Reminder", resourceCulture);
            }
        }

        internal static string Reminder2 {
            get {
                return ResourceManager.GetString("Reminder2", resourceCulture);
            }
        }

        internal static string Reminder3 {
            get {
                return ResourceManager.GetString("Reminder3", resourceCulture);
            }
        }

        internal static string ReminderOverdue {
            get {
                return ResourceManager.GetString("ReminderOverdue", resourceCulture);
            }
        }

        internal static string Reminders {
            get {
                return ResourceManager.GetString("Reminders", resourceCulture);
            }
        }

        internal static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }

        internal static string Remove2 {
            get {
                return ResourceManager.GetString("Remove2", resourceCulture);
            }
        }

        internal static string RemoveAccount {
            get {
                return ResourceManager.GetString("RemoveAccount", resourceCulture);
            }
        }

        internal static string RemoveCertificates {
            get {
                return ResourceManager.GetString("RemoveCertificates", resourceCulture);
            }
        }

        internal static string RemovePermanently {
            get {
                return ResourceManager.GetString("RemovePermanently", resourceCulture);
            }
        }

        internal static string RemovingAccount {
            get {
                return ResourceManager.GetString("RemovingAccount", resourceCulture);
            }
        }

        internal static string RemovingAttachments {
            get {
                return ResourceManager.GetString("RemovingAttachments", resourceCulture);
            }
        }

        internal static string RemovingItems {
            get {
                return ResourceManager.GetString("RemovingItems", resourceCulture);
            }
        }

        internal static string RenameProfileDescription {
            get {
                return ResourceManager.GetString("RenameProfileDescription", resourceCulture);
            }
        }

        internal static string RenameProfileWindowTitle {
            get {
                return ResourceManager.GetString("RenameProfileWindowTitle", resourceCulture);
            }
        }

        internal static string RenamingTag {
            get {
                return ResourceManager.GetString("RenamingTag", resourceCulture);
            }
        }

        internal static string RepairingMailOperationCaption {
            get {
                return ResourceManager.GetString("RepairingMailOperationCaption", resourceCulture);
            }
        }

        internal static string ReplaceVariables {
            get {
                return ResourceManager.GetString("ReplaceVariables", resourceCulture);
            }
        }

        internal static string ReplyingMessageError {
            get {
                return ResourceManager.GetString("ReplyingMessageError", resourceCulture);
            }
        }

        internal static string ReplyingTooManyMessages {
            get {
                return ResourceManager.GetString("ReplyingTooManyMessages", resourceCulture);
            }
        }

        internal static string ReplyingTooManyMessagesWarning {
            get {
                return ResourceManager.GetString("ReplyingTooManyMessagesWarning", resourceCulture);
            }
        }

        internal static string RestoreConfirmation {
            get {
                return ResourceManager.GetString("RestoreConfirmation", resourceCulture);
            }
        }

        internal static string RestoreConfirmationTitle {
            get {
                return ResourceManager.GetString("RestoreConfirmationTitle", resourceCulture);
            }
        }

        internal static string RetrievingProfileFailedNoAccountAssociated {
            get {
                return ResourceManager.GetString("RetrievingProfileFailedNoAccountAssociated", resourceCulture);
            }
        }

        internal static string RetrievingUserProfileFailed {
            get {
                return ResourceManager.GetString("RetrievingUserProfileFailed", resourceCulture);
            }
        }

        internal static string RoseTheme {
            get {
                return ResourceManager.GetString("RoseTheme", resourceCulture);
            }
        }

        internal static string RSSWidgetDescription {
            get {
                return ResourceManager.GetString("RSSWidgetDescription", resourceCulture);
            }
        }

        internal static string RSSWidgets {
            get {
                return ResourceManager.GetString("RSSWidgets", resourceCulture);
            }
        }

        internal static string RuleActionAddNote {
            get {
                return ResourceManager.GetString("RuleActionAddNote", resourceCulture);
            }
        }

        internal static string RuleActionCopy {
            get {
                return ResourceManager.GetString("RuleActionCopy", resourceCulture);
            }
        }

        internal static string RuleActionDelete {
            get {
                return ResourceManager.GetString("RuleActionDelete", resourceCulture);
            }
        }

        internal static string RuleActionForward {
            get {
                return ResourceManager.GetString("RuleActionForward", resourceCulture);
            }
        }

        internal static string RuleActionForwardAsAttachment {
            get {
                return ResourceManager.GetString("RuleActionForwardAsAttachment", resourceCulture);
            }
        }

        internal static string RuleActionHideCategories {
            get {
                return ResourceManager.GetString("RuleActionHideCategories", resourceCulture);
            }
        }

        internal static string RuleActionMarkAsRead {
            get {
                return ResourceManager.GetString("RuleActionMarkAsRead", resourceCulture);
            }
        }

        internal static string RuleActionMove {
            get {
                return ResourceManager.GetString("RuleActionMove", resourceCulture);
            }
        }

        internal static string RuleActionPermanentlyDelete {
            get {
                return ResourceManager.GetString("RuleActionPermanentlyDelete", resourceCulture);
            }
        }

        internal static string RuleActionPlaySound {
            get {
                return ResourceManager.GetString("RuleActionPlaySound", resourceCulture);
            }
        }

        internal static string RuleActionPostfixSubject {
            get {
                return ResourceManager.GetString("RuleActionPostfixSubject", resourceCulture);
            }
        }

        internal static string RuleActionPostfixSubjectDescription {
            get {
                return ResourceManager.GetString("RuleActionPostfixSubjectDescription", resourceCulture);
            }
        }

        internal static string RuleActionPostfixSubjectTitle {
            get {
                return ResourceManager.GetString("RuleActionPostfixSubjectTitle", resourceCulture);
            }
        }

        internal static string RuleActionPrefixSubject {
            get {
                return ResourceManager.GetString("RuleActionPrefixSubject", resourceCulture);
            }
        }

        internal static string RuleActionPrefixSubjectDescription {
            get {
                return ResourceManager.GetString("RuleActionPrefixSubjectDescription", resourceCulture);
            }
        }

        internal static string RuleActionPrefixSubjectTitle {
            get {
                return ResourceManager.GetString("RuleActionPrefixSubjectTitle", resourceCulture);
            }
        }

        internal static string RuleActionRemoveCategories {
            get {
                return ResourceManager.GetString("RuleActionRemoveCategories", resourceCulture);
            }
        }

        internal static string RuleActionSetCategories {
            get {
                return ResourceManager.GetString("RuleActionSetCategories", resourceCulture);
            }
        }

        internal static string RuleActionSkipNotification {
            get {
                return ResourceManager.GetString("RuleActionSkipNotification", resourceCulture);
            }
        }

        internal static string RuleActionStopProcessing {
            get {
                return ResourceManager.GetString("RuleActionStopProcessing", resourceCulture);
            }
        }

        internal static string RuleAddressMaximumEntriesAllowed {
            get {
                return ResourceManager.GetString("RuleAddressMaximumEntriesAllowed", resourceCulture);
            }
        }

        internal static string RuleAddressMaximumEntriesAllowedCaption {
            get {
                return ResourceManager.GetString("RuleAddressMaximumEntriesAllowedCaption", resourceCulture);
            }
        }

        internal static string RuleAddressMaximumEntriesAllowedEndsWith {
            get {
                return ResourceManager.GetString("RuleAddressMaximumEntriesAllowedEndsWith", resourceCulture);
            }
        }

        internal static string RuleAddressMaximumEntriesAllowedStartsWith {
            get {
                return ResourceManager.GetString("RuleAddressMaximumEntriesAllowedStartsWith", resourceCulture);
            }
        }

        internal static string RuleAddressSingleMatchType {
            get {
                return ResourceManager.GetString("RuleAddressSingleMatchType", resourceCulture);
            }
        }

        internal static string RuleAddressSingleMatchTypeCaption {
            get {
                return ResourceManager.GetString("RuleAddressSingleMatchTypeCaption", resourceCulture);
            }
        }

        internal static string RuleConditionAccount {
            get {
                return ResourceManager.GetString("RuleConditionAccount", resourceCulture);
            }
        }

        internal static string RuleConditionAttachment {
            get {
                return ResourceManager.GetString("RuleConditionAttachment", resourceCulture);
            }
        }

        internal static string RuleConditionBody {
            get {
                return ResourceManager.GetString("RuleConditionBody", resourceCulture);
            }
        }

        internal static string RuleConditionBodyOrSubject {
            get {
                return ResourceManager.GetString("RuleConditionBodyOrSubject", resourceCulture);
            }
        }

        internal static string RuleConditionFrom {
            get {
                return ResourceManager.GetString("RuleConditionFrom", resourceCulture);
            }
        }

        internal static string RuleConditionFromMemberOfGroup {
            get {
                return ResourceManager.GetString("RuleConditionFromMemberOfGroup", resourceCulture);
            }
        }

        internal static string RuleConditionHasCategory {
            get {
                return ResourceManager.GetString("RuleConditionHasCategory", resourceCulture);
            }
        }

        internal static string RuleConditionHasClassification {
            get {
                return ResourceManager.GetString("RuleConditionHasClassification", resourceCulture);
            }
        }

        internal static string RuleConditionHeader {
            get {
                return ResourceManager.GetString("RuleConditionHeader", resourceCulture);
            }
        }

        internal static string RuleConditionMeInCc {
            get {
                return ResourceManager.GetString("RuleConditionMeInCc", resourceCulture);
            }
        }

        internal static string RuleConditionMeInTo {
            get {
                return ResourceManager.GetString("RuleConditionMeInTo", resourceCulture);
            }
        }

        internal static string RuleConditionMeInToOrCc {
            get {
                return ResourceManager.GetString("RuleConditionMeInToOrCc", resourceCulture);
            }
        }

        internal static string RuleConditionMeNotInTo {
            get {
                return ResourceManager.GetString("RuleConditionMeNotInTo", resourceCulture);
            }
        }

        internal static string RuleConditionOnlyToMe {
            get {
                return ResourceManager.GetString("RuleConditionOnlyToMe", resourceCulture);
            }
        }

        internal static string RuleConditionSize {
            get {
                return ResourceManager.GetString("RuleConditionSize", resourceCulture);
            }
        }

        internal static string RuleConditionSubject {
            get {
                return ResourceManager.GetString("RuleConditionSubject", resourceCulture);
            }
        }

        internal static string RuleConditionTo {
            get {
                return ResourceManager.GetString("RuleConditionTo", resourceCulture);
            }
        }

        internal static string RuleConditionToMemberOfGroup {
            get {
                return ResourceManager.GetString("RuleConditionToMemberOfGroup", resourceCulture);
            }
        }

        internal static string RuleConversionRuleCannotBeCopied {
            get {
                return ResourceManager.GetString("RuleConversionRuleCannotBeCopied", resourceCulture);
            }
        }

        internal static string RuleErrorName {
            get {
                return ResourceManager.GetString("RuleErrorName", resourceCulture);
            }
        }

        internal static string RuleErrorNameTooLong {
            get {
                return ResourceManager.GetString("RuleErrorNameTooLong", resourceCulture);
            }
        }

        internal static string RuleExceptAttachment {
            get {
                return ResourceManager.GetString("RuleExceptAttachment", resourceCulture);
            }
        }

        internal static string RuleExceptBody {
            get {
                return ResourceManager.GetString("RuleExceptBody", resourceCulture);
            }
        }

        internal static string RuleExceptBodyOrSubject {
            get {
                return ResourceManager.GetString("RuleExceptBodyOrSubject", resourceCulture);
            }
        }

        internal static string RuleExceptFrom {
            get {
                return ResourceManager.GetString("RuleExceptFrom", resourceCulture);
            }
        }

        internal static string RuleExceptHeader {
            get {
                return ResourceManager.GetString("RuleExceptHeader", resourceCulture);
            }
        }

        internal static string RuleExceptMeInCc {
            get {
                return ResourceManager.GetString("RuleExceptMeInCc", resourceCulture);
            }
        }

        internal static string RuleExceptMeInTo {
            get {
                return ResourceManager.GetString("RuleExceptMeInTo", resourceCulture);
            }
        }

        internal static string RuleExceptMeInToOrCc {
            get {
                return ResourceManager.GetString("RuleExceptMeInToOrCc", resourceCulture);
            }
        }

        internal static string RuleExceptMeNotInTo {
            get {
                return ResourceManager.GetString("RuleExceptMeNotInTo", resourceCulture);
            }
        }

        internal static string RuleExceptOnlyToMe {
            get {
                return ResourceManager.GetString("RuleExceptOnlyToMe", resourceCulture);
            }
        }

        internal static string RuleExceptSize {
            get {
                return ResourceManager.GetString("RuleExceptSize", resourceCulture);
            }
        }

        internal static string RuleExceptSubject {
            get {
                return ResourceManager.GetString("RuleExceptSubject", resourceCulture);
            }
        }

        internal static string RuleExceptTo {
            get {
                return ResourceManager.GetString("RuleExceptTo", resourceCulture);
            }
        }

        internal static string RuleInvocation {
            get {
                return ResourceManager.GetString("RuleInvocation", resourceCulture);
            }
        }

        internal static string RuleName {
            get {
                return ResourceManager.GetString("RuleName", resourceCulture);
            }
        }

        internal static string RuleOnlyOneOfTheOptionsCanBeSelected {
            get {
                return ResourceManager.GetString("RuleOnlyOneOfTheOptionsCanBeSelected", resourceCulture);
            }
        }

        internal static string RuleScope {
            get {
                return ResourceManager.GetString("RuleScope", resourceCulture);
            }
        }

        internal static string RuleTemplateBodyFolder {
            get {
                return ResourceManager.GetString("RuleTemplateBodyFolder", resourceCulture);
            }
        }

        internal static string RuleTemplateBodyOrSubjectFolder {
            get {
                return ResourceManager.GetString("RuleTemplateBodyOrSubjectFolder", resourceCulture);
            }
        }

        internal static string RuleTemplateCustomReceive {
            get {
                return ResourceManager.GetString("RuleTemplateCustomReceive", resourceCulture);
            }
        }

        internal static string RuleTemplateCustomSend {
            get {
                return ResourceManager.GetString("RuleTemplateCustomSend", resourceCulture);
            }
        }

        internal static string RuleTemplateSomebodyCategory {
            get {
                return ResourceManager.GetString("RuleTemplateSomebodyCategory", resourceCulture);
            }
        }

        internal static string RuleTemplateSomebodyFolder {
            get {
                return ResourceManager.GetString("RuleTemplateSomebodyFolder", resourceCulture);
            }
        }

        internal static string RuleTemplateSpamFolder {
            get {
                return ResourceManager.GetString("RuleTemplateSpamFolder", resourceCulture);
            }
        }

        internal static string RuleTemplateSubjectFolder {
            get {
                return ResourceManager.GetString("RuleTemplateSubjectFolder", resourceCulture);
            }
        }

        internal static string RuleWizardAllConditions {
            get {
                return ResourceManager.GetString("RuleWizardAllConditions", resourceCulture);
            }
        }

        internal static string RuleWizardAnyCondition {
            get {
                return ResourceManager.GetString("RuleWizardAnyCondition", resourceCulture);
            }
        }

        internal static string RuleWizardDefaultRuleName {
            get {
                return ResourceManager.GetString("RuleWizardDefaultRuleName", resourceCulture);
            }
        }

        internal static string RuleWizardLocal {
            get {
                return ResourceManager.GetString("RuleWizardLocal", resourceCulture);
            }
        }

        internal static string RuleWizardNoActionsGeneratedYet {
            get {
                return ResourceManager.GetString("RuleWizardNoActionsGeneratedYet", resourceCulture);
            }
        }

        internal static string RuleWizardNoExceptions {
            get {
                return ResourceManager.GetString("RuleWizardNoExceptions", resourceCulture);
            }
        }

        internal static string RuleWizardSelectedAccounts {
            get {
                return ResourceManager.GetString("RuleWizardSelectedAccounts", resourceCulture);
            }
        }

        internal static string Running {
            get {
                return ResourceManager.GetString("Running", resourceCulture);
            }
        }

        internal static string SafeSendersFormTitle {
            get {
                return ResourceManager.GetString("SafeSendersFormTitle", resourceCulture);
            }
        }

        internal static string SampleText {
            get {
                return ResourceManager.GetString("SampleText", resourceCulture);
            }
        }

        internal static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }

        internal static string SaveCertificatePasswordForever {
            get {
                return ResourceManager.GetString("SaveCertificatePasswordForever", resourceCulture);
            }
        }

        internal static string SaveCertificatePasswordForeverMessage {
            get {
                return ResourceManager.GetString("SaveCertificatePasswordForeverMessage", resourceCulture);
            }
        }

        internal static string SaveChanges {
            get {
                return ResourceManager.GetString("SaveChanges", resourceCulture);
            }
        }

        internal static string SaveRule {
            get {
                return ResourceManager.GetString("SaveRule", resourceCulture);
            }
        }

        internal static string SaveSettingsText {
            get {
                return ResourceManager.GetString("SaveSettingsText", resourceCulture);
            }
        }

        internal static string SaveSettingsTitle {
            get {
                return ResourceManager.GetString("SaveSettingsTitle", resourceCulture);
            }
        }

        internal static string SaveUnencrypted {
            get {
                return ResourceManager.GetString("SaveUnencrypted", resourceCulture);
            }
        }

        internal static string SavingDraft {
            get {
                return ResourceManager.GetString("SavingDraft", resourceCulture);
            }
        }

        internal static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }

        internal static string SearchFolderCurrentAccountUnavailable {
            get {
                return ResourceManager.GetString("SearchFolderCurrentAccountUnavailable", resourceCulture);
            }
        }

        internal static string SearchFolderCurrentAccountUnavailableGeneric {
            get {
                return ResourceManager.GetString("SearchFolderCurrentAccountUnavailableGeneric", resourceCulture);
            }
        }

        internal static string SearchFolderError {
            get {
                return ResourceManager.GetString("SearchFolderError", resourceCulture);
            }
        }

        internal static string Searching {
            get {
                return ResourceManager.GetString("Searching", resourceCulture);
            }
        }

        internal static string SearchInTags {
            get {
                return ResourceManager.GetString("SearchInTags", resourceCulture);
            }
        }

        internal static string SearchResults {
            get {
                return ResourceManager.GetString("SearchResults", resourceCulture);
            }
        }

        internal static string SearchResultsIncomplete {
            get {
                return ResourceManager.GetString("SearchResultsIncomplete", resourceCulture);
            }
        }

        internal static string SeeVideo {
            get {
                return ResourceManager.GetString("SeeVideo", resourceCulture);
            }
        }

        internal static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }

        internal static string SelectACalendarlFolderToImport {
            get {
                return ResourceManager.GetString("SelectACalendarlFolderToImport", resourceCulture);
            }
        }

        internal static string SelectAContactFolderToImport {
            get {
                return ResourceManager.GetString("SelectAContactFolderToImport", resourceCulture);
            }
        }

        internal static string SelectAFileToImportFrom {
            get {
                return ResourceManager.GetString("SelectAFileToImportFrom", resourceCulture);
            }
        }

        internal static string SelectAFolderToDeduplicate {
            get {
                return ResourceManager.GetString("SelectAFolderToDeduplicate", resourceCulture);
            }
        }

        internal static string SelectAMailFolderToImport {
            get {
                return ResourceManager.GetString("SelectAMailFolderToImport", resourceCulture);
            }
        }

        internal static string SelectANoteFolderToImport {
            get {
                return ResourceManager.GetString("SelectANoteFolderToImport", resourceCulture);
            }
        }

        internal static string SelectContact {
            get {
                return ResourceManager.GetString("SelectContact", resourceCulture);
            }
        }

        internal static string SelectContactsToInvite {
            get {
                return ResourceManager.GetString("SelectContactsToInvite", resourceCulture);
            }
        }

        internal static string SelectedDirectoryDoes {
            get {
                return ResourceManager.GetString("SelectedDirectoryDoes", resourceCulture);
            }
        }

        internal static string SelectedDirectoryIsNot {
            get {
                return ResourceManager.GetString("SelectedDirectoryIsNot", resourceCulture);
            }
        }

        internal static string SelectedFileAlreadyExists {
            get {
                return ResourceManager.GetString("SelectedFileAlreadyExists", resourceCulture);
            }
        }

        internal static string SelectedJabberAccountIsNotConnected {
            get {
                return ResourceManager.GetString("SelectedJabberAccountIsNotConnected", resourceCulture);
            }
        }

        internal static string SelectFolderForDuplicates {
            get {
                return ResourceManager.GetString("SelectFolderForDuplicates", resourceCulture);
            }
        }

        internal static string SelectFolderS {
            get {
                return ResourceManager.GetString("SelectFolderS", resourceCulture);
            }
        }

        internal static string SelectFolderS2 {
            get {
                return ResourceManager.GetString("SelectFolderS2", resourceCulture);
            }
        }

        internal static string SelectImportFile {
            get {
                return ResourceManager.GetString("SelectImportFile", resourceCulture);
            }
        }

        internal static string SelectImportFiles {
            get {
                return ResourceManager.GetString("SelectImportFiles", resourceCulture);
            }
        }

        internal static string SelectWABFileLocation {
            get {
                return ResourceManager.GetString("SelectWABFileLocation", resourceCulture);
            }
        }

        internal static string Send {
            get {
                return ResourceManager.GetString("Send", resourceCulture);
            }
        }

        internal static string SendAllMessages {
            get {
                return ResourceManager.GetString("SendAllMessages", resourceCulture);
            }
        }

        internal static string SendAndReceiveAllMessages {
            get {
                return ResourceManager.GetString("SendAndReceiveAllMessages", resourceCulture);
            }
        }

        internal static string SendEmailPartiallyUnsigned {
            get {
                return ResourceManager.GetString("SendEmailPartiallyUnsigned", resourceCulture);
            }
        }

        internal static string Sender0Certificate1 {
            get {
                return ResourceManager.GetString("Sender0Certificate1", resourceCulture);
            }
        }

        internal static string SendingMessage {
            get {
                return ResourceManager.GetString("SendingMessage", resourceCulture);
            }
        }

        internal static string SendLaterComboBox10Minutes {
            get {
                return ResourceManager.GetString("SendLaterComboBox10Minutes", resourceCulture);
            }
        }

        internal static string SendLaterComboBox1Minute {
            get {
                return ResourceManager.GetString("SendLaterComboBox1Minute", resourceCulture);
            }
        }

        internal static string SendLaterComboBox2Minutes {
            get {
                return ResourceManager.GetString("SendLaterComboBox2Minutes", resourceCulture);
            }
        }

        internal static string SendLaterComboBox3Minutes {
            get {
                return ResourceManager.GetString("SendLaterComboBox3Minutes", resourceCulture);
            }
        }

        internal static string SendLaterComboBox5Minutes {
            get {
                return ResourceManager.GetString("SendLaterComboBox5Minutes", resourceCulture);
            }
        }

        internal static string SendLaterHasBeenDisabled {
            get {
                return ResourceManager.GetString("SendLaterHasBeenDisabled", resourceCulture);
            }
        }

        internal static string SendLaterPassedWarning {
            get {
                return ResourceManager.GetString("SendLaterPassedWarning", resourceCulture);
            }
        }

        internal static string SendLogs {
            get {
                return ResourceManager.GetString("SendLogs", resourceCulture);
            }
        }

        internal static string SendLogsSuccess {
            get {
                return ResourceManager.GetString("SendLogsSuccess", resourceCulture);
            }
        }

        internal static string SendPartiallyUnencrypted {
            get {
                return ResourceManager.GetString("SendPartiallyUnencrypted", resourceCulture);
            }
        }

        internal static string SendUnencrypted {
            get {
                return ResourceManager.GetString("SendUnencrypted", resourceCulture);
            }
        }

        internal static string ServerFoundAuthenticationFailed {
            get {
                return ResourceManager.GetString("ServerFoundAuthenticationFailed", resourceCulture);
            }
        }

        internal static string ServerInformation {
            get {
                return ResourceManager.GetString("ServerInformation", resourceCulture);
            }
        }

        internal static string ServerRulesAccountOffline {
            get {
                return ResourceManager.GetString("ServerRulesAccountOffline", resourceCulture);
            }
        }

        internal static string SetDefaultReminderAdvance {
            get {
                return ResourceManager.GetString("SetDefaultReminderAdvance", resourceCulture);
            }
        }
        
        internal static string AdvancedSearch {
            get {
                return ResourceManager.GetString("AdvancedSearch", resourceCulture);
            }
        }
        
        internal static string AllFolders {
            get {
                return ResourceManager.GetString("AllFolders", resourceCulture);
            }
        }
        
        internal static string AssociatedEmails {
            get {
                return ResourceManager.GetString("AssociatedEmails", resourceCulture);
            }
        }
        
        internal static string CertificateStoreApplication {
            get {
                return ResourceManager.GetString("CertificateStoreApplication", resourceCulture);
            }
        }
        
        internal static string CertificateStoreWindows {
            get {
                return ResourceManager.GetString("CertificateStoreWindows", resourceCulture);
            }
        }
        
        internal static string ClientConnectedToJabberFirstTime {
            get {
                return ResourceManager.GetString("ClientConnectedToJabberFirstTime", resourceCulture);
            }
        }
        
        internal static string CloseComposeWindow {
            get {
                return ResourceManager.GetString("CloseComposeWindow", resourceCulture);
            }
        }
        
        internal static string DifferentLookUpdate {
            get {
                return ResourceManager.GetString("DifferentLookUpdate", resourceCulture);
            }
        }
        
        internal static string DontAskMeAgain {
            get {
                return ResourceManager.GetString("DontAskMeAgain", resourceCulture);
            }
        }
        
        internal static string FirstConnectionToJabber {
            get {
                return ResourceManager.GetString("FirstConnectionToJabber", resourceCulture);
            }
        }
        
        internal static string FormAILabelGenerate {
            get {
                return ResourceManager.GetString("FormAILabelGenerate", resourceCulture);
            }
        }
        
        internal static string FormAILabelNonGenerate {
            get {
                return ResourceManager.GetString("FormAILabelNonGenerate", resourceCulture);
            }
        }
        
        internal static string FormAIStripButtonStartStopStart {
            get {
                return ResourceManager.GetString("FormAIStripButtonStartStopStart", resourceCulture);
            }
        }
        
        internal static string FormAIStripButtonStartStopStop {
            get {
                return ResourceManager.GetString("FormAIStripButtonStartStopStop", resourceCulture);
            }
        }
        
        internal static string Issuer {
            get {
                return ResourceManager.GetString("Issuer", resourceCulture);
            }
        }
        
        internal static string NoFoldersSelected {
            get {
                return ResourceManager.GetString("NoFoldersSelected", resourceCulture);
            }
        }
        
        internal static string NotAfter {
            get {
                return ResourceManager.GetString("NotAfter", resourceCulture);
            }
        }
        
        internal static string NotBefore {
            get {
                return ResourceManager.GetString("NotBefore", resourceCulture);
            }
        }
        
        internal static string Serial {
            get {
                return ResourceManager.GetString("Serial", resourceCulture);
            }
        }
        
        internal static string SettingsExport {
            get {
                return ResourceManager.GetString("SettingsExport", resourceCulture);
            }
        }
        
        internal static string ShareFolderEnterEmailAddressDescription {
            get {
                return ResourceManager.GetString("ShareFolderEnterEmailAddressDescription", resourceCulture);
            }
        }
        
        internal static string ShareFolderEnterEmailAddressTitle {
            get {
                return ResourceManager.GetString("ShareFolderEnterEmailAddressTitle", resourceCulture);
            }
        }
        
        internal static string Shortcut {
            get {
                return ResourceManager.GetString("Shortcut", resourceCulture);
            }
        }
        
        internal static string ShortcutAlreadyAssignedCaption {
            get {
                return ResourceManager.GetString("ShortcutAlreadyAssignedCaption", resourceCulture);
            }
        }
        
        internal static string ShortcutAlreadyAssignedToCategory {
            get {
                return ResourceManager.GetString("ShortcutAlreadyAssignedToCategory", resourceCulture);
            }
        }
        
        internal static string ShowMore {
            get {
                return ResourceManager.GetString("ShowMore", resourceCulture);
            }
        }
        
        internal static string SignatureAlgorithm {
            get {
                return ResourceManager.GetString("SignatureAlgorithm", resourceCulture);
            }
        }
        
        internal static string SignatureDecoding {
            get {
                return ResourceManager.GetString("SignatureDecoding", resourceCulture);
            }
        }
        
        internal static string SignatureDecodingFailure {
            get {
                return ResourceManager.GetString("SignatureDecodingFailure", resourceCulture);
            }
        }
        
        internal static string SignatureEditing {
            get {
                return ResourceManager.GetString("SignatureEditing", resourceCulture);
            }
        }
        
        internal static string SignatureIsMalformed {
            get {
                return ResourceManager.GetString("SignatureIsMalformed", resourceCulture);
            }
        }
        
        internal static string SignatureLibrary {
            get {
                return ResourceManager.GetString("SignatureLibrary", resourceCulture);
            }
        }
        
        internal static string SignatureValidation {
            get {
                return ResourceManager.GetString("SignatureValidation", resourceCulture);
            }
        }
        
        internal static string SingleRecipientVariableFound {
            get {
                return ResourceManager.GetString("SingleRecipientVariableFound", resourceCulture);
            }
        }
        
        internal static string SnoozeUntilToolbarPrefixForSnoozedItems {
            get {
                return ResourceManager.GetString("SnoozeUntilToolbarPrefixForSnoozedItems", resourceCulture);
            }
        }
        
        internal static string SomeItemsHasBeenChanged {
            get {
                return ResourceManager.GetString("SomeItemsHasBeenChanged", resourceCulture);
            }
        }
        
        internal static string SpecifiedPathTooLong {
            get {
                return ResourceManager.GetString("SpecifiedPathTooLong", resourceCulture);
            }
        }
        
        internal static string SpellCheck {
            get {
                return ResourceManager.GetString("SpellCheck", resourceCulture);
            }
        }
        
        internal static string SpellCheckCompleted {
            get {
                return ResourceManager.GetString("SpellCheckCompleted", resourceCulture);
            }
        }
        
        internal static string State {
            get {
                return ResourceManager.GetString("State", resourceCulture);
            }
        }
        
        internal static string StoppedWorking {
            get {
                return ResourceManager.GetString("StoppedWorking", resourceCulture);
            }
        }
        
        internal static string SubfolderOfTheSameNameAndDifferentTypeAlreadyExists {
            get {
                return ResourceManager.GetString("SubfolderOfTheSameNameAndDifferentTypeAlreadyExists", resourceCulture);
            }
        }
        
        internal static string Subject {
            get {
                return ResourceManager.GetString("Subject", resourceCulture);
            }
        }
        
        internal static string SubjectEmails {
            get {
                return ResourceManager.GetString("SubjectEmails", resourceCulture);
            }
        }
        
        internal static string SubscribeTitle {
            get {
                return ResourceManager.GetString("SubscribeTitle", resourceCulture);
            }
        }
        
        internal static string Summary {
            get {
                return ResourceManager.GetString("Summary", resourceCulture);
            }
        }
        
        internal static string SymmetricAlgorithm {
            get {
                return ResourceManager.GetString("SymmetricAlgorithm", resourceCulture);
            }
        }
        
        internal static string Synchronize {
            get {
                return ResourceManager.GetString("Synchronize", resourceCulture);
            }
        }
        
        internal static string TakeNoAction {
            get {
                return ResourceManager.GetString("TakeNoAction", resourceCulture);
            }
        }
        
        internal static string TasksExport {
            get {
                return ResourceManager.GetString("TasksExport", resourceCulture);
            }
        }
        
        internal static string TheAddressYouEnteredIsInvalid {
            get {
                return ResourceManager.GetString("TheAddressYouEnteredIsInvalid", resourceCulture);
            }
        }
        
        internal static string TheEncryptionHasProblem {
            get {
                return ResourceManager.GetString("TheEncryptionHasProblem", resourceCulture);
            }
        }
        
        internal static string TheFolderYourSelected {
            get {
                return ResourceManager.GetString("TheFolderYourSelected", resourceCulture);
            }
        }
        
        internal static string TheMessageHashDiffers {
            get {
                return ResourceManager.GetString("TheMessageHashDiffers", resourceCulture);
            }
        }
        
        internal static string ThePasswordYouSpecified {
            get {
                return ResourceManager.GetString("ThePasswordYouSpecified", resourceCulture);
            }
        }
        
        internal static string TheSelectedCertificateIsNotTrusted {
            get {
                return ResourceManager.GetString("TheSelectedCertificateIsNotTrusted", resourceCulture);
            }
        }
        
        internal static string TheSignatureIsNotValid {
            get {
                return ResourceManager.GetString("TheSignatureIsNotValid", resourceCulture);
            }
        }
        
        internal static string TheSignatureIsValid {
            get {
                return ResourceManager.GetString("TheSignatureIsValid", resourceCulture);
            }
        }
        
        internal static string Thumbprint {
            get {
                return ResourceManager.GetString("Thumbprint", resourceCulture);
            }
        }
        
        internal static string TimeFrom {
            get {
                return ResourceManager.GetString("TimeFrom", resourceCulture);
            }
        }
        
        internal static string TimeTo {
            get {
                return ResourceManager.GetString("TimeTo", resourceCulture);
            }
        }
        
        internal static string TrialMode {
            get {
                return ResourceManager.GetString("TrialMode", resourceCulture);
            }
        }
        
        internal static string Uknown {
            get {
                return ResourceManager.GetString("Uknown", resourceCulture);
            }
        }
        
        internal static string UnableToAddIMContactToRoster {
            get {
                return ResourceManager.GetString("UnableToAddIMContactToRoster", resourceCulture);
            }
        }
        
        internal static string UnknownError {
            get {
                return ResourceManager.GetString("UnknownError", resourceCulture);
            }
        }
        
        internal static string UntrustedCertificate {
            get {
                return ResourceManager.GetString("UntrustedCertificate", resourceCulture);
            }
        }
        
        internal static string VCFExport {
            get {
                return ResourceManager.GetString("VCFExport", resourceCulture);
            }
        }
        
        internal static string ValueIsNotAValidEmail {
            get {
                return ResourceManager.GetString("ValueIsNotAValidEmail", resourceCulture);
            }
        }
        
        internal static string VariableFound {
            get {
                return ResourceManager.GetString("VariableFound", resourceCulture);
            }
        }
        
        internal static string WatchForNotRepliedAlreadyNotified {
            get {
                return ResourceManager.GetString("WatchForNotRepliedAlreadyNotified", resourceCulture);
            }
        }
        
        internal static string WatchForReplyButtonStopWatchingForReply {
            get {
                return ResourceManager.GetString("WatchForReplyButtonStopWatchingForReply", resourceCulture);
            }
        }
        
        internal static string WatchForReplyButtonWatchForReply {
            get {
                return ResourceManager.GetString("WatchForReplyButtonWatchForReply", resourceCulture);
            }
        }
        
        internal static string WeatherDetailDate {
            get {
                return ResourceManager.GetString("WeatherDetailDate", resourceCulture);
            }
        }
        
        internal static string WeatherDetailDay {
            get {
                return ResourceManager.GetString("WeatherDetailDay", resourceCulture);
            }
        }
        
        internal static string WeatherDetailNight {
            get {
                return ResourceManager.GetString("WeatherDetailNight", resourceCulture);
            }
        }
        
        internal static string WeatherDetailSunrise {
            get {
                return ResourceManager.GetString("WeatherDetailSunrise", resourceCulture);
            }
        }
        
        internal static string WeatherDetailSunset {
            get {
                return ResourceManager.GetString("WeatherDetailSunset", resourceCulture);
            }
        }
        
        internal static string WelcomeTo {
            get {
                return ResourceManager.GetString("WelcomeTo", resourceCulture);
            }
        }
        
        internal static string WhatsNewGmailNotes {
            get {
                return ResourceManager.GetString("WhatsNewGmailNotes", resourceCulture);
            }
        }
        
        internal static string WhatsNewGmailSyncSignatures {
            get {
                return ResourceManager.GetString("WhatsNewGmailSyncSignatures", resourceCulture);
            }
        }
        
        internal static string Word0Of1 {
            get {
                return ResourceManager.GetString("Word0Of1", resourceCulture);
            }
        }
        
        internal static string YouAreSendingALargeAttachmentInEmail {
            get {
                return ResourceManager.GetString("YouAreSendingALargeAttachmentInEmail", resourceCulture);
            }
        }
        
        internal static string YouHavenTSelectedAnyFolders {
            get {
                return ResourceManager.GetString("YouHavenTSelectedAnyFolders", resourceCulture);
            }
        }
        
        internal static string YouStillHaveDays {
            get {
                return ResourceManager.GetString("YouStillHaveDays", resourceCulture);
            }
        }
        
        internal static string YourProfilePublished {
            get {
                return ResourceManager.GetString("YourProfilePublished", resourceCulture);
            }
        }
        
        internal static string CertificateNotFoundDeletedDetached {
            get {
                return ResourceManager.GetString("CertificateNotFoundDeletedDetached", resourceCulture);
            }
        }
        
        internal static string CertificateNotFoundDeletedDetachedCaption {
            get {
                return ResourceManager.GetString("CertificateNotFoundDeletedDetachedCaption", resourceCulture);
            }
        }
        
        internal static string ClientDetectedYouConnectedToJabberAccount {
            get {
                return ResourceManager.GetString("ClientDetectedYouConnectedToJabberAccount", resourceCulture);
            }
        }
        
        internal static string ShareTitle {
            get {
                return ResourceManager.GetString("ShareTitle", resourceCulture);
            }
        }
        
        internal static string ShowIconsOnly {
            get {
                return ResourceManager.GetString("ShowIconsOnly", resourceCulture);
            }
        }
        
        internal static string SignatureDateInsideKeyValidity {
            get {
                return ResourceManager.GetString("SignatureDateInsideKeyValidity", resourceCulture);
            }
        }
        
        internal static string SignatureDateOutsideKeyValidity {
            get {
                return ResourceManager.GetString("SignatureDateOutsideKeyValidity", resourceCulture);
            }
        }
        
        internal static string TemplateIsNotAllowedToModify {
            get {
                return ResourceManager.GetString("TemplateIsNotAllowedToModify", resourceCulture);
            }
        }
        
        internal static string TemplateIsNotAllowedToRemove {
            get {
                return ResourceManager.GetString("TemplateIsNotAllowedToRemove", resourceCulture);
            }
        }
        
        internal static string ThisContactCannotBeAdded {
            get {
                return ResourceManager.GetString("ThisContactCannotBeAdded", resourceCulture);
            }
        }
        
        internal static string ThisItemHasBeenDeleted {
            get {
                return ResourceManager.GetString("ThisItemHasBeenDeleted", resourceCulture);
            }
        }
        
        internal static string ThisItemHasBeenUpdated {
            get {
                return ResourceManager.GetString("ThisItemHasBeenUpdated", resourceCulture);
            }
        }
        
        internal static string UnableToSetDefaultAccount {
            get {
                return ResourceManager.GetString("UnableToSetDefaultAccount", resourceCulture);
            }
        }
        
        internal static string UnnamedSecurityProfile {
            get {
                return ResourceManager.GetString("UnnamedSecurityProfile", resourceCulture);
            }
        }
        
        internal static string UserPresence {
            get {
                return ResourceManager.GetString("UserPresence", resourceCulture);
            }
        }
        
        internal static string WarningDatabaseBackupWillBeCancelled {
            get {
                return ResourceManager.GetString("WarningDatabaseBackupWillBeCancelled", resourceCulture);
            }
        }
        
        internal static string WebWidgetDescription {
            get {
                return ResourceManager.GetString("WebWidgetDescription", resourceCulture);
            }
        }
        
        internal static string WizardExportHeaderExportToEmdf {
            get {
                return ResourceManager.GetString("WizardExportHeaderExportToEmdf", resourceCulture);
            }
        }
        
        internal static string WizardExportHeaderExportToEml {
            get {
                return ResourceManager.GetString("WizardExportHeaderExportToEml", resourceCulture);
            }
        }
        
        internal static string You {
            get {
                return ResourceManager.GetString("You", resourceCulture);
            }
        }
        
        internal static string wizardCreateProfileText1 {
            get {
                return ResourceManager.GetString("wizardCreateProfileText1", resourceCulture);
            }
        }
        
        internal static string wizardCreateProfileText2 {
            get {
                return ResourceManager.GetString("wizardCreateProfileText2", resourceCulture);
            }
        }
        
        internal static string wizardCreateProfileText3 {
            get {
                return ResourceManager.GetString("wizardCreateProfileText3", resourceCulture);
            }
        }
        
        internal static string wizardWordSelectionMaximumWords {
            get {
                return ResourceManager.GetString("wizardWordSelectionMaximumWords", resourceCulture);
            }
        }
    }
}
