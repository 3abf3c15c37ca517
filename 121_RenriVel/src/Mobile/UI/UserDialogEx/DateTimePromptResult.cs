using Acr.UserDialogs;
using System;

namespace RenriVel.Mobile.UI.UserDialogEx;

/// <summary>
/// <see cref="DateTimePrompt"/> result.
/// </summary>
public class DateTimePromptResult : AbstractStandardDialogResult<DateTime>
{
    /// <summary>
    /// Selected date and time.
    /// </summary>
    public DateTime SelectedDateTime => Value;

    /// <summary>
    /// The date is stored even when ok is false. SelectedDateTime returns it unchanged.
    /// </summary>
    public DateTimePromptResult(bool ok, DateTime selectedDateTime)
        : base(ok, selectedDateTime)
    { }
}
