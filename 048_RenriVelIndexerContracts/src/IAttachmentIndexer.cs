using System;
using RenriVel.Accounts;

namespace RenriVel.Indexer.Contracts;

/// <summary>
/// Remote side of the indexer; the int results and Guid are raw values that the client maps to its
/// own statuses.
/// </summary>
public interface IAttachmentIndexer
{
    int Ping();

    int Close();

    /// <summary>
    /// Returns an id to poll with GetTextExtractionResult instead of waiting for the text.
    /// </summary>
    Guid StartTextExtraction(string accountDbPath, AccountType accountType, ulong indexedAttachmentItemId);

    /// <summary>
    /// The text comes back through the named memory-mapped file, not in the return value.
    /// </summary>
    ExtractionResult GetTextExtractionResult(Guid extractionId, string resultMmFileName);

    int NotifyAccountDeleted(string accountDbPath);

    /// <summary>Ends the server with an access violation (for trying the client's recovery).</summary>
    int Crash();

    /// <summary>Keeps the pipe call busy for a while before answering (for trying timeouts).</summary>
    int Block();
}
