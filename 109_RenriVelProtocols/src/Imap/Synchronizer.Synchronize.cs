/*
 * Turns IMAP LIST responses into local folder records and pulls a selected folder's message list
 * into the local repository. List matches each listed name against previously known subfolders,
 * then updates or creates the folder under the folder locks, queues further synchronization and
 * updates special-folder assignments. SynchronizeMessagesCommand.ExecuteInternal picks a full or
 * an incremental fetch from cached UID and mod-sequence state, then drains uidsToSync and may
 * queue a prefetch. FetchNewMessages sends chunked FETCH commands and, in its finally block,
 * stores the gathered new items and delivers filter candidates, so collected items are saved even
 * when a fetch throws. ExecuteInternal initializes the instance fields that FetchNewMessages reads
 * and clears, and FolderInfo.messagesLock guards the shared message state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;

using RenriVel.Threading;
using RenriVel.Storage;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Collections;
using RenriVel.Imap.Base;
using RenriVel.Storage.Query;
using RenriVel.Storage.Contact;
using RenriVel.Commands;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using System.Linq;
using RenriVel.Protocols.Resources.Protocols;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Folders;
using RenriVel.Storage.Data;
using RenriVel.Protocols;
using ChunkExtensions = RenriVel.Collections.EnumerableExtensions;

namespace RenriVel.Protocols.Imap {
	partial class Synchronizer {
		partial class SynchronizeFoldersCommand : ImapCommand {
			/// <summary>
			/// Handles one LIST response for a child of this command's folder and does nothing once
			/// commandInProgress is cleared.
			/// </summary>
			public void List(ListNotification response) {
				var folderName = response.BaseName;
				FolderInfo folderInfo;
				var flags = response.Flags;

				if (!commandInProgress)
					return;

				if ((flags & ListResponseFlags.Flagged) != 0)
					return;

				var nonExistent = false;
				// Kerio names beginning with "~" and Agent or Internal folders lose every
				// special-use flag and are rebuilt below as if the server had not listed them.
				if ((serverType == ImapServerType.Kerio && response.Name.StartsWith("~", StringComparison.Ordinal)) || (flags & (ListResponseFlags.Agent | ListResponseFlags.Internal)) != 0) {
					flags &= ~(ListResponseFlags.Inbox | ListResponseFlags.Drafts | ListResponseFlags.Trash | ListResponseFlags.Sent | ListResponseFlags.Junk | ListResponseFlags.All | ListResponseFlags.Archive);
					nonExistent = true;
				}

				// INBOX is accepted only when listing the account root, where its name becomes
				// "INBOX"; on Gmail HasNoChildren is dropped so the folder may still get
				// subfolders. Anywhere else an INBOX response is ignored.
				if ((flags & ListResponseFlags.Inbox) != 0) {
					if (Folder.Equals(Account.AccountFolder)) {
						if (serverType == ImapServerType.Gimap)
							flags &= ~ListResponseFlags.HasNoChildren;

						folderName = "INBOX";
						nonExistent = true;
					} else {
						return;
					}
				}

				// When a server sends both child flags, HasChildren wins.
				if ((flags & ListResponseFlags.HasChildren) != 0)
					flags &= ~ListResponseFlags.HasNoChildren;

				// Rebuilds the response with the normalized base name and keeps the parent prefix,
				// e.g. Name "inbox" with no delimiter becomes "INBOX", and "Top/inbox" becomes
				// "Top/INBOX".
				if (nonExistent) {
					var lastDelimiter = response.Name.LastIndexOf(response.Delimiter);
					response = new ListNotification(lastDelimiter == -1 ? folderName : response.Name.Substring(0, lastDelimiter + 1) + folderName, response.Delimiter, flags, response.MyRights);
				}

				// Matches a known local subfolder case-insensitively by its stored "oldName"
				// property, or by its name if that property is absent.
				var oldFolder = this.oldLocalSubfolders.Find(folder => string.Compare((folder.Properties.TryGetValue("oldName", out var oldName) ? oldName : folder.Name).ToString(), folderName, StringComparison.InvariantCultureIgnoreCase) == 0);

				// Request status only for selectable folders
				if ((flags & (ListResponseFlags.NoSelect | ListResponseFlags.NonExistent)) == 0)
					this.statusPaths.Add(response.Name);

				// On Gmail every folder except All, Junk and Trash is treated as a label; a stored
				// folder whose "categoryName" property disagrees with that choice is deleted and
				// recreated as new.
				var useCategories = serverType == ImapServerType.Gimap && (flags & (ListResponseFlags.All | ListResponseFlags.Junk | ListResponseFlags.Trash)) == 0;
				if (oldFolder != null && oldFolder.Properties.ContainsKey("categoryName") != useCategories) {
					this.oldLocalSubfolders.Remove(oldFolder);
					this.Synchronizer.RemoveFolderFromDb(oldFolder, AccountUtils.RemoveFolderFlags.Default);
					oldFolder = null;
				}

				// Maps special-use flags to the Gmail system label names, and any other label to
				// its full server name.
				string associatedCategoryName = null;
				if (useCategories) {
					if ((flags & ListResponseFlags.Inbox) != 0) {
						associatedCategoryName = "\\Inbox";
					} else if ((flags & ListResponseFlags.Sent) != 0) {
						associatedCategoryName = "\\Sent";
					} else if ((flags & ListResponseFlags.Drafts) != 0) {
						associatedCategoryName = "\\Draft";
					} else if ((flags & ListResponseFlags.Flagged) != 0) {
						associatedCategoryName = "\\Starred";
					} else if ((flags & ListResponseFlags.Important) != 0) {
						associatedCategoryName = "\\Important";
					} else {
						associatedCategoryName = response.Name;
					}
				}

				// The match is taken out of oldLocalSubfolders so it cannot be matched again; if
				// the folder cache has no folder at that path, the response is dropped.
				if (oldFolder != null) {
					this.oldLocalSubfolders.Remove(oldFolder);
					var folder = this.Account.FolderCache.GetFolder(oldFolder.Path);
					if (folder == null)
						return;

					folderInfo = this.Synchronizer.GetFolderInfo(folder);

					// Aborts any pending create and, for folders that cannot have children, any
					// pending subfolder sync, then retries until both command slots are seen empty
					// under commandsLock; only then are the folder record and its properties
					// changed under folderLock.
					while (true) {
						this.Synchronizer.AbortCommand(ref folderInfo.createFolderCommand, false);
						if ((flags & (ListResponseFlags.NoInferiors | ListResponseFlags.HasNoChildren)) != 0)
							this.Synchronizer.AbortCommand(ref folderInfo.synchronizeFoldersCommand, false);

						lock (folderInfo.commandsLock) {
							if (Interlocked.CompareExchange(ref folderInfo.createFolderCommand, null, null) != null)
								continue;

							if ((flags & (ListResponseFlags.NoInferiors | ListResponseFlags.HasNoChildren)) != 0 && Interlocked.CompareExchange(ref folderInfo.synchronizeFoldersCommand, null, null) != null)
								continue;

							lock (folderInfo.folderLock) {
								folderInfo.Actions &= ~SynchronizeActions.CreateFolder;
								if ((flags & (ListResponseFlags.NoInferiors | ListResponseFlags.HasNoChildren)) != 0) {
									// For a leaf folder the folder is passed to RemoveFolderFromDb
									// with default flags and marked as having its subfolders
									// synchronized, before its properties are rewritten from the
									// response.
									this.Synchronizer.RemoveFolderFromDb(oldFolder, default(AccountUtils.RemoveFolderFlags));
									folderInfo.foldersSynchronized = true;
								}

								var properties = this.Synchronizer.UpdateFolderProperties(oldFolder, response, serverType);
								Account.ItemRepositories.FolderRepository.ModifyItem(oldFolder, properties);
								if (associatedCategoryName != null)
									folderInfo.Folder.AssociatedCategoryName = associatedCategoryName;
							}
							break;
						}
					}
				} else {
					// A new folder is built under the parent's folderLock, with the full server
					// name as UniqueId; a zero delimiter becomes '/'.
					lock (this.FolderInfo.folderLock) {
						var newFolder = new Folder(Account, FolderType.Imap, folderName, response.Delimiter == 0 ? '/' : response.Delimiter) {
							dataObject = {
								ParentFolderId = this.FolderInfo.Folder.dataObject.Oid,
								UniqueId = response.Name
							}
						};

						if (associatedCategoryName != null)
							newFolder.AssociatedCategoryName = associatedCategoryName;

						this.Synchronizer.UpdateFolderProperties(newFolder.dataObject, response, serverType);

						var path = Folder.dataObject.Path + Folder.Delimiter.ToString() + folderName;
						// If a folder already exists at the local path, nothing is added and no
						// further work is queued for this response.
						if (Account.ItemRepositories.FolderRepository.GetCount(new(new FolderPathQuery(path))) != 0UL)
							return;

						Account.ItemRepositories.FolderRepository.Add(new[] { newFolder.dataObject });
						folderInfo = this.Synchronizer.GetFolderInfo(Account.FolderCache.GetFolder(path));
						if ((flags & (ListResponseFlags.NoInferiors | ListResponseFlags.HasNoChildren)) != 0)
							folderInfo.foldersSynchronized = true;
					}
				}

				// IMAP folders with an offline mode get a lowest-priority message sync, except
				// Gmail labels; subfolder sync is queued when the scope or the folder's
				// SyncSubfolders flag asks for it.
				if ((folderInfo.Folder.Type & FolderType.Imap) != 0) {
					var syncRoot = folderInfo.Folder.OfflineSynchronizationRoot;

					if (!useCategories && syncRoot.OfflineSynchronizationMode != OfflineSynchronizationMode.None)
						Account.synchronizer.Synchronize(folderInfo.Folder, SynchronizationPriority.Lowest, syncRoot.OfflineSynchronizationMode);

					if (syncRoot.OfflineSynchronizationScope == OfflineSynchronizationScope.Subfolders || (folderInfo.Folder.dataObject.Flags & FolderFlags.SyncSubfolders) != 0)
						Account.synchronizer.SynchronizeSubfolders(folderInfo.Folder, SynchronizationPriority.Lower);
				}

				// Only newly created folders are checked against the special-folder settings.
				if (oldFolder == null)
					Account.CheckSpecialFolder(folderInfo.Folder);

				// With autodetection on, special-use flags reassign the Sent, Drafts, Trash and
				// Junk folders.
				if (Account.IMAPConfiguration.AutodetectFolderNames) {
					if ((flags & ListResponseFlags.Sent) != 0)
						Account.ChangeSpecialFolder(SpecialFolderType.Sent, response.Name, true);

					if ((flags & ListResponseFlags.Drafts) != 0)
						Account.ChangeSpecialFolder(SpecialFolderType.Drafts, response.Name, true);

					if ((flags & ListResponseFlags.Trash) != 0)
						Account.ChangeSpecialFolder(SpecialFolderType.Trash, response.Name, true);

					if ((flags & ListResponseFlags.Junk) != 0)
						Account.ChangeSpecialFolder(SpecialFolderType.Junk, response.Name, true);
				}
				
				// Gmail always maps All Mail; Archive follows either the Archive or All flag
				// except on IceWarp, and hadAllMail records whether any listed folder carried All.
				if (Account.IMAPConfiguration.AutodetectFolderNames || serverType == ImapServerType.Gimap) {
					if ((flags & ListResponseFlags.All) != 0)
						Account.ChangeSpecialFolder(SpecialFolderType.All, response.Name, true);

					if ((flags & (ListResponseFlags.Archive | ListResponseFlags.All)) != 0 && serverType != ImapServerType.IceWarp)
						Account.ChangeSpecialFolder(SpecialFolderType.Archive, response.Name, true);

					hadAllMail |= (flags & ListResponseFlags.All) != 0;
				}

				Account.CheckWatchFolder(folderInfo.Folder);
			}
		}

		sealed partial class SynchronizeMessagesCommand : ImapCommand {
			/// <summary>
			/// Stores the offline mode that decides, after a successful sync, whether and what to
			/// prefetch.
			/// </summary>
			public SynchronizeMessagesCommand(Synchronizer synchronizer, OfflineSynchronizationMode mode, FolderInfo folderInfo)
				: base(synchronizer, folderInfo) {
				offlineSynchronizationMode = mode;
			}

			public override void ExecuteInternal(WorkerStatus status) {
				// Folders still waiting to be created, or marked NonExistent or NoSelect, are
				// skipped; the command only clears its own pending slot.
				if ((FolderInfo.Actions & SynchronizeActions.CreateFolder) != 0 || (FolderInfo.Folder.dataObject.Flags & (FolderFlags.NonExistent | FolderFlags.NoSelect)) != 0) {
					Interlocked.CompareExchange(ref FolderInfo.synchronizeCommand, null, this);
					return;
				}

				status.UpdateStatus(Resources.Protocols.Imap.Synchronizer.SynchronizingMessageListCaption, string.Format(CultureInfo.CurrentCulture, Resources.Protocols.Imap.Synchronizer.SynchronizingMessageListDetail, Account.Configuration.AccountName, GetDisplayPath(Account, Folder)));
				status.Progress = 0;
				status.ProgressMaximum = 100;

				this.status = status;

				try {
					using var context = FolderInfo.CreateConnectionContext();

					var selectPath = GetSelectPath(Account, Folder);

					specialType = Folder.SpecialType;
					// Messages in Drafts, Sent and Outbox start with the Fetched flag; the
					// conversation kind follows the Trash or Junk role.
					defaultMessageFlags = (specialType == SpecialFolderType.Drafts || specialType == SpecialFolderType.Sent || specialType == SpecialFolderType.Outbox) ? MailFlags.Fetched : 0;
					conversationId = new ConversationId(null, specialType == SpecialFolderType.Trash ? ConversationKind.Deleted : specialType == SpecialFolderType.Junk ? ConversationKind.Junk : ConversationKind.Normal);
					zeroSizeHack = context.ServerType == ImapServerType.Outlook;
					newItems = new List<IMailRepositoryItem>();
					itemsToFilter = new List<ulong>();
					uidsToSync = new SequenceSet();
					newMessageCount = 0;
					// Estimates unseen messages as the server count minus UIDs already mapped,
					// e.g. 120 - 100 = 20.
					lock (FolderInfo.messagesLock)
						newMessageTotal = FolderInfo.messageCount - (uint)FolderInfo.UidToOid.Count;

					serverType = context.ServerType;

					// Moves this command from the pending slot to the active slot; CompareExchange
					// leaves a newer pending command in place.
					Interlocked.CompareExchange(ref FolderInfo.synchronizeCommand, null, this);
					Interlocked.Exchange(ref FolderInfo.activeSynchronizeCommand, this);

					// First content sync. With a known last-seen UID it fetches only the new
					// range, changed flags and any older unsynced part; without one it falls
					// through to a full fetch.
					if (!FolderInfo.SynchronizedContent) {
						while (true) {
							var uidNext = FolderInfo.LastSeenUid;
							if (uidNext != 0) {
								if (FolderInfo.UidNext != 0) {
									// The range up to UIDNEXT is fetched only when UIDNEXT moved
									// or unseen messages are expected; UidNext is then reset to 0
									// so the value is used once.
									if (FolderInfo.CachedUidNext != FolderInfo.UidNext || newMessageTotal != 0) {
										FetchNewMessages(context, selectPath, uidNext, FolderInfo.UidNext, null, true, newMessageTotal, false, false);
										FolderInfo.CachedUidNext = FolderInfo.UidNext;
									}

									FolderInfo.UidNext = 0;
								} else {
									FetchNewMessages(context, selectPath, 0, 0, uidNext + ":*", true, newMessageTotal, false, false);
								}

								// With a mod-sequence, only flags changed since the cached highest
								// value are fetched for UIDs 1 to the last seen one.
								if (FolderInfo.receivedModSeq != 0 && FolderInfo.receivedModSeq != FolderInfo.CachedHighestModSeq) {
									FetchFlags(context, "1:" + uidNext, $"(CHANGEDSINCE {FolderInfo.CachedHighestModSeq})");
									FolderInfo.CachedHighestModSeq = FolderInfo.receivedModSeq;
								}

								// Backfills UIDs below the lowest synced one, newest first; if new
								// messages arrive mid-way the fetch returns false and the whole
								// loop starts over.
								if (FolderInfo.CachedLowestSyncedUid > 1 && FolderInfo.CachedLowestSyncedUid < uidNext) {
									if (!FetchNewMessages(context, selectPath, 1, FolderInfo.CachedLowestSyncedUid - 1, null, true, FolderInfo.messageCount, true, true))
										continue;

									FolderInfo.CachedLowestSyncedUid = 1;
								}

								status.Progress = 90;

								// Rebuilds the sequence-number-to-UID table from a UID search in
								// order, e.g. a result of 1:3,7 fills idToUid with 1, 2, 3, 7,
								// never past the table's current length.
								if (FolderInfo.receivedModSeq != 0) {
									var set = FolderInfo.SearchToUidSet($"UID 1:{uidNext}");

									if (set != null) {
										lock (FolderInfo.messagesLock) {
											var index = 0;
											foreach (var sequence in set.Sequences) {
												for (var uid = sequence.RangeStart; uid <= sequence.RangeEnd; ++uid) {
													if (index < FolderInfo.idToUid.Count)
														FolderInfo.idToUid[index++] = uid;
												}
											}
										}
									}
								} else {
									FetchFlags(context, "1:" + uidNext, null);
								}

								RemoveDeletedMessages(context);
								break;
							}

							// Full fetch by sequence number 1 to messageCount, newest first; it
							// repeats if interrupted by new messages.
							FolderInfo.CachedLowestSyncedUid = 0;
							if (FetchNewMessages(context, selectPath, 1, FolderInfo.messageCount, null, false, FolderInfo.messageCount, true, true))
								break;
						}
					} else {
						// Later syncs keep fetching from last seen UID + 1 onward while
						// hasNewMessages was set, clearing the flag under the lock each round.
						var breakAll = false;
						while (!breakAll) {
							uint uidNext;
							lock (FolderInfo.messagesLock) {
								uidNext = FolderInfo.LastSeenUid + 1;
								breakAll = !FolderInfo.hasNewMessages;
								FolderInfo.hasNewMessages = false;
							}

							if (!breakAll) {
								progressMin = status.Progress;
								FetchNewMessages(context, selectPath, 0, 0, uidNext + ":*", true, newMessageTotal, false, false);
							}
						}
					}

					// Takes and clears uidsToSync under the lock, fetches that list, and repeats
					// while the set is not empty after the fetch.
					do {
						string idList;
						lock (FolderInfo.messagesLock) {
							idList = uidsToSync.ImapSequence;
							uidsToSync.Sequences.Clear();
						}

						if (!string.IsNullOrEmpty(idList)) {
							progressMin = status.Progress;
							FetchNewMessages(context, selectPath, 0, 0, idList, true, 0, false, false);
						}
					} while (!uidsToSync.IsEmpty);

					// The MissingProperties flag is cleared and only the "flags" field is saved.
					if ((Folder.dataObject.Flags & FolderFlags.MissingProperties) != 0) {
						Folder.dataObject.Flags &= ~FolderFlags.MissingProperties;
						Account.ItemRepositories.FolderRepository.ModifyItem(Folder.dataObject, "flags");
					}

					// Partial mode fetches the structure of items whose download state is between
					// the default state and Partial; Complete mode fetches full messages for
					// anything not yet complete. A PrefetchCommand is queued only if the query
					// finds at least one item.
					if (offlineSynchronizationMode == OfflineSynchronizationMode.Partial || offlineSynchronizationMode == OfflineSynchronizationMode.Complete) {
						QueryCondition downloadStateQuery;
						PrefetchType type;
						if (offlineSynchronizationMode == OfflineSynchronizationMode.Partial) {
							downloadStateQuery = new DownloadStateQuery(default(MailDownloadState), MailDownloadState.Partial);
							type = PrefetchType.MailStructure;
						} else {
							downloadStateQuery = new NotQuery(new DownloadStateQuery(MailDownloadState.Complete));
							type = PrefetchType.FullRfc822andReadFlag;
						}

						var hasItemsToDownload = new QueryDefinition(BooleanQuery.MatchAll(new FolderIdQuery(Folder.dataObject.Oid), downloadStateQuery));
						if (FolderInfo.ItemRepository.Find(hasItemsToDownload).Any()) {
							var command = new PrefetchCommand(Synchronizer, FolderInfo, hasItemsToDownload, type, true);
							SynchronizationQueue.Current.AddCommand(command, OperationPriority.Low);
						}
					}

					// Reached only when no exception was thrown, so a failed sync repeats the
					// first-sync path next time.
					FolderInfo.SynchronizedContent = true;
				} catch (FolderOpenException ex) {
					// Open failures are reported unless the folder is NoSelect; the finally block
					// sets progress to the maximum and clears both command slots only if they
					// still hold this command.
					if ((Folder.dataObject.Flags & FolderFlags.NoSelect) == 0)
						status.ReportException(ex);
				} finally {
					status.Progress = status.ProgressMaximum;
					Interlocked.CompareExchange(ref FolderInfo.synchronizeCommand, null, this);
					Interlocked.CompareExchange(ref FolderInfo.activeSynchronizeCommand, null, this);
				}

				status.Detail = Resources.Protocols.Common.Done;
			}

			/// <summary>
			/// Fetches message metadata for a range or list. It returns false only when
			/// breakOnNewMessages is set and new messages were seen after a chunk, and true
			/// otherwise.
			/// </summary>
			private bool FetchNewMessages(ConnectionContext context, string selectPath, uint idLow, uint idHigh, string idList, bool useUid, uint messageCountEstimate, bool newestFirst, bool breakOnNewMessages) {
				if (idList == null)
					idList = idLow + ":" + idHigh;

				uidsToDownloadRaw = new SequenceSet();
				Command command;
				BasicResponse response;

				// Requested attributes depend on the server type; MODSEQ is added only when the
				// folder reported one, and X-GM-LABELS only on Gmail.
				var responseRequirements = "UID RFC822.SIZE FLAGS INTERNALDATE BODYSTRUCTURE";
				if (context.ServerType == ImapServerType.Seznam || context.ServerType == ImapServerType.Beehive || context.ServerType == ImapServerType.Yandex) {
					responseRequirements += " BODY.PEEK[HEADER.FIELDS (date subject from sender reply-to to cc bcc in-reply-to message-id importance x-priority references)]";
				} else if (context.ServerType == ImapServerType.Courier || context.ServerType == ImapServerType.Other) {
					responseRequirements += " ENVELOPE BODY.PEEK[HEADER.FIELDS (importance x-priority references content-type)]";
				} else {
					responseRequirements += " ENVELOPE BODY.PEEK[HEADER.FIELDS (importance x-priority references)]";
				}

				if (FolderInfo.receivedModSeq != 0)
					responseRequirements += " MODSEQ";

				if (context.ServerType == ImapServerType.Gimap)
					responseRequirements += " X-GM-LABELS";

				SequenceSet idSet = null;
				// For a UID range far wider than the expected count, real UIDs come from a search,
				// e.g. 1:1000 with an estimate of 100 gives 999 > 200, so it searches. Smaller
				// ranges and explicit lists are parsed directly, and open ":*" lists go out as one
				// command.
				if (idLow != 0 && idHigh != 0) {
					if (useUid && idHigh - idLow > 2 * messageCountEstimate) {
						idSet = FolderInfo.SearchToUidSet($"UID {idLow}:{idHigh}");
					} else {
						idSet = SequenceSet.CreateFromESearch($"{idLow}:{idHigh}");
					}
				} else if (!idList.EndsWith(":*", StringComparison.Ordinal)) {
					idSet = SequenceSet.CreateFromESearch(idList);
				}

				try {
					if (idSet != null) {
						// The int.MaxValue start lets any UID lower lowestUid; after each chunk
						// CachedLowestSyncedUid takes the smaller value.
						lowestUid = int.MaxValue;
						var sets = newestFirst ? idSet.Reverse() : idSet;
						// Sends at most 30 sequences per FETCH, in reverse order when newestFirst
						// is set.
						foreach (var set in ChunkExtensions.Chunk(sets, 30) /* need to split long sets */) {
							command = new Command(useUid ? "UID FETCH" : "FETCH", new SequenceSet(set).ImapSequence, "(" + responseRequirements + ")");
							response = context.Connection.RunCommand(command);
							ThrowIfConnectionBroken(response);

							lock (FolderInfo.messagesLock) {
								if (FolderInfo.CachedLowestSyncedUid == 0 || lowestUid < FolderInfo.CachedLowestSyncedUid)
									FolderInfo.CachedLowestSyncedUid = lowestUid;

								if (breakOnNewMessages && FolderInfo.hasNewMessages) {
									FolderInfo.hasNewMessages = false;
									return false;
								}
							}
						}
					} else {
						command = new Command(useUid ? "UID FETCH" : "FETCH", idList, "(" + responseRequirements + ")");
						response = context.Connection.RunCommand(command);
						ThrowIfConnectionBroken(response);
					}

					// UIDs gathered in uidsToDownloadRaw during the first pass are fetched again
					// with their full bodies.
					if (!uidsToDownloadRaw.IsEmpty) {
						responseRequirements = "UID RFC822.SIZE FLAGS INTERNALDATE BODY.PEEK[]";
						if (FolderInfo.receivedModSeq != 0)
							responseRequirements += " MODSEQ";

						command = new Command("UID FETCH", uidsToDownloadRaw.ImapSequence, "(" + responseRequirements + ")");
						response = context.Connection.RunCommand(command);
						ThrowIfConnectionBroken(response);
					}
				} finally {
					// Runs even on failure: new items are stored and mapped from UID to Oid, then
					// the batch is cleared.
					if (newItems.Count > 0) {
						lock (FolderInfo.messagesLock) {
							foreach (var item in FolderInfo.ItemRepository.Add(newItems))
								FolderInfo.UidToOid[Convert.ToUInt32(item.UniqueId)] = item.Oid;
						}
						newItems.Clear();
					}

					if (itemsToFilter.Count > 0) {
						// Received-message handling runs for INBOX on non-Gmail servers, or for
						// Gmail's All or Archive folder.
						if (((context.ServerType != ImapServerType.Gimap && selectPath.Equals("INBOX", StringComparison.OrdinalIgnoreCase)) ||
							(context.ServerType == ImapServerType.Gimap && (specialType == SpecialFolderType.All || specialType == SpecialFolderType.Archive)))) {
							var uidFilter = new UniqueIdQuery<ulong>(itemsToFilter);
							var filterFolder = Folder.CreateFilteredFolder(new QueryDefinition(uidFilter));
							Account.Controller.OnReceivedMessages(Account, new ItemEventArgs<MailItem>(filterFolder.MailItems));
						}

						itemsToFilter.Clear();
					}
				}

				return true;
			}

			/// <summary>
			/// Per-run state, reset by ExecuteInternal and FetchNewMessages before use.
			/// </summary>
			private uint lowestUid;
			private uint newMessageCount, newMessageTotal;
			private SequenceSet uidsToSync, uidsToDownloadRaw;
			private List<IMailRepositoryItem> newItems;
			private List<ulong> itemsToFilter;
			private SpecialFolderType specialType;
			private WorkerStatus status;
			private int progressMin;
			private OfflineSynchronizationMode offlineSynchronizationMode;
			private MailFlags defaultMessageFlags;
			private bool zeroSizeHack;
			private ConversationId conversationId;
			private ImapServerType serverType;
		}
	}
}
