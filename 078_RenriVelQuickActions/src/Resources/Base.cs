// Plainest working form of the quick actions' resource texts (the first commit has no .resx):
// each text is the English wording its name spells.
namespace RenriVel.QuickActions.Resources
{
    internal static class Base
    {
        internal static string ActionAddAttachment => "Add attachment";

        internal static string ActionAddBccAddress => "Add bcc address";

        internal static string ActionAddBody => "Add body";

        internal static string ActionAddCCAddress => "Add CC address";

        internal static string ActionAddNote => "Add note";

        internal static string ActionAddQuickText => "Add quick text";

        internal static string ActionAddSubject => "Add subject";

        internal static string ActionAddToAddress => "Add to address";

        internal static string ActionArchive => "Archive";

        internal static string ActionClassification => "Classification";

        internal static string ActionCopyToFolder => "Copy to folder";

        internal static string ActionCreateBlankEmail => "Create blank email";

        internal static string ActionCreateEventWithText => "Create event with text";

        internal static string ActionCreateForward => "Create forward";

        internal static string ActionCreateForwardAsAttachment => "Create forward as attachment";

        internal static string ActionCreateForwardAsOriginal => "Create forward as original";

        internal static string ActionCreateReply => "Create reply";

        internal static string ActionCreateReplyAll => "Create reply all";

        internal static string ActionCreateTaskWithText => "Create task with text";

        internal static string ActionDelete => "Delete";

        internal static string ActionDeleteParmanently => "Delete permanently";

        internal static string ActionFlag => "Flag";

        internal static string ActionMarkAsRead => "Mark as read";

        internal static string ActionMarkAsUnread => "Mark as unread";

        internal static string ActionMoveToFolder => "Move to folder";

        internal static string ActionMoveToJunk => "Move to junk";

        internal static string ActionMoveToJunkBlacklistDomain => "Move to junk and block the domain";

        internal static string ActionMoveToJunkBlacklistEmail => "Move to junk and block the sender";

        internal static string ActionPin => "Pin";

        internal static string ActionSaveAsDraft => "Save as draft";

        internal static string ActionSend => "Send";

        internal static string ActionSendDelayed => "Send delayed";

        internal static string ActionSetImportance => "Set importance";

        internal static string ActionSetReplyToAddress => "Set reply to address";

        internal static string ActionSetWatchForNotReplied => "Set watch for not replied";

        internal static string ActionSetWatchForReply => "Set watch for reply";

        internal static string ActionSnooze => "Snooze";

        internal static string ActionTag => "Tag";

        internal static string ActionTranslate => "Translate";

        internal static string ActionUnflag => "Unflag";

        internal static string ActionUnpin => "Unpin";

        internal static string ActionUntag => "Untag";

        internal static string ActionUseSignature => "Use signature";

        internal static string ActionUseTemplate => "Use template";

        internal static string AddNoteExistingAppend => "Append to the existing note";

        internal static string AddNoteExistingAsk => "Ask what to do with the existing note";

        internal static string AddNoteExistingIgnore => "Keep the existing note";

        internal static string AddNoteExistingOverwrite => "Overwrite the existing note";

        internal static string AddNoteOpenForm => "Open the note";

        internal static string ClassificationDoNotAddToCustomRules => "do not add to custom rules";

        internal static string ClassificationLookupAllSimilar => "look up all similar";

        internal static string GroupEmailActions => "Email actions";

        internal static string GroupEmailCreation => "Email creation";

        internal static string GroupEmailSending => "Email sending";

        internal static string GroupEmailSettings => "Email settings";
    }
}
