/*
 * Lists every kind of step a quick action can perform, from creating and addressing a message to
 * filing, tagging, flagging, sending it and creating tasks or events.
 */
using System.Text.Json.Serialization;

namespace RenriVel.QuickActions
{
    /// <summary>
    /// Values are written as member names rather than numbers, so renaming a member changes stored
    /// JSON, while reordering members does not.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter<ActionType>))]
    public enum ActionType
    {
        CreateBlankEmail,
        CreateReply,
        CreateReplyAll,
        CreateForward,
        CreateForwardAsOriginal,
        CreateForwardAsAttachment,
        AddToAddress,
        AddCCAddress,
        AddBccAddress,
        AddSubject,
        AddBody,
        SetReplyToAddress,
        AddQuickText,
        UseTemplate,
        UseSignature,
        AddAttachment,
        SetImportance,
        MoveToFolder,
        CopyToFolder,
        MoveToJunk,
        Archive,
        Delete,
        DeletePermanently,
        Translate,
        Tag,
        Classification,
        Untag,
        Flag,
        Unflag,
        Pin,
        Unpin,
        MarkAsRead,
        MarkAsUnread,
        SetWatchForReply,
        SetWatchForNotReplied,
        Snooze,
        AddNote,
        Send,
        SendDelayed,
        SaveAsDraft,
        CreateTaskWithText,
        CreateEventWithText
    }
}
