/*
 * Matches the "prefix" field, exactly when phrase is true and by containment otherwise.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class PrefixQuery : FieldQuery<string>
    {
        public PrefixQuery(string prefix, bool phrase) : base("prefix", prefix, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
