#nullable enable
using RenriVel.Authentication;
using RenriVel.Collections;
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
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
