namespace RenriVel.Commands;

/// <summary> A command. </summary>
public abstract class Command
{
    /// <summary> Values that represent CommandState. </summary>
    private enum CommandState
    {
        /// <summary>
        /// Process moves Created or InQueue to Running; Abort moves Running to Aborting; an
        /// interrupt moves it to Interrupting. When Process ends, Interrupting returns to InQueue.
        /// Aborted and Completed are final.
        /// </summary>
        Created,
        InQueue,
        Running,
        Aborting,
        Aborted,
        Interrupting,
        Completed
    }

    /// <summary> State of the state lock. </summary>
    private readonly Lock stateLock;

    /// <summary> The state. </summary>
    private CommandState state;

    /// <summary> The exception. </summary>
    private Exception? exception;

    /// <summary> The completed lock. </summary>
    private readonly Lock completedLock;

    /// <summary> Source for the cancellation token. </summary>
    private CancellationTokenSource cancellationTokenSource;

    /// <summary> Gets or sets the cancellation token registration. </summary>
    /// <value> The cancellation token registration. </value>
    private CancellationTokenRegistration? cancellationTokenRegistration;

    /// <summary> Processes the without exception. </summary>
    protected bool processedWithoutException;

    /// <summary> Executes the given status. </summary>
    /// <param name="status"> The status. </param>
    public abstract void Execute(WorkerStatus status);

    /// <summary> Gets or sets a value indicating whether the run in place. </summary>
    /// <value> True if run in place, false if not. </value>
    public bool RunInPlace { get; internal set; }

    /// <summary> Occurs when completed. </summary>
    private event EventHandler<CompletionEventArgs>? completed;

    /// <summary> Default constructor. </summary>
    protected Command() : this(CancellationToken.None)
    {
    }

    /// <summary> Constructor. </summary>
    /// <param name="cancellationToken"> The cancellation token. </param>
    protected Command(CancellationToken cancellationToken)
    {
        state = CommandState.Created;
        stateLock = new();
        completedLock = new();
        cancellationTokenSource = new();

        if (cancellationToken != CancellationToken.None)
        {
            // An external cancellation aborts the command. Complete, or an abort of a running
            // command, disposes this registration.
            cancellationTokenRegistration = cancellationToken.Register(Abort);
        }
    }

    /// <summary> Aborts this instance. </summary>
    public void Abort()
    {
        _ = AbortOrInterrupt(false, out _);
    }

    /// <summary> Aborts the or interrupt. </summary>
    /// <param name="interrupting">          True to interrupting. </param>
    /// <param name="wasAlreadyInterrupting"> [out] True to the was already interrupting. </param>
    /// <returns> True if it succeeds, false if it fails. </returns>
    private bool AbortOrInterrupt(bool interrupting, out bool wasAlreadyInterrupting)
    {
        // The token is cancelled for interrupts as well as aborts, so a running Execute sees
        // either one. Returns true only when the command ends up Interrupting.
        var complete = false;
        bool interrupted;
        using (stateLock.EnterScope())
        {
            cancellationTokenSource.Cancel();
            wasAlreadyInterrupting = false;
            switch (state)
            {
                case CommandState.Created:
                case CommandState.InQueue:
                    // An interrupt of a command that is not yet running leaves it queued and
                    // returns false.
                    state = interrupting ? CommandState.InQueue : CommandState.Aborted;
                    complete = !interrupting;
                    break;
                case CommandState.Running:
                    state = interrupting ? CommandState.Interrupting : CommandState.Aborting;
                    break;
                case CommandState.Interrupting:
                    wasAlreadyInterrupting = true;
                    if (!interrupting)
                    {
                        // An abort that arrives while an interrupt is pending turns it into
                        // Aborting, and wasAlreadyInterrupting reports the earlier interrupt.
                        goto case CommandState.Running;
                    }
                    // A second interrupt changes nothing. The caller learns from the out value
                    // that one is already pending.
                    return false;
                case CommandState.Aborted:
                case CommandState.Completed:
                    complete = true;
                    break;
            }
            interrupted = state == CommandState.Interrupting;
        }

        // Completion handlers run outside stateLock because they may call back into this command.
        if (complete)
        {
            Complete();
        }
        else if (!interrupted)
        {
            cancellationTokenRegistration?.Dispose();
        }
        return interrupted;
    }

    /// <summary> Query if 'this object' can interrupt. </summary>
    /// <returns> True if interrupt, false if not. </returns>
    protected virtual bool CanInterrupt()
    {
        // By default commands are not interruptible, and TryInterrupt then leaves both state and
        // token untouched.
        return false;
    }

    /// <summary> Attempts to interrupt. </summary>
    /// <returns> True if it succeeds, false if it fails. </returns>
    internal bool TryInterrupt()
    {
        return TryInterrupt(out _);
    }

    /// <summary> Attempts to interrupt. </summary>
    /// <param name="wasAlreadyInterrupting"> [out] True to the was already interrupting. </param>
    /// <returns> True if it succeeds, false if it fails. </returns>
    internal bool TryInterrupt(out bool wasAlreadyInterrupting)
    {
        if (!CanInterrupt())
        {
            wasAlreadyInterrupting = false;
            return false;
        }
        return AbortOrInterrupt(true, out wasAlreadyInterrupting);
    }

    /// <summary> Aborts and wait. </summary>
    public void AbortAndWait()
    {
        Abort();
        _ = Wait();
    }

    /// <summary> Waits. </summary>
    /// <param name="waitHandles"> A variable-length parameters list containing wait handles. </param>
    /// <returns> An int. </returns>
    public int Wait(params WaitHandle[] waitHandles)
    {
        // When the command has already finished, the return value equals the index that
        // completionEvent would have had. For example, with two handles it returns 2.
        using (stateLock.EnterScope())
        {
            if (state == CommandState.Completed || state == CommandState.Aborted)
            {
                return waitHandles.Length;
            }
        }

        using var completionEvent = new ManualResetEvent(false);
        EventHandler<CompletionEventArgs> handler = (e, g) => completionEvent.Set();

        try
        {
            // Subscribing after completion invokes the handler at once, so no wake-up is lost
            // between the check above and this line.
            Completed += handler;

            if (waitHandles.Length != 0)
            {
                var waitHandles2 = new WaitHandle[waitHandles.Length + 1];
                Array.Copy(waitHandles, waitHandles2, waitHandles.Length);
                waitHandles2[waitHandles.Length] = completionEvent;
                return WaitHandle.WaitAny(waitHandles2);
            }
            else
            {
                _ = completionEvent.WaitOne();
                // With no extra handles this blocks until completion and always returns 0.
                return 0;
            }
        }
        finally
        {
            Completed -= handler;
        }
    }

    /// <summary> Query if this instance is aborted. </summary>
    /// <returns> True if this instance is aborted, false if not. </returns>
    protected bool IsAborted()
    {
        using (stateLock.EnterScope())
        {
            // Interrupting counts as aborted so that Execute can stop early. The command still
            // runs again later.
            return state == CommandState.Aborted || state == CommandState.Aborting || state == CommandState.Interrupting;
        }
    }

    /// <summary> Query if this instance is completed. </summary>
    /// <returns> True if completed, false if not. </returns>
    internal bool IsCompleted()
    {
        using (stateLock.EnterScope())
        {
            return state == CommandState.Aborted || state == CommandState.Completed;
        }
    }

    /// <summary> Query if this instance has complete event. </summary>
    /// <returns> True if complete event, false if not. </returns>
    internal bool HasCompleteEvent()
    {
        using (completedLock.EnterScope())
        {
            return completed != null;
        }
    }

    /// <summary> Gets the cancellation token. </summary>
    /// <value> The cancellation token. </value>
    public CancellationToken CancellationToken => cancellationTokenSource.Token;

    /// <summary> Event queue for all listeners interested in Completed events. </summary>
    public event EventHandler<CompletionEventArgs> Completed
    {
        add
        {
            CompletionEventArgs? completionEventArgs;
            // Lock order is completedLock, then stateLock, the same as in Complete. Keep it that
            // way to avoid deadlock.
            using (completedLock.EnterScope())
            {
                using (stateLock.EnterScope())
                {
                    if (state == CommandState.Aborted)
                    {
                        completionEventArgs = CompletionEventArgs.Aborted;
                    }
                    else if (state == CommandState.Completed)
                    {
                        completionEventArgs = exception != null ? new CompletionEventArgs(exception) : CompletionEventArgs.Completed;
                    }
                    else
                    {
                        completionEventArgs = null;
                        completed += value;
                    }
                }
            }

            // A late subscriber is called once, synchronously, on the subscribing thread and
            // outside the locks. It is never stored.
            if (completionEventArgs != null)
            {
                value(this, completionEventArgs);
            }
        }
        remove
        {
            using (completedLock.EnterScope())
            {
                completed -= value;
            }
        }
    }

    /// <summary> Completes this instance. </summary>
    private void Complete()
    {
        // The handlers are taken and cleared under the lock, so each one fires at most once even
        // if Complete runs twice. They are invoked outside the lock.
        CompletionEventArgs? completionEventArgs;
        EventHandler<CompletionEventArgs>? handler = null;
        using (completedLock.EnterScope())
        {
            if (completed != null)
            {
                handler = completed;
                using (stateLock.EnterScope())
                {
                    if (state == CommandState.Completed)
                    {
                        completionEventArgs = exception != null
                            ? new CompletionEventArgs(exception)
                            : CompletionEventArgs.Completed;
                    }
                    else
                    {
                        completionEventArgs = CompletionEventArgs.Aborted;
                    }
                }

                completed = null;
            }
            else
            {
                completionEventArgs = null;
            }
        }

        if (completionEventArgs != null && handler != null)
        {
            handler(this, completionEventArgs);
        }

        if (cancellationTokenRegistration.HasValue)
        {
            cancellationTokenRegistration.Value.Dispose();
        }
    }

    /// <summary> Completes the given completion event arguments. </summary>
    /// <param name="completionEventArgs"> The completion event arguments. </param>
    internal void Complete(CompletionEventArgs completionEventArgs)
    {
        EventHandler<CompletionEventArgs>? handler = null;
        using (completedLock.EnterScope())
        {
            if (completed != null)
            {
                handler = completed;
                completed = null;
            }
        }

        handler?.Invoke(this, completionEventArgs);

        if (cancellationTokenRegistration.HasValue)
        {
            cancellationTokenRegistration.Value.Dispose();
        }
    }

    /// <summary> Attempts to enqueue. </summary>
    /// <returns> True if it succeeds, false if it fails. </returns>
    internal bool TryEnqueue()
    {
        using (stateLock.EnterScope())
        {
            var st = state;
            // Interrupting is accepted so that a command can be queued again while its current
            // pass unwinds.
            if (st != CommandState.Created && st != CommandState.Interrupting)
            {
                return false;
            }
            state = CommandState.InQueue;
        }
        return true;
    }

    /// <summary> Processes the given status. </summary>
    /// <param name="status"> The status. </param>
    /// <returns> An Exception. </returns>
    internal Exception? Process(WorkerStatus status)
    {
        using (stateLock.EnterScope())
        {
            // A command that was aborted, is already running or has completed is not executed, and
            // null is returned.
            if (state != CommandState.InQueue)
            {
                return null;
            }
            state = CommandState.Running;
        }

        var completionState = CommandState.Completed;
        try
        {
            // Once Execute has succeeded, a later pass after an interrupt does not run it again.
            // It only completes.
            if (processedWithoutException)
            {
                return null;
            }

            Execute(status);
            processedWithoutException = true;
            return null;
        }
        catch (CommandAbortedException)
        {
            completionState = CommandState.Aborted;
            return null;
        }
        catch (OperationCanceledException) when (CancellationToken.IsCancellationRequested)
        {
            completionState = CommandState.Aborted;
            return null;
        }
        catch (Exception e)
        {
            if (e.Data.IsReadOnly == false)
            {
                e.Data["RunInPlace"] = RunInPlace;
            }
            // Stored so that Completed subscribers receive a Faulted result carrying this
            // exception.
            exception = e;
            status.ReportException(e);
            return e;
        }
        finally
        {
            // Progress is forced to full. For example, a maximum of 0 becomes 1 and Progress is
            // set to 1.
            if (status.ProgressMaximum <= 0)
            {
                status.ProgressMaximum = 1;
            }
            status.Progress = status.ProgressMaximum;

            var complete = false;
            using (stateLock.EnterScope())
            {
                switch (state)
                {
                    case CommandState.Running:
                        state = completionState;
                        complete = true;
                        break;
                    case CommandState.Aborting:
                        state = CommandState.Aborted;
                        complete = true;
                        break;
                    // An interrupted command returns to the queue without raising Completed. It
                    // gets a new token source because the old one is already cancelled.
                    case CommandState.Interrupting:
                        state = CommandState.InQueue;
                        cancellationTokenSource = new();
                        break;
                }
            }

            if (complete)
            {
                Complete();
            }
        }
    }
}
