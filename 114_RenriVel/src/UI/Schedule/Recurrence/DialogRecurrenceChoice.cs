/*
 * Choice in a recurrence dialog: all, one occurrence, this and future, or cancel.
 */
namespace RenriVel.UI.Schedule.Recurrence;

public enum DialogRecurrenceChoice
{
    All,
    Occurrence,
    ThisAndFuture,
    Cancel
}
