/*
 * Wraps one unbounded channel as a FIFO queue that every method shares, with blocking and async
 * adds, timed waits and takes, draining, and batch reads of consecutive items that have the same
 * runtime type.
 */
namespace RenriVel.Accounts.Push;

using System.Threading.Channels;

public class ChangeQueue<T>
{
    private readonly ChannelWriter<T> writer;
    private readonly ChannelReader<T> reader;

    public Int32 Count => this.reader.Count;

    public ChangeQueue()
    {
        // Unbounded, so a write never waits for free capacity.
        var channel = Channel.CreateUnbounded<T>();
        this.writer = channel.Writer;
        this.reader = channel.Reader;
    }

    public async ValueTask AddAsync(T item, CancellationToken cancellationToken = default)
    {
        await this.writer.WriteAsync(item, cancellationToken);
    }

    public void Add(T item)
    {
        // Blocks the calling thread until the write finishes.
        this.writer.WriteAsync(item).Await();
    }

    public bool TryTake(out T item) => this.reader.TryRead(out item);

    /// <summary>
    /// Waits up to timeToWait for an item to become readable; false on timeout or cancellation.
    /// </summary>
    public async ValueTask<bool> WaitToReadAsync(TimeSpan timeToWait, CancellationToken cancellationToken)
    {
        // Linking lets either the caller's token or the timeout end the wait; both raise
        // OperationCanceledException, which becomes false.
        using var tokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        tokenSource.CancelAfter(timeToWait);

        try
        {
            return await this.reader.WaitToReadAsync(tokenSource.Token);
        }
        catch (OperationCanceledException)
        {
            return false;
        }
    }

    public async ValueTask<T?> TakeAsync(CancellationToken cancellationToken)
    {
        return await reader.ReadAsync(cancellationToken);
    }

    public void Clear(CancellationToken cancellationToken)
    {
        // Reads until the queue is empty or cancellation is requested, so items added during the
        // loop may also be removed.
        while (!cancellationToken.IsCancellationRequested && this.reader.TryRead(out _)) { }
    }

    public async ValueTask<T?> TryTakeAsync(TimeSpan timeToWait, CancellationToken cancellationToken)
    {
        using var tokenSource = new CancellationTokenSource(timeToWait);
        // Registering the caller's token to cancel the timer source lets either one stop the read,
        // which then returns default.
        using var cancellationTokenRegistration = cancellationToken.Register(tokenSource.Cancel);

        try
        {
            return await this.reader.ReadAsync(tokenSource.Token);
        }
        catch (OperationCanceledException)
        {
            return default;
        }
    }

    public async Task<IReadOnlyCollection<T>> TakeRowOfSameTypeAsync(CancellationToken cancellationToken)
    {
        if (this.reader.Count <= 0)
        {
            return Array.Empty<T>();
        }

        var result = new List<T>();

        try
        {
            var first = await this.reader.ReadAsync(cancellationToken);

            // A null first item is still consumed, but it yields an empty batch.
            if (first == null)
            {
                return Array.Empty<T>();
            }

            result.Add(first);

            // Peeking before reading keeps an item of another type queued; for A1, A2, B1 the
            // batch is A1, A2 and B1 stays.
            while (this.reader.TryPeek(out var next) && 
                   next is not null && 
                   first.GetType() == next.GetType())
            {
                result.Add(next);
                await this.reader.ReadAsync(cancellationToken);
            }
        }
        catch (OperationCanceledException)
        {
            return result;
        }

        return result;
    }
}
