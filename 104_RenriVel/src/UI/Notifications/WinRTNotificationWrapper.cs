/*
 * Drives Windows toast notifications through WinRTApi.dll, which is loaded from the executable's
 * directory and reached only by reflection. CheckLoaded loads the assembly once into the shared
 * static field, creates the toast shortcut and subscribes the private toast_* handlers. Those
 * handlers turn the library's event objects into this namespace's ActivatedEventArgs and
 * ToastEventArgs and raise the public static events. Most public calls run CheckLoaded first and
 * send failures to ReportException, which drops a few listed HRESULTs and silently reports the
 * rest. GetToastTemplate does neither, so the assembly must already be loaded.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using RenriVel.ErrorReporter;

namespace RenriVel.UI.Notifications
{
    public static class WinRTNotificationWrapper
    {
        /// <summary>
        /// Null until CheckLoaded first loads WinRTApi.dll; the reflective calls below all
        /// dereference it.
        /// </summary>
        private static Assembly winRTAssembly;
        private delegate object MethodInvoker();

        /// <summary>
        /// Raised from the toast_* handlers with a null sender.
        /// </summary>
        public static event EventHandler<ActivatedEventArgs> NotificationActivated;
        public static event EventHandler<ToastEventArgs> NotificationFailed;
        public static event EventHandler<ToastEventArgs> NotificationDismissed;

        private static void CheckLoaded()
        {
            // The null check makes loading, shortcut creation and event subscription happen once
            // per process; if LoadFrom throws, the field stays null and the next call tries again.
            if (winRTAssembly == null)
            {
                winRTAssembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "WinRTApi.dll"));

                // Set toast shortcut
                var toastType = winRTAssembly.GetType("WinRTApi.ToastNotificationHelper");
                // null is passed as the target because the helper's methods are static.
                toastType.GetMethod("TryCreateShortcut").Invoke(null, new object[] { BrandingUtils.BrandName });

                // Register events
                var activated = toastType.GetEvent("Activated");
                // Handlers are found by their literal names, so renaming toast_activated,
                // toast_failed or toast_dismissed breaks the subscription; CreateDelegate binds
                // each static method to the library's own handler type.
                var toast_activatedMethod = typeof(WinRTNotificationWrapper).GetMethod("toast_activated", BindingFlags.Static | BindingFlags.NonPublic);
                var activated_delegate = Delegate.CreateDelegate(activated.EventHandlerType, null, toast_activatedMethod);
                activated.AddEventHandler(null, activated_delegate);

                var failed = toastType.GetEvent("Failed");
                var toast_failedMethod = typeof(WinRTNotificationWrapper).GetMethod("toast_failed", BindingFlags.Static | BindingFlags.NonPublic);
                var failed_delegate = Delegate.CreateDelegate(failed.EventHandlerType, null, toast_failedMethod);
                failed.AddEventHandler(null, failed_delegate);

                var dismissed = toastType.GetEvent("Dismissed");
                var toast_dismissedMethod = typeof(WinRTNotificationWrapper).GetMethod("toast_dismissed", BindingFlags.Static | BindingFlags.NonPublic);
                var dismissed_delegate = Delegate.CreateDelegate(dismissed.EventHandlerType, null, toast_dismissedMethod);
                dismissed.AddEventHandler(null, dismissed_delegate);
            }
        }

        public static bool IsSupported()
        {
            // see: http://msdn.microsoft.com/en-gb/library/windows/apps/xaml/Hh779695.aspx#feature_detection
            bool isSupported = false;

            // Requires OS major version 10 or later and a runtime of version 4 or later before the
            // library is touched; otherwise false is returned without loading anything.
            if (Environment.OSVersion.Version.Major >= 10 && Environment.Version.Major >= 4)
            {
                // Avoid calling anything in the WinRTApi.dll, since it may throw an exception, rather for example use Reflection
                try
                {
                    // check that all relevant stuff is loaded
                    CheckLoaded();
                    // try to get template
                    GetToastTemplate(ToastTemplateType.ToastImageAndText01);
                    // Reaching here means the assembly loaded, the events were wired and a
                    // template came back without throwing. Any exception, including a missing DLL,
                    // yields false and is not reported.
                    isSupported = true;
                }
                catch
                {
                    isSupported = false;
                }
            }
            return isSupported;
        }

        /// <summary>
        /// Needs to be called when the application starts.
        /// </summary>
        public static void RegisterComServer()
        {
            InvokeMethodWithCheckAndErrorReport(delegate
                {
                    // The parameterless static method still needs an empty argument array; errors
                    // are reported by the wrapper instead of being thrown to the caller.
                    winRTAssembly.GetType("WinRTApi.ToastNotificationHelper").GetMethod("RegisterComServer").Invoke(null, new object[0]);
                    return null;
                });
        }

        /// <summary>
        /// Needs to be called when the application closes.
        /// </summary>
        public static void UnregisterComServer()
        {
            InvokeMethodWithCheckAndErrorReport(delegate
                {
                    winRTAssembly.GetType("WinRTApi.ToastNotificationHelper").GetMethod("UnregisterComServer").Invoke(null, new object[0]);
                    return null;
                });
        }

        public static string GetToastTemplate(ToastTemplateType templateType)
        {
            // The enum is passed as its int value and the result is cast with as, so a non-string
            // return gives null. CheckLoaded is not called here, so callers must have loaded the
            // assembly first, as IsSupported does.
            return winRTAssembly.GetType("WinRTApi.ToastNotificationHelper").GetMethod("GetToastTemplate").Invoke(null, new object[] { (int)templateType }) as string;
        }

        /// <summary>
        /// Shows a new Toast without expiration time.
        /// </summary>
        public static void ShowToast(string toastContent, string group, string tag)
        {
            //Reference: https://stackoverflow.com/questions/2629493/what-is-the-max-value-timespan-type-variable-can-hold
            ShowToast(toastContent, group, tag, TimeSpan.MaxValue);
        }

        /// <summary>
        /// Shows a new Toast.
        /// </summary>
        public static void ShowToast(string toastContent, string group, string tag, TimeSpan expiration)
        {
            try
            {
                CheckLoaded();
                // The argument array must match the helper's ShowToast parameters in order:
                // content, group, tag, expiration.
                winRTAssembly.GetType("WinRTApi.ToastNotificationHelper").GetMethod("ShowToast").Invoke(null, new object[] { toastContent, group, tag, expiration });
            }
            catch (Exception ex)
            {
                // Context is attached to the exception's Data before reporting, and the exception
                // is not rethrown, so a failed toast never reaches the caller.
                ex.Data["CallingStackTrace"] = Environment.StackTrace;
                ex.Data["toastContent"] = toastContent;
                ex.Data["group"] = group;
                ex.Data["tag"] = tag;
                ex.Data["expiration"] = expiration;
                ReportException(ex);
            }
        }

        public static void HideToast(string group, string tag)
        {
            try
            {
                CheckLoaded();
                winRTAssembly.GetType("WinRTApi.ToastNotificationHelper").GetMethod("HideToast").Invoke(null, new object[] { group, tag });
            }
            catch (Exception ex)
            {
                ex.Data["CallingStackTrace"] = Environment.StackTrace;
                ex.Data["group"] = group;
                ex.Data["tag"] = tag;
                ReportException(ex);
            }
        }

        private static object InvokeMethodWithCheckAndErrorReport(MethodInvoker del)
        {
            try
            {
                CheckLoaded();
                // The delegate's return value is passed through; on any exception the caller gets
                // null.
                return del();
            }
            catch (Exception e)
            {
                e.Data["CallingStackTrace"] = Environment.StackTrace;
                ReportException(e);
                return null;
            }
        }

        private static void ReportException(Exception ex)
        {
            // Reflection's Invoke wraps the helper's own exception as InnerException, so it is the
            // inner exception's HRESULT that gets checked, and only when the property lookup finds
            // it.
            var hresultProperty = typeof(Exception).GetProperty("HResult", BindingFlags.Instance | BindingFlags.NonPublic);
            if (hresultProperty != null && ex.InnerException != null)
            {
                object value = hresultProperty.GetValue(ex.InnerException, new object[] { });
                if (value is int)
                {
                    // The X format gives uppercase hex, and negative values come out as their
                    // eight-digit two's-complement form, so the result can match the string cases
                    // below.
                    string hresult = $"0x{(int)value:X}";
                    switch (hresult)
                    {
                        //User not logged in
                        case "0x803E0105":
                        case "0x803E0106":
                        case "0x803E0107":

                        //Technologies.CreateComVirtClass failed
                        case "0x8001010D":
                            // These listed codes are dropped without any report.
                            return;
                    }
                }
            }
            // Everything else, including exceptions with no inner exception, is reported in silent
            // mode.
            Program.ErrorReporterFactory.Create().ReportException(ex, ReporterMode.Silent);
        }

        private static void toast_activated(object o, EventArgs e)
        {
            var type = winRTAssembly.GetType("WinRTApi.ActivatedEventArgs");

            // Only an exact match of the library's ActivatedEventArgs type is translated; any
            // other argument object is ignored.
            if (e.GetType() == type)
            {
                string arguments = type.GetProperty("Arguments").GetValue(e, new object[] { }) as string;
                string group = type.GetProperty("Group").GetValue(e, new object[] { }) as string;
                string tag = type.GetProperty("Tag").GetValue(e, new object[] { }) as string;
                // The subscriber check avoids a NullReferenceException when nothing is listening.
                if (NotificationActivated != null)
                {
                    NotificationActivated(null, new ActivatedEventArgs(group, tag, arguments));
                }
            }
        }

        private static void toast_failed(object o, EventArgs e)
        {
            var type = winRTAssembly.GetType("WinRTApi.ToastEventArgs");

            // Same exact-type test as for activation; the failed and dismissed handlers differ
            // only in which event they raise.
            if (e.GetType() == type)
            {
                string group = winRTAssembly.GetType("WinRTApi.ToastEventArgs").GetProperty("Group").GetValue(e, new object[] { }) as string;
                string tag = winRTAssembly.GetType("WinRTApi.ToastEventArgs").GetProperty("Tag").GetValue(e, new object[] { }) as string;
                if (NotificationFailed != null)
                {
                    NotificationFailed(null, new ToastEventArgs(group, tag));
                }
            }
        }

        private static void toast_dismissed(object o, EventArgs e)
        {
            var type = winRTAssembly.GetType("WinRTApi.ToastEventArgs");

            if (e.GetType() == type)
            {
                string group = winRTAssembly.GetType("WinRTApi.ToastEventArgs").GetProperty("Group").GetValue(e, new object[] { }) as string;
                string tag = winRTAssembly.GetType("WinRTApi.ToastEventArgs").GetProperty("Tag").GetValue(e, new object[] { }) as string;
                if (NotificationDismissed != null)
                {
                    NotificationDismissed(null, new ToastEventArgs(group, tag));
                }
            }
        }
    }
}
