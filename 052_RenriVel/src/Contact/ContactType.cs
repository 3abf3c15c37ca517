/*
 * Lists contact kinds: a single contact, a distribution list or an organization.
 */
namespace RenriVel.Contact
{
	public enum ContactType
	{
		Contact = 0,
		DistributionList = 1,
		Organization = 2
	}
}
