/*
 * An IUpdateManager that never updates anything: checks, setup runs and file cleanup do nothing,
 * and its events never fire. Status always reports a reachable server with no pending check, no
 * error and empty licensing data and URL.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Updates;

public partial class NullUpdateManager : IUpdateManager
{
    public event Action RemoteSettingsUpdated
    {
        add { }
        remove { }
    }

    public event EventHandler<UpdateCheckFinishedEventArgs> UpdateCheckFinished
    {
        add { }
        remove { }
    }

    public bool UpdateCheckPending => false;
    /// <summary>
    /// True, so callers never see an unreachable update server.
    /// </summary>
    public bool UpdateServerReached => true;
    public string UpdateServerError => string.Empty;
    public string LicensingData => string.Empty;
    public string ClientTag => string.Empty;

    /// <summary>
    /// All arguments are ignored, and UpdateCheckFinished is never raised afterwards.
    /// </summary>
    public void CheckAsync(bool userInvoked, bool silent, UpdateReason reason)
    {
    }

    public void UpdateByService()
    {
    }

    public string GetUpdateURL()
    {
        return string.Empty;
    }

    public void CleanupUpdateFiles(IEnumerable<UpdateFileItem> files)
    {
    }

    /// <summary>
    /// Nothing is installed and the process keeps running, even when exit is true.
    /// </summary>
    public void RunSetup(IEnumerable<UpdateFileItem> files, bool fullUI, bool exit = true)
    {
    }

    public string Dummy()
    {
        // Returns the text of UpdateFinishedEvent, or an empty string when ToString gives null.
        return UpdateFinishedEvent.ToString() ?? string.Empty;
    }

    public string GetBasicUpdateRequestParams(bool skipFieldsFromDb = false)
    {
        return string.Empty;
    }
}
