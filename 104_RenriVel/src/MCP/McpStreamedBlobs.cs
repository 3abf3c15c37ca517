namespace RenriVel.MCP;

using System.Text;

using RenriVel.Streams;

using Microsoft.Extensions.Logging;

/// <summary>
/// Registry of binary streams that are written out Base64 encoded in place of their
/// placeholders when a response is sent.
/// </summary>
internal static class McpStreamedBlobs
{
    private static readonly ILogger logger = new McpLoggerFactory().CreateLogger(nameof(McpStreamedBlobs));

    /// <summary>
    /// Prefix of every placeholder.
    /// </summary>
    private static ReadOnlySpan<byte> Prefix => "mcpstreamedblob"u8;

    /// <summary>
    /// The byte length of an id: <see cref="Prefix"/> + 32 hexadecimal characters.
    /// </summary>
    private const int IdLength = 47;

    /// <summary>
    /// Keyed by id without the length suffix; every access goes through pendingLock, since
    /// registration, cancellation callbacks and sends can run on different threads.
    /// </summary>
    private static readonly Dictionary<string, PendingBlob> pending = [];
    private static readonly Lock pendingLock = new();

    /// <summary>
    /// Gets a value indicating whether there is at least one blob waiting to be written.
    /// </summary>
    public static bool HasPending
    {
        get
        {
            using var scope = pendingLock.EnterScope();
            return pending.Count > 0;
        }
    }

    /// <summary>
    /// Gets the length of the <paramref name="content"/> in bytes, or -1 if the stream
    /// does not support it.
    /// </summary>
    private static long GetLength(Stream content)
    {
        // Non-seekable streams throw here; -1 then drops the length suffix from the placeholder.
        try
        {
            return content.Length;
        }
        catch (NotSupportedException)
        {
            return -1;
        }
    }

    /// <summary>
    /// Registers a stream that will be Base64 encoded and written out in place of the returned
    /// placeholder when the response is sent. The placeholder is the ASCII id of the blob,
    /// followed by a length suffix when the length of <paramref name="content"/> is known.
    /// </summary>
    /// <remarks>
    /// The stream is discarded if the request gets cancelled before the blob gets a chance to
    /// be written out.
    /// </remarks>
    public static ReadOnlyMemory<byte> Register(Stream content, CancellationToken cancellationToken)
    {
        // Prefix plus a GUID in "N" format gives 15 + 32 = 47 ASCII bytes, which must match
        // IdLength.
        var id = Encoding.ASCII.GetString(Prefix) + Guid.NewGuid().ToString("N");
        var length = GetLength(content);

        // The encoder is created before the stream enters the registry, so TryTake only ever hands
        // out the Base64 wrapper.
        var blob = new PendingBlob(new Base64EncodeStream(content), length);

        // The blob is added before the cancellation callback is registered, so an already
        // cancelled token runs the callback at once and still finds the entry to discard.
        using (pendingLock.EnterScope())
            pending.Add(id, blob);

        // If TryTake has already removed the blob, TryRemove fails and the stream is left to the
        // writer.
        blob.Cancellation = cancellationToken.Register(() =>
        {
            if (!TryRemove(id, out var stale))
                return;

            logger.LogInformation("Discarded streamed blob {BlobId} ({Length} bytes) because the request was cancelled before the response was written.", id, length);

            stale.Dispose();
        });

        // With a known length of 1234 bytes the placeholder reads "mcpstreamedblob<32 hex>L1234".
        return Encoding.ASCII.GetBytes(length >= 0 ? $"{id}L{length}" : id);
    }

    /// <summary>
    /// Finds the first placeholder in <paramref name="json"/> and takes its pending blob,
    /// if there is one.
    /// </summary>
    public static bool TryTake(ReadOnlySpan<byte> json, out StreamedBlob result)
    {
        result = default;

        // Only the first placeholder is taken, so a response carrying several blobs streams just
        // one of them per send.
        var index = json.IndexOf(Prefix);
        // A match too short to hold a full id is ignored rather than read past the end.
        if (index < 0 || index + IdLength > json.Length)
            return false;

        var end = index + IdLength;
        // Skips the optional "L" and its digits so the whole placeholder, suffix included, is
        // replaced by the stream.
        if ((uint)end < (uint)json.Length && json[end] == 'L')
        {
            end++;

            while ((uint)end < (uint)json.Length && char.IsAsciiDigit((char)json[end]))
                end++;
        }

        var id = Encoding.ASCII.GetString(json.Slice(index, IdLength));

        // Fails when the text only looks like a placeholder, or when the blob was already taken or
        // discarded on cancellation.
        if (!TryRemove(id, out var blob))
            return false;

        // Once taken, the caller owns the stream, so a late cancellation must no longer dispose
        // it.
        blob.Cancellation.Dispose();

        result = new StreamedBlob(id, index, end - index, blob.Stream, blob.Length);
        return true;
    }

    private static bool TryRemove(string id, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out PendingBlob? blob)
    {
        using (pendingLock.EnterScope())
            return pending.Remove(id, out blob);
    }

    /// <summary>
    /// An unread blob that is waiting to be written out with a response.
    /// </summary>
    private sealed class PendingBlob(Stream stream, long length) : IDisposable
    {
        public Stream Stream { get; } = stream;

        public long Length { get; } = length;

        public CancellationTokenRegistration Cancellation { get; set; }

        public void Dispose()
        {
            // The registration is released first so the callback cannot run against a stream that
            // is being disposed.
            Cancellation.Dispose();
            Stream.Dispose();
        }
    }

    /// <param name="Id">The identifier of the blob.</param>
    /// <param name="Index">The byte index of the placeholder in the response.</param>
    /// <param name="PlaceholderLength">The length of the placeholder in bytes.</param>
    /// <param name="Content">The Base64 encoded stream to write out.</param>
    /// <param name="Length">
    /// The length of the original content in bytes, or -1 if it is unknown.
    /// </param>
    internal readonly record struct StreamedBlob(string Id, int Index, int PlaceholderLength, Stream Content, long Length);
}
