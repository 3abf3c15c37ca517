using RenriVel.Sync.Client.Generated.Models;
using System;

namespace RenriVel.Sync;

/// <summary>
/// Represents an item that was rejected because its payload declared a 
/// format version the client does not support.
/// </summary>
/// <param name="EntityType">The type of entity.</param>
/// <param name="EntityId">
/// The unique identifier of the entity the change pertains to.
/// </param>
/// <param name="ServerVersion">
/// The version of the entity that was available on the server.
/// </param>
/// <param name="DeclaredPayloadFormatVersion">
/// The payload format version declared by the rejected change.
/// </param>
/// <param name="RetryVersion">
/// The new version of entities of the given type the client should use 
/// when attempting to retry the previously rejected change request.
/// </param>
public sealed record EmSyncUnsupportedEntityItem(
	EntityType EntityType,
	Guid EntityId,
	long ServerVersion,
	int DeclaredPayloadFormatVersion,
	long RetryVersion);
