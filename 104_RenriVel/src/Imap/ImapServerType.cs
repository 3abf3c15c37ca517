/*
 * Enumerates IMAP server products; Other is the zero default for unlisted servers.
 */
namespace RenriVel.Imap
{
	public enum ImapServerType
	{
		Other,
		Kerio,
		Gimap,
		Ken4,
		ArGoSoftPro,
		GoDaddy,
		Yahoo,
		Seznam,
		Gmx,
		Zoho,
		Beehive,
		Virgin,
		IceWarp,
		Yandex,
		Domino,
		Courier,
		Outlook
	}
}
