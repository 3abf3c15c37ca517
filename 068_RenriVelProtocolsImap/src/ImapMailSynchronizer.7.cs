/*
 * Fetches one IMAP message part (header or body) for a pending request and stores it in the mail
 * repository. DownloadAsync first tries the cached body. On a hit it may fetch only the missing
 * part header through PartDownloader and then return. Otherwise it opens a connection for the
 * item's folder, sizes the chunks, downloads in one or many chunks into the shared state dc, and
 * saves the data read back through an ImapStream. Failures become NotDownloadedException and go to
 * three completion sources; the finally block completes them and disposes dc or leaves that to its
 * last holder.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Commands;
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using RenriVel.Utils.Threading;
using Command = RenriVel.Imap.Base.Command;

namespace RenriVel.Protocols.Imap;

partial class ImapMailSynchronizer : ItemSynchronizer<MailItem, IMailRepositoryItem>, IMailItemSynchronizer
{
	private sealed partial class DownloadExecution
	{
		internal async Task DownloadAsync(CancellationToken ct)
		{
			// This helper is used only on the cache-hit path below, to fetch a missing part
			// header.
			var parts = new PartDownloader { ct = ct, owner = this };

			try
			{
				try
				{
					// Set before the cache check, so it holds on every path, including cache hits
					// and failures.
					requestStarted = true;

					if (TryReadCachedBody(out var isPartDownloadedInPlainOnlyMode))
					{
						if (request.synchronizer.loggingEnabled)
						{
							request.synchronizer.TraceLog("executing, but data was was found in DB and will be used instead of new download command",
								$"folder: {request.folder.ToLogString()}, item: {request.uid}, partName: {request.partDisplayName}, header: {request.header}",
								nameof(GetItemStream));
						}

						// The cached body was stored without its header in plain-only mode, so
						// only the header part is fetched when a name for it is known.
						if (isPartDownloadedInPlainOnlyMode && request.headerDownloadPartName != null)
						{
							if (request.synchronizer.loggingEnabled)
							{
								request.synchronizer.TraceLog("Part header was not downloaded, downloading just the header",
									$"folder: {request.folder.ToLogString()}, item: {request.uid}, partName: {request.partDisplayName}, header: {request.header}",
									nameof(GetItemStream));
							}

							var context = await request.info.CreateConnectionContextAsync().ConfigureAwait(false);
							try
							{
								var command = Command.UidFetchBodyPart(request.uid, request.headerDownloadPartName);
								// The call passes chunked false and header true; a null literal
								// means the header could not be fetched and nothing is stored.
								var (partHeader, _) = await parts.GetPart(context, command, request.uid, request.headerDownloadPartName,
									false, true).ConfigureAwait(false);
								if (partHeader != null)
								{
									// The literal is copied into memory, disposed, and rewound so
									// SetPartHeader reads it from the start.
									var ms = new ScatteredMemoryStream();
									partHeader.CopyTo(ms);
									partHeader.Dispose();

									ms.Position = 0;

									// The ".MIME" suffix is stripped to get the stored part name,
									// e.g. "1.2.MIME" becomes "1.2"; any other name is stored as
									// "TEXT".
									request.synchronizer.ImapAccount.MailRepository.SetPartHeader(request.item, request.headerDownloadPartName.EndsWith(".MIME", StringComparison.OrdinalIgnoreCase)
										? request.headerDownloadPartName[..^5]
										: "TEXT", ms);

									if (request.synchronizer.loggingEnabled)
									{
										request.synchronizer.TraceLog("Part header written into DB",
											$"folder: {request.folder.ToLogString()}, item: {request.uid}, partName: {request.partDisplayName}, header: {request.header}",
											nameof(GetItemStream));
									}
								}
								else if (request.synchronizer.loggingEnabled)
								{
									request.synchronizer.TraceLog("Failed to download rart header",
										$"folder: {request.folder.ToLogString()}, item: {request.uid}, partName: {request.partDisplayName}, header: {request.header}",
										nameof(GetItemStream));
								}
							}
							finally
							{
								if (context != null)
								{
									await context.DisposeAsync(false);
								}
							}
						}

						// A cache hit returns even if the header fetch failed; the outer finally
						// still completes the sources and handles dc.
						return;
					}

					// The header part name is only kept for plain-only cached parts.
					if (!isPartDownloadedInPlainOnlyMode)
					{
						request.headerDownloadPartName = null;
					}

					using (ct.Register(request.CloseConnectionsIfGoingOffline))
					{
						if (request.synchronizer.loggingEnabled)
						{
							request.synchronizer.TraceLog("executing",
								$"folder: {request.folder.ToLogString()}, item: {request.uid}, partName: {request.partDisplayName}, header: {request.header}",
								nameof(GetItemStream));
						}

						// Under the lock, this keeps dc alive while the download runs; the finally
						// block decides disposal again.
						lock (dc)
						{
							dc.disposeOnRelease = false;
						}

						if (dc.aborted)
						{
							throw new CommandAbortedException(new ImapException(request.synchronizer.ImapAccount, dc.abortReason));
						}

						// Cancelling the token aborts the download command with a message; the
						// registration ends with this block.
						using (ct.Register(() =>
						{
							Abort("Download command was cancelled");
						}))
						{
							// An OldFolderId of 0 means no previous folder; if one is set and
							// found in the cache, that folder's info is used instead of
							// request.info.
							var fol = request.item.OldFolderId == 0 ? null : request.synchronizer.Account.FolderCache.GetFolder(request.item.OldFolderId);
							request.info = fol == null ? request.info : request.synchronizer.GetFolderInfo(fol);

							var context2 = await request.info.CreateConnectionContextAsync().ConfigureAwait(false);
							try
							{
								// Checked again because an abort can arrive while the connection
								// is being opened.
								if (dc.aborted)
								{
									throw new CommandAbortedException(new ImapException(request.synchronizer.ImapAccount, dc.abortReason));
								}

								// && binds tighter than ||, so forcing wins; otherwise the server
								// type decides unless precise chunking is disabled.
								preciseChunking = request.advParams.ForcePreciseChunking || context2.ServerType.UsePreciseChunking() && !request.advParams.DisablePreciseChunking;

								// Configured sizes below 1024 are ignored and the existing values
								// kept.
								if (request.advParams.MinDownloadChunkSize >= 1024)
								{
									chunkMin = request.advParams.MinDownloadChunkSize;
								}

								if (request.advParams.BaseDownloadChunkSize >= 1024)
								{
									chunkBase = request.advParams.BaseDownloadChunkSize;
								}

								if (request.advParams.MaxDownloadChunkSize >= 1024)
								{
									chunkMax = request.advParams.MaxDownloadChunkSize;
								}

								// This gives chunkBase ≤ chunkMin ≤ chunkMax; e.g. min 8192, base
								// 16384, max 4096 gives min 4096 and base 4096.
								chunkMin = Math.Min(chunkMin, chunkMax);
								chunkBase = Math.Min(chunkBase, chunkMin);
								// Chunking is only considered when forced, and for wait-stream
								// requests DisableChunkedDownloadForSignedMessages turns it off
								// again.
								if (!(request.advParams.ForceChunkedDownload && (!request.useWaitStream || !request.advParams.DisableChunkedDownloadForSignedMessages)))
								{
									await DownloadSingleChunkAsync(context2, request.header).ConfigureAwait(false);
								}
								else if (request.header || !(request.downloadBasePart.ContentLength < 0 || request.downloadBasePart.ContentLength > chunkBase))
								{
									await DownloadSingleChunkAsync(context2, request.header).ConfigureAwait(false);
								}
								else
								{
									// An unknown length is passed as 256 KiB; otherwise the known
									// length is cast to int.
									await DownloadChunkedAsync(context2,
										request.downloadBasePart.ContentLength < 0 ? 256 * 1024 : (int)request.downloadBasePart.ContentLength).ConfigureAwait(false);
								}

								// The stream reads the downloaded data held in dc.
								var strm = new ImapStream(dc);

								if (request.header)
								{
									// The header is written only when the part does not have one
									// yet.
									if (!request.basePart.IsHeaderDownloaded)
									{
										request.synchronizer.ImapAccount.MailRepository.SetPartHeader(request.item,
											request.downloadPartName.EndsWith(".MIME", StringComparison.OrdinalIgnoreCase)
												? request.downloadPartName[..^5]
												: "TEXT", strm);

										if (request.synchronizer.loggingEnabled)
										{
											request.synchronizer.TraceLog("Part content written into DB",
												$"folder: {request.folder.ToLogString()}, item: {request.uid}, partName: {request.partDisplayName}, header: {request.header}",
												nameof(GetItemStream));
										}
									}
								}
								else if (!request.basePart.IsContentDownloaded)
								{
									// With no part name, the whole message is parsed and its MIME
									// structure stored under "TEXT"; part "0" is also stored as
									// "TEXT".
									if (string.IsNullOrWhiteSpace(request.downloadPartName))
									{
										StoreMimePart(request.synchronizer.MailRepository, request.item, new MailParser(strm).MimeStructure, "TEXT");
									}
									else
									{
										request.synchronizer.MailRepository.SetPartContent(request.item, request.downloadPartName == "0" ? "TEXT" : request.downloadPartName, strm, true);
									}

									if (request.synchronizer.loggingEnabled)
									{
										request.synchronizer.TraceLog("Part content written into DB",
											$"folder: {request.folder.ToLogString()}, item: {request.uid}, partName: {request.partDisplayName}, header: {request.header}",
											nameof(GetItemStream));
									}
								}
							}
							finally
							{
								if (context2 != null)
								{
									await context2.DisposeAsync(false);
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Aborts are unwrapped to their inner exception, and a ByeException after dc
					// was released is treated as not downloaded. Any other exception that is not
					// already NotDownloadedException is logged and wrapped, so callers see only
					// NotDownloadedException.
					if (ex is CommandAbortedException abortEx)
					{
						if (request.synchronizer.loggingEnabled)
						{
							request.synchronizer.TraceLog($"Download command failed with exception: {abortEx.InnerException?.Message ?? abortEx.Message}",
								$"folder: {request.folder.ToLogString()}, item: {request.uid}, partName: {request.partDisplayName}, header: {request.header}",
								nameof(GetItemStream));
						}

						ex = new Storage.Application.Mail.NotDownloadedException(abortEx.InnerException ?? abortEx);
					}
					else if (ex is ByeException && this.dc.releasedToken.IsCancellationRequested)
					{
						ex = new Storage.Application.Mail.NotDownloadedException(ex);
					}
					else if(!(ex is Storage.Application.Mail.NotDownloadedException))
					{
						if (request.synchronizer.loggingEnabled)
						{
							request.synchronizer.TraceLog($"Download command failed with exception: {ex}",
								$"folder: {request.folder.ToLogString()}, item: {request.uid}, partName: {request.partDisplayName}, header: {request.header}",
								nameof(GetItemStream));
						}

						ex = new Storage.Application.Mail.NotDownloadedException(ex);
					}
					else if (request.synchronizer.loggingEnabled)
					{
						if (ex.InnerException != null)
						{
							request.synchronizer.TraceLog($"Download command failed with exception: {ex.InnerException}",
								$"folder: {request.folder.ToLogString()}, item: {request.uid}, partName: {request.partDisplayName}, header: {request.header}",
								nameof(GetItemStream));
						}
						else
						{
							request.synchronizer.TraceLog("Download command failed",
								$"folder: {request.folder.ToLogString()}, item: {request.uid}, partName: {request.partDisplayName}, header: {request.header}",
								nameof(GetItemStream));
						}
					}

					// Every waiter on the next chunk, command completion or download start gets
					// the same exception.
					nextChunkSource.TrySetHandledException(ex);
					commandCompletedSource.TrySetHandledException(ex);
					downloadStartedSource.TrySetHandledException(ex);
				}
			}
			finally
			{
				// Runs on every path so waiters are not left pending and later chunk reads see the
				// end of data.
				this.dc.allChunksReceived = true;
				this.commandCompletedSource.TrySetResult();
				downloadStartedSource.TrySetResult();
				lock (this.dc)
				{
					// With no outstanding references dc is disposed now; otherwise
					// disposeOnRelease makes the last releaser dispose it.
					if (this.dc.references == 0)
					{
						this.dc.Dispose();
					}
					else
					{
						this.dc.disposeOnRelease = true;
					}
				}

				if (request.synchronizer.loggingEnabled)
				{
					request.synchronizer.TraceLog("End", $"folder: {request.folder.ToLogString()}, item: {request.uid}, partName: {request.partDisplayName}, header: {request.header}", nameof(GetItemStream));
				}
			}
		}
	}

	private sealed partial class PartDownloader
	{
		public CancellationToken ct;
		public DownloadExecution owner;

		/// <summary>
		/// Returns the literal and command id from owner.DownloadChunkAsync.
		/// </summary>
		internal async Task<(IImapLiteral? Literal, int Cid)> GetPart(ConnectionContext context, Command command, uint uid,
			string partName, bool chunked, bool header)
		{
			var (result, cid, hl) = await owner.DownloadChunkAsync(context, command, uid, partName, null, chunked, header).ConfigureAwait(false);
			// The third result is disposed here, so callers receive only the literal and id.
			hl?.Dispose();
			return (result, cid);
		}
	}
}
