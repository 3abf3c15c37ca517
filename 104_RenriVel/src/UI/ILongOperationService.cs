using System;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.UI
{
    /// <summary>
    /// Runs work that takes a while and waits for it, showing the user that it runs.
    /// </summary>
    public interface ILongOperationService
    {
        /// <summary>
        /// True when the operations must be started on the UI thread.
        /// </summary>
        bool RequireUIThread { get; }

        /// <summary>
        /// Runs the operation and returns its result; default when the user cancelled it.
        /// </summary>
        T AwaitTaskAsLongOperation<T>(string name, Func<CancellationToken, Task<T>> operation);

        /// <summary>
        /// Waits for a task that runs already; it cannot be cancelled.
        /// </summary>
        T AwaitTaskAsLongOperation<T>(string name, Task<T> operation);

        /// <summary>
        /// Runs the action (a dialog) while the windows of the running operations are hidden.
        /// </summary>
        void HideFormsForAction(Action action);

        /// <summary>
        /// Runs the operation; it cannot be cancelled.
        /// </summary>
        void InitOperation(string name, Action operation);

        /// <summary>
        /// Runs the operation; false when the user cancelled it.
        /// </summary>
        bool InitOperation(string name, Action<CancellationToken> operation);
    }
}
