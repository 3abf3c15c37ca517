using RenriVel.Sync.Client.Generated.Models;
using System;

namespace RenriVel.Sync;

/// <summary>
/// Represents conflict information as passed in an incoming change response.
/// </summary>
public sealed record EmSyncConflictInfo
{
	/// <summary>
	/// The unique identifier of the conflict.
	/// </summary>
	public required Guid RequestId { get; init; }

	/// <summary>
	/// The type of entity the change pertains to.
	/// </summary>
	public required EntityType EntityType { get; init; }

	/// <summary>
	/// The unique identifier of the entity the change pertains to.
	/// </summary>
	public required Guid EntityId { get; init; }

	/// <summary>
	/// The operation to perform on the entity.
	/// </summary>
	public required Operation Operation { get; init; }

	/// <summary>
	/// The reason the change has been recognized as a conflict.
	/// </summary>
	public required ConflictReason Reason { get; init; }

	/// <summary>
	/// The entity version the conflicted verision is based upon.
	/// </summary>
	public required long ServerVersion { get; init; }

	/// <summary>
	/// The date and time the version the conflicted solution is 
	/// based upon was modified, in UTC.
	/// </summary>
	public DateTime? ServerModifiedAtUtc { get; init; }

	/// <summary>
	/// The display name of the last version of the entity.
	/// </summary>
	public string? DisplayName { get; init; }

	/// <summary>
	/// The client information of the client that modified the last 
	/// version of the entity.
	/// </summary>
	public ClientInformation? ModifiedBy { get; init; }
}
