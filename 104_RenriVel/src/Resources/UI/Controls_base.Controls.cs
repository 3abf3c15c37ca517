namespace RenriVel.Resources.UI
{
    // Texts of the folder trees, the message detail's actions and the search header, in their plain
    // English form: the first commit has no .resx for them.
    internal partial class Controls_base
    {
        internal static string UseServerSearch => "Search on server";
        internal static string UsersAreTyping => "{0} are typing...";
        internal static string BlackWhiteListLocal => "Local";
        internal static string LocalTags => "Local tags";
        internal static string TableXbyY => "{0} x {1} table";
        internal static string StartSearch => "Search";
        internal static string StartSearchWithPrompt => "Search, or ask AI with {0}";
        internal static string SearchedTimeInRecentSearchesSuggestions => "{0} ago";
        internal static string DataFileRootNode => "Data files";
        internal static string Inboxes => "Inboxes";
        internal static string Subfolders => "Subfolders";
        internal static string NoGroup => "No group";
        internal static string IncludeInGlobalFolders => "Include in global folders";
        internal static string ChooseAccountsForGlobalFolders => "Choose accounts for global folders";
        internal static string AddAccountGroupTitle => "Add account group";
        internal static string AddAccountGroupDescription => "Name of the new account group:";
        internal static string FolderColorDisabledDialogTitle => "Folder color";
        internal static string FolderColorDisabledDialogText => "Folder colors are not used for events now. Turn them on in the calendar settings to see them.";
        internal static string ShowAvatar => "Show avatar";
        internal static string HideAvatar => "Hide avatar";
        internal static string ShowAvatarsFor => "Show avatars for:";
        internal static string HideAvatarsFor => "Hide avatars for:";
        internal static string notes => "notes";
        internal static string rsvp => "RSVP";
        internal static string TrackingPixel => "Tracking pixel";
        internal static string RemoveFromDictionary => "Remove from dictionary";
        internal static string DeleteAttachment => "Delete attachment";
        internal static string ThisAttachmentIsPresent => "This attachment belongs to all occurrences of the event. Do you want to delete it from all of them?";
        internal static string MailDetailActionReplyTooltipText => "Reply";
        internal static string MailDetailActionReplyAllTooltipText => "Reply all";
        internal static string MailDetailActionForwardTooltipText => "Forward";
        internal static string MailDetailActionDeleteTooltipText => "Delete";
        internal static string MailDetailActionFlagTooltipText => "Flag";
        internal static string MailDetailActionSnoozeTooltipText => "Snooze";
        internal static string MailDetailActionMoveToJunkTooltipText => "Move to junk";
        internal static string MailDetailActionMoveToArchiveTooltipText => "Move to archive";
        internal static string MailDetailActionPrintTooltipText => "Print";
        internal static string MailDetailActionPropertiesTooltipText => "Properties";
        internal static string MailDetailActionViewMailSourceTooltipText => "View message source";
        internal static string MailDetailActionViewMailHeaderTooltipText => "View message header";
        internal static string MailDetailActionCreateTaskFromMessageTooltipText => "Create task from message";
        internal static string MailDetailActionAddNoteTooltipText => "Add note";
        internal static string MailDetailActionEditNoteTooltipText => "Edit note";
        internal static string MailMoved => "Message moved";
        internal static string EditNoteItemsContainNote => "{0} of the selected items already have a note. Replace it?";
    }
}
