/*
 * Stands in for the update manager when updates are disabled, and no member does any work. No
 * check is ever pending. The server counts as reached with no error, and the string members return
 * empty strings. The event accessors drop every handler, so neither event ever fires.
 */
namespace RenriVel.Updates;

using System;
using System.Collections.Generic;

/// <summary>
/// Used when updates are disabled.
/// </summary>
/// <seealso cref="IUpdateManager" />
public class NullUpdateManager : IUpdateManager
{
    /// <inheritdoc />
    public event Action RemoteSettingsUpdated
    {
        // Subscribing stores nothing, so a handler is never kept alive or called.
        add { } 
        remove { } 
    }
    
    /// <inheritdoc />
    public event EventHandler<UpdateCheckFinishedEventArgs> UpdateCheckFinished
    {
        add { }
        remove { }
    }

    /// <inheritdoc />
    public bool UpdateCheckPending => false;

    /// <summary>
    /// Created already signaled, so a wait for an update to finish returns at once instead of
    /// blocking.
    /// </summary>
    public System.Threading.ManualResetEvent UpdateFinishedEvent { get; } = new(true);
    
    /// <inheritdoc />
    public bool UpdateServerReached => true;
    
    /// <inheritdoc />
    public string UpdateServerError => string.Empty;
    
    /// <inheritdoc />
    public string LicensingData => string.Empty;
    
    /// <inheritdoc />
    public string ClientTag => string.Empty;
    
    /// <inheritdoc />
    public void CheckAsync(bool userInvoked, bool silent, UpdateReason reason)
    {
    }

    /// <inheritdoc />
    public void UpdateByService()
    {
    }

    /// <inheritdoc />
    public string GetUpdateURL()
    {
        return string.Empty;
    }

    /// <inheritdoc />
    public void CleanupUpdateFiles(IEnumerable<UpdateFileItem> files)
    {
    }

    /// <inheritdoc />
    public void RunSetup(IEnumerable<UpdateFileItem> files, bool fullUI, bool exit = true)
    {
    }
    
    /// <inheritdoc />
    public string Dummy()
    {
        return UpdateFinishedEvent.ToString() ?? "";
    }

    /// <inheritdoc />
    public string GetBasicUpdateRequestParams(bool skipFieldsFromDb = false)
    {
        return string.Empty;
    }
}
