/*
 * Matches "imUin": the one-argument form uses Equal, and the two-argument form picks MatchExact or
 * MatchContains by phrase.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class ImUinQuery : FieldQuery<string>
    {
        public ImUinQuery(string imUin) : base("imUin", imUin, QueryMatchType.Equal) { }
        public ImUinQuery(string imUin, bool phrase) : base("imUin", imUin, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
