/*
 * Numeric status codes of a sync response; values are explicit and gapped (2, 10 and 11 are
 * absent), so casting an unlisted code yields an unnamed enum value.
 */
namespace RenriVel.Protocols.AirSync.Protocol
{
	using System.Linq;

	/// <summary>
	/// See: https://msdn.microsoft.com/en-us/library/gg663446(v=exchg.80).aspx
	/// </summary>
	internal enum SyncStatus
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

		DeltaSyncInvalidSynchronizationKey = 4104,
		DeltaSyncWtf5102 = 5102,  // Means "Start sync again from initial request"
	}
}
