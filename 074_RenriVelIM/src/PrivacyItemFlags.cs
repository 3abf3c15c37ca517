using System;

namespace RenriVel.IM{

	/// <summary>
	/// Specifies IM privacy item flags.
	/// </summary>
	[Flags]
	public enum PrivacyItemFlags{

		/// <summary>
		/// This value is a separate bit of its own, so AllowNothing combined with AllowMessages
		/// gives 9 rather than clearing the other flags.
		/// </summary>
		AllowNothing = 1,

		/// <summary>
		/// Allows local user to send presence notifications to remote contact.
		/// </summary>
		AllowPresenceOut = 2,

		/// <summary>
		/// Allows local user to receive incoming presence notifications.
		/// </summary>
		AllowPresenceIn = 4,

		/// <summary>
		/// Allows local user to send messages to remote contact.
		/// </summary>
		AllowMessages = 8,
		None = 0,
		MessageFromContacts = 16,
		MessageFromStrangers = 32,
		MessageFromGroups = 64,
		IgnoreUsersStatus = 128,
		IgnoreMessages = 256,
		BecomeInvisible = 512,
	}
}
