/*
 * Lets an AI assistant or MCP client change flags, tags, category, notes and snooze state on an
 * email, and trash or permanently remove emails and whole conversations. Every tool first turns
 * string identifiers into mail items through the injected ValidationUtils. The two delete tools
 * and DeleteEmailsApprovalDescription share one pattern: group the items by account, sort each one
 * into a remove list or a to-trash list, look up the account's Trash folder if needed, and only
 * then act. DeleteEmailsApprovalDescription builds a markdown summary of those counts and does no
 * move or removal itself.
 */
using System.ComponentModel;
using System.Text;
using RenriVel.Accounts;
using RenriVel.AppLinks;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.MCP;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using ModelContextProtocol.Server;
using Microsoft.Extensions.AI;

namespace RenriVel.AI.Tools;

internal static partial class EmailTools
{
	/// <summary>
	/// Only parameters that are passed with a value are applied, so a call that sets just isFlagged
	/// leaves every other property as it was.
	/// </summary>
	[AIFunction]
	[McpServerTool(Destructive = false, ReadOnly = false, UseStructuredContent = true, Title = "Update email")]
	[McpLocalizedTitle(nameof(Resources.MCP.UpdateEmailTitle))]
	[McpLocalizedUserDescription(nameof(Resources.MCP.UpdateEmailUserDescription))]
	[Description("Updates mutable properties of a specific email.")]
	private static void UpdateEmail([Inject]
		ValidationUtils utils,
		[Description("The unique identifier of the email.")]
		string emailId,
		[Description("Sets whether the email should be marked as unread. Null means leave unchanged.")]
		bool? isUnread = null,
		[Description("Sets whether the email should be flagged. Null means leave unchanged.")]
		bool? isFlagged = null,
		[Description("Sets whether the email should be pinned. Null means leave unchanged.")]
		bool? isPinned = null,
		[Description("Replaces the email tags with this exact set. Null means leave unchanged.")]
		string[]? tags = null,
		[Description("Sets the email category classification. `None`: no category; `Personal`: personal messages; `Social`: social-network messages; `Promotions`: promotional messages; `Updates`: service updates and notifications; `Forums`: mailing-list and forum messages; `Missing`: the message has not been classified yet. Null means leave unchanged.")]
		MailClassification? category = null,
		[Description("Sets the notes associated with the email. Empty string means clear notes. Null means leave unchanged.")]
		string? notes = null,
		[Description("Sets the snoozed-until local date and time. If the value is in the past, the email will be unsnoozed. Null means leave unchanged.")]
		DateTime? snoozedUntil = null)
	{
		// Tags are checked before the email is looked up, so bad tag input fails before any email
		// is touched.
		ValidateStringArrayItems(utils, tags, nameof(tags), false);

		var email = utils.GetEmailFromId(emailId);

		// EndUpdate sits in the finally block, so the update scope is closed even when a setter or
		// Snooze throws partway through.
		email.BeginUpdate();
		try
		{
			if (isUnread.HasValue)
			{
				email.IsUnread = isUnread.Value;
			}

			if (isFlagged.HasValue)
			{
				email.Flagged = isFlagged.Value;
			}

			if (isPinned.HasValue)
			{
				email.IsPinned = isPinned.Value;
			}

			if (category.HasValue)
			{
				email.Classification = category.Value;
			}

			if (notes != null)
			{
				email.Notes = notes;
			}

			if (snoozedUntil.HasValue)
			{
				// The value is compared with local DateTime.Now, and a value equal to now counts
				// as past. For example, at 10:00 a value of 09:30 calls Unsnooze, while 11:00
				// calls Snooze(11:00).
				if (snoozedUntil.Value <= DateTime.Now)
				{
					email.Unsnooze();
				}
				else
				{
					email.Snooze(snoozedUntil.Value);
				}
			}

			if (tags != null)
			{
				// Replaces the visible tags while keeping every existing name that starts with
				// "\0". For example, current {"work", "\0x"} with tags ["home"] becomes {"home",
				// "\0x"}.
				email.CategoryNames.ReplaceWith(
				[
					.. tags,
					.. email.CategoryNames.Where(t => t.StartsWith("\0", StringComparison.Ordinal))
				]);
			}
		}
		finally
		{
			email.EndUpdate();
		}
	}

	/// <summary>
	/// Works in two passes. Because of this, a read-only email anywhere in the list throws before
	/// any email has been moved or removed.
	/// </summary>
	[AIFunction]
	[ApprovalRequired]
	[McpServerTool(Destructive = true, ReadOnly = false, UseStructuredContent = true, Title = "Delete emails")]
	[McpLocalizedTitle(nameof(Resources.MCP.DeleteEmailsTitle))]
	[McpLocalizedUserDescription(nameof(Resources.MCP.DeleteEmailsUserDescription))]
	[Description("Deletes specific emails from one or more accounts. If permanently is false, each email will be moved to its account's `Trash` folder. If permanently is true, emails will be permanently deleted. If an account does not have a `Trash` folder, the `Trash` folder from the \"Local Folders\" account will be used.")]
	private static void DeleteEmails([Inject]
		ValidationUtils utils,
		CancellationToken cancellationToken,
		[Description("The unique identifiers of the emails to delete.")]
		string[] emailIds,
		[Description("Indicates whether to permanently delete the emails. If false, emails will be moved to the `Trash` folder. Emails already in the `Trash` folder will be ignored unless permanently is true.")]
		bool permanently = false)
	{
		var emails = emailIds.Select(emailId => utils.GetEmailFromId(emailId))
			.ToList();

		var removeEmails = new List<(IAccountWithFolder Account, List<MailItem> RemoveEmails, List<MailItem> ToTrashEmails, Folder? Trash)>();

		// Grouping by account means the Trash lookup runs at most once per account, not once per
		// email.
		foreach (var accountEmails in emails.GroupBy(
			item => item.Folder.Account))
		{
			var account = accountEmails.Key;

			var removeEmail = new List<MailItem>();
			var toTrashEmails = new List<MailItem>();

			foreach (var email in accountEmails)
			{
				if (email.IsReadOnly)
				{
					throw utils.CreateException(
						"Email '" + ItemIdUtils.GetEmailId(email) + "' is read-only and cannot be deleted.");
				}

				// With permanently set, an email is removed whatever folder it is in. Otherwise an
				// email already in Trash or a Trash subfolder goes into neither list and is left
				// alone.
				if (permanently)
				{
					removeEmail.Add(email);
				}
				else if (email.Folder.SpecialType != SpecialFolderType.Trash
					&& !email.Folder.IsTrashSubfolder)
				{
					toTrashEmails.Add(email);
				}
			}

			Folder? trash = null;

			// The Trash lookup is skipped when nothing in this account goes to trash, for example
			// when permanently is true.
			if (toTrashEmails.Count > 0)
			{
				trash = account.FolderCache.AccountFolder.GetSpecialFolderWithFallback(
					SpecialFolderType.Trash,
					FolderType.None);
			}

			removeEmails.Add((account, removeEmail, toTrashEmails, trash));
		}

		foreach (var (account, removeEmail, toTrashEmails, trash) in removeEmails)
		{
			// If no Trash folder was found, the to-trash emails of that account stay where they
			// are and no error is raised.
			if (toTrashEmails.Count > 0 && trash != null)
			{
				// The move and remove run on the account's AllItemFolder collection for all of
				// that account's emails at once, not per source folder.
				account.FolderCache.AllItemFolder.MailItems.MoveRange(
					toTrashEmails,
					trash,
					cancellationToken,
					null);
			}

			if (removeEmail.Count > 0)
			{
				account.FolderCache.AllItemFolder.MailItems.RemoveRange(
					removeEmail,
					cancellationToken);
			}
		}
	}

	/// <summary>
	/// Each conversation becomes every mail item in its folder that matches its ConversationId.
	/// There is no read-only check here. An OperationException is rethrown through
	/// utils.CreateException.
	/// </summary>
	[AIFunction]
	[ApprovalRequired]
	[McpServerTool(Destructive = true, ReadOnly = false, UseStructuredContent = true, Title = "Delete conversations")]
	[McpLocalizedTitle(nameof(Resources.MCP.DeleteConversationsTitle))]
	[McpLocalizedUserDescription(nameof(Resources.MCP.DeleteConversationsUserDescription))]
	[Description("Deletes specific conversations from one or more accounts. If permanently is false, each conversation will be moved to its account's `Trash` folder. If permanently is true, conversations will be permanently deleted. If an account does not have a `Trash` folder, the `Trash` folder from the \"Local Folders\" account will be used.")]
	private static void DeleteConversations([Inject]
		ValidationUtils utils,
		CancellationToken cancellationToken,
		[Description("The unique identifiers of the conversations to delete.")]
		string[] conversationIds,
		[Description("Indicates whether to permanently delete the conversations. If false, conversations will be moved to the `Trash` folder. Emails of specified conversations already in the `Trash` folder will be ignored unless permanently is true.")]
		bool permanently = false)
	{
		var conversations = conversationIds.Select(utils.GetConversationFromId)
			.ToList();

		var removeConversations = new List<(List<MailItem> RemoveEmails, List<MailItem> ToTrashEmails, Folder? Trash)>();

		foreach (var accountConversations in conversations.GroupBy(
			item => item.Folder.Account))
		{
			var account = accountConversations.Key;

			var removeEmails = new List<MailItem>();
			var toTrashEmails = new List<MailItem>();

			foreach (var conversation in accountConversations)
			{
				// For example, a conversation with three messages in Inbox adds three MailItems to
				// the list.
				if (permanently)
				{
					removeEmails.AddRange(
						conversation.Folder.CreateFilteredFolder(
							new ConversationIdQuery(conversation.ConversationId), false).MailItems);
				}
				else if (conversation.Folder.SpecialType != SpecialFolderType.Trash
					&& !conversation.Folder.IsTrashSubfolder)
				{
					toTrashEmails.AddRange(
						conversation.Folder.CreateFilteredFolder(
							new ConversationIdQuery(conversation.ConversationId), false).MailItems);
				}
			}

			Folder? trash = null;

			if (toTrashEmails.Count > 0)
			{
				trash = account.FolderCache.AccountFolder.GetSpecialFolderWithFallback(
					SpecialFolderType.Trash,
					FolderType.None);
			}

			removeConversations.Add((removeEmails, toTrashEmails, trash));
		}

		// Accounts are handled in order, so when a later account fails, the moves and removals
		// already done for earlier accounts stay in place.
		try
		{
			foreach (var (removeEmails, toTrashEmails, trash) in removeConversations)
			{
				if (toTrashEmails.Count > 0 && trash != null)
				{
					// ForEachFolder splits the items by their folder, and each folder then moves
					// its own share to trash.
					toTrashEmails.ForEachFolder((f, items) =>
						f.MailItems.MoveRange(items, trash, cancellationToken, null));
				}

				if (removeEmails.Count > 0)
				{
					removeEmails.ForEachFolder((f, items) =>
						f.MailItems.RemoveRange(items, cancellationToken));
				}
			}
		}
		catch (OperationException ex)
		{
			// Only OperationException is wrapped, keeping its message and setting it as the inner
			// exception. Any other exception propagates unchanged.
			throw utils.CreateException(ex.Message, ex);
		}
	}

	/// <summary>
	/// Repeats the classification of DeleteEmails, including the read-only check, so the summary
	/// counts match what DeleteEmails would act on.
	/// </summary>
	private static string DeleteEmailsApprovalDescription([Inject]
		ValidationUtils utils,
		CancellationToken cancellationToken,
		string[] emailIds,
		bool permanently = false)
	{
		var emails = emailIds.Select(emailId => utils.GetEmailFromId(emailId))
			.ToList();

		var removeEmails = new List<(IAccountWithFolder Account, List<MailItem> RemoveEmails, List<MailItem> ToTrashEmails, Folder? Trash)>();

		foreach (var accountEmails in emails.GroupBy(
			item => item.Folder.Account))
		{
			var account = accountEmails.Key;

			var removeEmail = new List<MailItem>();
			var toTrashEmails = new List<MailItem>();

			foreach (var email in accountEmails)
			{
				if (email.IsReadOnly)
				{
					throw utils.CreateException(
						"Email '" + ItemIdUtils.GetEmailId(email) + "' is read-only and cannot be deleted.");
				}

				if (permanently)
				{
					removeEmail.Add(email);
				}
				else if (email.Folder.SpecialType != SpecialFolderType.Trash
					&& !email.Folder.IsTrashSubfolder)
				{
					toTrashEmails.Add(email);
				}
			}

			Folder? trash = null;

			if (toTrashEmails.Count > 0)
			{
				trash = account.FolderCache.AccountFolder.GetSpecialFolderWithFallback(
					SpecialFolderType.Trash,
					FolderType.None);
			}

			removeEmails.Add((account, removeEmail, toTrashEmails, trash));
		}

		// There is one entry per account, so this list is empty only when emailIds is empty. If
		// every email is already in Trash and permanently is false, there is one entry, both
		// counts are zero, and the method returns an empty string.
		if (removeEmails.Count == 0)
		{
			throw utils.CreateException("No emails for deletion.");
		}

		var sb = new StringBuilder();

		// Counts are summed across accounts. For example, two emails to trash in account A and one
		// in account B give 3.
		int emailsToTrashCount = removeEmails.Sum(x => x.ToTrashEmails.Count);
		int emailsToPermanentlyDeleteCount = removeEmails.Sum(x => x.RemoveEmails.Count);

		// Each count that is not zero adds one formatted markdown line, so a mixed request can
		// produce two lines.
		if (emailsToTrashCount > 0)
		{
			sb.AppendLine(
				string.Format(
					Resources.UI.AIAssistant.AIToolsMoveEmailsToTrashApprovalMarkdown,
					emailsToTrashCount));
		}

		if (emailsToPermanentlyDeleteCount > 0)
		{
			sb.AppendLine(
				string.Format(
					Resources.UI.AIAssistant.AIToolsDeleteEmailsApprovalPermanentlyDeleteMarkdown,
					emailsToPermanentlyDeleteCount));
		}

		return sb.ToString();
	}
}
