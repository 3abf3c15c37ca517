using System.Diagnostics;
using System.Globalization;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace RenriVel.Commands;

/// <summary> A default synchronization queue. </summary>
internal sealed class DefaultSynchronizationQueue : ISynchronizationQueue, IDisposable
{
    /// <summary> The background user interface queue. </summary>
    private const int BACKGROUND_UI_QUEUE = 3;

    /// <summary> The worker thread. </summary>
    private readonly Thread workerThread;

    /// <summary> The culture. </summary>
    private readonly CultureInfo culture;

    /// <summary> Signalled when the queue is stopping. </summary>
    private volatile ManualResetEvent stopEvent;

    /// <summary> Signalled to wake up the worker thread. </summary>
    private volatile AutoResetEvent wakeupEvent;

    /// <summary> The commands. </summary>
    private volatile LinkedList<Command>[] commands;

    /// <summary> The worker status. </summary>
    private readonly WorkerStatus workerStatus;

    /// <summary> The current command. </summary>
    private volatile Command? currentCommand;

    /// <summary> The current command queue. </summary>
    private volatile int currentCommandQueue;

    /// <summary> Context for the instance. </summary>
    private readonly static AsyncLocal<DefaultSynchronizationQueue?> contextInstance = new();

    /// <summary> The thread instance. </summary>
    /// <value> The thread instance. </value>
    [ThreadStatic]
    internal static DefaultSynchronizationQueue? threadInstance;

    /// <summary> Occurs when the worker thread waits for work. </summary>
    public event Func<WaitHandle[], int>? Idle;

    /// <summary> Gets or sets a value indicating whether the is disposing. </summary>
    /// <value> True if this object is disposing, false if not. </value>
    public bool IsDisposing { get; private set; }
    /// <summary> Gets or sets a value indicating whether the is disposed. </summary>
    /// <value> True if this object is disposed, false if not. </value>
    public bool IsDisposed { get; private set; }

    /// <summary> The run in place. </summary>
    private readonly AsyncLocal<Thread?> runInPlace = new();
    /// <summary> The run in place flow counter. </summary>
    private readonly AsyncLocal<int> inPlaceFlowCounter = new();
    /// <summary> Number of in place locals. </summary>
    private int inPlaceLocalCounter;

    /// <summary> A run in place disposable. </summary>
    private class RunInPlaceDisposable : IDisposable
    {
        /// <summary> The queue. </summary>
        private readonly DefaultSynchronizationQueue queue;
        /// <summary> The old value. </summary>
        private readonly Thread oldValue;

        /// <summary> Constructor. </summary>
        /// <param name="queue">    The queue. </param>
        /// <param name="oldValue"> The old value. </param>
        public RunInPlaceDisposable(DefaultSynchronizationQueue queue, Thread oldValue)
        {
            this.queue = queue;
            this.oldValue = oldValue;
        }

        /// <summary> Executes the operation. </summary>
        public void Dispose()
        {
            queue.runInPlace.Value = oldValue;
        }
    }

    /// <summary> Constructor. </summary>
    /// <param name="workerStatus"> The worker status. </param>
    /// <param name="name">         The name. </param>
    /// <param name="culture">      The culture. </param>
    /// <exception cref="ArgumentNullException"> Thrown when one or more required arguments are null. </exception>
    public DefaultSynchronizationQueue(WorkerStatus workerStatus, string name, CultureInfo culture)
    {
        // After an OutOfMemoryException, construction is retried once after a forced collection
        // with large-object-heap compaction. A second failure propagates.
        var oomRetry = true;
        while (true)
        {
            try
            {
                // Indexes 0 to 2 hold Foreground, ForegroundLow and Normal. Index 3 holds
                // background commands that have been prioritized, and index 4 holds everything
                // else.
                commands = [new LinkedList<Command>(), new LinkedList<Command>(), new LinkedList<Command>(), new LinkedList<Command>(), new LinkedList<Command>()];
                // The worker thread has a 128 KB stack.
                workerThread = new Thread(ThreadWorker, 128 * 1024) { Name = name };
                wakeupEvent = new(false);
                stopEvent = new(false);
                this.workerStatus = workerStatus ?? throw new ArgumentNullException(nameof(workerStatus));
                this.culture = culture;
                workerThread.Start();
            }
            catch (OutOfMemoryException) when (oomRetry)
            {
                oomRetry = false;
                System.Runtime.GCSettings.LargeObjectHeapCompactionMode =
                    System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;
                GC.Collect();
                continue;
            }

            break;
        }
    }

    /// <summary> Releases the resources. </summary>
    public void Dispose()
    {
        var abortCommands = new List<Command>();
        lock (commands)
        {
            // Later calls return once the worker thread has finished.
            if (IsDisposed)
            {
                return;
            }

            if (!IsDisposing)
            {
                IsDisposing = true;
                var serviceCommand = currentCommand;
                //1. abort current command
                if (serviceCommand != null)
                {
                    abortCommands.Add(serviceCommand);
                }
                //2. abort all commands in the queue
                _ = stopEvent.Set();
                for (var i = 0; i < commands.Length; i++)
                {
                    abortCommands.AddRange(commands[i]);
                    commands[i].Clear();
                }
            }
        }
        // Aborts run outside the lock because they raise Completed handlers.
        foreach (var command in abortCommands)
        {
            command.Abort();
        }
        // From the worker thread or an in-place flow, Join would wait on the current thread
        // itself, so it is skipped.
        if (!CanRunInPlace)
        {
            workerThread.Join();
        }
    }

    /// <summary> Occurs when an unhandled exception is encountered. </summary>
    public event EventHandler<CommandExceptionEventArgs>? UnhandledException;

    /// <summary> Gets the queue. </summary>
    /// <param name="priority"> The priority. </param>
    /// <returns> An int. </returns>
    private static int GetQueue(OperationPriority priority)
    {
        // Queue 3 is never returned here. Commands reach it only through
        // PrioritizeBackgroundCommand.
        return priority switch
        {
            OperationPriority.Foreground => 0,
            OperationPriority.ForegroundLow => 1,
            OperationPriority.Normal => 2,
            _ => 4,
        };
    }

    /// <summary> Self test of priorities. </summary>
    [Conditional("DEBUG")]
    private void SelfTestOfPriorities()
    {
        // Compiled only in DEBUG builds. It calls GetQueue for every priority value.
        foreach (var priority in Enum.GetValues(typeof(OperationPriority)))
        {
            _ = GetQueue((OperationPriority)priority);
        }
    }

    /// <summary> Interrupt command. </summary>
    private void InterruptCommand()
    {
        // Caller holds lock(commands) and has checked currentCommand for null. Only interruptible
        // commands are requeued.
        var currentCommand = this.currentCommand;
        if (currentCommand.TryInterrupt())
        {
            if (IsDisposing)
            {
                currentCommand.Abort();
            }
            else
            {
                // The command goes back to the front of its own queue so it resumes before later
                // commands of the same priority.
                commands[currentCommandQueue].AddFirst(currentCommand);
                _ = wakeupEvent.Set();
            }
        }
    }

    /// <summary> Executes the run in place operation. </summary>
    /// <returns> An IDisposable. </returns>
    public IDisposable RunInPlace()
    {
        // Marks the current async flow as allowed to run commands in place. Disposing the result
        // restores the previous value.
        var previous = runInPlace.Value;
        runInPlace.Value = Thread.CurrentThread;
        return new RunInPlaceDisposable(this, previous);
    }

    /// <summary> Gets a value indicating whether this instance can run in place. </summary>
    /// <value> True if this instance can run in place, false if not. </value>
    public bool CanRunInPlace => threadInstance == this || runInPlace.Value == Thread.CurrentThread;

    /// <summary> Adds a command. </summary>
    /// <param name="command"> The command. </param>
    public void AddCommand(Command command)
    {
        AddCommand(command, OperationPriority.Normal);
    }

    /// <summary> Adds a command to 'priority' and run in place = default. </summary>
    /// <param name="command">  The command. </param>
    /// <param name="priority"> The priority. </param>
    /// <param name="runInPlace"> True to run in place; when not given, every priority but background runs in place. </param>
    public void AddCommand(Command command, OperationPriority priority, bool? runInPlace = default)
    {
        // When runInPlace is not given, every priority except Background runs in place.
        runInPlace ??= priority != OperationPriority.Background;
        if (runInPlace.Value && CanRunCommandInPlace())
        {
            command.RunInPlace = true;

            // threadInstance is set for the duration of the call so that commands added from
            // inside this one also run in place. It is cleared only by the call that set it.
            var wereLostThread = threadInstance == null;
            threadInstance ??= this;

            try
            {
                if (!command.TryEnqueue())
                {
                    return;
                }

                if (IsDisposing)
                {
                    command.Abort();
                    return;
                }

                var runningCommand = currentCommand;
                // When the running command has already finished, there is no status to save and
                // restore.
                if (runningCommand != null && runningCommand.IsCompleted())
                {
                    RunCommand();
                    return;
                }

                // The in-place command shares workerStatus with the command that is running, so
                // that command's status is saved here and restored afterwards.
                var currentProgressMaximum = workerStatus.ProgressMaximum;
                var currentProgressType = workerStatus.ProgressType;
                var currentStatusType = workerStatus.StatusType;
                var currentProgress = workerStatus.Progress;
                var currentCaption = workerStatus.Caption;
                var currentDetail = workerStatus.Detail;

                if (runningCommand != null)
                {
                    // For services, link to the service's cancellation token
                    using var _ = runningCommand.CancellationToken.Register(command.Abort);
                    RunCommand();
                }
                else
                {
                    RunCommand();
                }

                workerStatus.InitStatus(currentProgress, currentProgressMaximum, currentStatusType, currentProgressType, currentCaption, currentDetail);
            }
            finally
            {
                if (wereLostThread)
                {
                    threadInstance = null;
                }
                lock (inPlaceFlowCounter)
                {
                    // Undoes the increment made in CanRunCommandInPlace and brings this flow's
                    // copy back in line with the shared depth.
                    inPlaceFlowCounter.Value = --inPlaceLocalCounter;
                }
            }
        }
        else
        {
            if (!command.TryEnqueue())
            {
                return;
            }

            bool abort;
            lock (commands)
            {
                abort = IsDisposing;
                if (!abort)
                {
                    var q = GetQueue(priority);
                    commands[q].AddLast(command);

                    //check BACKGROUND_UI_QUEUE task running
                    if (currentCommand != null && currentCommandQueue > q)
                    {
                        InterruptCommand();
                    }
                }
            }

            // The abort is raised outside the lock because it runs Completed handlers.
            if (abort)
            {
                command.Abort();

            }
            else
            {
                _ = wakeupEvent.Set();
            }
        }

        bool CanRunCommandInPlace()
        {
            if (threadInstance != this && this.runInPlace.Value != Thread.CurrentThread)
            {
                return false;
            }

            var runningCommand = currentCommand;
            if (runningCommand != null && runningCommand.IsCompleted())
            {
                //Ordinary command cannot be executed inplace when the service is in the phase of completion
                return false;
            }

            lock (inPlaceFlowCounter)
            {
                // inPlaceLocalCounter is the shared nesting depth, and inPlaceFlowCounter is this
                // flow's copy of it. A call runs in place only from the innermost flow. Example:
                // the first call takes both to 1, and a nested call sees 1 == 1 and takes both to
                // 2. A parallel flow still holding 1 while the depth is 2 is refused, and its
                // command is queued instead.
                if (inPlaceFlowCounter.Value != inPlaceLocalCounter)
                {
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                    return false;
                }
                inPlaceFlowCounter.Value = ++inPlaceLocalCounter;
            }

            return true;
        }

        void RunCommand()
        {
            var retryAttempt = 0;

            // Retry calls Process again with a higher attempt number, and Ignore stops. Any other
            // action rethrows to the caller with the original stack trace. Disposal ends the loop.
            while (!IsDisposing)
            {
                var e = command.Process(workerStatus);
                if (e == null)
                {
                    break;
                }

                var args = new CommandExceptionEventArgs(e, retryAttempt);
                UnhandledException?.Invoke(this, args);

                if (args.Action == CommandExceptionAction.Retry)
                {
                    retryAttempt++;
                    continue;
                }
                if (args.Action == CommandExceptionAction.Ignore)
                {
                    break;
                }
                else //if ( args.Action == CommandExceptionAction.Abort )
                {
                    ExceptionDispatchInfo.Capture(e).Throw();
                    break;
                }
            }
        }
    }

    /// <summary> Prioritize background command. </summary>
    /// <param name="command"> The command. </param>
    /// <returns> True if it succeeds, false if it fails. </returns>
    public bool PrioritizeBackgroundCommand(Command command)
    {
        if (command == null)
        {
            return false;
        }

        lock (commands)
        {
            if (IsDisposing)
            {
                return false;
            }

            const int BACKGROUND_UI_QUEUE = 3;

            var normalQueue = GetQueue(OperationPriority.Background);

            // A running background command is only relabelled. It is not interrupted or moved.
            if (currentCommand == command)
            {
                if (currentCommandQueue == normalQueue)
                {
                    currentCommandQueue = BACKGROUND_UI_QUEUE;
                    return true;
                }
                return false;
            }

            var node = commands[normalQueue].Find(command) ?? commands[BACKGROUND_UI_QUEUE].Find(command);

            if (node != null)
            {
                _ = node.List.Remove(command);

                // A running command from queue 3 or 4 is interrupted and put back at the front of
                // its own queue, so the prioritized command starts next.
                if (currentCommand != null && currentCommandQueue <= normalQueue && currentCommandQueue >= BACKGROUND_UI_QUEUE && currentCommand.TryInterrupt())
                {
                    commands[currentCommandQueue].AddFirst(currentCommand);
                }

                commands[BACKGROUND_UI_QUEUE].AddFirst(command);
                _ = wakeupEvent.Set();
                return true;
            }
        }
        return false;
    }

    /// <summary> Deprioritize background command. </summary>
    /// <param name="command"> The command. </param>
    /// <returns> True if it succeeds, false if it fails. </returns>
    public bool DeprioritizeBackgroundCommand(Command command)
    {
        if (command == null)
        {
            return false;
        }

        lock (commands)
        {
            if (IsDisposing)
            {
                return false;
            }

            const int BACKGROUND_UI_QUEUE = 3;

            var normalQueue = GetQueue(OperationPriority.Background);
            if (currentCommand == command)
            {
                //if task is running, but priorized it is also in BACKGROUND_UI_QUEUE
                if (currentCommandQueue == BACKGROUND_UI_QUEUE)
                {
                    if (commands[BACKGROUND_UI_QUEUE].First?.Value != null)
                    {
                        if (currentCommand.TryInterrupt(out var wasAlreadyInterrupting))
                        {
                            commands[normalQueue].AddFirst(currentCommand);
                            _ = wakeupEvent.Set();
                            return true;
                        }
                        return wasAlreadyInterrupting;
                    }
                    //task is processed alone, deprioritizing only switch the flag
                    currentCommandQueue = normalQueue;
                    return true;
                }
                return false;
            }

            // A queued command moves from queue 3 to the front of queue 4. Returns false when the
            // command is in neither place.
            if (commands[BACKGROUND_UI_QUEUE].Find(command) != null)
            {
                _ = commands[BACKGROUND_UI_QUEUE].Remove(command);
                commands[normalQueue].AddFirst(command);
                _ = wakeupEvent.Set();
                return true;
            }
        }
        return false;
    }

    /// <summary> Gets or sets information describing the culture. </summary>
    /// <value> Information describing the culture. </value>
    public CultureInfo Culture
    {
        // Queued as a command so the UI culture changes on the thread that runs it. From the
        // worker thread or an in-place flow, that thread is the caller's own. The getter keeps
        // returning the constructor's culture.
        set => AddCommand(new CultureChangeCommand(value));
        get => culture;
    }

    /// <summary> A culture change command. </summary>
    private class CultureChangeCommand : Command
    {
        /// <summary> Information describing the culture. </summary>
        private readonly CultureInfo culture;

        /// <summary> Constructor. </summary>
        /// <param name="culture"> The culture. </param>
        public CultureChangeCommand(CultureInfo culture)
        {
            this.culture = culture;
        }

        /// <summary> Executes the given status. </summary>
        /// <param name="status"> The status. </param>
        public override void Execute(WorkerStatus status)
        {
            Thread.CurrentThread.CurrentUICulture = culture;
        }
    }

    /// <summary> Idle wait. </summary>
    /// <param name="waitHandles"> The wait handles. </param>
    /// <returns> An int. </returns>
    private int IdleWait(WaitHandle[] waitHandles)
    {
        // An Idle handler replaces the wait and must return a WaitAny-style index, where 0 means
        // wake-up and 1 means stop.
        return Idle is { } evt ? evt.Invoke(waitHandles) : WaitHandle.WaitAny(waitHandles);
    }

    /// <summary> Dequeue next command. </summary>
    /// <returns> True if it succeeds, false if it fails. </returns>
    private bool DequeueNextCommand()
    {
        // Caller holds lock(commands). The first non-empty list wins, so a lower index always runs
        // before a higher one.
        for (var i = 0; i < commands.Length; i++)
        {
            if (commands[i].Count > 0)
            {
                currentCommand = commands[i].First?.Value;
                currentCommandQueue = i;
                commands[i].RemoveFirst();
                return true;
            }
        }
        return false;
    }

    /// <summary> Thread worker. </summary>
    /// <param name="threadData"> Information describing the thread. </param>
    private void ThreadWorker(object? threadData)
    {
        try
        {
            ThreadWorkerCore(threadData);
        }
        finally
        {
            // Runs whether the loop ended normally or threw. IsDisposed is set under the same lock
            // that Dispose checks.
            lock (commands)
            {
                wakeupEvent.Close();
                stopEvent.Close();
                IsDisposed = true;
            }
        }
    }

    /// <summary> Thread worker core. </summary>
    /// <param name="threadData"> Information describing the thread. </param>
    private void ThreadWorkerCore(object? threadData)
    {
        var events = new WaitHandle[] { wakeupEvent, stopEvent };

        // Commands added from this thread run in place instead of being queued behind the current
        // one.
        threadInstance = this;
        contextInstance.Value = this;

        Thread.CurrentThread.CurrentUICulture = culture;

        while (IdleWait(events) == 0)
        {
            // Monitor is used directly because the lock is released while a command runs and taken
            // again before currentCommand is cleared.
            Monitor.Enter(commands);
            // Wake-up and stop can both be signalled. Stop wins, and the loop ends at the next
            // wait.
            if (!stopEvent.WaitOne(0, false))
            {
                while (DequeueNextCommand())
                {
                    var command = currentCommand;
                    Monitor.Exit(commands);

                    for (var retryAttempt = 0; ; retryAttempt++)
                    {
                        var e = command.Process(workerStatus);
                        if (e == null)
                        {
                            break;
                        }

                        var args = new CommandExceptionEventArgs(e, retryAttempt);
                        UnhandledException?.Invoke(this, args);

                        // During disposal the thread exits at once.
                        if (IsDisposing)
                        {
                            //Aborting
                            return;
                        }
                        if (args.Action == CommandExceptionAction.Retry)
                        {
                            // When TryEnqueue refuses, the next Process call finds the command not
                            // queued, returns null and ends the loop.
                            if (command.TryEnqueue())
                            {
                                continue;
                            }
                        }
                        else if (args.Action == CommandExceptionAction.Ignore)
                        {
                            break;
                        }
                        else //if ( args.Action == CommandExceptionAction.Abort )
                        {

                            // An abort clears every queue. The commands are aborted outside the
                            // lock because that raises their Completed handlers.
                            List<Command> commands2;
                            lock (commands)
                            {
                                //All commands from queue are Aborted
                                commands2 = [];
                                for (var i = 0; i < commands.Length; i++)
                                {
                                    commands2.AddRange(commands[i]);
                                    commands[i].Clear();
                                }
                            }

                            foreach (var command2 in commands2)
                            {
                                command2.Abort();
                            }

                            break;
                        }
                    }

                    Monitor.Enter(commands);
                    // Cleared under the lock so that Dispose and the prioritizing methods never
                    // see a finished command as the current one.
                    currentCommand = null;
                }
            }

            Monitor.Exit(commands);
        }
    }
}
