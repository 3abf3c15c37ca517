/*
 * Matches the "suffix" field, exactly when phrase is true and by containment otherwise.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class SuffixQuery : FieldQuery<string>
    {
        public SuffixQuery(string suffix, bool phrase) : base("suffix", suffix, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
