/*
 * Matches "firstName": the one-argument form uses Equal, and the two-argument form uses MatchExact
 * when phrase is true, else MatchContains.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class FirstNameQuery : FieldQuery<string>
    {
        public FirstNameQuery(string firstName) : base("firstName", firstName, QueryMatchType.Equal) { }
        public FirstNameQuery(string firstName, bool phrase) : base("firstName", firstName, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
