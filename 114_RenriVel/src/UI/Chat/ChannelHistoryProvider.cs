/*
 * Pages a chat channel's history backwards. It reads the local IM message store first and, once
 * local pages run out, asks the account to fetch archived messages. The constructor and Reset
 * decide whether local messages remain. GetLocalHistory moves oldestMessageDate and that flag back
 * with each page. The ArchiveMessagesLoaded handler moves the date further back when archive
 * results for this channel arrive. Callers reach GetOlderMessagesInt through the base class's
 * serialized GetOlderMessages, and Dispose removes the event subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application.IM;
using static System.Threading.CancellationToken;
using static RenriVel.Accounts.IM.IMAccountExtensions;
using static RenriVel.Accounts.IMAccountCapabilities;

namespace RenriVel.UI.Chat;

public class ChannelHistoryProvider : MessageHistoryProvider
{
    /// <summary>
    /// MaxValue means no page has been read yet, so the first local query uses a cutoff later than
    /// every stored message.
    /// </summary>
    private DateTime oldestMessageDate = DateTime.MaxValue;
    private readonly int pageSize;
    private readonly IMHistory historyManager;
    private readonly IContact contact;

    public ChannelHistoryProvider(IIMAccount account, IContact contact, int pageSize)
        : base(account)
    {
        this.contact = contact;
        this.pageSize = pageSize;

        historyManager = new IMHistory(account);

        if (!account.SupportsChannels())
        {
            // Without channel support, local paging is offered only when the account lacks the
            // MessageArchive capability and the store holds at least one message for this contact.
            hasMoreLocalMessages = !account.Capabilities.HasFlag(IMAccountCapabilities.MessageArchive) && GetLocalMessagesCount() != 0;
        }
        else
        {
            // With channel support, a channel whose LastMessage is null starts with no local
            // paging, even if stored messages exist.
            hasMoreLocalMessages = Channel.LastMessage != null && GetLocalMessagesCount() != 0;
        }

        // The handler stays subscribed until Dispose(true) removes it.
        account.ArchiveMessagesLoaded += Account_ArchiveMessagesLoaded;
    }

    public override DateTime OldestMessageDate => oldestMessageDate;
    /// <summary>
    /// Paging continues while either another local page remains or the account still reports
    /// archived messages for this channel.
    /// </summary>
    public override bool HasOlderMessages => hasMoreLocalMessages || account.HasArchivedMessages(Channel);

    private bool hasMoreLocalMessages;

    private ContactIM Channel => contact.PrimaryIM.EnsureNotNull();

    /// <summary>
    /// Repeats the constructor's rule so that paging starts again from the newest stored message.
    /// </summary>
    public override void Reset()
    {
        oldestMessageDate = DateTime.MaxValue;

        if (!account.SupportsChannels())
        {
            hasMoreLocalMessages = !account.Capabilities.HasFlag(IMAccountCapabilities.MessageArchive) && GetLocalMessagesCount() != 0;
        }
        else
        {
            hasMoreLocalMessages = Channel.LastMessage != null && GetLocalMessagesCount() != 0;
        }
    }

    protected override void Dispose(bool isDisposing)
    {
        if (isDisposing)
        {
            account.ArchiveMessagesLoaded -= Account_ArchiveMessagesLoaded;
        }

        base.Dispose(isDisposing);
    }

    protected override async Task<ChatPage> GetOlderMessagesInt(CancellationToken cancellationToken)
    {
        bool hasRtmMessages = false;
        bool archiveLoading = false;

        if (Channel.LastMessage == null &&
            GetLocalMessagesCount() > 0 && account.SupportsChannels())
        {
            //local RTM messages exist, but neither the channel nor the messages have a
            //date, so the first one by order is displayed before loading.
            //the arhive messages need to be loaded and display after the
            //local ones (datetime is not supported) and arhive laoders must be increased
            hasRtmMessages = true;
        }

        IEnumerable<IIMMessage> messages = [];

        // Local pages are used up before any archive request, because the archive branch runs only
        // once hasMoreLocalMessages is false.
        if (hasMoreLocalMessages)
        {
            messages = GetLocalHistory(OldestMessageDate, updateLocal: true);
        }
        else if (account.HasArchivedMessages(Channel))
        {
            // A new request id is generated for every archive request.
            string requestId = Guid.NewGuid().ToString();

            await account.GetArchivedMessages(Channel, requestId, cancellationToken);

            // Marks the returned page as one for which an archive request was issued.
            archiveLoading = true;

            if (hasRtmMessages)
            {
                // In the RTM case, the newest local page is read again with the MaxValue cutoff
                // and updateLocal false, so it is returned beside the archive request without
                // changing the paging state.
                messages = GetLocalHistory(DateTime.MaxValue, updateLocal: false);
            }
        }

        // LocalizedError is set whenever the account is offline, whatever messages were found.
        return new ChatPage(messages)
        {
            ArchiveLoading = archiveLoading,
            LocalizedError = account.IsOnline ? null : Controls_base.ChatAccountIsOfflineMessage
        }; 
    }

    private IEnumerable<IIMMessage> GetLocalHistory(DateTime olderThan, bool updateLocal)
    {
        // Fetches at most pageSize messages for this channel, using olderThan as the cutoff;
        // endReached reports that the store has nothing beyond this page.
        List<IMMessage> messages = historyManager.FindIMMessages(Channel.IMType,
            Channel.ContactOid, olderThan, pageSize, out bool endReached).ToList();

        if (updateLocal)
        {
            // Only the real paging path updates the flag, so the RTM re-read cannot end local
            // paging.
            hasMoreLocalMessages = !endReached;
        }

        if (updateLocal && messages.Count > 0)
        {
            // Example: a page with times 10:05, 10:02 and 10:07 sets oldestMessageDate to 10:02,
            // which becomes the cutoff for the next local call.
            oldestMessageDate = messages.Min(m => m.Time);
        }

        return messages;
    }

    private ulong GetLocalMessagesCount()
    {
        return historyManager.GetIMMessagesCount(Channel.IMType, Channel.ContactOid);
    }

    private void Account_ArchiveMessagesLoaded(object? sender, IMChatArchiveLoadedEventArgs e)
    {
        // Archive results are shared across channels, so events whose ContactOid differs from this
        // channel's are ignored.
        if (e.Channel.ContactOid != Channel.ContactOid)
        {
            return;
        }

        if (e.Messages.Any())
        {
            DateTime dt = e.Messages.Min(m => m.Time);

            // The date only ever moves backwards, so a late archive batch of newer messages cannot
            // undo earlier paging.
            if (dt < OldestMessageDate)
            {
                oldestMessageDate = dt;
            }
        }
    }
}
