using System;

namespace RenriVel.Contact
{
	/// <summary>
	/// Bit flags; there is no zero member, so an empty set has no name.
	/// </summary>
	[Flags]
	public enum ContactChatFlags
	{
		IsShared = 1,
		Muted = 2,
		Starred = 4,
		IsArchived = 8,
		IsEncrypted = 0x10,
		IsReadOnly = 0x20,
		TeamChannel = 0x40,
		IsDisabled = 0x80,
		IsInvited = 0x100
	}
}
