using Tracing = RenriVel.Logging.TraceSwitches;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace RenriVel.Storage.Data;

/// <summary>
/// Database file compactor.
/// </summary>
/// <remarks>
/// <para>
/// A single supervisor thread incrementally reclaims space inside the database files to keep
/// their footprint at a sane level, across all applications sharing this engine instance.
/// </para>
/// </remarks>
public class Compactor : ICompactor, IDisposable
{
    /// <summary>
    /// The worker thread performing the compaction.
    /// </summary>
    private readonly Thread workerThread;

    /// <summary>
    /// Causes the worker thread to exit when signaled.
    /// </summary>
    private readonly AutoResetEvent stopEvent;

    /// <summary>
    /// Causes the worker thread to wake up eagerly for work.
    /// </summary>
    private readonly AutoResetEvent wakeupEvent;

    /// <summary>
    /// The time sources and delays used by the worker thread.
    /// </summary>
    private readonly CompactorTimings timings;

    /// <summary>
    /// The tick count at the time of the most recent user activity.
    /// </summary>
    private long lastActivityTicks;

    /// <summary>
    /// The lock guarding <see cref="pending"/>.
    /// </summary>
    private readonly object pendingLock = new();

    /// <summary>
    /// The repositories having free space to be reclaimed, awaiting compaction.
    /// </summary>
    private readonly List<PendingEntry> pending = [];

    /// <summary>
    /// The value of <see cref="ICompactable.CompactorSlot"/> that indicates that the repository
    /// has ceased to exist.
    /// </summary>
    private const int UnregisteredSlot = -1;

    /// <summary>
    /// Once the pending list has emptied, its storage is released if its capacity exceeds this value.
    /// </summary>
    private const int TrimThreshold = 64;

    /// <summary>
    /// The sequence number handed out to the next pending request.
    /// </summary>
    private long wakeSequence;

    /// <summary>
    /// The position of current repository within <see cref="pending"/> when actively compacting.
    /// </summary>
    private int cursor;

    /// <summary>
    /// Incremented whenever a repository is removed from <see cref="pending"/>.
    /// </summary>
    private int unregisterCount;

    /// <summary>
    /// The repository currently being compacted, or <c>null</c> if no repository is selected.
    /// </summary>
    private ICompactable? current;

    /// <summary>
    /// The wake-up sequence of <see cref="current"/> at the time it was selected.
    /// </summary>
    private long currentSequence;

    /// <summary>
    /// The value of <see cref="unregisterCount"/> at the time <see cref="current"/> was selected.
    /// </summary>
    private int currentUnregisterCount;

    /// <summary>
    /// Initializes a new instance of the <see cref="Compactor"/> class for the single
    /// process-wide database compactor.
    /// </summary>
    public Compactor()
        : this(CompactorTimings.Default)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Compactor"/> class with the specified timings.
    /// </summary>
    /// <param name="timings">The time sources and delays used by the worker thread.</param>
    internal Compactor(CompactorTimings timings)
    {
        this.timings = timings;
        this.wakeupEvent = new AutoResetEvent(initialState: false);
        this.stopEvent = new AutoResetEvent(initialState: false);
        this.workerThread = new Thread(CompactWorker)
        {
            Name = "Database compactor"
        };
        this.workerThread.Start();
    }

    /// <inheritdoc />
    public void Dispose()
    {
        this.stopEvent.Set();
        this.workerThread.Join();
    }

    /// <inheritdoc />
    public void Wake(ICompactable repository)
    {
        bool wasEmpty;
        lock (this.pendingLock)
        {
            // A disposed repository must not re-enter the queue, or the worker would compact an
            // object whose owner has let go of it.
            if (repository.CompactorSlot == UnregisteredSlot)
            {
                return; // Already unregistered, repository is disposed.
            }
            // The empty check is taken before adding, so the worker is signalled only on the
            // empty-to-nonempty transition; an already busy worker picks up the entry on its own.
            wasEmpty = this.pending.Count == 0;
            PendingEntry entry = new PendingEntry
            {
                Repository = repository,
                Sequence = ++this.wakeSequence,
            };
            if (this.TryGetPendingIndex(repository, out int index))
            {
                // A repeat wake replaces the entry in place with a newer sequence, so the
                // repository keeps its position and is not queued twice.
                this.pending[index] = entry;
            }
            else
            {
                this.pending.Add(entry);
                // Count after the add equals the new entry's index plus one, keeping the one-based
                // slot in step with its position.
                repository.CompactorSlot = this.pending.Count;
            }
        }
        if (wasEmpty)
        {
            this.wakeupEvent.Set();
        }
    }

    /// <inheritdoc />
    public void NotifyActivity()
    {
        Volatile.Write(ref this.lastActivityTicks, (Stopwatch.GetTimestamp() / (Stopwatch.Frequency / 1000)));
    }

    /// <inheritdoc />
    public void Register(ICompactable repository)
    {
        lock (this.pendingLock)
        {
            // Resetting -1 to 0 lets a previously unregistered repository be pending again; any
            // other slot is left alone so a registered repository is not moved.
            if (repository.CompactorSlot == UnregisteredSlot)
            {
                repository.CompactorSlot = 0;
            }
        }
        this.Wake(repository);
    }

    /// <inheritdoc />
    public void Unregister(ICompactable repository)
    {
        lock (this.pendingLock)
        {
            if (this.TryGetPendingIndex(repository, out int index))
            {
                this.RemovePendingAt(index);
                // The counter lets the worker notice removals without taking the lock on every
                // slice.
                this.unregisterCount++;
            }
            // The slot is set to -1 inside the lock, so a concurrent Wake sees it and refuses to
            // requeue.
            repository.CompactorSlot = UnregisteredSlot;
        }
    }

    /// <summary>
    /// The worker thread's main loop.
    /// </summary>
    /// <param name="parameter">Not used.</param>
    private void CompactWorker(object? parameter)
    {
        WaitHandle[] wakeupHandles = { this.stopEvent, this.wakeupEvent };
        int waitTimeout = Timeout.Infinite;
        TimeSpan backoff = this.timings.MinBackoff;
        long firstRequestTicks = 0;
        // The startup delay can be cut short by Dispose, so shutting down soon after start never
        // waits the full delay.
        if (this.stopEvent.WaitOne(this.timings.StartupDelay))
        {
            return; // Leave before hitting the first databases.
        }
        // Index 0 is the stop event; any other result, including a timeout, runs the work loop.
        while (WaitHandle.WaitAny(wakeupHandles, waitTimeout) != 0)
        {
            // Work loop is run on a wake-up call or when the wait times out.
            long nowTicks = (Stopwatch.GetTimestamp() / (Stopwatch.Frequency / 1000));
            // Zero marks that no request is outstanding; the first wake starts the deferral clock.
            if (firstRequestTicks == 0)
            {
                firstRequestTicks = nowTicks;
            }
            long sinceActivity = nowTicks - Volatile.Read(ref this.lastActivityTicks);
            // Once the oldest request is older than MaxDeferral, activity no longer holds
            // compaction back.
            bool overdue = nowTicks - firstRequestTicks >= (long)this.timings.MaxDeferral.TotalMilliseconds;

            // Create free space inside the database file.
            // Only run the compaction work if there is no recent user activity or
            // if the space reclamation was requested too long ago.
            long quietPeriodMilliseconds = (long)this.timings.QuietPeriod.TotalMilliseconds;
            if (!overdue && sinceActivity < quietPeriodMilliseconds)
            {
                // Sleeps exactly until the quiet period would end. For example, with a 5000 ms
                // period and 1200 ms since activity, it waits 3800 ms.
                waitTimeout = (int)(quietPeriodMilliseconds - sinceActivity);
                continue;
            }

            switch (this.RunBatch(overdue))
            {
                case BatchResult.Done: // No more databases to compact.
                    firstRequestTicks = 0;
                    backoff = this.timings.MinBackoff;
                    waitTimeout = Timeout.Infinite;
                    break;
                case BatchResult.Progress: // Batch budget exhausted.
                    backoff = this.timings.MinBackoff;
                    waitTimeout = (int)(overdue ? this.timings.OverdueBatchDelay : this.timings.BatchDelay).TotalMilliseconds;
                    break;
                case BatchResult.Interrupted: // New user activity detected.
                    // Zero means the next wait returns at once, so the quiet-period check is
                    // redone against the new activity.
                    waitTimeout = 0;
                    break;
                case BatchResult.Blocked: // Free pages remain, but none can be reclaimed.
                    waitTimeout = (int)backoff.TotalMilliseconds;
                    // The wait doubles on each consecutive blocked pass up to MaxBackoff. For
                    // example, 1, 2, 4, 8, 16, then 30 seconds.
                    backoff = TimeSpan.FromTicks(Math.Min(backoff.Ticks * 2, this.timings.MaxBackoff.Ticks));
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Compacts up to one batch of repositories and returns the outcome.
    /// </summary>
    /// <param name="overdue">Ignores activity if this compaction has taken too long.</param>
    /// <returns>Outcome of the compaction batch.</returns>
    private BatchResult RunBatch(bool overdue)
    {
        Stopwatch stopWatch = Stopwatch.StartNew();
        long totalCompactedPages = 0;
        BatchResult result = this.CompactPending(overdue, stopWatch, ref totalCompactedPages);
        // Clearing here means every batch reselects from the queue under the lock and never acts
        // on a repository unregistered between batches.
        this.current = null; // Do not hold on to a repository between batches.
        stopWatch.Stop();
        if (Tracing.DbTrace.TraceVerbose)
        {
            Trace.WriteLine($"[Compactor] {DateTime.Now} Cycle took {stopWatch.ElapsedMilliseconds}ms, {totalCompactedPages} pages, {result}");
        }
        // A partly blocked batch that still moved pages counts as progress, which resets the
        // backoff instead of growing it.
        if (result == BatchResult.Blocked && totalCompactedPages > 0)
        {
            return BatchResult.Progress; // No need to back off if there was any progress.
        }
        return result;
    }

    /// <summary>
    /// Reclaims space from the repositories in the pending queue, one batch at a time.
    /// </summary>
    /// <param name="overdue">Ignores activity if this compaction has taken too long.</param>
    /// <param name="stopWatch">The watch that bounds the budget of a single batch.</param>
    /// <param name="totalCompactedPages">
    /// The total number of free pages moved within files during this batch.
    /// </param>
    /// <returns>
    /// The <see cref="BatchResult.Done"/>, <see cref="BatchResult.Progress"/>,
    /// <see cref="BatchResult.Interrupted"/> or <see cref="BatchResult.Blocked"/> outcome.
    /// </returns>
    private BatchResult CompactPending(bool overdue, Stopwatch stopWatch, ref long totalCompactedPages)
    {
        // Compaction itself does not mark activity since it is run in the background on the worker thread.
        long batchStartTicks = Volatile.Read(ref this.lastActivityTicks);
        int consecutiveBlocked = 0; // The number of repositories in a row that reclaimed nothing.

        while (true)
        {
            // Any activity write during the batch changes the stored tick count, ending the batch
            // early unless it is overdue.
            if (!overdue && Volatile.Read(ref this.lastActivityTicks) != batchStartTicks)
            {
                return BatchResult.Interrupted;
            }
            if (stopWatch.Elapsed >= this.timings.BatchBudget)
            {
                return BatchResult.Progress;
            }

            // Revalidation under the lock is only needed when some Unregister has run since
            // selection.
            if (this.current != null &&
                Volatile.Read(ref this.unregisterCount) != this.currentUnregisterCount)
            {
                this.CheckCurrentStillRegistered();
            }
            if (this.current == null && !this.TryTakeNext())
            {
                return BatchResult.Done;
            }

            long compacted;
            try
            {
                long freePages = this.current!.GetFreePageCount();
                if (freePages == 0) // Nothing to compact here, check the next one.
                {
                    // A repository with no free pages leaves the queue, unless a newer wake
                    // arrived meanwhile.
                    this.CompleteCurrent();
                    continue;
                }
                // The slice is capped so that each call holds the database only briefly and the
                // budget check runs often.
                compacted = this.current.Compact(Math.Min(freePages, this.timings.PagesPerSlice));
            }
            catch (ObjectDisposedException) // The repository has been disposed meanwhile.
            {
                this.CompleteCurrent();
                continue;
            }

            if (compacted == 0)
            {
                int pendingCount = this.RequeueCurrent();
                // When as many repositories in a row as are pending reclaim nothing, a full round
                // has failed and the batch gives up.
                if (++consecutiveBlocked >= pendingCount)
                {
                    return BatchResult.Blocked; // Every pending repository has been tried in turn.
                }
                continue; // Give the next repository a chance.
            }
            consecutiveBlocked = 0;
            totalCompactedPages += compacted;
        }
    }

    /// <summary>
    /// Moves the repository at the cursor to <see cref="current"/> and records its request sequence,
    /// cursor advances in round-robin fashion so no repository starves the others.
    /// </summary>
    /// <returns>
    /// <c>true</c> if a repository was selected, or <c>false</c> if the pending queue is empty.
    /// </returns>
    private bool TryTakeNext()
    {
        lock (this.pendingLock)
        {
            if (this.pending.Count == 0)
            {
                return false;
            }
            if (this.cursor >= this.pending.Count)
            {
                this.cursor = 0;
            }
            PendingEntry next = this.pending[this.cursor];
            this.current = next.Repository;
            this.currentSequence = next.Sequence;
            this.currentUnregisterCount = this.unregisterCount;
            return true;
        }
    }

    /// <summary>
    /// Resamples <see cref="unregisterCount"/> and clears <see cref="current"/> if it is
    /// no longer pending.
    /// </summary>
    private void CheckCurrentStillRegistered()
    {
        lock (this.pendingLock)
        {
            this.currentUnregisterCount = this.unregisterCount;
            if (!this.TryGetPendingIndex(this.current!, out _))
            {
                this.current = null;
            }
        }
    }

    /// <summary>
    /// Finalizes <see cref="current"/> after all free space in it has been reclaimed.
    /// </summary>
    private void CompleteCurrent()
    {
        lock (this.pendingLock)
        {
            if (this.TryGetPendingIndex(this.current!, out int index))
            {
                // An equal sequence proves no Wake arrived during compaction; a different one
                // means new free space may exist, so the entry stays.
                if (this.pending[index].Sequence == this.currentSequence)
                {
                    // All free space was reclaimed and no new wake-up call came in during compaction.
                    this.RemovePendingAt(index);
                    // The swap-remove places the former last entry at this index, so the cursor
                    // stays put to visit it next.
                    this.cursor = index; // Next repository will be at the same position.
                }
                else // New free space was created during compaction.
                {
                    // The cursor may pass the end of the list; TryTakeNext wraps it to zero.
                    this.cursor = index + 1; // Revisit it after the others.
                }
            }
        }
        this.current = null;
    }

    /// <summary>
    /// Moves the cursor past <see cref="current"/> and clears it, prioritizing other repositories
    /// before this one again.
    /// </summary>
    /// <returns>The number of pending repositories.</returns>
    private int RequeueCurrent()
    {
        lock (this.pendingLock)
        {
            if (this.TryGetPendingIndex(this.current!, out int index))
            {
                this.cursor = index + 1;
            }
            this.current = null;
            return this.pending.Count;
        }
    }

    /// <summary>
    /// Tries to locate the repository in <see cref="pending"/>.
    /// </summary>
    /// <param name="repository">The repository to locate.</param>
    /// <param name="index">
    /// The zero-based index of <paramref name="repository"/> in <see cref="pending"/>.
    /// </param>
    /// <returns>
    /// <c>true</c> if the repository is awaiting compaction; otherwise <c>false</c>.
    /// </returns>
    private bool TryGetPendingIndex(ICompactable repository, out int index)
    {
        // The slot is stored one-based so that zero means registered but not pending and -1 means
        // unregistered; subtracting one maps both to a negative index. For example, slot 3 means
        // pending index 2.
        index = repository.CompactorSlot - 1;
        return index >= 0;
    }

    /// <summary>
    /// Removes the repository at the specified index from <see cref="pending"/>.
    /// </summary>
    /// <param name="index">
    /// The zero-based index of the repository to remove.
    /// </param>
    private void RemovePendingAt(int index)
    {
        // The removed repository keeps slot 0, so it stays registered and a later Wake can queue
        // it again.
        this.pending[index].Repository.CompactorSlot = 0;
        int lastIndex = this.pending.Count - 1;
        if (index != lastIndex)
        {
            PendingEntry last = this.pending[lastIndex];
            this.pending[index] = last;
            // The moved entry's slot must follow it, or TryGetPendingIndex would point at the
            // wrong position.
            last.Repository.CompactorSlot = index + 1;
        }
        this.pending.RemoveAt(lastIndex);
        if (this.pending.Count == 0 && this.pending.Capacity > TrimThreshold)
        {
            // Releasing the backing array after a burst of many repositories keeps an idle
            // compactor from holding a large empty list.
            this.pending.Capacity = 0;
        }
    }

    /// <summary>
    /// Defines the outcome classes for a compactor batch of work.
    /// </summary>
    /// <remarks>
    /// Used by the executor to adjust its wait duration between batches.
    /// </remarks>
    private enum BatchResult : int
    {
        Done = 0,
        Progress = 1,
        Interrupted = 2,
        Blocked = 3,
    }

    /// <summary>
    /// Identifies a repository awaiting compaction and the request order it was handed out.
    /// </summary>
    /// <remarks>
    /// Sequence numbers are handed out by <see cref="Wake(ICompactable)"/> for every request and then
    /// compared after the batch is processed. This allows repositories to have new wake-up calls
    /// while they're being compacted.
    /// </remarks>
    private struct PendingEntry
    {
        public ICompactable Repository;
        public long Sequence;
    }
}
