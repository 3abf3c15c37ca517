/*
 * Wraps channel readers as sync and async enumerables and adds a write helper that avoids
 * allocating when the channel has room. Each reader wrapper is its own enumerator, so every
 * enumeration of one wrapper shares a single cursor and Current. Both move-next paths try a
 * non-blocking read first, then wait and retry until the channel is completed and drained, which
 * ends the sequence.
 */
using System.Runtime.CompilerServices;
using System.Threading.Channels;

namespace RenriVel.Utils.Threading;

/// <summary>
/// Provides extension methods that convert <see cref="ChannelReader{T}"/> / <see cref="ChannelWriter{T}"/>
/// into standard .NET lazy enumeration primitives.
/// </summary>
public static class ChannelsExtensions
{
    /// <summary>
    /// Synchronous lazy enumeration. Consumer must drain the sequence.
    /// Blocks the calling thread—use only in non-async contexts.
    /// </summary>
    public static IEnumerable<T> AsEnumerable<T>(this ChannelReader<T> reader)
        => new ChannelEnumerable<T>(reader);

    /// <summary>Async lazy enumeration.</summary>
    public static IAsyncEnumerable<T> AsAsyncEnumerable<T>(this ChannelReader<T> reader)
        => new ChannelAsyncEnumerable<T>(reader);

    /// <summary>
    /// Fast-path synchronous publish; async slow-path otherwise.
    /// </summary>
    public static ValueTask<bool> PublishAsync<T>(this ChannelWriter<T> writer, T item,
        CancellationToken cancellationToken = default)
    {
        // When space is available now, the result completes synchronously without creating a Task.
        if (writer.TryWrite(item))
            return new(true);

        return new(WriteSlowAsync(writer, item, cancellationToken));

        async Task<bool> WriteSlowAsync(ChannelWriter<T> writer, T thing, CancellationToken ct)
        {
            // A true wait does not reserve space, since another writer may take it first, so
            // TryWrite is retried; false means the writer was completed, and cancellation throws
            // from the wait.
            while (await writer.WaitToWriteAsync(ct).ConfigureAwait(false))
            {
                if (writer.TryWrite(thing))
                    return true;
            }

            return false;
        }
    }

    #region Internal enumerators

    private class ChannelEnumerable<T>(ChannelReader<T> reader)
        : IEnumerable<T>,
            IEnumerator<T>
    {
        public T Current { get; private set; } = default!;
        object System.Collections.IEnumerator.Current => Current!;

        public bool MoveNext()
        {
            if (reader.TryRead(out var item))
            {
                Current = item;
                return true;
            }

            // Blocks the calling thread on the async wait; the loop retries because another reader
            // can take the item between the wake-up and TryRead.
            while (reader.WaitToReadAsync().AsTask().ConfigureAwait(false).GetAwaiter().GetResult())
            {
                if (reader.TryRead(out item))
                {
                    Current = item;
                    return true;
                }
            }

            return false;
        }

        public void Reset() => throw new NotSupportedException();

        public void Dispose()
        {
        }

        // IEnumerable
        public IEnumerator<T> GetEnumerator() => this;
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this;
    }

    private class ChannelAsyncEnumerable<T>(ChannelReader<T> reader)
        : IAsyncEnumerable<T>, IAsyncEnumerator<T>
    {
        private CancellationToken cancellationToken;
        public T Current { get; private set; } = default!;

        public IAsyncEnumerator<T> GetAsyncEnumerator(CancellationToken cancellationToken = default)
        {
            // The token is kept for all later waits, and a second GetAsyncEnumerator call replaces
            // it for the shared instance.
            this.cancellationToken = cancellationToken;
            return this;
        }

        public ValueTask<bool> MoveNextAsync()
        {
            if (reader.TryRead(out var item))
            {
                Current = item;
                return new(true);
            }

            // The async state machine runs only when nothing was buffered.
            return Core();
        }

        /// <summary>
        /// Nothing is released, and the channel is left open.
        /// </summary>
        public ValueTask DisposeAsync() => default;

        private async ValueTask<bool> Core()
        {
            while (await reader.WaitToReadAsync(cancellationToken).ConfigureAwait(false))
            {
                if (reader.TryRead(out var item))
                {
                    Current = item;
                    return true;
                }
            }

            return false;
        }
    }

    #endregion
}
