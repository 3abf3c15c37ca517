using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;

namespace RenriVel.Protocols.Imap;

internal partial class ImapMailSynchronizer
{
    /// <summary>Downloads in progress, by (folder, uid, part); a second reader of the same part joins the running one.</summary>
    private readonly Dictionary<(ulong, uint, string), DownloadContext> downloads = new Dictionary<(ulong, uint, string), DownloadContext>();

    /// <summary>
    /// The data of one running part download, shared by the download and the streams that read
    /// it: the chunks received so far, the buffers behind them, and the signals of the download's
    /// progress. Readers hold references; when the last one lets go before the download ends,
    /// releasedToken cancels the download.
    /// </summary>
    private sealed class DownloadContext : IDisposable
    {
        public List<ReadOnlyMemory<byte>> chunks;
        public List<IDisposable> disposables;
        public int alreadyRead;
        public volatile bool allChunksReceived;
        public bool allChunksReceivedSucessfully;
        public volatile bool aborted;
        public string? abortReason;
        public bool disposeOnRelease;
        public int references;
        public Task<int> NextChunk;

        private readonly ImapMailSynchronizer owner;
        private readonly Folder folder;
        private readonly IMailRepositoryItem item;
        private readonly string partName;
        private readonly bool header;
        private readonly Task downloadStarted;
        private readonly Task commandCompleted;
        private readonly CancellationTokenSource releasedSource = new CancellationTokenSource();
        private bool disposed;

        public DownloadContext(ImapMailSynchronizer owner, Folder folder, IMailRepositoryItem item, IStoredMimePart basePart, string partName,
            Task downloadStarted, Task commandCompleted, Task<int> nextChunk, bool header)
        {
            this.owner = owner;
            this.folder = folder;
            this.item = item;
            this.partName = partName;
            this.header = header;
            this.downloadStarted = downloadStarted;
            this.commandCompleted = commandCompleted;
            NextChunk = nextChunk;
        }

        public CancellationToken releasedToken => releasedSource.Token;

        public Task DownloadStarted => downloadStarted;

        public Task CommandCompleted => commandCompleted;

        /// <summary>
        /// Gives a reader a stream over this download. A wait stream reads the stored part once the
        /// whole command completed; any other stream reads the chunks as they arrive. Fails once
        /// the data was disposed or the readers already let the download go.
        /// </summary>
        public bool TryAcquireStream(out Stream? stream, bool useWaitStream, IStoredMimePart basePart, bool header)
        {
            lock (this)
            {
                if (disposed || releasedSource.IsCancellationRequested)
                {
                    stream = null;
                    return false;
                }

                references++;
            }

            stream = new ImapStream(this, true, useWaitStream ? basePart : null, header);
            return true;
        }

        /// <summary>A reader let go; the last one either disposes the finished data or cancels the download.</summary>
        public void Release()
        {
            lock (this)
            {
                references--;
                if (references > 0)
                    return;
                if (disposeOnRelease)
                    Dispose();
                else if (!allChunksReceived)
                    releasedSource.Cancel();
            }
        }

        public void Dispose()
        {
            lock (this)
            {
                if (disposed)
                    return;
                disposed = true;
                if (disposables != null)
                {
                    foreach (var d in disposables)
                        d.Dispose();
                    disposables.Clear();
                }

                chunks?.Clear();
            }
        }
    }

    /// <summary>
    /// A read-only stream over a DownloadContext: it reads the chunks in order and waits for the
    /// next one while the download runs. Given a stored part, it waits for the whole command and
    /// then reads the part from the database.
    /// </summary>
    private sealed class ImapStream : Stream
    {
        private readonly DownloadContext dc;
        private readonly bool acquired;
        private readonly IStoredMimePart? waitPart;
        private readonly bool header;
        private Stream? storedStream;
        private int chunkIndex;
        private int chunkOffset;
        private long position;
        private bool closed;

        public ImapStream(DownloadContext dc)
            : this(dc, false, null, false)
        {
        }

        public ImapStream(DownloadContext dc, bool acquired, IStoredMimePart? waitPart, bool header)
        {
            this.dc = dc;
            this.acquired = acquired;
            this.waitPart = waitPart;
            this.header = header;
        }

        public override bool CanRead => !closed;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => position;
            set => throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (waitPart != null)
            {
                if (storedStream == null)
                {
                    Wait(dc.CommandCompleted);
                    storedStream = header ? ((IMimePart)waitPart).HeaderStream : ((IMimePart)waitPart).EncodedStream;
                }

                int n = storedStream.Read(buffer, offset, count);
                position += n;
                return n;
            }

            Wait(dc.DownloadStarted);
            while (true)
            {
                if (dc.aborted)
                    throw new NotDownloadedException();

                if (chunkIndex < dc.chunks.Count)
                {
                    var chunk = dc.chunks[chunkIndex];
                    if (chunkOffset >= chunk.Length)
                    {
                        chunkIndex++;
                        chunkOffset = 0;
                        continue;
                    }

                    int n = Math.Min(count, chunk.Length - chunkOffset);
                    chunk.Span.Slice(chunkOffset, n).CopyTo(buffer.AsSpan(offset, n));
                    chunkOffset += n;
                    position += n;
                    return n;
                }

                if (dc.allChunksReceived)
                {
                    if (!dc.allChunksReceivedSucessfully && !dc.CommandCompleted.IsCompleted)
                        throw new NotDownloadedException();
                    return 0;
                }

                Wait(dc.NextChunk);
            }
        }

        private static void Wait(Task task)
        {
            try
            {
                task.GetAwaiter().GetResult();
            }
            catch (NotDownloadedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new NotDownloadedException(ex);
            }
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing && !closed)
            {
                closed = true;
                storedStream?.Dispose();
                if (acquired)
                    dc.Release();
            }

            base.Dispose(disposing);
        }
    }
}
