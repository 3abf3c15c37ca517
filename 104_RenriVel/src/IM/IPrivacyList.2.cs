/*
 * Declares privacy item kinds and bit flags that pick default allow or deny actions for incoming
 * presence, outgoing presence and messages.
 */
using System;

namespace RenriVel.IM
{
	public enum PrivacyItemType
	{
		UIN,
		Group,
		Subscription
	}
	[Flags]
	public enum PrivacyListFlags
	{
		AllowPresenceInAsDefaultAction = 0x01,
		DenyPresenceInAsDefaultAction = 0x02,
		AllowPresenceOutAsDefaultAction = 0x04,
		DenyPresenceOutAsDefaultAction = 0x08,
		AllowMessagesAsDefaultAction = 0x10,
		DenyMessagesAsDefaultAction = 0x20,
	}
}
