/*
 * Supplies the English user-interface texts for quick actions as read-only static properties:
 * action names, group headings, the option phrases of the note and classification actions, and
 * message formats whose {0} placeholder the caller fills in. Every member is internal, so only
 * code in the same assembly can read these texts. Each getter returns a fixed string literal and
 * does no lookup by culture.
 */
namespace RenriVel.QuickActions.Resources
{
	/// <summary>
	/// The quick actions' texts (also the mail notification actions' titles), in their plain English form (the first commit has no .resx).
	/// </summary>
	internal static class Base
	{
		/// <summary>
		/// Each property below is expression-bodied, so it has only a getter; changing a text means
		/// editing its literal, while callers depend on the property name and not on the wording.
		/// </summary>
		internal static string ActionCreateBlankEmail => "Create new email";
		internal static string ActionCreateReply => "Reply";
		internal static string ActionCreateReplyAll => "Reply all";
		internal static string ActionCreateForward => "Forward";
		internal static string ActionCreateForwardAsAttachment => "Forward as attachment";
		internal static string ActionCreateForwardAsOriginal => "Forward as original";
		internal static string ActionAddToAddress => "Add To address";
		internal static string ActionAddCCAddress => "Add Cc address";
		internal static string ActionAddBccAddress => "Add Bcc address";
		internal static string ActionSetReplyToAddress => "Set Reply-To address";
		internal static string ActionAddQuickText => "Insert quick text";
		internal static string ActionUseTemplate => "Use template";
		internal static string ActionUseSignature => "Use signature";
		internal static string ActionAddAttachment => "Add attachment";
		internal static string ActionMoveToFolder => "Move to folder";
		internal static string ActionMoveToJunk => "Move to junk";
		/// <summary>
		/// Both junk variants move the message the same way as the plain one; they differ only in
		/// what is blocked as well, either the sender's address or, in the next entry, the sender's
		/// whole domain.
		/// </summary>
		internal static string ActionMoveToJunkBlacklistEmail => "Move to junk and block the sender";
		internal static string ActionMoveToJunkBlacklistDomain => "Move to junk and block the sender's domain";
		internal static string ActionCopyToFolder => "Copy to folder";
		internal static string ActionArchive => "Archive";
		internal static string ActionDelete => "Delete";
		internal static string ActionDeleteParmanently => "Delete permanently";
		internal static string ActionSetImportance => "Set importance";
		internal static string ActionTranslate => "Translate";
		internal static string ActionTag => "Tag";
		internal static string ActionUntag => "Untag";
		internal static string ActionClassification => "Classify";
		internal static string ActionFlag => "Flag";
		internal static string ActionUnflag => "Unflag";
		internal static string ActionPin => "Pin";
		internal static string ActionUnpin => "Unpin";
		internal static string ActionMarkAsRead => "Mark as read";
		internal static string ActionMarkAsUnread => "Mark as unread";
		/// <summary>
		/// These two are separate entries: the first watches for a reply, and the second reminds
		/// the user when none has come.
		/// </summary>
		internal static string ActionSetWatchForReply => "Watch for reply";
		internal static string ActionSetWatchForNotReplied => "Remind if not replied";
		internal static string ActionSnooze => "Snooze";
		internal static string ActionAddNote => "Add note";
		/// <summary>
		/// The three sending texts cover sending now, sending later, and keeping the message as a
		/// draft.
		/// </summary>
		internal static string ActionSend => "Send";
		internal static string ActionSendDelayed => "Send later";
		internal static string ActionSaveAsDraft => "Save as draft";
		internal static string ActionCreateTaskWithText => "Create task";
		internal static string ActionCreateEventWithText => "Create event";
		internal static string ActionAddSubject => "Set subject";
		internal static string ActionAddBody => "Add body text";

		/// <summary>{0}: the action's name.</summary>
		internal static string ActionNeedsEmailCreation => "\"{0}\" needs an email creation action before it.";

		/// <summary>
		/// There are four group headings. Nothing in this class links an action name to a group, so
		/// the code that uses these texts decides which actions fall under which heading.
		/// </summary>
		internal static string GroupEmailCreation => "Email creation";
		internal static string GroupEmailSettings => "Email settings";
		internal static string GroupEmailActions => "Email actions";
		internal static string GroupEmailSending => "Email sending";

		/// <summary>
		/// Unlike the action names above, these option phrases start in lower case. The first one
		/// opens the note window; the other four are the choices for what the add-note action does
		/// when a note already exists.
		/// </summary>
		internal static string AddNoteOpenForm => "open the note window";
		internal static string AddNoteExistingIgnore => "keep an existing note";
		internal static string AddNoteExistingOverwrite => "overwrite an existing note";
		internal static string AddNoteExistingAppend => "append to an existing note";
		internal static string AddNoteExistingAsk => "ask about an existing note";

		/// <summary>
		/// The classify action's two option phrases are also in lower case, like the note options
		/// above.
		/// </summary>
		internal static string ClassificationLookupAllSimilar => "apply to all similar messages";
		internal static string ClassificationDoNotAddToCustomRules => "do not add to custom rules";

		/// <summary>{0}: the folder's display name.</summary>
		internal static string MoveTo => "Move to {0}";

		/// <summary>{0}: the folder's display name.</summary>
		internal static string CopyTo => "Copy to {0}";
	}
}
