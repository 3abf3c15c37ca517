/*
 * Pushes local mail changes to an IMAP folder as UID STORE commands, one batch of UID-keyed items
 * per call. Each Store method turns the dictionary keys into a sequence set and sends one command
 * that carries flags, replacement labels or snooze and reply annotations. It then matches the
 * FETCH notifications that come back to the batch by UID. A failed command adds the whole batch to
 * the shared failedUids set under a lock. Annotation replies go to AnnotationFetchReceived, which
 * rebuilds flags and tags from the server's answer and saves any changes to the item repository.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Streams;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Imap.Base;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils;
using RenriVel.Utils.Text;

namespace RenriVel.Protocols.Imap;

internal partial class ImapMailSynchronizer :
        ItemSynchronizer<MailItem, IMailRepositoryItem>,
        IMailItemSynchronizer,
        ISyncPriorityItemSynchronizer,
        IMailSearchSynchronizer,
        IOnlineSearchSynchronizer<MailItem>,
        IItemRepairSynchronizer
{
	/// <summary>
	/// Stores the given flags on every UID in the batch. An empty dictionary returns before any
	/// command is sent or anything is logged.
	/// </summary>
	private async Task StoreFlags(
		IItemUploadContext<MailItem> uploadContext,
		ConnectionContext context,
		FolderInfo info,
		Dictionary<uint, UploadItem> items,
		SequenceSet failedUids,
		IEnumerable<string> flags,
		CancellationToken cancellationToken)
	{
		if (!items.Any())
		{
			return;
		}

		var uids = new SequenceSet(items.Keys);

		if (loggingEnabled)
		{
			TraceLog("Start", $"folder: {info.Folder.ToLogString()}, uids: {uids}", nameof(StoreFlags));
		}

		// The notification callback returns true only when the UID can be read with the folder's
		// notification properties and is one of the batch keys. It changes no item.
		var ccCommandResponse = await context.Connection.RunCommandAsync<FetchNotification>(
			RenriVel.Imap.Base.Command.UidStore(uids, context.SilentStoreEnabled ?
				RenriVel.Imap.Base.Command.ItemName.SilentFlags : RenriVel.Imap.Base.Command.ItemName.Flags, flags),
			fn =>
				info.NotificationProperties.TryGetUidFromFetchNotification(fn, out var ccUid, out _) &&
				items.TryGetValue(ccUid, out var item)).ConfigureAwait(false);

		// The command yields a single success value, so a failure marks the whole batch, not
		// individual UIDs.
		if (!ccCommandResponse)
		{
			// This may for example be XUNSEEN on folder on read-only server, but still try getting flags next time
			lock (failedUids)
			{
				failedUids.AddRange(uids);
			}
		}

		if (loggingEnabled)
		{
			TraceLog("End", $"folder: {info.Folder.ToLogString()}, uids: {uids}", nameof(StoreFlags));
		}
	}

	private async Task StoreLabels(
		IItemUploadContext<MailItem> uploadContext,
		ConnectionContext context,
		FolderInfo info,
		Dictionary<uint, UploadItem> items,
		SequenceSet failedUids,
		IReadOnlyList<string> labels,
		CancellationToken cancellationToken)
	{
		if (!items.Any())
		{
			return;
		}

		var uids = new SequenceSet(items.Keys);

		if (loggingEnabled)
		{
			TraceLog("Start", $"folder: {info.Folder.ToLogString()}, uids: {uids}", nameof(StoreLabels));
		}

		// When mail categories are enabled, names from the category list are dropped before the
		// label parameters are built, compared case-insensitively. For example, labels [Work, C],
		// where C is in that list, send only Work.
		IEnumerable<FolderNameParameter> storeLabels =
			(ImapAccount.IMAPConfiguration.UseMailCategories ?
				labels.Except(Consts.GMAIL_CATEGORIES_AS_LABELS, StringComparer.OrdinalIgnoreCase) : labels)
				.Select(label => new FolderNameParameter(label));

		var ccCommandResponse = await context.Connection.RunCommandAsync<FetchNotification>(
			RenriVel.Imap.Base.Command.UidStore(uids, context.SilentStoreEnabled ?
				RenriVel.Imap.Base.Command.ItemName.SilentReplaceLabels : RenriVel.Imap.Base.Command.ItemName.ReplaceLabels,
				storeLabels),
			fn =>
				info.NotificationProperties.TryGetUidFromFetchNotification(fn, out var ccUid, out _) &&
				items.TryGetValue(ccUid, out var item)).ConfigureAwait(false);

		if (!ccCommandResponse)
		{
			// See above
			lock (failedUids)
			{
				failedUids.AddRange(uids);
			}
		}

		// Progress 50 is reported for every item whether or not the command succeeded. The calls
		// are serialized under the storeDiffs lock.
		lock (storeDiffs)
		{
			foreach (var (_, ccItem) in items)
			{
				uploadContext.ReportUploadProgress(ccItem.mailItem, 50);
			}
		}

		if (loggingEnabled)
		{
			TraceLog("End", $"folder: {info.Folder.ToLogString()}, uids: {uids}", nameof(StoreLabels));
		}
	}

	private async Task StoreAnnotations(
		IItemUploadContext<MailItem> uploadContext,
		ConnectionContext context,
		FolderInfo info,
		Dictionary<uint, UploadItem> items,
		SequenceSet failedUids,
		SnoozeReplyInfo? snoozeReply,
		CancellationToken cancellationToken)
	{
		if (!items.Any())
		{
			return;
		}

		// Computed once here and passed to every notification handled by the callback below.
		var draftsFolder = (info.Folder.SpecialType == SpecialFolderType.Draft);
		var uids = new SequenceSet(items.Keys);

		if (loggingEnabled)
		{
			TraceLog("Start", $"folder: {info.Folder.ToLogString()}, uids: {uids}", nameof(StoreAnnotations));
		}

		// Five annotation entries are sent as name and value pairs. A boolean marker is a quoted
		// "true" when its matching date is set, or, for the last entry, when notifyWhenReplied is
		// true. The date entries carry the sortable "s" format through FormatAnnotationValue. A
		// null snoozeReply gives "false" for all three markers and null dates.
		var ccCommandResponse = await context.Connection.RunCommandAsync<FetchNotification>(
			RenriVel.Imap.Base.Command.UidStore(uids,
				RenriVel.Imap.Base.Command.ItemName.Annotation,
				new object[]
				{
					"/vendor/zaltavik/snooze/snoozed", new string[] { "value.shared", snoozeReply?.snoozedUntil switch
					{
						null => "\"false\"",
						_ => "\"true\""
					} },
					"/vendor/zaltavik/snooze/until", new object[] { "value.shared", FormatAnnotationValue(snoozeReply?.snoozedUntil?.ToString("s")) },
					"/vendor/zaltavik/reply/notifyWhenNotReplied", new string[] { "value.shared", snoozeReply?.notifyWhenNotRepliedUntil switch
					{
						null => "\"false\"",
						_ => "\"true\""
					} },
					"/vendor/zaltavik/reply/notifyWhenNotRepliedUntil", new object[] { "value.shared", FormatAnnotationValue(snoozeReply?.notifyWhenNotRepliedUntil?.ToString("s")) },
					"/vendor/zaltavik/reply/notifyWhenReplied", new string[] { "value.shared", snoozeReply?.notifyWhenReplied == true ?
						"\"true\"" : "\"false\"" }
				}),
			fn =>
			{
				// A notification whose UID cannot be read, or which is outside the batch, returns
				// false and is not applied.
				if (!info.NotificationProperties.TryGetUidFromFetchNotification(fn, out var ccUid, out _) ||
					!items.TryGetValue(ccUid, out var item))
				{
					return false;
				}

				this.AnnotationFetchReceived(context, info, fn, draftsFolder, ccUid, item);
				return true;
			}).ConfigureAwait(false);

		// This method accepts a null failedUids, in which case failures are not recorded.
		if (!ccCommandResponse && failedUids != null)
		{
			// See above
			lock (failedUids)
			{
				failedUids.AddRange(uids);
			}
		}

		lock (storeDiffs)
		{
			foreach (var (_, ccItem) in items)
			{
				uploadContext.ReportUploadProgress(ccItem.mailItem, 50);
			}
		}

		if (loggingEnabled)
		{
			TraceLog("End", $"folder: {info.Folder.ToLogString()}, uids: {uids}", nameof(StoreAnnotations));
		}
	}

	/// <summary>
	/// Applies one FETCH reply from the annotation store to its local item. It chooses the tag
	/// mapping, derives flags from the server flags and annotations, adjusts labels for the server
	/// type, and saves tag or flag changes. The uid parameter is used only in the log message.
	/// </summary>
	private void AnnotationFetchReceived(ConnectionContext context, FolderInfo info, FetchNotification fn, bool draftsFolder, uint _uid, UploadItem item)
	{
		// A tag mapping is used only when the folder's permanent flags allow custom tags. Then one
		// specific server type gets its own mapping, and otherwise the account's simple-tags
		// setting picks Simple or None.
		FlagsAsTags flagsAsTags = ((info.NotificationProperties.PermanentFlags & MailFlags.AnyCustomTag) != 0) ?
			context.ServerType == ImapServerType.IceWarp ? FlagsAsTags.IceWarp :
			(this.ImapAccount.UseSimpleCustomTags ? FlagsAsTags.Simple : FlagsAsTags.None) : FlagsAsTags.None;

		// With no tag mapping the reply is ignored entirely, including the flags that would come
		// from annotations.
		if (flagsAsTags is not (FlagsAsTags.IceWarp or FlagsAsTags.Simple))
		{
			return;
		}

		// At this point we use full mechanics of setting flags as tags, e.g. Label keyword + Custom2 flag = SomeLabel
		// If server supports only labels OR flags as tags, message will have false flags and if something changes it will be Adjusted to reality
		(var ccFlags, var ccLabels) = fn.GetFlagsAndLabels(flagsAsTags is not FlagsAsTags.None,
			out var updateFlags, out var updateLabels, out var snoozedUntil,
			out var notifyWhenNotRepliedUntil, out var notifyWhenReplied, Cache.StringLists);

		// A snooze date sets Snoozed. Either notify setting sets Notify, so notifyWhenReplied
		// alone is enough.
		if (snoozedUntil != null)
		{
			ccFlags |= MailFlags.Snoozed;
		}

		if (notifyWhenNotRepliedUntil != null || notifyWhenReplied)
		{
			ccFlags |= MailFlags.Notify;
		}

		if (loggingEnabled && draftsFolder && (ccFlags & MailFlags.Draft) == 0)
		{
			TraceLog($"Received FETCH UID {_uid} in Drafts folder without \\Draft flag");
		}

		// The Draft flag is added for messages in the Drafts folder either by account setting or,
		// on one server family, unless the account opts out.
		if (draftsFolder)
		{
			// Server decided that the message is from Drafts folder, so we set Draft flag depending on server support
			if (ImapAccount.AdvancedParameters.MessagesInDraftsFolderAreDrafts ||
				(context.ServerType.IsYahoo() && !ImapAccount.AdvancedParameters.MessagesInDraftsFolderMightNotBeDrafts))
			{
				ccFlags |= MailFlags.Draft;
			}
		}

		if ((updateFlags || updateLabels) && ccLabels != null)
		{
			// Some of this message's flags/labels are newly defined on server
			List<string> newLabels = null;

			if (context.ServerType.IsGmail())
			{
				// Adjust label names for Gmail,
				// which contains an official label-to-flag assigning convention
				newLabels = AdjustIncomingGmailLabels(ccLabels);
			}
			else if (flagsAsTags == FlagsAsTags.IceWarp)
			{
				newLabels = AdjustIncomingIceWarpTags(ccLabels);
			}
			else if (flagsAsTags == FlagsAsTags.Simple)
			{
				newLabels = AdjustIncomingSimpleTags(ccLabels);
			}

			// Nothing is saved unless AddTags reports a change. OwnLabels is set only for a
			// non-empty list, but the repository is still updated when the list is empty.
			if (newLabels != null && item.AddTags(newLabels))
			{
				if (newLabels.Count > 0)
				{
					// List of tags has been changed
					item.flags |= MailFlags.OwnLabels;
					ccFlags |= MailFlags.OwnLabels;
				}

				// Update keywords and OwnLabels flag
				((ItemCollection<MailItem, IMailRepositoryItem>)info.Folder.MailItems).ItemRepository.ModifyItem(item.dataObject, "categoryNames");
			}
		}

		// The write happens only when ccFlags has a bit that is not already among the item's
		// adjustable flags. For example, stored A with server A|B updates, while server A alone
		// does not. The data object keeps its non-adjustable bits and takes all of ccFlags, while
		// item.flags keeps only the adjustable part.
		if (updateFlags && ((item.flags & MailItemAdjustableFlags) | ccFlags) != (item.flags & MailItemAdjustableFlags))
		{
			// Message flags have been changed
			item.dataObject.Flags = (item.dataObject.Flags & ~MailItemAdjustableFlags) | ccFlags;
			item.flags = ccFlags & MailItemAdjustableFlags;

			((ItemCollection<MailItem, IMailRepositoryItem>)info.Folder.MailItems).ItemRepository.ModifyItem(item.dataObject, "flags");
		}
	}
}
