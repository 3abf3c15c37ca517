using System;

namespace RenriVel.Contact
{
	/// <summary>
	/// Bit flags, so one contact can be several kinds at once; there is no zero member.
	/// </summary>
	[Flags]
	public enum IMContactType
	{
		Contact = 1,
		Multichat = 2,
		Room = 4,
		IM = 8,
		Bot = 0x10,
		Team = 0x20,
		TeamChannel = 0x40,

		/// <summary>
		/// A direct conversation with one person.
		/// </summary>
		Chat = 0x80,

		/// <summary>
		/// A space grouping channels (Matrix).
		/// </summary>
		Space = 0x100,

		/// <summary>
		/// A Slack huddle conversation.
		/// </summary>
		Huddle = 0x200,

		/// <summary>
		/// A conversation made of the mails exchanged with a contact, not a chat partner.
		/// </summary>
		Mail = 0x400,

		/// <summary>
		/// A conversation gathering the contacts of a category, not a chat partner.
		/// </summary>
		Category = 0x800,

		/// <summary>
		/// The default conversation of a Teams account, not a chat partner.
		/// </summary>
		TeamsDefault = 0x1000,

		/// <summary>
		/// The chat of an online meeting (Teams).
		/// </summary>
		Meeting = 0x2000,
		/// <summary>
		/// A channel whose messages only some members may post (read-only for the rest), and one where only its owner posts.
		/// </summary>
		ReadOnlyChannel = 0x4000,
		OneWayChannel = 0x8000,
		/// <summary>
		/// A contact of an IRC network.
		/// </summary>
		IRC = 0x10000,
	}
}
