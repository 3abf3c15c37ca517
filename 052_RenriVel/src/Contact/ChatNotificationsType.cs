namespace RenriVel.Contact
{
	/// <summary>
	/// Values may be stored; append new members rather than renumber.
	/// </summary>
	public enum ChatNotificationsType
	{
		None = 0,
		Mentions = 1,
		All = 2,

		/// <summary>
		/// Follows the account's default.
		/// </summary>
		Default = 3,

		/// <summary>
		/// A new message opens a chat window.
		/// </summary>
		ShowNewChatWindows = 4,

	}
}
