using RenriVel.Storage.Query;

namespace RenriVel.Storage.Schedule.Query
{
    /// <summary>
    ///     Searches the Location field of all schedule items.
    /// </summary>
    /// <param name="location">The string to search for</param>
    /// <param name="phrase">
    ///     If true searches for the complete string; otherwise searches for any of the words in the string.
    ///     For example, "Meeting" would match "Meeting room" if phrase is false (hitting on "Meeting") but not if phrase is
    ///     true.
    /// </param>
    public class LocationQuery(string location, bool phrase)
        : FieldQuery<string>(
            "location",
            location,
            phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
    {
    }
}
