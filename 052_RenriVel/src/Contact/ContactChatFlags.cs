using System;

namespace RenriVel.Contact
{
	/// <summary>
	/// Bit flags.
	/// </summary>
	[Flags]
	public enum ContactChatFlags
	{
		None = 0,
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
