namespace RenriVel.Resources.UI {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Chat {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Chat() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Resources.UI.Chat", typeof(Chat).Assembly);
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
        
        internal static string AccountNameRequired {
            get {
                return ResourceManager.GetString("AccountNameRequired", resourceCulture);
            }
        }
        
        internal static string AddReactionTooltip {
            get {
                return ResourceManager.GetString("AddReactionTooltip", resourceCulture);
            }
        }
        
        internal static string ArchiveChannelQuestion {
            get {
                return ResourceManager.GetString("ArchiveChannelQuestion", resourceCulture);
            }
        }
        
        internal static string ArchiveChannelTitle {
            get {
                return ResourceManager.GetString("ArchiveChannelTitle", resourceCulture);
            }
        }
        
        internal static string AttachmentNotFoundMessage {
            get {
                return ResourceManager.GetString("AttachmentNotFoundMessage", resourceCulture);
            }
        }
        
        internal static string ChannelMessagePlaceholderText {
            get {
                return ResourceManager.GetString("ChannelMessagePlaceholderText", resourceCulture);
            }
        }
        
        internal static string ChannelNotFoundMessage {
            get {
                return ResourceManager.GetString("ChannelNotFoundMessage", resourceCulture);
            }
        }
        
        internal static string ChannelsListColumnChannelNameTitle {
            get {
                return ResourceManager.GetString("ChannelsListColumnChannelNameTitle", resourceCulture);
            }
        }
        
        internal static string ChannelsListColumnMembersTitle {
            get {
                return ResourceManager.GetString("ChannelsListColumnMembersTitle", resourceCulture);
            }
        }
        
        internal static string ChannelsListColumnStatusTitle {
            get {
                return ResourceManager.GetString("ChannelsListColumnStatusTitle", resourceCulture);
            }
        }
        
        internal static string ChannelsListMembersCount {
            get {
                return ResourceManager.GetString("ChannelsListMembersCount", resourceCulture);
            }
        }
        
        internal static string ChannelsListStatusArchived {
            get {
                return ResourceManager.GetString("ChannelsListStatusArchived", resourceCulture);
            }
        }
        
        internal static string ChannelsListStatusJoined {
            get {
                return ResourceManager.GetString("ChannelsListStatusJoined", resourceCulture);
            }
        }
        
        internal static string ChatEndToEndEncryptionMissingKeyphraseMessage {
            get {
                return ResourceManager.GetString("ChatEndToEndEncryptionMissingKeyphraseMessage", resourceCulture);
            }
        }
        
        internal static string ChatEndToEndEncryptionSettingsLinkTitle {
            get {
                return ResourceManager.GetString("ChatEndToEndEncryptionSettingsLinkTitle", resourceCulture);
            }
        }
        
        internal static string ChatHasAction {
            get {
                return ResourceManager.GetString("ChatHasAction", resourceCulture);
            }
        }
        
        internal static string ChatHasFile {
            get {
                return ResourceManager.GetString("ChatHasFile", resourceCulture);
            }
        }
        
        internal static string ChatHasLink {
            get {
                return ResourceManager.GetString("ChatHasLink", resourceCulture);
            }
        }
        
        internal static string ChatHasPin {
            get {
                return ResourceManager.GetString("ChatHasPin", resourceCulture);
            }
        }
        
        internal static string ChatHasReaction {
            get {
                return ResourceManager.GetString("ChatHasReaction", resourceCulture);
            }
        }
        
        internal static string ChatHasStar {
            get {
                return ResourceManager.GetString("ChatHasStar", resourceCulture);
            }
        }
        
        internal static string ChatThreadRepliesLink {
            get {
                return ResourceManager.GetString("ChatThreadRepliesLink", resourceCulture);
            }
        }
        
        internal static string CreateChannelMissingPermitionErrorMessage {
            get {
                return ResourceManager.GetString("CreateChannelMissingPermitionErrorMessage", resourceCulture);
            }
        }
        
        internal static string CreatingChannelTitle {
            get {
                return ResourceManager.GetString("CreatingChannelTitle", resourceCulture);
            }
        }
        
        internal static string DeleteChannelQuestion {
            get {
                return ResourceManager.GetString("DeleteChannelQuestion", resourceCulture);
            }
        }
        
        internal static string DeleteChannelTitle {
            get {
                return ResourceManager.GetString("DeleteChannelTitle", resourceCulture);
            }
        }
        
        internal static string DownloadChatMessageAttachment {
            get {
                return ResourceManager.GetString("DownloadChatMessageAttachment", resourceCulture);
            }
        }
        
        internal static string EditMessageTooltip {
            get {
                return ResourceManager.GetString("EditMessageTooltip", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string ExpandThreadReplies1 {
            get {
                return ResourceManager.GetString("ExpandThreadReplies1", resourceCulture);
            }
        }
        
        internal static string ExpandThreadReplies2_4 {
            get {
                return ResourceManager.GetString("ExpandThreadReplies2_4", resourceCulture);
            }
        }
        
        internal static string ExpandThreadReplies5AndMore {
            get {
                return ResourceManager.GetString("ExpandThreadReplies5AndMore", resourceCulture);
            }
        }
        
        internal static string FileDownloading {
            get {
                return ResourceManager.GetString("FileDownloading", resourceCulture);
            }
        }
        
        internal static string FormChannelTypeCaption {
            get {
                return ResourceManager.GetString("FormChannelTypeCaption", resourceCulture);
            }
        }
        
        internal static string FormChannelTypeOptionDescription1 {
            get {
                return ResourceManager.GetString("FormChannelTypeOptionDescription1", resourceCulture);
            }
        }
        
        internal static string FormChannelTypeOptionDescription2 {
            get {
                return ResourceManager.GetString("FormChannelTypeOptionDescription2", resourceCulture);
            }
        }
        
        internal static string FormChannelTypeOptionTitle1 {
            get {
                return ResourceManager.GetString("FormChannelTypeOptionTitle1", resourceCulture);
            }
        }
        
        internal static string FormChannelTypeOptionTitle2 {
            get {
                return ResourceManager.GetString("FormChannelTypeOptionTitle2", resourceCulture);
            }
        }
        
        internal static string FormChannelTypeTitle {
            get {
                return ResourceManager.GetString("FormChannelTypeTitle", resourceCulture);
            }
        }
        
        internal static string KickChannelMemberQuestion {
            get {
                return ResourceManager.GetString("KickChannelMemberQuestion", resourceCulture);
            }
        }
        
        internal static string KickChannelMemberTitle {
            get {
                return ResourceManager.GetString("KickChannelMemberTitle", resourceCulture);
            }
        }
        
        internal static string SasEmojiSequenceText {
            get {
                return ResourceManager.GetString("SasEmojiSequenceText", resourceCulture);
            }
        }
        
        internal static string ChannelsListFormTitle {
            get {
                return ResourceManager.GetString("ChannelsListFormTitle", resourceCulture);
            }
        }
        
        internal static string ChannelsListJoin {
            get {
                return ResourceManager.GetString("ChannelsListJoin", resourceCulture);
            }
        }
        
        internal static string ChannelsListOpen {
            get {
                return ResourceManager.GetString("ChannelsListOpen", resourceCulture);
            }
        }
        
        internal static string ChannelsListLoadMore {
            get {
                return ResourceManager.GetString("ChannelsListLoadMore", resourceCulture);
            }
        }
        
        internal static string AuthorizationRequestsFormTitle {
            get {
                return ResourceManager.GetString("AuthorizationRequestsFormTitle", resourceCulture);
            }
        }
        
        internal static string AuthorizationRequestsColumnContact {
            get {
                return ResourceManager.GetString("AuthorizationRequestsColumnContact", resourceCulture);
            }
        }
        
        internal static string AuthorizationRequestsColumnAccount {
            get {
                return ResourceManager.GetString("AuthorizationRequestsColumnAccount", resourceCulture);
            }
        }
        
        internal static string SasEmojiMatch {
            get {
                return ResourceManager.GetString("SasEmojiMatch", resourceCulture);
            }
        }
        
        internal static string SasEmojiNoMatch {
            get {
                return ResourceManager.GetString("SasEmojiNoMatch", resourceCulture);
            }
        }
        
        internal static string ChannelMemberInvited {
            get {
                return ResourceManager.GetString("ChannelMemberInvited", resourceCulture);
            }
        }
        
        internal static string LastReplyInThread {
            get {
                return ResourceManager.GetString("LastReplyInThread", resourceCulture);
            }
        }
        
        internal static string LeaveChannelQuestion {
            get {
                return ResourceManager.GetString("LeaveChannelQuestion", resourceCulture);
            }
        }
        
        internal static string LeaveChannelTitle {
            get {
                return ResourceManager.GetString("LeaveChannelTitle", resourceCulture);
            }
        }
        
        internal static string MatrixVerificationRequestMessageText {
            get {
                return ResourceManager.GetString("MatrixVerificationRequestMessageText", resourceCulture);
            }
        }
        
        internal static string MatrixVerificationRequestMessageTitle {
            get {
                return ResourceManager.GetString("MatrixVerificationRequestMessageTitle", resourceCulture);
            }
        }
        
        internal static string MentionsFormTitle {
            get {
                return ResourceManager.GetString("MentionsFormTitle", resourceCulture);
            }
        }
        
        internal static string MessageAttachmentDownloadError {
            get {
                return ResourceManager.GetString("MessageAttachmentDownloadError", resourceCulture);
            }
        }
        
        internal static string MessageDeletedMessage {
            get {
                return ResourceManager.GetString("MessageDeletedMessage", resourceCulture);
            }
        }
        
        internal static string MessageDeleteError {
            get {
                return ResourceManager.GetString("MessageDeleteError", resourceCulture);
            }
        }
        
        internal static string MessageDeleteQuestion {
            get {
                return ResourceManager.GetString("MessageDeleteQuestion", resourceCulture);
            }
        }
        
        internal static string MessageDeleteQuestionTitle {
            get {
                return ResourceManager.GetString("MessageDeleteQuestionTitle", resourceCulture);
            }
        }
        
        internal static string MessageDeleteTooltip {
            get {
                return ResourceManager.GetString("MessageDeleteTooltip", resourceCulture);
            }
        }
        
        internal static string MessageEditedText {
            get {
                return ResourceManager.GetString("MessageEditedText", resourceCulture);
            }
        }
        
        internal static string MessageIsSending {
            get {
                return ResourceManager.GetString("MessageIsSending", resourceCulture);
            }
        }
        
        internal static string MessageReactionError {
            get {
                return ResourceManager.GetString("MessageReactionError", resourceCulture);
            }
        }
        
        internal static string MessageThreadRepliesCount1 {
            get {
                return ResourceManager.GetString("MessageThreadRepliesCount1", resourceCulture);
            }
        }
        
        internal static string MessageThreadRepliesCount2_4 {
            get {
                return ResourceManager.GetString("MessageThreadRepliesCount2_4", resourceCulture);
            }
        }
        
        internal static string MessageThreadRepliesCount5AndMore {
            get {
                return ResourceManager.GetString("MessageThreadRepliesCount5AndMore", resourceCulture);
            }
        }
        
        internal static string MissingPermissionErrorMessage {
            get {
                return ResourceManager.GetString("MissingPermissionErrorMessage", resourceCulture);
            }
        }
        
        internal static string MultichatContactsMessage {
            get {
                return ResourceManager.GetString("MultichatContactsMessage", resourceCulture);
            }
        }
        
        internal static string MultichatNotSupported {
            get {
                return ResourceManager.GetString("MultichatNotSupported", resourceCulture);
            }
        }
        
        internal static string NewChannelSelectAccountFormTitle {
            get {
                return ResourceManager.GetString("NewChannelSelectAccountFormTitle", resourceCulture);
            }
        }
        
        internal static string NewChannelTeamTitle {
            get {
                return ResourceManager.GetString("NewChannelTeamTitle", resourceCulture);
            }
        }
        
        internal static string NewMessagesLineSeparatorText {
            get {
                return ResourceManager.GetString("NewMessagesLineSeparatorText", resourceCulture);
            }
        }
        
        internal static string NewMessageToFormTitle {
            get {
                return ResourceManager.GetString("NewMessageToFormTitle", resourceCulture);
            }
        }
        
        internal static string NewMessageToText {
            get {
                return ResourceManager.GetString("NewMessageToText", resourceCulture);
            }
        }
        
        internal static string NewPrivateChannelFormTitle {
            get {
                return ResourceManager.GetString("NewPrivateChannelFormTitle", resourceCulture);
            }
        }
        
        internal static string NewPublicChannelFormTitle {
            get {
                return ResourceManager.GetString("NewPublicChannelFormTitle", resourceCulture);
            }
        }
        
        internal static string NoChannelMembers {
            get {
                return ResourceManager.GetString("NoChannelMembers", resourceCulture);
            }
        }
        
        internal static string NoSearchAccountSelected {
            get {
                return ResourceManager.GetString("NoSearchAccountSelected", resourceCulture);
            }
        }
        
        internal static string OpenChatMessageAttachment {
            get {
                return ResourceManager.GetString("OpenChatMessageAttachment", resourceCulture);
            }
        }
        
        internal static string OpenMultichatError {
            get {
                return ResourceManager.GetString("OpenMultichatError", resourceCulture);
            }
        }
        
        internal static string OpenThreadTooltip {
            get {
                return ResourceManager.GetString("OpenThreadTooltip", resourceCulture);
            }
        }
        
        internal static string RemindMeTooltip {
            get {
                return ResourceManager.GetString("RemindMeTooltip", resourceCulture);
            }
        }
        
        internal static string ReplyMessagePlaceholderText {
            get {
                return ResourceManager.GetString("ReplyMessagePlaceholderText", resourceCulture);
            }
        }
        
        internal static string SameAccountMessage {
            get {
                return ResourceManager.GetString("SameAccountMessage", resourceCulture);
            }
        }
        
        internal static string SaveMessageError {
            get {
                return ResourceManager.GetString("SaveMessageError", resourceCulture);
            }
        }
        
        internal static string SaveMessageTooltip {
            get {
                return ResourceManager.GetString("SaveMessageTooltip", resourceCulture);
            }
        }
        
        internal static string SearchAllChannels {
            get {
                return ResourceManager.GetString("SearchAllChannels", resourceCulture);
            }
        }
        
        internal static string SearchCurrentChannel {
            get {
                return ResourceManager.GetString("SearchCurrentChannel", resourceCulture);
            }
        }
        
        internal static string SearchNotSupported {
            get {
                return ResourceManager.GetString("SearchNotSupported", resourceCulture);
            }
        }
        
        internal static string StatusTextCommuting {
            get {
                return ResourceManager.GetString("StatusTextCommuting", resourceCulture);
            }
        }
        
        internal static string StatusTextInMeeting {
            get {
                return ResourceManager.GetString("StatusTextInMeeting", resourceCulture);
            }
        }
        
        internal static string StatusTextSick {
            get {
                return ResourceManager.GetString("StatusTextSick", resourceCulture);
            }
        }
        
        internal static string StatusTextVacationing {
            get {
                return ResourceManager.GetString("StatusTextVacationing", resourceCulture);
            }
        }
        
        internal static string StatusTextWorkingRemotely {
            get {
                return ResourceManager.GetString("StatusTextWorkingRemotely", resourceCulture);
            }
        }
        
        internal static string TeamChannelMessagePlaceholderText {
            get {
                return ResourceManager.GetString("TeamChannelMessagePlaceholderText", resourceCulture);
            }
        }
        
        internal static string ThreadBroadcastInChannel {
            get {
                return ResourceManager.GetString("ThreadBroadcastInChannel", resourceCulture);
            }
        }
        
        internal static string ThreadBroadcastInReplies {
            get {
                return ResourceManager.GetString("ThreadBroadcastInReplies", resourceCulture);
            }
        }
        
        internal static string UserDisabled {
            get {
                return ResourceManager.GetString("UserDisabled", resourceCulture);
            }
        }
    }
}
