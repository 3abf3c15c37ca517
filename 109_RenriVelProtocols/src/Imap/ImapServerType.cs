/*
 * Identifies IMAP server kinds; Unknown is zero and Other is 0xFFFF.
 */
namespace RenriVel.Protocols.Imap
{
	public enum ImapServerType
	{
		Unknown = 0,
		Kerio = 1,
		Gimap = 2,
		Ken4 = 3,
		ArGoSoftPro = 4,
		GoDaddy = 5,
		Yahoo = 6,
		Seznam = 7,
		Gmx = 8,
		Zoho = 9,
		Beehive = 10,
		Virgin = 11,
		IceWarp = 12,
		Yandex = 13,
		Domino = 14,
		Courier = 15,
		Outlook = 16,
		Other = 0xFFFF
	}
}
