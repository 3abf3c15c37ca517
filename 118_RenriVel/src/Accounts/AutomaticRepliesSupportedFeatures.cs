/*
 * Describes which automatic-reply fields are offered, using plain settable flags and a set of
 * selectable options, with no logic of its own; every flag starts as false until it is assigned.
 */
using System.Collections.Generic;

namespace RenriVel.Accounts;

public class AutomaticRepliesSupportedFeatures
{
    public bool HasSubject { get; set; }

    public bool RequiresSubject { get; set; }

    public bool RequiresMessage { get; set; }

    public bool HasTime { get; set; }

    public bool SpecificMessageForExternalSenders { get; set; }

    public bool OnlyExternalReply { get; set; }

    public bool SpecificDates { get; set; }

    public bool SpecificEndDate { get; set; }

    public bool HasInternalReply { get; set; }

    public bool ReplyOnlyIfSentToMe { get; set; }

    public bool ReplyOnlyToFriends { get; set; }

    public bool ReplyOnlyToLocalUsers { get; set; }

    public bool DeleteOriginalMessage { get; set; }

    public bool SupportsHTML { get; set; }

    /// <summary>
    /// Keys are int, the same type as SelectedOption in the settings; it stays null until assigned,
    /// so check before enumerating.
    /// </summary>
    public Dictionary<int, string> Options { get; set; }

    public int DisabledOption { get; set; }

    /// <summary>
    /// Nullable, so null stays distinct from every option key.
    /// </summary>
    public int? NumericTextBoxForOption { get; set; }

    public string NumericTextBoxLabel { get; set; }
}
