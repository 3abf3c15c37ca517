namespace NSkype
{
	/// <summary>Defines the status of a chat message.</summary>
	public enum ChatMessageStatus
	{
		/// <summary>Unknown message status.</summary>
		Unknown = -1,

		/// <summary>Sending.</summary>
		Sending = 0,

		/// <summary>Sent.</summary>
		Sent = 1,

		/// <summary>Received.</summary>
		Received = 2,

		/// <summary>On of members have read this message.</summary>
		Read = 3,
	}
}
