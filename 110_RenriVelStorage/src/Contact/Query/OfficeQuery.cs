/*
 * Matches the "office" field, exactly when phrase is true and by containment otherwise.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class OfficeQuery : FieldQuery<string>
    {
        public OfficeQuery(string office, bool phrase) : base("office", office, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
