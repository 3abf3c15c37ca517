/*
 * Matches the url against "homePages" according to the phrase flag; Purpose is stored on the query
 * but is not passed to the base match.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class HomepageQuery : FieldQuery<string>
    {
        public readonly string Purpose;

        public HomepageQuery(string purpose, string url, bool phrase) : base("homePages", url, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        {
            Purpose = purpose;
        }
    }
}
