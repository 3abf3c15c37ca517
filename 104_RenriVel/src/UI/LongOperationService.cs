/*
 * Runs work on the thread pool under a modal progress window and returns its outcome
 * synchronously. Every entry point goes through Run. Run first moves itself onto the UI thread of
 * Marshalling.InvokeForm, then shows a formProgress dialog after a delay. The dialog's callback
 * awaits the work and records the result, a cancellation or an exception in locals. Open dialogs
 * are kept in a static list, so HideFormsForAction can hide them around an action and show them
 * again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.UI.Forms;

namespace RenriVel.UI
{
    /// <summary>
    /// The desktop long operations: the work runs off the UI thread while a progress window,
    /// shown when the work takes longer than a moment, lets the user wait or cancel. Results and
    /// failures go back to the caller as with <see cref="DummyLongOperationService"/>.
    /// </summary>
    public class LongOperationService : ILongOperationService
    {
        /// <summary>
        /// Work that ends within this time shows no window.
        /// </summary>
        private const int ShowDelayMilliseconds = 500;

        /// <summary>
        /// This list is shared by all instances, and every access locks on the list itself.
        /// </summary>
        private static readonly List<formProgress> openForms = new List<formProgress>();

        private readonly IWin32Window? owner;

        public LongOperationService()
        {
        }

        public LongOperationService(IWin32Window? owner)
        {
            this.owner = owner;
        }

        public bool RequireUIThread => true;

        public T AwaitTaskAsLongOperation<T>(string name, Func<CancellationToken, Task<T>> operation)
        {
            return Run(name, operation, cancellable: true);
        }

        public T AwaitTaskAsLongOperation<T>(string name, Task<T> operation)
        {
            // The task is already running and the token is ignored, so this overload passes
            // cancellable as false.
            return Run(name, ct => operation, cancellable: false);
        }

        public void InitOperation(string name, Action operation)
        {
            // The action runs inside Task.Run, off the UI thread. The true result only satisfies
            // Run's signature and is discarded.
            Run(name, ct =>
            {
                operation();
                return Task.FromResult(true);
            }, cancellable: false);
        }

        public bool InitOperation(string name, Action<CancellationToken> operation)
        {
            // Returns true when the action finished, and default(bool), which is false, when it
            // was cancelled.
            return Run(name, ct =>
            {
                operation(ct);
                return Task.FromResult(true);
            }, cancellable: true);
        }

        public void HideFormsForAction(Action action)
        {
            var invokeForm = Marshalling.InvokeForm;
            // When called off the UI thread, the method re-enters itself through Invoke, so the
            // forms are hidden and shown on the thread that owns them.
            if (invokeForm != null && invokeForm.InvokeRequired)
            {
                invokeForm.Invoke(new Action(() => HideFormsForAction(action)));
                return;
            }

            formProgress[] hidden;
            lock (openForms)
            {
                // The snapshot is taken under the lock, and only visible, undisposed forms are
                // hidden and later restored.
                hidden = openForms.Where(f => !f.IsDisposed && f.Visible).ToArray();
            }

            foreach (var form in hidden)
            {
                form.Hide();
            }

            try
            {
                action();
            }
            finally
            {
                foreach (var form in hidden)
                {
                    // A form disposed while it was hidden is not shown again.
                    if (!form.IsDisposed)
                    {
                        form.Show();
                    }
                }
            }
        }

        private T Run<T>(string name, Func<CancellationToken, Task<T>> operation, bool cancellable)
        {
            var invokeForm = Marshalling.InvokeForm;
            if (invokeForm != null && invokeForm.InvokeRequired)
            {
                // Invoke blocks the calling thread until Run finishes on the UI thread, and the
                // boxed result is then cast back to T.
                return (T)invokeForm.Invoke(new Func<T>(() => Run(name, operation, cancellable)));
            }

            T result = default!;
            Exception? exception = null;
            bool cancelled = false;

            using (var form = new formProgress(name, null, async (window, progressReporter, ct) =>
            {
                try
                {
                    // ConfigureAwait(false) lets the rest of the callback continue without
                    // returning to the UI thread.
                    result = await Task.Run(() => operation(ct), ct).ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (cancellable && ct.IsCancellationRequested)
                {
                    cancelled = true;
                }
                catch (Exception e)
                {
                    exception = e;
                }
            }, false, true, cancellable))
            {
                lock (openForms)
                {
                    openForms.Add(form);
                }

                try
                {
                    // The owner falls back to the application context's main form, and to null
                    // when there is no context.
                    form.ShowDialogWithDelay(this.owner ?? Context?.MainForm, ShowDelayMilliseconds);
                }
                finally
                {
                    lock (openForms)
                    {
                        openForms.Remove(form);
                    }
                }

                // Cancelling from the window also counts, even when the work ended without
                // throwing.
                cancelled |= form.Cancelled;
            }

            // A cancelled, cancellable run returns default, such as false for InitOperation with a
            // token, and any recorded exception is dropped.
            if (cancelled && cancellable)
            {
                return default!;
            }

            // The failure of the work reaches the caller as the inner exception.
            if (exception != null)
            {
                throw new TargetInvocationException(exception);
            }

            return result;
        }

        private static MultipleFormsApplicationContext? Context => Program.Context;
    }
}
