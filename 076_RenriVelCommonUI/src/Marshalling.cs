using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RenriVel.Common.UI
{
    /// <summary>
    /// Runs code on the UI thread of a control without failing when the control is gone: once it
    /// is disposed, has no window yet, or the program shuts down, a call does nothing (a call that
    /// returns a value returns the default).
    /// </summary>
    public static class Marshalling
    {
        /// <summary>
        /// The hidden form of the UI thread that other threads invoke on; the program makes it
        /// when it starts.
        /// </summary>
        public static Form InvokeForm { get; set; }

        /// <summary>
        /// Set when the program shuts down; from then on nothing is invoked any more.
        /// </summary>
        public static bool ShuttingDown { get; set; }

        /// <summary>
        /// The control that takes the call: the control itself once it has its window; before
        /// that (a form not shown yet) the invoke form of the same UI thread; none when the control
        /// is gone or the program shuts down.
        /// </summary>
        private static Control Target(Control control)
        {
            if (control == null || control.IsDisposed || control.Disposing || ShuttingDown)
            {
                return null;
            }

            if (control.IsHandleCreated)
            {
                return control;
            }

            var invokeForm = InvokeForm;
            return invokeForm != null && invokeForm != control && !invokeForm.IsDisposed && invokeForm.IsHandleCreated ? invokeForm : null;
        }

        /// <summary>
        /// True when the caller is not on the control's thread (and the control can take calls).
        /// </summary>
        public static bool SafeInvokeRequired(this Control control)
        {
            return Target(control)?.InvokeRequired ?? false;
        }

        public static void SafeBeginInvoke(this Control control, Action method)
        {
            SafeBeginInvoke(control, (Delegate)method);
        }

        public static void SafeBeginInvoke<T>(this Control control, Func<T> method)
        {
            SafeBeginInvoke(control, (Delegate)method);
        }

        public static void SafeBeginInvoke(this Control control, Delegate method, params object[] args)
        {
            var target = Target(control);
            if (target == null)
            {
                return;
            }

            try
            {
                target.BeginInvoke(method, args);
            }
            catch (InvalidOperationException)
            {
                // The window went away between the check and the call (ObjectDisposedException
                // is one of these too).
            }
        }

        /// <summary>
        /// Queues the call even when the caller is on the control's thread already.
        /// </summary>
        public static void SafeBeginInvokeNoCheck(this Control control, Action method)
        {
            SafeBeginInvoke(control, method);
        }

        /// <summary>
        /// For a class that is no control: queues the call on the UI thread of the program.
        /// </summary>
        public static void SafeClassBeginInvoke(Action method)
        {
            SafeBeginInvoke(InvokeForm, method);
        }

        public static void SafeInvoke(this Control control, Action method)
        {
            SafeInvoke(control, (Delegate)method);
        }

        /// <summary>Runs the method on the control's thread, unless the token was cancelled before.</summary>
        public static void SafeInvoke(this Control control, Action method, System.Threading.CancellationToken cancellationToken)
        {
            if (!cancellationToken.IsCancellationRequested)
            {
                SafeInvoke(control, method);
            }
        }

        public static T SafeInvoke<T>(this Control control, Func<T> method)
        {
            object result = SafeInvoke(control, (Delegate)method);
            return result is T value ? value : default;
        }

        public static object SafeInvoke(this Control control, Delegate method, params object[] args)
        {
            var target = Target(control);
            if (target == null)
            {
                return null;
            }

            if (!target.InvokeRequired)
            {
                return method.DynamicInvoke(args);
            }

            try
            {
                return target.Invoke(method, args);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        public static Task SafeInvokeAsync(this Control control, Func<Task> method)
        {
            return SafeInvokeAsync<object>(control, async () =>
            {
                await method().ConfigureAwait(false);
                return null;
            });
        }

        public static Task SafeInvokeAsync(this Control control, Action method)
        {
            return SafeInvokeAsync<object>(control, () =>
            {
                method();
                return Task.FromResult<object>(null);
            });
        }

        public static Task<T> SafeInvokeAsync<T>(this Control control, Func<T> method)
        {
            return SafeInvokeAsync(control, () => Task.FromResult(method()));
        }

        /// <summary>
        /// Runs the method on the control's thread and completes with its result; with the
        /// default result when the control cannot take the call.
        /// </summary>
        public static Task<T> SafeInvokeAsync<T>(this Control control, Func<Task<T>> method)
        {
            var completion = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            var target = Target(control);
            if (target == null)
            {
                completion.SetResult(default);
                return completion.Task;
            }

            async void Run()
            {
                try
                {
                    completion.TrySetResult(await method());
                }
                catch (Exception e)
                {
                    completion.TrySetException(e);
                }
            }

            if (!target.InvokeRequired)
            {
                Run();
                return completion.Task;
            }

            try
            {
                target.BeginInvoke((Action)Run);
            }
            catch (InvalidOperationException)
            {
                completion.TrySetResult(default);
            }

            return completion.Task;
        }
    }
}
