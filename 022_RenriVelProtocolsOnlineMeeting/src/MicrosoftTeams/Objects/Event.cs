// The Microsoft Graph calendar event (with its recurrence types nested, as the provider imports them by
// "using static"), the signed-in user and the date text of a recurrence range, which the Teams meeting
// provider sends and reads but the first commit does not declare beside the other Graph objects here. Names
// follow the Graph API; the JSON context writes them in camelCase.
namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;

class Event
{
    public string? Id { get; set; }
    public string? Subject { get; set; }
    public Body? Body { get; set; }
    public DateTimeTimeZone? Start { get; set; }
    public DateTimeTimeZone? End { get; set; }
    public bool? IsAllDay { get; set; }
    public bool? IsOnlineMeeting { get; set; }
    public bool? IsReminderOn { get; set; }
    public OnlineMeetingProvider? OnlineMeetingProvider { get; set; }
    public EventOnlineMeeting? OnlineMeeting { get; set; }
    public PatternedRecurrence? Recurrence { get; set; }

    /// <summary>How often an event repeats (pattern) and for how long (range).</summary>
    public class PatternedRecurrence
    {
        public RecurrencePattern? Pattern { get; set; }
        public RecurrenceRange? Range { get; set; }
    }

    public class RecurrencePattern
    {
        public RecurrencePatternType Type { get; set; }
        public int Interval { get; set; }
        public int? Month { get; set; }
        public int? DayOfMonth { get; set; }
        public List<DayOfWeek>? DaysOfWeek { get; set; }
        public DayOfWeek? FirstDayOfWeek { get; set; }
        public WeekIndex? Index { get; set; }
    }

    public class RecurrenceRange
    {
        public RecurrenceRangeType Type { get; set; }
        /// <summary>yyyy-MM-dd</summary>
        public string? StartDate { get; set; }
        /// <summary>yyyy-MM-dd</summary>
        public string? EndDate { get; set; }
        public int? NumberOfOccurrences { get; set; }
    }
}

class User
{
    public string? DisplayName { get; set; }
    public string? UserPrincipalName { get; set; }
}

/// <summary>A calendar date whose text is the Graph form yyyy-MM-dd.</summary>
readonly struct Date(int year, int month, int day)
{
    public override string ToString() => $"{year:D4}-{month:D2}-{day:D2}";
}
