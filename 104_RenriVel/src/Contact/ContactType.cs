/*
 * The kinds of contact record: a single contact, a distribution list or an organization.
 */
namespace RenriVel.Contact
{
    public enum ContactType
    {
        Contact,
        DistributionList,
        Organization,
    }
}
