/*
 * Synchronizes one IMAP folder's message list with local storage. ExecuteInternal takes one of
 * three paths: a full fetch by sequence number when no UID is known locally, an incremental pass
 * driven by cached UIDNEXT, HIGHESTMODSEQ and lowest-synced-UID values, or, once content is
 * synchronized, a fetch of only the UIDs above the last one seen. FetchNewMessages builds the
 * FETCH item list for the server type and sends it in chunks. FetchDummy lowers lowestUid as
 * messages are fetched, and FetchFlags reconciles flags through lists it places on FolderInfo.
 * Shared FolderInfo state is guarded by messagesLock, and the pending and active command slots are
 * released with compare-exchange.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Imap.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.L10N;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using Command = RenriVel.Imap.Base.Command;
using MMessageSetType = RenriVel.Imap.Base.MessageSetType;
using MSequence = RenriVel.Imap.Base.Sequence;
using MSequenceSet = RenriVel.Imap.Base.SequenceSet;

namespace RenriVel.Protocols.Imap
{
	internal partial class Synchronizer : IFolderSynchronizer, IMailItemSynchronizer, IItemSynchronizer<IMailRepositoryItem>, IQuotaSynchronizer, IAccessControlSynchronizer, ISharingSynchronizer
	{
		#region Nested Types

		private sealed partial class SynchronizeMessagesCommand : ImapCommand, IInterruptibleCommand
		{
			public override void ExecuteInternal(WorkerStatus status)
			{
				// Folders still waiting to be created, or marked as not synchronized or not
				// selectable, are skipped. The pending slot is cleared only if it still points at
				// this command, so a newer queued command is kept.
				if ((FolderInfo.Actions & SynchronizeActions.CreateFolder) != 0 || (Folder.dataObject.Flags & (FolderFlags.NoSynchronize | FolderFlags.NotSelectable)) != 0)
				{
					Interlocked.CompareExchange(ref FolderInfo.synchronizeCommand, null, this);
					return;
				}
				status.UpdateStatus(Resources.Synchronizer.SynchronizingMessageListCaption, String.Format(Resources.Synchronizer.SynchronizingMessageListDetail, Account.Configuration.AccountName, GetDisplayPath(Account, Folder)));
				status.Progress = 0;
				status.ProgressMaximum = 100;
				this.status = status;
				try
				{
					using (ConnectionContext context = FolderInfo.CreateConnectionContext())
					{
						String selectPath = GetSelectPath(Account, Folder);
						specialType = Folder.SpecialType;
						// Sent, draft and scheduled-delivery folders give new messages
						// SecurityReadOnly as a default flag. All other folders give none.
						defaultMessageFlags = specialType == SpecialFolderType.SentMail || specialType == SpecialFolderType.Drafts || specialType == SpecialFolderType.ScheduledDeliveryMail ? MailFlags.SecurityReadOnly : MailFlags.None;
						// The conversation kind is Trash for the trash folder, Junk for the junk
						// folder and Regular otherwise.
						conversationId = new ConversationId(null, specialType == SpecialFolderType.Trash ? ConversationKind.Trash : (specialType == SpecialFolderType.JunkMail ? ConversationKind.Junk : ConversationKind.Regular));
						zeroSizeHack = context.ServerType == ImapServerType.Outlook;
						newItems = new List<IMailRepositoryItem>();
						itemsToFilter = new List<ulong>();
						uidsToSync = new MSequenceSet();
						newMessageCount = 0;
						lock (FolderInfo.messagesLock)
						{
							// Estimates how many server messages have no local UID mapping yet.
							// For example, 120 on the server with 100 mapped gives 20.
							newMessageTotal = FolderInfo.messageCount - (uint) FolderInfo.UidToOid.Count;
						}
						serverType = context.ServerType;

						// Moves this command from the pending slot to the active slot, so a new
						// request can be queued while this one runs.
						Interlocked.CompareExchange(ref FolderInfo.synchronizeCommand, null, this);
						Interlocked.Exchange(ref FolderInfo.activeSynchronizeCommand, this);

						// Until SynchronizedContent is set by a run that reaches the end, the loop
						// below reconciles the whole folder.
						if (!FolderInfo.SynchronizedContent)
						{
							for (;;)
							{
								// A LastSeenUid of zero means no local UIDs are known, so the code
								// falls through to the full fetch further down.
								uint lastUid = FolderInfo.LastSeenUid;

								if (lastUid != 0)
								{
									if (FolderInfo.UidNext != 0)
									{
										// New messages between lastUid and UIDNEXT are fetched
										// only when UIDNEXT changed since the last run or unmapped
										// messages remain.
										if (FolderInfo.CachedUidNext != FolderInfo.UidNext || newMessageTotal != 0)
										{
											FetchNewMessages(context, selectPath, lastUid, FolderInfo.UidNext, null, true, newMessageTotal, false, false);
											FolderInfo.CachedUidNext = FolderInfo.UidNext;
										}

										// Resetting UidNext makes the next pass use the open-ended
										// lastUid:* form.
										FolderInfo.UidNext = 0;
									}
									else
									{
										FetchNewMessages(context, selectPath, 0, 0, lastUid.ToString() + ":*", true, newMessageTotal, false, false);
									}

									// When the server's HIGHESTMODSEQ differs from the cached one,
									// only flags changed since the cached value are requested. The
									// request covers the lowest synced UID (or 1 if none is
									// cached) up to lastUid.
									if (FolderInfo.receivedModSeq != 0 && FolderInfo.receivedModSeq != FolderInfo.CachedHighestModSeq)
									{
										if (FolderInfo.CachedLowestSyncedUid >= 1)
										{
											FetchFlags(context, FolderInfo.CachedLowestSyncedUid.ToString() + ":" + lastUid.ToString(), String.Format("(CHANGEDSINCE {0})", FolderInfo.CachedHighestModSeq));
										}
										else
										{
											FetchFlags(context, "1:" + lastUid.ToString(), String.Format("(CHANGEDSINCE {0})", FolderInfo.CachedHighestModSeq));
										}

										FolderInfo.CachedHighestModSeq = FolderInfo.receivedModSeq;
									}

									// Backfills the messages below the lowest synced UID, newest
									// first. If new mail arrives during the backfill,
									// FetchNewMessages returns false and the loop restarts with a
									// fresh lastUid.
									if (FolderInfo.CachedLowestSyncedUid > 1 && FolderInfo.CachedLowestSyncedUid < lastUid)
									{
										if (!FetchNewMessages(context, selectPath, 1, FolderInfo.CachedLowestSyncedUid - 1, null, true, FolderInfo.messageCount, true, true))
											continue;

										FolderInfo.CachedLowestSyncedUid = 1;
									}

									status.Progress = 90;

									if (FolderInfo.receivedModSeq != 0)
									{
										// With modseq support, a UID SEARCH rebuilds idToUid: its
										// slots are filled in order with the UIDs from the result,
										// stopping at the list's length. For example, a result of
										// 3:5,9 fills slots 0 to 3 with 3, 4, 5 and 9.
										MSequenceSet modSet = FolderInfo.SearchToUidSet(String.Format("UID 1:{0}", lastUid));

										if (modSet != null)
										{
											lock (FolderInfo.messagesLock)
											{
												int i = 0;

												foreach (MSequence seq in modSet.Sequences)
												{
													for (uint j = seq.RangeStart; j <= seq.RangeEnd; j++)
													{
														if (i >= FolderInfo.idToUid.Count)
															break;

														FolderInfo.idToUid[i++] = j;
													}
												}
											}
										}
									}
									else
									{
										// Without modseq support, the flags of every UID from 1 to
										// lastUid are fetched again.
										FetchFlags(context, "1:" + lastUid.ToString(), null);
									}

									// Runs after idToUid is current, so local items whose UIDs are
									// absent from it are treated as deleted on the server.
									RemoveDeletedMessages(context);
									break;
								}

								// With no known UIDs, everything from 1 to messageCount is fetched
								// by sequence number, newest first. If new mail interrupts the
								// fetch, the items so far are flushed and the loop retries.
								FolderInfo.CachedLowestSyncedUid = 0;

								if (FetchNewMessages(context, selectPath, 1, FolderInfo.messageCount, null, false, FolderInfo.messageCount, true, true))
									break;

								FlushNewItems();
							}
						}
						else
						{
							// Once the folder is synchronized, only UIDs above lastUid are
							// fetched. hasNewMessages is read and cleared under the lock, so a
							// notification that arrives during a fetch triggers another pass.
							bool fetchNew = false;

							do
							{
								uint lastUid;

								lock (FolderInfo.messagesLock)
								{
									lastUid = FolderInfo.LastSeenUid;
									fetchNew = FolderInfo.hasNewMessages;
									FolderInfo.hasNewMessages = false;
								}

								if (fetchNew)
								{
									progressMin = status.Progress;
									FetchNewMessages(context, selectPath, 0, 0, (lastUid + 1).ToString() + ":*", true, newMessageTotal, false, false);
								}
							}
							while (fetchNew);
						}

						// uidsToSync can be refilled while a fetch runs. It is snapshotted and
						// cleared under the lock, and the loop repeats until it stays empty.
						do
						{
							String flagsIdSet;

							lock (FolderInfo.messagesLock)
							{
								flagsIdSet = uidsToSync.ImapSequence;
								uidsToSync.Clear();
							}

							if (!String.IsNullOrEmpty(flagsIdSet))
							{
								progressMin = status.Progress;
								FetchNewMessages(context, selectPath, 0, 0, flagsIdSet, true, 0, false, false);
							}
						}
						while (!uidsToSync.IsEmpty);

						FlushNewItems();

						// Clears FullUpdateRequired now that the folder is reconciled and saves
						// only the flags field.
						if ((Folder.dataObject.Flags & FolderFlags.FullUpdateRequired) != 0)
						{
							Folder.dataObject.Flags &= ~FolderFlags.FullUpdateRequired;

							Account.ItemRepositories.FolderRepository.ModifyItem(Folder.dataObject, "flags");
						}

						// In the attachment offline modes, a high-priority prefetch is queued only
						// when some item in this folder still needs downloading.
						// HeadersAttachments targets items with no download or a partial one.
						// BodyHeadersAttachments targets items not fully downloaded.
						if (offlineSynchronizationMode == OfflineSynchronizationMode.HeadersAttachments || offlineSynchronizationMode == OfflineSynchronizationMode.BodyHeadersAttachments)
						{
							QueryCondition condition;
							PrefetchType download;

							if (offlineSynchronizationMode == OfflineSynchronizationMode.HeadersAttachments)
							{
								condition = new DownloadStateQuery(new[] { MailDownloadState.None, MailDownloadState.Partial });
								download = PrefetchType.Attachments;
							}
							else
							{
								condition = new NotQuery(new DownloadStateQuery(MailDownloadState.Full));
								download = PrefetchType.Full;
							}

							QueryDefinition prefetchQuery = new QueryDefinition(BooleanQuery.MatchAll(new FolderIdQuery(FolderInfo.Folder.dataObject.Oid), condition));

							if (FolderInfo.ItemRepository.Find(prefetchQuery).Any())
							{
								PrefetchCommand prefetchCommand = new PrefetchCommand(Synchronizer, FolderInfo, prefetchQuery, download, true);
								SynchronizationQueue.Current.AddCommand(prefetchCommand, OperationPriority.High);
							}
						}

						// Reached only if no exception was thrown, so a failed run repeats the
						// full reconciliation next time.
						FolderInfo.SynchronizedContent = true;
					}
				}
				catch (FolderOpenException e)
				{
					// Failures to open a folder flagged as not selectable are not reported.
					if ((Folder.dataObject.Flags & FolderFlags.NotSelectable) == 0)
						status.ReportException(e);
				}
				finally
				{
					// Both slots are released only if they still refer to this command, so a
					// command queued meanwhile survives.
					status.Progress = status.ProgressMaximum;

					Interlocked.CompareExchange(ref FolderInfo.synchronizeCommand, null, this);
					Interlocked.CompareExchange(ref FolderInfo.activeSynchronizeCommand, null, this);
				}

				status.Detail = Protocols.Resources.Protocols.Common.Done;
			}

			/// <summary>
			/// Returns a fresh command with the same synchronizer, offline mode and folder state.
			/// </summary>
			public RenriVel.Commands.Command GetContinuation()
			{
				return new SynchronizeMessagesCommand(Synchronizer, offlineSynchronizationMode, FolderInfo);
			}

			/// <summary>
			/// idList, when given, replaces the idLow:idHigh range. Returns false only when
			/// breakOnNewMessages is set and new mail was flagged after a chunk. Otherwise returns
			/// true.
			/// </summary>
			private Boolean FetchNewMessages(ConnectionContext context, String selectPath, uint idLow, uint idHigh, String idList, Boolean useUid, uint messageCountEstimate, bool newestFirst, bool breakOnNewMessages)
			{
				if (idList == null)
				{
					idList = idLow.ToString() + ":" + idHigh.ToString();
				}

				// Any UIDs collected here while responses are processed are fetched again in full
				// with BODY.PEEK[] after the main fetch.
				uidsToDownloadRaw = new MSequenceSet();

				// The item list depends on the server: Seznam, Beehive and Yandex get explicit
				// header fields instead of ENVELOPE, and Courier and Other also get content-type.
				String query =
					"UID RFC822.SIZE FLAGS INTERNALDATE BODYSTRUCTURE"
					+ (context.ServerType == ImapServerType.Seznam || context.ServerType == ImapServerType.Beehive || context.ServerType == ImapServerType.Yandex
					   ? " BODY.PEEK[HEADER.FIELDS (date subject from sender reply-to to cc bcc in-reply-to message-id importance x-priority references)]"
					   : context.ServerType == ImapServerType.Courier || context.ServerType == ImapServerType.Other
						  ? " ENVELOPE BODY.PEEK[HEADER.FIELDS (importance x-priority references content-type)]"
						  : " ENVELOPE BODY.PEEK[HEADER.FIELDS (importance x-priority references)]");

				// MODSEQ is requested only when the server reports modseqs. X-GM-LABELS is
				// requested only for Gimap.
				if (FolderInfo.receivedModSeq != 0)
				{
					query += " MODSEQ";
				}

				if (context.ServerType == ImapServerType.Gimap)
				{
					query += " X-GM-LABELS";
				}

				MSequenceSet subsetSet = null;

				if (idLow != 0 && idHigh != 0)
				{
					// UID ranges wider than min(30, 2 × estimate) are narrowed by a UID SEARCH to
					// the UIDs that exist. For example, 1:1000 with an estimate of 5 gives a limit
					// of 10, so a search is used, while 1:8 is expanded directly.
					if (useUid && idHigh - idLow > Math.Min(30, 2 * messageCountEstimate))
					{
						subsetSet = FolderInfo.SearchToUidSet(String.Format("UID {0}:{1}", idLow, idHigh));
					}
					else
					{
						subsetSet = MSequenceSet.CreateFromESearch(String.Format("{0}:{1}", idLow, idHigh));
					}

					// A set larger than the range itself is discarded, and the plain range string
					// is sent instead.
					if (subsetSet?.Count > idHigh - idLow + 1)
					{
						subsetSet = null;
					}
				}
				else
				{
					// Open-ended lists such as "n:*" cannot be expanded, so they are sent as one
					// command. Other lists are parsed into a set.
					if (!idList.EndsWith(":*", StringComparison.Ordinal))
					{
						subsetSet = MSequenceSet.CreateFromESearch(idList);
					}
				}


				try
				{
					if (subsetSet != null)
					{
						// Reset to the maximum before the chunks so that FetchDummy can lower it
						// to the smallest UID fetched.
						lowestUid = Int32.MaxValue;

						IEnumerable<uint> uidList;

						if (!newestFirst)
						{
							uidList = subsetSet;
						}
						else
						{
							uidList = subsetSet.Reverse();
						}

						// UIDs are sent 30 per command. After each chunk, CachedLowestSyncedUid is
						// lowered to lowestUid (or set if unset) under the lock, and cancellation
						// is checked.
						foreach (IEnumerable<uint> seqs in uidList.Chunk(30))
						{
							Command command = new Command(useUid ? "UID FETCH" : "FETCH", new MSequenceSet(seqs).ImapSequence, "(" + query + ")");
							BasicResponse response = context.Connection.RunCommand(command);
							ThrowIfConnectionBroken(response);

							if (CancellationToken.IsCancellationRequested)
								throw new CommandAbortedException();

							lock (FolderInfo.messagesLock)
							{
								if (FolderInfo.CachedLowestSyncedUid == 0 || lowestUid < FolderInfo.CachedLowestSyncedUid)
								{
									FolderInfo.CachedLowestSyncedUid = lowestUid;
								}

								// Stops early so the caller can fetch the newly arrived mail
								// first. The flag is cleared here because the caller retries.
								if (breakOnNewMessages && FolderInfo.hasNewMessages)
								{
									FolderInfo.hasNewMessages = false;

									return false;
								}
							}
						}
					}
					else
					{
						Command command = new Command(useUid ? "UID FETCH" : "FETCH", idList, "(" + query + ")");
						BasicResponse response = context.Connection.RunCommand(command);
						ThrowIfConnectionBroken(response);

						if (CancellationToken.IsCancellationRequested)
							throw new CommandAbortedException();
					}

					// Messages whose full content was requested while responses were processed get
					// a second fetch with the whole body.
					if (!uidsToDownloadRaw.IsEmpty)
					{
						query = "UID RFC822.SIZE FLAGS INTERNALDATE BODY.PEEK[]";

						if (FolderInfo.receivedModSeq != 0)
						{
							query += " MODSEQ";
						}

						Command command = new Command("UID FETCH", uidsToDownloadRaw.ImapSequence, "(" + query + ")");
						BasicResponse response = context.Connection.RunCommand(command);
						ThrowIfConnectionBroken(response);

						if (CancellationToken.IsCancellationRequested)
							throw new CommandAbortedException();
					}

				}
				finally
				{
					// Runs on every exit, including early return and exceptions. New items are
					// flushed, and items queued for filtering are handed to OnReceivedMessages
					// only for INBOX, or for Gmail's Inbox and All Mail.
					FlushNewItems();

					if (itemsToFilter.Count > 0)
					{
						if ((context.ServerType != ImapServerType.Gimap &&
							selectPath.Equals("INBOX", StringComparison.OrdinalIgnoreCase)) ||
							(context.ServerType == ImapServerType.Gimap &&
							(specialType == SpecialFolderType.Inbox || specialType == SpecialFolderType.AllMail)))
						{
							Account.Controller.OnReceivedMessages(
									Account,
									new ItemEventArgs<RenriVel.Storage.Application.Mail.MailItem>(Folder.CreateFilteredFolder(new QueryDefinition(new UniqueIdQuery<ulong>(itemsToFilter))).MailItems));
						}
					}

					itemsToFilter.Clear();
				}

				return true;
			}

			/// <summary>
			/// Loads the flags of every local item in the folder into oldFlags, keyed by oid, with
			/// bit 512 of syncFlags merged in. newFlags, modifyCategories and modifyModSeq start
			/// empty and are read back once the FETCH completes.
			/// </summary>
			private void FetchFlags(ConnectionContext context, String idList, String optionalParameter)
			{
				// Retrieve old flags
				List<SortKey> flagsList = FolderInfo.ItemRepository.FindOids(new FolderIdQuery(FolderInfo.Folder.dataObject.Oid), CancellationToken.None, new[] { new SortField("flags", "(flags | (syncFlags & 512))", SortField.SortOrder.Ascending) });

				FolderInfo.newFlags = new List<KeyValuePair<ulong, MailFlags>>();
				FolderInfo.modifyCategories = new List<IMailRepositoryItem>();
				FolderInfo.modifyModSeq = new List<IMailRepositoryItem>();
				FolderInfo.oldFlags = new Dictionary<ulong, MailFlags>(flagsList.Count);

				foreach (SortKey flags in flagsList)
				{
					FolderInfo.oldFlags.Add(flags.Oid, (MailFlags) (long) flags.Keys[0]);
				}

				String query = context.ServerType == ImapServerType.Gimap ? "(X-GM-LABELS FLAGS)" : "(FLAGS)";
				Command command = new Command("UID FETCH", idList, (optionalParameter == null) ? query : query + " " + optionalParameter);
				// oldFlags is dropped as soon as the command completes, whatever its status.
				command.Completed += (c, r) =>
				    {
					    FolderInfo.oldFlags = null;
				    };
				BasicResponse response = context.Connection.RunCommand(command);

				// Changes are applied only when the server answered OK. Flag updates are saved
				// whenever the batch exceeds 100 items, that is at 101, with the remainder saved
				// afterwards.
				if (response.Status == "OK")
				{
					if (FolderInfo.newFlags.Count > 0)
					{
						List<IMailRepositoryItem> items = new List<IMailRepositoryItem>(FolderInfo.newFlags.Count);
						MailFlags permanentFlags = FolderInfo.PermanentFlags;

						foreach (KeyValuePair<ulong, MailFlags> flags in FolderInfo.newFlags)
						{
							IMailRepositoryItem item = FolderInfo.ItemRepository.FindByOid(flags.Key);

							if (item != null && UpdateItemFlags(item, flags.Value, permanentFlags))
							{
								items.Add(item);
							}

							if (items.Count > 100)
							{
								FolderInfo.ItemRepository.Modify(items, new[] { "flags", "syncFlags" });
								items.Clear();
							}
						}

						if (items.Count > 0)
						{
							FolderInfo.ItemRepository.Modify(items, new[] { "flags", "syncFlags" });
						}
					}

					// Category and versionId changes are saved in chunks of 500 items.
					if (FolderInfo.modifyCategories.Count > 0)
					{
						foreach (IEnumerable<IMailRepositoryItem> chunk in FolderInfo.modifyCategories.Chunk(500))
						{
							FolderInfo.ItemRepository.Modify(chunk, "categoryNames");
						}
					}

					if (FolderInfo.modifyModSeq.Count > 0)
					{
						foreach (IEnumerable<IMailRepositoryItem> chunk in FolderInfo.modifyModSeq.Chunk(500))
						{
							FolderInfo.ItemRepository.Modify(chunk, "versionId");
						}
					}
				}

				// The work lists are reset on every path, so a later run starts without stale
				// entries.
				FolderInfo.newFlags = null;
				FolderInfo.modifyCategories = null;
				FolderInfo.modifyModSeq = null;
			}

			/// <summary>
			/// Handles situations when A message is deleted from a mailbox by a different facility between
			/// two synchronization sessions.
			/// </summary>
			/// <remarks>
			/// Checks that all messages in messagesOid have a corresponding message in the folder. Deletes
			/// messages in which corresponding email messages is missing.
			/// </remarks>
			private void RemoveDeletedMessages(ConnectionContext context)
			{
				List<ulong> currentOids;
				int originalCount;

				lock (FolderInfo.messagesLock)
				{
					// The comparison needs the folder to still be selected. Otherwise the method
					// aborts if the account is going offline, or throws a connection error.
					if (context.Connection.ConnectionState != ConnectionState.Selected)
					{
						if (Account.GoingOffline)
							throw new AbortedException(Imap_base.ConnectionCouldNotBeCreated);

						throw new ConnectionException(Account, "", "");
					}

					// The UIDs are widened to ulong so they can be compared with local unique ids.
					currentOids = new List<ulong>(FolderInfo.idToUid.Select(k => (ulong) k));
				}

				originalCount = 0;

				// The before-count is taken only when logging is enabled, and is used for the
				// removed-items message.
				if (Account.Configuration.EnableLog)
				{
					originalCount = Folder.MailItems.Count;
				}

				// Removes local items in this folder that have a unique id not found in the
				// snapshot and match SyncFolderIdQuery(0). The UID-to-oid map then loses the same
				// UIDs. ToList materializes the keys first, so the dictionary is not changed while
				// it is being enumerated.
				lock (FolderInfo.messagesLock)
				{
					// Remove obsolete messages from local storage

					FolderInfo.ItemRepository.Remove(FolderInfo.ItemRepository.Find(new QueryDefinition(BooleanQuery.MatchAll(
							new FolderIdQuery(Folder.dataObject.Oid),
							new NotQuery(new UniqueIdQuery<ulong>(currentOids)),
							new NotQuery(new EmptyUniqueIdQuery()),
							new SyncFolderIdQuery(0)))));

					// Remove obsolete messages from oids

					foreach (uint uid in FolderInfo.UidToOid.Keys.Except(currentOids.Select(oid => (uint) oid)).ToList())
					{
						FolderInfo.UidToOid.Remove(uid);
					}
				}

				if (Account.LoggingStream != null)
				{
					Account.LoggingStream.WriteLine(String.Format("[IMAP] Removing {2} items after synchronization. Account: {0} Folder: {1}", Account.Configuration.AccountName, Folder.Path, originalCount - Folder.MailItems.Count));
				}
			}

			/// <summary>
			/// The three header-field keys are the same field list in different spellings and
			/// orders. Only responses carrying BODYSTRUCTURE plus an envelope or header fields
			/// lower lowestUid.
			/// </summary>
			internal void FetchDummy(FetchNotification response, IMailRepositoryItem item)
			{
				if (response.Parts.ContainsKey("BODYSTRUCTURE"))
				{
					if (response.Parts.ContainsKey("ENVELOPE") ||
						response.Parts.ContainsKey("BODY[HEADER.FIELDS (date subject from sender reply-to to cc bcc in-reply-to message-id importance x-priority references)]") ||
						response.Parts.ContainsKey("BODY[HEADER.FIELDS (\"date\" \"subject\" \"from\" \"sender\" \"reply-to\" \"to\" \"cc\" \"bcc\" \"in-reply-to\" \"message-id\" \"importance\" \"x-priority\" \"references\")]") ||
						response.Parts.ContainsKey("BODY[HEADER.FIELDS (references importance bcc cc to message-id in-reply-to reply-to sender subject from x-priority date)]"))
					{
						if ((uint) (long) item.UniqueId < lowestUid)
							lowestUid = (uint) (long) item.UniqueId;
					}
				}
			}

			/// <summary>
			/// A response counts as a new message when it carries BODYSTRUCTURE with an envelope or
			/// header fields, or a full BODY[]. Flags-only responses do not count.
			/// </summary>
			private bool IsNewMessage(FetchNotification response)
			{
				if (response.Parts.ContainsKey("BODYSTRUCTURE"))
				{
					return response.Parts.ContainsKey("ENVELOPE") || response.Parts.Keys.Any(k => k.StartsWith("BODY[HEADER.FIELDS ("));
				}

				return response.Parts.ContainsKey("BODY[]");
			}
		}
		#endregion
	}
}
