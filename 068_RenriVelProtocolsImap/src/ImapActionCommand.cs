/*
 * Wraps one IMAP account operation as a queued command that runs a sync or async delegate on the
 * worker thread. Connection-level failures become ConnectionException, or AbortedException while
 * the account is going offline. Execute makes at most one retry when the failure allows it and
 * neither the account nor the app is shutting down. On a token-expiry or authentication-failed
 * reply, it first closes the pooled connections so the next attempt signs in again. Most failures
 * are tagged with the server type, written to the account logger when there is one, and rethrown.
 * Cancellation through this command's token surfaces as CommandAbortedException. The shouldRetry
 * field carries the retry decision from the first attempt to Execute.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Imap.Base;

namespace RenriVel.Protocols.Imap;

internal class ImapActionCommand : RenriVel.Commands.Command
{
    /// <summary>
    /// A null or blank errorFormat becomes "{0}", so the reported message is just the failure text.
    /// errorParams fill {1} onward.
    /// </summary>
    public ImapActionCommand(ImapAccount account, Func<WorkerStatus, CancellationToken, Task> func, CancellationToken cancellationToken, bool interruptible, string errorFormat, params object[] errorParams)
        : base(cancellationToken)
    {
        this.account = account;
        this.func = func;
        this.cancellationToken = cancellationToken;
        Interruptible = interruptible;
        this.errorFormat = !string.IsNullOrWhiteSpace(errorFormat) ? errorFormat : "{0}";
        this.errorParams = errorParams;
    }

    /// <summary>
    /// The synchronous action is adapted to a delegate returning a completed task, so both forms
    /// share one execution path.
    /// </summary>
    public ImapActionCommand(ImapAccount account, Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, bool interruptible, string errorFormat, params object[] errorParams)
        : this(account, (ws, ct) =>
        {
            action(ws, ct);
            return Task.CompletedTask;
        }, cancellationToken, interruptible, errorFormat, errorParams)
    {
    }

    /// <summary>
    /// Runs the delegate once and maps connection-level failures to ConnectionException. While the
    /// account goes offline they become AbortedException instead, and no retry follows.
    /// </summary>
    /// <summary>
    /// An account action queued on its own: not cancellable from outside, not interruptible, and a failure reported with
    /// its own message.
    /// </summary>
    public ImapActionCommand(ImapAccount account, Action<WorkerStatus, CancellationToken> action)
        : this(account, action, CancellationToken.None, false, null)
    {
    }

    /// <summary>As above, cancelled by cancellationToken.</summary>
    public ImapActionCommand(ImapAccount account, Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken)
        : this(account, action, cancellationToken, false, null)
    {
    }

    /// <summary>
    /// Blocks on the delegate with GetAwaiter().GetResult(), which rethrows the original exception
    /// rather than an AggregateException, so the catch clauses below can match ByeException and the
    /// others by type. Every branch that rethrows as a connection failure also sets shouldRetry
    /// first.
    /// </summary>
    private void ExecuteInternalSync(WorkerStatus status)
    {
        try
        {
            func(status, CancellationToken).GetAwaiter().GetResult();
        }
        catch (ByeException ex)
        {
            if (account.GoingOffline)
            {
                throw new AbortedException(Resources.Imap.ConnectionCouldNotBeCreated, ex);
            }
            else
            {
                // Retry is turned off only when Data holds "noretry" as boolean true; a missing
                // key or any other value keeps retry allowed.
                shouldRetry = !(ex.Data["noretry"] is true);
                // For a timeout or lost connection inside the bye, the inner exception's message
                // and object become the cause. Otherwise the bye itself is wrapped.
                if (ex.InnerException is TimeoutException)
                {
                    throw new ConnectionException(account, GetErrorMessage(ex.InnerException.Message), ex.InnerException);
                }
                else if (ex.InnerException is ConnectionLostException)
                {
                    throw new ConnectionException(account, GetErrorMessage(ex.InnerException.Message), ex.InnerException);
                }
                else
                {
                    throw new ConnectionException(account, GetErrorMessage(ex.Message), ex);
                }
            }
        }
        catch (ConnectionLostException ex)
        {
            if (account.GoingOffline)
            {
                throw new AbortedException(Resources.Imap.ConnectionCouldNotBeCreated, ex);
            }
            else
            {
                // Same mapping as for a bye, but a lost connection with no timeout inside is
                // wrapped directly.
                shouldRetry = !(ex.Data["noretry"] is true);
                if (ex.InnerException is TimeoutException)
                {
                    throw new ConnectionException(account, GetErrorMessage(ex.InnerException.Message), ex.InnerException);
                }
                else
                {
                    throw new ConnectionException(account, GetErrorMessage(ex.Message), ex);
                }
            }
        }
        catch (ConnectionException ex)
        {
            if (account.GoingOffline)
            {
                throw new AbortedException(Resources.Imap.ConnectionCouldNotBeCreated, ex);
            }
            else
            {
                // A ConnectionException thrown by the delegate keeps its identity; only the retry
                // flag is read from it. Those thrown by the earlier catch clauses never reach
                // here, since sibling catch clauses do not catch each other's exceptions.
                shouldRetry = !(ex.Data["noretry"] is true);
                throw;
            }
        }
    }

    /// <summary>
    /// Two nested try blocks separate the single retry from the final handling. The inner catch
    /// decides whether to retry, and anything escaping it, including a failed retry, reaches the
    /// outer catches for logging and rethrow.
    /// </summary>
    public override void Execute(WorkerStatus status)
    {
        try
        {
            try
            {
                ExecuteInternalSync(status); // can have a retry
            }
            catch (ConnectionException ex)
            {
                // The offline and shutdown state is checked again here because it may have changed
                // during the first attempt.
                if (shouldRetry && !account.GoingOffline && !ImapAccount.AppWillShutDownSoon)
                {
                    ex.Data["IMAP_SERVER_TYPE"] = account.cachedServerType.ToString();
                    if (account.Logger != null)
                    {
                        if (ex.InnerException is ByeException byeEx)
                        {
                            account.Logger?.EnqueueMessage($">>> COMMAND CONNECTION EXCEPTION (retry: {shouldRetry}): {byeEx.Message}");
                        }
                        else if (ex.InnerException is ConnectionLostException connEx)
                        {
                            account.Logger?.EnqueueMessage($">>> COMMAND CONNECTION EXCEPTION (retry: {shouldRetry}): {connEx.Message}");
                        }
                        else
                        {
                            account.Logger?.EnqueueMessage($">>> COMMAND CONNECTION EXCEPTION (retry: {shouldRetry}): {ex}");
                        }
                    }
                    // Checks both the wrapped exception and its own inner exception, because a bye
                    // can sit one or two levels deep depending on which mapping branch wrapped it.
                    if(ex.InnerException is ByeException bye && (bye.Message.Contains("Session invalidated - AccessTokenExpired") || bye.Message.Contains("[AUTHENTICATIONFAILED]"))
                        || ex.InnerException?.InnerException is ByeException innerByeExc && (innerByeExc.Message.Contains("Session invalidated - AccessTokenExpired") || innerByeExc.Message.Contains("[AUTHENTICATIONFAILED]")))
                    {
                        //We want a fresh new access token => drop the old connections to trigger auth again
                        try
                        {
                            account.Logger?.EnqueueMessage($">>> SERVER AUTH ERROR - closing all active connections");
                            if (account.ConnectionPool is not null)
                            {
                                // Closes the pooled connections synchronously. Any error here is
                                // swallowed so that the retry still runs.
                                account.ConnectionPool.CloseConnectionsAsync(false).GetAwaiter().GetResult();
                            }

                        }
                        catch (Exception)
                        {
                            // Ignore any new exceptions
                        }
                    }
                    // Second and last attempt. If it fails, the exception leaves this catch block
                    // and is logged and rethrown by the outer ConnectionException handler.
                    ExecuteInternalSync(status);
                }
                else
                {
                    throw;
                }
            }
        }
        catch (ConnectionException ex)
        {
            ex.Data["IMAP_SERVER_TYPE"] = account.cachedServerType.ToString();
            if (account.Logger != null)
            {
                if (ex.InnerException is ByeException byeEx)
                {
                    account.Logger?.EnqueueMessage(">>> COMMAND CONNECTION EXCEPTION: " + byeEx.Message);
                }
                else if (ex.InnerException is ConnectionLostException connEx)
                {
                    account.Logger?.EnqueueMessage(">>> COMMAND CONNECTION EXCEPTION: " + connEx.Message);
                }
                else
                {
                    account.Logger?.EnqueueMessage($">>> COMMAND CONNECTION EXCEPTION: {ex}");
                }
            }
            throw;
        }
        catch (OperationCanceledException ex) when (CancellationToken.IsCancellationRequested)
        {
            account.Logger?.EnqueueMessage(">>> COMMAND CANCELED");
            throw new CommandAbortedException(ex);
        }
        catch (CommandAbortedException)
        {
            account.Logger?.EnqueueMessage(">>> COMMAND ABORTED");
            throw;
        }
        catch (AuthenticationAbortedException t)
        {
            account.Logger?.EnqueueMessage($">>> AUTH ABORTED {t}");
            throw;
        }
        catch (AbortedException ex)
        {
            account.Logger?.EnqueueMessage(">>> COMMAND ABORTED: " + ex.Message);
            throw;
        }
        catch (AppShutDownException)
        {
            account.Logger?.EnqueueMessage(">>> COMMAND ABORTED DUE TO APP SHUTDOWN");
            throw;
        }
        catch (Exception ex)
        {
            // Some exceptions expose a read-only Data dictionary, and writing to it would throw
            // and hide the original failure.
            if (!ex.Data.IsReadOnly)
            {
                ex.Data["IMAP_SERVER_TYPE"] = account.cachedServerType.ToString();
            }
            // Exceptions marked with QueueIgnore set to true are still rethrown, just not logged.
            if (!(ex.Data["QueueIgnore"] is (true)))
            {
                if (account.Logger != null)
                {
                    var value = Utils.Text.StringBuilderCache.Acquire(16);
                    value.Append(">>> COMMAND EXCEPTION: ").Append(ex);
                    string logMessage = Utils.Text.StringBuilderCache.GetStringAndRelease(value);
                    account.Logger?.EnqueueMessage(logMessage);
                }
            }
            throw;
        }
    }

    /// <summary>
    /// Places the failure text first and then the caller's parameters. For example, format "Cannot
    /// open {1}: {0}" with errorParams ["Inbox"] and text "timed out" gives "Cannot open Inbox:
    /// timed out".
    /// </summary>
    private string GetErrorMessage(object p)
    {
        return string.Format(errorFormat, new[] { p }.Concat(errorParams).ToArray());
    }

    protected override bool CanInterrupt()
    {
        return Interruptible;
    }

    /// <summary>
    /// Every constructor sets this value, so the initializer never takes effect.
    /// </summary>
    public bool Interruptible { get; private set; } = true; //true by default

    /// <summary>
    /// Starts false and is set during the first failing attempt. Execute retries only if it ended
    /// up true.
    /// </summary>
    private bool shouldRetry = false;
    private readonly ImapAccount account;
    private readonly Func<WorkerStatus, CancellationToken, Task> func;
    private readonly CancellationToken cancellationToken;
    private readonly string errorFormat;
    private readonly object[] errorParams;
}
