using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace RenriVel.Commands;

/// <summary>
/// Factory for creating <see cref="ISynchronizationQueue" /> objects.
/// </summary>
public interface ISynchronizationQueueFactory
{
    /// <summary>
    /// Sets command execution order of all queues.
    /// </summary>
    /// <param name="id">Queue id to prioritize.</param>
    /// <param name="groupId">Queue group id to prioritize.</param>
    /// <param name="flags">Queue group flags to prioritize.</param>
    void SetPriorities(string? id = null, string? groupId = null, int flags = 0);

    /// <summary>
    /// Create new synchronization queue.
    /// </summary>
    /// <param name="id">Identifier of the queue.</param>
    /// <param name="groupId">Identifier of the queue group.</param>
    /// <param name="groupFlags">Flags for queue group.</param>
    /// <param name="workerStatus">Worker status for the queue.</param>
    /// <param name="name">Name of the queue.</param>
    /// <param name="culture">Language culture to use for the queue thread.</param>
    /// <returns>A newly created queue object.</returns>
    ISynchronizationQueue CreateQueue(string? id, string? groupId, int groupFlags, WorkerStatus workerStatus, string? name, CultureInfo? culture);

    /// <summary>
    /// Checks, if currently executing thread is queue thread.
    /// </summary>
    /// <param name="queue">Queue to compare. Or <see langword="null" />, if any queue.</param>
    /// <returns><see langword="true" />, if queue thread.</returns>
    bool IsThisQueueThread(ISynchronizationQueue queue);

    /// <summary>
    /// Checks, if currently executing thread is queue thread.
    /// </summary>
    /// <returns><see langword="true" />, if queue thread.</returns>
    bool IsThisQueueThread();
}

/// <summary>
/// Global source for <see cref="ISynchronizationQueue" /> creation.
/// </summary>
public static class SynchronizationQueueSource
{
    /// <summary>
    /// Factory for creating <see cref="ISynchronizationQueue" /> objects.
    /// </summary>
    public static ISynchronizationQueueFactory Factory
    {
        // The getter promises a non-null value, but the initializer is null!. Factory must be set
        // before any member of this class is used.
        [return: NotNull]
        get;
        set;
    } = null!;

    /// <summary>
    /// Create new synchronization queue using <see cref="Factory" />.
    /// </summary>
    /// <param name="id">Identifier of the queue.</param>
    /// <param name="groupId">Identifier of the queue group.</param>
    /// <param name="groupFlags">Flags for queue group.</param>
    /// <param name="workerStatus">Worker status for the queue.</param>
    /// <param name="name">Name of the queue.</param>
    /// <param name="culture">Language culture to use for the queue thread.</param>
    /// <returns>A newly created queue object.</returns>
    public static ISynchronizationQueue CreateQueue(string? id, string? groupId, int groupFlags, WorkerStatus workerStatus, string? name, CultureInfo? culture)
    {
        return Factory.CreateQueue(id, groupId, groupFlags, workerStatus, name, culture);
    }

    /// <summary>
    /// Checks, if currently executing thread is queue thread.
    /// </summary>
    /// <param name="queue">Queue to compare. Or <see langword="null" />, if any queue.</param>
    /// <returns><see langword="true" />, if queue thread.</returns>
    public static bool IsThisQueueThread(ISynchronizationQueue? queue = null)
    {
        // A null queue is passed on as is. It is up to the factory how it treats that. In
        // SingleSynchronizationQueue it never matches a queue, so the result is false.
        return Factory.IsThisQueueThread(queue!);
    }

    /// <summary>
    /// Checks, if currently executing thread is queue thread.
    /// </summary>
    /// <returns><see langword="true" />, if queue thread.</returns>
    public static bool IsThisQueueThread()
    {
        return Factory.IsThisQueueThread();
    }
}
