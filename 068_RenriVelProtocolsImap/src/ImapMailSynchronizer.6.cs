/*
 * Downloads one message part over IMAP into a shared DownloadContext that readers consume chunk by
 * chunk. StartDownload, holding downloadsLock, either attaches to a download already registered
 * under the same commandId or builds a DownloadExecution with three completion sources and a fresh
 * context, registers it, and passes ExecuteAsync to RunRequest. The execution appends received
 * literals as chunks, republishing a new chunk source after each one, or fills the context at once
 * from a stored body. When the request task ends, OnRequestCompleted fails all waiters if the
 * request never started and always removes the downloads entry.
 */
using System.Buffers;
using RenriVel.Accounts;
using RenriVel.Imap.Base;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Mail;
using RenriVel.Utils.Buffers;
using RenriVel.Utils.Threading;
using RenriVel.Protocols.Common;
using RenriVel.Commands;
using RenriVel.Storage.Synchronization;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Imap {
	internal partial class ImapMailSynchronizer: ItemSynchronizer<MailItem, IMailRepositoryItem>, IMailItemSynchronizer, ISyncPriorityItemSynchronizer, IMailSearchSynchronizer, IOnlineSearchSynchronizer<MailItem>, IItemRepairSynchronizer {
		/// <summary>
		/// Parameters of a single part download; commandId is the key under which concurrent
		/// requests share one DownloadContext in owner.downloads.
		/// </summary>
		private sealed class DownloadRequest {
			public string downloadPartName;
			public ImapMailSynchronizer owner;
			public (ulong, uint, string) commandId;
			public Folder folder;
			public uint uid;
			public string partDisplayName;
			public bool header;
			public Stream? stream;
			public bool useWaitStream;
			public IStoredMimePart basePart;
			public IMailRepositoryItem item;
			public string partName;
			public string? headerDownloadPartName;
			public FolderInfo info;
			public AdvancedParameters advParams;
			public IMimePart? downloadBasePart;
			public Action? onCompleted;
			public ImapMailSynchronizer synchronizer => owner;

			/// <summary>
			/// "TEXT" maps to "HEADER", names Consts recognizes map to their common MIME name, and
			/// any other name X becomes "X.MIME".
			/// </summary>
			internal string GetMimePartName(){
				if(downloadPartName == "TEXT")
					return "HEADER";
				if(Consts.TryGetCommonMimePartName(downloadPartName, out string? mpn))
					return mpn;
				return downloadPartName + ".MIME";
			}

			internal void StartDownload(){
				var execution = new DownloadExecution();
				execution.request = this;
				using(owner.downloadsLock.EnterScope()){
					// When the queue can run in place, a new download is started and replaces the
					// existing entry at the end. Otherwise the request attaches to the running
					// download and returns; if attaching fails, it also falls through and starts a
					// new one.
					if(owner.downloads.TryGetValue(commandId, out var get)){
						if(owner.ImapAccount.Queue?.CanRunInPlace ?? false){
							if(owner.loggingEnabled){
								owner.TraceLog("Download command already in progress but we are executing in-place", $"folder: {folder.ToLogString()}, item: {uid}, partName: {partDisplayName}, header: {header}", "GetItemStream");
							}
						} else if(get.TryAcquireStream(out stream, useWaitStream, basePart, header)){
							if(owner.loggingEnabled){
								owner.TraceLog("Download command already in progress", $"folder: {folder.ToLogString()}, item: {uid}, partName: {partDisplayName}, header: {header}", "GetItemStream");
							}

							return;
						}
					}

					if(owner.loggingEnabled){
						owner.TraceLog("Start", $"folder: {folder.ToLogString()}, item: {uid}, partName: {partDisplayName}, header: {header}",
							"GetItemStream");
					}

					// Asynchronous continuations keep readers from running inline while the lock
					// is held or while a literal is being appended.
					execution.downloadStartedSource =
						new TaskCompletionSource(
							TaskCreationOptions.RunContinuationsAsynchronously);
					execution.commandCompletedSource =
						new TaskCompletionSource(
							TaskCreationOptions.RunContinuationsAsynchronously);
					execution.nextChunkSource =
						new TaskCompletionSource<int>(
							TaskCreationOptions.RunContinuationsAsynchronously);
					execution.downloadContext = new DownloadContext(owner, folder, item, basePart, partName,
						execution.downloadStartedSource.Task, execution.commandCompletedSource.Task,
						execution.nextChunkSource.Task, header);
					// If even a fresh context yields no stream, the exception is thrown before
					// registration, so downloads stays unchanged.
					if(!execution.downloadContext.TryAcquireStream(out stream, useWaitStream, basePart, header)){
						if(owner.loggingEnabled){
							owner.TraceLog("End - Failed to acquire download stream",
								$"folder: {folder.ToLogString()}, item: {uid}, partName: {partDisplayName}, header: {header}",
								"GetItemStream");
						}

						throw new NotDownloadedException((Exception)new ImapException((IAccount)owner.ImapAccount, $"Failed to acquire download stream for message (UID: {uid} OID: {((IRepositoryItem)item).Oid}, message-id: {item.Envelope?.MessageId})"));
					}

					// Registered before the lock is released, so a concurrent request with the
					// same commandId finds this context.
					owner.downloads[commandId] = execution.downloadContext;
				}

				// Chunk bounds run from 256 KiB to 8 MiB; chunkSize -1 marks that no literal has
				// arrived yet.
				const int maxChunk = 8 * 1024 * 1024;
				const int minChunk = 256 * 1024;
				execution.chunkMin = minChunk;
				execution.chunkBase = execution.chunkMin;
				execution.chunkMax = maxChunk;
				execution.chunkSize = -1;
				execution.preciseChunking = false;
				execution.requestStarted = false;
				// Started outside the lock and cancelled through the context's releasedToken; the
				// continuation runs whatever the outcome.
				owner.RunRequest(execution.ExecuteAsync, execution.downloadContext.releasedToken, default(OperationPriority), string.Empty)
					.ContinueWith(execution.OnRequestCompleted);
			}

			internal void CloseConnectionsIfGoingOffline(){
				owner.ImapAccount.CloseConnectionsIfGoingOffline(true);
			}

			internal void FailOffline(){
				if(owner.loggingEnabled){
					owner.TraceLog("Failed because connection was offline", $"folder: {folder.ToLogString()}, item: {uid}, partName: {partDisplayName}, header: {header}",
						"GetItemStream");
				}

				throw new NotDownloadedException();
			}
		}

		private sealed partial class DownloadExecution {
			public bool requestStarted;
			public DownloadContext downloadContext;
			public bool preciseChunking;
			public int chunkMin;
			public int chunkBase;
			public int chunkMax;
			public TaskCompletionSource<int> nextChunkSource;
			public TaskCompletionSource commandCompletedSource;
			public TaskCompletionSource downloadStartedSource;
			public int chunkSize;
			public DownloadRequest request;
			public Action? abortAction;
			internal DownloadContext dc => downloadContext;
			internal DownloadRequest streamRequest => request;

			internal Task ExecuteAsync(WorkerStatus ws, CancellationToken ct){
				return DownloadAsync(ct);
			}

			internal void CancelDownload(){
				Abort("Download command was cancelled");
			}

			/// <summary>
			/// Holding the body lock, a header request uses the stored header stream and a body
			/// request the stored encoded stream, each only if already downloaded. Returns false
			/// when no stream is stored.
			/// </summary>
			internal bool TryReadCachedBody(out bool needsHeader){
				using(request.owner.ImapAccount.LockMailBodiesAccess()){
					Stream? encodedStream = null;
					if(request.header){
						needsHeader = false;
						if(request.basePart.IsHeaderDownloaded)
							encodedStream = ((IMimePart)request.basePart).HeaderStream;
					}else{
						needsHeader = !request.basePart.IsHeaderDownloaded;
						if(request.basePart.IsContentDownloaded)
							encodedStream = ((IMimePart)request.basePart).EncodedStream;
					}
					if(encodedStream == null)
						return false;

					var es = encodedStream;
					try{
						downloadContext.chunks = request.owner.Cache.GetChunkList(0);
						downloadContext.disposables = request.owner.Cache.GetDisposablesList(0);
						// Each 64 KiB buffer's disposable goes into disposables. If reads return
						// 65536, 36864, then 0, three chunks are added, the last one empty.
						downloadContext.disposables.Add(ArrayPool<byte>.Shared.Rent(65536, out byte[] buffer));
						while(true){
							int read = es.Read(buffer);
							downloadContext.chunks.Add(buffer.AsMemory(0, read));
							downloadContext.alreadyRead += read;
							if(read == 0)
								break;
							downloadContext.disposables.Add(ArrayPool<byte>.Shared.Rent(65536, out buffer));
						}

						// Completion is flagged and both sources are resolved together, so a
						// waiting reader sees the full chunk count at once.
						downloadContext.allChunksReceivedSucessfully = downloadContext.allChunksReceived = true;
						downloadStartedSource.SetResult();
						nextChunkSource.SetResult(downloadContext.chunks.Count);
						return true;
					}finally{
						// Disposed even if copying throws; the body lock is held for the whole
						// copy.
						es.Dispose();
					}
				}
			}

			/// <summary>
			/// The first literal sets chunkSize and is appended without an offset check. Later
			/// segments must start exactly at alreadyRead: after 262144 bytes, offset 262144 is
			/// appended and any other offset aborts.
			/// </summary>
			internal void OnLiteralReceived(IImapLiteral literal, int offset){
				if(chunkSize == -1){
					chunkSize = literal.TotalLength;
					AppendLiteral(literal);
					return;
				}

				if(offset == downloadContext.alreadyRead){
					AppendLiteral(literal);
				} else{
					Abort($"Received a bad part segment from the server, expected: {downloadContext.alreadyRead}, but received: {offset}");
				}
			}

			internal void AppendLiteral(IImapLiteral literal){
				// A new source is created and published as NextChunk before the previous one
				// completes, so a reader woken by it waits on the fresh task. After
				// allChunksReceived no new source is made.
				TaskCompletionSource<int> prevNcs = nextChunkSource;
				if(!downloadContext.allChunksReceived){
					nextChunkSource = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
					downloadContext.NextChunk = nextChunkSource.Task;
				}

				downloadContext.alreadyRead += literal.TotalLength;
				foreach(ReadOnlyMemory<byte> c in literal){
					downloadContext.chunks.Add(c);
				}

				// The chunks above come from the literal, which stays alive in disposables along
				// with the context.
				downloadContext.disposables.Add((IDisposable)literal);
				prevNcs.SetResult(downloadContext.chunks.Count);
			}

			/// <summary>
			/// Only the start source is cancelled here; readers see the flag and reason on the
			/// context.
			/// </summary>
			internal void Abort(string reason){
				if(request.owner.loggingEnabled){
					request.owner.TraceLog($"Aborted, reason: {reason}", $"folder: {request.folder.ToLogString()}, item: {request.uid}, partName: {request.partDisplayName}, header: {request.header}", "GetItemStream");
				}
				downloadStartedSource.TrySetHandledCanceled();
				downloadContext.abortReason = reason;
				downloadContext.aborted = true;
			}

			internal void OnRequestCompleted(Task t){
				// Reading Exception marks a faulted task as observed.
				_ = t.Exception;
				// requestStarted still false means execution never began, so all three sources
				// fail with NotDownloadedException and no waiter hangs.
				if(!requestStarted){
					if(request.owner.loggingEnabled){
						request.owner.TraceLog($"Download command completed ({t.Status}) before it ever really started", $"folder: {request.folder.ToLogString()}, item: {request.uid}, partName: {request.partDisplayName}, header: {request.header}", "GetItemStream");
					}
					var exception = new NotDownloadedException();
					downloadContext.allChunksReceived = true;
					commandCompletedSource.TrySetHandledException(exception);
					downloadStartedSource.TrySetHandledException(exception);
					nextChunkSource.TrySetHandledException(exception);
				}
				// The entry is removed on every completion, whether or not the request started.
				using(request.owner.downloadsLock.EnterScope()){
					request.owner.downloads.Remove(request.commandId);
				}
			}
		}
	}
}
