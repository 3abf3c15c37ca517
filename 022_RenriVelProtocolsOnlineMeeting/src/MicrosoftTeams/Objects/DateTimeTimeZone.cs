/*
 * Pairs a DateTime with a time zone name; the parameterless constructor uses default DateTime and
 * an empty zone.
 */
namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;

class DateTimeTimeZone(DateTime dateTime, string timeZone)
{
    public DateTimeTimeZone()
        : this(default, string.Empty) { }

    public DateTime DateTime { get; set; } = dateTime;
    public string TimeZone { get; set; } = timeZone;
}
