/*
 * Keeps the local folder tree and one folder's message list in step with an IMAP server.
 * SynchronizeFoldersCommand.List handles each LIST response. It normalizes the flags, matches the
 * name against oldLocalSubfolders, and then updates or creates the folder record, starts offline
 * sync for it and assigns special folders. SynchronizeMessagesCommand.ExecuteInternal picks an
 * incremental or a full fetch from the cached UIDs, UIDNEXT and MODSEQ values. It runs
 * FetchNewMessages, FetchFlags and RemoveDeletedMessages against one connection context.
 * FolderInfo is shared state: message data is guarded by messagesLock, and the command slots are
 * cleared with CompareExchange so a command only ever clears its own entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.ExceptionUtils;
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Model;
using RenriVel.Parsing;
using RenriVel.Search;
using RenriVel.Sending;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.UI;
using RenriVel.Utils;
using RenriVel.Commands;
using RenriVel.Storage.Views;
using RenriVel.Resources.Protocols.Imap;

namespace RenriVel.Imap
{
	partial class Synchronizer : IFolderSynchronizer, IMailItemSynchronizer, IQuotaSynchronizer, IAccessControlSynchronizer
	{
		partial class SynchronizeFoldersCommand : ImapCommand
		{
			/// <summary>
			/// Clears the folder's pending folder-sync slot with a plain Exchange, whatever it
			/// holds, before the base abort runs.
			/// </summary>
			public override void AbortExecution(bool inProgress)
			{
				Interlocked.Exchange(ref FolderInfo.synchronizeFoldersCommand, null);
				base.AbortExecution(inProgress);
			}

			/// <summary>
			/// Handles one LIST response while the command is in progress. It is dropped outright
			/// if the command has already stopped.
			/// </summary>
			public void List(ListNotification response)
			{
				String baseName = response.BaseName;
				IFolder searchResult;
				FolderInfo tempInfo;
				ListResponseFlags flags = response.Flags;
				bool responseModified = false;

				if (!commandInProgress)
				{
					return;
				}

				if (serverType == ImapServerType.Kerio && response.Name.StartsWith("~", StringComparison.Ordinal))
				{
					// Kerio Connect public folders can't be special folders
					flags &= ~(ListResponseFlags.Inbox | ListResponseFlags.HasDrafts | ListResponseFlags.HasTrash |
							   ListResponseFlags.HasSent | ListResponseFlags.HasSpam);
					// Tells the rebuild step below that the flags or the leaf name differ from the
					// server's response.
					responseModified = true;
				}

				// An INBOX-flagged entry is kept only when listing the account root. Under any
				// other folder it is ignored entirely, so no subfolder record is made for it.
				if ((flags & ListResponseFlags.Inbox) != 0)
				{
					if (Folder.Equals(Account.AccountFolder))
					{
						if (serverType == ImapServerType.Gimap)
						{
							// For Gimap the inbox loses HasNoChildren, so foldersSynchronized is
							// not set true for it below.
							flags &= ~ListResponseFlags.HasNoChildren;
						}
						baseName = "INBOX";
						responseModified = true;
					}
					else
					{
						return;
					}
				}

				// When the server sends both HasChildren and HasNoChildren, HasChildren wins.
				if ((flags & ListResponseFlags.HasChildren) != 0)
				{
					flags &= ~ListResponseFlags.HasNoChildren;
				}

				if (responseModified)
				{
					// Keeps the server path up to and including the last delimiter and swaps in
					// baseName as the leaf. Example: "inbox" has no delimiter, so offset is -1 and
					// the name becomes just "INBOX".
					int offset = response.Name.LastIndexOf(response.Delimiter);

					response = new ListNotification(offset == -1 ? baseName : response.Name.Substring(0, offset + 1) + baseName, response.Delimiter, flags, response.MyRights);
				}

				// Matches on the folder's stored "oldName" property when present, otherwise on
				// Name, ignoring case.
				searchResult = oldLocalSubfolders.Find(delegate (IFolder folder)
				{
					object text;
					if (!folder.Properties.TryGetValue("oldName", out text))
					{
						text = folder.Name;
					}
					return String.Compare(text.ToString(), baseName, StringComparison.OrdinalIgnoreCase) == 0;
				});

				// Only selectable folders are queued in statusPaths; NoSelect entries are skipped.
				if ((flags & ListResponseFlags.NoSelect) == 0)
				{
					statusPaths.Add(response.Name);
				}

				if (searchResult != null)
				{
					// Removing the match means a later response with the same base name cannot
					// match this folder again.
					oldLocalSubfolders.Remove(searchResult);
					Folder folder = Folder.GetFolder(searchResult.Path);
					if (folder == null)
					{
						return;
					}

					tempInfo = Synchronizer.GetFolderInfo(folder);
					// Aborts any pending create, and also a pending subfolder sync when the server
					// reports no children. It then rechecks both slots under commandsLock and
					// retries if a command got in between the abort and the lock. The loop breaks
					// only when both slots are empty.
					while (true)
					{
						Synchronizer.AbortCommand(ref tempInfo.createFolderCommand, false);
						if ((flags & (ListResponseFlags.NoInferiors | ListResponseFlags.HasNoChildren)) != 0)
						{
							Synchronizer.AbortCommand(ref tempInfo.synchronizeFoldersCommand, false);
						}

						lock (tempInfo.commandsLock)
						{
							if (Interlocked.CompareExchange(ref tempInfo.createFolderCommand, null, null) != null)
							{
								continue;
							}
							if ((flags & (ListResponseFlags.NoInferiors | ListResponseFlags.HasNoChildren)) != 0 && Interlocked.CompareExchange(ref tempInfo.synchronizeFoldersCommand, null, null) != null)
							{
								continue;
							}

							lock (tempInfo.folderLock)
							{
								// With no inferiors or children on the server, the folder is
								// marked as having its subfolders synchronized.
								tempInfo.Actions &= ~SynchronizeActions.UpdateFlags;
								if ((flags & (ListResponseFlags.NoInferiors | ListResponseFlags.HasNoChildren)) != 0)
								{
									Synchronizer.RemoveFolderFromDb(searchResult, AccountUtils.RemoveFolderFlags.None);
									tempInfo.foldersSynchronized = true;
								}
								// UpdateFolderProperties returns the names of the changed
								// properties, and only those are passed to ModifyItem.
								List<string> modified = Synchronizer.UpdateFolderProperties(searchResult, response, serverType);
								RepositoryExtensions.ModifyItem<IFolder, IFolder>(RepositoryFactory.FolderRepository, searchResult, modified);
							}
						}

						break;
					}
				}
				else
				{
					// A folder the server reports but the local list lacks is built here under
					// both instanceLock and folderLock. A zero delimiter falls back to '/'.
					Folder folder = null;

					lock (Folder.instanceLock)
					{
						lock (FolderInfo.folderLock)
						{
							folder = new Folder(FolderType.Mail, baseName, response.Delimiter == 0 ? '/' : response.Delimiter);
							folder.dataObject.ParentFolderId = FolderInfo.Folder.dataObject.Oid;
							// The full server name is the unique id; the parent is the folder
							// being listed.
							folder.dataObject.UniqueId = response.Name;
							Synchronizer.UpdateFolderProperties(folder.dataObject, response, serverType);

							// If a record with this path already exists, the new object is
							// discarded. The method then returns before the offline-sync and
							// special-folder steps.
							if (RepositoryFactory.FolderRepository.GetCount(new QueryDefinition(new FieldQuery("path", Folder.Path + Folder.Delimiter + baseName))) != 0)
							{
								return;
							}
							RepositoryFactory.FolderRepository.Add(folder.dataObject);

							tempInfo = Synchronizer.GetFolderInfo(Synchronizer.GetListPath(Account, Folder) + baseName);
							if ((flags & (ListResponseFlags.NoInferiors | ListResponseFlags.HasNoChildren)) != 0)
							{
								tempInfo.foldersSynchronized = true;
							}
						}
					}
				}

				// Mail folders follow their offline-sync root. Its mode controls background
				// message sync, and subfolders are synced when the scope covers them or the folder
				// is Internal.
				if ((tempInfo.Folder.Type & FolderType.Mail) != 0)
				{
					Folder top = tempInfo.Folder.OfflineSynchronizationRoot;
					if (top.OfflineSynchronizationMode != OfflineSynchronizationMode.None)
					{
						Account.synchronizer.Synchronize(
							tempInfo.Folder, SynchronizationPriority.Background, top.OfflineSynchronizationMode, false, null);
					}

					if (top.OfflineSynchronizationScope == OfflineSynchronizationScope.FolderAndSubfolders ||
						(tempInfo.Folder.dataObject.Flags & FolderFlags.Internal) != 0)
					{
						Account.synchronizer.SynchronizeSubfolders(tempInfo.Folder, SynchronizationPriority.ForegroundForced);
					}
				}

				// Each special-use flag assigns a special folder, and one response can assign
				// several. Archive or All maps to Archive except on IceWarp.
				if (Account.IMAPConfiguration.AutodetectFolderNames)
				{
					if ((flags & ListResponseFlags.HasSent) != 0)
					{
						Account.ChangeSpecialFolder(SpecialFolderType.Sent, response.Name, true);
					}
					if ((flags & ListResponseFlags.HasDrafts) != 0)
					{
						Account.ChangeSpecialFolder(SpecialFolderType.Draft, response.Name, true);
					}
					if ((flags & ListResponseFlags.HasTrash) != 0)
					{
						Account.ChangeSpecialFolder(SpecialFolderType.Trash, response.Name, true);
					}
					if ((flags & ListResponseFlags.HasSpam) != 0)
					{
						Account.ChangeSpecialFolder(SpecialFolderType.Spam, response.Name, true);
					}
					if ((flags & (ListResponseFlags.Archive | ListResponseFlags.All)) != 0 &&
						serverType != ImapServerType.IceWarp)
					{
						Account.ChangeSpecialFolder(SpecialFolderType.Archive, response.Name, true);
					}
				}

				// Only newly created folders go through CheckSpecialFolder.
				if (searchResult == null)
				{
					Account.CheckSpecialFolder(tempInfo.Folder);
				}
			}
		}

		sealed partial class SynchronizeMessagesCommand : ImapCommand
		{
			/// <summary>
			/// Items gathered during a fetch; FetchNewMessages adds them to the repository in one
			/// batch and clears the list.
			/// </summary>
			List<IMailRepositoryItem> newItems;
			List<ulong> itemsToFilter;
			MailType defaultMessageType;
			/// <summary>
			/// Estimate of server messages not yet mapped locally, used to decide whether a UID
			/// range has gaps.
			/// </summary>
			uint newMessageTotal;
			uint newMessageCount;
			/// <summary>
			/// Reset to Int32.MaxValue before chunked fetches; after each chunk it can lower
			/// CachedLowestSyncedUid.
			/// </summary>
			uint lowestUid;
			/// <summary>
			/// UID ranges queued for fetching; the drain loop in ExecuteInternal runs until it is
			/// empty.
			/// </summary>
			SequenceSet uidsToSync;
			WorkerStatus status;
			int progressMin;
			OfflineSynchronizationMode offlineSynchronizationMode;
			/// <summary>
			/// True only for Outlook servers, set per run from the connection context.
			/// </summary>
			bool zeroSizeHack;

			public SynchronizeMessagesCommand(Synchronizer synchronizer, OfflineSynchronizationMode mode, FolderInfo folderInfo)
				: base(synchronizer, folderInfo)
			{
				offlineSynchronizationMode = mode;
			}

			public override void ExecuteInternal(WorkerStatus status)
			{
				// Folders still waiting to be created, or marked NoSelect or Deleted, are skipped.
				// The pending slot is cleared only if it still holds this command.
				if ((FolderInfo.Actions & SynchronizeActions.CreateFolder) != 0 ||
					((FolderInfo.Folder.dataObject.Flags & (FolderFlags.NoSelect | FolderFlags.Deleted)) != 0))
				{
					Interlocked.CompareExchange(ref FolderInfo.synchronizeCommand, null, this);
					return;
				}

				status.UpdateStatus(Resources.Protocols.Imap.Synchronizer.SynchronizingMessageListCaption,
					string.Format(Resources.Protocols.Imap.Synchronizer.SynchronizingMessageListDetail, Account.Configuration.AccountName, GetDisplayPath(Account, Folder)));
				// Progress runs from 0 to 100; the incremental path reaches 90 before the
				// deleted-message pass.
				status.Progress = 0;
				status.ProgressMaximum = 100;
				this.status = status;

				try
				{
					DetectMailItemType();
					using (ConnectionContext context = FolderInfo.CreateConnectionContext())
					{
						string selectPath = GetSelectPath(Account, Folder);

						zeroSizeHack = context.ServerType == ImapServerType.Outlook;

						newItems = new List<IMailRepositoryItem>();
						itemsToFilter = new List<ulong>();
						uidsToSync = new SequenceSet();
						newMessageCount = 0;
						lock (FolderInfo.messagesLock)
						{
							// Example: 120 messages on the server and 100 known UIDs give an
							// estimate of 20 new messages.
							newMessageTotal = FolderInfo.messageCount - (uint)FolderInfo.UidToOid.Count;
						}
						// Moves this command from the pending slot to the active slot for the
						// duration of the run.
						Interlocked.CompareExchange(ref FolderInfo.synchronizeCommand, null, this);
						Interlocked.Exchange(ref FolderInfo.activeSynchronizeCommand, this);

						// On the first content sync, a folder with a LastSeenUid gets an
						// incremental pass. A folder without one gets a full fetch by sequence
						// number, 1 to messageCount.
						if (!FolderInfo.SynchronizedContent)
						{
							uint oldHighestSeenUid = FolderInfo.LastSeenUid;

							if (oldHighestSeenUid != 0)
							{
								if (FolderInfo.UidNext != 0)
								{
									// With UIDNEXT known, the fetch runs only when UIDNEXT moved
									// since the cached value or unmapped messages exist. Without
									// UIDNEXT, an open "uid:*" range is fetched instead.
									if (FolderInfo.CachedUidNext != FolderInfo.UidNext || newMessageTotal != 0)
									{
										FetchNewMessages(context, selectPath, oldHighestSeenUid, FolderInfo.UidNext, null, true, newMessageTotal);
										FolderInfo.CachedUidNext = FolderInfo.UidNext;
									}
								}
								else
								{
									FetchNewMessages(
										context,
										selectPath,
										0,
										0,
										oldHighestSeenUid + ":*",
										true,
										newMessageTotal);
								}

								// Backfills older messages when earlier fetches stopped above UID
								// 1. Example: cached 500 and last seen 900 fetch 1:499, then the
								// cached value becomes 1.
								if ((FolderInfo.CachedLowestSyncedUid > 1) && (FolderInfo.CachedLowestSyncedUid < oldHighestSeenUid))
								{
									FetchNewMessages(context, selectPath, 1, FolderInfo.CachedLowestSyncedUid - 1, null, true, FolderInfo.messageCount);
									FolderInfo.CachedLowestSyncedUid = 1;
								}

								status.Progress = 90;

								// With MODSEQ, flags are refetched only when it changed since the
								// cached value. The server's UID list then overwrites idToUid
								// entries in place; the list is never grown.
								if (FolderInfo.receivedModSeq != 0)
								{
									if (FolderInfo.receivedModSeq != FolderInfo.CachedHighestModSeq)
									{
										FetchFlags(context, "1:" + oldHighestSeenUid, String.Format("(CHANGEDSINCE {0})", FolderInfo.CachedHighestModSeq));
										FolderInfo.CachedHighestModSeq = FolderInfo.receivedModSeq;
									}

									SequenceSet set = FolderInfo.SearchToUidSet(String.Format("UID 1:{0}", oldHighestSeenUid));
									if (set != null)
									{
										lock (FolderInfo.messagesLock)
										{
											// use the idToUid list as a cache for deleted message removal
											int n = 0;
											foreach (Sequence seq in set.Sequences)
											{
												for (uint uid = seq.RangeStart; uid <= seq.RangeEnd; ++uid)
												{
													if (n < FolderInfo.idToUid.Count)
													{
														FolderInfo.idToUid[n++] = uid;
													}
												}
											}
										}
									}
								}
								else
								{
									// Without MODSEQ, every flag from UID 1 up to the last seen
									// UID is fetched again.
									FetchFlags(context, "1:" + oldHighestSeenUid, null);
								}

								// Runs after the flag pass, using idToUid as the list of UIDs
								// still on the server.
								RemoveDeletedMessages(context);
							}
							else
							{
								FolderInfo.CachedLowestSyncedUid = 0;
								FetchNewMessages(context, selectPath, 1, FolderInfo.messageCount, null, false, FolderInfo.messageCount);
							}
						}
						else
						{
							// The new-message flag is read and reset under the lock. Mail arriving
							// during a fetch sets it again and causes another pass starting after
							// LastSeenUid.
							bool hasNewMessages = false;
							do
							{
								uint lastSeenUid;
								// get the last seen uid and whether new messages arrived
								lock (FolderInfo.messagesLock)
								{
									lastSeenUid = FolderInfo.LastSeenUid;
									hasNewMessages = FolderInfo.hasNewMessages;
									FolderInfo.hasNewMessages = false;
								}

								if (hasNewMessages)
								{
									progressMin = status.Progress;
									FetchNewMessages(context, selectPath, 0, 0, (lastSeenUid + 1) + ":*", true, newMessageTotal);
								}
							} while (hasNewMessages);
						}

						// Takes a snapshot of the queued ranges and clears them under the lock. It
						// repeats because a fetch may queue more ranges.
						do
						{
							string fetchRange;
							lock (FolderInfo.messagesLock)
							{
								fetchRange = uidsToSync.ImapSequence;
								uidsToSync.Sequences.Clear();
							}
							if (!String.IsNullOrEmpty(fetchRange))
							{
								progressMin = status.Progress;
								// uid are ranges from uidsToSync and newly discovered messages as well
								FetchNewMessages(context, selectPath, 0, 0, fetchRange, true, 0);
							}
						} while (!uidsToSync.IsEmpty);

						// information has been received
						// clear HasUnseen flag
						if ((Folder.dataObject.Flags & FolderFlags.HasUnseen) != 0)
						{
							Folder.dataObject.Flags &= ~FolderFlags.HasUnseen;
							RepositoryFactory.FolderRepository.ModifyItem(Folder.dataObject, "flags");
						}

						// Body mode prefetches items with downloadState up to 1, and
						// BodyAndAttachments up to 2. A PrefetchCommand is queued only if some
						// item matches.
						if (offlineSynchronizationMode == OfflineSynchronizationMode.Body ||
							offlineSynchronizationMode == OfflineSynchronizationMode.BodyAndAttachments)
						{
							QueryCondition downloadStateCondition;
							PrefetchType type;
							if (offlineSynchronizationMode == OfflineSynchronizationMode.Body)
							{
								downloadStateCondition = new FieldQuery("downloadState", 1.ToString(CultureInfo.InvariantCulture), FieldQuery.QueryMatchType.SmallerOrEqual);
								type = PrefetchType.Body;
							}
							else
							{
								downloadStateCondition = new FieldQuery("downloadState", 2.ToString(CultureInfo.InvariantCulture), FieldQuery.QueryMatchType.SmallerOrEqual);
								type = PrefetchType.BodyAndAttachments;
							}

							QueryDefinition itemsWithoutBody = new QueryDefinition(
									new BooleanQuery(
										true,
										new FieldQuery("folder", Folder.dataObject.Oid),
										downloadStateCondition
										));

							if ((FolderInfo.ItemRepository.Find(itemsWithoutBody)).Any())
							{
								PrefetchCommand command = new PrefetchCommand(Synchronizer, FolderInfo, itemsWithoutBody, type, true);
								SynchronizationQueue.Current.AddCommand(command, OperationPriority.Background);
							}
						}
						// Set only after every step succeeds; any exception leaves it false, so
						// the next run takes the first-sync path again.
						FolderInfo.SynchronizedContent = true;
					}
				}
				catch (FolderOpenException exception)
				{
					// Open failures are not reported for folders already marked Deleted.
					if ((Folder.dataObject.Flags & FolderFlags.Deleted) == 0)
					{
						status.ReportException(exception);
					}
				}
				finally
				{
					// Runs on every exit. It fills the progress bar and clears both slots only if
					// they still hold this command.
					status.Progress = status.ProgressMaximum;

					Interlocked.CompareExchange(ref FolderInfo.synchronizeCommand, null, this);
					Interlocked.CompareExchange(ref FolderInfo.activeSynchronizeCommand, null, this);
				}

				// Reached only when no exception other than FolderOpenException escaped.
				status.Detail = Resources.Commands.Done;
			}

			public override void AbortExecution(bool inProgress)
			{
				Interlocked.CompareExchange(ref FolderInfo.synchronizeCommand, null, this);

				base.AbortExecution(inProgress);
			}

			/// <summary>
			/// A null idList becomes "idLow:idHigh". Seznam, Beehive and Yandex get explicit header
			/// fields instead of ENVELOPE, and MODSEQ is requested only when the server reported
			/// one.
			/// </summary>
			void FetchNewMessages(ConnectionContext context, string selectPath, uint idLow, uint idHigh, string idList, bool useUid, uint messageCountEstimate)
			{
				if (idList == null)
				{
					idList = idLow + ":" + idHigh;
				}

				BasicResponse response;
				string fetchArgs;

				fetchArgs = "UID RFC822.SIZE FLAGS INTERNALDATE BODYSTRUCTURE";
				if (context.ServerType == ImapServerType.Seznam ||
					context.ServerType == ImapServerType.Beehive ||
					context.ServerType == ImapServerType.Yandex)
				{
					fetchArgs += " BODY.PEEK[HEADER.FIELDS (date subject from sender reply-to to cc bcc in-reply-to message-id importance x-priority references)]";
				}
				else
				{
					fetchArgs += " ENVELOPE BODY.PEEK[HEADER.FIELDS (importance x-priority references)]";
				}

				if (FolderInfo.receivedModSeq != 0)
				{
					fetchArgs += " MODSEQ";
				}

				SequenceSet set = null;
				// A UID range more than twice as wide as the estimate is resolved by SEARCH.
				// Example: 1:1000 with an estimate of 100 gives 999 > 200, so it is searched. Open
				// ":*" ranges skip the set and go out as a single FETCH.
				if ((idLow != 0) && (idHigh != 0))
				{
					if (useUid && (idHigh - idLow > 2 * messageCountEstimate))
					{
						// we can't use the range if there are gaps
						set = FolderInfo.SearchToUidSet(String.Format("UID {0}:{1}", idLow, idHigh));
					}
					else
					{
						set = SequenceSet.CreateFromESearch(String.Format("{0}:{1}", idLow, idHigh));
					}
				}
				else if (!idList.EndsWith(":*", StringComparison.Ordinal))
				{
					set = SequenceSet.CreateFromESearch(idList);
				}

				if (set != null)
				{
					lowestUid = Int32.MaxValue;
					// fetch messages in chunks starting with the latest
					foreach (IEnumerable<uint> chunk in set.Reverse().Chunk(30))
					{
						// Each chunk of up to 30 IDs is one command, and a broken connection
						// throws before later chunks run.
						Command command = new Command(useUid ? "UID FETCH" : "FETCH", new SequenceSet(chunk).ImapSequence, "(" + fetchArgs + ")");
						response = context.Connection.RunCommand(command);
						ThrowIfConnectionBroken(response);

						// The cached lowest UID is lowered after every chunk, so a later failure
						// keeps the progress already made.
						if ((FolderInfo.CachedLowestSyncedUid == 0) || (lowestUid < FolderInfo.CachedLowestSyncedUid))
						{
							FolderInfo.CachedLowestSyncedUid = lowestUid;
						}
					}
				}
				else
				{
					Command command = new Command(useUid ? "UID FETCH" : "FETCH", idList, "(" + fetchArgs + ")");
					response = context.Connection.RunCommand(command);
					ThrowIfConnectionBroken(response);
				}

				// The repository returns the stored items, and their UIDs are mapped to oids under
				// messagesLock.
				if (newItems.Count > 0)
				{
					lock (FolderInfo.messagesLock)
					{
						foreach (IMailRepositoryItem mail in FolderInfo.ItemRepository.Add(newItems))
						{
							FolderInfo.UidToOid[Convert.ToUInt32(mail.UniqueId)] = mail.Oid;
						}
					}
					newItems.Clear();
				}

				// Received-message handling runs only for INBOX. itemsToFilter is cleared in every
				// case.
				if (itemsToFilter.Count > 0 && selectPath.Equals("INBOX", StringComparison.OrdinalIgnoreCase))
				{
					AccountManager.Instance.OnReceivedMessages(
						Account,
						new List<MailItem>(
							Folder.CreateFilteredFolder(new QueryDefinition(new IntegerListQuery("uniqueId", itemsToFilter))).MailItems
							));
				}
				itemsToFilter.Clear();
			}

			/// <summary>
			/// Loads every local item's oid with its flags, plus bit 512 of syncFlags, into
			/// oldFlags. newFlags and clearCategories are filled while the FETCH responses are
			/// handled, and the command callback nulls oldFlags.
			/// </summary>
			void FetchFlags(ConnectionContext context, string idList, string optionalParameter)
			{
				BasicResponse response;
				List<SortKey> localItems = FolderInfo.ItemRepository.FindOids(
					new FieldQuery("folder", FolderInfo.Folder.dataObject.Oid),
					CancellationToken.None,
					new SortField("flags", "(flags | (syncFlags & 512))", SortField.SortOrder.Ascending));

				FolderInfo.newFlags = new List<KeyValuePair<ulong, MailFlags>>();
				FolderInfo.clearCategories = new List<ulong>();
				FolderInfo.oldFlags = new Dictionary<ulong, MailFlags>(localItems.Count);
				foreach (SortKey key in localItems)
				{
					// Keys[0] holds the value of the sort expression, which is cast back to
					// MailFlags.
					FolderInfo.oldFlags.Add(key.Oid, (MailFlags)(long)key.Keys[0]);
				}

				string extraInfo = "(FLAGS)";
				Command command = new Command(
					"UID FETCH",
					new Command.CallbackProc(delegate { FolderInfo.oldFlags = null; }),
					idList,
					optionalParameter == null ? extraInfo : extraInfo + " " + optionalParameter);

				response = context.Connection.RunCommand(command);

				// Changes are applied only on OK. Items go to the repository in batches that are
				// flushed once they exceed 100 entries, and then the remainder is written.
				if (response.Status == "OK")
				{
					if (FolderInfo.newFlags.Count > 0)
					{
						List<IMailRepositoryItem> newItems = new List<IMailRepositoryItem>(FolderInfo.newFlags.Count);
						MailFlags mask = FolderInfo.PermanentFlags;

						foreach (KeyValuePair<ulong, MailFlags> entry in FolderInfo.newFlags)
						{
							IMailRepositoryItem item = FolderInfo.ItemRepository.FindByOid(entry.Key);
							// Only items for which UpdateItemFlags returns true are written,
							// masked by the folder's PermanentFlags.
							if (item != null && Synchronizer.UpdateItemFlags(item, entry.Value, mask))
							{
								newItems.Add(item);
							}

							if (newItems.Count > 100)
							{
								FolderInfo.ItemRepository.Modify(newItems, "flags", "syncFlags");
								newItems.Clear();
							}
						}

						if (newItems.Count > 0)
						{
							FolderInfo.ItemRepository.Modify(newItems, "flags", "syncFlags");
						}
					}
					if (FolderInfo.clearCategories.Count > 0)
					{
						// Categories are cleared in chunks of at most 5000 item ids.
						foreach (IEnumerable<ulong> chunk in FolderInfo.clearCategories.Chunk(5000))
						{
							RepositoryFactory.CategoryRepository.ClearItemsCategories(CategoryParentTypes.Email, chunk);
						}
					}
				}

				// Both lists are dropped whatever the response status was.
				FolderInfo.newFlags = null;
				FolderInfo.clearCategories = null;
			}

			/// <summary>
			/// Deletes local items whose UIDs are no longer in idToUid. It checks the connection
			/// under the lock first, so nothing is removed once the link is gone.
			/// </summary>
			void RemoveDeletedMessages(ConnectionContext context)
			{
				List<ulong> oids;
				int count;

				lock (FolderInfo.messagesLock)
				{
					if (context.Connection.ConnectionState != ConnectionState.Connected)
					{
						if (Account.GoingOffline)
						{
							throw new MailExceptions.AbortedException("Going offline");
						}

						throw new MailExceptions.ConnectionException(Account, "", "");
					}

					// Snapshot of the server UIDs taken under the lock, widened to ulong for the
					// query.
					oids = new List<ulong>(FolderInfo.idToUid.Select(x => (ulong)x));
				}

				count = 0;
				// The before-count is taken only when logging is enabled, for the removal total in
				// the log line.
				if (Account.Configuration.EnableLog)
					count = Folder.MailItems.Count;

				// Removes items in this folder whose uniqueId is not in the server list. Items
				// with a null uniqueId, or with a nonzero syncFolder, are kept.
				FolderInfo.ItemRepository.Remove(
					FolderInfo.ItemRepository.Find(new QueryDefinition(new BooleanQuery(true,
					new FieldQuery("folder", Folder.dataObject.Oid),
					new NotQuery(new IntegerListQuery("uniqueId", oids)),
					new NotQuery(new FieldQuery("uniqueId", (string)null)),
					new FieldQuery("syncFolder", 0u)
				))));

				// Logs the count before removal minus the count after it.
				if (Account.LoggingStream != null)
					Account.LoggingStream.WriteLine("[IMAP] Removing " + (count - Folder.MailItems.Count) + " items after synchronization. Account: " + Account.Configuration.AccountName + " Folder: " + Folder.Path);
			}
		}
	}
}
