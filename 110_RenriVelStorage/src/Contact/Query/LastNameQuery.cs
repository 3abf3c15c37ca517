/*
 * Matches "lastName": the one-argument form uses Equal, and the two-argument form uses MatchExact
 * when phrase is true, else MatchContains.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class LastNameQuery : FieldQuery<string>
    {
        public LastNameQuery(string lastName) : base("lastName", lastName, QueryMatchType.Equal) { }
        public LastNameQuery(string lastName, bool phrase) : base("lastName", lastName, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
