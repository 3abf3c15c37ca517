/*
 * Pages through the messages of one special folder of an account. It starts with no cursor and
 * HasOlderMessages false. Each fetch sends the current cursor, which is null on the first call,
 * then stores the returned page's cursor and more-pages flag for the next call.
 */
using RenriVel.Accounts;
using RenriVel.IM;

namespace RenriVel.UI.Chat;

public class SpecialFolderHistoryProvider : MessageHistoryProvider
{
	private readonly ChatSpecialFolderType specialFolderType;
	private bool hasOlderMessages;

	public override bool HasOlderMessages => hasOlderMessages;

	public string? NextPageCursor { get; private set; }

	public SpecialFolderHistoryProvider(IIMAccount account, ChatSpecialFolderType specialFolderType) : base(account)
	{
		this.specialFolderType = specialFolderType;
	}

	public override void Reset()
	{
		hasOlderMessages = false;
		NextPageCursor = null;
	}

	protected override async Task<ChatPage> GetOlderMessagesInt(CancellationToken cancellationToken)
	{
		ChatPage chatPage = await account.GetSpecialFolderMessages(specialFolderType, NextPageCursor!, cancellationToken);
		NextPageCursor = chatPage.NextPageCursor;
		hasOlderMessages = chatPage.HasMorePages;
		return chatPage;
	}
}
