/*
 * Lists instant messaging networks; Skype is zero and Unknown is 13.
 */
namespace RenriVel.Contact
{
	public enum IMType
	{
		Skype = 0,
		Jabber = 1,
		Slack = 2,
		IceWarpChat = 3,
		Teams = 4,
		RocketChat = 5,
		ICQ = 6,
		IRC = 7,
		AIM = 8,
		GoogleTalk = 9,
		GaduGadu = 10,
		MSN = 11,
		Yahoo = 12,
		Unknown = 13,
		Matrix = 14
	}
}
