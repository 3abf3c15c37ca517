/*
 * Query on the "street" field: phrase true selects MatchExact and false selects MatchContains.
 */
using RenriVel.Storage.Query;
using System;

namespace RenriVel.Storage.Contact.Query {
    public class AddressStreetQuery : FieldQuery<String>
    {
        public AddressStreetQuery(string street, bool phrase) : base("street", street, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        {
        }
    }
}
