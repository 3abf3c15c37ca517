/*
 * Update manager that does nothing: each operation returns at once, each string is empty, and it
 * reports no pending check and a reached server with no error.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Updates;

public partial class NullUpdateManager : IUpdateManager
{
    public event System.Action RemoteSettingsUpdated
    {
        // Handlers passed to add are dropped, so subscribers to either event are never called.
        add {}
        remove {}
    }

    public event EventHandler<UpdateCheckFinishedEventArgs> UpdateCheckFinished
    {
        add { }
        remove { }
    }

    public bool UpdateCheckPending => false;
    public bool UpdateServerReached => true;
    public string UpdateServerError => string.Empty;
    public string LicensingData => string.Empty;
    public string ClientTag => string.Empty;

    /// <summary>
    /// Returns without checking, and because handlers are discarded, UpdateCheckFinished never
    /// reports a result.
    /// </summary>
    public void CheckAsync(bool userInvoked, bool silent, UpdateReason reason)
    {
    }

    public void UpdateByService()
    {
    }

    public string GetUpdateURL() => string.Empty;

    public void CleanupUpdateFiles(IEnumerable<UpdateFileItem> files)
    {
    }

    public void RunSetup(IEnumerable<UpdateFileItem> files, bool fullUI, bool exit = true)
    {
    }

    public string Dummy() => UpdateFinishedEvent.ToString() ?? string.Empty;
    public string GetBasicUpdateRequestParams(bool skipFieldsFromDb = false) => string.Empty;
}
