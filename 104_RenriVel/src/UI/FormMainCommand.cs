/*
 * Commands the main form can carry out: editing, printing, replies and forwards, moving and
 * marking, watching, saving, search and view settings, and chat actions.
 */
namespace RenriVel.UI
{
    public enum FormMainCommand
    {
        /// <summary>
        /// None is first, so a default value means no command.
        /// </summary>
        None,
        Cut,
        Copy,
        Paste,
        Delete,
        SelectAll,
        Print,
        PrintAll,
        Reply,
        ReplyAll,
        /// <summary>
        /// The AI, prompt and quick text variants each come in a single-reply form and a reply-all
        /// form.
        /// </summary>
        ReplyWithAI,
        ReplyAllWithAI,
        ReplyWithPrompt,
        ReplyAllWithPrompt,
        ReplyWithQuickText,
        ReplyAllWithQuickText,
        Forward,
        ForwardAppended,
        ForwardAsAttachment,
        ForwardOriginal,
        Resend,
        FollowUp,
        Pin,
        MoveToFolder,
        CopyToFolder,
        MarkAsRead,
        MarkAllAsRead,
        MarkAsUnread,
        MoveToJunk,
        MoveToInbox,
        MoveToArchive,
        SetView,
        Today,
        CreateEventFromMessage,
        CreateTaskFromMessage,
        Save,
        SaveAttachments,
        SaveAs,
        DownloadSelected,
        Search,
        SearchDialog,
        SetConversations,
        ShowColumnsConfigForm,
        Open,
        OpenParent,
        Snooze,
        WatchForReply,
        WatchForNotReplied,
        StopWatching,
        SetFormat,
        NotifyMessagesSent,
        MarkAsCompleted,
        Edit,
        QuickAction,
        /// <summary>
        /// The remaining members cover chat actions such as threads, reactions, members, contacts
        /// and profiles.
        /// </summary>
        ThreadReply,
        AddReaction,
        ShareMessage,
        MarkMessage,
        RemindMeMessage,
        InviteMember,
        AddChatContact,
        ChatAuthorizationRequests,
        ChatFileTransfers,
        ChatContactPairing,
        ChatShowProfile
    }
}
