/*
 * Two outcomes for an access control rule: grant or deny.
 */
namespace RenriVel.Accounts.AccessControl
{
	public enum AccessControlType
	{
		Grant,
		Deny
	}
}
