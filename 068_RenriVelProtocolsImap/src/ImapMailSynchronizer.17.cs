#nullable disable

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Collections;
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Imap.SyncOperations;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Protocols.Imap
{
	internal partial class ImapMailSynchronizer : ItemSynchronizer<MailItem, IMailRepositoryItem>, IMailItemSynchronizer, ISyncPriorityItemSynchronizer, IMailSearchSynchronizer, IOnlineSearchSynchronizer<MailItem>, IItemRepairSynchronizer
	{
		// flags kept when the items are uploaded instead of storing the diff
		private const MailFlags StoreDiffUploadMask = (MailFlags)0x8302100BEL;

		// flags kept in the old flags of the folder
		private const MailFlags StoreDiffOldFlagsMask = StoreDiffUploadMask | MailFlags.SyncHack;

		private async Task<bool> StoreDiffAsync(
			IStoreDiff diff, List<MailItem> items, FolderInfo info, IItemUploadContext<MailItem> uploadContext, List<UploadItem> uploadItems, CancellationToken cancellationToken)
		{
			// An empty batch returns false before any connection is opened, so nothing is
			// committed and nothing is queued for upload.
			if (items.Count == 0)
				return false;

			// Items without a UID are left out of the set but are still committed locally below,
			// and they get no InfoOldFlags entry.
			var uids = new SequenceSet();
			foreach (var item in items)
			{
				if (item.TryGetUid(out uint uid))
					uids.Add(uid);
			}

			var serverType = ImapAccount.cachedServerType;

			// check custom flags support and unlimited custom flags support
			var supportsCustomFlags = info.CommandProperties.SupportsCustomFlags;
			var supportsUnlimitedCustomFlags = info.CommandProperties.AnnotationsSupportLevel >= AnnotationsResponseCode.SupportLevel.NoPrivate;
			// This pre-check uses cached capabilities and rejects only when custom-flag support is
			// known. A null SupportsCustomFlags lets the diff through to the stricter check after
			// connecting.
			if (diff is ICustomFlagStoreDiff && supportsCustomFlags.HasValue && (supportsCustomFlags == false || !ImapAccount.SupportsUnlimitedCustomFlags) && !supportsUnlimitedCustomFlags)
			{
				// diff requires custom flags, but neither standard nor unlimited custom flags is supported
				return false;
			}

			// if diff is of tag type and the server doesn't support tags (custom flags as tags), then can't send the diff (but some servers support flags permissions - meaning we can't know for sure what's supported)
			if (diff is ITagStoreDiff && serverType is not ImapServerType.Unknown && !ImapAccount.SupportsCustomFlagsAsTags && !serverType.IsGmail())
				return false;

			if (loggingEnabled)
				TraceLog("Start", $"diff: {diff}, folder: {info.Folder.ToLogString()}, uids: {uids}");

			// Capabilities and the server type are read again from the live connection, because
			// the cached values may be stale or unknown.
			await using ConnectionContext context = await info.CreateConnectionContextAsync().ConfigureAwait(false);

			serverType = context.ServerType;
			supportsCustomFlags = info.CommandProperties.SupportsCustomFlags;
			supportsUnlimitedCustomFlags = info.CommandProperties.AnnotationsSupportLevel >= AnnotationsResponseCode.SupportLevel.NoPrivate;

			// Unlike the earlier check, an unknown (null) custom-flag support rejects the diff
			// here unless annotations are writable.
			if (diff is ICustomFlagStoreDiff && supportsCustomFlags is not true && !supportsUnlimitedCustomFlags)
			{
				// diff requires custom flags, but neither standard nor unlimited custom flags is supported
				return false;
			}

			// if diff is of tag type and the server doesn't support tags (custom flags as tags), then can't send the diff (but some servers support flags permissions - meaning we can't know for sure what's supported)
			if (diff is ITagStoreDiff && !ImapAccount.SupportsCustomFlagsAsTags && !serverType.IsGmail())
				return false;

			// IMAP commands cannot be sent while the connection is in IDLE, so IDLE must end
			// before any STORE.
			if (context.Capabilities.CanIdle)
			{
				await context.Connection.TerminateIdleAsync().ConfigureAwait(false);
			}

			// Cancellation is honoured only up to this point. Once a STORE is sent, the local
			// commit below always runs.
			cancellationToken.ThrowIfCancellationRequested();

			bool draftsFolder = info.Folder.SpecialType == SpecialFolderType.Draft;
			bool annotationFetch = false, modified = true;

			var notificationParser = (FetchNotification notification) => notification.FetchLabels();

			BasicResponse response = null;

			switch (diff)
			{
				case ReadStoreDiff:
					response = await context.Connection.RunCommandAsync(Command.UidStore(uids, context.PlusFlagsSilent, ImapFlags.EnumerateMailFlags(MailFlags.HasBeenRead)), notificationParser).ConfigureAwait(false);
					break;

				case UnReadStoreDiff:
					response = await context.Connection.RunCommandAsync(Command.UidStore(uids, context.MinusFlagsSilent, ImapFlags.EnumerateMailFlags(MailFlags.HasBeenRead)), notificationParser).ConfigureAwait(false);
					break;

				case PinnedStoreDiff:
					response = await context.Connection.RunCommandAsync(Command.UidStore(uids, context.PlusFlagsSilent, ImapFlags.EnumerateMailFlags(MailFlags.Pinned)), notificationParser).ConfigureAwait(false);
					break;

				case UnPinnedStoreDiff:
					response = await context.Connection.RunCommandAsync(Command.UidStore(uids, context.MinusFlagsSilent, ImapFlags.EnumerateMailFlags(MailFlags.Pinned)), notificationParser).ConfigureAwait(false);
					break;

				case FlaggedStoreDiff:
					// The flags STORE is started without awaiting, so it is pipelined with the
					// X-GM-LABELS STORE below. Both are awaited before the switch exits.
					var starTask = context.Connection.RunCommandAsync(Command.UidStore(uids, context.PlusFlagsSilent, ImapFlags.EnumerateMailFlags(MailFlags.Flagged)), notificationParser);
					if (context.ServerType.IsGmail())
					{
						var result = await context.Connection.RunCommandAsync(Command.UidStore(uids, context.XGmlabelsPlusSilent, new[] { "\\Starred" }), notificationParser).ConfigureAwait(false);

						response = await starTask.ConfigureAwait(false);
						// A failed flags STORE wins. The label result is used only when the flags
						// command succeeded.
						if (response)
							response = result;
					}
					else
					{
						response = await starTask.ConfigureAwait(false);
					}

					break;

				case UnFlaggedStoreDiff:
					var minusStarTask = context.Connection.RunCommandAsync(Command.UidStore(uids, context.MinusFlagsSilent, ImapFlags.EnumerateMailFlags(MailFlags.Flagged)), notificationParser);
					if (context.ServerType.IsGmail())
					{
						var result = await context.Connection.RunCommandAsync(Command.UidStore(uids, context.XGmlabelsMinusSilent, new[] { "\\Starred" }), notificationParser).ConfigureAwait(false);

						response = await minusStarTask.ConfigureAwait(false);
						if (response)
							response = result;
					}
					else
					{
						response = await minusStarTask.ConfigureAwait(false);
					}

					break;

				case RepliedStoreDiff:
					response = await context.Connection.RunCommandAsync(Command.UidStore(uids, context.PlusFlagsSilent, ImapFlags.EnumerateMailFlags(MailFlags.RepliedTo)), notificationParser).ConfigureAwait(false);
					break;

				case AddedTagStoreDiff added:
					if (context.ServerType.IsGmail() && AdjustOutgoingGmailLabel(added.Tag) is string gmailLabel)
					{
						response = await context.Connection.RunCommandAsync(Command.UidStore(uids, context.XGmlabelsPlusSilent, new[] { new FolderNameParameter(gmailLabel) }), notificationParser).ConfigureAwait(false);
						break;
					}

					// added tag
					if (context.ServerType.IsIceWarp())
					{
						response = await context.Connection.RunCommandAsync(Command.UidStore(uids, context.PlusFlagsSilent, new[] { AdjustOutgoingIceWarpTag(added.Tag) }), notificationParser).ConfigureAwait(false);
					}
					else if (context.UseSimpleCustomTags)
					{
						response = await context.Connection.RunCommandAsync(Command.UidStore(uids, context.PlusFlagsSilent, new[] { AdjustOutgoingSimpleTag(added.Tag) }), notificationParser).ConfigureAwait(false);
					}
					else
					{
						// With no server tag mechanism, the tag change is handled like an
						// unsupported diff and the items are uploaded.
						goto default;
					}
					break;

				case RemovedTagStoreDiff removed:
					if (context.ServerType.IsGmail() && AdjustOutgoingGmailLabel(removed.Tag) is string removedGmailLabel)
					{
						response = await context.Connection.RunCommandAsync(Command.UidStore(uids, context.XGmlabelsMinusSilent, new[] { new FolderNameParameter(removedGmailLabel) }), notificationParser).ConfigureAwait(false);
						break;
					}

					// removed tag
					if (context.ServerType.IsIceWarp())
					{
						response = await context.Connection.RunCommandAsync(Command.UidStore(uids, context.MinusFlagsSilent, new[] { AdjustOutgoingIceWarpTag(removed.Tag) }), notificationParser).ConfigureAwait(false);
					}
					else if (context.UseSimpleCustomTags)
					{
						response = await context.Connection.RunCommandAsync(Command.UidStore(uids, context.MinusFlagsSilent, new[] { AdjustOutgoingSimpleTag(removed.Tag) }), notificationParser).ConfigureAwait(false);
					}
					else
					{
						goto default;
					}
					break;

				case SnoozedStoreDiff snoozed:
					// Snoozing is stored as annotations, which need read-write annotation support.
					// Otherwise the items are uploaded.
					if (!supportsUnlimitedCustomFlags)
						goto default;

					annotationFetch = true;
					response = await context.Connection.RunCommandAsync(Command.UidStore(uids, Command.ItemName.Annotation, new object[]
					{
						"/vendor/zaltavik/snooze/snoozed", new object[] { "value.shared", "\"true\"" },
						"/vendor/zaltavik/snooze/until", new object[] { "value.shared", new QuotedParameter(snoozed.NewValue.ToString("s")) }
					}), notificationParser).ConfigureAwait(false);
					break;

				case UnSnoozedStoreDiff unSnoozed:
					if (!supportsUnlimitedCustomFlags)
					{
						// for custom flags drop the old standalone flag
						if (info.CommandProperties.SupportsCustomFlags is true && context.SupportsUnlimitedCustomFlags)
						{
							// Only the old standalone snooze flag is removed here. Snoozing does
							// not set it in this method.
							response = await context.Connection.RunCommandAsync(Command.UidStore(uids, context.MinusFlagsSilent, new[] { unSnoozed.GetOldFlag() }), notificationParser).ConfigureAwait(false);
							break;
						}

						goto default;
					}

					annotationFetch = true;
					response = await context.Connection.RunCommandAsync(Command.UidStore(uids, Command.ItemName.Annotation, new object[]
					{
						"/vendor/zaltavik/snooze/snoozed", new[] { "value.shared", "\"false\"" },
						"/vendor/zaltavik/snooze/until", new object[] { "value.shared", new QuotedParameter(unSnoozed.OldValue.ToString("s")) }
					}), notificationParser).ConfigureAwait(false);
					break;

				default: // unsupported diff - strip unsupported flags and upload
					if (loggingEnabled)
						TraceLog("ERROR - unsupported diff operation", $"diff: {diff}, folder: {info.Folder.ToLogString()}, uids: {uids}");

					// unsupported diff operation
					uploadItems.AddRange(items.Select(i => new UploadItem(i) { flags = i.DataObject.Flags & StoreDiffUploadMask }));
					return false;
			}

			// On failure, the server state for these UIDs is fetched again so the cache matches
			// the server. The local commit still follows.
			if (response is not null && !response)
			{
				// the command failed - reload the current state and send a noop
				await BaseSyncOperation.FetchCurrentState(info, context, uids).ConfigureAwait(false);

				await context.Connection.RunCommandAsync(Command.NOOP).ConfigureAwait(false);
			}

			bool tagAdded = diff is AddedTagStoreDiff, tagRemoved = diff is RemovedTagStoreDiff;

			// storeDiffs is shared with other callers, and the commit plus diff removal must
			// happen together under this lock.
			lock (storeDiffs)
			{
				// apply new flags to existing items
				foreach (var item in items)
				{
					// SyncHack serves as a marker for a pending local category change. While it is
					// set, server category updates do not overwrite local categories until the
					// server notifies the change.
					if (tagAdded && (item.Flags & MailFlags.SyncHack) is 0 && item.CategoryNames.Count > 0)
					{
						// when local category was sucessfully added set the SyncHack flag - so the latest categories are not overwritten by the server until the category is recognized on server and a notification is received
						item.DataObject.Flags |= MailFlags.SyncHack;
						uploadContext.Commit(item, Consts.MODIFIED_FLAGS);
					}
					else if (tagRemoved && (item.Flags & MailFlags.SyncHack) is not 0 && item.CategoryNames.Count == 0)
					{
						// when local category was sucessfully removed remove the SyncHack flag - so the latest categories are not overwritten by the server until the category is removed on server and a notification is received
						item.DataObject.Flags &= ~MailFlags.SyncHack;
						uploadContext.Commit(item, Consts.MODIFIED_FLAGS);
					}
					else
					{
						uploadContext.Commit(item, null);
					}

					// remove diff if not already applied / replaced by newer diff
					if (storeDiffs.TryGetValue(item.DataObject, out var newDiff) && newDiff == diff)
						storeDiffs.Remove(item.DataObject);
				}

				// update InfoOldFlags in case notifications are missing
				var oldFlags = info.SynchronizationProperties.InfoOldFlags;
				// Writing the expected flags here lets the next sync compare against the new
				// state, even if the server sends no notification for this STORE.
				if (oldFlags is not null)
				{
					foreach (var item in items)
						if (item.TryGetUid(out uint uid))
							oldFlags[uid] = item.Flags & StoreDiffOldFlagsMask;
				}
			}

			if (loggingEnabled)
				TraceLog("End", $"diff: {diff}, folder: {info.Folder.ToLogString()}, uids: {uids}");

			// Once a command has been sent, the method returns true, even if it failed and the
			// state was reloaded.
			return modified;
		}
	}
}
