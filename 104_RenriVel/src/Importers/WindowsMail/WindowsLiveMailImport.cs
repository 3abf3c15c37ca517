/*
 * Windows Live Mail variant of WindowsMailImport: it sets its own registry path and display name,
 * and adds a check for whether the program's key exists under the current user.
 */
using Microsoft.Win32;
using static RenriVel.Utils.Tracing;
using System;
using System.Diagnostics;

namespace RenriVel.Importers.WindowsMail
{
	class WindowsLiveMailImport : WindowsMailImport
	{
		/// <summary>
		/// Returns true only when the key opens; the key is disposed before returning. Any
		/// exception is traced and treated as not installed.
		/// </summary>
		public static bool IsWindowsLiveMailInstalled()
		{
			try
			{
				Trace.WriteLineIf(ImportTrace.TraceVerbose, "Before checking for installed WLM", "WINDOWSMAIL");
				RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows Live Mail");
				if (key != null)
				{
					Trace.WriteLineIf(ImportTrace.TraceVerbose, "After checking for installed WM", "WINDOWSMAIL");
					using (key)
					{
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(ImportTrace.TraceVerbose, ex.ToString(),"WINDOWSMAIL");
			}
			return false;
		}

		public WindowsLiveMailImport()
		{
			this.registryPath = "Software\\Microsoft\\Windows Live Mail";
		}

		public string Name
		{
			get { return Resources.Importers.WindowsMail.WindowsLiveMailImport; }
		}
	}
}
