/*
 * Lazily drains a queue, removing each item only as enumeration reaches it.
 */
namespace RenriVel.Protocols.Imap.SyncOperations;

static class QueueExtensions
{
    public static IEnumerable<T> AsConsumingEnumerable<T>(this Queue<T> queue, CancellationToken cancellationToken)
    {
        // Cancellation is checked first, leaving remaining items in the queue.
        while (!cancellationToken.IsCancellationRequested && queue.TryDequeue(out var item))
        {
            yield return item;
        }
    }
}
