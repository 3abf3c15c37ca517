using System.Collections.Generic;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// UIDs of messages still to be fetched one batch at a time while an unbounded UID FETCH runs
/// (FolderInfo.SynchronizationPropertiesContainer.MessagesToFetch).
/// </summary>
internal sealed class UidFetchQueue
{
    private readonly Channel<uint> channel = Channel.CreateUnbounded<uint>();

    public void Enqueue(IEnumerable<uint> uids)
    {
        foreach (var uid in uids)
            channel.Writer.TryWrite(uid);
    }

    /// <summary>
    /// Waits for queued UIDs and takes up to maxCount of them; empty when the wait is cancelled.
    /// </summary>
    public async Task<List<uint>> DequeueChunkAsync(int maxCount, CancellationToken cancellationToken = default)
    {
        var chunk = new List<uint>(maxCount);
        try
        {
            if (!await channel.Reader.WaitToReadAsync(cancellationToken).ConfigureAwait(false))
                return chunk;
        }
        catch (System.OperationCanceledException)
        {
            return chunk;
        }

        while (chunk.Count < maxCount && channel.Reader.TryRead(out var uid))
            chunk.Add(uid);
        return chunk;
    }
}
