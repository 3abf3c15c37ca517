// Models of the sync service's client (RenriVel.Sync.Client.Generated), whose generated code is not in the
// first commit: the kinds of synchronized entities and operations, with their wire names, as the sync code uses them.
using System.Runtime.Serialization;

namespace RenriVel.Sync.Client.Generated.Models
{
	/// <summary>The kind of a synchronized entity.</summary>
	public enum EntityType
	{
		[EnumMember(Value = "applicationSettings")]
		ApplicationSettings,
		[EnumMember(Value = "account")]
		Account,
		[EnumMember(Value = "emailAccount")]
		EmailAccount,
		[EnumMember(Value = "mailAccount")]
		MailAccount,
		[EnumMember(Value = "signature")]
		Signature,
		[EnumMember(Value = "template")]
		Template,
		[EnumMember(Value = "quickText")]
		QuickText,
		// The payload format policy counts on the entities below Settings being the standalone ones.
		[EnumMember(Value = "settings")]
		Settings,
		[EnumMember(Value = "snippet")]
		Snippet,
	}

	/// <summary>The change an operation makes to an entity.</summary>
	public enum Operation
	{
		[EnumMember(Value = "create")]
		Create,
		[EnumMember(Value = "update")]
		Update,
		[EnumMember(Value = "delete")]
		Delete,
		[EnumMember(Value = "restore")]
		Restore,
		// A pending entry the server has confirmed (EmSyncPendingOperationPolicy).
		[EnumMember(Value = "synced")]
		Synced,
	}
}
