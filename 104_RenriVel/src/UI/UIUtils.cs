using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using RenriVel.UI.Forms;

namespace RenriVel.UI
{
    /// <summary>
    /// Helpers of the desktop windows: finding the main windows, the UI thread, opening links,
    /// activating and ending the program. The class is partial; other helpers join it.
    /// </summary>
    public static partial class UIUtils
    {
        /// <summary>
        /// True while the code runs inside a forms designer, not in the program.
        /// </summary>
        public static bool DesignMode => LicenseManager.UsageMode == LicenseUsageMode.Designtime;

        /// <summary>
        /// The control of the UI thread that other threads invoke on.
        /// </summary>
        public static Control GetMainInvokeControl()
        {
            return Marshalling.InvokeForm;
        }

        /// <summary>
        /// Runs the action on the UI thread, without waiting.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            Marshalling.SafeBeginInvoke(GetMainInvokeControl(), action);
        }

        /// <summary>
        /// The form a dialog should be owned by: the active form of the program, else the main
        /// window, else any visible form.
        /// </summary>
        public static Form FindTopLevelForm()
        {
            var active = Form.ActiveForm;
            if (active != null && !active.IsDisposed && active != Marshalling.InvokeForm)
            {
                return active;
            }

            return FindMainForm() ?? Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f != Marshalling.InvokeForm);
        }

        /// <summary>
        /// The main window the control is in; without a control (or when it is in none), the
        /// main window of the program.
        /// </summary>
        public static formMain FindMainForm(Control control = null)
        {
            if (control?.FindForm() is formMain own && !own.IsDisposed)
            {
                return own;
            }

            if (Program.Context?.MainForm is formMain main && !main.IsDisposed)
            {
                return main;
            }

            return FindMainForms().FirstOrDefault();
        }

        /// <summary>
        /// Every open main window.
        /// </summary>
        public static IEnumerable<formMain> FindMainForms()
        {
            return Application.OpenForms.OfType<formMain>().Where(f => !f.IsDisposed).ToList();
        }

        /// <summary>
        /// The open main windows that show items of the type.
        /// </summary>
        public static IEnumerable<formMain> FindMainForms(ItemType itemType)
        {
            return FindMainForms().Where(f => f.CurrentItemType() == itemType).ToList();
        }

        /// <summary>
        /// Opens the link in the user's browser (or the program that handles its scheme).
        /// </summary>
        public static void OpenUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            OpenFileInDefaultApp(url);
        }

        /// <summary>
        /// Opens the file or link with the program the system has for it.
        /// </summary>
        public static void OpenFileInDefaultApp(string fileName)
        {
            try
            {
                Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
            }
            catch (Exception e) when (e is Win32Exception || e is InvalidOperationException || e is System.IO.FileNotFoundException)
            {
                Trace.WriteLine("Cannot open " + fileName + ": " + e.Message);
            }
        }

        /// <summary>
        /// Starts the theme editor, a program of its own beside this one, on the given theme (a theme
        /// type or a "file://" link; null for the active one). The editor talks back over the pipe of
        /// this database location (PickThemeGroup, PickControl, ApplyTheme).
        /// </summary>
        public static void StartThemeEditor(IWin32Window owner, string theme)
        {
            string path = System.IO.Path.Combine(Application.StartupPath, "RenriVelThemeEditor.exe");
            string arguments = "/dblocation \"" + Program.DbLocation + "\"" + (theme != null ? " \"" + theme + "\"" : string.Empty);
            try
            {
                Process.Start(new ProcessStartInfo(path, arguments) { UseShellExecute = false });
            }
            catch (Exception e) when (e is Win32Exception || e is InvalidOperationException || e is System.IO.FileNotFoundException)
            {
                Common.UI.MessageBox.Show(owner, e.Message, Resources.UI.Mail.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Adds the query every link to the product's web pages carries (the user's language and
        /// the program version), then the given parameters, escaped.
        /// </summary>
        public static string AddStandardUrlQuery(string url, params (string Name, string Value)[] parameters)
        {
            var query = new StringBuilder();
            void Add(string name, string value)
            {
                query.Append(query.Length == 0 ? string.Empty : "&")
                    .Append(Uri.EscapeDataString(name)).Append('=').Append(Uri.EscapeDataString(value ?? string.Empty));
            }

            Add("lang", Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
            Add("version", Application.ProductVersion);
            foreach (var (name, value) in parameters)
            {
                Add(name, value);
            }

            int fragment = url.IndexOf('#');
            string baseUrl = fragment < 0 ? url : url.Substring(0, fragment);
            string suffix = fragment < 0 ? string.Empty : url.Substring(fragment);
            return baseUrl + (baseUrl.Contains("?") ? "&" : "?") + query + suffix;
        }

        /// <summary>
        /// Brings the program to the front: the main window is shown (restored when minimized
        /// or hidden in the tray) and, unless told otherwise, activated. False when there is no
        /// main window.
        /// </summary>
        public static bool ActivateApplication(bool activate = true)
        {
            var form = FindMainForm();
            if (form == null)
            {
                return false;
            }

            form.ShowInTaskbar = true;
            form.Show();
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }

            if (activate)
            {
                form.Activate();
                OnApplicationActivated();
            }

            return true;
        }

        /// <summary>
        /// Raised when the program came to the front.
        /// </summary>
        public static event EventHandler ApplicationActivated;

        public static void OnApplicationActivated()
        {
            ApplicationActivated?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>The messages just handed over for sending, and when.</summary>
        public class MessagesSentEventArgs : EventArgs
        {
            public IReadOnlyList<RenriVel.Storage.Application.Mail.MailItem> Messages { get; set; }

            public DateTime SendingTime { get; set; }
        }

        /// <summary>
        /// Raised when messages were handed over for sending (the main window offers to undo it).
        /// </summary>
        public static event EventHandler<MessagesSentEventArgs> MessagesSent;

        public static void OnMessagesSent(object sender, MessagesSentEventArgs e)
        {
            MessagesSent?.Invoke(sender, e);
        }

        /// <summary>
        /// Ends the program: every window is closed.
        /// </summary>
        public static void SafeExit()
        {
            var e = new CancelEventArgs();
            SafeExit(e, true, CloseReason.ApplicationExitCall);
            if (!e.Cancel)
            {
                Program.Context?.ExitThread();
            }
        }

        /// <summary>
        /// Closes the windows that are still open (all of them when closeAll is set, else those
        /// that no longer have a main window to belong to); a window that refuses to close cancels
        /// the exit.
        /// </summary>
        public static void SafeExit(CancelEventArgs e, bool closeAll, CloseReason reason)
        {
            Trace.WriteLine("Exit: " + reason);
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form == Marshalling.InvokeForm || form.IsDisposed || (!closeAll && form is formMain))
                {
                    continue;
                }

                form.Close();
                if (!form.IsDisposed && form.Visible)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }
    }
}
