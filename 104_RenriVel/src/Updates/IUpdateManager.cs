namespace RenriVel.Updates;

using System;
using System.Collections.Generic;

/// <summary>
/// Checks the update server for a newer version and installs it; the check also brings the
/// licensing data and the client tag that the licence sources verify.
/// </summary>
public interface IUpdateManager
{
    /// <summary>
    /// Raised when the remote settings of the update answer were applied.
    /// </summary>
    event Action RemoteSettingsUpdated;

    /// <summary>
    /// Raised when an update check has finished.
    /// </summary>
    event EventHandler<UpdateCheckFinishedEventArgs> UpdateCheckFinished;

    /// <summary>
    /// True while an update check runs.
    /// </summary>
    bool UpdateCheckPending { get; }

    /// <summary>
    /// Whether the last check reached the update server.
    /// </summary>
    bool UpdateServerReached { get; }

    /// <summary>
    /// Why the last check failed to reach the update server.
    /// </summary>
    string UpdateServerError { get; }

    /// <summary>
    /// The signed licensing data of the last update answer.
    /// </summary>
    string LicensingData { get; }

    /// <summary>
    /// The tag the licensing data must carry to belong to this client.
    /// </summary>
    string ClientTag { get; }

    void CheckAsync(bool userInvoked, bool silent, UpdateReason reason);

    void UpdateByService();

    string GetUpdateURL();

    void CleanupUpdateFiles(IEnumerable<UpdateFileItem> files);

    void RunSetup(IEnumerable<UpdateFileItem> files, bool fullUI, bool exit = true);

    string Dummy();

    string GetBasicUpdateRequestParams(bool skipFieldsFromDb = false);
}
