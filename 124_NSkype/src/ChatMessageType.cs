namespace NSkype
{
	/// <summary>Defines the types of a chat message.</summary>
	public enum ChatMessageType
	{
		/// <summary>Unknown message type.</summary>
		Unknown = -1,

		/// <summary>We don't know who did it, but topic was set. Parameter 1: new topic.</summary>
		SetTopic = 0,

		/// <summary>Ordinary chat message from a user.</summary>
		Said = 1,

		/// <summary>User(s) added to chat. Parameter 1: users added, space separated. Parameter 2: initially contacted user when creating new chat.</summary>
		AddedMembers = 2,

		/// <summary>This message means that certain users have been added and already have been notified about this. In addition we will send AddMembers notifications for them.</summary>
		SawMembers = 3,

		/// <summary>This message appears at the begining of a chat, saying who's chat it is.</summary>
		CreatedChatWith = 4,

		/// <summary>Parameter 1: Another user left the chat on their own free will.</summary>
		Left = 5,

		/// <summary>Contacts sent. Parameter 1: contacts, both full name and skypename, separated by a comma.</summary>
		PostedContacts = 6,

		/// <summary>Gap in chat. Shows where some messages are not displayed.</summary>
		GapInChat = 7,

		/// <summary>Parameter 1: user names. Parameter 4: user role ('user', 'helper', 'listener', etc).</summary>
		SetRole = 8,

		/// <summary>Parameter 1: user names.</summary>
		Kicked = 9,

		/// <summary>Parameter 1: user names.</summary>
		KickBanned = 10,

		/// <summary>Chat options were changed. Parameter 3: options parameter (ie ADD_OPTION bumpBehavior 1).</summary>
		SetOptions = 11,

		/// <summary>Chat picture was set or changed.</summary>
		SetPicture = 12,

		/// <summary>Chat guidelines were set or changed.</summary>
		SetGuidelines = 13,

		/// <summary>Own applications to join the chat that were accepted.</summary>
		JoinedAsApplicant = 14,

		/// <summary>Message sent with join/emote or /me commands. Parameter 1: message.</summary>
		Emoted = 15,
	}
}
