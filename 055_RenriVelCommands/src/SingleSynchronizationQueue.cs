/*
 * Runs commands from many logical queues on one shared background worker thread, which the first
 * CreateQueue call starts. Queues live in `queues`, a list of groups sorted by descending
 * CalcPriorityWeight, and each queue keeps one linked list per priority slot. AddCommand either
 * runs a command directly on the calling thread (in place) or appends it to a slot list and
 * signals wakeupEvent. ThreadWorker then waits in IdleWait, takes the next command with
 * DequeueNextCommand under _lock, and runs it outside the lock. currentCommand,
 * currentCommandQueue and currentCommandQueuePriority describe the running command; SetPriorities,
 * AddCommand and ReprioritizeCommand compare against them to decide whether to interrupt it and
 * push it back to the head of its list.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime;
using System.Runtime.ExceptionServices;

namespace RenriVel.Commands;

/// <summary>
/// Single threaded implementation of <see cref="ISynchronizationQueueFactory"/> - single worker thread is created and shared between all queues.
/// </summary>
public class SingleSynchronizationQueue(ICommandExecutionTracker commandExecutionTracker) : ISynchronizationQueueFactory
{
    private readonly Lock _lock = new();
    /// <summary>
    /// Outer list is ordered by descending weight, and each inner list holds queues of equal
    /// weight. CreateQueue and SetPriorities keep this order, and DisposeQueue drops inner lists
    /// that become empty, so CreateQueue can read q[0].
    /// </summary>
    private List<List<SynchronizationQueue>> queues = new List<List<SynchronizationQueue>>();
    private Thread? workerThread;
    private CultureInfo? culture;
    /// <summary>
    /// When WaitAny reports this event (index 1), the worker loop ends.
    /// </summary>
    private volatile ManualResetEvent? stopEvent;
    /// <summary>
    /// Set whenever a command is queued or pushed back, and reset by IdleWait after each wait, so
    /// the worker sleeps until the next Set.
    /// </summary>
    private volatile ManualResetEvent? wakeupEvent;
    /// <summary>
    /// Reused buffer that only IdleWait, on the worker thread, touches.
    /// </summary>
    private List<Task> idleTasks = new List<Task>();
    private volatile Command? currentCommand;
    /// <summary>
    /// Slot index from GetQueue (0 = Foreground ... 3 = Background) of the list the running command
    /// came from. A lower index is more urgent.
    /// </summary>
    private volatile int currentCommandQueuePriority;
    private volatile SynchronizationQueue? currentCommandQueue;
    private string? priorityQueueId;
    private string? priorityQueueGroupId;
    private int priorityQueueGroupFlags;
    /// <summary>
    /// Thread that opened a RunInPlace scope in the current async flow; commands added from that
    /// thread may run in place.
    /// </summary>
    private readonly AsyncLocal<Thread?> runInPlace = new();
    /// <summary>
    /// Nesting depth of in-place runs as seen by the current async flow. It is paired with
    /// inPlaceLocalCounter: CanRunInPlaceOnQueue raises both, and AddCommand's finally lowers both.
    /// </summary>
    private readonly AsyncLocal<int> inPlaceFlowCounter = new();
    private int inPlaceLocalCounter;

    /// <summary>
    /// Callback for sending log messages on queue reprioritization.
    /// </summary>
    public Action<string>? ReprioritizationLogger { get; set; }

    /// <summary>
    /// Per-thread owner marker. ThreadWorker sets it for the worker's lifetime, and an in-place run
    /// on another thread sets it for that run's duration.
    /// </summary>
    [ThreadStatic]
    internal static SingleSynchronizationQueue? threadInstance;
    private static AsyncLocal<SingleSynchronizationQueue?> contextInstance = new();

    /// <inheritdoc/>
    public void SetPriorities(string? id = null, string? groupId = null, int flags = 0)
    {
        lock (_lock)
        {
            // Regroups and checks for interruption only when one of the three settings actually
            // changes.
            if (priorityQueueId != id || priorityQueueGroupId != groupId ||
                priorityQueueGroupFlags != flags)
            {
                priorityQueueId = id;
                priorityQueueGroupId = groupId;
                priorityQueueGroupFlags = flags;

                // Flattens every group, regroups by the new weight and sorts heaviest first, so
                // DequeueNextCommand scans preferred queues earlier.
                queues = queues.SelectMany(ql => ql).GroupBy(q => CalcPriorityWeight(q))
                    .OrderByDescending(g => g.Key)
                    .Select(g => g.ToList()).ToList();

                // Interruption is considered only when a command is running and some other command
                // is waiting.
                if (currentCommand is not null && TryPeekNextCommand(out var nextQueue, out var nextCommand, out var nextPriority))
                {
                    if (currentCommandQueue is not null && nextQueue != currentCommandQueue)
                    {
                        // Preempts when the waiting queue is heavier, or equally heavy with a
                        // smaller slot index. Example: current weight 10 at slot 2 and next weight
                        // 10 at slot 0 gives an interrupt.
                        if ((CalcPriorityWeight(currentCommandQueue) < CalcPriorityWeight(nextQueue))
                            || (CalcPriorityWeight(currentCommandQueue) == CalcPriorityWeight(nextQueue)
                            && currentCommandQueuePriority > nextPriority))
                        {
                            if (InterruptCommand())
                            {
                                ReprioritizationLogger?.Invoke($"Interrupted current command on queue {currentCommandQueue.Id}/{currentCommandQueue.Name} because queue {nextQueue.Id}/{nextQueue.Name} was prioritized");
                            }
                            else
                            {
                                ReprioritizationLogger?.Invoke($"Failed to interrupt current command on queue {currentCommandQueue.Id}/{currentCommandQueue.Name} because queue {nextQueue.Id}/{nextQueue.Name} was prioritized");
                            }
                        }
                    }
                }
            }
        }
    }

    /// <inheritdoc/>
    public ISynchronizationQueue CreateQueue(string? id, string? groupId, int groupFlags, WorkerStatus workerStatus, string? name, CultureInfo? culture)
    {
        lock (_lock)
        {
            // The first CreateQueue call also fixes the worker's UI culture, because the culture
            // passed to later calls is not stored.
            if (workerThread is null)
            {
                // `attempt` is true only on the first pass, and the exception filter catches only
                // then, so at most one retry follows a compaction.
                for (var attempt = true;; attempt = false)
                {
                    try
                    {
                        #pragma warning disable CA1416 // This call site is reachable on all platforms. 'Thread.Thread(ThreadStart, int)' is unsupported on: 'browser', 'ios', 'maccatalyst', 'tvos'
                        // Background thread with a 128 KB stack, so it does not keep the process
                        // alive.
                        workerThread = new Thread(ThreadWorker, 128 * 1024)
                        {
                            Name = nameof(SingleSynchronizationQueue),
                            IsBackground = true
                        };
                        #pragma warning restore CA1416
                        // The events are created before Start because ThreadWorker reads them at
                        // once.
                        wakeupEvent = new ManualResetEvent(false);
                        stopEvent = new ManualResetEvent(false);
                        this.culture = culture;
                        workerThread.Start();
                        break;
                    }
                    catch (OutOfMemoryException) when (attempt)
                    {
                        // if we are out of memory, compact the large object heap and try again
                        GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                        GC.Collect();
                    }
                }
            }

            var query = new SynchronizationQueue(id, groupId, groupFlags, workerStatus, name, this);
            var weight = CalcPriorityWeight(query);
            var res = false;
            // Walks the groups heaviest first. The new queue goes before the first lighter group,
            // joins an equal group, or is appended last. Example: weights [110, 10, 0] and new
            // weight 11 gives a new group at index 1.
            for (var qi = 0; qi < queues.Count; qi++)
            {
                var q = queues[qi];
                var iweight = CalcPriorityWeight(q[0]);
                if (iweight < weight)
                {
                    queues.Insert(qi, new List<SynchronizationQueue>() { query });
                    res = true;
                    break;
                }
                else if (iweight == weight)
                {
                    q.Add(query);
                    res = true;
                    break;
                }
            }

            if (!res)
                queues.Add(new List<SynchronizationQueue>() { query });

            return query;
        }
    }

    /// <inheritdoc/>
    public bool IsThisQueueThread(ISynchronizationQueue queue)
    {
        // Uses the current thread's marker, so any thread without one gets false.
        return threadInstance is not null && threadInstance.queues.Any(qg => qg.Contains<ISynchronizationQueue>(queue));
    }

    /// <inheritdoc/>
    public bool IsThisQueueThread()
    {
        return threadInstance is not null;
    }

    private void AddCommand(SynchronizationQueue queue, Command command)
    {
        AddCommand(queue, command, OperationPriority.Normal);
    }

    private void AddCommand(SynchronizationQueue queue, Command command, OperationPriority priority, bool? runInPlace = null)
    {
        // When the caller does not choose, in-place is picked only if the running command came
        // from this same queue at slot 0 and the new command is not Background.
        if (runInPlace is null)
        {
            lock (_lock)
            {
                if (currentCommand is not null && currentCommandQueue == queue &&
                    currentCommandQueuePriority == 0)
                {
                    runInPlace = priority != OperationPriority.Background;
                }
            }
        }

        // Even when requested, in-place happens only if CanRunInPlaceOnQueue agrees; otherwise the
        // command is queued.
        if (runInPlace == true && CanRunInPlaceOnQueue())
        {
            command.RunInPlace = true;
            // Marks a non-worker caller as this instance's thread for the run, so commands added
            // from inside the running command also run in place. The finally clears the marker.
            var createThreadInstance = threadInstance is null;
            if (createThreadInstance)
                threadInstance = this;
            try
            {
                if (!command.TryEnqueue())
                    return;

                // A disposing queue gets no new work, so the command is aborted instead.
                if (queue.IsDisposing)
                {
                    command.Abort();
                    return;
                }

                // Capture context state that may get changed after the command is being added
                WorkerStatus ws = queue.workerStatus;
                // If the running command has already completed, the status snapshot and
                // cancellation link are skipped.
                if (currentCommand != null && currentCommand.IsCompleted())
                {
                    // ignore loop-around of queue here
                    ProcessInPlaceCommand(ws);
                }
                else
                {
                    // Snapshots the shared worker status, and InitStatus restores it afterwards,
                    // so progress reported by the nested command does not remain on the queue's
                    // status.
                    var oldMax = ws.ProgressMaximum;
                    var oldPt = ws.ProgressType;
                    var oldSt = ws.StatusType;
                    var oldPg = ws.Progress;
                    var oldCaption = ws.Caption;
                    var oldDetail = ws.Detail;
                    if (currentCommand != null)
                    {
                        // Cancelling the running outer command also aborts this nested one. The
                        // registration is removed when the block exits.
                        using var d = currentCommand.CancellationToken.Register(command.Abort);
                        ProcessInPlaceCommand(ws);
                    }
                    else
                    {
                        ProcessInPlaceCommand(ws);
                    }

                    ws.InitStatus(oldPg, oldMax, oldSt, oldPt, oldCaption, oldDetail);
                }
            }
            finally
            {
                if (createThreadInstance)
                    threadInstance = null;
                // Lowers the depth raised in CanRunInPlaceOnQueue. This runs only on the in-place
                // path, where that increment happened.
                lock (inPlaceFlowCounter)
                    inPlaceFlowCounter.Value = --inPlaceLocalCounter;
            }

            // Runs the command on the calling thread. An error is rethrown to the caller with its
            // original stack, unless there is no running queue or it is disposing, in which case
            // the error is dropped.
            void ProcessInPlaceCommand(WorkerStatus ws)
            {

                for (var retries = 0;; retries++)
                {
                    commandExecutionTracker.BeforeStart(command, ws, true);
                    var error = command.Process(ws);
                    if (error is null)
                        break;
                    if (currentCommandQueue?.IsDisposing != false)
                        break;
                    ExceptionDispatchInfo.Capture(error).Throw();
                    return;
                }
            }
        }
        else
        {
            if (!command.TryEnqueue())
                return;

            lock (_lock)
            {
                if (queue.IsDisposing)
                {
                    command.Abort();
                    return;
                }

                // Maps the priority to a slot index; the command joins the tail of that slot's
                // list.
                var intPriority = GetQueue(priority);
                queue.commands[intPriority].AddLast(command);

                if (currentCommand != null)
                {
                    // A running command with no queue is compared only by slot index.
                    if (currentCommandQueue == null && currentCommandQueuePriority > intPriority)
                    {
                        if (InterruptCommand())
                        {
                            ReprioritizationLogger?.Invoke($"Interrupted current command on null queue because new command was added with higher priority");
                        }
                        else
                        {
                            ReprioritizationLogger?.Invoke($"Failed to interrupt current command on null queue because new command was added with higher priority");
                        }
                    }
                    else if (currentCommandQueue == queue && currentCommandQueuePriority > intPriority)
                    {
                        // Same queue with a more urgent slot: interrupts without logging.
                        InterruptCommand();
                    }
                    else if (currentCommandQueue != null)
                    {
                        // Different queues: a heavier queue preempts; with equal weight, the slot
                        // index decides.
                        var currentPriority = CalcPriorityWeight(currentCommandQueue);
                        var queuePriority = CalcPriorityWeight(queue);

                        if (currentPriority < queuePriority)
                        {
                            if (InterruptCommand())
                            {
                                ReprioritizationLogger?.Invoke($"Interrupted current command on queue {currentCommandQueue.Id}/{currentCommandQueue.Name} because new command was added to queue {queue.Id}/{queue.Name} with higher priority");
                            }
                            else
                            {
                                ReprioritizationLogger?.Invoke($"Failed to interrupt current command on queue {currentCommandQueue.Id}/{currentCommandQueue.Name} because new command was added to queue {queue.Id}/{queue.Name} with higher priority");
                            }
                        }
                        else if (currentPriority == queuePriority && currentCommandQueuePriority > intPriority)
                        {
                            if (InterruptCommand())
                            {
                                ReprioritizationLogger?.Invoke($"Interrupted current command on queue {currentCommandQueue.Id}/{currentCommandQueue.Name} because new command with higher priority was added to queue {queue.Id}/{queue.Name}");
                            }
                            else
                            {
                                ReprioritizationLogger?.Invoke($"Failed to interrupt current command on queue {currentCommandQueue.Id}/{currentCommandQueue.Name} because new command with higher priority was added to queue {queue.Id}/{queue.Name}");
                            }
                        }
                    }
                }

                // Wakes the worker whether or not an interrupt happened.
                wakeupEvent?.Set();
            }
        }

        // Allows in-place execution either when the caller is this instance's marked thread (the
        // worker or an ongoing in-place run) or when it is inside a RunInPlace scope on this
        // thread.
        bool CanRunInPlaceOnQueue()
        {
            // Iterative build-up on this thread - fast path (includes nested build-ups via other queues)
            if (threadInstance == this)
            {
                // safety countermeasure - check if it's possible to run command on the same thread
                var cc = currentCommand;
                // A completed running command means the caller is not inside it, so in-place is
                // refused.
                if (cc != null && cc.IsCompleted())
                {
                    return false;
                }

                // check if we are in RunInPlace lambda (maybe in async flow)
                lock (inPlaceFlowCounter)
                {
                    // check if we are not in sub-queue RunInPlace
                    if (inPlaceFlowCounter.Value != inPlaceLocalCounter)
                    {
                        if (Debugger.IsAttached)
                            Debugger.Break();
                        return false;
                    }

                    inPlaceFlowCounter.Value = ++inPlaceLocalCounter;
                }

                return true;
            }

            if (this.runInPlace.Value == Thread.CurrentThread)
            {
                var cc = currentCommand;
                if (cc != null && cc.IsCompleted())
                {
                    return false;
                }

                lock (inPlaceFlowCounter)
                {
                    inPlaceFlowCounter.Value = ++inPlaceLocalCounter;
                }

                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Returns true when the running command was interrupted. It is then aborted if its queue is
    /// disposing or the worker has no wake event; otherwise it goes back to the head of its slot
    /// list so it runs first from that slot. If TryInterrupt fails, the returned value is its error
    /// flag.
    /// </summary>
    private bool InterruptCommand()
    {
        if (currentCommandQueue is null)
            return false;

        if (currentCommand!.TryInterrupt(out var hasError))
        {
            if (currentCommandQueue.IsDisposing || wakeupEvent is null)
            {
                currentCommand.Abort();
            }
            else
            {
                currentCommandQueue.commands[currentCommandQueuePriority].AddFirst(currentCommand!);
                wakeupEvent.Set();
            }

            return true;
        }

        return hasError;
    }

    /// <summary>
    /// Used with Background priority (slot 3). If the command is running, only its recorded slot
    /// changes. Otherwise it is found in any list and moved to the front of the target slot, and
    /// the running command is interrupted and pushed back when its slot is not more urgent.
    /// </summary>
    private bool ReprioritizeCommand(Command command, OperationPriority priority)
    {
        using (_lock.EnterScope())
        {
            if (currentCommandQueue is not null && currentCommandQueue.IsDisposing || wakeupEvent is null)
                return false;

            if (queues.Count == 0)
                return false;

            if (currentCommand == command)
            {
                var intPrio = GetQueue(priority);
                if (currentCommandQueuePriority != intPrio)
                {
                    currentCommandQueuePriority = intPrio;
                    return true;
                }

                return false;
            }
            
            // Searches group by group, each slot in turn across a group's queues, and stops at the
            // first match.
            foreach (var ql in queues)
            {
                for (int i = 0; i < SynchronizationQueue.PRIORITIES_COUNT; i++)
                {
                    foreach (var q in ql)
                    {
                        var list = q.commands;
                        var node = list[i].Find(command);
                        if (node != null)
                        {
                            var intPrio = GetQueue(priority);
                            list[i].Remove(node);

                            if (currentCommand is not null && currentCommandQueue is not null &&
                                currentCommandQueuePriority >= intPrio)
                            {
                                if (currentCommand.TryInterrupt())
                                    currentCommandQueue.commands[currentCommandQueuePriority].AddFirst(currentCommand);
                            }

                            list[intPrio].AddFirst(node.Value);
                            wakeupEvent!.Set();
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Marks the queue disposing under the lock so later AddCommand calls abort instead of
    /// queueing. It aborts the queue's running command, drains all slot lists and removes the queue
    /// from its group, then aborts the drained commands outside the lock.
    /// </summary>
    private void DisposeQueue(SynchronizationQueue queue)
    {
        var cs = new List<Command>();
        Command? cc = null;
        lock (_lock)
        {
            if (queue.IsDisposing)
                return;

            queue.IsDisposing = true;
            if (currentCommandQueue == queue)
            {
                cc = currentCommand;
                cc?.Abort();
            }

            for (var i = 0; i < queue.commands.Length; i++)
            {
                cs.AddRange(queue.commands[i]);
                queue.commands[i].Clear();
            }

            for (var i = 0; i < queues.Count; i++)
            {
                var ql = queues[i];
                if (ql.Remove(queue))
                {
                    // An emptied group is dropped so no inner list stays empty.
                    if (ql.Count == 0)
                        queues.RemoveAt(i);
                    break;
                }
            }
        }

        foreach (var c in cs)
        {
            c.Abort();
        }

        // Waits for the aborted running command to finish, except when the caller is the worker or
        // inside a RunInPlace scope, where waiting could block on the caller itself.
        if (cc is not null && !CanRunInPlace)
            cc.Wait();
        queue.IsDisposed = true;
    }

    /// <inheritdoc/>
    public IDisposable RunInPlace()
    {
        // Saves the previous owner and restores it on dispose, so nested scopes unwind correctly.
        var prev = runInPlace.Value;
        runInPlace.Value = Thread.CurrentThread;
        return new RunInPlaceDisposable(this, prev);
    }

    /// <inheritdoc/>
    public bool CanRunInPlace
    {
        get
        {
            return threadInstance == this || runInPlace.Value == Thread.CurrentThread;
        }
    }

    /// <summary>
    /// Per-queue state: one linked list per priority slot plus the worker status used when running
    /// its commands. All scheduling calls are delegated to the owning instance.
    /// </summary>
    private class SynchronizationQueue : ISynchronizationQueue
    {
        public volatile LinkedList<Command>[] commands;
        public readonly WorkerStatus workerStatus;
        private readonly SingleSynchronizationQueue root;
        public bool IsDisposing { get; internal set; }
        public bool IsDisposed { get; internal set; }

        public event Func<WaitHandle[], int>? Idle;

        public string? Id { get; private set; }
        public string? GroupId { get; }
        public int GroupFlags { get; }
        public string? Name { get; private set; }

        public SynchronizationQueue(string? id, string? groupId, int groupFlags, WorkerStatus workerStatus, string? name, SingleSynchronizationQueue root)
        {
            Id = id;
            GroupId = groupId;
            GroupFlags = groupFlags;
            Name = name;
            this.root = root;
            this.workerStatus = workerStatus ?? throw new ArgumentNullException(nameof(workerStatus));
            commands = new LinkedList<Command>[PRIORITIES_COUNT];
            for (var i = 0; i < PRIORITIES_COUNT; i++)
            {
                commands[i] = new LinkedList<Command>();
            }
        }

        /// <summary>
        /// Number of OperationPriority values; it sizes each queue's slot array and bounds the slot
        /// scans.
        /// </summary>
        public static int PRIORITIES_COUNT = Enum.GetValues<OperationPriority>().Length;

        public void Dispose()
        {
            root.DisposeQueue(this);
        }

        public event EventHandler<CommandExceptionEventArgs>? UnhandledException;

        public IDisposable RunInPlace()
        {
            return root.RunInPlace();
        }

        public bool CanRunInPlace => root.CanRunInPlace;

        public void AddCommand(Command command)
        {
            root.AddCommand(this, command, OperationPriority.Normal);
        }

        public void AddCommand(Command command, OperationPriority priority, bool? runInPlace = null)
        {
            root.AddCommand(this, command, priority, runInPlace);
        }

        public bool PrioritizeBackgroundCommand(Command command)
        {
            return root.ReprioritizeCommand(command, OperationPriority.Background);
        }

        public bool DeprioritizeBackgroundCommand(Command command)
        {
            return false;
        }

        public void InvokeUnhandledException(CommandExceptionEventArgs args)
        {
            UnhandledException?.Invoke(this, args);
        }

        /// <summary>
        /// Runs the Idle handler on the thread pool with the worker's wait handles. IdleWait
        /// collects these tasks before each wait.
        /// </summary>
        public bool TryGetIdleTask(WaitHandle[] waitHandles, [NotNullWhen(true)] out Task? task)
        {
            var idle = Idle;
            if (idle is not null)
            {
                task = Task.Run(() => idle(waitHandles));
                return true;
            }

            task = null;
            return false;
        }

        /// <summary>
        /// The getter returns the shared worker culture. The setter queues a CultureChangeCommand
        /// at Normal priority, which changes the UI culture of whichever thread runs it.
        /// </summary>
        public CultureInfo Culture
        {
            get { return root.culture!; }
            set { root.AddCommand(this, new CultureChangeCommand(value)); }
        }

        public override string? ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Restores the previous RunInPlace owner when disposed.
    /// </summary>
    private class RunInPlaceDisposable(SingleSynchronizationQueue queue, Thread? oldValue) : IDisposable
    {
        private readonly SingleSynchronizationQueue queue = queue;
        private readonly Thread? oldValue = oldValue;

        public void Dispose()
        {
            queue.runInPlace.Value = oldValue;
        }
    }

    private class CultureChangeCommand(CultureInfo? culture) : Command
    {
        private readonly CultureInfo? culture = culture;

        public override void Execute(WorkerStatus status)
        {
            Thread.CurrentThread.CurrentUICulture = culture!;
        }
    }

    /// <summary>
    /// Worker loop: it runs while IdleWait reports the wake event. Each command is dequeued under
    /// _lock, the lock is released while the command runs so other threads can add or interrupt,
    /// and then the lock is retaken to clear the current-command fields.
    /// </summary>
    private void ThreadWorker(object? threadData)
    {
        var waitHandles = new WaitHandle[] { wakeupEvent!, stopEvent! };
        threadInstance = this;
        contextInstance.Value = this;
        Thread.CurrentThread.CurrentUICulture = culture!;

        while (IdleWait(waitHandles) == 0)
        {
            _lock.Enter();
            // A stop signalled while waking skips processing; the next wait then returns index 1.
            if (!stopEvent!.WaitOne(0, false))
            {
                while (DequeueNextCommand())
                {
                    var cc = currentCommand!;
                    var cq = currentCommandQueue!;
                    _lock.Exit();

                    // On error, the queue's UnhandledException handlers choose an action. Retry
                    // re-enqueues and runs the same command again directly; Abort drains and
                    // aborts the queue's remaining commands; any other action moves on.
                    for (var retries = 0; cc != null && cq != null; retries++)
                    {
                        commandExecutionTracker.BeforeStart(cc, cq.workerStatus, false);
                        var error = cc.Process(cq.workerStatus);
                        commandExecutionTracker.CommandFinished(cc);
                        if (error is null)
                            break;
                        var args = new CommandExceptionEventArgs(error, retries);
                        cq.InvokeUnhandledException(args);
                        if (cq.IsDisposing)
                            break;
                        if (args.Action == CommandExceptionAction.Retry)
                        {
                            if (cc.TryEnqueue())
                                continue;
                            break;
                        }
                        else if (args.Action != CommandExceptionAction.Abort)
                        {
                            break;
                        }
                        else
                        {
                            // Stop current queue
                            List<Command> cs;
                            lock (_lock)
                            {
                                cs = new List<Command>();
                                for (var j = 0; j < cq.commands.Length; j++)
                                {
                                    cs.AddRange(cq.commands[j]);
                                    cq.commands[j].Clear();
                                }
                            }

                            foreach (var c in cs)
                            {
                                c.Abort();
                            }

                            break;
                        }
                    }

                    // Lock is retaken before clearing the current-command fields, so readers under
                    // the lock never see half-cleared state.
                    _lock.Enter();
                    currentCommand = null;
                    currentCommandQueue = null;
                }
            }

            _lock.Exit();
        }
    }

    /// <summary>
    /// With Idle handlers present, it waits until all handler tasks finish and a handle is
    /// signalled, and then returns that handle's index. The wake event is reset afterwards.
    /// </summary>
    private int IdleWait(WaitHandle[] waitHandles)
    {
        try
        {
            idleTasks.Clear();
            lock (_lock)
            {
                foreach (var ql in queues)
                {
                    foreach (var q in ql)
                    {
                        if (q.TryGetIdleTask(waitHandles, out var task))
                            idleTasks.Add(task);
                    }
                }
            }

            if (idleTasks.Count > 0)
            {
                var wait = Task.Run(() => WaitHandle.WaitAny(waitHandles));
                idleTasks.Add(wait);
                Task.WhenAll(idleTasks).GetAwaiter().GetResult();
                return wait.Result;
            }
            else
            {
                return WaitHandle.WaitAny(waitHandles);
            }
        }
        finally
        {
            wakeupEvent?.Reset();
        }
    }

    /// <summary>
    /// Caller holds _lock. The first pass takes slot 0 from any queue in weight order, so a
    /// Foreground command in a light queue beats ForegroundLow work in a heavy one. The second pass
    /// goes group by group, taking slots 1 and up across each group's queues.
    /// </summary>
    private bool DequeueNextCommand()
    {
        if (queues.Count == 0)
            return false;

        // go thru command of all queues and build outputs
        foreach (var ql in queues)
        {
            foreach (var q in ql)
            {
                if (q.commands[0].Count > 0)
                {
                    currentCommand = q.commands[0].First!.Value;
                    currentCommandQueue = q;
                    currentCommandQueuePriority = 0;
                    q.commands[0].RemoveFirst();
                    return true;
                }
            }
        }

        // if no outputs found, dequeue all from the same queue, that has them
        foreach (var ql in queues)
        {
            for (var i = 1; i < SynchronizationQueue.PRIORITIES_COUNT; i++)
            {
                foreach (var q in ql)
                {
                    if (q.commands[i].Count > 0)
                    {
                        currentCommand = q.commands[i].First!.Value;
                        currentCommandQueue = q;
                        currentCommandQueuePriority = i;
                        q.commands[i].RemoveFirst();
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Uses the same order as DequeueNextCommand without removing anything. It reports the slot
    /// index, or -1 when nothing waits.
    /// </summary>
    private bool TryPeekNextCommand([NotNullWhen(true)] out SynchronizationQueue? queue, [NotNullWhen(true)] out Command? command, out int priority)
    {
        if (queues.Count == 0)
        {
            queue = null;
            command = null;
            priority = -1;
            return false;
        }

        priority = 0;

        // go thru command of all queues and build outputs
        foreach (var ql in queues)
        {
            foreach (var q in ql)
            {
                if (q.commands[0].Count > 0)
                {
                    command = q.commands[0].First!.Value;
                    queue = q;
                    return true;
                }
            }
        }

        // if no outputs found, dequeue all from the same queue, that has them
        foreach (var ql in queues)
        {
            for (priority = 1; priority < SynchronizationQueue.PRIORITIES_COUNT; priority++)
            {
                foreach (var q in ql)
                {
                    if (q.commands[priority].Count > 0)
                    {
                        command = q.commands[priority].First!.Value;
                        queue = q;
                        return true;
                    }
                }
            }
        }

        queue = null;
        command = null;
        priority = -1;
        return false;
    }

    /// <summary>
    /// Foreground maps to 0, ForegroundLow to 1, Normal to 2, and every other value to 3.
    /// </summary>
    private static int GetQueue(OperationPriority priority)
    {
        return priority switch
        {
            OperationPriority.Foreground => 0,
            OperationPriority.ForegroundLow => 1,
            OperationPriority.Normal => 2,
            _ => 3
        };
    }

    /// <summary>
    /// Id match adds 100, group match adds 10, and any shared flag bit adds 1. Example: the id
    /// matches, the group differs, and flags 6 &amp; 2 gives 101. Null equals null, so with the
    /// default settings a queue with null id and group scores 110.
    /// </summary>
    private int CalcPriorityWeight(SynchronizationQueue q)
    {
        return (q.Id == priorityQueueId ? 100 : 0) + (q.GroupId == priorityQueueGroupId ? 10 : 0) + ((q.GroupFlags & priorityQueueGroupFlags) != 0 ? 1 : 0);
    }
}
