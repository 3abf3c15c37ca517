/*
 * Implements the same application interface by running AppleScript commands against the running
 * app with this bundle's identifier. Only StartBackup, OpenCustomUrl and Subscribe do real work.
 * Ping answers "pong" locally, ProcessId returns 0, and the remaining members call an empty
 * NotImplemented and return defaults. Script errors and exceptions are discarded, so callers get
 * no failure signal.
 */
using System;
using System.Threading.Tasks;
using System.Reflection;
using AppKit;
using Foundation;

namespace RenriVel.Interop
{
    public class AppleEventClient : IRenriVelApplication
    {
        /// <summary>
        /// Application name used when no running instance is found.
        /// </summary>
        const string defaultRenrilioBundleName = "zaltaVik";
        string? renrilioAppName;
        /// <summary>
        /// Static and compiled at most once, so the app name is fixed by the first StartBackup call
        /// in the process.
        /// </summary>
        static NSAppleScript? startBackupScript;
        /// <summary>
        /// Rebuilt on every OpenCustomUrl or Subscribe call, because the URL is part of the script
        /// text.
        /// </summary>
        static NSAppleScript? subscribeScript;

        protected string RenrilioBundleIdentifier => NSBundle.MainBundle.BundleIdentifier!;

        /// <summary>
        /// Resolved on the first read and then cached. It takes the localized name of the first
        /// running match, or the default, and a later launch does not change it.
        /// </summary>
        protected string RenrilioAppName => renrilioAppName ??= NSRunningApplication.GetRunningApplications(RenrilioBundleIdentifier) is var n && n.Length > 0 ? n[0].LocalizedName : defaultRenrilioBundleName;

        public void Activate()
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
        }

        public void MapiSendMail(string filename)
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
        }

        public string GetInstanceHash()
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
            return string.Empty;
        }

        public int ProcessId()
        {
            // Returns 0 without calling NotImplemented.
            return 0;
        }

        public void NewContact()
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
        }

        public void NewEvent()
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
        }

        public void NewMessage(string mailto)
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
        }

        public void NewTask()
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
        }

        public void NewNote()
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
        }

        public void NewFormMain(UIElement uiElement)
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
        }

        public void OpenFile(string filename)
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
        }

        public void OpenFiles(string[] filenames)
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
        }

        public void OpenMessage(string filename)
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
        }

        public void OpenUrl(string url)
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
        }

        public void StartBackup()
        {
            try
            {
                startBackupScript ??= new NSAppleScript($"tell application \"{RenrilioAppName}\" to start backup");
                startBackupScript.ExecuteAndReturnError(out var _);
            }
            catch
            {
            }
        }

        public void OpenCustomUrl(string url)
        {
            try
            {
                // The URL is escaped so that quotes or backslashes in it cannot end the
                // AppleScript string literal early.
                subscribeScript = new NSAppleScript($"tell application \"{RenrilioAppName}\" to open custom url \"{EscapeAppleScriptString(url)}\"");
                subscribeScript.ExecuteAndReturnError(out var _);
            }
            catch
            {
            }
        }

        public void Subscribe(string url)
        {
            try
            {
                subscribeScript = new NSAppleScript($"tell application \"{RenrilioAppName}\" to subscribe \"{EscapeAppleScriptString(url)}\"");
                subscribeScript.ExecuteAndReturnError(out var _);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Backslashes are doubled first, so the backslashes added for quotes are not doubled
        /// again. For example, a"b becomes a\"b. Null stays null, which interpolates as empty text.
        /// </summary>
        private static string? EscapeAppleScriptString(string? value)
        {
            return value?.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        public void ProcessToastNotification(string args)
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
        }

        private static void NotImplemented(string name)
        {
        }

        public string Ping()
        {
            // Answers locally without contacting the other application.
            return "pong";
        }

        public void ApplyTheme(string themeFile)
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
        }

        public Task<string> PickThemeGroup()
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
            // Returns an already completed task holding an empty string.
            return Task.FromResult(string.Empty);
        }

        public void Import(string file, string folder)
        {
            NotImplemented(MethodBase.GetCurrentMethod()!.Name);
        }
    }
}
