/*
 * Location of an address: home, work or unknown.
 */
namespace RenriVel.Protocols.Jabber
{
	public enum AddressLocation
	{
		home,
		work,
		unknown
	}
}
