/*
 * Matches "displayName" according to the phrase flag, the same field that DisplayNameQuery and
 * ImNameQuery use.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class MailNameQuery : FieldQuery<string>
    {
        public MailNameQuery(string emailName, bool phrase) : base("displayName", emailName, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
