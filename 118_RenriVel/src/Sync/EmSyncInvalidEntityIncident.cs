using RenriVel.Sync.Client.Generated.Models;
using System.Collections.Generic;

namespace RenriVel.Sync;

/// <summary>
/// Represents an invalid entity incident contained in a changes response.
/// </summary>
/// <param name="EntityType">
/// The type of entity the invalid entity incident pertains to.
/// </param>
/// <param name="RetryVersion">
/// The new version of entities of the given type the client should use 
/// when attempting to retry the previously rejected change request.
/// </param>
/// <param name="Items">
/// The invalid entity items contained in the incident.
/// </param>
public sealed record EmSyncInvalidEntityIncident(
	EntityType EntityType,
	long RetryVersion,
	IReadOnlyList<EmSyncInvalidEntityItem> Items);
