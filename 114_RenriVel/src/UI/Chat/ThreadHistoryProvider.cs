/*
 * Loads a thread's replies, first from local history when enough are stored, then page by page
 * from the account. The thread's ThreadInfo.LastMessage holds the paging cursor, with "0" meaning
 * no server pages remain. Each server fetch writes the new cursor back into it.
 */
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Storage.Application.IM;

namespace RenriVel.UI.Chat;

public class ThreadHistoryProvider : MessageHistoryProvider
{
	private readonly ContactIM channel;
	private readonly IMMessage thread;
	private readonly bool includeSearchResults;
	private readonly IMHistory history;

	private string? cursor;
	private bool hasLocalMessages;
	private bool hasOlderMessages;

	public ThreadHistoryProvider(IIMAccount account, ContactIM channel, IMMessage thread, bool includeSearchResults) : base(account)
	{
		this.channel = channel;
		this.thread = thread;
		this.includeSearchResults = includeSearchResults;
		history = new(account);

		cursor = thread.ThreadInfo?.LastMessage;
		// Local replies are served first when more than 30 are stored or when paging has already
		// finished. For example, 31 stored replies gives true.
		hasLocalMessages = history.GetThreadRepliesCount(channel.IMType, channel.ContactOid, thread.UniqueId, includeSearchResults) > 30 || cursor == "0";
		// Only a thread root, whose UniqueId equals Thread, can page from the server.
		hasOlderMessages = cursor != "0" && thread.UniqueId == thread.Thread;
	}

	public override void Reset()
	{
		cursor = null;
		hasLocalMessages = false;
		hasOlderMessages = thread.UniqueId == thread.Thread;
	}

	public override bool HasOlderMessages => hasOlderMessages;

	protected override async Task<ChatPage> GetOlderMessagesInt(CancellationToken cancellationToken)
	{
		if (thread.ThreadInfo == null)
			return new();

		if (hasLocalMessages)
		{
			hasLocalMessages = false;
			return new(history.GetThreadReplies(channel.IMType, channel.ContactOid, thread.UniqueId, includeSearchResults).OfType<IIMMessage>());
		}

		ChatPage chatPage = await account.GetThreadReplies(channel.Uin, thread.UniqueId, cursor, cancellationToken);

		// A null next cursor becomes "0", which the constructor reads as no server pages left.
		cursor = chatPage.NextPageCursor ?? "0";
		hasOlderMessages = chatPage.HasMorePages;

		if (cancellationToken.IsCancellationRequested)
			return ChatPage.Empty;

		thread.ThreadInfo = thread.ThreadInfo with { LastMessage = cursor };

		return chatPage;
	}
}
