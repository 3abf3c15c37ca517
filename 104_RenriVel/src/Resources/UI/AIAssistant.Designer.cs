namespace RenriVel.Resources.UI {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AIAssistant {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AIAssistant() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Resources.UI.AIAssistant", typeof(AIAssistant).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AIAssistantLogging {
            get {
                return ResourceManager.GetString("AIAssistantLogging", resourceCulture);
            }
        }
        
        internal static string AIChatApprovalDescription {
            get {
                return ResourceManager.GetString("AIChatApprovalDescription", resourceCulture);
            }
        }
        
        internal static string AIChatApprovalRequired {
            get {
                return ResourceManager.GetString("AIChatApprovalRequired", resourceCulture);
            }
        }
        
        internal static string AIChatApprove {
            get {
                return ResourceManager.GetString("AIChatApprove", resourceCulture);
            }
        }
        
        internal static string AIChatApproveForSession {
            get {
                return ResourceManager.GetString("AIChatApproveForSession", resourceCulture);
            }
        }
        
        internal static string AIChatCancelling {
            get {
                return ResourceManager.GetString("AIChatCancelling", resourceCulture);
            }
        }
        
        internal static string AIChatCodeOutput {
            get {
                return ResourceManager.GetString("AIChatCodeOutput", resourceCulture);
            }
        }
        
        internal static string AIChatConnectionLost {
            get {
                return ResourceManager.GetString("AIChatConnectionLost", resourceCulture);
            }
        }
        
        internal static string AIChatContentRestricted {
            get {
                return ResourceManager.GetString("AIChatContentRestricted", resourceCulture);
            }
        }
        
        internal static string AIChatUntrustedCertificate {
            get {
                return ResourceManager.GetString("AIChatUntrustedCertificate", resourceCulture);
            }
        }
        
        internal static string AIChatContextCompacted {
            get {
                return ResourceManager.GetString("AIChatContextCompacted", resourceCulture);
            }
        }
        
        internal static string AIChatContextLengthExceeded {
            get {
                return ResourceManager.GetString("AIChatContextLengthExceeded", resourceCulture);
            }
        }
        
        internal static string AIChatConversationRestarted {
            get {
                return ResourceManager.GetString("AIChatConversationRestarted", resourceCulture);
            }
        }
        
        internal static string AIChatDetectingProvider {
            get {
                return ResourceManager.GetString("AIChatDetectingProvider", resourceCulture);
            }
        }
        
        internal static string AIChatErrorCustomAIApiKeyInvalid {
            get {
                return ResourceManager.GetString("AIChatErrorCustomAIApiKeyInvalid", resourceCulture);
            }
        }
        
        internal static string AIChatErrorCustomAIApiKeyMissing {
            get {
                return ResourceManager.GetString("AIChatErrorCustomAIApiKeyMissing", resourceCulture);
            }
        }
        
        internal static string AIChatErrorCustomAIEndpointInvalid {
            get {
                return ResourceManager.GetString("AIChatErrorCustomAIEndpointInvalid", resourceCulture);
            }
        }
        
        internal static string AIChatErrorCustomAIEndpointMissing {
            get {
                return ResourceManager.GetString("AIChatErrorCustomAIEndpointMissing", resourceCulture);
            }
        }
        
        internal static string AIChatErrorCustomAIModelUnavailable {
            get {
                return ResourceManager.GetString("AIChatErrorCustomAIModelUnavailable", resourceCulture);
            }
        }
        
        internal static string AIChatErrorCustomAIModelUnsupported {
            get {
                return ResourceManager.GetString("AIChatErrorCustomAIModelUnsupported", resourceCulture);
            }
        }
        
        internal static string AIChatErrorCustomAIModelsMissing {
            get {
                return ResourceManager.GetString("AIChatErrorCustomAIModelsMissing", resourceCulture);
            }
        }
        
        internal static string AIChatErrorCustomAIProviderLimit {
            get {
                return ResourceManager.GetString("AIChatErrorCustomAIProviderLimit", resourceCulture);
            }
        }
        
        internal static string AIChatErrorCustomAIFixIt {
            get {
                return ResourceManager.GetString("AIChatErrorCustomAIFixIt", resourceCulture);
            }
        }
        
        internal static string AIChatErrorCustomAIFixItInSettings {
            get {
                return ResourceManager.GetString("AIChatErrorCustomAIFixItInSettings", resourceCulture);
            }
        }
        
        internal static string AIChatErrorModelUnavailable {
            get {
                return ResourceManager.GetString("AIChatErrorModelUnavailable", resourceCulture);
            }
        }

        internal static string AIChatErrorModelUnsupported {
            get {
                return ResourceManager.GetString("AIChatErrorModelUnsupported", resourceCulture);
            }
        }

        internal static string AIChatErrorUnsupportedAttachmentFormat {
            get {
                return ResourceManager.GetString("AIChatErrorUnsupportedAttachmentFormat", resourceCulture);
            }
        }
        
        internal static string AIChatFooterLink {
            get {
                return ResourceManager.GetString("AIChatFooterLink", resourceCulture);
            }
        }
        
        internal static string AIChatGenericAction1 {
            get {
                return ResourceManager.GetString("AIChatGenericAction1", resourceCulture);
            }
        }
        
        internal static string AIChatGenericAction2 {
            get {
                return ResourceManager.GetString("AIChatGenericAction2", resourceCulture);
            }
        }
        
        internal static string AIChatGenericAction3 {
            get {
                return ResourceManager.GetString("AIChatGenericAction3", resourceCulture);
            }
        }
        
        internal static string AIChatGenericAction4 {
            get {
                return ResourceManager.GetString("AIChatGenericAction4", resourceCulture);
            }
        }
        
        internal static string AIChatGenericGreeting {
            get {
                return ResourceManager.GetString("AIChatGenericGreeting", resourceCulture);
            }
        }

        internal static string AIChatPlanModeDisable {
            get {
                return ResourceManager.GetString("AIChatPlanModeDisable", resourceCulture);
            }
        }

        internal static string AIChatPlanModeStatus {
            get {
                return ResourceManager.GetString("AIChatPlanModeStatus", resourceCulture);
            }
        }

        internal static string AIChatErrorRequestPayloadTooLarge {
            get {
                return ResourceManager.GetString("AIChatErrorRequestPayloadTooLarge", resourceCulture);
            }
        }

        internal static string AIChatQuotaUsage {
            get {
                return ResourceManager.GetString("AIChatQuotaUsage", resourceCulture);
            }
        }

        internal static string AIChatReject {
            get {
                return ResourceManager.GetString("AIChatReject", resourceCulture);
            }
        }

        internal static string AIChatRejectAndSteer {
            get {
                return ResourceManager.GetString("AIChatRejectAndSteer", resourceCulture);
            }
        }

        internal static string AIChatModelSwitchResetQuestion {
            get {
                return ResourceManager.GetString("AIChatModelSwitchResetQuestion", resourceCulture);
            }
        }

        internal static string AIChatResetSessionQuestion {
            get {
                return ResourceManager.GetString("AIChatResetSessionQuestion", resourceCulture);
            }
        }

        internal static string AIChatResetSessionTitle {
            get {
                return ResourceManager.GetString("AIChatResetSessionTitle", resourceCulture);
            }
        }

        internal static string AIChatResponseIncomplete {
            get {
                return ResourceManager.GetString("AIChatResponseIncomplete", resourceCulture);
            }
        }

        internal static string AIChatResponseInterrupted {
            get {
                return ResourceManager.GetString("AIChatResponseInterrupted", resourceCulture);
            }
        }

        internal static string AIChatResponseTruncated {
            get {
                return ResourceManager.GetString("AIChatResponseTruncated", resourceCulture);
            }
        }

        internal static string AIChatRetryAttempt {
            get {
                return ResourceManager.GetString("AIChatRetryAttempt", resourceCulture);
            }
        }

        internal static string AIChatRetrying {
            get {
                return ResourceManager.GetString("AIChatRetrying", resourceCulture);
            }
        }

        internal static string AIChatServiceBusy {
            get {
                return ResourceManager.GetString("AIChatServiceBusy", resourceCulture);
            }
        }
        
        internal static string AIChatSources {
            get {
                return ResourceManager.GetString("AIChatSources", resourceCulture);
            }
        }
        
        internal static string AIChatSteeringPlaceholder {
            get {
                return ResourceManager.GetString("AIChatSteeringPlaceholder", resourceCulture);
            }
        }
        
        internal static string AIChatTemporarilyUnavailable {
            get {
                return ResourceManager.GetString("AIChatTemporarilyUnavailable", resourceCulture);
            }
        }
        
        internal static string AIChatThinking {
            get {
                return ResourceManager.GetString("AIChatThinking", resourceCulture);
            }
        }
        
        internal static string AIChatTokens {
            get {
                return ResourceManager.GetString("AIChatTokens", resourceCulture);
            }
        }
        
        internal static string AIChatToolCall {
            get {
                return ResourceManager.GetString("AIChatToolCall", resourceCulture);
            }
        }
        
        internal static string AIChatToolResult {
            get {
                return ResourceManager.GetString("AIChatToolResult", resourceCulture);
            }
        }
        
        internal static string AIChatTryAgainLater {
            get {
                return ResourceManager.GetString("AIChatTryAgainLater", resourceCulture);
            }
        }
        
        internal static string AIChatUsage {
            get {
                return ResourceManager.GetString("AIChatUsage", resourceCulture);
            }
        }
        
        internal static string AIChatWaiting {
            get {
                return ResourceManager.GetString("AIChatWaiting", resourceCulture);
            }
        }
        
        internal static string AIChatWebSearch {
            get {
                return ResourceManager.GetString("AIChatWebSearch", resourceCulture);
            }
        }
        
        internal static string AIChatWebSearchFor {
            get {
                return ResourceManager.GetString("AIChatWebSearchFor", resourceCulture);
            }
        }
        
        internal static string AIToolsCreateEmailApprovalDraftMarkdown {
            get {
                return ResourceManager.GetString("AIToolsCreateEmailApprovalDraftMarkdown", resourceCulture);
            }
        }
        
        internal static string AIToolsCreateEmailApprovalSendMarkdown {
            get {
                return ResourceManager.GetString("AIToolsCreateEmailApprovalSendMarkdown", resourceCulture);
            }
        }
        
        internal static string AIToolsDeleteConversationsApprovalPermanentlyDeleteMarkdown {
            get {
                return ResourceManager.GetString("AIToolsDeleteConversationsApprovalPermanentlyDeleteMarkdown", resourceCulture);
            }
        }
        
        internal static string AIToolsDeleteEmailsApprovalPermanentlyDeleteMarkdown {
            get {
                return ResourceManager.GetString("AIToolsDeleteEmailsApprovalPermanentlyDeleteMarkdown", resourceCulture);
            }
        }
        
        internal static string AIToolsDeleteFolderApprovalDescriptionMarkdown {
            get {
                return ResourceManager.GetString("AIToolsDeleteFolderApprovalDescriptionMarkdown", resourceCulture);
            }
        }
        
        internal static string AIToolsEmptyEmailSpamFolderApprovalDescriptionMarkdown {
            get {
                return ResourceManager.GetString("AIToolsEmptyEmailSpamFolderApprovalDescriptionMarkdown", resourceCulture);
            }
        }
        
        internal static string AIToolsEmptyEmailTrashFolderApprovalDescriptionMarkdown {
            get {
                return ResourceManager.GetString("AIToolsEmptyEmailTrashFolderApprovalDescriptionMarkdown", resourceCulture);
            }
        }
        
        internal static string AIToolsMoveConversationsApprovalDifferentAccountMarkdown {
            get {
                return ResourceManager.GetString("AIToolsMoveConversationsApprovalDifferentAccountMarkdown", resourceCulture);
            }
        }
        
        internal static string AIToolsMoveConversationsApprovalSameAccountMarkdown {
            get {
                return ResourceManager.GetString("AIToolsMoveConversationsApprovalSameAccountMarkdown", resourceCulture);
            }
        }
        
        internal static string AIToolsMoveConversationsToTrashApprovalMarkdown {
            get {
                return ResourceManager.GetString("AIToolsMoveConversationsToTrashApprovalMarkdown", resourceCulture);
            }
        }
        
        internal static string AIToolsMoveEmailsApprovalDifferentAccountMarkdown {
            get {
                return ResourceManager.GetString("AIToolsMoveEmailsApprovalDifferentAccountMarkdown", resourceCulture);
            }
        }
        
        internal static string AIToolsMoveEmailsApprovalSameAccountMarkdown {
            get {
                return ResourceManager.GetString("AIToolsMoveEmailsApprovalSameAccountMarkdown", resourceCulture);
            }
        }
        
        internal static string AIToolsMoveEmailsToTrashApprovalMarkdown {
            get {
                return ResourceManager.GetString("AIToolsMoveEmailsToTrashApprovalMarkdown", resourceCulture);
            }
        }
        
        internal static string AIToolsMoveFolderApprovalDifferentAccountMarkdown {
            get {
                return ResourceManager.GetString("AIToolsMoveFolderApprovalDifferentAccountMarkdown", resourceCulture);
            }
        }
        
        internal static string AIToolsMoveFolderApprovalDifferentAccountRootMarkdown {
            get {
                return ResourceManager.GetString("AIToolsMoveFolderApprovalDifferentAccountRootMarkdown", resourceCulture);
            }
        }
        
        internal static string AIToolsMoveFolderApprovalSameAccountMarkdown {
            get {
                return ResourceManager.GetString("AIToolsMoveFolderApprovalSameAccountMarkdown", resourceCulture);
            }
        }
        
        internal static string AIToolsMoveFolderApprovalSameAccountRootMarkdown {
            get {
                return ResourceManager.GetString("AIToolsMoveFolderApprovalSameAccountRootMarkdown", resourceCulture);
            }
        }
        
        internal static string AIToolsMoveFolderApprovalToTrashMarkdown {
            get {
                return ResourceManager.GetString("AIToolsMoveFolderApprovalToTrashMarkdown", resourceCulture);
            }
        }

        internal static string AIChatCompactSessionTitle {
            get {
                return ResourceManager.GetString("AIChatCompactSessionTitle", resourceCulture);
            }
        }

        internal static string AIChatCompactSessionQuestion {
            get {
                return ResourceManager.GetString("AIChatCompactSessionQuestion", resourceCulture);
            }
        }

        internal static string AIChatCompactSessionFailed {
            get {
                return ResourceManager.GetString("AIChatCompactSessionFailed", resourceCulture);
            }
        }

        internal static string AIChatCompactingSession {
            get {
                return ResourceManager.GetString("AIChatCompactingSession", resourceCulture);
            }
        }

        internal static string AIChatSessionCompacted {
            get {
                return ResourceManager.GetString("AIChatSessionCompacted", resourceCulture);
            }
        }

        internal static string AIChatUsageBreakdown {
            get {
                return ResourceManager.GetString("AIChatUsageBreakdown", resourceCulture);
            }
        }

        internal static string AIChatUsageDetails {
            get {
                return ResourceManager.GetString("AIChatUsageDetails", resourceCulture);
            }
        }

        internal static string AIChatContextUsage {
            get {
                return ResourceManager.GetString("AIChatContextUsage", resourceCulture);
            }
        }

        internal static string AIChatContextNearlyFull {
            get {
                return ResourceManager.GetString("AIChatContextNearlyFull", resourceCulture);
            }
        }

        internal static string AIChatModelChatOnly {
            get {
                return ResourceManager.GetString("AIChatModelChatOnly", resourceCulture);
            }
        }

        internal static string AIChatChatOnlyModel {
            get {
                return ResourceManager.GetString("AIChatChatOnlyModel", resourceCulture);
            }
        }

        internal static string AIChatModelSwitchTitle {
            get {
                return ResourceManager.GetString("AIChatModelSwitchTitle", resourceCulture);
            }
        }

        internal static string AIChatModelSwitchQuestion {
            get {
                return ResourceManager.GetString("AIChatModelSwitchQuestion", resourceCulture);
            }
        }

        internal static string AIChatServiceModelSwitchQuestion {
            get {
                return ResourceManager.GetString("AIChatServiceModelSwitchQuestion", resourceCulture);
            }
        }
    }
}
