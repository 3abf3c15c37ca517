/*
 * Email address kinds; NONE is -1, below every real kind.
 */
namespace RenriVel.Protocols.Jabber
{
	public enum EmailType
	{
		NONE = -1,
		home = 0,
		work = 1,
		internet = 2,
		x400 = 3
	}
}
