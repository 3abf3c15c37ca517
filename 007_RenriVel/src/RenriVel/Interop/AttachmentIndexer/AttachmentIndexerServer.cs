/*
 * Turns each pipe request into a call on IAttachmentIndexer and returns the reply as text. The
 * method name is matched against the interface's member names, the same ones
 * AttachmentIndexerClient sends with nameof. Plain results go back through ToString, and
 * structured arguments and results use JSON of the request records the client also uses. A missing
 * payload or an unknown method raises InvalidOperationException.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using RenriVel.Indexer.Contracts;
using RenriVel.Interop.NamedPipe;

namespace RenriVel.Interop.AttachmentIndexer;

/// <summary>
/// The indexer server's pipe endpoint: dispatches AttachmentIndexerClient's calls to the
/// IAttachmentIndexer, which is resolved on each call.
/// </summary>
public class AttachmentIndexerServer : NamedPipeIpcServiceEndpoint<IAttachmentIndexer>
{
    private const string ErrClientNoValidData = "Client did not send valid data";

    public AttachmentIndexerServer(string pipeName, Func<IAttachmentIndexer> instanceFactory, Action<string>? logger = null)
        : base(pipeName, instanceFactory, logger)
    {
    }

    /// <summary>
    /// Each case runs synchronously and is wrapped with Task.FromResult.
    /// </summary>
    protected override Task<string> ProcessMethod(string method, string? data)
    {
        switch (method)
        {
            case nameof(IAttachmentIndexer.Ping):
                return Task.FromResult(Instance.Ping().ToString());
            case nameof(IAttachmentIndexer.Close):
                return Task.FromResult(Instance.Close().ToString());
            case nameof(IAttachmentIndexer.StartTextExtraction):
                // A call without a payload throws here, before the JSON is read.
                var start = JsonSerializer.Deserialize<StartTextExtractionRequest>(data ?? throw new InvalidOperationException(ErrClientNoValidData))!;
                return Task.FromResult(Instance.StartTextExtraction(start.AccountDbPath, start.AccountType, start.IndexedAttachmentItemId).ToString());
            case nameof(IAttachmentIndexer.GetTextExtractionResult):
                var poll = JsonSerializer.Deserialize<GetTextExtractionResultRequest>(data ?? throw new InvalidOperationException(ErrClientNoValidData))!;
                // The result is sent back as JSON, which the client deserializes into
                // ExtractionResult.
                return Task.FromResult(JsonSerializer.Serialize(Instance.GetTextExtractionResult(poll.ExtractionId, poll.ResultMmFileName)));
            case nameof(IAttachmentIndexer.NotifyAccountDeleted):
                // The payload is the raw path, not JSON, matching what the client sends.
                return Task.FromResult(Instance.NotifyAccountDeleted(data ?? throw new InvalidOperationException(ErrClientNoValidData)).ToString());
            case nameof(IAttachmentIndexer.Crash):
                return Task.FromResult(Instance.Crash().ToString());
            case nameof(IAttachmentIndexer.Block):
                return Task.FromResult(Instance.Block().ToString());
            default:
                // Any name the client does not send, such as a misspelled one, ends here.
                throw new InvalidOperationException("Unknown method " + method);
        }
    }
}
