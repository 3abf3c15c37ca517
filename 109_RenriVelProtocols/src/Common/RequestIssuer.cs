/*
 * Turns actions into commands, which a subclass builds, and places them on the account's
 * synchronization queue when the account is online; otherwise each command is aborted. The command
 * overloads of RunRequest fill in defaults (no cancellation token, Normal priority, no
 * run-in-place preference) and end in the fullest overload. The Task-returning overloads wrap an
 * async action in a synchronous command body and turn the command's completion status into a task
 * through a TaskCompletionSource. A fire-and-forget variant runs the Task form and ignores its
 * outcome.
 */
using System.Buffers;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Commands;

namespace RenriVel.Protocols.Common
{
    /// <summary>
    /// Puts the request commands into account's synchronization queue.
    /// </summary>
    public abstract class RequestIssuer
    {
        //~ Constructors .................................................................................................
        //////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestIssuer" />
        /// class with a reference to a synchronizable mail account.
        /// </summary>
        /// <param name="account">The reference to a synchronizable mail account.</param>
        //////////////////////////////////////////////////////////////////////////////
        protected RequestIssuer(SynchronizableAccount account)
        {
            // The account is fixed at construction; its Queue is read again on every request, not
            // cached.
            Account = account;
        }


        //~ Properties ...................................................................................................
        /// <summary>
        /// Gets reference to request owner account.
        /// </summary>
        protected SynchronizableAccount Account
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the synchronization queue where the request will be put in.
        /// </summary>
        public ISynchronizationQueue? Queue
        {
            // This can be null; a request issued while it is null is aborted instead of queued.
            get { return Account.Queue; }
        }


        //~ Abstract methods .............................................................................................
        protected abstract Command CreateRequestCommand(Action<WorkerStatus, System.Threading.CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object?[] errorParams);


        //~ Methods ......................................................................................................
        protected Command RunRequest(Action<WorkerStatus, CancellationToken> action, Action<CompletionEventArgs>? completed, string errorFormat, params object?[] errorParams)
        {
            // Defaults to CancellationToken.None, so the request can only end through the queue or
            // an abort.
            return RunRequest(action, System.Threading.CancellationToken.None, completed, errorFormat, errorParams);
        }

        protected Command RunRequest(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, Action<CompletionEventArgs>? completed, string errorFormat, params object?[] errorParams)
        {
            // Defaults to Normal priority.
            return RunRequest(action, cancellationToken, OperationPriority.Normal, completed, errorFormat, errorParams);
        }

        protected Command RunRequest(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, OperationPriority priority, Action<CompletionEventArgs>? completed, string errorFormat, params object?[] errorParams)
        {
            // A null runInPlace gives the queue no preference about running the command in place.
            return RunRequest(action, cancellationToken, priority, null, completed, errorFormat, errorParams);
        }

        protected Command RunRequest(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, OperationPriority priority, bool? runInPlace, Action<CompletionEventArgs>? completed, string errorFormat, params object?[] errorParams)
        {
            // The completion callback is subscribed before the command is queued or aborted, so it
            // is already attached when either happens.
            Command command = CreateRequestCommand(action, cancellationToken, errorFormat, errorParams);
            if (completed is not null)
            {
                command.Completed += (sender, e) =>
                {
                    completed(e);
                };
            }

            // The first delegate queues the command and the second aborts it; the command is
            // returned in both cases so callers can follow its outcome.
            Account.RunIfOnline(
            () =>
            {
                // The queue is checked again here, because an online account can still have no
                // queue; the command is then aborted.
                if (Account.Queue is null)
                {
                    command.Abort();
                    return;
                }
                Account.Queue.AddCommand(command, priority, runInPlace);
            },
            () =>
            {
                command.Abort();
            });

            return command;
        }

        protected void RunRequestFireAndForget(Func<WorkerStatus, CancellationToken, Task> action, CancellationToken cancellationToken, OperationPriority priority,
            string errorFormat, params object?[] errorParams)
        {
            // Any fault or cancellation of this task is awaited and discarded below, so it never
            // surfaces as an unobserved task exception.
            Task task = RunRequest(action, cancellationToken, priority, errorFormat, errorParams);
            _ = Task.Run(async () =>
            {
                try
                {
                    await task.ConfigureAwait(false);
                }
                catch { }
            });
        }

        protected Task RunRequest(Func<WorkerStatus, CancellationToken, Task> action, CancellationToken cancellationToken, OperationPriority priority, string errorFormat, params object?[] errorParams)
        {
            // Same as the next overload, but with no completion callback.
            return RunRequest(action, cancellationToken, priority, null, errorFormat, errorParams);
        }

        /// <summary>
        /// Run a request asynchronously.
        /// Use this method to run a request that doesn't return any value but needs a return type of Task.
        /// </summary>
        protected Task RunRequest(Func<WorkerStatus, CancellationToken, Task> action,
            CancellationToken cancellationToken, OperationPriority priority, Action<CompletionEventArgs>? completed,
            string errorFormat, params object?[] errorParams)
        {
            try
            {
                // RunContinuationsAsynchronously keeps code awaiting the task from running inline
                // on the thread that raises the command's Completed event.
                var tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
                RunRequestInt((ws, ct) =>
                {
                    // The command body blocks until the async action ends, so the command finishes
                    // only when the task does, and an exception thrown by the action becomes the
                    // command's failure.
                    action(ws, ct).ConfigureAwait(false).GetAwaiter().GetResult();
                }, cancellationToken, priority, c =>
                {
                    // Completion mapping: RanToCompletion completes the task, Aborted cancels it
                    // with the caller's token, and any other status faults it with the command's
                    // exception or, if none is set, a generic one.
                    if (c.CompletionStatus == CompletionStatus.RanToCompletion)
                    {
                        tcs.TrySetResult();
                    }
                    else if (c.CompletionStatus == CompletionStatus.Aborted)
                    {
                        tcs.TrySetCanceled(cancellationToken);
                    }
                    else
                    {
                        tcs.SetException(c.Exception ?? new Exception("Request action failed"));
                    }
                    // The caller's callback runs after the task has been settled.
                    completed?.Invoke(c);
                }, errorFormat, errorParams);

                return tcs.Task;
            }
            catch (Exception ex)
            {
                // Failures while building or queuing the command are returned as a faulted task
                // instead of being thrown to the caller.
                return Task.FromException(ex);
            }
        }

        /// <summary>
        /// Run a request asynchronously.
        /// Use this method to run a request that returns a value.
        /// </summary>
        protected Task<T> RunRequest<T>(Func<WorkerStatus, CancellationToken, Task<T>> action,
            CancellationToken cancellationToken, OperationPriority priority,
            string errorFormat, params object?[] errorParams)
        {
            // The closure writes the action's result here, and the completion handler reads it
            // when setting the task result.
            T? result;
            TaskCompletionSource<T> tcs;
            try
            {
                tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
                result = default;
                RunRequestInt((ws, ct) =>
                {
                    result = action(ws, ct).ConfigureAwait(false).GetAwaiter().GetResult();
                }, cancellationToken, priority, c =>
                {
                    if (c.CompletionStatus == CompletionStatus.RanToCompletion)
                    {
                        // The result is handed over only when the command ran to completion.
                        tcs.TrySetResult(result!);
                    }
                    else if (c.CompletionStatus == CompletionStatus.Aborted)
                    {
                        tcs.TrySetCanceled(cancellationToken);
                    }
                    else
                    {
                        tcs.SetException(c.Exception ?? new Exception("Request action failed"));
                    }
                }, errorFormat, errorParams);

                return tcs.Task;
            }
            catch (Exception ex)
            {
                return Task.FromException<T>(ex);
            }
        }

        /// <summary>
        /// Does the same as the fullest command overload but passes no run-in-place preference; the
        /// Task-based overloads use it.
        /// </summary>
        private Command RunRequestInt(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, OperationPriority priority, Action<CompletionEventArgs>? completed, string errorFormat, params object?[] errorParams)
        {
            Command command = CreateRequestCommand(action, cancellationToken, errorFormat, errorParams);
            if (completed is not null)
            {
                command.Completed += (sender, e) =>
                {
                    completed(e);
                };
            }

            Account.RunIfOnline(
            () =>
            {
                if (Account.Queue is null)
                {
                    command.Abort();
                    return;
                }
                // Only the priority is passed, so the queue's own default applies to running in
                // place.
                Account.Queue?.AddCommand(command, priority);
            },
            () =>
            {
                command.Abort();
            });

            return command;
        }
    }
}
