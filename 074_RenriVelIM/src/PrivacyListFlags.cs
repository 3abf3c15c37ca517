/*
 * Bit flags for a privacy list's default actions; each member is a distinct power of two, so
 * values combine with bitwise OR.
 */
using System;

namespace RenriVel.IM{

	/// <summary>
	/// Specifies IM privacy list default actions.
	/// </summary>
	[Flags]
	public enum PrivacyListFlags
	{
		/// <summary>
		/// No member equals zero, so a value with no bits set has no name.
		/// </summary>
		AllowPresenceInAsDefaultAction = 1,
		DenyPresenceInAsDefaultAction = 2,
		AllowPresenceOutAsDefaultAction = 4,
		DenyPresenceOutAsDefaultAction = 8,
		AllowMessagesAsDefaultAction = 16,
		DenyMessagesAsDefaultAction = 32,
		DefaultAllowFlag = 64,
		DefaultAllowStrangers = 128,
		DefaultAllowGroup = 256,
		DefaultAllowIsGlobal = 512,
	}
}
