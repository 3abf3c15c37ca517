using System.Globalization;

namespace RenriVel.Commands;

/// <summary> Default implementation of the Synchronization Queue Factory interface. </summary>
public class DefaultSynchronizationQueueFactory : ISynchronizationQueueFactory
{
    /// <summary> Every queue of this factory runs on its own worker thread, so there is no shared
    /// execution order to change: the priorities are not used. </summary>
    public void SetPriorities(string? id = null, string? groupId = null, int flags = 0)
    {
    }

    /// <summary> Creates a queue. </summary>
    /// <param name="id">          The identifier. </param>
    /// <param name="groupId">     Identifier for the group. </param>
    /// <param name="groupFlags">  The group flags. </param>
    /// <param name="workerStatus"> The worker status. </param>
    /// <param name="name">        The name. </param>
    /// <param name="culture">     The culture. </param>
    /// <returns> An ISynchronizationQueue. </returns>
    public ISynchronizationQueue CreateQueue(string id, string groupId, int groupFlags, WorkerStatus workerStatus, string name, CultureInfo culture)
    {
        // id, groupId and groupFlags are ignored. Each call creates a new queue with its own
        // worker thread.
        return new DefaultSynchronizationQueue(workerStatus, name, culture);
    }

    /// <summary> Query if this object is this queue thread. </summary>
    /// <param name="queue"> (Optional) The queue. </param>
    /// <returns> True if this queue thread, false if not. </returns>
    public bool IsThisQueueThread(ISynchronizationQueue? queue = null)
    {
        // threadInstance is per thread, so this is true only on that queue's worker thread or
        // during an in-place run. A null queue always gives false.
        return DefaultSynchronizationQueue.threadInstance != null && DefaultSynchronizationQueue.threadInstance == queue;
    }

    /// <summary> Query if this object is this queue thread. </summary>
    /// <returns> True if this queue thread, false if not. </returns>
    public bool IsThisQueueThread()
    {
        // True on any queue's worker thread, or during any in-place run on this thread.
        return DefaultSynchronizationQueue.threadInstance != null;
    }
}
