/*
 * Matches the "profession" field, exactly when phrase is true and by containment otherwise.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class ProfessionQuery : FieldQuery<string>
    {
        public ProfessionQuery(string profession, bool phrase) : base("profession", profession, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
