using System;
using System.Buffers;
using System.IO;

using Xilium.CefGlue;

using RenriVel.Utils.Threading;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel;

/// <summary>
/// Represents a base protocol for handling resource streaming.
/// </summary>
public abstract class BaseProtocol : CefResourceHandler
{
    /// <summary>
    /// The <see cref="System.Threading.CancellationTokenSource"/> used for managing cancellation tokens.
    /// </summary>
    protected CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

    /// <summary>
    /// The object used for synchronizing read and dispose operations.
    /// </summary>
    private readonly AsyncLock readDisposeLock = new();

    /// <summary>
    /// The stream used for reading and writing data.
    /// </summary>
    protected Stream stream;

    /// <summary>
    /// Represents a boolean value indicating whether the object is disposed.
    /// </summary>
    private volatile bool disposed;

    /// <summary>
    /// Cancels the current operation.
    /// </summary>
    protected override void Cancel()
    {
        cancellationTokenSource.Cancel();
    }

    /// <summary>
    /// Disposes of the resources used by the BaseProtocol class.
    /// </summary>
    /// <param name="disposing">Specifies whether the method is called from the Dispose method or from the finalizer.</param>
    protected override void Dispose(bool disposing)
    {
        // The flag is set before cancelling, so a read that finishes after this point sees it and
        // releases the stream itself.
        disposed = true;
        cancellationTokenSource.Cancel();

        // If we are able to acquire the lock, dispose the stream,
        // otherwise it will be disposed in the read operation once it completes.
        using (readDisposeLock.TryLock(out var lockTaken))
        {
            // When a read holds the lock, the stream is left alone here; ReadHelper disposes it in
            // its finally block.
            if (lockTaken)
            {
                // Release the stream.
                stream?.Dispose();
                stream = null;
            }
        }

        // Invoke base implementation last.
        base.Dispose(disposing);
    }

    /// <summary>
    /// Reads data from the specified <paramref name="response"/> stream.
    /// </summary>
    /// <param name="response">The stream to read the data from.</param>
    /// <param name="bytesToRead">The number of bytes to read from the stream.</param>
    /// <param name="bytesRead">When this method returns, contains the number of bytes that were actually read from the stream.</param>
    /// <param name="callback">The callback to be invoked when the read operation completes.</param>
    /// <returns><c>true</c> if the read operation was successful; otherwise, <c>false</c>.</returns>
    protected override bool Read(Stream response, int bytesToRead, out int bytesRead, CefResourceReadCallback callback)
    {
        // A negative size, a missing stream, cancellation or disposal all end the resource by
        // returning false with nothing read.
        if (cancellationTokenSource.IsCancellationRequested || bytesToRead < 0 || stream == null || disposed)
        {
            bytesRead = 0;
            return false;
        }

        // Rent from pool.
        byte[] buffer = ArrayPool<byte>.Shared.Rent(bytesToRead);

        // ReadHelper waits on the same lock as Dispose, so a read and a disposal of the stream
        // never overlap; the task completes synchronously when the lock is free and the stream
        // returns at once.
        var task = ReadHelper(buffer, bytesToRead);

        if (task.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
        {
            // Fast path for synchronous completion (avoids async machinery).
            int read = task.Result;
            response.Write(buffer, 0, read);
            ArrayPool<byte>.Shared.Return(buffer);
            bytesRead = read;
            // A read of zero bytes on the synchronous path returns false, which signals end of
            // data to the browser.
            return bytesRead > 0;
        }

        // When the read is still pending, returning true with zero bytes tells the browser to wait
        // for callback.Continue; the rented buffer and response stream are then owned by
        // ReadAsync.
        ReadAsync(task, response, buffer, callback);
        bytesRead = 0;
        return true;

        async Task ReadAsync(Task<int> task, Stream response, byte[] buffer, CefResourceReadCallback callback)
        {
            try
            {
                int bytesRead = await task.ConfigureAwait(false);

                // Write immediately the buffer in stream.
                response.Write(buffer, 0, bytesRead);

                // Release stream before continuing.
                response.Dispose();

                // Continue process for bytes readed.
                callback.Continue(bytesRead);
            }
            catch (Exception ex)
            {
                // Cancellation from Cancel or Dispose is not reported as an error, but the read
                // still ends with -1.
                if (ex is not OperationCanceledException)
                {
                    OnReadError(ex);
                }
                response.Dispose();
                callback.Continue(-1);
            }
            finally
            {
                // The buffer is returned only after the write above, on success or failure, so the
                // pool never hands it out while still in use.
                ArrayPool<byte>.Shared.Return(buffer);
            }
        }
    }

    /// <summary>
    /// Helper method to read data from the underlying stream asynchronously.
    /// </summary>
    /// <param name="buffer">The buffer to store the read data.</param>
    /// <param name="bytesToRead">The number of bytes to read.</param>
    /// <returns>The number of bytes read from the stream.</returns>
    async Task<int> ReadHelper(byte[] buffer, int bytesToRead)
    {
        // Waiting for the lock is cancellable, so a pending read ends when Cancel or Dispose runs
        // instead of blocking.
        using var _ = await readDisposeLock.LockAsync(cancellationTokenSource.Token).ConfigureAwait(false);
        try
        {
            if (cancellationTokenSource.IsCancellationRequested || stream == null || disposed)
            {
                return 0;
            }

            return await stream.ReadAsync(buffer, 0, bytesToRead, cancellationTokenSource.Token)
                .ConfigureAwait(false);
        }
        finally
        {
            // If this instance is disposed in the middle of reading,
            // we release the stream, otherwise it will be disposed on instance disposed.
            if (disposed)
            {
                // This runs while the lock is still held, so it cannot race with the disposal in
                // Dispose.
                stream?.Dispose();
                stream = null;
            }
        }
    }

    /// <summary>
    /// Handles read errors.
    /// </summary>
    /// <param name="ex">The exception that occurred during the read operation.</param>
    protected virtual void OnReadError(Exception ex)
    {
    }
}
