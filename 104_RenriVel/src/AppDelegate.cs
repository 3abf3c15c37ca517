/*
 * Lets AppleScript-style commands sent to this app be forwarded to an already running instance. A
 * category adds exported selectors to NSApplication, and each handler passes its command to a
 * connection made on first use. CommandExtensions reads a command's evaluated arguments by sending
 * the Objective-C message directly, and GetDirectArgument builds on that.
 */
using System;
using System.Runtime.InteropServices;
using AppKit;
using CoreGraphics;
using Foundation;
using RenriVel.Common;
using RenriVel.UI;
using RenriVel.UI.Forms;
using Newtonsoft.Json;
using ObjCRuntime;
using Application = AppKit.NSApplication;
using Path = System.IO.Path;

namespace RenriVel
{
	/// <summary>
	/// Forwards script commands sent to the application to the running instance.
	/// </summary>
	[Category(typeof(Application))]
	static class AppExtension
	{
		/// <summary>
		/// The connection is cached after the first non-null result; a null result is retried on
		/// the next command.
		/// </summary>
		static Interop.IRenriVelApplication Renrilio => renrilio ?? (renrilio = Program.ConnectToPreviousInstance());
		static Interop.IRenriVelApplication renrilio;

		[Export("handleStartBackupScriptCommand:")]
		static void HandleStartBackup(this Application app, NSScriptCommand command)
		{
			// Any failure, including no reachable instance, is swallowed, so the script command
			// still returns normally.
			try
			{
				Renrilio.StartBackup();
			}
			catch
			{
			}
		}

		[Export("handleActivateScriptCommand:")]
		static void HandleActivate(this Application app, NSScriptCommand command)
		{
			try
			{
				Renrilio.Activate();
			}
			catch
			{
			}
		}

		[Export("handleSubscribeScriptCommand:")]
		static void HandleSubscribe(this Application app, NSScriptCommand command)
		{
			try
			{
				// A direct argument that is not an NSString is passed as null.
				Renrilio.Subscribe((command.GetDirectArgument() as NSString)?.ToString());
			}
			catch
			{
			}
		}

		[Export("handleMailToCommand:")]
		static void HandleMailTo(this Application app, NSScriptCommand command)
		{
			try
			{
				Renrilio.NewMessage((command.GetDirectArgument() as NSString)?.ToString());
			}
			catch
			{
			}
		}
	}

	static class CommandExtensions
	{
		const string libobjc = "/usr/lib/libobjc.dylib";
		const string objc_msgSend = "objc_msgSend";
		const string objc_msgSendSuper = "objc_msgSendSuper";
		const string selEvaluatedArguments = "evaluatedArguments";

		[DllImport(libobjc, EntryPoint = objc_msgSend)]
		public static extern IntPtr IntPtr_objc_msgSend(IntPtr receiver, IntPtr selector);

		public static NSDictionary GetEvaluatedArguments(this NSScriptCommand self)
		{
			var sel = new Selector(selEvaluatedArguments);
			// Sends the selector straight through objc_msgSend and wraps the returned handle; a
			// result that is not an NSDictionary becomes null.
			return Runtime.GetNSObject(IntPtr_objc_msgSend(self.Handle, sel.Handle)) as NSDictionary;
		}

		public static NSObject GetDirectArgument(this NSScriptCommand self)
		{
			var eargs = self.GetEvaluatedArguments();
			if (eargs == null)
				return null;
			return eargs[string.Empty];
		}
	}
}
