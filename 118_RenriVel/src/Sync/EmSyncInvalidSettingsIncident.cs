using System;

namespace RenriVel.Sync;

/// <summary>
/// Represents an incident where an incoming change for the '.settings' 
/// file was invalid.
/// </summary>
/// <param name="EntityId">
/// The unique identifier of the entity the change pertains to.
/// </param>
/// <param name="ServerVersion">
/// The version of the entity that was available on the server.
/// </param>
public sealed record EmSyncInvalidSettingsIncident(
	Guid EntityId,
	long ServerVersion);
