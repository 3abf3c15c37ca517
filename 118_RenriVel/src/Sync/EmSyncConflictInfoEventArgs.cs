using System;

namespace RenriVel.Sync;

/// <summary>
/// Provides information about an incoming change conflict.
/// </summary>
/// <param name="conflict">Conflict information.</param>
public sealed class EmSyncConflictInfoEventArgs(EmSyncConflictInfo conflict) 
	: EventArgs
{
	/// <summary>
	/// Conflict information.
	/// </summary>
	public EmSyncConflictInfo Conflict { get; } = conflict;
}
