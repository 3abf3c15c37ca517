/*
 * Implements IUpdateManager with members that do nothing, so update checks and setup runs never
 * happen. Its two events drop every subscription, so handlers are never called. Queries return
 * fixed values: no check is pending, the server counts as reached, and every string is empty.
 */
using System;
using System.Collections.Generic;
using RenriVel.Protocols.Licensing;

namespace RenriVel.Updates;

public class NullUpdateManager : IUpdateManager
{
    public event Action? RemoteSettingsUpdated
    {
        // Empty accessors discard handlers, so nothing is stored and no handler is ever invoked.
        add { }
        remove { }
    }

    public event EventHandler<UpdateCheckFinishedEventArgs>? UpdateCheckFinished
    {
        add { }
        remove { }
    }

    public bool UpdateCheckPending => false;

    /// <summary>
    /// Reports true with an empty error, so callers never take a server-unreachable path.
    /// </summary>
    public bool UpdateServerReached => true;

    public string UpdateServerError => string.Empty;

    public string LicensingData => string.Empty;

    public string ClientTag => string.Empty;

    public void CheckAsync(bool userInvoked, bool silent, UpdateReason reason) { }

    public void UpdateByService() { }

    public string GetUpdateURL() => string.Empty;

    public void CleanupUpdateFiles(IEnumerable<UpdateFileItem>? files) { }

    public void RunSetup(IEnumerable<UpdateFileItem> files, bool fullUI, bool exit = true) { }

    public string Dummy() => UpdateFinishedEvent.ToString() ?? string.Empty;

	public string GetBasicUpdateRequestParams(bool skipFieldsFromDb = false) => string.Empty;
}
