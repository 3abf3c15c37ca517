namespace NSkype
{
	/// <summary>
	/// Defines the roles of a chat member. Unknown is -1, and the known roles run from 0 to 5.
	/// </summary>
	public enum ChatMemberRole
	{
		/// <summary>Unknown role status.</summary>
		Unknown = -1,

		/// <summary>Chat creator.</summary>
		Creator = 0,

		/// <summary>Master.</summary>
		Master = 1,

		/// <summary>Helper.</summary>
		Helper = 2,

		/// <summary>User.</summary>
		User = 3,

		/// <summary>Listener.</summary>
		Listener = 4,

		/// <summary>The role of applicant is assigned to chat members that applied to enter the chat and are waiting for Creator/Masters/Helpers to accept them.</summary>
		Applicant = 5,
	}
}
