/*
 * Partial nested helpers of ImapMailSynchronizer for streaming an IMAP literal and classifying
 * mail. LiteralReadState drains a literal from a pipe. Each read either lands in the downloader's
 * chunk list, capped at 65536 bytes and announced through a swapped TaskCompletionSource, or is
 * discarded and counted as skipped. ChunkClassifier takes one batch of repository items at a time.
 * It classifies locally the items it can, fetches headers by UID for the rest through
 * HandleHeaderFetch, and always persists whatever classifications changed.
 */
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.Imap;
using RenriVel.Imap.Base;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Mail.Streams;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using RenriVel.Utils;
using RenriVel.Utils.Buffers;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Pipelines;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;
namespace RenriVel.Protocols.Imap
{
    using Logger = RenriVel.Logging.Logger;
    internal partial class ImapMailSynchronizer : ItemSynchronizer<MailItem, IMailRepositoryItem>, IMailItemSynchronizer, IItemSynchronizer<IMailRepositoryItem>, ISyncPriorityItemSynchronizer, IMailSearchSynchronizer, IOnlineSearchSynchronizer<MailItem>, IItemRepairSynchronizer
    {
        private sealed partial class LiteralReadState
        {
            internal bool ProcessReadResult(in System.IO.Pipelines.ReadResult rr)
            {
                bool result;
                bool isCanceled = rr.IsCanceled;
                if (isCanceled)
                {
                    throw new OperationCanceledException("Reader was canceled");
                }
                // Never takes more than the literal still owes, so bytes after the literal stay in
                // the pipe; with 100000 remaining and a 4096-byte buffer this is 4096, with a
                // 200000-byte buffer it is 100000.
                int num = (int)Math.Min(rr.Buffer.Length, this.remaining);
                SequencePosition consumed = default;
                bool chunkStored = false;
                // A chunk is stored only when the chunk list and disposables list both exist and
                // allChunksReceived is false; in every other case the bytes fall through to the
                // skip path below.
                List<ReadOnlyMemory<byte>> chunks = this.fetch.downloader.dc.chunks;
                bool flag = chunks != null;
                if (flag)
                {
                    List<IDisposable> disposables = this.fetch.downloader.dc.disposables;
                    bool flag2 = disposables != null;
                    if (flag2)
                    {
                        bool allChunksReceived = this.fetch.downloader.dc.allChunksReceived;
                        if (!allChunksReceived)
                        {
                            // Caps a stored chunk at 65536 bytes, so a 100000-byte read stores
                            // 65536 now and leaves 34464 for the next call.
                            num = Math.Min(num, 65536);
                            byte[] storage;
                            // The rented array may be longer than requested, so the span is sliced
                            // to num; the returned disposable goes into the disposables list,
                            // which then owns the rental.
                            IDisposable item = ArrayPool<byte>.Shared.Rent(num, out storage);
                            Memory<byte> data = storage.AsMemory<byte>(0, num);
                            ReadOnlySequence<byte> chunk = rr.Buffer.Slice(0, num);
                            consumed = chunk.End;
                            chunk.CopyTo(data.Span);
                            // The old source is swapped for a fresh one and NextChunk is repointed
                            // before the old one completes. A waiter that resumes and reads
                            // NextChunk again therefore sees the next pending chunk rather than
                            // the finished one. RunContinuationsAsynchronously keeps those waiters
                            // off this reader's thread.
                            TaskCompletionSource<int> tcs = this.fetch.downloader.nextChunkSource;
                            this.fetch.downloader.nextChunkSource = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
                            this.fetch.downloader.dc.NextChunk = this.fetch.downloader.nextChunkSource.Task;
                            this.fetch.downloader.dc.alreadyRead += num;
                            chunks.Add(data);
                            disposables.Add(item);
                            // Completes with the new chunk count, so the first stored chunk yields
                            // 1.
                            tcs.TrySetResult(chunks.Count);
                            chunkStored = true;
                        }
                    }
                }
                // Skipped bytes are still consumed so the pipe advances past the literal, but they
                // are counted so the final result can be marked as failed.
                if (!chunkStored)
                {
                    this.skipped += num;
                    ReadOnlySequence<byte> chunk2 = rr.Buffer.Slice(0, num);
                    consumed = chunk2.End;
                }
                // Only the bytes belonging to this literal are consumed; anything after them stays
                // unread for the next response parser.
                this.reader.AdvanceTo(consumed);
                this.remaining -= num;
                bool flag3 = this.remaining == 0;
                if (flag3)
                {
                    // The download counts as successful only if every byte went into chunks; a
                    // single skipped read sets the fetch's failure flag instead.
                    bool flag4 = this.skipped == 0;
                    if (flag4)
                    {
                        this.fetch.downloader.dc.allChunksReceivedSucessfully = true;
                    }
                    else
                    {
                        this.fetch.literalParameterHandleFailed = true;
                    }
                    result = true;
                }
                else
                {
                    // More bytes are owed but the pipe has ended, so the literal can never finish.
                    bool isCompleted = rr.IsCompleted;
                    if (isCompleted)
                    {
                        throw new InvalidOperationException("Reader was completed before all data was transmitted");
                    }
                    result = false;
                }
                return result;
            }

            /// <summary>
            /// The loop ends only when ProcessReadResult reports the literal complete; a canceled
            /// token, a canceled read or an early end of the pipe all surface as exceptions here.
            /// </summary>
            internal async Task ReadRemainingAsync()
            {
                // Reads until the whole literal has been taken from the pipe.
                while (!ProcessReadResult(await this.reader.ReadAsync(this.cancellationToken).ConfigureAwait(false)))
                {
                }
            }
        }

        private sealed class ChunkClassifier
        {
            /// <summary>
            /// Keyed by UID; holds the items whose headers must be fetched before they can be
            /// classified. It is reused across chunks and cleared at the start of each one.
            /// </summary>
            public Dictionary<uint, IMailRepositoryItem> incompleteItems;
            public List<IMailRepositoryItem> itemsToClassify;
            public CancellationToken cancellationToken;
            public bool noFetch;
            public ImapMailSynchronizer synchronizer;
            public ConnectionContext context;
            public string[] parts;
            public IMailClassifier classifier;
            /// <summary>
            /// Collects items changed by HandleHeaderFetch. It is flushed and cleared in
            /// ClassifyChunkAsync's finally block, not at its start.
            /// </summary>
            public List<IMailRepositoryItem> modifiedItems;

            internal async Task ClassifyChunkAsync(IEnumerable<IMailRepositoryItem> chunk)
            {
                this.incompleteItems.Clear();
                this.itemsToClassify.Clear();
                try
                {
                    foreach (IMailRepositoryItem item in chunk)
                    {
                        this.cancellationToken.ThrowIfCancellationRequested();
                        // Items with bit 65536 set in Flags are left out entirely, neither
                        // classified nor fetched.
                        bool flag2 = ((long)item.Flags & 65536L) == 0L;
                        if (flag2)
                        {
                            // An item goes straight to local classification when it has no UID,
                            // when fetching is disabled, or when its header is already downloaded.
                            bool flag3 = !ItemExtensions.TryGetUid(item, out uint num) || this.noFetch || StoredMimePartUtils.IsHeaderDownloaded(item.Structure);
                            if (flag3)
                            {
                                this.itemsToClassify.Add(item);
                            }
                            else
                            {
                                bool flag4 = item.ConversationId != null;
                                if (flag4)
                                {
                                    IConversationRepositoryItem conversationRepositoryItem = this.synchronizer.MailRepository.FindConversation(item.ConversationId);
                                    // An item whose conversation exists with a Classification
                                    // other than -1 is also classified locally instead of being
                                    // fetched.
                                    bool flag5 = conversationRepositoryItem != null && (int)conversationRepositoryItem.Classification != -1;
                                    if (flag5)
                                    {
                                        this.itemsToClassify.Add(item);
                                        continue;
                                    }
                                }
                                // Assigned by index, so a repeated UID keeps only the last item
                                // seen.
                                this.incompleteItems[num] = item;
                            }
                        }
                    }
                    bool flag6 = this.itemsToClassify.Count > 0;
                    if (flag6)
                    {
                        this.synchronizer.MailRepository.Classify(this.itemsToClassify);
                    }
                    bool flag7 = this.incompleteItems.Count > 0;
                    if (flag7)
                    {
                        SequenceSet emailUids = new SequenceSet(this.incompleteItems.Keys);
                        // One UID FETCH covers the whole pending set; each notification is passed
                        // to HandleHeaderFetch, which matches it back to its item by UID.
                        await this.context.Connection.RunCommandAsync<FetchNotification>(Command.UidFetch(emailUids, this.parts, 0L), this.HandleHeaderFetch).ConfigureAwait(false);
                    }
                }
                finally
                {
                    // Runs even after cancellation or a failed fetch, so classifications already
                    // assigned by HandleHeaderFetch are saved rather than lost.
                    bool flag3 = this.modifiedItems.Count > 0;
                    if (flag3)
                    {
                        MailRepositoryExtensions.Modify(this.synchronizer.MailRepository, this.modifiedItems, "classification");
                        this.modifiedItems.Clear();
                    }
                }
            }

            internal bool HandleHeaderFetch(FetchNotification fn)
            {
                // Takes the first part whose key starts with BODY[HEADER.FIELDS ( or equals
                // BODY[HEADER], ignoring case, so either fetched header form is accepted.
                object obj = fn.Parts.Where((KeyValuePair<string, object> k) => k.Key.StartsWith("BODY[HEADER.FIELDS (", StringComparison.OrdinalIgnoreCase) || k.Key.Equals("BODY[HEADER]", StringComparison.OrdinalIgnoreCase)).Select((KeyValuePair<string, object> k) => k.Value).FirstOrDefault<object>();
                IMailRepositoryItem item2;
                uint? uid = fn.Uid;
                // Returns false for notifications without a UID, without a header part, or for a
                // UID not pending in this chunk.
                if (uid != null && obj != null && this.incompleteItems.TryGetValue(uid.GetValueOrDefault(), out item2))
                {
                    using (IImapLiteral lit = ItemExtensions.AsImapLiteralResponseParameter(obj))
                    {
                        // An empty literal leaves the item unclassified and unmodified, yet the
                        // notification still counts as handled.
                        bool flag8 = lit.TotalLength > 0;
                        if (flag8)
                        {
                            // A literal of exactly two bytes is not parsed; the classifier gets
                            // the headers already stored in the item's structure instead.
                            bool flag11 = lit.TotalLength != 2;
                            MailClassification mailItemClassification;
                            if (flag11)
                            {
                                MailHeaderDictionary headers = new MailHeaderDictionary(lit.GetStream());
                                // The third argument is true when either bit in mask 6291456 is
                                // set in the item's Flags.
                                mailItemClassification = this.classifier.Classify(item2.Envelope, headers, ((long)item2.Flags & 6291456L) != 0L);
                            }
                            else
                            {
                                mailItemClassification = this.classifier.Classify(item2.Envelope, item2.Structure.Headers, ((long)item2.Flags & 6291456L) != 0L);
                            }
                            // Only changes the item in memory; the repository write happens in
                            // ClassifyChunkAsync's finally block.
                            item2.Classification = mailItemClassification;
                            this.modifiedItems.Add(item2);
                        }
                    }
                    return true;
                }
                return false;
            }
        }

        private sealed partial class fu
        {
            public CancellationToken cancellationToken;
            public Folder folder;
            public ImapMailSynchronizer synchronizer;
        }
    }
}
