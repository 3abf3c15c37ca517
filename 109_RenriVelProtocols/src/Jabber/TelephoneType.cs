/*
 * Telephone number kinds; unknown is -1, below every real kind.
 */
namespace RenriVel.Protocols.Jabber
{
	public enum TelephoneType
	{
		unknown = -1,
		voice = 0,
		fax = 1,
		pager = 2,
		msg = 3,
		cell = 4,
		video = 5,
		bbs = 6,
		modem = 7,
		isdn = 8,
		pcs = 9
	}
}
