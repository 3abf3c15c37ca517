/*
 * Generic base that moves items of one storage kind between the local repositories and an Exchange
 * folder through the EWS managed API. Synchronize pages through SyncFolderItems 512 changes at a
 * time and hands them to the synchronize context, which calls back into ChangesToItems to load
 * full properties in size-limited batches per item class and turn them into local items through
 * the abstract converters. Upload, Move and Delete push local changes and write the server id and
 * change key back before committing to their context. Subclasses supply property sets and
 * conversions and may override attachments, invitations, partial updates and commit hooks. Private
 * helpers compare local mail dates with the server for limited-time sync and trim old local mail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Query;
using Microsoft.Exchange.WebServices.Data;
using RenriVel.Protocols.Common;
using ExchangeItem = Microsoft.Exchange.WebServices.Data.Item;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;

namespace RenriVel.Protocols.Exchange
{
    /// <summary>
    /// TStorageItem must be a class that has a folder and categories; TItem is an application item
    /// with a parameterless constructor that can create itself from storage data.
    /// </summary>
    internal abstract class ExchangeItemSynchronizer<TItem, TStorageItem> : ItemSynchronizer<TItem, TStorageItem> where TStorageItem : class, IRepositoryItemWithFolder, ICategorizableRepositoryItem where TItem : Storage.Application.Item<TItem, TStorageItem>, Storage.Application.IItemCreation<TItem, TStorageItem>, new()
    {
        /// <summary>
        /// The same account handed to the base constructor, kept with its Exchange type; it is set
        /// only in the constructor.
        /// </summary>
        public ExchangeAccount ExchangeAccount
        {
            get;
            private set;
        }

        protected ExchangeItemSynchronizer(ExchangeAccount account) : base(account)
        {
            this.ExchangeAccount = account;
            // Adds "flags" to the allowForReadOnlyFields collection inherited from the base class;
            // how that collection is used is decided there.
            this.allowForReadOnlyFields.Add("flags");
        }

        /// <summary>
        /// When an override returns true, Synchronize passes a delegate that updates existing items
        /// in place through UpdateApplicationData instead of leaving that delegate null.
        /// </summary>
        protected virtual bool SupportsPartialUpdates => false;

        protected override Commands.Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
        {
            // Every request run by the base class is wrapped in an Exchange command bound to this
            // account, carrying the error format and its arguments.
            return new ExchangeGenericInterruptibleCommand(account as ExchangeAccount, action, cancellationToken, errorFormat, errorParams);
        }

        protected override void Delete(IItemDeleteContext<TItem> deleteContext, Storage.Application.Folder folder, IEnumerable<TItem> items, CancellationToken cancellationToken)
        {
            // Items are split by ShouldSendInvitations, with no Exchange item available yet, so
            // there are at most two groups and each group is deleted with a single DeleteItems
            // request.
            var forSync = items.GroupBy(i => ShouldSendInvitations(i, null));

            foreach (var itemsByMode in forSync)
            {
                if (itemsByMode.Any())
                {
                    var service = (account as ExchangeAccount).ExchangeService;
                    // Hard delete skips the deleted-items folder; cancellations are sent only for
                    // the group whose key is true, and the last argument, which suppresses read
                    // receipts, is true only when the requested server version is Exchange 2013 or
                    // later.
                    var results = service.DeleteItems(itemsByMode.Select(i => new ItemId(i.DataObject.UniqueId)), DeleteMode.HardDelete,
                        itemsByMode.Key ? SendCancellationsMode.SendToAllAndSaveCopy : SendCancellationsMode.SendToNone,
                        AffectedTaskOccurrence.AllOccurrences,
                        service.RequestedServerVersion >= ExchangeVersion.Exchange2013);

                    // The responses are paired with the items by position, so the two enumerators
                    // are walked in lockstep and the loop stops when either one runs out.
                    using var itemsEnumerator = itemsByMode.GetEnumerator();
                    using var resultsEnumerator = results.GetEnumerator();

                    while (itemsEnumerator.MoveNext() && resultsEnumerator.MoveNext())
                    {
                        // A not-found error is committed like a success, because the item is
                        // already gone on the server and the local delete can proceed.
                        if (resultsEnumerator.Current.Result == ServiceResult.Success || (resultsEnumerator.Current.Result == ServiceResult.Error && resultsEnumerator.Current.ErrorCode == ServiceError.ErrorItemNotFound))
                        {
                            deleteContext.Commit(itemsEnumerator.Current);
                        }
                        else if (resultsEnumerator.Current.Result == ServiceResult.Error)
                        {
                            // Any other error is reported with the item title and the server's
                            // message and the item is not committed; results that are neither
                            // success nor error get neither call.
                            deleteContext.Error(itemsEnumerator.Current, string.Format(Protocols.Resources.Protocols.Common.DeleteItemFailed, itemsEnumerator.Current.ItemTitle, resultsEnumerator.Current.ErrorMessage), false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves each item to the server (a new one into the folder, a bound one in place), then
        /// its attachments, takes the server id and change key and commits it.
        /// </summary>
        protected override void Upload(IItemUploadContext<TItem> uploadContext, Storage.Application.Folder folder, IEnumerable<TItem> items, CancellationToken cancellationToken)
        {
            var service = this.ExchangeAccount.ExchangeService;

            foreach (var item in items)
            {
                // Cancellation is checked before each item, so items already committed stay
                // committed and the remaining ones are left untouched.
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new CommandAbortedException();
                }

                // A null server id marks an item that has never been uploaded, which selects Save
                // into the folder instead of Update.
                bool wasNew = item.DataObject.UniqueId == null;
                // The subclass builds or binds the Exchange item and starts the list of extra
                // property names that is finally passed to the commit.
                var exchangeItem = ConvertApplicationData(service, item, uploadContext.GetChildren, out List<string> additionalProperties);
                // Decided per item after conversion, so an override can look at the converted
                // Exchange item.
                bool sendInvitations = ShouldSendInvitations(item, exchangeItem);

                if (wasNew)
                {
                    // Only appointments take an invitation mode; every other item is saved into
                    // the folder with the folder's server id.
                    if (exchangeItem is Appointment appointment)
                        appointment.Save(new FolderId(folder.dataObject.UniqueId), sendInvitations ? SendInvitationsMode.SendToAllAndSaveCopy : SendInvitationsMode.SendToNone);
                    else
                        exchangeItem.Save(new FolderId(folder.dataObject.UniqueId));
                }
                else
                {
                    // Existing items are updated with AutoResolve conflict handling; appointments
                    // also send or suppress updates to attendees.
                    if (exchangeItem is Appointment appointment)
                        appointment.Update(ConflictResolutionMode.AutoResolve, sendInvitations ? SendInvitationsOrCancellationsMode.SendToAllAndSaveCopy : SendInvitationsOrCancellationsMode.SendToNone);
                    else
                        exchangeItem.Update(ConflictResolutionMode.AutoResolve);
                }

                // Attachments are handled only after the save or update, so the item already
                // exists on the server, and the subclass may add property names to the commit
                // list.
                additionalProperties.AddRange(ConvertApplicationDataAttachments(service, item, exchangeItem, uploadContext.GetChildren, cancellationToken));

                // The server id and change key are stored locally; Synchronize later treats an
                // item as changed when the server change key differs from this stored version.
                item.DataObject.UniqueId = exchangeItem.Id.UniqueId;
                item.DataObject.VersionId = exchangeItem.Id.ChangeKey;

                CommitUpload(uploadContext, folder, item, exchangeItem, wasNew, additionalProperties);
            }
        }

        /// <summary>
        /// By default commits with the collected property names, or an empty array when none were
        /// given.
        /// </summary>
        protected virtual void CommitUpload(IItemUploadContext<TItem> uploadContext, Storage.Application.Folder folder, TItem item, ExchangeItem exchangeItem, bool wasNew, IEnumerable<string>? additionalProperties = null)
        {
            uploadContext.Commit(item, additionalProperties?.ToArray() ?? Array.Empty<string>());
        }

        /// <summary>
        /// By default commits the moved item with null as the second argument; overrides can use
        /// the moved Exchange item.
        /// </summary>
        protected virtual void CommitMove(IItemMoveContext<TItem> moveContext, Storage.Application.Folder folder, TItem item, ExchangeItem exchangeItem)
        {
            moveContext.Commit(item, null);
        }

        /// <summary>
        /// Delete calls this with a null Exchange item, so an override must cope with that case.
        /// </summary>
        protected virtual bool ShouldSendInvitations(TItem item, ExchangeItem exchangeItem)
        {
            // Should only be overriden if the protocol has implemented a way
            // to get all recipients in optional categories (CC'd or BCC'd)
            // when you are syncing them from server to offline.
            return true;
        }

        /// <summary>
        /// Moves are offered only when the account is not read-only.
        /// </summary>
        protected override bool SupportsMove => !account.IsReadOnly;

        protected override void Move(IItemMoveContext<TItem> moveContext, Storage.Application.Folder folder, IEnumerable<TItem> items, Storage.Application.Folder targetFolder, CancellationToken cancellationToken)
        {
            var exchangeAccount = account as ExchangeAccount;
            var service = exchangeAccount.ExchangeService;

            foreach (var moveItem in items)
            {
                try
                {
                    var itemId = moveItem.DataObject.UniqueId;
                    var targetFolderId = targetFolder.dataObject.UniqueId;

                    // The item is bound with only its id to get an object to call Move on, which
                    // costs one request to bind and one to move.
                    var movedItem = ExchangeItem.Bind(service, new ItemId(itemId), PropertySet.IdOnly).Move(new FolderId(targetFolderId));

                    if (movedItem != null)
                    {
                        // Moving gives the item a new server id and change key, which must replace
                        // the old ones before the commit.
                        moveItem.DataObject.UniqueId = movedItem.Id.UniqueId;
                        moveItem.DataObject.VersionId = movedItem.Id.ChangeKey;

                        CommitMove(moveContext, folder, moveItem, movedItem);
                    }
                    else
                    {
                        // Failed to move but no error
                        // Fall back to reupload
                        moveContext.Upload(moveItem);
                    }
                }
                catch (ServiceResponseException ex)
                {
                    // A not-found item cannot be moved, so it is handed back to the context to be
                    // uploaded again.
                    if (ex.ErrorCode == ServiceError.ErrorItemNotFound)
                    {
                        // The item was not found on server
                        // When this happens we need to reupload the item.
                        moveContext.Upload(moveItem);
                    }
                    else
                    {
                        // Other server errors stop the loop; items before this one are already
                        // committed.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Default does nothing and asks for no extra properties; overrides create, update or
        /// delete attachments after the item has been saved.
        /// </summary>
        protected virtual IEnumerable<string> ConvertApplicationDataAttachments(ExchangeService service, TItem item, ExchangeItem exchangeItem, Func<TItem, IEnumerable<TItem>> getChildren, CancellationToken cancellationToken)
        {
            // Delete, create or update attachments on server
            // Return a list of additional properties that should be returned with the request (e.g. HasAttachment, AttachmentCount)
            return Array.Empty<string>();
        }

        /// <summary>
        /// Called only through the partial-update delegate built in Synchronize when
        /// SupportsPartialUpdates is true.
        /// </summary>
        protected virtual void UpdateApplicationData(ExchangeService service, TItem item, ItemChange itemChange)
        {
            // Do nothing by default
        }

        /// <summary>
        /// Chosen per item class, since ChangesToItems, the partial update and the download all
        /// load each class with its own property set.
        /// </summary>
        protected abstract PropertySet GetPropertySet(ExchangeService service, string itemClass);

        /// <summary>
        /// Turns one loaded server item into zero or more local items for the folder.
        /// </summary>
        protected abstract IEnumerable<TItem> ConvertApplicationData(ExchangeService service, Storage.Application.Folder folder, ExchangeItem item, CancellationToken cancellationToken);

        /// <summary>
        /// Turns a local item into an Exchange item ready to Save or Update, and returns the names
        /// of extra properties for the commit.
        /// </summary>
        protected abstract ExchangeItem ConvertApplicationData(ExchangeService service, TItem item, Func<TItem, IEnumerable<TItem>> getChildren, out List<string> additionalProperties);

        /// <summary>
        /// A ServiceObjectPropertyException from one item yields nothing for that item instead of
        /// aborting the whole batch; any other exception still propagates.
        /// </summary>
        IEnumerable<TItem> ConvertApplicationDataAndSkipUnparsable(ExchangeService service, Storage.Application.Folder folder, ExchangeItem item, CancellationToken cancellationToken)
        {
            List<TItem> result = new List<TItem>();

            try
            {
                result.AddRange(ConvertApplicationData(service, folder, item, cancellationToken));
            }
            catch (ServiceObjectPropertyException)
            {
                // In rare cases the server will report true on
                // HasChanged but return incorrect data to the client
            }

            return result;
        }

        /// <summary>
        /// Written as an iterator, so this cancellation check and all server calls run only when
        /// the caller starts enumerating the result.
        /// </summary>
        IEnumerable<TItem> ChangesToItems(ExchangeService service, Storage.Application.Folder folder, IEnumerable<ItemChange> changes, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                throw new CommandAbortedException();
            }

            // Changes without an Item object are skipped, and the rest are grouped by item class
            // because each class is loaded with its own property set.
            foreach (var changeBlock in changes.Where(c => c.Item != null).GroupBy(c => c.Item.ItemClass))
            {
                // Items are collected into batches estimated below 10 MiB, and each batch is
                // loaded with one LoadPropertiesForItems request.
                long totalEstimatedSize = 0;
                var queuedItems = new List<ExchangeItem>();

                foreach (var change in changeBlock)
                {
                    long itemSize;

                    try
                    {
                        // Some items (e.g. calendar event from E-mail) does not return a size when
                        // the LoadPropertiesForItems method is being called and will throw an exception
                        // The size seems valid before the LoadPropertiesForItems method is being called
                        itemSize = change.Item.Size;
                    }
                    catch (ServiceObjectPropertyException)
                    {
                        itemSize = 0;
                    }

                    // An empty batch always accepts the item, so an item larger than 10 MiB is
                    // loaded alone. Example with sizes 4, 5 and 3 MiB: 4 is taken, 4+5=9 is taken,
                    // 9+3=12 is not under 10, so the first two are loaded and 3 starts a new
                    // batch.
                    if (queuedItems.Count == 0 || totalEstimatedSize + itemSize < 10 * 1024 * 1024L)
                    {
                        queuedItems.Add(change.Item);
                        totalEstimatedSize += itemSize;
                    }
                    else
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            throw new CommandAbortedException();
                        }

                        // The full batch is loaded and its converted items are yielded before the
                        // next batch is requested.
                        service.LoadPropertiesForItems(queuedItems, GetPropertySet(service, changeBlock.Key));

                        foreach (var queuedItem in queuedItems)
                        {
                            foreach (var convertedItem in ConvertApplicationDataAndSkipUnparsable(service, folder, queuedItem, cancellationToken))
                            {
                                yield return convertedItem;
                            }
                        }

                        // The item that did not fit becomes the first entry of the next batch, and
                        // the size total restarts from its size.
                        queuedItems.Clear();
                        queuedItems.Add(change.Item);
                        totalEstimatedSize = itemSize;
                    }
                }

                if (queuedItems.Count > 0)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        throw new CommandAbortedException();
                    }

                    // The last batch of a class is converted only when the whole load succeeds;
                    // otherwise its items yield nothing.
                    if (service.LoadPropertiesForItems(queuedItems, GetPropertySet(service, changeBlock.Key)).OverallResult == ServiceResult.Success)
                    {
                        foreach (var queuedItem in queuedItems)
                        {
                            foreach (var convertedItem in ConvertApplicationDataAndSkipUnparsable(service, folder, queuedItem, cancellationToken))
                            {
                                yield return convertedItem;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns -1 and two nulls without calling the server when the folder has no target date
        /// or the account has limited-time sync off.
        /// </summary>
        internal Task<(int itemCountServer, DateTime? oldestMailDate, DateTime? latestMailDate)> LimitedSyncEndRangeCheckAsync(Storage.Application.Folder folder, CancellationToken cancellationToken)
        {
            var account = this.Account as ExchangeAccount;
            if (folder.LimitedSyncTargetDateUtc is not DateTime || !account.LimitedTimeSyncEnabled)
            {
                return System.Threading.Tasks.Task.FromResult((-1, (DateTime?)null, (DateTime?)null));
            }

            // The server queries run inside RunRequest at background priority, with an error
            // message naming the folder.
            return RunRequest((ws, ct) =>
            {
                var startDate = folder.LimitedSyncTargetDateUtc!.Value;
                var folderId = folder.dataObject.UniqueId!;
                var exchangeService = account.ExchangeService;

                var olderMailDate = GetOldestMailDate(folderId, exchangeService);
                var fetchItemResults = GetLatestMail(folderId, startDate, exchangeService);
                // The newest mail received before the target date, or null when none exists;
                // TotalCount is the number of server items matching that filter, not only the one
                // returned.
                var latestMailDate = fetchItemResults.Items.Count > 0 ? fetchItemResults.Items[0].DateTimeReceived : default(DateTime?);
                var itemCountServer = fetchItemResults.TotalCount;

                // A target date earlier than the oldest mail on the server means nothing older
                // exists, so the folder's target date is reset and it is marked as not ready.
                if (startDate < olderMailDate)
                {
                    folder.LimitedSyncTargetDateUtc = default(DateTime);
                    folder.LimitedSyncReady = false;
                }

                // The values are returned in the order count, latest date, oldest date.
                return System.Threading.Tasks.Task.FromResult((itemCountServer, latestMailDate, olderMailDate));
            }, cancellationToken, OperationPriority.Background, Protocols.Resources.Protocols.Common.SynchronizeItemsError, folder.Name);
        }

        private DateTime? GetOldestMailDate(string folderId, ExchangeService service)
        {
            // A one-item view sorted ascending by received date returns the oldest mail, and only
            // its id and date are requested; the result is null for an empty folder.
            var sortingView = new ItemView(1)
            {
                OrderBy =
                {
                    { ItemSchema.DateTimeReceived, SortDirection.Ascending }
                },
                PropertySet = new PropertySet(BasePropertySet.IdOnly, ItemSchema.DateTimeReceived)
            };

            var findResults = service.FindItems(new FolderId(folderId), sortingView);
            return findResults.Items.Count > 0 ? findResults.Items[0].DateTimeReceived : default(DateTime?);
        }

        private FindItemsResults<Microsoft.Exchange.WebServices.Data.Item> GetLatestMail(string folderId, DateTime startDate, ExchangeService service)
        {
            var sortingView = new ItemView(1)
            {
                OrderBy =
                {
                    { ItemSchema.DateTimeReceived, SortDirection.Descending }
                },
            };

            // The filter is strict, so mail received exactly at the target date is not counted;
            // the whole result is returned so the caller also gets TotalCount.
            var searchQueryFilter = new SearchFilter.IsLessThan(ItemSchema.DateTimeReceived, startDate);
            return service.FindItems(new FolderId(folderId), searchQueryFilter, sortingView);
        }
        
        private DateTime RemoveOldMails(Storage.Application.Folder folder, DateTime max, (int count, QueryCondition query)[] limits, CancellationToken cancellationToken)
        {
            // Without limits, mail is trimmed by date only, with the helpers' default of keeping
            // zero items and no extra query.
            if (limits == null || limits.Length == 0)
            {
                if (ExchangeAccount.Controller.ConversationsEnabled)
                {
                    return RemoveOldConversationsByDate(folder, max, cancellationToken);
                }
                else
                {
                    return RemoveOldMailsByDate(folder, max);
                }
            }

            // Uses the first limit that has no query; First throws when no such entry exists.
            var (count, query) = limits.First(l => l.query is null);

            if (ExchangeAccount.Controller.ConversationsEnabled)
            {
                return RemoveOldConversationsByDate(folder, max, cancellationToken, count, query);
            }
            else
            {
                return RemoveOldMailsByDate(folder, max, count, query);
            }
        }

        /// <summary>
        /// Finds the newest keepItemsCount+1 local mails, lowers max to the oldest of them, and
        /// removes all folder mail up to that date only when more than keepItemsCount were found;
        /// the removal query uses the folder alone, not the extra query.
        /// </summary>
        private DateTime RemoveOldMailsByDate(Storage.Application.Folder folder, DateTime max, int keepItemsCount = 0, QueryCondition query = null)
        {
            var sortFields = new SortField("receivedDate", SortField.SortOrder.Descending);
            QueryCondition q = new FolderIdQuery(folder.Oid);
            q = query is null ? q : BooleanQuery.MatchAll(q, query);

            // One extra mail is fetched to learn where the kept range ends; int.MaxValue means no
            // limit, which also avoids overflow on the +1.
            int? limit = keepItemsCount < int.MaxValue ? keepItemsCount + 1 : null; // We need one extra to determine max update date to fetch
            var newestMails = folder.ItemRepositories.MailRepository.Find(q, new OrderModifier(sortFields), limit);
            // Example: keep 2, mails received on days 9, 5 and 1: the minimum is day 1, max
            // becomes day 1, and since 3 > 2 mail up to day 1 is removed. With no mails, max stays
            // as given and nothing is removed.
            var newest = newestMails.Any() ? newestMails.Min(i => i.ReceivedDate) : max;
            max = newest < max ? newest : max; // Don't get too new mails

            if (newestMails.Count() > keepItemsCount) // We determined that we haven't fetch all mail yet
            {
                folder.ItemRepositories.MailRepository.Remove(
                       folder.ItemRepositories.MailRepository.Find(BooleanQuery.MatchAll(new FolderIdQuery(folder.Oid), new Storage.Mail.Query.ReceivedDateQuery(DateTime.MinValue, max))));
            }

            return max;
        }

        /// <summary>
        /// Same rule as RemoveOldMailsByDate applied to conversations; for each old conversation,
        /// every mail matching its conversation id is removed.
        /// </summary>
        private DateTime RemoveOldConversationsByDate(Storage.Application.Folder folder, DateTime max, CancellationToken cancellationToken, int keepItemsCount = 0, QueryCondition query = null)
        {
            var sortFields = new SortField("receivedDate", SortField.SortOrder.Descending);
            QueryCondition q = new FolderIdQuery(folder.Oid);
            q = query is null ? q : BooleanQuery.MatchAll(q, query);

            int? limit = keepItemsCount < int.MaxValue ? keepItemsCount + 1 : null; // We need one extra to determine max update date to fetch
            var newestMails = folder.ItemRepositories.ConversationRepository.Find(q, new OrderModifier(sortFields), limit);
            // ThrowIfCancellationRequested throws OperationCanceledException, not the
            // CommandAbortedException used elsewhere in this class.
            cancellationToken.ThrowIfCancellationRequested();

            var newest = newestMails.Any() ? newestMails.Min(i => i.ReceivedDate) : max;
            max = newest < max ? newest : max; // Don't get too new mails

            if (newestMails.Count() > keepItemsCount) // We determined that we haven't fetch all mail yet
            {
                foreach (var conversation in folder.ItemRepositories.ConversationRepository.Find(BooleanQuery.MatchAll(new FolderIdQuery(folder.Oid), new Storage.Mail.Query.ReceivedDateQuery(DateTime.MinValue, max))))
                {
                    var mailsInConverstion = folder.ItemRepositories.MailRepository.Find(new ConversationIdQuery(conversation.ConversationId));
                    folder.ItemRepositories.MailRepository.Remove(mailsInConverstion);
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }

            return max;
        }

        protected override void Synchronize(IItemSynchronizeContext<TItem> synchronizeContext, Storage.Application.Folder folder, CancellationToken cancellationToken)
        {
            // The folder's content version holds the EWS sync state; without one the first page is
            // a slow, full synchronization.
            string syncState = folder.dataObject.ContentVersionId as string;
            var service = this.ExchangeAccount.ExchangeService;
            bool moreChanges = true;
            bool firstAttempt = true;
            SynchronizationType syncType = folder.dataObject.ContentVersionId != null ? SynchronizationType.Incremental : SynchronizationType.Slow;

            Action<TItem, ItemChange> updateProperties = null;
            if (SupportsPartialUpdates)
            {
                updateProperties = (i, c) =>
                {
                    // Read-flag changes skip the property load; every other change reloads the
                    // item with its class's property set before it is applied.
                    if (c.ChangeType != ChangeType.ReadFlagChange)
                    {
                        c.Item.Load(GetPropertySet(service, c.Item.ItemClass));
                    }

                    UpdateApplicationData(service, i, c);

                    if (cancellationToken.IsCancellationRequested)
                    {
                        throw new CommandAbortedException();
                    }
                };
            }

            while (moreChanges)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new CommandAbortedException();
                }

                try
                {
                    // Requests at most 512 changes per page with only id, size and item class;
                    // size and class drive the batching and grouping in ChangesToItems.
                    var changes = service.SyncFolderItems(new FolderId(folder.dataObject.UniqueId), new PropertySet(BasePropertySet.IdOnly, ItemSchema.Size, ItemSchema.ItemClass), null, 512, SyncFolderItemsScope.NormalItems, syncState);
                    synchronizeContext.ItemCountEstimate += changes.Count;
                    // A read-flag change always counts as changed; any other change counts only
                    // when its change key differs from the stored version. Deletes are detected by
                    // change type, and new or changed items are converted lazily through
                    // ChangesToItems.
                    synchronizeContext.Synchronize(syncType, changes, c => c.ItemId.UniqueId, c => c.ItemId.ChangeKey, (c, v) => c.ChangeType == ChangeType.ReadFlagChange || !object.Equals(c.ItemId.ChangeKey, v.ToString()), c => c.ChangeType == ChangeType.Delete, c => ChangesToItems(service, folder, c, cancellationToken), updateProperties);

                    // The new sync state is stored after every page, so the next request continues
                    // from the end of this page.
                    synchronizeContext.ContentVersionId = syncState = changes.SyncState;
                    moreChanges = changes.MoreChangesAvailable;
                    // Only the first page can be slow; every later page is incremental.
                    syncType = SynchronizationType.Incremental;
                    firstAttempt = false;
                }
                catch (ServiceResponseException ex)
                {
                    // An invalid sync state on the first request restarts as a slow sync with no
                    // state; the same error on a later page is rethrown.
                    if (ex.Response.ErrorCode == ServiceError.ErrorInvalidSyncStateData && firstAttempt)
                    {
                        syncType = SynchronizationType.Slow;
                        syncState = null;
                        moreChanges = true;
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Downloads the items with the given ids into the folder through the synchronize context, loading each item
        /// class with its own property set, and returns the items added. The Exchange download takes no
        /// synchronization flags.
        /// </summary>
        protected List<TItem> SearchAndDownloadNewItems(Storage.Application.Folder folder, ulong synchronizationFlags, ExchangeService service, IEnumerable<ItemId> itemIds, IItemSynchronizeContext<TItem> synchronizeContext, CancellationToken cancellationToken)
        {
            var result = new List<TItem>();
            // The ids are materialized once; an empty list returns at once without a server
            // request.
            var ids = itemIds.ToList();
            if (ids.Count == 0)
            {
                return result;
            }

            // Only id and item class are fetched first; ids that fail or return no item are
            // dropped without error.
            var found = service.GetItems(ids, new PropertySet(BasePropertySet.IdOnly, ItemSchema.ItemClass)).Where(r => r.Result == ServiceResult.Success && r.Item != null).Select(r => r.Item).ToList();
            synchronizeContext.ItemCountEstimate += found.Count;
            // Items are compared by change key and never treated as deletes; the context decides
            // which of them are passed to the converter.
            synchronizeContext.Synchronize(SynchronizationType.Incremental, found, i => i.Id.UniqueId, i => i.Id.ChangeKey, (i, v) => !object.Equals(i.Id.ChangeKey, v.ToString()), i => false, items =>
            {
                var converted = new List<TItem>();
                // Each item class is loaded with its own property set in one request before
                // conversion.
                foreach (var block in items.GroupBy(i => i.ItemClass))
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        throw new CommandAbortedException();
                    }

                    service.LoadPropertiesForItems(block, GetPropertySet(service, block.Key));
                    foreach (var item in block)
                    {
                        converted.AddRange(ConvertApplicationDataAndSkipUnparsable(service, folder, item, cancellationToken));
                    }
                }

                // Only the items the context asked to convert are added to the returned list.
                result.AddRange(converted);
                return converted;
            });
            return result;
        }

        /// <summary>
        /// Returns an empty string when the body or its text is missing.
        /// </summary>
        protected static string GetBody(ExchangeItem item)
        {
            var body = string.Empty;

            if (item.Body != null)
            {
                body = item.Body.Text ?? string.Empty;

                // Plain-text bodies are passed through HtmlEscape, while HTML bodies are returned
                // unchanged.
                if (item.Body.BodyType == BodyType.Text)
                {
                    body = HtmlConversion.HtmlConversion.HtmlEscape(body);
                }
            }

            return body;
        }

        /// <summary>
        /// The setter is skipped only when the loaded value is equal and has the same Kind;
        /// DateTime equality ignores Kind, so equal ticks with Utc against Local are still set.
        /// </summary>
        protected void UpdateProperty<TExchangeItem>(TExchangeItem exchangeItem, PropertyDefinitionBase property, Action<TExchangeItem, DateTime> setProperty, DateTime newValue) where TExchangeItem : ExchangeItem
        {
            if (exchangeItem.TryGetProperty(property, out object? value) && value is DateTime oldValue && object.Equals(oldValue, newValue))
            {
                if (oldValue.Kind == newValue.Kind)
                {
                    return;
                }
            }

            setProperty(exchangeItem, newValue);
        }

        /// <summary>
        /// Setting only differing values avoids marking unchanged properties as modified; a
        /// property that is not loaded is always set.
        /// </summary>
        protected void UpdateProperty<TExchangeItem, TValue>(TExchangeItem exchangeItem, PropertyDefinitionBase property, Action<TExchangeItem, TValue> setProperty, TValue newValue) where TExchangeItem : ExchangeItem
        {
            if (exchangeItem.TryGetProperty(property, out object? value) && object.Equals(value, newValue))
            {
                return;
            }

            setProperty(exchangeItem, newValue);
        }

        /// <summary>
        /// Both differences are taken with the given comparer and snapshotted with ToArray before
        /// the callbacks run. Example: old {a, b}, new {b, c} removes a, then adds c.
        /// </summary>
        protected void UpdateListProperty<T>(IEnumerable<T> old, IEnumerable<T> @new, Action<T> @add, Action<T> @remove, IEqualityComparer<T> equalityComparer)
        {
            foreach (var emailAddress in old.Except(@new, equalityComparer).ToArray())
            {
                @remove(emailAddress);
            }

            foreach (var emailAddress in @new.Except(old, equalityComparer).ToArray())
            {
                @add(emailAddress);
            }
        }
    }
}
