using System;
using System.Threading;

namespace RenriVel.Utils
{
    /// <summary>
    /// An IDisposable that runs an action when it is disposed, once only (later Dispose calls do
    /// nothing), so a state change can be undone with a using block.
    /// </summary>
    public sealed class ActionDisposable : IDisposable
    {
        /// <summary>A disposable that does nothing.</summary>
        public static readonly IDisposable Noop = new ActionDisposable(null);

        private Action action;

        private ActionDisposable(Action action)
        {
            this.action = action;
        }

        public static IDisposable Create(Action action)
        {
            return new ActionDisposable(action ?? throw new ArgumentNullException(nameof(action)));
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref action, null)?.Invoke();
        }
    }
}
