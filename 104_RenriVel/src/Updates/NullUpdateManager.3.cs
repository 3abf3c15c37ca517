/*
 * Stands in for IUpdateManager where every member does nothing. Event subscriptions are discarded,
 * check, setup and cleanup calls return at once, the status flags report no pending check and a
 * reached server, and most string queries return empty.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Updates;

/// <summary>
/// UpdateManager used when the software wasn't compiled with
/// SoftwareUpdates feature.
/// </summary>
public class NullUpdateManager : IUpdateManager
{
	/// <summary>
	/// The empty accessors drop each handler, so subscribers are never called.
	/// </summary>
	public event Action RemoteSettingsUpdated
	{
		add { }
		remove { }
	}

	public event EventHandler<UpdateCheckFinishedEventArgs>? UpdateCheckFinished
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
	/// Returns without checking, so UpdateCheckFinished never fires.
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

	/// <summary>
	/// The exit argument is ignored too, so nothing runs and the process keeps going.
	/// </summary>
	public void RunSetup(IEnumerable<UpdateFileItem> files, bool fullUI, bool exit = true)
	{
	}

	public string Dummy()
	{
		return UpdateFinishedEvent.ToString() ?? string.Empty;
	}

	public string GetBasicUpdateRequestParams(bool skipFieldsFromDb = false) => string.Empty;
}
