using System;
using RenriVel.Accounts;

namespace RenriVel.Indexer.Contracts;

/// <summary>
/// Client wrapper that starts and calls the helper process and hides the remote int codes behind
/// InvocationStatus.
/// </summary>
public interface IExternalItemIndexerClient : IDisposable
{
    InvocationStatus Ping();

    InvocationStatus Close();

    // result is error or path to file with extracted text
    string ExtractText(string accountDbPath, AccountType accountType, ulong indexedAttachmentItemId);

    InvocationStatus NotifyAccountDeleted(string accountDbPath);

    InvocationStatus Crash();

    /// <summary>Blocks the server for a while, waiting for it without a timeout or with the standard one.</summary>
    InvocationStatus Block(bool withTimeout);
}
