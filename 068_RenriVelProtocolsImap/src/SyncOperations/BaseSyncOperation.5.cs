/*
 * Holds shared constants and fetch helpers for IMAP synchronization: sentinel flag values, tables
 * that pick a UID FETCH item list from capability switches, and the routines that run a fetch. A
 * FetchState object carries the UID sets, the item list, the command task and two cancellation
 * sources between the helpers. ExecuteUidFetchForFullDownloadAsync issues the fetch and repeats it
 * over a narrowed UID set when the server answers with a message-limit code. ExecuteUidFetchAsync
 * polls every three seconds to process notifications and fetch previews until its own token source
 * is cancelled. FetchNewMessagesForHybridModeAsync splits the UID set with a search before
 * fetching.
 */
using RenriVel.Imap.Base;
using RenriVel.Storage;
using RenriVel.Storage.Mail;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Imap.SyncOperations;

internal abstract partial class BaseSyncOperation
{
    protected internal static class Consts
    {
        /// <summary>
        /// Sentinel flag values built from -1, -2 and -3; unchecked keeps the constant conversion
        /// from failing at compile time if the value does not fit the enum's underlying type.
        /// </summary>
        public const MailFlags NO_FLAGS_CHANGE = unchecked((MailFlags) (-1L));

        public const MailFlags MAIL_DELETED = unchecked((MailFlags) (-2L));

        public const MailFlags FLUSH_ITEMS = unchecked((MailFlags) (-3L));

        /// <summary>
        /// Builds an 8-entry table indexed by a 3-bit mask: bit 0 adds "flags", bit 1 "versionId",
        /// bit 2 "categoryNames", so index 6 gives ["versionId", "categoryNames"] and index 0 an
        /// empty array. The list is reused, but ToArray copies it, so each entry is independent.
        /// </summary>
        private static string[][] BuildUpdateFields()
        {
            var array = new string[8][];
            var item = new List<string>(3);
            for (int i = 0; i < 8; i++)
            {
                item.Clear();
                if ((i & 1) != 0)
                {
                    item.Add("flags");
                }
                if ((i & 2) != 0)
                {
                    item.Add("versionId");
                }
                if ((i & 4) != 0)
                {
                    item.Add("categoryNames");
                }
                array[i] = item.ToArray();
            }
            return array;
        }

        /// <summary>
        /// Maps the three capability switches to one FETCH item list: UseGmail adds X-GM-LABELS,
        /// UseModSeq adds MODSEQ, UseXCategories adds an ANNOTATION request for shared values under
        /// the vendor path. Each value is a one-element array holding the whole list.
        /// </summary>
        public static readonly IReadOnlyDictionary<(bool UseGmail, bool UseModSeq, bool UseXCategories), string[]> UPDATE_PARTS_SPEC_FIELDS = new Dictionary<(bool UseGmail, bool UseModSeq, bool UseXCategories), string[]>
        {
            [(true, true, true)] = new[]
            {
                "UID FLAGS MODSEQ X-GM-LABELS ANNOTATION (/vendor/zaltavik/* (value.shared))"
            },
            [(true, true, false)] = new[]
            {
                "UID FLAGS MODSEQ X-GM-LABELS"
            },
            [(true, false, true)] = new[]
            {
                "UID FLAGS X-GM-LABELS ANNOTATION (/vendor/zaltavik/* (value.shared))"
            },
            [(true, false, false)] = new[]
            {
                "UID FLAGS X-GM-LABELS"
            },
            [(false, true, true)] = new[]
            {
                "UID FLAGS MODSEQ ANNOTATION (/vendor/zaltavik/* (value.shared))"
            },
            [(false, true, false)] = new[]
            {
                "UID FLAGS MODSEQ"
            },
            [(false, false, true)] = new[]
            {
                "UID FLAGS ANNOTATION (/vendor/zaltavik/* (value.shared))"
            },
            [(false, false, false)] = new[] { "UID FLAGS" }
        };

        /// <summary>
        /// All 16 switch combinations are present, so a lookup never misses. With UseGmail true the
        /// UseThreadId entries are identical and carry X-GM-THRID; with UseGmail false, UseThreadId
        /// adds THREADID. BODY.PEEK[] fetches the full message without setting \Seen.
        /// </summary>
        public static readonly IReadOnlyDictionary<(bool UseGmail, bool UseModSeq, bool UseXCategories, bool UseThreadId), string[]> RAW_PARTS_SPEC_FIELDS = new Dictionary<(bool UseGmail, bool UseModSeq, bool UseXCategories, bool UseThreadId), string[]>
        {
            [(true, true, true, false)] = new[]
            {
                "UID MODSEQ X-GM-LABELS X-GM-MSGID X-GM-THRID ANNOTATION (/vendor/zaltavik/* (value.shared)) RFC822.SIZE FLAGS INTERNALDATE BODY.PEEK[]"
            },
            [(true, true, false, false)] = new[]
            {
                "UID MODSEQ RFC822.SIZE FLAGS X-GM-LABELS X-GM-MSGID X-GM-THRID INTERNALDATE BODY.PEEK[]"
            },
            [(true, false, true, false)] = new[]
            {
                "UID X-GM-LABELS X-GM-MSGID X-GM-THRID ANNOTATION (/vendor/zaltavik/* (value.shared)) RFC822.SIZE FLAGS INTERNALDATE BODY.PEEK[]"
            },
            [(true, false, false, false)] = new[]
            {
                "UID RFC822.SIZE FLAGS X-GM-LABELS X-GM-MSGID X-GM-THRID INTERNALDATE BODY.PEEK[]"
            },
            [(false, true, true, false)] = new[]
            {
                "UID MODSEQ ANNOTATION (/vendor/zaltavik/* (value.shared)) RFC822.SIZE FLAGS INTERNALDATE BODY.PEEK[]"
            },
            [(false, true, false, false)] = new[]
            {
                "UID MODSEQ RFC822.SIZE FLAGS INTERNALDATE BODY.PEEK[]"
            },
            [(false, false, true, false)] = new[]
            {
                "UID ANNOTATION (/vendor/zaltavik/* (value.shared)) RFC822.SIZE FLAGS INTERNALDATE BODY.PEEK[]"
            },
            [(false, false, false, false)] = new[]
            {
                "UID RFC822.SIZE FLAGS INTERNALDATE BODY.PEEK[]"
            },
            [(true, true, true, true)] = new[]
            {
                "UID MODSEQ X-GM-LABELS X-GM-MSGID X-GM-THRID ANNOTATION (/vendor/zaltavik/* (value.shared)) RFC822.SIZE FLAGS INTERNALDATE BODY.PEEK[]"
            },
            [(true, true, false, true)] = new[]
            {
                "UID MODSEQ RFC822.SIZE FLAGS X-GM-LABELS X-GM-MSGID X-GM-THRID INTERNALDATE BODY.PEEK[]"
            },
            [(true, false, true, true)] = new[]
            {
                "UID X-GM-LABELS X-GM-MSGID X-GM-THRID ANNOTATION (/vendor/zaltavik/* (value.shared)) RFC822.SIZE FLAGS INTERNALDATE BODY.PEEK[]"
            },
            [(true, false, false, true)] = new[]
            {
                "UID RFC822.SIZE FLAGS X-GM-LABELS X-GM-MSGID X-GM-THRID INTERNALDATE BODY.PEEK[]"
            },
            [(false, true, true, true)] = new[]
            {
                "UID MODSEQ ANNOTATION (/vendor/zaltavik/* (value.shared)) RFC822.SIZE FLAGS THREADID INTERNALDATE BODY.PEEK[]"
            },
            [(false, true, false, true)] = new[]
            {
                "UID MODSEQ RFC822.SIZE FLAGS THREADID INTERNALDATE BODY.PEEK[]"
            },
            [(false, false, true, true)] = new[]
            {
                "UID ANNOTATION (/vendor/zaltavik/* (value.shared)) RFC822.SIZE FLAGS THREADID INTERNALDATE BODY.PEEK[]"
            },
            [(false, false, false, true)] = new[]
            {
                "UID RFC822.SIZE FLAGS THREADID INTERNALDATE BODY.PEEK[]"
            }
        };

        /// <summary>
        /// Requests only UID, size and internal date, with no flags or body.
        /// </summary>
        public static readonly string[] LEGACY_HYBRID_MODE_PARTS_SPEC_FIELDS = new[] { "UID RFC822.SIZE INTERNALDATE" };

        public static readonly string[] INTERNALDATE_FIELDS = new[] { "INTERNALDATE" };

        /// <summary>
        /// Indexed by the bitmask described in BuildUpdateFields.
        /// </summary>
        public static readonly string[][] UPDATE_FIELDS = BuildUpdateFields();

        public static readonly IReadOnlyList<string> EMPTY_TAGS_ARR = Array.Empty<string>();
    }

    /// <summary>
    /// Mutable state passed between the fetch helpers: uids is narrowed during a full download, and
    /// the hybrid step replaces uidSet. cts only stops the polling loop, while cancellationToken is
    /// the caller's token and, once registered, can close the connection.
    /// </summary>
    protected sealed class FetchState
    {
        public SequenceSet uidSet;
        public SequenceSet uids;
        public string[] partsSpecification;
        public CancellationTokenSource cts;
        public Task cmdTask;
        public CancellationToken cancellationToken;
        public bool allowLegacyHybridMode;
    }

    /// <summary>
    /// Fetches the preview parts that PreparePreviewParts collected into four maps, logs
    /// throughput, empties the maps, then processes notifications.
    /// </summary>
    protected async ValueTask FetchPreviewsAsync(CancellationToken cancellationToken)
    {
        PreparePreviewParts();

        long receivedBefore = context.Connection.TotalBytesReceived;
        // Dividing timestamps by ticks-per-millisecond gives milliseconds.
        long start = (System.Diagnostics.Stopwatch.GetTimestamp() / (System.Diagnostics.Stopwatch.Frequency / 1000));

        // All part fetches run concurrently: plain parts are cut to their first 1024 bytes, HTML
        // parts to 4096, and the two "whole" maps fetch the entire part.
        await Task.WhenAll([
            ..plainPreviewParts.Select(kvp => context.RunCommandAsync(Command.UidFetchBodyPart(kvp.Value, kvp.Key, 0, 1024))),
            ..htmlPreviewParts.Select(kvp => context.RunCommandAsync(Command.UidFetchBodyPart(kvp.Value, kvp.Key, 0, 4096))),
            ..wholePlainPreviewParts.Select(kvp => context.RunCommandAsync(Command.UidFetchBodyPart(kvp.Value, kvp.Key))),
            ..wholeHtmlPreviewParts.Select(kvp => context.RunCommandAsync(Command.UidFetchBodyPart(kvp.Value, kvp.Key)))
        ]).ConfigureAwait(false);

        // Both variables become deltas; for example 2,048,000 bytes in 1000 ms logs
        // 2048000*1000/1024/1000 = 2000 KB/s, and the start > 0 check avoids dividing by zero.
        receivedBefore = context.Connection.TotalBytesReceived - receivedBefore;
        start = (System.Diagnostics.Stopwatch.GetTimestamp() / (System.Diagnostics.Stopwatch.Frequency / 1000)) - start;
        if (loggingEnabled)
        {
            TraceLog($"fetch finished, received {receivedBefore}B in {start}ms, avg. dowload speed = {(start > 0 ? receivedBefore * 1000 / 1024 / start : 0)}KB/s");
        }

        // Clearing keeps the next call from fetching the same parts again.
        plainPreviewParts.Clear();
        htmlPreviewParts.Clear();
        wholePlainPreviewParts.Clear();
        wholeHtmlPreviewParts.Clear();

        // Cancellation is checked only after the maps are cleared, so a cancelled run leaves no
        // stale entries.
        cancellationToken.ThrowIfCancellationRequested();

        ProcessFetchNotifications(in cancellationToken);
    }

    /// <summary>
    /// Polling loop that runs alongside the fetch command in state.cmdTask, so its notifications
    /// are handled in three-second batches.
    /// </summary>
    protected async Task ExecuteUidFetchAsync(FetchState state)
    {
        try
        {
            // The first wait comes before the callback is registered, so cancelling the caller's
            // token in these three seconds does not close the connection.
            await Task.Delay(3000, state.cts.Token).ConfigureAwait(false);
            // If the caller cancels while the command is still running, closing the connection
            // aborts it; reading t.Exception in the continuation keeps a failed close from going
            // unobserved.
            using var _ = state.cancellationToken.Register(() =>
            {
                if (!state.cmdTask.IsCompleted)
                {
                    context.Connection.CloseAsync().ContinueWith(t => t.Exception); // Ensure exception is observed
                }
            });
            // Each pass handles notifications first and then fetches previews for them before
            // waiting again.
            while (!state.cts.IsCancellationRequested)
            {
                ProcessFetchNotifications(in state.cancellationToken);
                if (downloadPreviews)
                {
                    await FetchPreviewsAsync(state.cancellationToken).ConfigureAwait(false);
                }
                await Task.Delay(3000, state.cts.Token).ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException) when (state.cts.IsCancellationRequested) { }
        catch (Exception) when (state.cancellationToken.IsCancellationRequested) { }
        catch (Exception ex)
        {
            // Reached only when neither token was cancelled; the UID sets are attached for
            // diagnosis if Data is writable, and throw; keeps the original stack trace.
            if (!ex.Data.IsReadOnly)
            {
                ex.Data["uidSet"] = state.uidSet.ToString();
                ex.Data["uids"] = state.uids.ToString();
            }
            throw;
        }
    }

    protected async Task ExecuteUidFetchForFullDownloadAsync(FetchState state)
    {
        // Starts from the whole set; ExecuteUidFetchAsync reads state.uids when it reports an
        // error.
        state.uids = state.uidSet;
        while (true)
        {
            var response = await context.RunCommandAsync(Command.UidFetch(state.uids, state.partsSpecification, 0));
            state.cancellationToken.ThrowIfCancellationRequested();
            // Any other response code, or none, means the server handled the full set.
            if (response.ResponseCode is not MessageLimitResponseCode limit)
            {
                break;
            }
            // The server stopped early, so the set is narrowed with SliceTo at the lowest
            // processed UID and the fetch is repeated.
            state.uids = state.uids.SliceTo(limit.LowestProcessedUid);
        }
    }

    protected async Task FetchNewMessagesForHybridModeAsync(FetchState state)
    {
        // Searches the current set for UIDs to download; the pattern below treats null and empty
        // results alike.
        var search = await HybridModeSearchForMessagesToDownloadRaw(state.uidSet, state.cancellationToken, true).ConfigureAwait(false);
        if (search is not { IsEmpty: false })
        {
            return;
        }

        // Splits uidSet against the search hits; Remove returns one part and reports the other
        // through removed.
        var remaining = state.uidSet.Remove(search, out var removed);
        // With nothing reported as removed, the set is only narrowed and no fetch happens here.
        if (removed is null)
        {
            state.uidSet = remaining;
            return;
        }

        // The returned part is fetched now, and state.uidSet is then replaced by the removed part
        // for the caller's next step.
        await FetchNewMessagesAsync(remaining, 0, true, false, state.allowLegacyHybridMode, false, state.cancellationToken).ConfigureAwait(false);
        state.uidSet = removed;
    }
}
