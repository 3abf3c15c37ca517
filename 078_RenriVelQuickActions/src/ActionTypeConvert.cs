/*
 * Describes each action type without any instance state: a display name, a group name, and several
 * sets that sort types by whether they need a payload, start a mail, end a mail, need a mail,
 * should not have one, or exclude each other. The two switches map each named type to a string
 * from Base. The sets are plain data with no checking logic in this class. A new ActionType member
 * needs an arm in both switches and a decision on each set, or both switches throw for it.
 */
using RenriVel.QuickActions.Resources;

namespace RenriVel.QuickActions
{
    public static class ActionTypeConvert
    {
        /// <summary>
        /// Returns the display name for a type from Base. Each named member has its own arm here.
        /// Any other value, such as an integer cast to ActionType that matches no arm, throws
        /// NotImplementedException instead of returning a default.
        /// </summary>
        public static string GetActionName(ActionType actionType)
        {
            return actionType switch
            {
                ActionType.CreateBlankEmail => Base.ActionCreateBlankEmail,
                ActionType.CreateReply => Base.ActionCreateReply,
                ActionType.CreateReplyAll => Base.ActionCreateReplyAll,
                ActionType.CreateForward => Base.ActionCreateForward,
                ActionType.CreateForwardAsAttachment => Base.ActionCreateForwardAsAttachment,
                ActionType.CreateForwardAsOriginal => Base.ActionCreateForwardAsOriginal,
                ActionType.AddToAddress => Base.ActionAddToAddress,
                ActionType.AddCCAddress => Base.ActionAddCCAddress,
                ActionType.AddBccAddress => Base.ActionAddBccAddress,
                ActionType.SetReplyToAddress => Base.ActionSetReplyToAddress,
                ActionType.AddQuickText => Base.ActionAddQuickText,
                ActionType.UseTemplate => Base.ActionUseTemplate,
                ActionType.UseSignature => Base.ActionUseSignature,
                ActionType.AddAttachment => Base.ActionAddAttachment,
                ActionType.MoveToFolder => Base.ActionMoveToFolder,
                ActionType.MoveToJunk => Base.ActionMoveToJunk,
                ActionType.CopyToFolder => Base.ActionCopyToFolder,
                ActionType.Archive => Base.ActionArchive,
                ActionType.Delete => Base.ActionDelete,
                ActionType.DeletePermanently => Base.ActionDeleteParmanently,
                ActionType.SetImportance => Base.ActionSetImportance,
                ActionType.Translate => Base.ActionTranslate,
                ActionType.Tag => Base.ActionTag,
                ActionType.Untag => Base.ActionUntag,
                ActionType.Classification => Base.ActionClassification,
                ActionType.Flag => Base.ActionFlag,
                ActionType.Unflag => Base.ActionUnflag,
                ActionType.Pin => Base.ActionPin,
                ActionType.Unpin => Base.ActionUnpin,
                ActionType.MarkAsRead => Base.ActionMarkAsRead,
                ActionType.MarkAsUnread => Base.ActionMarkAsUnread,
                ActionType.SetWatchForReply => Base.ActionSetWatchForReply,
                ActionType.SetWatchForNotReplied => Base.ActionSetWatchForNotReplied,
                ActionType.Snooze => Base.ActionSnooze,
                ActionType.AddNote => Base.ActionAddNote,
                ActionType.Send => Base.ActionSend,
                ActionType.SendDelayed => Base.ActionSendDelayed,
                ActionType.SaveAsDraft => Base.ActionSaveAsDraft,
                ActionType.CreateTaskWithText => Base.ActionCreateTaskWithText,
                ActionType.CreateEventWithText => Base.ActionCreateEventWithText,
                ActionType.AddSubject => Base.ActionAddSubject,
                ActionType.AddBody => Base.ActionAddBody,
                _ => throw new NotImplementedException()
            };
        }

        /// <summary>
        /// Sorts each type into one of four groups: creation, settings, actions and sending. The
        /// creation group holds exactly the CreatesMail types and the sending group exactly the
        /// ClosesMail types. The settings group is RequiresMail without its three sending types, so
        /// keep the sets in step when a type moves between groups. SetImportance sits in settings,
        /// not actions, and unlisted values throw NotImplementedException.
        /// </summary>
        public static string GetActionGroup(ActionType actionType)
        {
            return actionType switch
            {
                ActionType.CreateBlankEmail => Base.GroupEmailCreation,
                ActionType.CreateReply => Base.GroupEmailCreation,
                ActionType.CreateReplyAll => Base.GroupEmailCreation,
                ActionType.CreateForward => Base.GroupEmailCreation,
                ActionType.CreateForwardAsAttachment => Base.GroupEmailCreation,
                ActionType.CreateForwardAsOriginal => Base.GroupEmailCreation,
                ActionType.AddToAddress => Base.GroupEmailSettings,
                ActionType.AddCCAddress => Base.GroupEmailSettings,
                ActionType.AddBccAddress => Base.GroupEmailSettings,
                ActionType.SetReplyToAddress => Base.GroupEmailSettings,
                ActionType.AddQuickText => Base.GroupEmailSettings,
                ActionType.UseTemplate => Base.GroupEmailSettings,
                ActionType.UseSignature => Base.GroupEmailSettings,
                ActionType.AddAttachment => Base.GroupEmailSettings,
                ActionType.AddSubject => Base.GroupEmailSettings,
                ActionType.AddBody => Base.GroupEmailSettings,
                ActionType.MoveToFolder => Base.GroupEmailActions,
                ActionType.MoveToJunk => Base.GroupEmailActions,
                ActionType.CopyToFolder => Base.GroupEmailActions,
                ActionType.Archive => Base.GroupEmailActions,
                ActionType.Delete => Base.GroupEmailActions,
                ActionType.DeletePermanently => Base.GroupEmailActions,
                ActionType.SetImportance => Base.GroupEmailSettings,
                ActionType.Translate => Base.GroupEmailActions,
                ActionType.Tag => Base.GroupEmailActions,
                ActionType.Untag => Base.GroupEmailActions,
                ActionType.Classification => Base.GroupEmailActions,
                ActionType.Flag => Base.GroupEmailActions,
                ActionType.Unflag => Base.GroupEmailActions,
                ActionType.Pin => Base.GroupEmailActions,
                ActionType.Unpin => Base.GroupEmailActions,
                ActionType.MarkAsRead => Base.GroupEmailActions,
                ActionType.MarkAsUnread => Base.GroupEmailActions,
                ActionType.SetWatchForReply => Base.GroupEmailActions,
                ActionType.SetWatchForNotReplied => Base.GroupEmailActions,
                ActionType.Snooze => Base.GroupEmailActions,
                ActionType.AddNote => Base.GroupEmailActions,
                ActionType.Send => Base.GroupEmailSending,
                ActionType.SendDelayed => Base.GroupEmailSending,
                ActionType.SaveAsDraft => Base.GroupEmailSending,
                ActionType.CreateTaskWithText => Base.GroupEmailActions,
                ActionType.CreateEventWithText => Base.GroupEmailActions,
                _ => throw new NotImplementedException()
            };
        }

        /// <summary>
        /// Types whose ActionData must carry a value; ActionBlock parses the UseTemplate and
        /// UseSignature payloads as GUID strings. Types not listed, such as Delete or MarkAsRead,
        /// need no payload. These sets are public, static and not readonly, so a change made
        /// through any of them is seen by every caller.
        /// </summary>
        public static HashSet<ActionType> RequiresActionData = new()
        {
            ActionType.AddToAddress,
            ActionType.AddCCAddress,
            ActionType.AddBccAddress,
            ActionType.SetReplyToAddress,
            ActionType.AddQuickText,
            ActionType.UseTemplate,
            ActionType.UseSignature,
            ActionType.AddAttachment,
            ActionType.AddSubject,
            ActionType.AddBody,
            ActionType.SetImportance,
            ActionType.MoveToFolder,
            ActionType.MoveToJunk,
            ActionType.CopyToFolder,
            ActionType.Tag,
            ActionType.Untag,
            ActionType.Classification,
            ActionType.AddNote,
            ActionType.SetWatchForNotReplied,
            ActionType.Snooze,
            ActionType.SendDelayed,
        };

        /// <summary>
        /// Types that start a new mail, the same six that GetActionGroup places in
        /// GroupEmailCreation.
        /// </summary>
        public static HashSet<ActionType> CreatesMail = new()
        {
            ActionType.CreateBlankEmail,
            ActionType.CreateReply,
            ActionType.CreateReplyAll,
            ActionType.CreateForward,
            ActionType.CreateForwardAsOriginal,
            ActionType.CreateForwardAsAttachment,
        };

        /// <summary>
        /// Types that end the current mail. All three also appear in RequiresMail, match
        /// GroupEmailSending, and together form one MutuallyExclusiveActions group.
        /// </summary>
        public static HashSet<ActionType> ClosesMail = new()
        {
            ActionType.Send,
            ActionType.SendDelayed,
            ActionType.SaveAsDraft,
        };

        /// <summary>
        /// Types that need a mail. None of them appears in ShouldNotHaveMail, so the two sets are
        /// disjoint. The creation types, Tag, Flag, Classification, AddNote, SetWatchForReply and
        /// SetWatchForNotReplied are in neither set.
        /// </summary>
        public static HashSet<ActionType> RequiresMail = new()
        {
            ActionType.AddToAddress,
            ActionType.AddCCAddress,
            ActionType.AddBccAddress,
            ActionType.AddSubject,
            ActionType.AddBody,
            ActionType.SetReplyToAddress,
            ActionType.AddQuickText,
            ActionType.UseTemplate,
            ActionType.UseSignature,
            ActionType.AddAttachment,
            ActionType.Send,
            ActionType.SendDelayed,
            ActionType.SaveAsDraft,
            ActionType.SetImportance,
        };

        /// <summary>
        /// Types that should not have a mail; no type here is also in RequiresMail.
        /// </summary>
        public static HashSet<ActionType> ShouldNotHaveMail = new()
        {
            ActionType.MoveToFolder,
            ActionType.CopyToFolder,
            ActionType.Delete,
            ActionType.DeletePermanently,
            ActionType.Archive,
            ActionType.Translate,
            ActionType.MarkAsRead,
            ActionType.MarkAsUnread,
            ActionType.Snooze,
            ActionType.CreateTaskWithText,
            ActionType.CreateEventWithText,
            ActionType.Untag,
            ActionType.Unflag,
            ActionType.Pin,
            ActionType.Unpin,
            ActionType.MoveToJunk,
        };

        /// <summary>
        /// Groups of types that exclude each other. HashSet does not override Equals, so the outer
        /// set compares inner sets by reference, and Contains with a newly built set of the same
        /// members returns false. To find a type's group, iterate the groups and test
        /// group.Contains(type).
        /// </summary>
        public static HashSet<HashSet<ActionType>> MutuallyExclusiveActions = new()
        {
            new()
            {
                // CopyToFolder is left out of this group, unlike MoveToFolder.
                ActionType.Delete,
                ActionType.DeletePermanently,
                ActionType.MoveToFolder,
                ActionType.MoveToJunk,
                ActionType.Archive,
            },
            new()
            {
                ActionType.MarkAsRead,
                ActionType.MarkAsUnread,
            },
            new()
            {
                ActionType.Send,
                ActionType.SendDelayed,
                ActionType.SaveAsDraft,
            },
            new()
            {
                ActionType.Flag,
                ActionType.Unflag,
            },
            new()
            {
                ActionType.Pin,
                ActionType.Unpin,
            }
        };
    }
}
