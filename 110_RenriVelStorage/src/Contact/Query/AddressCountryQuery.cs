/*
 * Query on the "country" field: phrase true selects MatchExact and false selects MatchContains.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Contact.Query {
    public class AddressCountryQuery : FieldQuery<string>
    {
        public AddressCountryQuery(string country, bool phrase) : base("country", country, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        {
        }
    }
}
