/*
 * Sends typing notifications and marks channels read for a Matrix account, and does nothing while
 * the account is disconnected. Typing goes straight to the chat client, and failures other than
 * cancellation are reported to the account. Marking a channel read clears the local unread badge
 * first, then sends the read marker through the account's command execution.
 */
using RenriVel.Contact;
using RenriVel.IM;
using System;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Matrix;

internal sealed class MatrixConversationStateOperations(MatrixAccount account)
{
	private readonly MatrixAccount account = account;

	public async Task SendChatStateChangeNotification(ContactIM user, ChatStateType state,
		string? thread)
	{
		// Chat states inside a thread are not sent, so only the main channel gets typing notices.
		if (!account.IsConnected() || !thread.IsNullOrEmpty())
			return;

		try
		{
			if (account.UserUin == null)
				return;

			// Any state other than Composing sends typing as false, which clears the indicator.
			bool typing = state == ChatStateType.Composing;
			await account.ChatClient.SendUserTyping(user.Uin, account.UserUin, typing, account.CancellationToken).ConfigureAwait(false);
		}
		catch (OperationCanceledException) { }
		catch (Exception ex)
		{
			account.ReportException(ex);
		}
	}

	public async Task SetLastRead(ContactIM user, string lastRead, string? thread)
	{
		if (!account.IsConnected() || user.UnreadCount == 0)
			return;

		// Update local LastRead immediately so the badge clears without waiting for server confirmation.
		var contactItem = account.ContactsFolder.ContactItems.FindItemByUniqueId(user.Uin);
		var existingIM = contactItem?.PrimaryIM;
		if (existingIM != null && existingIM.LastRead != lastRead)
			contactItem!.UpdatePrimaryIM(existingIM.WithLastRead(lastRead).WithUnreadCount(0));

		await account.ExecuteCommandAsync(async (ws, ct) =>
		{
			await account.ChatClient.SetChannelRead(user.Uin, lastRead, ct).ConfigureAwait(false);
		}, account.CancellationToken, false).ConfigureAwait(false);
	}
}
