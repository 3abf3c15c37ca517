using System.Globalization;

namespace RenriVel.Commands
{
    public interface ISynchronizationQueueFactory
    {
        ISynchronizationQueue CreateQueue(string id, string groupId, int groupFlags, WorkerStatus workerStatus,
            string name, CultureInfo culture);

        /// <summary>
        /// True only when the caller runs on the thread of the given queue.
        /// </summary>
        bool IsThisQueueThread(ISynchronizationQueue queue);

        /// <summary>
        /// Returns true if calling this method is on the thread of any queue.
        /// </summary>
        bool IsThisQueueThread();
    }
}
