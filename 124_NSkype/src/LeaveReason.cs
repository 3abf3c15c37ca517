namespace NSkype
{
	/// <summary>Defines the chat leave reasons.</summary>
	public enum LeaveReason
	{
		/// <summary>Unknown leave reason.</summary>
		Unknown = -1,

		/// <summary>Add: We AdderMustBeFriend, but adder isn't a friend.</summary>
		UserNotFound = 0,

		/// <summary>Add: We have to accept contact adding (AddedMustBeAuthorized).</summary>
		UserIncapable = 1,

		/// <summary>Add: Only those in our contact list (AdderMustBeFriend).</summary>
		AdderMustBeFriend = 2,

		/// <summary>Add: Friends with option AddedMustBeAuthorized on.</summary>
		AddedMustBeAuthorized = 3,

		/// <summary>Remove (by self or others).</summary>
		Unsubscribe = 4,
	}
}
