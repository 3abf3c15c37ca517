/*
 * Update manager that does nothing. Subscribers are never stored or called, every method returns
 * at once, and the properties report no pending check, a reachable server and empty strings.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Updates;

public partial class NullUpdateManager : IUpdateManager
{
	// Events
	public event Action? RemoteSettingsUpdated
	{
		// Both accessors discard the handler.
		add { }
		remove { }
	}

	public event EventHandler<UpdateCheckFinishedEventArgs>? UpdateCheckFinished
	{
		add { }
		remove { }
	}

	// Properties
	public bool UpdateCheckPending => false;

	/// <summary>
	/// Reports the server as reached, consistent with the empty UpdateServerError below.
	/// </summary>
	public bool UpdateServerReached => true;

	public string UpdateServerError => string.Empty;

	public string LicensingData => string.Empty;

	public string ClientTag => string.Empty;

	// Methods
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

	/// <summary>
	/// Falls back to an empty string if ToString returns null.
	/// </summary>
	public string Dummy() => UpdateFinishedEvent.ToString() ?? string.Empty;

	public string GetBasicUpdateRequestParams(bool skipFieldsFromDb = false) => string.Empty;
}
