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
		IsInvited = 0x100,

		/// <summary>
		/// A room inside a space.
		/// </summary>
		Child = 0x200,

		/// <summary>
		/// The user left the conversation.
		/// </summary>
		Left = 0x400,

		/// <summary>
		/// The user was never a member of the conversation.
		/// </summary>
		NeverJoined = 0x800,

		/// <summary>
		/// Anyone can find and join the conversation.
		/// </summary>
		IsPublic = 0x1000,

		/// <summary>
		/// The user blocked the conversation.
		/// </summary>
		Blocked = 0x2000,

		BeyondOrg = 0x4000,

		IsHidden = 0x8000,

		JoinedChannelsOnly = 0x10000,

	}
}
