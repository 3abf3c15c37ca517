/*
 * Downloads a message body part over an IMAP connection, either as a series of ranged UID FETCH
 * requests or as one request, and hands each received literal to OnLiteralReceived.
 * DownloadChunkedAsync and DownloadSingleChunkAsync both size the shared dc chunk lists, signal
 * downloadStartedSource, and send every command through DownloadChunkAsync. DownloadChunkAsync
 * builds a ChunkFetch that holds the state for one command. Its TrackFetchNotification callback
 * picks the requested part, and an optional header part, out of FETCH responses. For single-chunk
 * body downloads, its LiteralHandler may instead consume the literal straight from the
 * connection's pipe, and the flags literalParameterHandled and literalParameterHandleFailed tell
 * DownloadChunkAsync which path took the data and whether it failed.
 */
using System.IO.Pipelines;
using RenriVel.Utils.Text;
using RenriVel.Utils.Threading;
using RenriVel.Imap.Base;
using RenriVel.Imap.Base.Notifications;
using RenriVel.Commands;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Classification;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Mail;
using RenriVel.Protocols;
using Connection = RenriVel.Imap.Base.Connection;
using Command = RenriVel.Imap.Base.Command;
using RenriVel.Logging;
using RenriVel.Protocols.Common;
using static RenriVel.Protocols.Imap.ImapAccount;
using RenriVel.Streams;

namespace RenriVel.Protocols.Imap
{
    internal partial class ImapMailSynchronizer : ItemSynchronizer<MailItem, IMailRepositoryItem>, IMailItemSynchronizer, IMailSearchSynchronizer, IItemRepairSynchronizer, ISyncPriorityItemSynchronizer
    {
        private sealed partial class DownloadExecution
        {
            /// <summary>
            /// Fetches the part in successive ranges starting at dc.alreadyRead until
            /// dc.allChunksReceived or dc.aborted is set. A negative contentLength means the size
            /// is unknown, so the download starts in streamed mode, where only an empty reply ends
            /// it; with a known length, a reply shorter than requested ends it.
            /// </summary>
            private async Task DownloadChunkedAsync(ConnectionContext context, int contentLength)
            {
                // An empty part needs no command: empty lists are installed, the download is
                // marked complete, and both signals are released, the next-chunk one with 0.
                if (contentLength == 0)
                {
                    dc.chunks = streamRequest.synchronizer.Cache.GetChunkList(0);
                    dc.disposables = streamRequest.synchronizer.Cache.GetDisposablesList(0);
                    dc.allChunksReceived = true;
                    downloadStartedSource.SetResult();
                    nextChunkSource.SetResult(0);
                    return;
                }

                chunkSize = Math.Min(contentLength, chunkBase);
                // Ceiling division: if chunkSize comes out as 4096 for a contentLength of 10000,
                // (10000 + 4095) / 4096 gives 3 chunks.
                int chunksNeeded = (contentLength + chunkSize - 1) / chunkSize;

                // The count sizes the cached lists up front; -1 asks the cache for lists without a
                // known length.
                if (chunksNeeded > 0)
                {
                    dc.chunks = streamRequest.synchronizer.Cache.GetChunkList(chunksNeeded);
                    dc.disposables = streamRequest.synchronizer.Cache.GetDisposablesList(chunksNeeded);
                }
                else
                {
                    dc.chunks = streamRequest.synchronizer.Cache.GetChunkList(-1);        // try to get n chunks without knowing the precise amount of them
                    dc.disposables = streamRequest.synchronizer.Cache.GetDisposablesList(-1);
                }
                downloadStartedSource.SetResult();

                bool streamedDownload = contentLength < 0;

                for (int chunkNumber = 0; !dc.allChunksReceived && !dc.aborted; chunkNumber++)
                {
                    int desiredChunkSize = chunkSize;
                    if (contentLength > 0)
                    {
                        // With precise chunking the last request asks for exactly the remaining
                        // bytes, e.g. 10000 - 8192 = 1808. Without it, when the next range would
                        // end exactly at contentLength, 1024 extra bytes are requested so the
                        // reply comes back short and the short-reply rule below ends the download.
                        if (preciseChunking && contentLength < dc.alreadyRead + chunkSize)
                            desiredChunkSize = contentLength - dc.alreadyRead;      // get the end of the body in one chunk
                        else if (!preciseChunking && contentLength == (dc.alreadyRead + chunkSize))
                            desiredChunkSize = chunkSize + 1024;
                    }

                    // Reached when chunkSize is negative, which Math.Min makes it for any negative
                    // contentLength, or when the known length is already fully read; the request
                    // then asks for 1024 bytes.
                    if (desiredChunkSize <= 0)
                        desiredChunkSize = 1024;

                    Command command = Command.UidFetchBodyPart(streamRequest.uid, streamRequest.downloadPartName, dc.alreadyRead, desiredChunkSize);

                    // The elapsed round-trip time drives the chunk resizing below.
                    int tickCount = Environment.TickCount;

                    var (iLiteral, actualOffset, _) = await DownloadChunkAsync(context, command, streamRequest.uid, streamRequest.downloadPartName, chunked: true, header: false).ConfigureAwait(false);

                    int ticksElapsed = Environment.TickCount - tickCount;

                    // Under 200 ms the chunk size doubles, capped at chunkMax; over 400 ms it
                    // halves, floored at chunkMin; in between it stays. It is skipped when
                    // chunkSize isn't positive, so unknown-length downloads keep requesting 1024
                    // bytes.
                    if (chunkSize > 0 && !streamRequest.advParams.DisableDynamicDownloadChunkSizing)
                    {
                        if (ticksElapsed < 200)
                            chunkSize = Math.Min(chunkMax, chunkSize * 2);
                        else if (ticksElapsed > 400)
                            chunkSize = Math.Max(chunkMin, chunkSize / 2);
                    }

                    // A short reply that still leaves the announced length unreached switches to
                    // streamed mode, where only an empty reply completes the download; outside
                    // streamed mode any short reply completes it.
                    if (iLiteral.TotalLength < desiredChunkSize)           // server sent less than requested, since it has no more data
                    {
                        if (!streamedDownload && dc.alreadyRead + iLiteral.TotalLength < contentLength)
                        {
                            streamedDownload = true;
                        }
                        dc.allChunksReceived = dc.allChunksReceivedSucessfully = iLiteral.TotalLength == 0 || !streamedDownload;
                    }
                    else if (iLiteral.TotalLength > desiredChunkSize)      // server sent more than requested
                    {
                        // A reply longer than requested means the announced length can no longer
                        // mark the end, so streamed mode takes over.
                        streamedDownload = true;
                    }
                    else if (preciseChunking && contentLength > 0 && dc.alreadyRead + iLiteral.TotalLength == contentLength)
                    {
                        // An exact-size reply that reaches contentLength ends a precisely chunked
                        // download without another request.
                        dc.allChunksReceived = dc.allChunksReceivedSucessfully = true;
                    }

                    // Every reply, including an empty final one, is delivered with the offset
                    // returned by DownloadChunkAsync.
                    OnLiteralReceived(iLiteral, actualOffset);
                }
            }

            /// <summary>
            /// Runs one UID FETCH and returns the body literal, the offset the server reported for
            /// it (0 or dc.alreadyRead when no literal object exists), and the header literal when
            /// headerPartName was fetched too. Throws NotDownloadedException when the literal
            /// handler failed, and CommandAbortedException when the reply can't be used.
            /// </summary>
            internal async Task<(IImapLiteral literal, int actualOffset, IImapLiteral? headerLiteral)> DownloadChunkAsync(ConnectionContext context, Command command, uint uid, string partName, string ? headerPartName = null, bool chunked = true, bool header = false)
            {
                var fetch = new ChunkFetch
                {
                    downloader = this,
                    headerPartName = headerPartName,
                    uid = uid,
                    partName = partName,
                    chunked = chunked,
                    header = header,
                    context = context,
                    literalParameterHandled = false,
                    literalParameterHandleFailed = false,
                    literal = null,
                    headerLiteral = null,
                    offset = -1
                };

                // usedLiteralHandler is kept only for the trace message below.
                IDisposable? literalHandlerRegistration = fetch.RegisterLiteralHandler(out bool usedLiteralHandler);

                // Disposing in finally unregisters the handler even when the command throws, so
                // the registration never outlives this command.
                try
                {
                    await context.Connection.RunCommandAsync<FetchNotification>(command, fn => fetch.TrackFetchNotification(fn)).ConfigureAwait(false);
                }
                finally
                {
                    literalHandlerRegistration?.Dispose();
                }

                // Set either by a failure inside LiteralHandler or by a repeated header literal.
                if (fetch.literalParameterHandleFailed)
                    throw new NotDownloadedException();

                // The handler already consumed the data from the pipe, so an empty literal with
                // offset 0 is returned and the header literal passes through.
                if (fetch.literal == null && fetch.literalParameterHandled)
                {
                    if (streamRequest.synchronizer.loggingEnabled)
                        streamRequest.synchronizer.TraceLog($"Imap literal handler successfuly handled download ({dc.chunks?.Count ?? 0} chunks)", $"folder: {streamRequest.folder.ToLogString()}, item: {uid}, partName: {streamRequest.partDisplayName}", "GetItemStream");

                    return (DummyImapLiteral.Empty, 0, fetch.headerLiteral);
                }
                else
                {
                    if (usedLiteralHandler && streamRequest.synchronizer.loggingEnabled)
                        streamRequest.synchronizer.TraceLog($"Imap literal failed to detect FETCH notification", $"folder: {streamRequest.folder.ToLogString()}, item: {uid}, partName: {streamRequest.partDisplayName}", "GetItemStream");

                    // In chunked mode a missing literal counts as an empty reply at the current
                    // read position; its length of 0 makes DownloadChunkedAsync finish.
                    if (fetch.literal == null && chunked)
                        return (DummyImapLiteral.Empty, dc.alreadyRead, null);

                    // A ranged fetch must come back with an offset and a whole-part fetch without
                    // one; offset stays -1 when none was reported.
                    if (dc.aborted || fetch.literal == null || (chunked && fetch.offset < 0) || (!chunked && fetch.offset >= 0))
                    {
                        // The message prefers dc.abortReason, then a missing part, then an invalid
                        // offset.
                        var ex = new CommandAbortedException(!string.IsNullOrEmpty(dc.abortReason) ? new ImapException(streamRequest.synchronizer.ImapAccount, dc.abortReason) : (fetch.literal == null ? new ImapException(streamRequest.synchronizer.ImapAccount, $"Server dit not return requested part: {partName}, uid: {uid}, offset: {fetch.offset}") : new ImapException(streamRequest.synchronizer.ImapAccount, "Server did not return part with valid offset")));
                        // The loop is stopped and nextChunkSource receives the same exception
                        // before it is thrown, so a reader waiting on the next chunk is not left
                        // waiting.
                        dc.allChunksReceived = true;

                        nextChunkSource.TrySetHandledException(ex);

                        throw ex;
                    }

                    dc.allChunksReceivedSucessfully = true;

                    return (fetch.literal, fetch.offset, fetch.headerLiteral);
                }
            }

            /// <summary>
            /// Fetches the whole part with one command, optionally together with its header part,
            /// and stores that header in the mail repository before delivering the body.
            /// </summary>
            private async Task DownloadSingleChunkAsync(ConnectionContext context, bool header)
            {
                chunkSize = -1;
                // Exactly one chunk is expected.
                dc.chunks = streamRequest.synchronizer.Cache.GetChunkList(1);
                dc.disposables = streamRequest.synchronizer.Cache.GetDisposablesList(1);
                downloadStartedSource.SetResult();

                Command command;

                // For a body download with a known header part, both parts are requested in the
                // same FETCH; otherwise only the part itself is fetched.
                if (!header && streamRequest.headerDownloadPartName != null)
                    command = Command.UidFetchBodyPart(streamRequest.uid, streamRequest.headerDownloadPartName, streamRequest.downloadPartName);
                else
                    command = Command.UidFetchBodyPart(streamRequest.uid, streamRequest.downloadPartName);

                var (literal, _, headerLiteral) = await DownloadChunkAsync(context, command, streamRequest.uid, streamRequest.downloadPartName, streamRequest.headerDownloadPartName, chunked: false, header).ConfigureAwait(false);

                if (streamRequest.headerDownloadPartName != null)
                {
                    if (headerLiteral != null)
                    {
                        var memoryStream = new ScatteredMemoryStream();
                        headerLiteral.CopyTo(memoryStream);
                        // Rewound so SetPartHeader reads the copied header from its start.
                        memoryStream.Position = 0;
                        // The header is stored under the part name with its .MIME suffix removed,
                        // e.g. "1.2.MIME" becomes "1.2"; any other header part name is stored
                        // under "TEXT".
                        streamRequest.synchronizer.ImapAccount.MailRepository.SetPartHeader(streamRequest.item, streamRequest.headerDownloadPartName.EndsWith(".MIME", StringComparison.OrdinalIgnoreCase) ? streamRequest.headerDownloadPartName[..^".MIME".Length] : "TEXT", memoryStream);
                        if (streamRequest.synchronizer.loggingEnabled)
                            streamRequest.synchronizer.TraceLog($"Part header written into DB", $"folder: {streamRequest.folder.ToLogString()}, item: {streamRequest.uid}, partName: {streamRequest.partDisplayName}, header: {header}", "GetItemStream");
                    }
                    else
                    {
                        if (streamRequest.synchronizer.loggingEnabled)
                            streamRequest.synchronizer.TraceLog($"Failed to download part header", $"folder: {streamRequest.folder.ToLogString()}, item: {streamRequest.uid}, partName: {streamRequest.partDisplayName}, header: {header}", "GetItemStream");
                    }
                }

                // The header literal has been copied, so it is disposed here; the body literal
                // goes on to OnLiteralReceived.
                headerLiteral?.Dispose();

                dc.allChunksReceived = true;

                OnLiteralReceived(literal, 0);
            }
        }

        /// <summary>
        /// Shared by TrackFetchNotification and LiteralHandler for the duration of a single
        /// command.
        /// </summary>
        private sealed class ChunkFetch
        {
            public string? headerPartName;
            public uint uid;
            public IImapLiteral? headerLiteral;
            public bool literalParameterHandleFailed;
            public string partName;
            public IImapLiteral? literal;
            public bool literalParameterHandled;
            public int offset;
            public bool chunked;
            public bool header;
            public ConnectionContext context;
            public DownloadExecution downloader;

            /// <summary>
            /// Returns true only when the notification carries the requested body part and no
            /// literal has been taken yet; header literals are collected on the way.
            /// </summary>
            internal bool TrackFetchNotification(FetchNotification fn)
            {
                if (headerPartName != null && fn.TryGetBinaryData(out IImapLiteral? lrt, out _, downloader.streamRequest.info, uid, headerPartName))
                {
                    if (headerLiteral == null)
                        headerLiteral = lrt;
                    else
                    {
                        // A second header literal for the same command marks the fetch failed and
                        // stops processing this notification.
                        literalParameterHandleFailed = true;
                        return false;
                    }
                }

                if (fn.TryGetBinaryData(out IImapLiteral? lr, out int off, downloader.streamRequest.info, uid, partName))
                {
                    if (literal == null)
                    {
                        // When LiteralHandler has already consumed the data, literal stays null
                        // but true is still returned; DownloadChunkAsync relies on that
                        // combination to detect the handler path.
                        if (!literalParameterHandled)   // direct literal
                        {
                            offset = off;
                            literal = lr;
                            literalParameterHandled = true;
                        }

                        return true;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }

            /// <summary>
            /// Registers LiteralHandler only for single-chunk body downloads, unless advParams
            /// disables it; otherwise it returns null.
            /// </summary>
            internal IDisposable? RegisterLiteralHandler(out bool usedLiteralHandler)
            {
                if (!chunked && !header && !downloader.streamRequest.advParams.DisableSingleChunkLiteralHandler)
                {
                    usedLiteralHandler = true;
                    return context.Connection.RegisterLiteralParameterHandler(LiteralHandler);
                }

                usedLiteralHandler = false;
                return null;
            }

            /// <summary>
            /// Streams a single-chunk body literal straight from the connection's PipeReader and
            /// returns DummyImapLiteral.Empty once it is consumed. Every unmet precondition returns
            /// null before anything is read from the pipe.
            /// </summary>
            internal async Task<IImapLiteral?> LiteralHandler(PipeReader reader, NotificationContext notificationContext, int size, CancellationToken cancellationToken)
            {
                var state = new LiteralReadState
                {
                    fetch = this,
                    reader = reader,
                    cancellationToken = cancellationToken
                };

                // Declines if chunks were already collected, if the handler already ran, or if the
                // literal is empty.
                var chunks = downloader.dc.chunks;
                if (chunks != null && chunks.Count > 0)
                    return null;

                if (literalParameterHandled)
                    return null;

                if (size == 0)
                    return null;

                if (notificationContext is not FetchNotification.Context fetchContext)
                    return null;

                // The literal must belong to a FETCH for this command's uid.
                if (!downloader.streamRequest.info.NotificationProperties.TryGetUidFromFetchNotification(fetchContext, out uint fetchedUid, out _, true) || fetchedUid != uid)
                    return null;

                // Only a flat FETCH item list is accepted, and its last element must be the
                // BODY[...] name of this literal.
                IReadOnlyList<IReadOnlyList<object>> stack = fetchContext.Stack;
                if (stack.Count != 1)
                    return null;

                var items = stack[0];
                if (items.Count < 1)
                    return null;

                if (items[items.Count - 1] is not string item || !item.StartsWith("BODY[", StringComparison.OrdinalIgnoreCase) || !item.EndsWith("]"))
                    return null;

                // The length check runs first, then a case-insensitive compare of the text between
                // the brackets: for partName "1.2" only "BODY[1.2]" (9 characters) matches, so
                // "BODY[1.2.MIME]" is rejected.
                if (item.Length != partName.Length + "BODY[]".Length)
                    return null;

                if (!item.AsSpan("BODY[".Length, partName.Length).Equals(partName.AsSpan(), StringComparison.OrdinalIgnoreCase))
                    return null;

                state.skipped = 0;

                try
                {
                    try
                    {
                        // Stopwatch ticks converted to milliseconds.
                        state.startTime = (System.Diagnostics.Stopwatch.GetTimestamp() / (System.Diagnostics.Stopwatch.Frequency / 1000));
                        state.remaining = size;

                        // A synchronous TryRead is tried first; when it yields nothing or
                        // ProcessReadResult returns false, ReadRemainingAsync continues reading.
                        if (!(state.reader.TryRead(out ReadResult result) && state.ProcessReadResult(in result)))
                            await state.ReadRemainingAsync().ConfigureAwait(false);
                    }
                    catch
                    {
                        // The failure is recorded before rethrowing.
                        literalParameterHandleFailed = true;
                        throw;
                    }
                }
                finally
                {
                    // Set even after a failure, so TrackFetchNotification won't later take a
                    // literal for this command.
                    literalParameterHandled = true;

                    if (downloader.streamRequest.synchronizer.loggingEnabled && state.skipped > 0)
                        downloader.streamRequest.synchronizer.TraceLog($"{state.skipped}B were skipped and not written into DB", $"folder: {downloader.streamRequest.folder.ToLogString()}, item: {uid}, partName: {downloader.streamRequest.partDisplayName}", "LiteralParameterHandler");
                }

                return DummyImapLiteral.Empty;
            }

            /// <summary>
            /// Starts the close without waiting for it and marks the fetch failed at once.
            /// </summary>
            internal void CloseConnectionInBackground()
            {
                Task.Run(() => CloseConnectionAsync());

                literalParameterHandleFailed = true;
            }

            private async Task CloseConnectionAsync()
            {
                try
                {
                    // Folder and activation state are captured before the connection is closed.
                    var folder = context.FolderInfo?.Folder;
                    bool? isActivated = context.FolderInfo?.IsActivated;
                    bool wasActivated = isActivated.HasValue && isActivated.Value;

                    await context.Connection.CloseAsync(true, default).ConfigureAwait(false);

                    // A lost idle folder is reported only when the account isn't going offline and
                    // the app isn't about to shut down.
                    if (wasActivated && folder != null && !downloader.streamRequest.synchronizer.ImapAccount.GoingOffline && !ImapAccount.AppWillShutDownSoon)
                    {
                        downloader.streamRequest.synchronizer.ImapAccount.MailSynchronizer.IdleConnectionDied(folder);
                    }
                }
                catch
                {
                }
            }
        }

        private sealed partial class LiteralReadState
        {
            /// <summary>
            /// Bytes of the literal that were not written to the DB; LiteralHandler logs them when
            /// nonzero.
            /// </summary>
            public int skipped;
            public PipeReader reader;
            public CancellationToken cancellationToken;
            /// <summary>
            /// Bytes of the literal still to be read, starting at its announced size.
            /// </summary>
            public int remaining;
            /// <summary>
            /// Milliseconds from the Stopwatch timestamp when reading began.
            /// </summary>
            public long startTime;
            public ChunkFetch fetch;
        }
    }
}
