/*
 * Seven kinds of principal that an access control reference can name.
 */
namespace RenriVel.Accounts.AccessControl
{
	public enum PrincipalReferenceType
	{
		All,
		Authenticated,
		Unauthenticated,
		Owner,
		Group,
		Self,
		Uri
	}
}
