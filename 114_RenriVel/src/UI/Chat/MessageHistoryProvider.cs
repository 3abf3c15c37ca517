/*
 * Base class for chat history sources. GetOlderMessages and GetLaterMessages wrap the overridable
 * *Int methods under a one-permit semaphore, so each provider runs one page request at a time.
 * Both convert outcomes into pages: a cancellation gives ChatPage.Empty, and any other exception
 * is reported through workerStatus and gives ChatPage.Failed. The defaults return empty pages,
 * false flags and default dates, and the action queries pass straight through to the account.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.Common;

namespace RenriVel.UI.Chat;

public abstract class MessageHistoryProvider : IMessageHistoryProvider, IDisposable
{
    protected readonly IIMAccount account;
    /// <summary>
    /// One permit shared by both directions, so an older-page request and a later-page request
    /// never overlap.
    /// </summary>
    private readonly SemaphoreSlim semaphore = new(1, 1);
    private readonly WorkerStatus workerStatus;
    
    protected MessageHistoryProvider(IIMAccount account)
    {
        this.account = account;
        // The double cast compiles for any account type but throws InvalidCastException at run
        // time unless the account derives from AccountBase.
        workerStatus = ((AccountBase)(object)account).Controller.CreateWorkerStatus(account);
    }

    public virtual bool HasOlderMessages => false;
    public virtual DateTime OldestMessageDate => default;
    public virtual bool HasLaterMessages => false;
    public virtual DateTime LatestMessageDate => default;

    public async Task<ChatPage> GetOlderMessages(CancellationToken cancellationToken)
    {
        // Tracks whether a permit was actually taken. If WaitAsync is cancelled before acquiring,
        // releasing would raise SemaphoreSlim's count above its maximum of one and throw.
        bool acquired = false;

        try
        {
            await semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            acquired = true;

            return await GetOlderMessagesInt(cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            // Also catches cancellations thrown inside GetOlderMessagesInt, not just during the
            // wait.
            return ChatPage.Empty;
        }
        catch (Exception e)
        {
            // Errors are reported here instead of propagating, so callers must check for
            // ChatPage.Failed.
            workerStatus.ReportException(e);
            return ChatPage.Failed;
        }
        finally
        {
            if (acquired)
            {
                semaphore.Release();
            }
        }
    }

    public async Task<ChatPage> GetLaterMessages(CancellationToken cancellationToken)
    {
        // Same acquire, convert and release pattern as GetOlderMessages.
        bool acquired = false;

        try
        {
            await semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            acquired = true;

            return await GetLatterMessagesInt(cancellationToken);
        }
        catch (OperationCanceledException)
        {
            return ChatPage.Empty;
        }
        catch (Exception e)
        {
            workerStatus.ReportException(e);
            return ChatPage.Failed;
        }
        finally
        {
            if (acquired)
            {
                semaphore.Release();
            }
        }
    }

    protected virtual Task<ChatPage> GetOlderMessagesInt(CancellationToken cancellationToken)
    {
        return Task.FromResult(ChatPage.Empty);
    }

    protected virtual Task<ChatPage> GetLatterMessagesInt(CancellationToken cancellationToken)
    {
        return Task.FromResult(ChatPage.Empty);
    }

    public virtual ChatMessageActionType GetSupportedMessageActions(IIMMessage message)
    {
        return account.GetSupportedMessageActions(message);
    }

    public virtual ChatChannelActionType GetSupportedChannelActions(ChannelInfo channelInfo, IContact? selectedMember)
    {
        return account.GetSupportedChannelActions(channelInfo, selectedMember);
    }

    public abstract void Reset();

    /// <summary>
    /// Subclasses override this to release what they hold; the base holds nothing to release here.
    /// </summary>
    protected virtual void Dispose(bool disposing) { }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
