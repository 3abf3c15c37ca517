/*
 * Runs three kinds of queued IMAP folder work for the synchronizer: activating a folder's idle
 * connection, prefetching message content, and uploading local messages to the server.
 * ActivateFolderCommand sets a per-folder activation flag, asks the account's connection pool for
 * an idle connection, and counts consecutive connection failures in the synchronizer.
 * PrefetchCommand takes items from a query or a queue, issues one UID FETCH per item for the parts
 * still missing, and writes flag and download-state changes back in batches. AppendCommand moves
 * each item through a small state machine that can retry with fewer flags, ask the user, or create
 * the folder. All three skip work while FolderInfo has a pending folder creation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Data;
using RenriVel.Storage.Data.SQLite;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using MailExceptions;

using BasicResponse = RenriVel.Imap.Base.BasicResponse;
using NotificationEventArgs = RenriVel.Imap.Base.NotificationEventArgs;
using FetchNotification = RenriVel.Imap.Base.FetchNotification;
using Command = RenriVel.Imap.Base.Command;
using CreateCommand = RenriVel.Imap.Base.CreateCommand;

namespace RenriVel.Imap
{
	/// <summary>
	///  Handles two-way folder synchronization for IMAP account.
	/// </summary>
	internal partial class Synchronizer : IFolderSynchronizer, IMailItemSynchronizer, IQuotaSynchronizer, IAccessControlSynchronizer
	{
		/// <summary>
		///  Activates currently active folder once per connection.
		/// </summary>
		private class ActivateFolderCommand : ImapCommand
		{
			public ActivateFolderCommand(Synchronizer synchronizer, FolderInfo folderInfo) : base(synchronizer, folderInfo)
			{
			}

			/// <summary>
			/// Returns early for folders that are not yet created on the server or cannot be
			/// selected, because no idle connection could be opened for them.
			/// </summary>
			public override void ExecuteInternal(WorkerStatus status)
			{
				if ((FolderInfo.Actions & SynchronizeActions.CreateFolder) != 0 ||
					(FolderInfo.Folder.dataObject.Flags & FolderFlags.NoSelect) != 0)
				{
					// The slot is cleared without checking its owner, so a later request can
					// schedule activation again.
					Interlocked.Exchange(ref FolderInfo.activateFolderCommand, null);
					return;
				}

				try
				{
					if (Thread.VolatileRead(ref FolderInfo.isActivated) == 0)
					{
						// The flag is set before the pool call, so a failed acquisition is not
						// retried by later commands for this folder.
						Interlocked.Exchange(ref FolderInfo.isActivated, 1);
						Account.ConnectionPool.AcquireIdleConnection(FolderInfo.Folder);
						// A successful acquisition resets the failure streak that the
						// ConnectionException handler counts.
						Synchronizer.failedIdleConnections = 0;
					}
				}
				catch (FolderOpenException) { /* ignore */ }

				catch (ConnectionException)
				{
					// Uses an equality test, so the account goes offline only when the streak
					// reaches exactly 3, not on each failure after that.
					if (++Synchronizer.failedIdleConnections == 3)
					{
					    Account.ChangeOnlineStateAsync(false, OfflineReason.BrokenConnection);
					}
				}
				finally
				{
					// Clears the slot only if it still holds this instance, so a newer activation
					// command stored in the meantime is kept.
					Interlocked.CompareExchange(ref FolderInfo.activateFolderCommand, null, this);	
				}
			}

			public override void AbortExecution(bool inProgress)
			{
				// Aborting follows the same owner-checked release as normal completion.
				Interlocked.CompareExchange(ref FolderInfo.activateFolderCommand, null, this);
				base.AbortExecution(inProgress);
			}
		}

		private sealed partial class PrefetchCommand : ImapCommand, IInterruptibleCommand
		{
			public override void ExecuteInternal(WorkerStatus status)
			{
				status.UpdateStatus(Resources.Protocols.Imap.Synchronizer.DownloadingMessagesCaption, String.Format(CultureInfo.InvariantCulture, Resources.Protocols.Imap.Synchronizer.DownloadingMessagesDetail, Account.Configuration.AccountName, GetDisplayPath(Account, Folder)));
				status.Progress = 0;
				// With a query the maximum comes from a repository count; with a queue it is the
				// queue length before any items are dequeued.
				if (queryToPrefetch != null)
					status.ProgressMaximum = (int)FolderInfo.ItemRepository.GetCount(queryToPrefetch);
				else
					status.ProgressMaximum = itemsToPrefetch.Count;

				try
				{
					var updatedDownloadStates = new List<IMailRepositoryItem>();
					var updatedFlags = new List<IMailRepositoryItem>();

					using (var context = new ConnectionContext(Account, Folder))
					{
						foreach (IMailRepositoryItem item in LoadItemsToPrefetch())
						{
							if (IsAborted())
								return;

							// Without a UID the item cannot be addressed by UID FETCH, so it only
							// advances progress.
							if (item.UniqueId == null)
							{
								status.Progress += 1;
								continue;
							}
							
							if ((item.Flags & MailFlags.Deleted) != 0 && ignoreDeleted)
							{
								status.Progress += 1;
								continue;
							}

							var fetchList = new List<string>(GetFetchParts(item.Structure));
							BasicResponse result;

							if (fetchList.Count > 0)
							{
								bool gotFetch = false;

								// Sets gotFetch only when a FETCH notification carries this item's
								// UID. The two values are compared as strings, so numeric types do
								// not have to match.
								EventHandler<NotificationEventArgs> handler = delegate(object sender, NotificationEventArgs e)
								{
									var fetch = e.Notification as FetchNotification;

									object o;
									if (fetch != null && fetch.Parts.TryGetValue("UID", out o))
									{
										if (o.ToString().Equals(item.UniqueId.ToString()))
											gotFetch = true;
									}
								};

								try
								{
									// The handler is removed in the finally block, so handlers
									// never pile up on the shared connection across items.
									context.Connection.Notification += handler;

									result = context.Connection.RunCommand(new Command("UID FETCH", item.UniqueId, "(" + String.Join(" ", fetchList.ToArray()) + ")"));
									ThrowIfConnectionBroken(result);
								}
								finally
								{
									context.Connection.Notification -= handler;
								}

								// Fails if the server did not answer OK, sent no FETCH for this
								// UID, or the stored structure still lacks the requested parts.
								if (result.Status != "OK" || gotFetch == false  || VerifyPrefetch(item.Structure, prefetchType) == false)
								{
									// With ignoreDeleted, a deleted item or one the server
									// returned no data for is skipped instead of aborting the
									// whole prefetch.
									if ((item.Flags & MailFlags.Deleted) != 0 || gotFetch == false)
									{
										if (ignoreDeleted)
										{
											status.Progress += 1;
											continue;
										}
									}

									var message = String.Format(Resources.Protocols.Imap.Synchronizer.UnableToPrefetch, item.Envelope.Subject, GetDisplayPath(Account, Folder));
									// The server's own message is attached only when the status
									// was not OK.
									if (result.Status != "OK")
										throw new OperationException(Account, message, result.Message);
									
									throw new OperationException(Account, message);
								}
							}

							if ((item.Flags & MailFlags.MarkForDownload) != 0)
							{
								item.Flags &= ~MailFlags.MarkForDownload;
								updatedFlags.Add(item);
							}

							if (item.DownloadState == MessageDownloadState.NotDownloaded)
							{
								item.DownloadState = StoredMimePartUtils.GetDownloadState(item.Structure);
								updatedDownloadStates.Add(item);
							}

							status.Progress += 1;
							
							// Writes are flushed once a list holds 501 items, which keeps each
							// Modify call and the lists' memory bounded.
							if (updatedFlags.Count > 500)
							{
								FolderInfo.ItemRepository.Modify(updatedFlags, "flags");
								updatedFlags.Clear();
							}

							if (updatedDownloadStates.Count > 500)
							{
								FolderInfo.ItemRepository.Modify(updatedDownloadStates, "downloadState");
								updatedDownloadStates.Clear();
							}
						}
					}

					// Items left over after the loop are written after the connection context has
					// been disposed.
					if (updatedFlags.Count > 0)
						FolderInfo.ItemRepository.Modify(updatedFlags, "flags");
					
					if (updatedDownloadStates.Count > 0)
						FolderInfo.ItemRepository.Modify(updatedDownloadStates, "downloadState");
				}
				finally
				{
					// Runs even after an abort or exception, so the progress bar always ends full.
					status.Progress = status.ProgressMaximum;
					status.Detail = Resources.Commands.Done;
				}
			}

			private IEnumerable<IMailRepositoryItem> LoadItemsToPrefetch()
			{
				if (queryToPrefetch != null)
				{
					foreach (var item in FolderInfo.ItemRepository.Find(queryToPrefetch))
						yield return item;
				}
				else
				{
					// Dequeuing consumes the queue, so a continuation built from the same queue
					// resumes with the items not yet taken.
					while (itemsToPrefetch.Count > 0)
						yield return itemsToPrefetch.Dequeue();
				}
			}

			private IEnumerable<string> GetFetchParts(IStoredMimePart part)
			{
				// Signed messages are fetched whole as one raw body rather than part by part.
				if (part.ContentType.MediaType.Equals("multipart/signed", StringComparison.OrdinalIgnoreCase))
					return new[] { "BODY.PEEK[]" };

				return GetFetchParts(part, null);
			}

			/// <summary>
			/// Builds IMAP part specifiers recursively. For a multipart root with parts [text,
			/// multipart[html]], the names are "1", "2" and "2.1". PEEK forms are used so that
			/// fetching does not set the server's seen flag.
			/// </summary>
			private IEnumerable<string> GetFetchParts(IStoredMimePart part, string baseName)
			{
				if (prefetchType == PrefetchType.BodyAndAttachments && part.IsHeaderDownloaded == false)
				{
					// The top-level header uses HEADER, while a nested part's header uses its
					// "n.MIME" specifier.
					yield return baseName == null ? "BODY.PEEK[HEADER]" : "BODY.PEEK[" + baseName + ".MIME]";
				}

				if (part.ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
				{
					int num = 1;
					foreach (IStoredMimePart subpart in part.Subparts)
					{
						// The root passes a null base, so its children become "1", "2" and so on,
						// and deeper levels are joined with dots.
						var partName = (String.IsNullOrEmpty(baseName) ? "" : baseName + ".") + num.ToString(CultureInfo.InvariantCulture);

						++num;

						foreach (var fetchPart in GetFetchParts(subpart, partName))
							yield return fetchPart;
					}
				}
				else if (part.IsContentDownloaded == false)
				{
					var baseContentName = baseName == null ? "BODY.PEEK[TEXT]" : "BODY.PEEK[" + baseName + "]";

					// BodyAndAttachments fetches every missing leaf; otherwise only text parts
					// with no disposition or an inline disposition are fetched.
					if (prefetchType == PrefetchType.BodyAndAttachments)
						yield return baseContentName;

					else if (part.ContentType.Type.Equals("text", StringComparison.OrdinalIgnoreCase) &&
						(part.ContentDisposition == null || part.ContentDisposition.Inline))
						yield return baseContentName;
				}
			}

			/// <summary>
			/// Passes on the same query or the same queue, together with the prefetch type and the
			/// ignoreDeleted setting.
			/// </summary>
			public RenriVel.Commands.Command GetContinuation()
			{
				if (queryToPrefetch != null)
					return new PrefetchCommand(Synchronizer, FolderInfo, queryToPrefetch, prefetchType, ignoreDeleted);

				return new PrefetchCommand(Synchronizer, FolderInfo, itemsToPrefetch, prefetchType, ignoreDeleted);
			}
		}

		private partial class AppendCommand : ImapCommand
		{
			private readonly ICollection<IMailRepositoryItem> itemsToAppend;
			
			/// <summary>
			/// Progress is counted in item-size units, with at least 1 per item, so sizes 0 and
			/// 2048 give a total of 2049.
			/// </summary>
			private ulong currentProgress;
			private ulong totalProgress;

			public AppendCommand(Synchronizer synchronizer, FolderInfo folderInfo, ICollection<IMailRepositoryItem> items)
				: base(synchronizer, folderInfo)
			{
				itemsToAppend = items;
			}

			public override void ExecuteInternal(WorkerStatus status)
			{
				BasicResponse result = null;

				// Nothing is uploaded while the folder still has to be created or is marked
				// deleted locally.
				if ((FolderInfo.Actions & SynchronizeActions.CreateFolder) != 0 ||
					(FolderInfo.Folder.dataObject.Flags & FolderFlags.Deleted) != 0)
				{
					return;
				}

				status.UpdateStatus(Resources.Protocols.Imap.Synchronizer.UploadingMessagesCaption, String.Format(CultureInfo.InvariantCulture, Resources.Protocols.Imap.Synchronizer.UploadingMessagesDetail, Account.Configuration.AccountName, GetDisplayPath(Account, FolderInfo.Folder)));

				status.Progress = 0;
				status.ProgressMaximum = 100;

				totalProgress = currentProgress = 0;

				foreach (IMailRepositoryItem item in itemsToAppend)
					totalProgress += Math.Max((ulong)item.Size, 1);

				try
				{
					bool createdFolder = false;
					string selectPath = null;

					foreach (IMailRepositoryItem item in itemsToAppend)
					{
						if ((item.Flags & MailFlags.Deleted) != 0)
							continue;

						// AppendItem tries the wide flag set, AppendItemNoFlags keeps only the
						// four basic flags, and AskUser and CreateFolder handle failures. The loop
						// repeats until the item is Done.
						AppendItemState state = AppendItemState.AppendItem;
						while (state != AppendItemState.Done)
						{
							switch (state)
							{
								case AppendItemState.AppendItem:
								case AppendItemState.AppendItemNoFlags:
									{
										using (var context = ConnectionContext.CreateForStore(Account, Folder))
										{
											MailFlags permittedFlags = MailFlags.HasBeenRead | MailFlags.Flagged | MailFlags.RepliedTo | MailFlags.Deleted;

											// On the first attempt, the state is moved ahead when
											// a basic-flags retry would not be tried: when
											// PermanentFlags is known, or when the item has only
											// basic flags. A failure then goes straight to
											// AskUser.
											if (state != AppendItemState.AppendItemNoFlags)
											{
												// if permitted flags are defined, then use them exclusively

												if (FolderInfo.PermanentFlags != MailFlags.None || (item.Flags & ~permittedFlags) == 0)
													state = AppendItemState.AppendItemNoFlags;

												if (FolderInfo.PermanentFlags != MailFlags.None)
													permittedFlags = FolderInfo.PermanentFlags;
												else if (context.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.XIceWarpServer))
												{
													// all supported IceWarp flags
													permittedFlags = (MailFlags) (~0);
												}
												else
												{
													// all except Recent
													permittedFlags = (MailFlags) (~MailFlags.Recent);
												}
											}

											// The path is kept outside the loop for the
											// CreateFolder state.
											selectPath = GetSelectPath(Account, FolderInfo.Folder);
											result = DoAppend(context, selectPath, item, permittedFlags, status);
										}
										// A broken connection throws before the status is
										// inspected.
										ThrowIfConnectionBroken(result);

										if (result.Status == "OK")
											state = AppendItemState.Done;

										else if (result.Status == "BAD" || result.Status == "NO")
										{
											// at first, try without any flags
											if (state == AppendItemState.AppendItem)
												state = AppendItemState.AppendItemNoFlags;

											else
												state = AppendItemState.AskUser;
										}
										else
											state = AppendItemState.AskUser;

										break;
									}

								case AppendItemState.AskUser:
									{
										// Creating the folder is offered only when the server
										// answered with TRYCREATE and this command has not created
										// the folder yet, which prevents an endless
										// create-and-retry loop.
										AskUserResult intent = AskUser(status, result.Message.Contains("[TRYCREATE]") && !createdFolder, GetDisplayPath(Account, FolderInfo.Folder), item, result);

										switch (intent)
										{
											case AskUserResult.SkipItem:
											case AskUserResult.Cancel:
												state = AppendItemState.Done;
												break;

											case AskUserResult.CreateFolder:
												state = AppendItemState.CreateFolder;
												break;

											// Any other answer takes the account offline and
											// aborts the remaining items.
											default:
												Account.ChangeOnlineStateAsync(false, OfflineReason.User);
												throw new AbortedException(Resources.Protocols.Imap.Synchronizer.GoOfflineSelected);
										}

										break;
									}

								case AppendItemState.CreateFolder:
									{
										createdFolder = true;

										// CREATE runs on a connection that is not bound to the
										// missing folder.
										using (var context = new ConnectionContext(Account))
											result = context.Connection.RunCommand(new CreateCommand(selectPath));

										// After a successful CREATE the item is retried from the
										// full-flags attempt; a failed CREATE goes back to the
										// user.
										if (result.Status != "OK")
											state = AppendItemState.AskUser;

										else
											state = AppendItemState.AppendItem;

										break;
									}
							}
						}
					}
				}
				finally
				{
					status.Progress = status.ProgressMaximum;
					status.Detail = Resources.Commands.Done;
				}
			}
		}
    }
}
