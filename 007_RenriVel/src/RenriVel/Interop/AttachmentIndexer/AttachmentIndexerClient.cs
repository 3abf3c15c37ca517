/*
 * Implements IAttachmentIndexer by sending each call's member name, via nameof, as the pipe
 * method, which AttachmentIndexerServer matches by the same names. Plain numbers and Guids come
 * back as text and are parsed here. Structured arguments and results travel as JSON of the records
 * below.
 */
using System;
using System.Text.Json;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Indexer.Contracts;
using RenriVel.Interop.NamedPipe;

namespace RenriVel.Interop.AttachmentIndexer;

/// <summary>
/// Calls the indexer server's IAttachmentIndexer over its pipe; the token bounds each call.
/// </summary>
public class AttachmentIndexerClient : NamedPipeIpcClient, IAttachmentIndexer
{
    public AttachmentIndexerClient(string pipeName, CancellationToken cancellationToken)
        : base(pipeName, cancellationToken)
    {
    }

    public int Ping() => int.Parse(this.Invoke(nameof(Ping))!);

    public int Close() => int.Parse(this.Invoke(nameof(Close))!);

    /// <summary>
    /// The request record goes as JSON; the reply is the server's ToString of the Guid.
    /// </summary>
    public Guid StartTextExtraction(string accountDbPath, AccountType accountType, ulong indexedAttachmentItemId) =>
        Guid.Parse(this.Invoke(nameof(StartTextExtraction),
            JsonSerializer.Serialize(new StartTextExtractionRequest(accountDbPath, accountType, indexedAttachmentItemId)))!);

    /// <summary>
    /// Both the request and the ExtractionResult reply cross the pipe as JSON.
    /// </summary>
    public ExtractionResult GetTextExtractionResult(Guid extractionId, string resultMmFileName) =>
        JsonSerializer.Deserialize<ExtractionResult>(this.Invoke(nameof(GetTextExtractionResult),
            JsonSerializer.Serialize(new GetTextExtractionResultRequest(extractionId, resultMmFileName)))!);

    /// <summary>
    /// The path is sent as raw data, not as JSON.
    /// </summary>
    public int NotifyAccountDeleted(string accountDbPath) =>
        int.Parse(this.Invoke(nameof(NotifyAccountDeleted), accountDbPath)!);

    public int Crash() => int.Parse(this.Invoke(nameof(Crash))!);

    public int Block() => int.Parse(this.Invoke(nameof(Block))!);
}

/// <summary>
/// Serialized by the client and deserialized by the server, so both rely on these property names.
/// </summary>
internal record StartTextExtractionRequest(string AccountDbPath, AccountType AccountType, ulong IndexedAttachmentItemId);

internal record GetTextExtractionResultRequest(Guid ExtractionId, string ResultMmFileName);
