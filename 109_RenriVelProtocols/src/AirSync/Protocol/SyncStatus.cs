/*
 * Status codes for Sync results; numbers such as 2, 10 and 11 have no member, so casting them
 * gives an unnamed value.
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
		Retry = 16
	}
}
