/*
 * Brings one folder's events, tasks or contacts in line with a CalDAV or CardDAV server. Execute
 * first sends pending local deletions to the server. It then lists the collection, using a
 * sync-collection report when the folder has a "useSyncReport" property and a depth-1 PROPFIND
 * otherwise. ProcessItems takes that listing, deletes local items that changed or vanished, drops
 * entries already current and downloads the rest in batches of 50. The counters, status and
 * davOptions are fields shared by these steps, and the folder's synchronizeItemsCommand slot is
 * cleared at start and again in AbortExecution.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.CalDav.ProtocolCommands;
using MailExceptions;
using RenriVel.iCalendar;
using RenriVel.Mail;
using RenriVel.Mail.Streams;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Common.UI.TaskDialog;

namespace RenriVel.CalDav
{
	partial class Synchronizer : IFolderSynchronizer, IAccessControlSynchronizer
	{
		partial class SynchronizeItemsCommand : Command
		{
			/// <summary>
			/// Progress is reported on a 0–100 scale: 20 after the server deletions, 50 and 80
			/// inside ProcessItems, and the maximum at the end. An AbortedException is swallowed, a
			/// MailExceptions.Exception passes through, and any other exception is wrapped.
			/// </summary>
			public override void Execute(WorkerStatus status)
			{
				StreamWriter writer = synchronizer.account.LoggingStream;

				if (writer != null)
				{
					writer.WriteLine("SynchronizeItemsCommand executing on ( " + folderInfo.Folder.Path + ")");
				}

				this.status = status;
				// Atomically empties the folder's command slot as soon as execution begins;
				// AbortExecution later clears it again only if it still holds this instance.
				Interlocked.Exchange(ref folderInfo.synchronizeItemsCommand, null);

				// This return comes before the try block, so the finally block does not run:
				// progress is left as it was and AbortExecution is not called on this path.
				if ((folderInfo.Actions & SynchronizeActions.CreateFolder) != 0)
				{
					// Folder must be created before calling this command.
					return;
				}

				status.UpdateStatus(Resources.Protocols.CalDav.Synchronizer.SynchronizingItemsCaption, String.Format(Resources.Protocols.CalDav.Synchronizer.SynchronizingItemsDetail, String.Empty, folderInfo.Folder.DisplayPath));
				status.Progress = 0;
				status.ProgressMaximum = 100;

				try
				{
					try
					{
						// Cached here so that DownloadCalDavItems and DownloadCardDavItems can
						// choose between multiget and plain GET.
						davOptions = synchronizer.Account.CalDavConfiguration.DavOptions;

						// Deletions are pushed before the listing is fetched, so an item the
						// server has just deleted should no longer appear in the listing that
						// follows.
						if ((resoureType & FolderType.Event) != 0)
						{
							deletedItems += DeleteFromServer(synchronizer.eventSynchronizer);
						}

						if ((resoureType & FolderType.Task) != 0)
						{
							deletedItems += DeleteFromServer(synchronizer.taskSynchronizer);
						}

						if ((resoureType & FolderType.Contact) != 0)
						{
							deletedItems += DeleteFromServer(synchronizer.contactSynchronizer);
						}

						status.Progress = 20;

						RenriVel.CalDav.ProtocolCommands.XmlRequestCommand davRequestCommand;
						MultiStatusResponse davMultiStatusResponse;

						// Only ETags and content types are requested here; item bodies are fetched
						// later, and only for entries that ProcessItems still holds after
						// filtering.
						PropertyDefinition[] queryProperties = new PropertyDefinition[]
						{
							new PropertyDefinition("DAV:", "getetag"),
							new PropertyDefinition("DAV:", "getcontenttype"),
						};

						Uri folderUri = GetFullPath(synchronizer.Account, folderInfo.Folder);

						if (folderInfo.Folder.dataObject.Properties.ContainsKey("useSyncReport"))
						{
							// Supports delta sync report
							bool deltaSyncReport = false;
							string syncToken = null;

							// The stored sync token lives in ContentVersionId; a missing token
							// becomes the empty string, which asks the server for the full
							// collection.
							syncToken = (String)folderInfo.Folder.dataObject.ContentVersionId ?? String.Empty;
							davRequestCommand = new RenriVel.CalDav.ProtocolCommands.SyncCollectionCommand(folderUri, syncToken, queryProperties);
							davMultiStatusResponse = synchronizer.Account.Connector.RunCommand(synchronizer.Account, davRequestCommand, CancellationToken) as MultiStatusResponse;

							// A non-empty token makes the response a delta, in which a missing
							// item does not mean a deleted one. With an empty token the listing is
							// complete, so DeleteObsoleteItems may delete local items that are
							// absent from it.
							deltaSyncReport = syncToken != String.Empty;

							// Entries whose href contains a control character are dropped before
							// anything looks them up.
							CleanResponseEntries(davMultiStatusResponse);

							// Any 4xx answer to the token request (for example 403 or 409) makes
							// the code discard the response and repeat the request with an empty
							// token, turning it into a full, non-delta sync.
							if ((Int32)davMultiStatusResponse.StatusCode >= 400 &&
								(Int32)davMultiStatusResponse.StatusCode < 500)
							{
								// Retry using initial full synchronization
								davMultiStatusResponse.Dispose();
								deltaSyncReport = false;
								davRequestCommand = new RenriVel.CalDav.ProtocolCommands.SyncCollectionCommand(folderUri, String.Empty, queryProperties);
								davMultiStatusResponse = synchronizer.Account.Connector.RunCommand(synchronizer.Account, davRequestCommand, CancellationToken) as MultiStatusResponse;
							}

							// Each pass disposes its response through the using block. The loop
							// ends on an error response, or when the collection's own entry does
							// not report InsufficientStorage.
							for (; ; )
							{
								using (davMultiStatusResponse)
								{
									if (!davMultiStatusResponse.Success)
									{
										ReportSynchronizationError(davMultiStatusResponse);
										break;
									}

									// The collection's own entry is kept in responseItem and then
									// taken out of the dictionary, so it is not handled as a
									// member item. Its status is what signals a truncated result.
									string currentUri = davRequestCommand.Uri.ToString();
									ResponseItem responseItem;

									if (davMultiStatusResponse.Items.TryGetValue(currentUri, out responseItem))
									{
										davMultiStatusResponse.Items.Remove(currentUri);
									}

									ProcessItems(davMultiStatusResponse.Items, deltaSyncReport);

									// The new token is saved after every page, so a later run
									// resumes from the last page that was actually processed.
									if (syncToken != davMultiStatusResponse.SyncToken)
									{
										folderInfo.Folder.dataObject.ContentVersionId = davMultiStatusResponse.SyncToken;
										RepositoryFactory.FolderRepository.ModifyItem(folderInfo.Folder.dataObject, "contentVersionId");
										syncToken = davMultiStatusResponse.SyncToken;
									}

									if (responseItem == null || responseItem.Status != StatusCode.InsufficientStorage)
									{
										// Through Uri does not go back to root, limit status code
										// does not apply to whole collection as well.
										break;
									}
								}

								// Try get more results
								deltaSyncReport = true;
								// Follow-up pages are deltas against the token just saved, which
								// is why deltaSyncReport is forced to true above and absent items
								// are left alone.
								davRequestCommand = new RenriVel.CalDav.ProtocolCommands.SyncCollectionCommand(folderUri, syncToken, queryProperties);
								davMultiStatusResponse = synchronizer.Account.Connector.RunCommand(synchronizer.Account, davRequestCommand, CancellationToken) as MultiStatusResponse;
							}
						}
						else
						{
							// Use Depth 1 PROPFIND request
							davRequestCommand = new RenriVel.CalDav.ProtocolCommands.PropfindCommand(folderUri, 1, queryProperties);
							// A depth-1 PROPFIND returns the collection and its direct members,
							// which always amounts to a full listing.
							davMultiStatusResponse = synchronizer.Account.Connector.RunCommand(synchronizer.Account, davRequestCommand, CancellationToken) as MultiStatusResponse;

							CleanResponseEntries(davMultiStatusResponse);

							using (davMultiStatusResponse)
							{
								if (davMultiStatusResponse.Success)
								{
									// The collection's own entry is removed here as well, and
									// false is passed because this listing is complete.
									davMultiStatusResponse.Items.Remove(davRequestCommand.Uri.ToString());
									ProcessItems(davMultiStatusResponse.Items, false);
								}
								else
								{
									ReportSynchronizationError(davMultiStatusResponse);
								}
							}
						}

						status.Detail = String.Format(CultureInfo.InvariantCulture, Resources.Protocols.CalDav.Synchronizer.SyncOf0Finished1Uploaded, folderInfo.Folder.DisplayPath, uploadedItems, deletedItems, responseItems, obsoleteItems, downloadedItems);

						status.Detail = Resources.Commands.Done;
					}
					catch (AbortedException)
					{
					}
					catch (MailExceptions.Exception)
					{
						// Exceptions from the mail exception hierarchy pass through unchanged; the
						// next handler wraps everything else, adding the full ToString text to the
						// message.
						throw;
					}
					catch (System.Exception ex)
					{
						throw new MailExceptions.Exception(Resources.Protocols.CalDav.Synchronizer.ErrorWhenSynchronizing + ex.ToString());
					}

					status.Progress = status.ProgressMaximum;

					if (writer != null)
					{
						writer.WriteLine("SynchronizeItemsCommand finished on ( " + folderInfo.Folder.Path + ")");
					}
				}
				finally
				{
					// Runs on success, on a swallowed abort and on a thrown exception alike, so
					// progress reaches its maximum and the folder slot is released.
					status.Progress = status.ProgressMaximum;
					AbortExecution(true);
				}
			}

			/// <summary>
			/// CompareExchange clears the folder slot only while it still references this command,
			/// so a different command stored there in the meantime is kept.
			/// </summary>
			public override void AbortExecution(bool inProgress)
			{
				Interlocked.CompareExchange(ref folderInfo.synchronizeItemsCommand, null, this);
				base.AbortExecution(inProgress);
			}

			#region Private implementation

			/// <summary>
			/// The error is reported through status rather than thrown, so the caller carries on:
			/// the sync-report loop breaks and PROPFIND processing simply ends.
			/// </summary>
			private void ReportSynchronizationError(MultiStatusResponse response)
			{
				MailExceptions.OperationException ex = new MailExceptions.OperationException(synchronizer.Account,
					String.Format(CultureInfo.InvariantCulture, Resources.Protocols.CalDav.Synchronizer.SyncOf01FailedDueToError, String.Empty, folderInfo.Folder.DisplayPath, synchronizer.Account.Configuration.AccountName, response.StatusMessage, response.StatusCode));

				// The server's extra message is attached under the "AdditionalData" key only when
				// it is non-empty.
				if (!String.IsNullOrEmpty(response.StatusAdditionalMessage))
				{
					ex.Data.Add("AdditionalData", response.StatusAdditionalMessage);
				}

				status.ReportException(ex);
			}

			/// <summary>
			/// Mutates items in place. Entries whose ETag matches a local item are removed, and
			/// only the rest are downloaded. For example, 10 entries with 7 matching ETags lead to
			/// 3 downloads.
			/// </summary>
			private void ProcessItems(Dictionary<string, ResponseItem> items, bool deltaSyncReport)
			{
				responseItems += items.Count;

				// Obsolete deletion must come before RemoveLocalItemsFromList. An item whose ETag
				// changed is deleted locally here, so it cannot match later, stays in the
				// dictionary and is downloaded again.
				if ((resoureType & FolderType.Event) != 0)
				{
					obsoleteItems += DeleteObsoleteItems(synchronizer.eventSynchronizer, items, deltaSyncReport);
				}

				if ((resoureType & FolderType.Task) != 0)
				{
					obsoleteItems += DeleteObsoleteItems(synchronizer.taskSynchronizer, items, deltaSyncReport);
				}

				if ((resoureType & FolderType.Contact) != 0)
				{
					obsoleteItems += DeleteObsoleteItems(synchronizer.contactSynchronizer, items, deltaSyncReport);
				}

				status.Progress = 50;

				if ((resoureType & FolderType.Event) != 0)
				{
					RemoveLocalItemsFromList(synchronizer.eventSynchronizer, items);
				}

				if ((resoureType & FolderType.Task) != 0)
				{
					RemoveLocalItemsFromList(synchronizer.taskSynchronizer, items);
				}

				if ((resoureType & FolderType.Contact) != 0)
				{
					RemoveLocalItemsFromList(synchronizer.contactSynchronizer, items);
				}

				status.Progress = 80;

				// Download items
				List<Uri> calDavItems = new List<Uri>();
				List<Uri> cardDavItems = new List<Uri>();

				// Abort is checked before each entry, and an abort leaves any batch that has not
				// yet been flushed undownloaded.
				foreach (ResponseItem item in items.Values)
				{
					if (IsAborted())
					{
						throw new AbortedException("Command aborted");
					}

					// Only statuses from OK up to, but not including, Ambiguous are downloaded, so
					// NotFound entries for deleted items are skipped.
					if (item.Status >= StatusCode.OK &&
						item.Status < StatusCode.Ambiguous)
					{
						Property property;

						// The content type decides the kind of entry: vCard types go to CardDAV;
						// calendar, vtodo or rfc822 types go to CalDAV; any type goes to CalDAV
						// under the GoDaddy option. An unrecognised type is ignored. Only when the
						// property is missing or empty do the .vcf or .ics extensions decide.
						if (item.Properties.TryGetValue("getcontenttype", out property) &&
							property.Value != "")
						{
							ContentType contentType = new ContentType(property.Value);

							if (contentType.MediaType == "text/vcard" ||
								contentType.MediaType == "text/x-vcard")
							{
								cardDavItems.Add(item.Uri);

								// A batch is flushed as soon as it holds 50 URIs, and the list is
								// cleared so that it collects the next batch.
								if (cardDavItems.Count == 50)
								{
									DownloadCardDavItems(cardDavItems);
									cardDavItems.Clear();
								}
							}
							else if (contentType.MediaType == "text/calendar" ||
								contentType.MediaType == "text/vtodo" ||
								contentType.MediaType == "message/rfc822" ||
								(synchronizer.account.CalDavConfiguration.HackOptions & HackOptions.GoDaddy) != 0) // GoDaddy does not set content type
							{
								calDavItems.Add(item.Uri);

								if (calDavItems.Count == 50)
								{
									DownloadCalDavItems(calDavItems);
									calDavItems.Clear();
								}
							}
						}
						else if (item.Uri.OriginalString.EndsWith(".vcf"))
						{
							cardDavItems.Add(item.Uri);

							if (cardDavItems.Count == 50)
							{
								DownloadCardDavItems(cardDavItems);
								cardDavItems.Clear();
							}
						}
						else if (item.Uri.OriginalString.EndsWith(".ics"))
						{
							calDavItems.Add(item.Uri);

							if (calDavItems.Count == 50)
							{
								DownloadCalDavItems(calDavItems);
								calDavItems.Clear();
							}
						}
					}
				}

				if (IsAborted())
				{
					throw new AbortedException("Command aborted");
				}

				if (calDavItems.Count > 0)
				{
					DownloadCalDavItems(calDavItems);
				}

				if (cardDavItems.Count > 0)
				{
					DownloadCardDavItems(cardDavItems);
				}

				downloadedItems += calDavItems.Count + cardDavItems.Count;
			}


			/// <summary>
			/// The values double as TaskDialog button ids; Cancel serves only as the initial value
			/// and, because it is not DeleteItemLocally, is treated like a skip.
			/// </summary>
			private enum AskUserResult
			{
				Cancel = 2,
				SkipItem = 102,
				DeleteItemLocally = 104,
			}

			/// <summary>
			/// Selects the folder's items that have a uniqueId and match the syncFlags flag query
			/// for 1, sends a DELETE for each, and then removes the affected items locally in a
			/// single call. Returns the number removed locally.
			/// </summary>
			private Int32 DeleteFromServer<TStorageItem>(ItemSynchronizer<TStorageItem> synchronizer)
				where TStorageItem : class, ISynchronizableRepositoryItem, IRepositoryItemWithFolder, IRepositoryItemWithAccount
			{
				IEnumerable<TStorageItem> items = synchronizer.Repository.Find(new QueryDefinition(new BooleanQuery(true,
				  new FieldQuery("folder", folderInfo.Folder.dataObject.Oid),
				  new NotQuery(new FieldQuery("uniqueId", null)),
				  new FlagsQuery("syncFlags", 1UL))));

				DeleteCommand deleteCommand;
				DeleteResponse response;
				List<UInt64> itemsToDelete = new List<UInt64>();
				AskUserResult askUserResult = AskUserResult.Cancel;
				Boolean preserveResult = false;

				// The results are copied into a list, so the query is fully enumerated before the
				// first network request is made.
				foreach (TStorageItem item in new List<TStorageItem>(items))
				{
					if (IsAborted())
					{
						throw new AbortedException("Command aborted");
					}

					// The item's uniqueId serves as the resource URI, and its VersionId is handed
					// to the DeleteCommand together with it.
					deleteCommand = new DeleteCommand(new Uri(item.UniqueId as String), item.VersionId as String);

					using (response = synchronizer.Account.Connector.RunCommand(synchronizer.Account, deleteCommand, CancellationToken) as DeleteResponse)
					{
						if (!response.Success)
						{
							// Once the user ticks the verification box, the first answer is reused
							// for every later failure without another dialog. For example,
							// choosing DeleteItemLocally with the box ticked deletes all remaining
							// failures locally.
							if (!preserveResult)
							{
								askUserResult = AskUserOnDelete(synchronizer.GetTitle(item), response, out preserveResult);
							}

							// After a skip the item stays in the repository unchanged, so a later
							// run's query finds it again.
							if (askUserResult == AskUserResult.DeleteItemLocally)
							{
								itemsToDelete.Add(item.Oid);
							}
						}
						else
						{
							itemsToDelete.Add(item.Oid);
						}
					}
				}

				if (itemsToDelete.Count > 0)
				{
					synchronizer.DeleteItems(itemsToDelete.ToArray());
				}

				return itemsToDelete.Count;
			}

			/// <summary>
			/// Looks at the folder's items that have a uniqueId and match the primary query. An
			/// item present in the response is deleted when its status is NotFound or its ETag
			/// differs. An absent item is deleted only when the listing is complete. For example,
			/// with a full listing {A:e1} and local items A:e0 and C, both are deleted, and A is
			/// downloaded again afterwards.
			/// </summary>
			private Int32 DeleteObsoleteItems<TStorageItem>(ItemSynchronizer<TStorageItem> synchronizer, Dictionary<string, RenriVel.CalDav.ProtocolCommands.ResponseItem> items, bool deltaSyncReport)
				where TStorageItem : class, ISynchronizableRepositoryItem, IRepositoryItemWithFolder, IRepositoryItemWithAccount
			{
				List<UInt64> itemsToDelete = new List<UInt64>();
				ResponseItem responseItem;

				QueryDefinition query = QueryDefinition.Merge(new QueryDefinition(new BooleanQuery(true,
					new FieldQuery("folder", folderInfo.Folder.dataObject.Oid),
					new NotQuery(new FieldQuery("uniqueId", null)))),
					synchronizer.GetIsPrimaryQuery());

				foreach (TStorageItem item in synchronizer.Repository.Find(query))
				{
					// In delta mode an item missing from the response is left untouched, because
					// the delta lists only changes.
					if (items.TryGetValue(item.UniqueId as String, out responseItem))
					{
						if (responseItem.Status == StatusCode.NotFound ||
							!responseItem.Etag.Equals(item.VersionId as String))
						{
							itemsToDelete.Add(item.Oid);
						}
					}
					else if (!deltaSyncReport)
					{
						itemsToDelete.Add(item.Oid);
					}
				}

				if (itemsToDelete.Count > 0)
				{
					synchronizer.DeleteItems(itemsToDelete.ToArray());
				}

				return itemsToDelete.Count;
			}

			/// <summary>
			/// Removes response entries whose local item in this folder has the same ETag, so that
			/// only new or changed entries remain to be downloaded. An empty dictionary skips the
			/// query entirely.
			/// </summary>
			private void RemoveLocalItemsFromList<TStorageItem>(ItemSynchronizer<TStorageItem> synchronizer, Dictionary<string, RenriVel.CalDav.ProtocolCommands.ResponseItem> items)
				where TStorageItem : class, ISynchronizableRepositoryItem, IRepositoryItemWithFolder, IRepositoryItemWithAccount
			{
				if (items.Count > 0)
				{
					foreach (TStorageItem item in synchronizer.Repository.Find(new QueryDefinition(new BooleanQuery(true,
						new FieldQuery("folder", folderInfo.Folder.dataObject.Oid),
						new ListQuery("uniqueId", items.Keys)))))
					{
						// ContainsKey protects the indexer when a second local item with the same
						// uniqueId arrives after the entry has already been removed.
						if (items.ContainsKey(item.UniqueId as string) &&
							items[item.UniqueId as string].Etag.Equals(item.VersionId as string))
						{
							items.Remove(item.UniqueId as String);
						}
					}
				}
			}

			/// <summary>
			/// Multiget is used only when davOptions includes CalendarAccess; otherwise each URI is
			/// fetched with its own GET. Card downloads below choose the same way based on
			/// Addressbook.
			/// </summary>
			private void DownloadCalDavItems(IList<Uri> uris)
			{
				if ((davOptions & DavOptions.CalendarAccess) == 0)
				{
					DownloadItemsGet(uris, true);
				}
				else
				{
					DownloadItemsMultiget(uris, true);
				}
			}

			private void DownloadCardDavItems(IList<Uri> uris)
			{
				if ((davOptions & DavOptions.Addressbook) == 0)
				{
					DownloadItemsGet(uris, false);
				}
				else
				{
					DownloadItemsMultiget(uris, false);
				}
			}

			/// <summary>
			/// Sends one GET per URI after turning it into an absolute address. A parse
			/// FormatException or a failed status is written to status.Detail, and the loop goes on
			/// with the next URI.
			/// </summary>
			private void DownloadItemsGet(IList<Uri> uris, Boolean calDav)
			{
				Uri uri;
				GetCommand getCommand;
				GetResponse getResponse;
				Stream responseStream;

				foreach (Uri item in uris)
				{
					if (IsAborted())
					{
						throw new AbortedException("Command aborted");
					}

					uri = GetAbsolutePath(synchronizer.Account, item);

					getCommand = new GetCommand(uri, false);

					using (getResponse = (GetResponse)synchronizer.Account.Connector.RunCommand(synchronizer.Account, getCommand, CancellationToken))
					{
						// Under the GoDaddy option a MultiStatus answer is also accepted as a
						// successful body.
						if (getResponse.StatusCode == StatusCode.OK ||
							((synchronizer.account.CalDavConfiguration.HackOptions & HackOptions.GoDaddy) != 0 &&
							getResponse.StatusCode == StatusCode.MultiStatus))
						{
							try
							{
								using (responseStream = getResponse.GetResponseStream())
								{
									if (calDav)
									{
										CreateCalDavItem(responseStream, CharsetEncoding.GetEncoding(getResponse.CharacterSet), getResponse.Uri, getResponse.ETag);
									}
									else
									{
										CreateCardDavItem(responseStream, getResponse.Uri, getResponse.ETag);
									}
								}
							}
							catch (FormatException exp)
							{
								// Each failure overwrites status.Detail, so only the most recent
								// failure message remains visible.
								status.Detail = String.Format(CultureInfo.InvariantCulture, Resources.Protocols.CalDav.Synchronizer.SyncOfItem0FailedDueTo, uri, exp.Message);
							}
						}
						else
						{
							status.Detail = String.Format(CultureInfo.InvariantCulture, Resources.Protocols.CalDav.Synchronizer.SyncOfItem0FailedDueTo, uri, getResponse.StatusMessage);
						}
					}
				}
			}

			/// <summary>
			/// Fetches the whole batch in a single REPORT against the folder URI and parses the
			/// data embedded in each entry with an OK status.
			/// </summary>
			private void DownloadItemsMultiget(IList<Uri> uris, Boolean calDav)
			{
				Uri folderUri = GetFullPath(synchronizer.Account, folderInfo.Folder);
				RenriVel.CalDav.ProtocolCommands.XmlRequestCommand multigetCommand;

				if (calDav)
				{
					multigetCommand = new RenriVel.CalDav.ProtocolCommands.CalendarMultigetCommand(folderUri, uris);
				}
				else
				{
					multigetCommand = new RenriVel.CalDav.ProtocolCommands.AddressBookMultigetCommand(folderUri, uris);
				}

				using (MultiStatusResponse multigetResponse = synchronizer.Account.Connector.RunCommand(synchronizer.Account, multigetCommand, CancellationToken) as MultiStatusResponse)
				{
					if (multigetResponse.Success)
					{
						foreach (ResponseItem item in multigetResponse.Items.Values)
						{
							if (item.Status == StatusCode.OK)
							{
								try
								{
									if (calDav)
									{
										CreateCalDavItem(item);
									}
									else
									{
										CreateCardDavItem(item);
									}

									// Skips the failure message below for an item that was parsed,
									// and also for one whose FormatException was already recorded.
									continue;
								}
								catch (FormatException exp)
								{
									status.Detail = String.Format(CultureInfo.InvariantCulture, Resources.Protocols.CalDav.Synchronizer.SyncOfItem0FailedDueTo, item.Uri, exp.Message);
									continue;
								}
							}

							// Reached only by entries whose status is not OK.
							status.Detail = String.Format(CultureInfo.InvariantCulture, Resources.Protocols.CalDav.Synchronizer.SyncOfItem0FailedDueTo, item.Uri, item.Status.ToString());
						}
					}
					else
					{
						status.Detail = String.Format(CultureInfo.InvariantCulture, Resources.Protocols.CalDav.Synchronizer.SyncOfItemsFailedDueTo, folderUri, multigetResponse.StatusMessage ?? "", multigetResponse.StatusCode);
					}
				}
			}

			/// <summary>
			/// Only the first schedule component is examined, since both branches end the loop. An
			/// event or task creates an item from the whole calendar when the folder type allows
			/// it, any other component type is ignored, and an empty calendar creates nothing.
			/// </summary>
			private void CreateCalDavItem(Stream payloadStream, Encoding encoding, Uri uri, String eTag)
			{
				RenriVel.iCalendar.Calendar calendar = new RenriVel.iCalendar.Calendar(payloadStream, encoding);

				foreach (ScheduleComponent item in calendar.ScheduleComponents)
				{
					if (item is Event)
					{
						if ((folderInfo.Folder.Type & FolderType.Event) != 0)
						{
							synchronizer.eventSynchronizer.CreateItem(folderInfo.Folder, calendar, GetAbsolutePath(synchronizer.Account, uri), eTag, CancellationToken);
						}

						break;
					}

					if (item is Task)
					{
						if ((folderInfo.Folder.Type & FolderType.Task) != 0)
						{
							synchronizer.taskSynchronizer.CreateItem(folderInfo.Folder, calendar, GetAbsolutePath(synchronizer.Account, uri), eTag, CancellationToken);
						}
					}

					break;
				}
			}

			private void CreateCalDavItem(ResponseItem item)
			{
				Property property;

				if (item.Properties.TryGetValue("calendar-data", out property) &&
					property.PropertyStatus.Status == StatusCode.OK)
				{
					// The property text is re-encoded as UTF-8 bytes so that the stream matches
					// the Encoding.UTF8 passed with it.
					Stream ms = new ScatteredMemoryStream(Encoding.UTF8.GetBytes(property.Value));
					CreateCalDavItem(ms, Encoding.UTF8, item.Uri, item.Etag);
				}
			}

			private void CreateCardDavItem(Stream payloadStream, Uri uri, String eTag)
			{
				// Card data is parsed and stored only when the folder type includes Contact;
				// otherwise the stream is left unread.
				if ((folderInfo.Folder.Type & FolderType.Contact) != 0)
				{
					Card card = new Card(payloadStream);
					synchronizer.contactSynchronizer.CreateItem(folderInfo.Folder, card, GetAbsolutePath(synchronizer.Account, uri), eTag, CancellationToken);
				}
			}

			private void CreateCardDavItem(ResponseItem item)
			{
				Property property;

				if (item.Properties.TryGetValue("address-data", out property) &&
					property.PropertyStatus.Status == StatusCode.OK)
				{
					CreateCardDavItem(new ScatteredMemoryStream(Encoding.UTF8.GetBytes(property.Value)), item.Uri, item.Etag);
				}
			}

			/// <summary>
			/// Shows a dialog with skip and delete-locally buttons, where skip is the default. The
			/// verification checkbox state comes back through preserveResult.
			/// </summary>
			private AskUserResult AskUserOnDelete(string itemTitle, DeleteResponse response, out Boolean preserveResult)
			{
				TaskDialog dialog = new TaskDialog();

				dialog.WindowTitle = String.Format(Resources.Protocols.CalDav.Synchronizer.SynchronizationOfFolder, folderInfo.folder.DisplayPath);
				dialog.MainInstruction = String.Format(Resources.Protocols.CalDav.Synchronizer.FailedToDeleteItem, itemTitle);
				dialog.Content = String.Format(Resources.Protocols.CalDav.Synchronizer.ItemWasnTDeletedFromCalDAV, response.StatusMessage, response.StatusCode);

				dialog.Buttons = new TaskDialogButton[]
				{
					new TaskDialogButton((Int32)AskUserResult.SkipItem, Resources.Protocols.CalDav.Synchronizer.SkipDelete),
					new TaskDialogButton((Int32)AskUserResult.DeleteItemLocally, Resources.Protocols.CalDav.Synchronizer.DeleteItemLocally)
				};

				dialog.VerificationText = Resources.Protocols.CalDav.Synchronizer.UseThisChoiceForAllItem;
				dialog.DefaultButton = (Int32)AskUserResult.SkipItem;

				AskUserResult result = (AskUserResult)status.Ask(dialog);

				preserveResult = dialog.VerificationFlagChecked;

				return result;
			}

			private void CleanResponseEntries(MultiStatusResponse response)
			{
				// The keys are copied first, because removing entries from a Dictionary while
				// enumerating its Keys would throw an InvalidOperationException.
				IList<String> keys = new List<String>(response.Items.Keys);

				foreach (String key in keys)
				{
					for (int i = 0; i < key.Length; i++)
					{
						if (Char.IsControl(key, i))
						{
							// One control character anywhere in a key is enough to drop the entry,
							// for example a newline inside an href.
							response.Items.Remove(key);
							break;
						}
					}
				}
			}

			#endregion
		}
	}
}
