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
		/// Contacts that are not chat partners: a mail address, a category, the Teams default contact.
		/// </summary>
		Mail = 0x400,
		Category = 0x800,
		TeamsDefault = 0x1000,
	}
}
