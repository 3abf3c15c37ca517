// Model of the sync service's client (RenriVel.Sync.Client.Generated), whose generated code is not in the
// first commit: why the server refused a sent change, with the wire names, as the sync code uses them.
using System.Runtime.Serialization;

namespace RenriVel.Sync.Client.Generated.Models
{
	/// <summary>Why the server refused a sent change.</summary>
	public enum ConflictReason
	{
		[EnumMember(Value = "versionMismatch")]
		VersionMismatch,
		[EnumMember(Value = "baseVersionMismatch")]
		BaseVersionMismatch,
		[EnumMember(Value = "alreadyExists")]
		AlreadyExists,
		[EnumMember(Value = "alreadyActive")]
		AlreadyActive,
		[EnumMember(Value = "alreadyDeleted")]
		AlreadyDeleted,
		[EnumMember(Value = "notFound")]
		NotFound,
		[EnumMember(Value = "missingOnServer")]
		MissingOnServer,
		[EnumMember(Value = "serverDeleted")]
		ServerDeleted,
		[EnumMember(Value = "deletedOnServer")]
		DeletedOnServer,
		[EnumMember(Value = "modifiedOnServer")]
		ModifiedOnServer,
		[EnumMember(Value = "retryExhausted")]
		RetryExhausted,
	}
}
