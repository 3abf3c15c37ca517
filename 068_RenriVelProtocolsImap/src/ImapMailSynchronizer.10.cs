#nullable enable
using RenriVel.Authentication;
using RenriVel.Collections;
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage;
using RenriVel.Utils.Text;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace RenriVel.Protocols.Imap
{
	partial class ImapMailSynchronizer : ItemSynchronizer<MailItem, IMailRepositoryItem>,
		Storage.Synchronization.IMailItemSynchronizer,
		Storage.Synchronization.IItemSynchronizer<IMailRepositoryItem>,
		Storage.Synchronization.ISyncPriorityItemSynchronizer,
		Storage.Synchronization.IMailSearchSynchronizer,
		Storage.Synchronization.IOnlineSearchSynchronizer<MailItem>,
		Storage.Synchronization.IItemRepairSynchronizer
	{
		bool global::RenriVel.Storage.Synchronization.ISyncPriorityItemSynchronizer.DeprioritizeSync(Folder folder) => false;
		bool global::RenriVel.Storage.Synchronization.ISyncPriorityItemSynchronizer.PrioritizeSync(Folder folder) => false;

		bool global::RenriVel.Storage.Synchronization.IItemRepairSynchronizer.SupportsRepair => true;

		/// <summary>
		/// A background request for a folder whose synchronization runs, or made on the account's own
		/// queue (the item count a sync or its prefetch reads asks for one), is served by the sync that
		/// runs, so it does not start another in place.
		/// </summary>
		protected override bool ShouldSynchronize(Folder folder, RenriVel.Storage.Synchronization.SynchronizationPriority priority, bool fast)
			=> !(priority == RenriVel.Storage.Synchronization.SynchronizationPriority.Background
					&& (GetFolderInfo(folder).SynchronizationProperties.SynchronizationInProgress || RenriVel.Commands.SynchronizationQueueSource.IsThisQueueThread(ImapAccount.Queue)))
				&& base.ShouldSynchronize(folder, priority, fast);

		/// <summary>
		/// Runs the quick synchronization operation (see FastSyncOperation) on a connection to the
		/// folder, or the full one (FullSyncOperation) while its content was never synchronized.
		/// </summary>
		protected override void Synchronize(IItemSynchronizeContext<MailItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
			=> SynchronizeAsync(synchronizeContext, folder, cancellationToken).GetAwaiter().GetResult();

		protected override void SynchronizeFast(IItemSynchronizeContext<MailItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
			=> SynchronizeAsync(synchronizeContext, folder, cancellationToken).GetAwaiter().GetResult();

		private async Task SynchronizeAsync(IItemSynchronizeContext<MailItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
		{
			var info = GetFolderInfo(folder);
			// The folder's SELECT belongs to this synchronization: the EXISTS it brings must not
			// queue another one, which would interrupt this (see NewItemExists).
			info.SynchronizationProperties.SynchronizationInProgress = true;
			ConnectionContext context;
			try
			{
				context = await info.CreateConnectionContextAsync().ConfigureAwait(false);
			}
			catch
			{
				info.SynchronizationProperties.SynchronizationInProgress = false;
				throw;
			}
			await using (context.ConfigureAwait(false))
				await (info.SynchronizedContent
					? (SyncOperations.BaseSyncOperation)new SyncOperations.FastSyncOperation(synchronizeContext, info, context, Cache)
					: new SyncOperations.FullSyncOperation(synchronizeContext, info, context, Cache)).ExecuteAsync(cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Items already on the server (with a uid) get their state stored: one pending store diff
		/// shared by all of them goes out as that diff (see StoreDiffAsync), else the flags are
		/// stored (see StoreAsync); items not on the server are appended one by one.
		/// </summary>
		protected override void Upload(IItemUploadContext<MailItem> uploadContext, Folder folder, IEnumerable<MailItem> items, CancellationToken cancellationToken)
			=> UploadAsync(uploadContext, folder, items, cancellationToken).GetAwaiter().GetResult();

		private async Task UploadAsync(IItemUploadContext<MailItem> uploadContext, Folder folder, IEnumerable<MailItem> items, CancellationToken cancellationToken)
		{
			var info = GetFolderInfo(folder);
			var uploadItems = items.Select(i => new UploadItem(i)).ToList();
			var onServer = uploadItems.Where(i => i.uid != 0).ToList();

			if (onServer.Count > 0)
			{
				IStoreDiff? diff = null;
				lock (storeDiffs)
				{
					var diffs = onServer.Select(i => storeDiffs.TryGetValue(i.dataObject, out var d) ? d : null).Distinct().ToList();
					if (diffs.Count == 1 && diffs[0] is { } d0 && d0 != UnusableStoreDiff.Instance)
						diff = d0;
				}

				bool stored = diff is not null
					&& await StoreDiffAsync(diff, onServer.Select(i => i.mailItem).ToList(), info, uploadContext, onServer, cancellationToken).ConfigureAwait(false);
				// Nothing changed since the last store: the items match the server already.
				if (!stored && !await StoreAsync(uploadContext, info, onServer, cancellationToken).ConfigureAwait(false))
				{
					foreach (var upItem in onServer)
						uploadContext.Commit(upItem.mailItem);
				}
			}

			foreach (var upItem in uploadItems.Where(i => i.uid == 0))
			{
				cancellationToken.ThrowIfCancellationRequested();
				try
				{
					await new AppendOperation
					{
						synchronizer = this,
						item = upItem,
						folder = folder,
						info = info,
						uploadContext = uploadContext,
						cancellationToken = cancellationToken,
					}.ExecuteAsync().ConfigureAwait(false);
				}
				catch (SkipUploadException)
				{
					// The user declined to create the folder: the item stays pending.
				}
			}
		}

		protected override bool SupportsMove => true;

		/// <summary>
		/// Moves the items on the server (see MoveAsync, which gives the moved messages their new
		/// UIDs): moved ones are committed, failed ones reverted, ones gone from the server deleted.
		/// </summary>
		protected override void Move(IItemMoveContext<MailItem> moveContext, Folder folder, IEnumerable<MailItem> items, Folder targetFolder, CancellationToken cancellationToken)
		{
			var result = MoveAsync(folder, items, targetFolder, true, cancellationToken).GetAwaiter().GetResult();
			foreach (var item in result.succeededItems ?? [])
				moveContext.Commit(item);
			foreach (var item in result.failedItems ?? [])
				moveContext.Revert(item);
			foreach (var item in result.deletedItems ?? [])
				moveContext.Delete(item);
		}

		/// <summary>
		/// The server search of the folders (see SearchForIdsAsync(CancellationToken)): the stored
		/// hits as conditions; folders with hits not stored yet are synchronized in the background.
		/// </summary>
		public async Task<IReadOnlyList<QueryCondition>> SearchForIdsAsync(IReadOnlyList<Folder> folders, QueryCondition condition, int limit, bool notifyIfServerSearchIsSlow, CancellationToken cancellationToken)
		{
			var query = new ImapSearchQuery(condition);
			if (!query.HasKeys)
				return Array.Empty<QueryCondition>();

			var results = await RunRequest<IReadOnlyList<QueryCondition>>(async (ws, ct) =>
			{
				this.searchQuery = query;
				this.folders = folders;
				this.limit = limit;
				this.foldersToSynchronize = null;
				return await SearchForIdsAsync(ct).ConfigureAwait(false) ?? (IReadOnlyList<QueryCondition>)Array.Empty<QueryCondition>();
			}, cancellationToken, RenriVel.Commands.OperationPriority.Foreground, RenriVel.Protocols.Resources.Protocols.Common.SearchError).ConfigureAwait(false);

			if (foldersToSynchronize is { Count: > 0 } toSynchronize)
			{
				if (loggingEnabled)
					TraceLog("SERVER SEARCH: Re-synchronizing found messages", null, nameof(SearchForIdsAsync));
				_ = Task.WhenAll(toSynchronize.Select(f => f.SynchronizeAsync(true, false)));
			}

			return results;
		}

		/// <summary>The items of the folders that the server search finds, up to the limit.</summary>
		public async Task<IReadOnlyList<MailItem>> SearchForItemsAsync(IReadOnlyList<Folder> folders, QueryCondition condition, int limit, CancellationToken cancellationToken)
		{
			var conditions = await SearchForIdsAsync(folders, condition, limit, false, cancellationToken).ConfigureAwait(false);
			if (conditions.Count == 0 || MailRepository is not { } repository)
				return Array.Empty<MailItem>();

			return repository.Find(BooleanQuery.MatchAny(conditions.ToArray()), null, limit)
				.Select(i => (Folder: ImapAccount.FolderCache.GetFolder(i.FolderId), Item: i))
				.Where(t => t.Folder is not null)
				.Select(t => MailItem.Create(t.Folder, t.Item))
				.ToList();
		}

		/// <summary>
		/// The items of the folder with the given uids: those not stored yet are downloaded by a
		/// quick synchronization first.
		/// </summary>
		internal async Task<IReadOnlyList<MailItem>> SearchForItemsAsync(Folder folder, IEnumerable<uint> uids, CancellationToken cancellationToken)
		{
			var uidSet = new SequenceSet(uids);
			if (uidSet.IsEmpty)
				return Array.Empty<MailItem>();

			var info = GetFolderInfo(folder);
			var stored = FindStoredItems(folder, uidSet);
			var missing = new SequenceSet(uidSet, deepCopy: true);
			foreach (var item in stored)
				if (item.TryGetUid(out uint uid))
					missing.Remove(uid);

			if (!missing.IsEmpty)
			{
				info.SynchronizationProperties.ServerSearchMessages = missing;
				await SynchronizeFolderFastAsync(folder, $"Searching for messages {missing}", cancellationToken).ConfigureAwait(false);
				stored = FindStoredItems(folder, uidSet);
			}

			return stored;
		}

		private List<MailItem> FindStoredItems(Folder folder, SequenceSet uids)
		{
			return MailRepository?.Find(new FolderIdAndUniqueIdQuery(folder.dataObject.Oid, uids.Select(x => (ulong)x).ToList()), null, null)
				.Select(i => MailItem.Create(folder, i))
				.ToList() ?? new List<MailItem>();
		}

		/// <summary>
		/// Downloads the unknown uids into the folder and fetches the flags of the known ones again,
		/// so their unread state is the server's.
		/// </summary>
		public async Task<IReadOnlyCollection<MailItem>> SearchAndDownloadOrVerifyUnreadAsync(Folder folder, object[] uniqueIds, CancellationToken cancellationToken)
		{
			var uids = uniqueIds.Select(id => Convert.ToUInt32(id, System.Globalization.CultureInfo.InvariantCulture)).ToList();
			var info = GetFolderInfo(folder);
			foreach (var item in FindStoredItems(folder, new SequenceSet(uids)))
				if (item.TryGetUid(out uint uid))
					(info.SynchronizationProperties.FlagsToResynchronize ??= new SequenceSet()).Add(uid);

			return await SearchForItemsAsync(folder, uids, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Downloads the items again: the stored copies are removed, then the messages fetched with
		/// resyncRaw as whole raw messages, else as missed messages. The returned task is done once
		/// the downloads are queued; its result finishes with them.
		/// </summary>
		internal Task<Task> RepairAsync(IEnumerable<MailItem> items, bool resyncRaw = true)
		{
			var syncs = new List<Task>();
			foreach (var group in items.GroupBy(i => i.Folder))
			{
				var sync = GetFolderInfo(group.Key).SynchronizationProperties;
				var onServer = group.Where(i => i.TryGetUid(out _)).ToList();
				MailRepository?.Remove(onServer.Select(i => i.DataObject).ToList());
				foreach (var item in onServer)
				{
					item.TryGetUid(out uint uid);
					sync.InfoOldFlags?.Remove(uid);
					if (resyncRaw)
						sync.MessagesToDownloadRaw[uid] = -1L;
					else
						(sync.MissedMessages ??= []).Add(uid);
				}
				syncs.Add(SynchronizeFolderFastAsync(group.Key, "Repair of messages"));
			}
			return Task.FromResult(Task.WhenAll(syncs));
		}

		/// <summary>Repairs the given mail items (see RepairAsync); the count of items sent to repair.</summary>
		public async Task<int?> RepairItemsAsync(IEnumerable<object> items)
		{
			var mailItems = items.OfType<MailItem>().ToList();
			await await RepairAsync(mailItems).ConfigureAwait(false);
			return mailItems.Count;
		}

		/// <summary>
		/// Classifies the items in chunks (see ChunkClassifier): those with stored headers or no uid
		/// locally, the others from the headers the classifier needs, fetched from the server.
		/// </summary>
		internal async Task ClassifyAsyncInt(Folder folder, IReadOnlyList<IMailRepositoryItem> items, IProgress<int>? progress, CancellationToken cancellationToken)
		{
			if (!folder.IsPhysical || MailRepository is null)
			{
				await ImapAccount.ClassifyAsyncBase(folder, items, progress, cancellationToken).ConfigureAwait(false);
				return;
			}

			var classifier = ImapAccount.MailClassifier;
			var requiredHeaders = classifier.RequiredHeaders;
			var context = await GetFolderInfo(folder).CreateConnectionContextAsync().ConfigureAwait(false);
			await using (context.ConfigureAwait(false))
			{
				var chunkClassifier = new ChunkClassifier
				{
					incompleteItems = new Dictionary<uint, IMailRepositoryItem>(),
					itemsToClassify = new List<IMailRepositoryItem>(),
					modifiedItems = new List<IMailRepositoryItem>(),
					cancellationToken = cancellationToken,
					noFetch = requiredHeaders is null || requiredHeaders.Length == 0,
					synchronizer = this,
					context = context,
					parts = ["BODY.PEEK[HEADER.FIELDS (" + string.Join(" ", requiredHeaders ?? []) + ")]"],
					classifier = classifier,
				};

				foreach (var chunk in items.Chunk(100))
				{
					await chunkClassifier.ClassifyChunkAsync(chunk).ConfigureAwait(false);
					progress?.Report(chunk.Length);
				}
			}

			folder.InvokeMailClassificationChanged();
		}

		/// <summary>
		/// Sends the tags kept only locally so far: every stored message with tags is marked for
		/// upload, and its folder synchronized so the upload runs.
		/// </summary>
		internal async Task UploadLocalTagsAsync()
		{
			if (MailRepository is not { } repository)
				return;

			foreach (var folder in ImapAccount.FolderCache.Folders.Where(f => f.IsPhysical).ToList())
			{
				var tagged = repository.Find(new FolderIdQuery(folder.dataObject.Oid), null, null)
					.Where(i => ((ICategorizableRepositoryItem)i).CategoryNames.Count > 0 && i.UniqueId is not null)
					.ToList();
				if (tagged.Count == 0)
					continue;

				foreach (var item in tagged)
					item.SynchronizationFlags |= 1;
				repository.Modify(tagged, "syncFlags");
				await folder.SynchronizeAsync(true, false).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Keeps Important (the server's $Important keyword) in step with whether a stored message has
		/// tags, as StoreAsync does for servers with tags as custom flags.
		/// </summary>
		internal Task UpdateHasServerTagsFlags()
		{
			if (MailRepository is not { } repository)
				return Task.CompletedTask;

			var changed = new List<IMailRepositoryItem>();
			foreach (var item in repository.Find(null, null, null))
			{
				bool hasTags = ((ICategorizableRepositoryItem)item).CategoryNames.Count > 0;
				if (hasTags == ((item.Flags & MailFlags.Important) != 0))
					continue;
				item.Flags = hasTags ? item.Flags | MailFlags.Important : item.Flags & ~MailFlags.Important;
				changed.Add(item);
			}

			if (changed.Count > 0)
				repository.Modify(changed, "flags");
			return Task.CompletedTask;
		}

		/// <summary>
		/// Counts the messages of the folder dated before its limited sync target date and determines the date range containing them
		/// </summary>
		internal async Task<(int, DateTime?, DateTime?)> LimitedSyncEndRangeCheckAsync(
			Folder folder, CancellationToken ct)
		{
			const uint ESEARCH_RESULT_WINDOW_MAX = 100;
			ct.ThrowIfCancellationRequested();
			// The caller's token cancels the whole check.
			using var cts = CancellationTokenSource.CreateLinkedTokenSource(ct);
			var cancellationToken = cts.Token;
			var searchFolder = folder;
			var label = searchFolder.AssociatedCategoryName;
			// For a Gmail label folder, the search runs in the inbox and is filtered by the label,
			// because label folders do not support ESEARCH.
			if (searchFolder.AssociatedCategoryName is not null && ImapAccount.cachedServerType.IsGmail())
			{
				// In GMail, ESEARCH does not work on LABEL virtual folders
				var inbox = ImapAccount.GetSpecialFolder(Storage.Application.SpecialFolderType.Inbox, false);
				if (inbox is null)
					return (-1, null, null);
				// The inbox is searched for the rest of the call; folder stays the label folder.
				searchFolder = inbox;
			}
			// Validate FolderInfo
			var info = GetFolderInfo(searchFolder);
			// Without synchronized content or a set target date there is no cutoff, so the result
			// is inconclusive (-1).
			if (!info.SynchronizedContent
				|| searchFolder.LimitedSyncTargetDateUtc == default
				|| searchFolder.LimitedSyncTargetDateUtc == DateTime.MinValue)
				return (-1, null, null);
			var targetDate = searchFolder.LimitedSyncTargetDateUtc.Value;
			if (loggingEnabled) TraceLog("Start", $"folder: {folder.ToLogString()}", nameof(LimitedSyncEndRangeCheckAsync));
			try
			{
				// Create connection
				await using var cCtx = (ConnectionContext?)await info.CreateConnectionContextAsync().ConfigureAwait(false); ;
				if (info.SynchronizationProperties.ReceivedExistsFromSelect)
				{
					uint messageCount = info.GetMessageCount();
					// If got destination message count, check total count - OK only if messageCount was received in SELECT
					var limitedSyncCount = info.SynchronizationProperties.LimitedSyncMessages?.Count;
					// If the folder holds no more messages than the limited sync already stores,
					// nothing older can be missing. This only holds when the count came from
					// SELECT.
					if (messageCount <= limitedSyncCount && limitedSyncCount is not null)
					{
						// no more messages than destination, end,  as all messages are on destination
						if (loggingEnabled) TraceLog("End - message count reached", $"folder: {folder.ToLogString()}", nameof(LimitedSyncEndRangeCheckAsync));
						return (0, null, null);
					}
				}
				cancellationToken.ThrowIfCancellationRequested();
				// Check ESEARCH cababilities
				if (!cCtx.Capabilities.CanESearch)
				{
					if (loggingEnabled) TraceLog("ESEARCH is not supported", null, nameof(LimitedSyncEndRangeCheckAsync));
					ImapAccount.Telemetry?.ReportLimitedSyncFailure("LimitedSyncEndRangeCheckAsync/5");
				}
				else
				{
					var resultCount = 0;
					// 1. Get uid total
					var beforeDate = targetDate.ToLocalTime().AddDaysSafe(-1);
					// AddDaysSafe gives MinValue where the subtraction would underflow; that case
					// is treated as end reached.
					if (beforeDate == DateTime.MinValue)
					{
						// int subtract error - should not happen
						if (loggingEnabled) TraceLog("WARNING: before is MainValue, reporting as End reached", null, nameof(LimitedSyncEndRangeCheckAsync));
						return (0, null, null);
					}
					var before = beforeDate.ToImapString();
					var req = string.IsNullOrWhiteSpace(label)
						? Command.CountMinMaxUidSearchBeforeNotDeleted(before)
						: Command.CountMinMaxUidSearchBeforeNotDeletedLabel(before, label);
					var (r, n) = await cCtx.Connection.RunCommandAsync<ExtendedSearchNotification>(req, true).ConfigureAwait(false);
					long l;
					// Counts above int.MaxValue fall through to the error branch rather than being
					// truncated.
					if (r && n is { Count: { } c } && (l = (long)c) <= int.MaxValue)
					{
						resultCount = (int)l;
						if (resultCount > 0)
						{
							// Only a positive min <= max pair can form a valid UID range.
							if (n is { Minimum: { } min } && n is { Maximum: { } max } && min <= max && min > 0)
							{
								// 2. Determine the UIDs range in the results
								cancellationToken.ThrowIfCancellationRequested();
								// Find min/max UIDs
								var ss = new SequenceSet { min, max };
								// 3. Determine the interval containing results (hopefully 1/2 of them + 1)
								DateTime?
									max2 = null,
									min2 = null;
								await cCtx.Connection.RunCommandAsync<FetchNotification>(
									Command.UidFetch(ss, SyncOperations.BaseSyncOperation.Consts.INTERNALDATE_FIELDS, 0),
									fn =>
									{
										if (info.NotificationProperties.TryGetUidFromFetchNotification(fn, out var uid, out var toc, true)
											&& (uid == min || uid == max)
											&& fn.Parts.TryGetValue("INTERNALDATE", out var idval))
										{
											var dateTime = new MailDateTime(idval.AsImapString(true)).UniversalTime;
											// Dates whose previous day would underflow are
											// dropped, because a day is later subtracted from the
											// range bounds.
											if (dateTime != default && dateTime != DateTime.MinValue && dateTime.AddDaysSafe(-1) != DateTime.MinValue)
											{
												// The first valid date fills max2 and the second is
												// sorted against it, so min2 <= max2 holds whichever
												// UID is returned first.
												if (max2 is null)
												{
													max2 = dateTime;
												}
												else if (min2 is null)
												{
													if (dateTime <= max2.Value)
														min2 = dateTime;
													else
													{
														min2 = max2;
														max2 = dateTime;
													}
												}
												else
												{
													// More than two matching dates means the fetch did
													// not return exactly the min and max UIDs.
													ImapAccount.Telemetry?.ReportLimitedSyncFailure("LimitedSyncEndRangeCheckAsync/1");
												}
											}
											return true;
										}
										return false;
									}).ConfigureAwait(false);
								// With one or two results, the two fetched messages already give
								// the full range, so the ordering check is skipped.
								if (max2 != null && resultCount > 2)
								{
									cancellationToken.ThrowIfCancellationRequested();
									// Counts UIDs in the min..max range dated after the later of
									// the two fetched dates; a non-zero count means later UIDs are
									// not always newer.
									var since = max2.Value.ToLocalTime().AddDays(1).ToImapString();
									var ss2 = new SequenceSet(min, max);
									req = string.IsNullOrWhiteSpace(label)
										? Command.CountUidSearchUidSinceNotDeleted(ss2, since)
										: Command.CountUidSearchUidSinceNotDeletedLabel(ss2, since, label);

									(r, n) = await cCtx.Connection.RunCommandAsync<ExtendedSearchNotification>(req, true).ConfigureAwait(false);
									if (r && n is { Count: { } c2 } && c2 == 0)
									{
										// no older messages!
									}
									else if (r && n is { Count: { } c4 } && c4 > 0)
									{
										if (loggingEnabled) TraceLog($"Interval {min}:{max} is not ordered by date", null, nameof(LimitedSyncEndRangeCheckAsync));
										// UID order did not match date order, so the window is
										// widened up to the target date and the count is replaced
										// by the number of messages dated after the newest of the
										// two fetched dates.
										min2 = max2; max2 = targetDate;
										resultCount = (int)c4;
									}
									else
									{
										if (loggingEnabled) TraceLog($"ERROR unusable ESEARCH result", null, nameof(LimitedSyncEndRangeCheckAsync));
										ImapAccount.Telemetry?.ReportLimitedSyncFailure("LimitedSyncEndRangeCheckAsync/2");
										min2 = null;
										max2 = null;
									}
								}
								if (resultCount > ESEARCH_RESULT_WINDOW_MAX
									&& max2 is not null
									&& min2 is not null)
								{
									// find a smaller window containing results (but above ESEARCH_RESULT_WINDOW_MAX) using interval halving
									var current = max2.Value;
									var min3 = min2.Value;
									int daysBetween;
									// Halve the span between the lower bound and the current upper
									// bound each round; the loop ends once the half-span is one
									// day or less, e.g. a 40-day span probes at day 20, then 10,
									// 5, 2.
									while ((daysBetween = (int)((current - min3).TotalDays / 2)) > 1)
									{
										cancellationToken.ThrowIfCancellationRequested();
										if (loggingEnabled) TraceLog($"Window from {min3.ToImapString()} to {current.ToImapString()} contains too many results ({resultCount}), halving interval and trying again...", null, nameof(LimitedSyncEndRangeCheckAsync));
										// The probe counts messages from `since` up to the
										// original before date, so a zero result moves the upper
										// bound down and a non-zero result moves the lower bound
										// up.
										var since = min3.AddDays(daysBetween);
										var before2 = since.ToLocalTime().AddDays(-1).ToImapString();
										req = string.IsNullOrWhiteSpace(label)
											? Command.CountMinMaxUidSearchSinceBeforeNotDeleted(before2, before)
											: Command.CountMinMaxUidSearchUidSinceBeforeNotDeletedLabel(before2, before, label);
										(r, n) = await cCtx.Connection.RunCommandAsync<ExtendedSearchNotification>(req, true).ConfigureAwait(false);
										if (r && n is { Count: { } c3 })
											if (c3 == 0)
											{
												current = since;
											}
											else if (c3 <= ESEARCH_RESULT_WINDOW_MAX)
											{
												// A count at or below the window maximum is accepted
												// as soon as it is seen, so the final window can
												// hold up to ESEARCH_RESULT_WINDOW_MAX messages.
												resultCount = (int)c3;
												min3 = since;
												break;
											}
											else
											{
												resultCount = (int)c3;
												min3 = since;
											}
										else
											break;
									}
									max2 = current;
									min2 = min3;
								}
								if (loggingEnabled) TraceLog($"End (count: {resultCount}, before: {max2?.ToImapString() ?? "null"}, after: {min2?.ToImapString() ?? "null"})", null, nameof(LimitedSyncEndRangeCheckAsync));
								return (resultCount, max2, min2);
							}
							else
							{
								if (loggingEnabled) TraceLog($"End - invalid MIN/MAX received (count: {resultCount})", null, nameof(LimitedSyncEndRangeCheckAsync));
								ImapAccount.Telemetry?.ReportLimitedSyncFailure("LimitedSyncEndRangeCheckAsync/3");
								return (resultCount, null, null);
							}
						}
						else
						{
							// no messages found
							if (loggingEnabled) TraceLog($"End - no messages found", null, nameof(LimitedSyncEndRangeCheckAsync));
							return (0, null, null);
						}
					}
					else if (r && cCtx.ServerType.IsIceWarp())
					{
						if (loggingEnabled) TraceLog($"End - no messages found (IW ESEARCH BUG)", null, nameof(LimitedSyncEndRangeCheckAsync));
						return (0, null, null);
					}
					else
					{
						if (loggingEnabled) TraceLog($"ERROR invalid ESEARCH result", null, nameof(LimitedSyncEndRangeCheckAsync));
						ImapAccount.Telemetry?.ReportLimitedSyncFailure("LimitedSyncEndRangeCheckAsync/4");
					}
				}
				// inconclusive
				if (loggingEnabled) TraceLog($"End - inconclusive", null, nameof(LimitedSyncEndRangeCheckAsync));
				// A result of -1 means the check could not decide. It is used when ESEARCH is
				// unsupported, the result is unusable, or the call was cancelled.
				return (-1, null, null);
			}
			catch (Exception ex) when (ex
				is ByeException
				or ConnectionLostException
				or Accounts.ConnectionException)
			{
				// Connection-level failures are marked so callers do not retry this check on the
				// same connection.
				ex.Data["noretry"] = true;
				throw;
			}
			catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
			{
				if (loggingEnabled) TraceLog($"End - cancelled", null, nameof(LimitedSyncEndRangeCheckAsync));
				return (-1, null, null);
			}
		}
	}
}
