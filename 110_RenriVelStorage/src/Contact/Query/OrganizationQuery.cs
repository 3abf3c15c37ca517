/*
 * Matches the "organization" field, exactly when phrase is true and by containment otherwise;
 * NameQuery includes it.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class OrganizationQuery : FieldQuery<string>
    {
        public OrganizationQuery(string organization, bool phrase) : base("organization", organization, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
