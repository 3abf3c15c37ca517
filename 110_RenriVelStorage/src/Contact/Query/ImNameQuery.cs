/*
 * Matches "displayName" according to the phrase flag; this is the same field that DisplayNameQuery
 * and MailNameQuery use.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class ImNameQuery : FieldQuery<string>
    {
        public ImNameQuery(string imName, bool phrase) : base("displayName", imName, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
