/*
 * Turns the FETCH responses collected for a folder into sync work: new messages, flag updates,
 * deletions, and reschedules for raw, regular, preview or flag re-fetches.
 * ProcessFetchNotifications walks the stored notifications from the last index to the first. It
 * sorts each one by its content (parse error, awaiting body, awaiting preview, header, RFC822.SIZE
 * only, flags only) against shared fields such as maxUid, infoOldFlags, categories and the sync
 * queues. It enqueues SyncItem entries that WriteSyncItemsToDb persists. Unless called with
 * fromInterruption, it first finishes items held back for a Gmail category lookup and afterwards
 * completes messages still waiting for a body or preview.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO.Pipelines;
using System.Linq;
using System.Threading;
using RenriVel.Attachments;
using RenriVel.Authentication;
using RenriVel.Imap.Base;
using static RenriVel.Imap.Base.Extensions;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.Common;
using static RenriVel.Protocols.Imap.Extensions;
using MailFlags = RenriVel.Storage.MailFlags;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Streams;
using RenriVel.Utils.Buffers;
using RenriVel.Utils.Text;

// ReSharper disable UseObjectOrCollectionInitializer

namespace RenriVel.Protocols.Imap.SyncOperations;

internal abstract partial class BaseSyncOperation
{
	/// <summary>
	/// With fromInterruption set to true, only the notification loop runs: the held-back category
	/// batch is not finished, categories is not cleared, and leftover body and preview waits stay
	/// in place for a later call.
	/// </summary>
	protected void ProcessFetchNotifications(
		in CancellationToken cancellationToken,
		bool fromInterruption = false)
	{
		// Counts notifications that finish without a queued item, plus what NewMessageReady and
		// ProcessNewMailFetchNotificationRest add through the ref argument; it is added to
		// synchronizeContext.Progress before each database write.
		var progress = 0;

		if (!fromInterruption)
		{
			// Items in this dictionary already have their classification, so each is finished
			// through ProcessNewMailFetchNotificationRest with its stored flags, mod-sequence and
			// tags; the dictionary is cleared afterwards so a later call does not add them twice.
			Dictionary<uint, MessageWithoutGmailCategory>? messagesWithoutGmailCategory =
				sync.MessagesWithGmailCategory;
			if (messagesWithoutGmailCategory is { Count: > 0 })
			{
				foreach ((uint fnUid, MessageWithoutGmailCategory item) in messagesWithoutGmailCategory)
					ProcessNewMailFetchNotificationRest(
						item.FetchNotification,
						ref progress,
						fnUid,
						item.ModSeq,
						item.Flags,
						item.Tags,
						item.Classification,
						item.SnoozedUntil,
						item.NotifyWhenNotRepliedUntil,
						item.NotifyWhenReplied);

				messagesWithoutGmailCategory.Clear();

				WriteSyncItemsToDb(in cancellationToken);
				cancellationToken.ThrowIfCancellationRequested();
			}
		}

		List<FetchNotification>? fetchNotifications =
			info.SynchronizationProperties.GetFetchNotifications();
		if (fetchNotifications is { Count: > 0 })
		{
			// Taken once before the loop, so raising maxUid0 for header notifications below does
			// not move this threshold; e.g. maxUid 120 and maxUid0 130 give 130.
			uint firstFallbackUidWhenPossiblyNotPresentOnServerForSearch0 = Math.Max(maxUid, maxUid0);
			// Created lazily; holds UIDs completed in this call so that a later flags-only
			// notification for the same UID is not mistaken for new mail.
			HashSet<uint>? newlyReceivedUids = null;

			// Walks from the end down; if cancellation stops the loop, n is the first unprocessed
			// index and entries 0 to n are kept for the next call.
			var n = fetchNotifications.Count - 1;
			for (;
			     n >= 0 && !cancellationToken.IsCancellationRequested;
			     n--)
			{
				FetchNotification fn = fetchNotifications[n];
				// A notification without a UID cannot be matched to a message and is skipped.
				if (fn.Uid is not { } uid)
					continue;

				if (fn.ParseError != null)
				{
					// A broken notification for a message already stored (UID equal to maxUid, or
					// present in infoOldFlags without the -2 value that marks a deletion) is
					// dropped, because the stored copy stays in place.
					if (uid == maxUid ||
					    ((infoOldFlags != null && infoOldFlags.TryGetValue(uid, out MailFlags flags)) &&
					     flags != unchecked((MailFlags)(-2L))))
					{
						//received some error when parsing this fetch notification for a known message, so drop it and log some info
						if (loggingEnabled)
							TraceLog($"WARNING: Incoming FETCH notification for known message {uid} contained error: {fn.ParseError}, ignored", null, "ProcessFetchNotifications");
						continue;
					}

					// The UID was already in the current raw-fetch set and failed again, so rather
					// than scheduling another raw download, a placeholder with empty headers and
					// Partial download state is queued for this folder.
					if (this.currentUidsForRawFetch?.Contains(uid) == true)
					{
						var msgFake = new ImapMail(new Dictionary<string, object>(),
							this.context.ServerType == ImapServerType.Outlook);
						var itemFake = new MailItem(msgFake,
							account.Configuration.ConfigurationUID,
							DateTime.UtcNow, (UniqueId)(long)uid, (VersionId)0L,
							Array.Empty<string>(), RenriVel.Mail.Classification.MailClassification.None);
						itemFake.DataObject.FolderId = folder.dataObject.Oid;
						itemFake.DataObject.DownloadState = MailDownloadState.Partial;
						var syncItemFake = new SyncItem(uid, itemFake, 0);

						//need to account for possibility the notification was not generated due to *fetch message* command, but due to *store flags* command (e.g. when user marks the message as seen)
						infoOldFlags?.TryAdd(uid, unchecked((MailFlags)(-1L)));
						// Widens the UID range to cover the placeholder; e.g. with maxUid 50, UID
						// 60 raises maxUid to 60, while UID 40 with minUid 45 lowers minUid to 40.
						// A minUid of 0 counts as unset.
						if (uid > maxUid)
							maxUid = uid;
						else if (uid < minUid || minUid == 0)
							minUid = uid;
						// The placeholder stands in for the message, so it is no longer listed as
						// missed or pending in the server search set.
						sync.MissedMessages?.Remove(uid);
						sync.ServerSearchMessages?.Remove(uid);
						syncItems.Enqueue(syncItemFake);
						if (loggingEnabled)
							TraceLog($"WARNING: Incoming FETCH notification for message {uid} contained error again: {fn.ParseError}, ignored and substituted with fake empty message", null, "ProcessFetchNotifications");
						continue;
					}

					// First failure for an unknown message: a raw download is scheduled with size
					// -1 because no size is known; TryAdd leaves an existing entry untouched.
					sync.MessagesToDownloadRaw.TryAdd(uid, -1L);
					if (loggingEnabled)
						TraceLog($"WARNING: Incoming FETCH notification for message {uid} contained error: {fn.ParseError}, rescheduled to download RAW", null, "ProcessFetchNotifications");
					continue;
				}

				Dictionary<string, object> parts = fn.Parts;
				bool fetchNotificationContainsHeaderItem = HasHeaderItem(parts);
				// A message whose headers arrived earlier waits here for its body; when
				// CheckBodyItem accepts this notification, a null remainder means the message is
				// complete and a non-null one is the updated partial record.
				if (sync.MessagesAwaitingBody.TryGetValue(uid, out MessageWithoutBody msgWithoutBody0) &&
				    CheckBodyItem(parts, msgWithoutBody0, out MessageWithoutBody? msgWithoutBody1))
				{
					if (msgWithoutBody1 == null)
					{
						// The extra flag is added only once, and only when the Document-Reference
						// header has a non-empty value; the with expression builds a modified copy
						// that is passed on.
						if (!msgWithoutBody0.Flags.HasFlag((MailFlags)131072L))
						{
							if (msgWithoutBody0.Mail.Headers.TryGetValue("Document-Reference", out string? docRef) &&
							    !string.IsNullOrEmpty(docRef))
							{
								// `Document-Reference` header means this message should be shown in a special way.
								msgWithoutBody0 = msgWithoutBody0 with { Flags = msgWithoutBody0.Flags | (MailFlags)131072L };
							}
						}

						NewMessageReady(msgWithoutBody0.Mail,
							msgWithoutBody0.ReceiveDate,
							uid,
							msgWithoutBody0.Flags,
							msgWithoutBody0.ModSeq,
							msgWithoutBody0.Tags,
							msgWithoutBody0.Classification,
							msgWithoutBody0.SnoozedUntil,
							msgWithoutBody0.NotifyWhenNotRepliedUntil,
							msgWithoutBody0.NotifyWhenReplied,
							msgWithoutBody0.ThreadId,
							msgWithoutBody0.Preview,
							ref progress);
						(newlyReceivedUids ?? (newlyReceivedUids = new HashSet<uint>())).Add(uid);
						// Removing the entry keeps the after-loop flush from completing this
						// message a second time.
						sync.MessagesAwaitingBody.Remove(uid);

						continue;
					}

					// The body is still incomplete, so the updated record is stored and the next
					// notification continues from it.
					sync.MessagesAwaitingBody[uid] = msgWithoutBody1;
					continue;
				}

				// Same scheme for a message waiting only for its preview: once the preview part is
				// present, it is extracted and the message is completed.
				if (sync.MessagesAwaitingPreview.TryGetValue(uid, out MessageWithoutPreview? msgWithoutPreview0) &&
				    CheckPreviewItem(msgWithoutPreview0.PreviewPart, parts,
					    msgWithoutPreview0.PreviewPartName, out object? partDataContainer))
				{
					string? prv = ExtractPreview(partDataContainer, msgWithoutPreview0.PreviewPart);

					NewMessageReady(msgWithoutPreview0.Mail,
						msgWithoutPreview0.ReceiveDate,
						uid,
						msgWithoutPreview0.Flags,
						msgWithoutPreview0.ModSeq,
						msgWithoutPreview0.Tags,
						msgWithoutPreview0.Classification,
						msgWithoutPreview0.SnoozedUntil,
						msgWithoutPreview0.NotifyWhenNotRepliedUntil,
						msgWithoutPreview0.NotifyWhenReplied,
						msgWithoutPreview0.ThreadId,
						prv,
						ref progress);
					(newlyReceivedUids ?? (newlyReceivedUids = new HashSet<uint>())).Add(uid);
					sync.MessagesAwaitingPreview.Remove(uid);

					continue;
				}

				// A header item means the notification describes a whole message; the checks below
				// drop it when the message is already stored or is already being downloaded.
				if (fetchNotificationContainsHeaderItem)
				{
					// A UID equal to maxUid is taken as stored unless MissedMessages lists it.
					if (uid == maxUid &&
					    sync.MissedMessages?.Contains(uid) is not true)
					{
						if (loggingEnabled)
							TraceLog($"Message {uid} ignored - this message is already in DB because it's UID == maxUID", null, "ProcessFetchNotifications");
						continue;
					}
					if (infoOldFlags != null && infoOldFlags.TryGetValue(uid, out MailFlags flags) && flags != unchecked((MailFlags)(-2L)))
					{
						if (loggingEnabled)
							TraceLog($"Message {uid} ignored - this message is already in DB", null, "ProcessFetchNotifications");
						continue;
					}
					// Without full content this notification cannot replace the pending download,
					// so only its flags are queued for a re-fetch.
					if (!parts.ContainsKey("BODY[]") && !parts.ContainsKey("RFC822") &&
					    IsNewMessagePending(uid))
					{
						(sync.FlagsToResynchronize ?? (sync.FlagsToResynchronize = new SequenceSet())).Add(uid);
						if (loggingEnabled)
							TraceLog($"Message {uid} ignored - this message is already being downloaded", null, "ProcessFetchNotifications");
						continue;
					}

					//now this looks like new message
					//regular download will add it
					sync.MessagesForRegularFetch.Remove(uid);

					//pagination
					if (uid > maxUid)
						sync.ServerSearchMessages?.Add(uid);
					// Only UIDs above maxUid enter the server search set, while maxUid0 tracks the
					// highest UID seen through header notifications.
					if (uid > maxUid0)
						maxUid0 = uid;

					// When flags or mod-sequence are missing, the message is still stored with
					// zero flags and mod-sequence, and its flags are queued for a later re-fetch.
					if (!CheckFlagsModSeqItemsPack(out MailFlags flagsChangedFlags,
						    out long flagsChangedModSeq,
						    out IReadOnlyList<string> flagsChangedTags,
						    out DateTime? flagsChangedSnoozedUntil,
						    out DateTime? flagsChangedNotifyWhenNotRepliedUntil,
						    out bool flagsChangedNotifyWhenReplied, ref fn))
					{
						//these flags are missing also from newly received message's SYNC_FOLDER_INFO_FETCH and SYNC_FOLDER_UIDS_FETCH - sending re-fetch
						//that means the FETCH was sent in a new connection - maybe we missed the FETCH in the same time when the EXISTS arrived
						flagsChangedFlags = 0;
						flagsChangedModSeq = 0;
						(sync.FlagsToResynchronize ?? (sync.FlagsToResynchronize = new SequenceSet())).Add(uid);
					}

					// Missing is kept when no category map exists; with a map, a known UID gets
					// its category's classification.
					MailClassification flagsChangedClassification = RenriVel.Mail.Classification.MailClassification.Missing;
					if (categories != null)
					{
						// An uncategorised message that has a message id, is not flagged Deleted
						// and has category search enabled is parked in
						// MessagesForGmailCategorySearch and is not stored in this pass.
						if (categories.TryGetValue(uid, out GMailCategory messageCategory))
							flagsChangedClassification = messageCategory.GetClassification();
						else if (fn.TryGetMsgId(out string? messageId) &&
						         (flagsChangedFlags & MailFlags.Deleted) == 0 &&
						         !account.AdvancedParameters.DisableGmailCategorySearch)
						{
							//Group message categories requests to batches to reduce number of unnecessary roundtrips, and do not trigger SEARCH per message.
							var newItem = new MessageWithoutGmailCategory(uid,
								flagsChangedModSeq, flagsChangedTags, messageId, flagsChangedFlags,
								flagsChangedSnoozedUntil, flagsChangedNotifyWhenNotRepliedUntil,
								flagsChangedNotifyWhenReplied, fn);
							(sync.MessagesForGmailCategorySearch ??
							 (sync.MessagesForGmailCategorySearch = new Dictionary<uint, MessageWithoutGmailCategory>()))[uid] = newItem;

							continue;
						}
					}

					// Stores the new message with the flags, tags and classification gathered
					// above.
					ProcessNewMailFetchNotificationRest(fn, ref progress, uid,
						flagsChangedModSeq, flagsChangedFlags, flagsChangedTags,
						flagsChangedClassification,
						flagsChangedSnoozedUntil, flagsChangedNotifyWhenNotRepliedUntil,
						flagsChangedNotifyWhenReplied);

					continue;
				}

				// A notification with RFC822.SIZE but no header item is either skipped as known or
				// scheduled for download by its size.
				if (RenriVel.Protocols.PropertiesExtensions.TryGetValue(parts, "RFC822.SIZE", out ulong rfc822Size))
				{
					if (infoOldFlags != null && infoOldFlags.TryGetValue(uid, out MailFlags flags) && flags != unchecked((MailFlags)(-2L)))
					{
						if (loggingEnabled)
							TraceLog($"Message {uid} ignored - this message is already in DB", null, "ProcessFetchNotifications");
						continue;
					}
					// Without infoOldFlags, any UID not above maxUid is treated as stored; e.g.
					// maxUid 300 skips UID 280 but goes on with UID 301.
					if (infoOldFlags == null && maxUid >= uid)
					{
						if (loggingEnabled)
							TraceLog($"Message {uid} ignored - this message is already in DB ({nameof(infoOldFlags)} is null)", null, "ProcessFetchNotifications");
						continue;
					}
					//further message processing depends on modseq and flags so we require those
					//we will add it for filesize synchronization
					if (!this.hybridMode)
					{
						//this is just for consistency and debugging - in metadata sync we don't expect the sole rfc822.size parts coming
						sync.MessagesToDownloadRaw[uid] = (long)rfc822Size;
						if (loggingEnabled)
							TraceLog($"WARNING Message {uid} contained only RFC822.SIZE in non-hybrid-mode synchronization, scheduled for RAW sync", null, "ProcessFetchNotifications");
					}

					// Sizes from 1 to hybridModeSizeLimitUL go to raw download with their size; a
					// size of 0 or one above the limit goes to MessagesForRegularFetch instead.
					if (rfc822Size > 0 &&
					    rfc822Size <= hybridModeSizeLimitUL)
					{
						//OK, lets ignore the flags now and do the regular sync
						sync.MessagesToDownloadRaw[uid] = (long)rfc822Size;
					}
					else
					{
						//message is too big - scheduling whole message download.
						//do not even add it to UID search - just download it!
						sync.MessagesForRegularFetch.Add(uid);
						if (loggingEnabled)
							TraceLog($"Hybrid-mode: Message {uid} is too big ({rfc822Size}B) - scheduled for regular sync fetch", null, "ProcessFetchNotifications");
					}
					continue;
				}

				// Starts at -1; only the unsynchronized path below overwrites it with stored
				// flags, so for a synchronized folder the comparisons further down see -1.
				MailFlags originalFlagsChangedFlags = unchecked((MailFlags)(-1));
				// A flags-only notification shows the UID still exists on the server, so the UID
				// leaves the expunge-check set and, under CONDSTORE, the unchanged set.
				sync.UidsToVerifyNotExpunged?.Remove(uid);
				if (condstore)
					sync.UnchangedUids?.Remove(uid);

				// Messages still being downloaded keep their current state; their flags are queued
				// for re-fetch only when ShouldProcessMessageUpdate allows it.
				if (IsNewMessagePending(uid) || sync.MessagesToDownloadRaw.ContainsKey(uid))
				{
					if (ShouldProcessMessageUpdate(uid))
					{
						//an FETCH flags for recently downloaded new message came - will not sync now, will do later together with other updates (delayed flags initialization)
						(sync.FlagsToResynchronize ?? (sync.FlagsToResynchronize = new SequenceSet())).Add(uid);
						if (loggingEnabled)
							TraceLog($"Received FETCH notification for new message {uid} which is not written yet - flags scheduled for re-fetch", null, "ProcessFetchNotifications");
					}
					continue;
				}

				// In a folder not yet synchronized, only UIDs present in infoOldFlags get flag
				// updates. Unknown UIDs go to regular fetch under legacy hybrid mode with
				// INTERNALDATE, are reported as new mail under QRESYNC when above maxUid, or are
				// ignored.
				if (!synchronized)
				{
					if (infoOldFlags?.TryGetValue(uid, out originalFlagsChangedFlags) != true)
					{
						if (legacyHybridMode && parts.ContainsKey("INTERNALDATE"))
						{
							if (loggingEnabled)
								TraceLog($"Hybrid-mode: Message {uid} did not contain RFC822.SIZE - scheduled for regular sync fetch", null, "ProcessFetchNotifications");
							sync.MessagesForRegularFetch.Add(uid);
							continue;
						}
						if (context.QResyncActive &&
						    uid > maxUid)
						{
							info.CommandProperties.SetNewMailReceived();
							if (loggingEnabled)
								TraceLog($"Received FETCH notification for new message {uid}", null, "ProcessFetchNotifications");
							continue;
						}

						//don't know that message - ignore
						if (loggingEnabled)
							TraceLog($"Received FETCH notification for unknown message {uid} in an unsynchronized folder - ignored", null, "ProcessFetchNotifications");
						continue;
					}
				}

				if (!ShouldProcessMessageUpdate(uid))
					continue;

				// With no infoOldFlags, a UID above both the fallback threshold and
				// HighestSyncedUid is unknown locally. It is reported as new mail instead of
				// updated, unless it was completed in this call or an older notification for it
				// carries a header.
				if (infoOldFlags == null && uid > firstFallbackUidWhenPossiblyNotPresentOnServerForSearch0 && uid > info.CommandProperties.HighestSyncedUid)
				{
					//UID not existing in local DB - unless it was just received, or an older notification with the whole message exists, treat it as new
					if (!(newlyReceivedUids?.Contains(uid) ?? false) &&
					    !HasOlderNewMessageNotification(fetchNotifications, n, uid))
					{
						// A newer header notification for this UID is handled on a later
						// iteration, so this one adds nothing.
						if (HasNewerNewMessageNotification(fetchNotifications, n, uid))
						{
							if (loggingEnabled)
								TraceLog($"Received FETCH notification for new message {uid} - ignored, superseded by newer notification with the whole message", null, "ProcessFetchNotifications");
							continue;
						}

						info.CommandProperties.SetNewMailReceived();
						if (loggingEnabled)
							TraceLog($"Received FETCH notification for new message {uid}", null, "ProcessFetchNotifications");
						continue;
					}
				}

				// Flags or mod-sequence are missing, so nothing is written and the flags are
				// re-fetched later.
				if (!CheckFlagsModSeqItemsPack(out MailFlags flagsChangedFlags2,
					    out long flagsChangedModSeq2,
					    out IReadOnlyList<string> flagsChangedTags2,
					    out DateTime? flagsChangedSnoozedUntil2,
					    out DateTime? flagsChangedNotifyWhenNotRepliedUntil2,
					    out bool flagsChangedNotifyWhenReplied2, ref fn))
				{
					(sync.FlagsToResynchronize ?? (sync.FlagsToResynchronize = new SequenceSet())).Add(uid);
					continue;
				}

				MailClassification flagsChangedClassification2 = RenriVel.Mail.Classification.MailClassification.Missing;
				if (categories?.TryGetValue(uid, out GMailCategory messageCategory2) == true)
					flagsChangedClassification2 = messageCategory2.GetClassification();

				// highestModSeq keeps the largest mod-sequence seen; e.g. 900 stays when this
				// notification carries 850.
				if (flagsChangedModSeq2 > highestModSeq)
					highestModSeq = flagsChangedModSeq2;
				// A \Deleted flag removes the message from the database unless the stored value
				// already marks it deleted.
				if ((flagsChangedFlags2 & MailFlags.Deleted) != 0)
				{
					if (originalFlagsChangedFlags != unchecked((MailFlags)(-2L)))
					{
						if (loggingEnabled)
							TraceLog($"Existing message {uid} was marked as \\Deleted and will deleted from DB", null, "ProcessFetchNotifications");
						// Keeps maxUid below the removed message; e.g. maxUid 500 with UID 500
						// deleted becomes 499.
						if (maxUid == uid)
							maxUid--;
						if (infoOldFlags != null)
						{
							// The -2 value and InfoOldFlagsContainsDeleted let later notifications
							// for this UID see it as already deleted.
							infoOldFlags[uid] = unchecked((MailFlags)(-2L));
							sync.InfoOldFlagsContainsDeleted = true;
						}
						syncItems.Enqueue(SyncItem.CreateDeleted(uid));
					}
					else
					{
						if (loggingEnabled)
							TraceLog($"Existing message {uid} was marked as \\Deleted but we already know it is deleted - ignored", null, "ProcessFetchNotifications");
						progress++;
					}
				}
				else
				{
					// The message is stored as deleted but now arrives without \Deleted, so it is
					// fetched again through MissedMessages rather than updated.
					if (originalFlagsChangedFlags == unchecked((MailFlags)(-2L)))
					{
						//device resynced - message was restored, so sync it again
						if (loggingEnabled)
							TraceLog($"Existing message {uid} which was previously marked as \\Deleted and removed from DB now needs to be downloaded again", null, "ProcessFetchNotifications");
						(sync.MissedMessages ?? (sync.MissedMessages = new SequenceSet())).Add(uid);
					}
					else
					{
						// Flags equal to the stored value are replaced by -1 before the item is
						// built, and the item is queued only when HasChanged reports a change;
						// otherwise the notification only counts toward progress.
						if (flagsChangedFlags2 == originalFlagsChangedFlags)
							flagsChangedFlags2 = unchecked((MailFlags)(-1));
						var si = new SyncItem(uid,
							flagsChangedFlags2,
							flagsChangedModSeq2,
							flagsChangedTags2,
							flagsChangedClassification2,
							flagsChangedSnoozedUntil2,
							flagsChangedNotifyWhenNotRepliedUntil2,
							flagsChangedNotifyWhenReplied2);
						// When a stored value was read, its entry is overwritten with -1 once
						// consumed; the -1 start value and the -2 deletion value fail the check
						// and are left alone.
						if (originalFlagsChangedFlags >= 0 && infoOldFlags != null)
							infoOldFlags[uid] = unchecked((MailFlags)(-1));
						if (si.HasChanged)
						{
							syncItems.Enqueue(si);
						}
						else
						{
							progress++;
						}
					}
				}
			}
			// All notifications handled: clear the list and, outside an interruption, the category
			// map too. After cancellation only the handled tail from n+1 onward is removed; e.g.
			// with 10 entries stopped at n = 5, RemoveRange(6, 4) keeps indices 0 to 5.
			if (n < 0)
			{
				fetchNotifications.Clear();

				if (!fromInterruption)
					categories?.Clear();
			}
			else if (n < fetchNotifications.Count - 1)
			{
				fetchNotifications.RemoveRange(n + 1, fetchNotifications.Count - n - 1);
			}

			// The list goes back through ReturnFetchNotifications together with any entries left
			// unprocessed.
			info.SynchronizationProperties.ReturnFetchNotifications(fetchNotifications);

			// Progress is added before the write, and cancellation is rethrown only after the
			// queued items are stored.
			synchronizeContext.Progress += progress;
			WriteSyncItemsToDb(in cancellationToken);

			cancellationToken.ThrowIfCancellationRequested();
		}

		if (!fromInterruption)
		{
			Dictionary<uint, MessageWithoutBody>? messagesAwaitingBody =
				sync.MessagesAwaitingBody;
			if (messagesAwaitingBody is { Count: > 0 })
			{
				// Reset because the earlier count was already added to
				// synchronizeContext.Progress.
				progress = 0; //hooking to new message processing logic
				foreach ((uint uid, MessageWithoutBody messageWithoutBody) in messagesAwaitingBody)
				{
					// A message that already has a preview, has no body part, or has its body part
					// already downloaded is completed directly; any other is moved to
					// MessagesForPreviewFetch, with its body part as the preview part and that
					// part's text as the part name.
					if (messageWithoutBody.Preview is not null ||
					    messageWithoutBody.BodyPart is null or { IsContentDownloaded: true })
					{
						//this will not happen most of the time, because `sync.MessagesAwaitingBody` items are only populated
						//during metadata caching which does not download the preview part. The tests are here just as a safety net.

						NewMessageReady(messageWithoutBody.Mail,
							messageWithoutBody.ReceiveDate,
							uid,
							messageWithoutBody.Flags,
							messageWithoutBody.ModSeq,
							messageWithoutBody.Tags,
							messageWithoutBody.Classification,
							messageWithoutBody.SnoozedUntil,
							messageWithoutBody.NotifyWhenNotRepliedUntil,
							messageWithoutBody.NotifyWhenReplied,
							messageWithoutBody.ThreadId,
							messageWithoutBody.Preview,
							ref progress);
						continue;
					}

					var messageWithPreview = new MessageWithoutPreview(
						messageWithoutBody.Mail,
						uid,
						messageWithoutBody.ReceiveDate,
						messageWithoutBody.ModSeq,
						messageWithoutBody.Tags,
						messageWithoutBody.Classification,
						messageWithoutBody.Flags,
						messageWithoutBody.SnoozedUntil,
						messageWithoutBody.NotifyWhenNotRepliedUntil,
						messageWithoutBody.NotifyWhenReplied,
						messageWithoutBody.BodyPart!,
						messageWithoutBody.BodyPart!.ToString())
					{
						ThreadId = messageWithoutBody.ThreadId,
					};
					sync.MessagesForPreviewFetch.TryAdd(uid, messageWithPreview);
				}
				//This is normal - header-only receivals are caused by ALL FETCH ENVELOPE notifications without the body
				// the package is received as-is if not filtered out (e.g. if already in database or deleted ex.).
				if (loggingEnabled)
					TraceLog($"Failed to download body and attachments for messages {new SequenceSet(messagesAwaitingBody.Keys)}", null, "ProcessFetchNotifications");

				// Cleared after the loop so the dictionary is not changed while it is enumerated;
				// the log above lists every waiting UID, including those completed directly.
				messagesAwaitingBody.Clear();
				synchronizeContext.Progress += progress;
				WriteSyncItemsToDb(in cancellationToken);

				cancellationToken.ThrowIfCancellationRequested();
			}
		}

		if (!fromInterruption)
		{
			Dictionary<uint, MessageWithoutPreview>? messagesAwaitingPreview =
				sync.MessagesAwaitingPreview;
			if (messagesAwaitingPreview is { Count: > 0 })
			{
				progress = 0; //hooking to new message processing logic
				// Messages whose preview never arrived are completed without one.
				foreach ((uint uid, MessageWithoutPreview messageWithoutPreview) in messagesAwaitingPreview)
				{
					NewMessageReady(messageWithoutPreview.Mail,
						messageWithoutPreview.ReceiveDate,
						uid,
						messageWithoutPreview.Flags,
						messageWithoutPreview.ModSeq,
						messageWithoutPreview.Tags,
						messageWithoutPreview.Classification,
						messageWithoutPreview.SnoozedUntil,
						messageWithoutPreview.NotifyWhenNotRepliedUntil,
						messageWithoutPreview.NotifyWhenReplied,
						messageWithoutPreview.ThreadId,
						null,
						ref progress);
				}

				if (loggingEnabled)
					TraceLog($"Failed to download preview for messages {new SequenceSet(messagesAwaitingPreview.Keys)}", null, "ProcessFetchNotifications");

				messagesAwaitingPreview.Clear();
				synchronizeContext.Progress += progress;
				WriteSyncItemsToDb(in cancellationToken);

				cancellationToken.ThrowIfCancellationRequested();
			}
		}

		// Looks at lower indices, which these helpers treat as newer, and only across the run of
		// adjacent entries with the same UID; an entry without a parse error that has a header
		// item counts.
		bool HasNewerNewMessageNotification(List<FetchNotification> notifications, int fnIndex, uint uid)
		{
			for (int i = fnIndex - 1; i >= 0 && notifications[i].Uid == uid; i--)
			{
				if (notifications[i].ParseError == null &&
				    HasHeaderItem(notifications[i].Parts))
				{
					return true;
				}
			}

			return false;
		}

		// Mirror of the check above toward higher, older indices; e.g. with UIDs [7, 7, 9], index
		// 0 finds index 1 and stops at the entry for UID 9.
		bool HasOlderNewMessageNotification(List<FetchNotification> notifications, int fnIndex, uint uid)
		{
			for (int i = fnIndex + 1; i < notifications.Count && notifications[i].Uid == uid; i++)
			{
				if (notifications[i].ParseError == null &&
				    HasHeaderItem(notifications[i].Parts))
				{
					return true;
				}
			}

			return false;
		}
	}
}
