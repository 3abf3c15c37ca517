/*
 * Matches the "displayName" field against the given text, exactly when phrase is true, otherwise
 * by containment.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class DisplayNameQuery : FieldQuery<string>
    {
        public DisplayNameQuery(string displayName, bool phrase) : base("displayName", displayName, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
