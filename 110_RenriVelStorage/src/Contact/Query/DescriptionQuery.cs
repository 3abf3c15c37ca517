/*
 * Matches the "description" field against the given text, exactly when phrase is true, otherwise
 * by containment.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class DescriptionQuery : FieldQuery<string>
    {
        public DescriptionQuery(string description, bool phrase) : base("description", description, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
