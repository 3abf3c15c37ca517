/*
 * Recurrence intervals ordered from shortest, Secondly, to longest, Yearly.
 */
namespace RenriVel.VObject.Values
{
    public enum RecurrenceFrequency
    {
        Secondly,
        Minutely,
        Hourly,
        Daily,
        Weekly,
        Monthly,
        Yearly,
    }
}
