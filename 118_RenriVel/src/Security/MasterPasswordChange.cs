/*
 * The kind of master password change: set, updated or cleared.
 */
namespace RenriVel.Security
{
	public enum MasterPasswordChange
	{
		Set,
		Updated,
		Cleared
	}
}
