/*
 * Keeps per-folder IMAP state in step with the server and serves message data on demand. After a
 * select, AfterSelect compares the server's UIDVALIDITY, message count and mod-sequence with
 * cached values under the folder's messagesLock and resets the cache when they disagree.
 * AfterClose clears the state that only holds while a folder is selected. GetItemHeader and
 * GetItemContent return streams already stored on a part, or go through GetItemStream.
 * GetItemStream shares one DownloadCommand per message and section through a weak-reference table
 * and queues it at high priority while the account is online. ActivateFolderCommand obtains an
 * idle connection for a folder, and AppendCommand uploads messages through a small state machine
 * that can retry without flags, ask the user or create the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Authentication;
using RenriVel.Commands;
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Folders;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Attachments;
using RenriVel.Storage.Cache;
using RenriVel.Storage.Data;
using RenriVel.Storage.Folders.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using RenriVel.Utils;
using RenriVel.Internal;
using ImapBasicCapabilities = RenriVel.Imap.Base.ImapCapabilities.BasicCapabilities;
using RenriVel.Configuration;
using System.Diagnostics;

namespace RenriVel.Protocols.Imap
{
	partial class Synchronizer
	{
		private static WTF7Encoding wtf7encoding = new WTF7Encoding();

		/// <summary>
		/// Checks the folder state reported by the server after a select and resets the cache if needed.
		/// </summary>
		/// <param name="folder">The selected folder.</param>
		public void AfterSelect(Folder folder)
		{
			FolderInfo info = GetFolderInfo(folder);
			bool resetCache = false;

			lock (info.messagesLock)
			{
				// Without a UIDVALIDITY the cached UIDs cannot be matched to the server's, so the
				// cache is reset.
				if (!info.UidValidity.HasValue)
				{
					resetCache = true;
				}
				else if (info.UidValidity.Value != info.CachedUidValidity)
				{
					if (account.LoggingStream != null)
					{
						account.LoggingStream.WriteLine(string.Format(
							"[IMAP] Cache reset, UIDVALIDITY. Account: {0} Folder: {1} Old value: {2} New value: {3}",
							account.Configuration.AccountName, info.Folder.Path, info.CachedUidValidity, info.UidValidity.Value));
					}
					resetCache = true;
					// The cached value takes the reported one. For example, with 100 cached and
					// 101 reported, the change is logged, a reset is flagged and 101 is stored.
					info.CachedUidValidity = info.UidValidity.Value;
				}

				if (info.messageCount == 0)
				{
					if (account.LoggingStream != null)
					{
						account.LoggingStream.WriteLine(string.Format(
							"[IMAP] Cache reset, zero messages. Account: {0} Folder: {1}",
							account.Configuration.AccountName, info.Folder.Path));
					}
					resetCache = true;
					// An empty folder has nothing to fetch, so its content counts as synchronized
					// at once.
					info.SynchronizedContent = true;
				}

				// Zero means no mod-sequence was received, so the test is skipped. For example,
				// with 55 cached, receiving 40 resets the cache, while receiving 60 or 0 does not.
				if (!resetCache && info.receivedModSeq != 0 && info.receivedModSeq < info.CachedHighestModSeq)
				{
					resetCache = true;
				}

				if (resetCache)
				{
					info.ResetCache();
				}

				// inSelect is cleared last and under the same lock, so the select counts as done
				// only after any reset.
				info.inSelect = false;
			}
		}

		/// <summary>
		/// Clears the folder state after the folder was closed.
		/// </summary>
		/// <param name="folder">The closed folder.</param>
		/// <param name="expunged">Whether the folder was expunged.</param>
		public void AfterClose(Folder folder, bool expunged)
		{
			FolderInfo info = GetFolderInfo(folder);

			lock (info.messagesLock)
			{
				// The sequence map, message count and new-message flag only hold while the folder
				// is selected, so all are dropped on close.
				info.SynchronizedContent = false;
				info.hasNewMessages = false;
				info.idToUid.Clear();
				info.messageCount = 0;
			}
		}

		internal void RemoveFolderFromDb(IFolder folder, AccountUtils.RemoveFolderFlags flags)
		{
			AccountUtils.RemoveFolderFromDb(account.ItemRepositories, folder,
				subfolder =>
				{
					// A subfolder with pending uploads or copies gets CreateFolder set and
					// persisted in syncFlags. The lambda returns true when CreateFolder is set,
					// whether it was already there or was added here.
					SynchronizeActions actions = (SynchronizeActions)subfolder.SynchronizationFlags;
					if ((actions & (SynchronizeActions.UploadItems | SynchronizeActions.CopyItems)) != 0)
					{
						actions |= SynchronizeActions.CreateFolder;
						subfolder.SynchronizationFlags = (ulong)actions;
						RepositoryExtensions.ModifyItem(account.ItemRepositories.FolderRepository, subfolder, "syncFlags");
					}
					return (actions & SynchronizeActions.CreateFolder) != 0;
				},
				removedFolder =>
				{
					// A removed folder gets DeleteFolder added to its flags, and the change is
					// persisted in the syncFlags field.
					removedFolder.SynchronizationFlags |= (ulong)SynchronizeActions.DeleteFolder;
					RepositoryExtensions.ModifyItem(account.ItemRepositories.FolderRepository, removedFolder, "syncFlags");
				},
				folderId =>
				{
					// For a folder still in the cache, it is dropped from the resynchronize and
					// watch lists, each under its own lock. Each of its four folder commands is
					// then aborted with wait set, one after another.
					Folder cachedFolder = account.FolderCache.GetFolder(folderId);
					if (cachedFolder != null)
					{
						FolderInfo info = GetFolderInfo(cachedFolder);

						lock (foldersToResynchronize)
						{
							foldersToResynchronize.Remove(cachedFolder);
						}

						lock (watchedFolders)
						{
							watchedFolders.Remove(cachedFolder);
						}

						AbortCommand(ref info.synchronizeFoldersCommand, true);
						AbortCommand(ref info.activateFolderCommand, true);
						AbortCommand(ref info.deleteFolderCommand, true);
						AbortCommand(ref info.synchronizeCommand, true);
					}
				},
				flags);
		}

		/// <summary>
		/// Checks a part tree recursively against the prefetch type. Full needs every header and
		/// every leaf's content, while other types only need the content of text leaves that have
		/// no disposition or an inline one. Multipart containers are judged only through their
		/// subparts. For example, under a non-Full type, a text/plain attachment part is accepted
		/// without content.
		/// </summary>
		private static bool VerifyPrefetch(IStoredMimePart part, PrefetchType prefetchType)
		{
			if (prefetchType == PrefetchType.Full && !part.IsHeaderDownloaded)
				return false;

			if (part.ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
			{
				foreach (IMimePart subpart in part.Subparts)
				{
					if (!VerifyPrefetch((IStoredMimePart)subpart, prefetchType))
						return false;
				}
			}
			else if (prefetchType == PrefetchType.Full)
			{
				if (!part.IsContentDownloaded)
					return false;
			}
			else if (part.ContentType.Type.Equals("text", StringComparison.OrdinalIgnoreCase))
			{
				if (part.ContentDisposition == null || part.ContentDisposition.Inline)
				{
					if (!part.IsContentDownloaded)
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Interlocked.Exchange takes the command out of its slot and leaves null there atomically.
		/// When two threads abort the same slot, only one gets the command and calls Abort. With
		/// wait set, it also blocks in Wait with no extra handles.
		/// </summary>
		private void AbortCommand<T>(ref T command, bool wait) where T : RenriVel.Commands.Command
		{
			RenriVel.Commands.Command previousCommand = Interlocked.Exchange(ref command, null);
			if (previousCommand != null)
			{
				previousCommand.Abort();
				if (wait)
					previousCommand.Wait(new WaitHandle[0]);
			}
		}

		/// <summary>
		/// Compiled only into DEBUG builds, it asserts that the caller isn't running on a
		/// SynchronizationQueue.
		/// </summary>
		[Conditional("DEBUG")]
		private void AssertNotCalledFromQueue()
		{
			var currentQueue = SynchronizationQueue.Current;
			Debug.Assert(currentQueue == null);
		}

		private Stream GetItemStream(Folder folder, IMailRepositoryItem item, IStoredMimePart basePart, string partName, bool header)
		{
			FolderInfo info = GetFolderInfo(folder);
			string section;
			IMimePart downloadPart;
			bool waitForWholeMessage;

			// A multipart/signed message is fetched whole for every request except the top-level
			// header (partName TEXT with header set). It uses an empty section and the full
			// structure, and the caller later waits through ImapWaitStream.
			if (item.Structure.ContentType.MediaType.Equals("multipart/signed", StringComparison.OrdinalIgnoreCase) &&
				(partName != "TEXT" || !header))
			{
				section = "";
				downloadPart = item.Structure;
				waitForWholeMessage = true;
			}
			else
			{
				section = partName;
				// The top-level header TEXT becomes HEADER, and a part header gets .MIME appended,
				// so 1.2 becomes 1.2.MIME.
				if (header)
				{
					if (section == "TEXT")
						section = "HEADER";
					else
						section += ".MIME";
				}
				downloadPart = basePart;
				waitForWholeMessage = false;
			}

			DownloadCommand downloadCommand;
			bool isNewCommand = false;

			using (OnlineLock onlineLock = new OnlineLock(this))
			{
				if (!onlineLock.IsOnline)
					throw new NotDownloadedException();

				// Temporary items are treated like being offline and raise NotDownloadedException.
				if ((item.Flags & MailFlags.Temporary) != 0)
					throw new NotDownloadedException();

				lock (info.downloadCommandsLock)
				{
					// Stored data is rechecked under downloadCommandsLock because a concurrent
					// download may have finished since the caller's own check.
					if (header)
					{
						if (basePart.IsHeaderDownloaded)
							return basePart.HeaderStream;
					}
					else if (basePart.IsContentDownloaded)
					{
						return basePart.EncodedStream;
					}

					// The key has the form UniqueId:section, for example 42:1.2.MIME, so readers
					// of the same section share one command. A weak reference whose target was
					// collected counts as absent and is replaced.
					string commandId = item.UniqueId + ":" + section;
					WeakReference commandReference;

					if (!info.downloadCommands.TryGetValue(commandId, out commandReference) ||
						(downloadCommand = commandReference.Target as DownloadCommand) == null)
					{
						downloadCommand = new DownloadCommand(this, info, item, (IStoredMimePart)downloadPart, section);
						// Completion removes the table entry, so a later request either reads the
						// stored data or starts a new command.
						downloadCommand.Completed += (sender, e) =>
						{
							lock (info.downloadCommandsLock)
							{
								info.downloadCommands.Remove(commandId);
							}
						};
						info.downloadCommands[commandId] = new WeakReference(downloadCommand);
						isNewCommand = true;
					}
				}

				// The command is queued outside downloadCommandsLock but still inside the online
				// lock. A disposed queue is reported as NotDownloadedException.
				if (isNewCommand)
				{
					try
					{
						account.Queue.AddCommand(downloadCommand, OperationPriority.High);
					}
					catch (ObjectDisposedException)
					{
						throw new NotDownloadedException();
					}
				}
			}

			if (waitForWholeMessage)
				return new DownloadCommand.ImapWaitStream(downloadCommand, item, basePart, header, info, true);

			return downloadCommand.CreateStream();
		}

		public Stream GetItemHeader(Folder folder, IMailRepositoryItem item, IStoredMimePart basePart, string partName)
		{
			if (!basePart.IsHeaderDownloaded)
				return GetItemStream(folder, item, basePart, partName, true);

			return basePart.HeaderStream;
		}

		public Stream GetItemContent(Folder folder, IMailRepositoryItem item, IStoredMimePart basePart, string partName, bool encoded)
		{
			// A multipart container's own content is an empty stream, except in a multipart/signed
			// message, where it is downloaded like a leaf.
			if (basePart.ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase) &&
				!item.Structure.ContentType.MediaType.Equals("multipart/signed", StringComparison.OrdinalIgnoreCase))
			{
				return new ScatteredMemoryStream();
			}

			if (!basePart.IsContentDownloaded)
			{
				Stream stream = GetItemStream(folder, item, basePart, partName, false);
				// For decoded reads, the download stream is wrapped in a Base64 or
				// quoted-printable decoder. Any other transfer encoding passes through unchanged.
				if (!encoded)
				{
					if (basePart.ContentTransferEncoding == ContentTransferEncoding.Base64)
						return new Base64DecodeStream(stream);
					if (basePart.ContentTransferEncoding == ContentTransferEncoding.QuotedPrintable)
						return new QuotedPrintableStream(stream);
				}
				return stream;
			}

			if (encoded)
				return basePart.EncodedStream;

			return basePart.ContentStream;
		}

		public Uri GetItemUri(Folder folder, IMailRepositoryItem item)
		{
			// No URI is built without a UID, when OldFolderId is nonzero, or while the personal
			// namespace is unknown.
			if (item.UniqueId == null || item.OldFolderId != 0 || account.personalNamespace == null)
				return null;

			UriBuilder uriBuilder = new UriBuilder("imap", account.IMAPConfiguration.Host, account.IMAPConfiguration.Port, GetSelectPath(account, folder));
			// The UID is appended to the select path, for example .../;uid=42.
			uriBuilder.Path += string.Format("/;uid={0}", item.UniqueId);
			uriBuilder.UserName = Uri.EscapeDataString(account.IMAPConfiguration.Username);

			AuthorizeUrlCommand authorizeCommand;
			using (OnlineLock onlineLock = new OnlineLock(this))
			{
				if (!onlineLock.IsOnline)
					return null;

				authorizeCommand = new AuthorizeUrlCommand(this, GetFolderInfo(folder), uriBuilder.Uri);
				account.Queue.AddCommand(authorizeCommand, OperationPriority.High);
			}

			// The wait happens after the online lock is released, and the result is whatever
			// AuthorizedUri the command set.
			authorizeCommand.Wait(new WaitHandle[0]);
			return authorizeCommand.AuthorizedUri;
		}

		public Uri GetItemUri(Folder folder, IMailRepositoryItem item, IMimePart basePart, string partName)
		{
			if (item.UniqueId == null)
				return null;

			UriBuilder uriBuilder = new UriBuilder("imap", account.IMAPConfiguration.Host, account.IMAPConfiguration.Port, GetSelectPath(account, folder));
			// The URI is built locally with no server round trip, for example
			// .../;uid=42/;section=1.2. Unlike the other overload, it neither checks OldFolderId
			// nor queues an authorization.
			uriBuilder.Path = uriBuilder.Path + string.Format("/;uid={0}/;section={1}", item.UniqueId, partName);
			uriBuilder.UserName = Uri.EscapeDataString(account.IMAPConfiguration.Username);
			return uriBuilder.Uri;
		}

		public IMailRepositoryItem CreateStorageObjectHook(Folder folder, IMailRepositoryItem item)
		{
			IMailEnvelope envelope = item.Envelope;
			IMimePart structure;

			// A structure not yet in stored form is wrapped in ImapStoredMimePart. The copy sets
			// the download state to None and copies the category names into a new list.
			if (!(item.Structure is IStoredMimePart))
				structure = new ImapStoredMimePart(item.Structure, folder.Account);
			else
				structure = item.Structure;

			return new MailRepositoryItem(envelope, structure, item.Flags, item.Size, item.OperationsPerformed,
				item.EditTime, item.AccountId, item.FolderId, item.UniqueId, item.VersionId,
				item.SynchronizationFlags, item.OldFolderId, item.ReceivedDate, item.ReplyDate, item.ForwardDate,
				MailDownloadState.None, item.ConversationId, item.SendAfter,
				new List<string>(item.CategoryNames));
		}

		private class ActivateFolderCommand : ImapCommand
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="ActivateFolderCommand"/> class.
			/// </summary>
			/// <param name="synchronizer">The synchronizer.</param>
			/// <param name="folderInfo">The folder information.</param>
			public ActivateFolderCommand(Synchronizer synchronizer, FolderInfo folderInfo) :
				base(synchronizer, folderInfo)
			{
			}

			/// <summary>
			/// Performs the actual synchronization.
			/// </summary>
			/// <param name="status">The status callback.</param>
			public override void ExecuteInternal(WorkerStatus status)
			{
				// Folders still waiting to be created, or marked Noselect, are skipped.
				if ((FolderInfo.Actions & SynchronizeActions.CreateFolder) != 0 ||
					(FolderInfo.Folder.dataObject.Flags & Kernel32.MailboxFlags.Noselect) != 0)
				{
					return;
				}

				try
				{
					// CompareExchange flips isActivated from 0 to 1 once, so only the first run
					// acquires an idle connection. A success resets the shared failure counter.
					if (Interlocked.CompareExchange(ref FolderInfo.isActivated, 1, 0) == 0)
					{
						Account.ConnectionPool.AcquireIdleConnection(FolderInfo.Folder);
						Synchronizer.failedIdleConnections = 0;
					}
				}
				catch (FolderOpenException)
				{
				}
				catch (ConnectionException)
				{
					// FolderOpenException is ignored. A connection failure is swallowed until the
					// shared counter reaches exactly 3, and on that failure it propagates.
					if (++Synchronizer.failedIdleConnections == 3)
						throw;
				}
			}
		}
		private partial class AppendCommand : ImapCommand
		{
			readonly ICollection<IMailRepositoryItem> itemsToAppend;
			ulong currentProgress;
			ulong totalProgress;

			/// <summary>
			/// Initializes a new instance of the <see cref="AppendCommand"/> class.
			/// </summary>
			/// <param name="synchronizer">The synchronizer.</param>
			/// <param name="folderInfo">The folder information.</param>
			/// <param name="items">The items.</param>
			public AppendCommand(Synchronizer synchronizer, FolderInfo folderInfo,
				ICollection<IMailRepositoryItem> items) :
				base(synchronizer, folderInfo)
			{
				itemsToAppend = items;
			}

			/// <summary>
			/// Performs the actual synchronization.
			/// </summary>
			/// <param name="status">The status callback.</param>
			public override void ExecuteInternal(WorkerStatus status)
			{
				BasicResponse response = null;
				if ((FolderInfo.Actions & SynchronizeActions.CreateFolder) != 0 ||
					(FolderInfo.Folder.dataObject.Flags & Kernel32.MailboxFlags.NonExistent) != 0)
				{
					return;
				}

				status.UpdateStatus(Resources.Synchronizer.UploadingMessagesCaption, string.Format(
					System.Globalization.CultureInfo.InvariantCulture, Resources.Synchronizer.UploadingMessagesDetail,
					Account.Configuration.AccountName, GetDisplayPath(Account, FolderInfo.Folder)));

				status.Progress = 0;
				status.ProgressMaximum = 100;
				currentProgress = totalProgress = 0;

				foreach (IMailRepositoryItem item in itemsToAppend)
				{
					// Each item counts at least 1, so a zero-sized item still adds to the total.
					totalProgress += Math.Max((ulong)item.Size, 1UL);
				}

				try
				{
					bool triedCreate = false;
					string path = null;

					foreach (IMailRepositoryItem message in itemsToAppend)
					{
						if ((message.Flags & MailFlags.Temporary) == 0)
						{
							// The states run AppendItem, then an optional AppendItemNoFlags, then
							// AskUser and an optional CreateFolder, looping until Done.
							AppendItemState state = AppendItemState.AppendItem;

							do
							{
								switch (state)
								{
									case AppendItemState.AppendItem:
									case AppendItemState.AppendItemNoFlags:
										using (ConnectionContext connCtx = ConnectionContext.CreateForStore(Account, Folder))
										{
											MailFlags flags = MailFlags.KnownFlags;

											if (state != AppendItemState.AppendItemNoFlags)
											{
												// With permanent flags known, or when the message
												// has only known flags, the first attempt already
												// counts as the no-flags one, so a failure goes
												// straight to AskUser. The mask is PermanentFlags
												// when known, all but Unknown on XIceWarpServer, and
												// all but Recent otherwise. In the real no-flags
												// retry it stays KnownFlags.
												if (FolderInfo.PermanentFlags != MailFlags.Unknown ||
													(message.Flags & ~flags) == 0)
												{
													state = AppendItemState.AppendItemNoFlags;
												}

												if (FolderInfo.PermanentFlags != MailFlags.Unknown)
													flags = FolderInfo.PermanentFlags;
												else if (connCtx.Capabilities.HasCapability(ImapBasicCapabilities.XIceWarpServer))
													flags = ~MailFlags.Unknown;
												else
													flags = ~MailFlags.Recent;
											}

											// Path also used by CreateFolder
											path = GetSelectPath(Account, FolderInfo.Folder);
											response = DoAppend(connCtx, path, message, flags, status);
										}
										ThrowIfConnectionBroken(response);

										// OK finishes the item. BAD or NO on a first attempt still
										// in AppendItem retries with KnownFlags, and anything else
										// asks the user.
										if (response.Status == "OK")
										{
											state = AppendItemState.Done;
										}
										else if ((response.Status == "BAD" || response.Status == "NO") &&
											(state == AppendItemState.AppendItem))
										{
											state = AppendItemState.AppendItemNoFlags;
										}
										else
										{
											state = AppendItemState.AskUser;
										}
										break;

									case AppendItemState.AskUser:
										// Folder creation is offered only when the server sent
										// [TRYCREATE] and creation hasn't been tried yet. SkipItem
										// and Retry both end this item's loop, and any other
										// answer aborts the command.
										AskUserResult result = AskUser(status, response.Message.Contains("[TRYCREATE]") && !triedCreate,
											GetDisplayPath(Account, FolderInfo.Folder), message, response);

										if (result == AskUserResult.SkipItem || result == AskUserResult.Retry)
										{
											state = AppendItemState.Done;
										}
										else if (result == AskUserResult.CreateFolder)
										{
											state = AppendItemState.CreateFolder;
										}
										else
										{
											throw new AbortedException(Resources.Synchronizer.GoOfflineSelected);
										}
										break;

									case AppendItemState.CreateFolder:
										// triedCreate spans all items, so creation is offered at
										// most once per command. The path comes from the last
										// append attempt.
										triedCreate = true;
										using (ConnectionContext connCtx = new ConnectionContext(Account))
										{
											response = connCtx.Connection.RunCommand(new CreateCommand(path));
										}
										if (response.Status != "OK")
										{
											state = AppendItemState.AskUser;
										}
										else
										{
											state = AppendItemState.AppendItem;
										}
										break;
								}
							} while (state != AppendItemState.Done);
						}
					}
				}
				finally
				{
					// Runs on success, failure and abort alike, so progress always ends at its
					// maximum.
					status.Progress = status.ProgressMaximum;
					status.Detail = Protocols.Resources.Protocols.Common.Done;
				}
			}
		}
	}
}
