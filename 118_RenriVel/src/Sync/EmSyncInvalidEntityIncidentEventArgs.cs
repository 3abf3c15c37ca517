/*
 * Event argument that carries one invalid-entity incident to its event handlers.
 */
namespace RenriVel.Sync;

public sealed class EmSyncInvalidEntityIncidentEventArgs : EventArgs {
    public EmSyncInvalidEntityIncidentEventArgs(EmSyncInvalidEntityIncident incident) {
        Incident = incident;
    }

    /// <summary>
    /// Stored as given in the constructor and read-only afterwards.
    /// </summary>
    public EmSyncInvalidEntityIncident Incident { get; }
}
