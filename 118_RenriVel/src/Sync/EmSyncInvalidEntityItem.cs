using System;

namespace RenriVel.Sync;

/// <summary>
/// Represents an item that was invalid in the server response.
/// </summary>
/// <param name="EntityId">
/// The unique identifier of the entity the change pertains to, if applicable.
/// </param>
/// <param name="ServerVersion">
/// The version of the entity that was available on the server, if applicable.
/// </param>
/// <param name="Reason">
/// The reason the entity item was invalid.
/// </param>
public sealed record EmSyncInvalidEntityItem(
	Guid? EntityId,
	long? ServerVersion,
	EmSyncInvalidEntityReason Reason);
