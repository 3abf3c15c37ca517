/*
 * Pages through the message search results for one query in one channel. The constructor takes the
 * cursor and more-pages flag from an earlier page. Each fetch passes the stored cursor to the
 * account's search, then replaces the cursor and flag with the returned page's values.
 */
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.IM;

namespace RenriVel.UI.Chat;

public class SearchHistoryProvider : MessageHistoryProvider
{
	private bool hasOlderMessages;

	public SearchHistoryProvider(IChatAccountWithSearch account, string? query, string? nextPageCursor, bool hasMorePages, ContactIM currentChannel)
		: base(account)
	{
		SearchAccount = account;
		Query = query;
		NextPageCursor = nextPageCursor;
		hasOlderMessages = hasMorePages;
		CurrentChannel = currentChannel;
	}

	public IChatAccountWithSearch SearchAccount { get; }
	public string? Query { get; }
	public string? NextPageCursor { get; private set; }
	public override bool HasOlderMessages => hasOlderMessages;
	public ContactIM CurrentChannel { get; }

	public override void Reset()
	{
		NextPageCursor = null;
		hasOlderMessages = false;
	}

	protected override async Task<ChatPage> GetOlderMessagesInt(CancellationToken cancellationToken)
	{
		// Query and cursor are passed with the null-forgiving operator, so null values reach
		// SearchMessages unchanged.
		ChatPage chatPage = await SearchAccount.SearchMessages(Query!, NextPageCursor!, CurrentChannel, cancellationToken);
		NextPageCursor = chatPage.NextPageCursor;
		hasOlderMessages = chatPage.HasMorePages;
		return chatPage;
	}
}
