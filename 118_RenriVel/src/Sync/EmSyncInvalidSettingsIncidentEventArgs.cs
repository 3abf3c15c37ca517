/*
 * Event argument that carries one invalid-settings incident to its event handlers.
 */
namespace RenriVel.Sync;

public sealed class EmSyncInvalidSettingsIncidentEventArgs : EventArgs {
    public EmSyncInvalidSettingsIncidentEventArgs(EmSyncInvalidSettingsIncident incident) {
        Incident = incident;
    }

    /// <summary>
    /// Stored as given in the constructor and read-only afterwards.
    /// </summary>
    public EmSyncInvalidSettingsIncident Incident { get; }
}
