/*
 * Pushes local flag, tag and snooze changes of mail items to an IMAP folder with STORE commands,
 * and skips items that match what the last store sent. StoreAsync filters the batch through
 * HasItemChanged against lastUploadCache, opens a connection context, ends IDLE, and groups the
 * changed items by their masked flags and snooze reply so that each group goes out in one
 * StoreFlags call. Uids that fail to store are re-fetched from the server. The items are then
 * committed under the storeDiffs lock, and lastUploadCache and lastUploadTimestamp are rebuilt for
 * the next call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Collections;
using RenriVel.Imap.Base;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Imap.SyncOperations;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils.Text;

namespace RenriVel.Protocols.Imap
{
#pragma warning disable CA1812
	internal partial class ImapMailSynchronizer : ItemSynchronizer<MailItem, IMailRepositoryItem>, IMailItemSynchronizer,
		ISyncPriorityItemSynchronizer, IMailSearchSynchronizer, IOnlineSearchSynchronizer<MailItem>, IItemRepairSynchronizer
	{
		/// <summary>
		/// False when the last store (see lastUploadCache) sent the item's uid with the same flags, but
		/// ignoredFlags, the same tags and, where it was cached, the same snooze state; lastFlags gets
		/// the flags that store sent (None when the uid is not cached).
		/// </summary>
		private bool HasItemChanged(MailItem item, MailFlags ignoredFlags, out MailFlags lastFlags)
		{
			// Stays None on the early return, so callers read None for any uid that was not
			// cached.
			lastFlags = MailFlags.None;
			// An item with no uid, or a uid the last store did not send, always counts as changed.
			if (!item.TryGetUid(out uint uid) || !lastUploadCache.TryGetValue(uid, out var last))
				return true;

			lastFlags = last.Flags;
			var dataObject = item.DataObject;
			// Builds the snooze state in the same form as the cache: a show-after date only while
			// Snoozed is set, otherwise null.
			var snoozeReply = new SnoozeReplyInfo((dataObject.Flags & MailFlags.Snoozed) != 0 ? dataObject.ShowAfterDate : null, null, false);
			// XOR keeps the bits that differ. With Seen|Flagged now and Seen cached, Flagged
			// remains and the item counts as changed, unless ignoredFlags covers Flagged. The
			// snooze state is compared only when the cache holds one.
			return ((dataObject.Flags ^ last.Flags) & ~ignoredFlags) != 0
				|| !dataObject.CategoryNames.SetEquals(last.Tags)
				|| (last.SnoozeReply is { } lastSnoozeReply && lastSnoozeReply != snoozeReply);
		}

		/// <summary>
		/// The flags of the item that a Gmail store sends: Important is a Gmail label and Cached is
		/// local, so both are left out, and the keyword flags ($Forwarded, $MDNSent, $MDNReceived,
		/// $Pinned) only go where the folder takes custom flags.
		/// </summary>
		private static MailFlags GetGmailFlagsMask(UploadItem item, bool customFlags)
		{
			// Starts from every flag except the two that are never sent to Gmail.
			var mask = ~(MailFlags.Important | MailFlags.Cached);
			if (!customFlags)
				mask &= ~(MailFlags.Forwarded | MailFlags.DispositionNotified | MailFlags.Delivered | MailFlags.Pinned);
			return mask;
		}

		private async Task<bool> StoreAsync(IItemUploadContext<MailItem> uploadContext, FolderInfo info,
			List<UploadItem> uploadItems, CancellationToken cancellationToken)
		{
			// TickCount is in milliseconds. A last store at 10000 and a call at 12500 differ by
			// 2500, so the cache is cleared and every item counts as changed.
			if (Environment.TickCount - lastUploadTimestamp > 2000) {
				// reset cache on big timestamp difference
				lastUploadCache.Clear();
			}

			// Passes no ignored flags, so any flag difference counts.
			var changedItems = uploadItems.Where(i => HasItemChanged(i.mailItem, 0, out _)).ToList();

			// Nothing differs from the last store, so the server is not contacted and the caller
			// gets false.
			if (changedItems.Count == 0)
				return false;

			// Cancelling the token also cancels the upload context. The registration ends when the
			// method returns.
			using var reg = cancellationToken.Register(() => uploadContext.Cancel());

			var context = await info.CreateConnectionContextAsync().ConfigureAwait(false);
			await using var contextScope = context.ConfigureAwait(false);

			// A connection left in IDLE would not take the STORE commands that follow.
			if (context.Capabilities.CanIdle)
				await context.Connection.TerminateIdleAsync().ConfigureAwait(false);

			cancellationToken.ThrowIfCancellationRequested();

			bool hasSnoozeCap = context.Capabilities.HasCapability(ImapCapabilities.Snooze);
			// Keyword flags are only sent when the folder accepts custom flags and the server
			// lacks the snooze capability.
			bool customFlags = info.CommandProperties.SupportsCustomFlags == true && !hasSnoozeCap;
			var failedUids = new SequenceSet();

			try {
				// Items are grouped by flags masked to the folder's permanent flags plus Snoozed,
				// and by snooze reply, so each distinct combination is stored once, with all
				// groups running concurrently.
				if ((info.CommandProperties.PermanentFlags & MailFlags.Important) != 0 && !context.ServerType.IsGmail()) {
					await Task.WhenAll(changedItems
						.GroupBy(i => new FlagsStoreGroup(i.flags & (info.CommandProperties.PermanentFlags | MailFlags.Snoozed),
							i.snoozeReply))
						.Select(g => StoreFlags(uploadContext, context, info, g.ToDictionaryWithValidation(i => i.uid),
							failedUids, ImapFlags.EnumerateMailFlags(g.Key.Flags)
								.Concat(g.Key.SnoozeReply?.ToFlags() ?? Enumerable.Empty<string>()),
							cancellationToken))).ConfigureAwait(false);
				}
				else {
					if (context.ServerType.IsGmail()) {
						await Task.WhenAll(changedItems
							.GroupBy(i => new FlagsStoreGroup(i.flags & GetGmailFlagsMask(i, customFlags), i.snoozeReply))
							.Select(g => StoreFlags(uploadContext, context, info, g.ToDictionaryWithValidation(i => i.uid),
								failedUids, g.Key.Flags.EnumerateMailFlagsForGmail(customFlags)
									.Concat(g.Key.SnoozeReply?.ToFlags() ?? Enumerable.Empty<string>()),
								cancellationToken))).ConfigureAwait(false);
					}

					// This check is separate from the Gmail branch above, so on a Gmail server
					// that supports pipelining both passes run.
					if (context.ServerType.SupportsPipelining()) {
						await Task.WhenAll(changedItems
							.GroupBy(i => new FlagsStoreGroup(i.flags & ~(MailFlags.Important | MailFlags.Cached), i.snoozeReply))
							.Select(g => StoreFlags(uploadContext, context, info, g.ToDictionaryWithValidation(i => i.uid),
								failedUids, ImapFlags.EnumerateMailFlags(g.Key.Flags & info.CommandProperties.PermanentFlags)
									.Concat(g.Key.SnoozeReply?.ToFlags() ?? Enumerable.Empty<string>()),
								cancellationToken))).ConfigureAwait(false);
					}
					else {
						// Without pipelining, groups are stored one at a time. Cancellation is
						// checked between groups, since it was already checked before the first.
						bool firstGroup = true;

						foreach (var g in changedItems.GroupBy(i =>
							new FlagsStoreGroup(i.flags & ~(MailFlags.Important | MailFlags.Cached), i.snoozeReply))) {
							if (!firstGroup)
								cancellationToken.ThrowIfCancellationRequested();
							else
								firstGroup = false;

							var flags = ImapFlags.EnumerateMailFlags(g.Key.Flags & info.CommandProperties.PermanentFlags)
								.Concat(g.Key.SnoozeReply?.ToFlags() ?? Enumerable.Empty<string>());
							var groupItems = g.ToDictionaryWithValidation(i => i.uid);

							await StoreFlags(uploadContext, context, info, groupItems, failedUids, flags,
								cancellationToken).ConfigureAwait(false);
						}
					}
				}

				// Adds one more pass per distinct snooze reply that sends only the snooze flags.
				if (hasSnoozeCap) {
					await Task.WhenAll(changedItems.GroupBy(i => i.snoozeReply).Select(g =>
						StoreFlags(uploadContext, context, info, g.ToDictionaryWithValidation(i => i.uid), failedUids,
							g.Key.ToFlags(), cancellationToken)))
						.ConfigureAwait(false);
				}

				// Fetches the server's current state for the failed uids, then sends a NOOP.
				if (failedUids.Count > 0) {
					// at least one UID failed to store; fetch the current server state
					await BaseSyncOperation.FetchCurrentState(info, context, failedUids).ConfigureAwait(false);

					await context.Connection.RunCommandAsync(Command.NOOP).ConfigureAwait(false);
				}

				bool customFlagsAsTagsEnabled = context.ServerType.IsGmail() || context.SupportsCustomFlagsAsTags;

				// atomic operation because multiple synchronizers can update the same item simultaneously
				lock (storeDiffs) {
					foreach (var upItem in uploadItems) {
						// With tags kept as flags, Important follows whether the item has any
						// category. It is set when there are categories, cleared when there are
						// none, and the change is committed as a flag modification.
						if (customFlagsAsTagsEnabled && (upItem.dataObject.Flags & MailFlags.Important) == 0 &&
							((ICategorizableRepositoryItem)upItem.dataObject).CategoryNames.Count > 0) {
							// CategoryNames is ambiguous on the data object, so the interface is used
							upItem.dataObject.Flags |= MailFlags.Important;
							uploadContext.Commit(upItem.mailItem, Consts.MODIFIED_FLAGS);
						}
						else if (customFlagsAsTagsEnabled && (upItem.dataObject.Flags & MailFlags.Important) != 0
							&& ((ICategorizableRepositoryItem)upItem.dataObject).CategoryNames.Count == 0) {
							upItem.dataObject.Flags &= ~MailFlags.Important;
							uploadContext.Commit(upItem.mailItem, Consts.MODIFIED_FLAGS);
						}
						else
							uploadContext.Commit(upItem.mailItem, null);

						// Removes only the marker entry, so the next store computes a fresh diff
						// for this data object.
						if (storeDiffs.TryGetValue(upItem.dataObject, out var diff) && diff == UnusableStoreDiff.Instance) {
							// cache item's diff must be no longer usable because there are multiple destinations
							// pointing to the cache item
							storeDiffs.Remove(upItem.dataObject);
						}

						// Covers every uploaded item, not just the changed ones, and passes only
						// the optimistic system flags.
						info.SynchronizationProperties.MessageUpdated(upItem.uid,
							upItem.flags & OptimisticSystemFlags);
					}
				}

				// Only the items stored in this call stay cached. Unchanged items drop out and
				// will count as changed next time.
				lastUploadCache.Clear();

				foreach (var upItem in changedItems.OrderBy(i => i.uid)) {
					info.CommandProperties.MessageInDbUpdatedOutOfBounds(upItem.uid);

					SnoozeReplyInfo? snoozeReply = null;

					// When the snooze state is not cached, HasItemChanged skips the snooze
					// comparison for that uid.
					if (info.CommandProperties.SupportsCustomFlags == true &&
						context.SupportsUnlimitedCustomFlags) {

						snoozeReply = upItem.snoozeReply;
					}

					lastUploadCache[upItem.uid] = (upItem.flags, upItem.Tags, snoozeReply);
				}

				// Set only after a successful pass, so the 2000 ms window counts from the end of
				// the last completed store.
				lastUploadTimestamp = Environment.TickCount;
			}
			catch (DuplicateKeyException<uint> key) {
				// a protocol error (such as a server-side bug); perform recovery
				if (loggingEnabled)
					TraceLog($"Cache reset, duplicate UID {key.Key} detected", null, nameof(StoreAsync));

				// Reached when two upload items share a uid in one group. Clearing the command
				// cache and closing the folder makes the next sync start from server state.
				info.CommandProperties.ResetCache();
				await (ImapAccount.ConnectionPool?.CloseFolderAsync(info.Folder) ?? Task.CompletedTask).ConfigureAwait(false);
			}

			// True means a store was attempted, and this includes the duplicate-uid recovery path.
			return true;
		}
	}
#pragma warning restore CA1812
}
