/*
 * Numeric status codes for folder sync results; the values 4, 7 and 8 have no name.
 */
namespace RenriVel.Protocols.AirSync.Protocol
{
    enum FolderSyncStatus
    {
		Success = 1,
		AlreadyExists = 2,
		ParentIsSpecial = 3,
		ParentNotFound = 5,
		ServerError = 6,
		InvalidSynchronizationKey = 9,
		IncorrectlyFormattedRequest = 10,
		UnknownError = 11,
		CodeUnknown = 12
	}
}
