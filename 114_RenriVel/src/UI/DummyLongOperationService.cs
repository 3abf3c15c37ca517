/*
 * Runs long operations synchronously, with no progress UI. Each public overload wraps its work as
 * a task-returning delegate and passes it to the private generic InitOperation, which runs it on
 * the thread pool and blocks until it ends. Operations always receive CancellationToken.None. When
 * a cancellable overload throws OperationCanceledException, the caller gets the default value. Any
 * other failure is rethrown inside a TargetInvocationException.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using RenriVel.UI;

namespace RenriVel.UI
{
    public class DummyLongOperationService : ILongOperationService
    {
        public bool RequireUIThread => false;

        public T AwaitTaskAsLongOperation<T>(string name, Func<CancellationToken, Task<T>> operation)
        {
            return InitOperation(name, operation);
        }

        public T AwaitTaskAsLongOperation<T>(string name, Task<T> operation)
        {
            // Passes cancellable false, so a cancelled task surfaces as an exception rather than a
            // default result.
            return InitOperation(name, t => operation, cancellable: false);
        }

        public void HideFormsForAction(Action action)
        {
        }

        public void InitOperation(string name, Action operation)
        {
            InitOperation(name, t =>
            {
                operation();

                // Supplies a completed result so the action fits the generic task signature.
                return Task.FromResult(true);
            }, cancellable: false);
        }

        public bool InitOperation(string name, Action<CancellationToken> operation)
        {
            return InitOperation(name, t =>
            {
                operation(t);

                return Task.FromResult(true);
            });
        }

        private T InitOperation<T>(string name, Func<CancellationToken, Task<T>> operation,
                                   bool cancellable = true)
        {
            T result = default;
            Exception exception = null;

            // This avoids deadlock (in task that is running in same context)
            var initTask = Task.Run(async () =>
            {
                try
                {
                    result = await operation(CancellationToken.None).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    exception = e;
                }
            });

            // Blocks the caller until the work ends.
            initTask.Wait();

            if ((exception is OperationCanceledException) && cancellable)
                return default;

            if (exception != null)
                throw new TargetInvocationException(exception);

            return result;
        }
    }
}
