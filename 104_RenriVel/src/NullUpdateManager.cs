/*
 * Acts as an IUpdateManager that does no update work: checking, service updates, cleanup and setup
 * all return at once. It reports no pending check and a reachable server with no error, and its
 * string results are empty.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Updates;

namespace RenriVel
{
	public class NullUpdateManager : IUpdateManager
	{
		public event MethodInvoker RemoteSettingsUpdated;

		public event EventHandler<UpdateCheckFinishedEventArgs> UpdateCheckFinished;

		public bool UpdateCheckPending => false;

		/// <summary>
		/// Starts unsignaled, and nothing in this class sets it or raises either event.
		/// </summary>
		public ManualResetEvent UpdateFinishedEvent { get; } = new ManualResetEvent(false);

		public bool UpdateServerReached => true;

		public string UpdateServerError => string.Empty;

		public string LicensingData => string.Empty;

		public string ClientTag => string.Empty;

		public string UpdateUrl { get; set; }

		public void CheckAsync(bool userInvoked, bool silent, UpdateManager.UpdateReason reason)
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

		public void RunSetup(IEnumerable<UpdateFileItem> files, bool fullUI, bool exit = true)
		{
		}
	}
}
