namespace RenriVel.Protocols.AirSync.Protocol
{
	/// <summary>
	/// See https://msdn.microsoft.com/en-us/library/ee157978.aspx
	/// </summary>
	internal enum FolderSyncStatus
	{
		/// <summary>
		/// Values are protocol status codes; gaps such as 7 and 8 are not defined here, so
		/// parsed codes may fall outside the named members.
		/// </summary>
		Success = 1,
		AlreadyExists = 2,
		ParentIsSpecial = 3,
		/// <summary>FolderDelete, FolderUpdate: the folder does not exist.</summary>
		FolderNotFound = 4,
		ParentNotFound = 5,
		ServerError = 6,
		InvalidSynchronizationKey = 9,
		IncorrectlyFormattedRequest = 10,
		UnknownError = 11,
		CodeUnknown = 12,
	}
}
