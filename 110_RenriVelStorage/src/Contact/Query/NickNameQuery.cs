/*
 * Matches "nickName": the one-argument form uses Equal, and the two-argument form uses MatchExact
 * when phrase is true, else MatchContains.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class NickNameQuery : FieldQuery<string>
    {
        public NickNameQuery(string nickName) : base("nickName", nickName, QueryMatchType.Equal) { }
        public NickNameQuery(string nickName, bool phrase) : base("nickName", nickName, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
