/*
 * Builds street, county, country, zip and city field queries from one address text and groups them
 * in a single BooleanQuery, all with the same phrase flag. IsEnclosedQuery recognises those five
 * sub-query types. Match reports the match kind after QueryCondition.GetActualMatchType adjusts it
 * for the address value.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Contact.Query
{
    public class AddressQuery : BooleanQuery, IMatchQuery
    {
        /// <summary>
        /// True for exactly the five per-field types that the constructor builds, and false for any
        /// other condition.
        /// </summary>
        public static bool IsEnclosedQuery(QueryCondition query)
        {
            return query is AddressStreetQuery || query is AddressZipQuery
                   || query is AddressCountyQuery || query is AddressCountryQuery
                   || query is AddressCityQuery;
        }
        private readonly string address;
        private readonly bool phrase;

        public AddressQuery(string address, bool phrase) : base(false, 
            new AddressStreetQuery(address, phrase), 
            new AddressCountyQuery(address, phrase), 
            new AddressCountryQuery(address, phrase), 
            new AddressZipQuery(address, phrase),
            new AddressCityQuery(address, phrase))
        {
            this.address = address;
            this.phrase = phrase;
        }

        public string Address => address;

        public bool Phrase => phrase;

        public QueryMatchType Match => QueryCondition.GetActualMatchType(Phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains, Address);
    }
}
