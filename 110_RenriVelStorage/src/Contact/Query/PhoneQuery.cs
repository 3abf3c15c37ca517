/*
 * Matches the "telephoneNumber" field, exactly when phrase is true, otherwise by containment.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class PhoneQuery : FieldQuery<string>
    {
        public PhoneQuery(string phone, bool phrase) : base("telephoneNumber", phone, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
