/*
 * Numeric sync status codes; casting an undefined number such as 2 or 10 still yields an enum
 * value, only without a name.
 */
namespace RenriVel.Protocols.AirSync.Protocol
{
    enum SyncStatus
    {
		Success = 1,
		InvalidSynchronizationKey = 3,
		ProtocolError = 4,
		ServerError = 5,
		ErrorInClientServerConversation = 6,
		Conflict = 7,
		ObjectNotFound = 8,
		OutOfDiskSpace = 9,
		FolderHierarchyChanged = 12,
		IncompleteRequest = 13,
		InvalidWaitOrHeartbeat = 14,
		TooManyCollections = 15,
		Retry = 16,
		SyncStateNotFound = 132
	}
}
