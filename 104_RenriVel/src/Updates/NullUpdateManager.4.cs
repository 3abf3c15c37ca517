/*
 * Implements the update manager interface with members that do nothing. Events drop subscribers,
 * checks and setup runs return at once, and string queries yield empty strings.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Updates;

/// <summary>
/// No-op implementation of <see cref="IUpdateManager"/>.
/// </summary>
public partial class NullUpdateManager : IUpdateManager
{
    /// <summary>
    /// Empty add and remove accessors discard handlers, so these events can never fire.
    /// </summary>
    public event Action? RemoteSettingsUpdated { add { } remove { } }
    public event EventHandler<UpdateCheckFinishedEventArgs>? UpdateCheckFinished { add { } remove { } }

    /// <summary>
    /// Reports no pending check and a reached server with no error, so callers see a quiet success
    /// state.
    /// </summary>
    public bool UpdateCheckPending => false;
    public bool UpdateServerReached => true;
    public string UpdateServerError => string.Empty;
    public string LicensingData => string.Empty;
    public string ClientTag => string.Empty;

    public void CheckAsync(bool userInvoked, bool silent, UpdateReason reason) { }
    public void UpdateByService() { }
    public string GetUpdateURL() { return string.Empty; }
    public void CleanupUpdateFiles(IEnumerable<UpdateFileItem> files) { }
    public void RunSetup(IEnumerable<UpdateFileItem> files, bool fullUI, bool exit = true) { }
    public string Dummy() { return UpdateFinishedEvent.ToString() ?? string.Empty; }
    public string GetBasicUpdateRequestParams(bool skipFieldsFromDb = false) { return string.Empty; }
}
