/*
 * Runs the shared backup program's entry point with visual styles on, then stores the process id,
 * exit code and arguments in the user defaults and terminates the application.
 */
using System.Windows.Forms;

namespace DbBackup.Mac {
	public class Program {
		public static int Main (string[] args)
		{
			// Visual styles must be enabled before the shared Main creates any forms or controls.
			Application.EnableVisualStyles ();
			int r = DbBackup.Program.Main (args);

			Foundation.NSUserDefaults ud = Foundation.NSUserDefaults.StandardUserDefaults;
			int pid = Foundation.NSProcessInfo.ProcessInfo.ProcessIdentifier;
			ud.SetValueForKey (Foundation.NSNumber.FromInt32 (pid), new Foundation.NSString ("PID"));
			ud.SetValueForKey (Foundation.NSNumber.FromInt32 (r), new Foundation.NSString ("ExitCode"));
			ud.SetValueForKey (Foundation.NSArray.FromStrings (args), new Foundation.NSString ("Arguments"));
			AppKit.NSApplication.SharedApplication.Terminate (AppKit.NSApplication.SharedApplication);
			return r;
		}
	}
}
