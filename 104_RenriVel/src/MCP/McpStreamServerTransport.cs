/*
 * Stream-based MCP server transport that can splice registered binary blobs into outgoing
 * responses. SendMessageAsync serializes each message to UTF-8 JSON. When a response or error
 * carries a placeholder registered in McpStreamedBlobs, WriteStreamedAsync writes the JSON around
 * that placeholder and copies the blob's Base64 stream into the gap. Every other message goes
 * through the base transport unchanged. Disposal cancels shutdownCts, which stops any streamed
 * write that is still running.
 */
namespace RenriVel.MCP;

using System.Text;
using System.Text.Json;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

using ModelContextProtocol;
using ModelContextProtocol.Protocol;
using ModelContextProtocol.Server;

internal sealed class McpStreamServerTransport : StreamServerTransport
{
    private readonly ILogger logger;
    private readonly Stream outputStream;
    private readonly SemaphoreSlim sendLock = new(1, 1);
    private readonly CancellationTokenSource shutdownCts = new();

    /// <summary>
    /// Generates a session id of 32 hex digits, with no dashes, when the caller does not supply
    /// one.
    /// </summary>
    public McpStreamServerTransport(Stream inputStream, Stream outputStream, string? serverName = null, ILoggerFactory? loggerFactory = null)
        : this(Guid.NewGuid().ToString("N"), inputStream, outputStream, serverName, loggerFactory)
    {
    }

    public McpStreamServerTransport(string sessionId, Stream inputStream, Stream outputStream, string? serverName = null, ILoggerFactory? loggerFactory = null)
        : base(inputStream, outputStream, serverName, loggerFactory: loggerFactory)
    {
        SessionId = sessionId;
        this.outputStream = outputStream;
        logger = loggerFactory?.CreateLogger<McpStreamServerTransport>() ?? NullLogger<McpStreamServerTransport>.Instance;
    }

    public override async Task SendMessageAsync(JsonRpcMessage message, CancellationToken cancellationToken = default)
    {
        try
        {
            var json = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(message, McpJsonUtilities.DefaultOptions.GetTypeInfo(typeof(JsonRpcMessage))));

            // TryTake also removes the blob from the registry, so each placeholder is spliced at
            // most once. Requests and notifications never take the streaming path.
            if (message is not JsonRpcResponse and not JsonRpcError || !McpStreamedBlobs.TryTake(json, out var blob))
            {
                // Nothing to stream, the message is sent as usual.
                await base.SendMessageAsync(message, cancellationToken).ConfigureAwait(false);
                return;
            }

            // The null-forgiving cast is sound because the check above already ensured the message
            // is either a response or an error.
            await WriteStreamedAsync(json, blob, (message as JsonRpcResponse)?.Id ?? (message as JsonRpcError)!.Id, cancellationToken).ConfigureAwait(false);
            return;
        }
        catch (JsonException ex)
        {
            // A single message failing to serialize is not fatal - the response could not be
            // sent.
            logger.LogError(ex, "Failed to serialize message as JSON: {Message}.", message);
            return;
        }
    }

    private async Task WriteStreamedAsync(byte[] json, McpStreamedBlobs.StreamedBlob blob, RequestId responseId, CancellationToken cancellationToken)
    {
        // The blob stream is disposed on every exit, including the early return when the transport
        // is disconnected.
        using var _ = blob.Content;

        if (!IsConnected)
        {
            logger.LogWarning("Dropped streamed blob {BlobId} ({Length} bytes) of response {ResponseId} because the transport is disconnected.", blob.Id, blob.Length, responseId);
            return;
        }

        cancellationToken.ThrowIfCancellationRequested();

        try
        {
            // The caller's token is checked only once, before writing begins. After that, only
            // disposal of the transport can cancel the write.
            var ct = shutdownCts.Token;

            // For example, a placeholder at index 10 with length 50 gives bytes 0–9, then the blob
            // content, then the JSON from byte 60 onward.
            await outputStream.WriteAsync(json.AsMemory(0, blob.Index), ct).ConfigureAwait(false);
            await blob.Content.CopyToAsync(outputStream, ct).ConfigureAwait(false);
            await outputStream.WriteAsync(json.AsMemory(blob.Index + blob.PlaceholderLength), ct).ConfigureAwait(false);

            // The JSON-RPC stdio transport delimits messages by newline.
            await outputStream.WriteAsync("\n"u8.ToArray(), ct).ConfigureAwait(false);
            await outputStream.FlushAsync(ct).ConfigureAwait(false);

            logger.LogInformation("Streamed blob {BlobId} ({Length} bytes) in response {ResponseId}.", blob.Id, blob.Length, responseId);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Failed to stream blob {BlobId} ({Length} bytes) in response {ResponseId}, closing the transport.", blob.Id, blob.Length, responseId);
            // A failure can leave a partly written message on the output, so the whole transport
            // is closed.
            await DisposeAsync().ConfigureAwait(false);

            // Cancellation is rethrown as is only when the caller asked for it. Shutdown
            // cancellations and other errors become an IOException.
            if (ex is OperationCanceledException && cancellationToken.IsCancellationRequested)
                throw;

            throw new IOException("Failed to send message.", ex);
        }
    }

    public override async ValueTask DisposeAsync()
    {
        // Cancels in-flight streamed writes before the base transport releases its streams.
        await shutdownCts.CancelAsync().ConfigureAwait(false);
        await base.DisposeAsync().ConfigureAwait(false);
    }
}
