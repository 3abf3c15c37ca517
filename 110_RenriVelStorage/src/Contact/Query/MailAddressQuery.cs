/*
 * Matches the "email" field: the one-argument form uses Equal, and the two-argument form uses
 * MatchExact when phrase is true, else MatchContains.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class MailAddressQuery : FieldQuery<string>
    {
        public MailAddressQuery(string emailAddress) : base("email", emailAddress, QueryMatchType.Equal) { }
        public MailAddressQuery(string emailAddress, bool phrase) : base("email", emailAddress, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
