using RenriVel.Storage.Query;

namespace RenriVel.Storage.Schedule.Query
{
    /// <summary>
    ///     Searches the Description field of all schedule items.
    /// </summary>
    /// <param name="description">The string to search for</param>
    /// <param name="phrase">
    ///     If true searches for the complete string; otherwise searches for any of the words in the string.
    ///     For example, "My company" would match "This is my other" if phrase is false (hitting on "my") but not if phrase is
    ///     true.
    /// </param>
    public class DescriptionQuery(string description, bool phrase)
        : FieldQuery<string>(
            "description",
            description,
            phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
    {
    }
}
