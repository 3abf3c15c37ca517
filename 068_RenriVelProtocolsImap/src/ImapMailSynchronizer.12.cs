/*
 * Turns a server-side IMAP search into local query conditions. The search runs through RunRequest,
 * and its continuation maps each returned select path to a folder. For each folder, UIDs already
 * stored locally become one MailOidQuery. Remaining UIDs are capped by a shared result budget and
 * become a FolderIdAndUniqueIdQuery, and the per-folder ServerSearchMessages set is updated along
 * the way. Afterwards, folders in foldersToSynchronize get a synchronization started without
 * awaiting it, using the repair or limited-time path.
 */
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using RenriVel.Commands;
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Classification.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Folders;
using RenriVel.Storage.Folders.Data;
using RenriVel.Storage.Folders.Query;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using Folder = RenriVel.Storage.Application.Folder;

namespace RenriVel.Protocols.Imap;

internal partial class ImapMailSynchronizer : ItemSynchronizer<MailItem, IMailRepositoryItem>, IMailItemSynchronizer, ISyncPriorityItemSynchronizer, IMailSearchSynchronizer, IOnlineSearchSynchronizer<MailItem>, IItemRepairSynchronizer
{
	private async Task<IReadOnlyList<QueryCondition>> SearchForIdsAsync(SearchQuery searchQuery, CancellationToken cancellationToken)
	{
		List<Folder> foldersToSynchronize = null;
		// Read once before the request, so the later choice of synchronization path uses the
		// setting as it stood when the search started.
		bool useLimitedTimeSync = ImapAccount.LimitedTimeSyncEnabled;
		IReadOnlyList<QueryCondition> results = await RunRequest((WorkerStatus ws, CancellationToken ct) => ProtocolHandler.SearchAsync(searchQuery, ct).ContinueWith<IReadOnlyList<QueryCondition>>((t) =>
		{
			ReceiveTimeout = GetCurrentTimeoutError();
			// The budget is shared across all folders of one search. It is decremented per folder,
			// so earlier folders in path order consume it first.
			int limit = ImapAccount.ServerSearchResultsLimit;
			int originalLimit = limit;
			bool limitReachedReported = false;
			List<QueryCondition> result = new List<QueryCondition>();
			// Item2 pairs each select path with its matching UIDs. Sorting by path in descending
			// order fixes the order in which folders draw on the limit.
			KeyValuePair<string, SequenceSet>[] resultIds = t.Result.Item2.OrderByDescending<KeyValuePair<string, SequenceSet>, string>((KeyValuePair<string, SequenceSet> kvp) => kvp.Key).ToArray<KeyValuePair<string, SequenceSet>>();
			IEnumerable<System.ValueTuple<Folder, SequenceSet>> selectResult = resultIds.Select((KeyValuePair<string, SequenceSet> kvp) => {
				return new System.ValueTuple<Folder, SequenceSet>(ImapAccount.GetFolderForSelectPath(kvp.Key), kvp.Value);
			});
			// Folders whose synchronization is busy are skipped, so neither their results nor
			// their properties are touched.
			foreach (System.ValueTuple<Folder, SequenceSet> valueTuple in from f in selectResult.WithIndex<System.ValueTuple<Folder, SequenceSet>>(null)
			where !f.item.Item1.SynchronizationData.IsBusy
			select f.item)
			{
				Folder f2 = valueTuple.Item1;
				SequenceSet uids = valueTuple.Item2;
				FolderInfo info = ImapAccount.GetFolderInfo(f2);
				// A folder needing message repair drops its limited-sync set. The filter below
				// then treats every taken UID as missing locally.
				if (f2.SynchronizationData.NeedsMessagesRepair)
				{
					info.SynchronizationProperties.LimitedSyncMessages = null;
				}
				List<ulong> existingOids = new List<ulong>(limit);
				f2.ItemRepositories.MailRepository.IterateOids(delegate (SortKey k)
				{
					// Remove1stTypeSortKey takes the matching UID out of uids, so only UIDs not
					// yet stored remain for the limit step. A zero return means nothing was
					// removed.
					uint uid = uids.Remove1stTypeSortKey(k);
					if (uid != 0U)
					{
						existingOids.Add((ulong)uid);
					}
				}, new FolderIdAndUniqueIdQuery(((IRepositoryItem)info.Folder.dataObject).Oid, (from x in uids
				select (ulong)x).ToList<ulong>()), new SortField[]
				{
					new SortField("uniqueId", SortField.SortOrder.Ascending)
				});
				if (existingOids.Count > 0)
				{
					result.Add(new MailOidQuery(existingOids));
					if (loggingEnabled)
					{
						this.TraceLog(string.Format("Skipped {0} search result messages already in folder {1}", existingOids.Count, f2.DisplayPath), null, "SearchForIdsAsync");
					}
				}
				SequenceSet unavailableUids;
				// TryTakeFromEnd replaces uids with at most limit UIDs taken from the end of the
				// set.
				if (limit > 0 && !uids.IsEmpty && uids.TryTakeFromEnd(limit, out uids, out unavailableUids))
				{
					// A fresh set replaces any earlier ServerSearchMessages. It receives only UIDs
					// absent from LimitedSyncMessages, or all of them when that set is null.
					info.SynchronizationProperties.ServerSearchMessages = (unavailableUids = new SequenceSet());
					SequenceSet availableSet = unavailableUids;
					SequenceSet limitedSyncMessages = info.SynchronizationProperties.LimitedSyncMessages;
					List<ulong> uidValues = new List<ulong>(Math.Min(limit, (int)uids.Count));
					foreach (uint messageUid in uids)
					{
						if (availableSet != null && (limitedSyncMessages == null || !limitedSyncMessages.Contains(messageUid)))
						{
							availableSet.Add(messageUid);
						}
						uidValues.Add((ulong)messageUid);
					}
					// Reversed so the query lists UIDs in the opposite order to the set's
					// enumeration.
					uidValues.Reverse();
					result.Add(new FolderIdAndUniqueIdQuery(f2.Oid, uidValues));
					// Example: with limit 100 and 30 taken UIDs, limit becomes 70. A later folder
					// with 90 UIDs takes 70 and drives it to 0.
					limit -= (int)Math.Min(uids.Count, (uint)limit);
					if (availableSet != null)
					{
						if (!availableSet.IsEmpty)
						{
							foldersToSynchronize?.Add(f2);
							continue;
						}
						// Nothing new to fetch, so the property is cleared instead of holding an
						// empty set.
						info.SynchronizationProperties.ServerSearchMessages = null;
						continue;
					}
				}
				else if (loggingEnabled && !limitReachedReported)
				{
					limitReachedReported = true;
					this.TraceLog(string.Format("Search results limit reached ({0})", originalLimit), null, "SearchForIdsAsync");
				}
			}
			return result;
		}), cancellationToken, OperationPriority.Normal, RenriVel.Protocols.Resources.Protocols.Common.SearchError, Array.Empty<object>()).ConfigureAwait(false);
		if (foldersToSynchronize != null && foldersToSynchronize.Count > 0)
		{
			if (loggingEnabled)
			{
				this.TraceLog("SERVER SEARCH: Re-synchronizing found messages", null, "SearchForIdsAsync");
			}
			if (useLimitedTimeSync)
			{
				// Started without awaiting, so the results are returned before these
				// synchronizations finish. The continuation only logs completion.
				Task.WhenAll(from f in foldersToSynchronize
				select f.SynchronizeAsync(true, false)).ContinueWith(delegate(Task a)
				{
					if (loggingEnabled)
					{
						this.TraceLog("SERVER SEARCH: Found messages synchronized", null, "SearchForIdsAsync");
					}
				}).ConfigureAwait(false);
			}
			else
			{
				Task.WhenAll(from f in foldersToSynchronize
				select Task.Run(() => f.SynchronizeRepairAsync())).ContinueWith(delegate(Task a)
				{
					if (loggingEnabled)
					{
						this.TraceLog("SERVER SEARCH: Found messages synchronized", null, "SearchForIdsAsync");
					}
				}).ConfigureAwait(false);
			}
		}
		return results;
	}
}
