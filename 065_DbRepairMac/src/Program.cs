/*
 * Runs the shared DbRepair entry point with visual styles enabled, then stores its exit code,
 * process id and arguments in the standard user defaults and terminates the Cocoa app.
 */
using Foundation;
using AppKit;
using System.Windows.Forms;

namespace DbRepair.Mac
{
	public class Program
	{
		public static int Main (string[] args)
		{
			Application.EnableVisualStyles();
			// This call must finish first, so the defaults below hold the final exit code.
			int exitCode = DbRepair.Program.Main(args);
			NSUserDefaults defaults = NSUserDefaults.StandardUserDefaults;
			int PID = NSProcessInfo.ProcessInfo.ProcessIdentifier;
			defaults.SetValueForKey(NSNumber.FromInt32(PID), (NSString)"PID");
			defaults.SetValueForKey(NSNumber.FromInt32(exitCode), (NSString)"ExitCode");
			defaults.SetValueForKey(NSArray.FromStrings(args), (NSString)"Arguments");
			NSApplication.SharedApplication.Terminate (NSApplication.SharedApplication);
			return exitCode;
		}
	}
}
