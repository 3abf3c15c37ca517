/*
 * Query on the "zip" field: phrase true selects MatchExact, false selects MatchContains.
 */
using RenriVel.Storage.Query;
using System;

namespace RenriVel.Storage.Contact.Query {
    public class AddressZipQuery : FieldQuery<String>
    {
        public AddressZipQuery(string zip, bool phrase) : base("zip", zip, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        {
        }
    }
}
