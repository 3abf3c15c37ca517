/*
 * Holds automatic-reply settings as plain settable properties, with no validation, defaults or
 * logic of its own.
 */
using System;

namespace RenriVel.Accounts;

public class AutomaticRepliesSettings
{
    public bool Enabled { get; set; }

    /// <summary>
    /// Nullable, so null stays distinct from zero; no range check is made here.
    /// </summary>
    public int? SelectedOption { get; set; }

    public int? NumericValueForOption { get; set; }

    public bool? ReplyOnlyIfSentToMe { get; set; }

    public bool? ReplyOnlyToFriends { get; set; }

    public bool? ReplyOnlyToLocalUsers { get; set; }

    public bool? DeleteOriginalMessage { get; set; }

    /// <summary>
    /// From and To are not checked against each other, so To may precede From.
    /// </summary>
    public DateTime? From { get; set; }

    public DateTime? To { get; set; }

    public string Subject { get; set; }

    public string Message { get; set; }

    public AutomaticRepliesExternalAudience ExternalAudience { get; set; }

    public string ExternalSendersMessage { get; set; }
}
