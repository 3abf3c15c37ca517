/*
 * Query on the "city" field: phrase true selects MatchExact and false selects MatchContains.
 */
using RenriVel.Storage.Query;
using System;

namespace RenriVel.Storage.Contact.Query {
    public class AddressCityQuery : FieldQuery<String>
    {
        public AddressCityQuery(string city, bool phrase) : base("city", city, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        {
        }
    }
}
