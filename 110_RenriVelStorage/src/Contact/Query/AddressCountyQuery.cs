/*
 * Query on the "county" field: phrase true selects MatchExact, false selects MatchContains.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Contact.Query {
    public class AddressCountyQuery : FieldQuery<string>
    {
        public AddressCountyQuery(string county, bool phrase) : base("county", county, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        {
        }
    }
}
