/*
 * Implements the item side of a CalDAV/CardDAV folder synchronizer. A generic base queues
 * synchronize, copy and upload commands on the synchronizer's shared queue. Subclasses for
 * contacts, schedule items and tasks turn stored items into vCard or iCalendar payloads, and turn
 * server responses back into stored items. Per-folder state lives in a FolderInfo: itemsLock
 * guards the recorded synchronize command, commandsLock serializes queueing, and activationCount
 * counts watchers. Local edits are written to the repository first, as sync flags or the Deleted
 * flag, and a command is queued only while the synchronizer reports being online.
 */
using System.Runtime.InteropServices;
using System.Threading;
using RenriVel.Mail;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Commands;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Attachment;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Task;
using RenriVel.CalDav.ProtocolCommands;
using RenriVel.Attachments;
using RenriVel.Contact;
using RenriVel.Storage.Attachment.Data;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Schedule.Data;
using RenriVel.iCalendar;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.TimeZone;
using RenriVel.UI.Contacts;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;


namespace RenriVel.CalDav
{
    partial class Synchronizer : IFolderSynchronizer, IAccessControlSynchronizer
    {
        abstract partial class ItemSynchronizer<TStorageItem> : IItemSynchronizer<TStorageItem>
            where TStorageItem : class, ISynchronizableRepositoryItem, IRepositoryItemWithFolder, IRepositoryItemWithAccount
        {
            /// <summary>
            /// Starts or joins one item synchronization per folder. If the folder info records no
            /// synchronize command, a new one is created and queued. Otherwise the caller's
            /// callback is attached to the recorded command, so no duplicate is queued. In both
            /// cases the callback runs first and SynchronizeRelated runs after it.
            /// </summary>
            public void Synchronize(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed)
            {
                FolderInfo folderInfo = GetFolderInfo(folder);
                Command runningCommand = null;
                bool startNew = false;

                if (folder == null)
                {
                    throw new ArgumentNullException("folder");
                }

                // Only contact, event and task folders are handled here; for any other folder type
                // the method returns without ever invoking completed.
                if ((folder.Type & (FolderType.Contact | FolderType.Event | FolderType.Task)) == 0)
                {
                    return;
                }

                // The recorded command is read under itemsLock; a null value means no
                // synchronization is recorded for this folder, so this caller must start one.
                lock (folderInfo.itemsLock)
                {
                    if ((runningCommand = folderInfo.synchronizeItemsCommand) == null)
                    {
                        startNew = true;
                    }
                }

                if (startNew)
                {
                    using (new OnlineLock(synchronizer))
                    {
                        // When offline, the caller is told the run was aborted and nothing is
                        // queued or recorded.
                        if (!synchronizer.online)
                        {
                            if (completed != null)
                            {
                                completed(new CompletionEventArgs(CompletionStatus.Aborted));
                            }
                            return;
                        }

                        Command command = new SynchronizeItemsCommand(synchronizer, folderInfo);
                        // Records the new command in the folder info, so later callers attach to
                        // it instead of creating another.
                        Interlocked.Exchange(ref folderInfo.synchronizeItemsCommand, command);
                        // The handler forwards the completion args to the caller and then
                        // refreshes related folders, so SynchronizeRelated runs only after this
                        // folder's command finishes.
                        command.Completed += (sender, e) =>
                        {
                            if (completed != null)
                            {
                                completed(e);
                            }
                            SynchronizeRelated(folder);
                        };

                        // Background and BackgroundForced map to low queue priority; every other
                        // priority value is queued at normal priority.
                        OperationPriority operationPriority =
                            priority == SynchronizationPriority.Background || priority == SynchronizationPriority.BackgroundForced
                                ? OperationPriority.Low
                                : OperationPriority.Normal;
                        synchronizer.queue.AddCommand(command, operationPriority);
                    }
                }
                else if (runningCommand != null)
                {
                    // Joining an existing command: each caller that attaches here receives the
                    // same completion args as the caller that started it.
                    runningCommand.Completed += (sender, e) =>
                    {
                        if (completed != null)
                        {
                            completed(e);
                        }
                        SynchronizeRelated(folder);
                    };
                }
                else if (completed != null)
                {
                    completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
                }
            }

            /// <summary>
            /// After the default calendar synchronizes on an account whose CalDav configuration
            /// sets UseSrvBootstrap, this also synchronizes the account's invitation box. The
            /// equality check skips that step when the invitation box is the folder that just
            /// finished, so the same folder is not synchronized again from its own completion.
            /// </summary>
            private void SynchronizeRelated(Folder folder)
            {
                if (folder.SpecialType == SpecialFolderType.DefaultCalendar && account.CalDavConfiguration.UseSrvBootstrap)
                {
                    Folder invitationBox = account.GetSpecialFolder(SpecialFolderType.InvitationBox, false);
                    if (invitationBox != null && !object.Equals(invitationBox, folder))
                    {
                        invitationBox.EventItems.Synchronize();
                    }
                }
            }

            /// <summary>
            /// Reference-counts watchers of a physical folder; non-physical folders are ignored.
            /// Only the first activation adds the folder to watchedFolders.
            /// </summary>
            public void Activate(Folder folder)
            {
                if (!folder.IsPhysical)
                {
                    return;
                }

                FolderInfo folderInfo = GetFolderInfo(folder);
                using (new OnlineLock(synchronizer))
                {
                    lock (folderInfo.commandsLock)
                    {
                        // Count and set are updated together under commandsLock. For example, two
                        // Activate calls give counts 1 and 2, and only the first adds the folder.
                        if (Interlocked.Increment(ref folderInfo.activationCount) == 1)
                        {
                            lock (watchedFolders)
                            {
                                watchedFolders.Add(folder);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Mirror of Activate: the folder leaves watchedFolders only when the count returns to
            /// 0, e.g. after two Activate and two Deactivate calls. Calls must be paired; an extra
            /// Deactivate drives the count below zero, and the next Activate then no longer reaches
            /// 1.
            /// </summary>
            public void Deactivate(Folder folder)
            {
                if (!folder.IsPhysical)
                {
                    return;
                }

                FolderInfo folderInfo = GetFolderInfo(folder);
                using (new OnlineLock(synchronizer))
                {
                    lock (folderInfo.commandsLock)
                    {
                        if (Interlocked.Decrement(ref folderInfo.activationCount) == 0)
                        {
                            lock (watchedFolders)
                            {
                                watchedFolders.Remove(folder);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Splits new items into copies, which came from another folder (OldFolderId non-zero),
            /// and fresh uploads. Each item is replaced by its primary, and duplicates collapse, so
            /// two exceptions of one recurring master yield a single entry for the master. A
            /// CopyCommand and/or an UploadCommand is then queued when online.
            /// </summary>
            public void Add(Folder folder, IEnumerable<TStorageItem> items)
            {
                List<TStorageItem> copiedItems = new List<TStorageItem>();
                List<TStorageItem> uploadedItems = new List<TStorageItem>();

                foreach (TStorageItem item in items)
                {
                    // In this base class IsPrimary is always true, so primary is the item itself;
                    // ScheduleItemSynchronizer resolves overridden occurrences to their parent
                    // through a repository lookup.
                    TStorageItem primary = IsPrimary(item) ? item : GetPrimary(item);

                    if (item.OldFolderId != 0)
                    {
                        if (!copiedItems.Contains(primary))
                        {
                            copiedItems.Add(primary);
                        }
                    }
                    else if (!uploadedItems.Contains(primary))
                    {
                        uploadedItems.Add(primary);
                    }
                }

                FolderInfo folderInfo = GetFolderInfo(folder);
                using (OnlineLock onlineLock = new OnlineLock(synchronizer))
                {
                    // Offline: nothing is queued, and the items stay as stored.
                    if (!onlineLock.IsOnline)
                    {
                        return;
                    }

                    lock (folderInfo.commandsLock)
                    {
                        // Copies are queued before uploads, and an empty list queues no command.
                        if (copiedItems.Count > 0)
                        {
                            Command copyCommand = new CopyCommand<TStorageItem>(this, folderInfo, copiedItems);
                            synchronizer.queue.AddCommand(copyCommand);
                        }

                        if (uploadedItems.Count > 0)
                        {
                            Command uploadCommand = new UploadCommand<TStorageItem>(this, folderInfo, uploadedItems);
                            synchronizer.queue.AddCommand(uploadCommand);
                        }
                    }
                }
            }

            /// <summary>
            /// Validates all three arguments and then reports completion at once; no data is
            /// fetched here for any prefetch type or priority.
            /// </summary>
            public void PrefetchItems(Folder folder, IEnumerable<TStorageItem> items, PrefetchType prefetchType, SynchronizationPriority priority, Action<CompletionEventArgs> completed)
            {
                if (folder == null)
                {
                    throw new ArgumentNullException("folder");
                }
                if (items == null)
                {
                    throw new ArgumentNullException("items");
                }
                if (completed == null)
                {
                    throw new ArgumentNullException("completed");
                }

                completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
            }

            /// <summary>
            /// For folders of this resource type, clears SynchronizationFlags, UniqueId and
            /// VersionId on every copied item, so the copy carries no server identity. Remove, for
            /// instance, treats an item with a null UniqueId as local-only and deletes it directly.
            /// </summary>
            public void PreCopy(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, Folder targetFolder)
            {
                if ((folder.Type & resourceType) == 0)
                {
                    return;
                }

                foreach (RepositoryItemPair<TStorageItem> pair in items)
                {
                    pair.Item.SynchronizationFlags = 0;
                    pair.Item.UniqueId = null;
                    pair.Item.VersionId = null;
                }
            }

            public void PostCopy(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, Folder targetFolder)
            {
            }

            /// <summary>
            /// For this resource type the caller is told to carry out a move as a delete in the
            /// source plus a copy into the target; folders of other types report Moved.
            /// </summary>
            public MoveResult Move(Folder folder, IEnumerable<TStorageItem> items, Folder targetFolder)
            {
                if ((folder.Type & resourceType) == 0)
                {
                    return MoveResult.Moved;
                }

                return MoveResult.DeleteAndCopy;
            }

            /// <summary>
            /// Items that were never uploaded (null UniqueId), items copied from elsewhere
            /// (OldFolderId set) and non-primary occurrences are removed from the repository at
            /// once. Uploaded primary items are only marked deleted, and a background synchronize
            /// is requested. For this type the result is RemovePending even when every item was
            /// removed directly; other folder types get Removed.
            /// </summary>
            public RemoveResult Remove(Folder folder, IEnumerable<TStorageItem> items)
            {
                FolderInfo folderInfo = GetFolderInfo(folder);
                List<TStorageItem> markedItems = new List<TStorageItem>();
                List<TStorageItem> removedItems = new List<TStorageItem>();

                if ((folder.Type & resourceType) == 0)
                {
                    return RemoveResult.Removed;
                }

                foreach (TStorageItem item in items)
                {
                    if (item.UniqueId == null || item.OldFolderId != 0)
                    {
                        removedItems.Add(item);
                    }
                    else if (!IsPrimary(item))
                    {
                        removedItems.Add(item);
                    }
                    else
                    {
                        // ORs 1 into the existing sync flags, keeping any bits already set, and
                        // sets the Deleted item flag.
                        item.SynchronizationFlags = item.SynchronizationFlags | 1;
                        item.Flags = item.Flags | ItemFlags.Deleted;
                        markedItems.Add(item);
                    }
                }

                if (markedItems.Count > 0)
                {
                    // Persists only the two changed fields, before any synchronize is requested,
                    // so a run started afterwards reads the marked state.
                    Repository.Modify(markedItems, new string[] { "flags", "syncFlags" });

                    using (OnlineLock onlineLock = new OnlineLock(synchronizer))
                    {
                        if (onlineLock.IsOnline)
                        {
                            lock (folderInfo.commandsLock)
                            {
                                // No callback is passed; if a synchronize is already recorded for
                                // the folder, this only attaches a handler to it.
                                Synchronize(folderInfo.folder, SynchronizationPriority.Background, null);
                            }
                        }
                    }
                }

                if (removedItems.Count > 0)
                {
                    Repository.Remove(removedItems);
                }

                return RemoveResult.RemovePending;
            }

            /// <summary>
            /// Decides whether a change needs an upload. If every changed field is in the exclusion
            /// list, it returns. For example, fields {"status", "updated"} upload nothing, while
            /// {"status", "summary"} upload because "summary" is not listed. An empty field list
            /// also uploads nothing.
            /// </summary>
            public void Modify(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, IEnumerable<string> fields)
            {
                if ((folder.Type & resourceType) == 0)
                {
                    return;
                }

                bool needsUpload = false;
                foreach (string field in fields)
                {
                    if (field != "overriddenRecurrenceIds" && field != "componentUid" && field != "componentSequence" &&
                        field != "componentDtStamp" && field != "updated" && field != "status" &&
                        field != "avatarHash" && field != "avatarRetrieved")
                    {
                        needsUpload = true;
                        break;
                    }
                }

                if (!needsUpload)
                {
                    return;
                }

                // Logging happens only when the account has a logging stream; the list starts with
                // a space, e.g. " summary location".
                StreamWriter loggingStream = synchronizer.account.LoggingStream;
                if (loggingStream != null)
                {
                    string fieldList = "";
                    foreach (string field in fields)
                    {
                        fieldList = fieldList + " " + field;
                    }
                    loggingStream.WriteLine(string.Format("Synchronizer.Modify: {0}", fieldList));
                }

                FolderInfo folderInfo = GetFolderInfo(folder);
                List<TStorageItem> modifiedItems = new List<TStorageItem>();
                foreach (RepositoryItemPair<TStorageItem> pair in items)
                {
                    // Each changed item is mapped to its primary; a primary lookup that yields
                    // null skips that item.
                    TStorageItem primary = !IsPrimary(pair.Item) ? GetPrimary(pair.Item) : pair.Item;
                    if (primary != null)
                    {
                        // Assigns 2 outright, replacing any other bits, unlike Remove, which ORs 1
                        // into the existing value.
                        primary.SynchronizationFlags = 2;
                        modifiedItems.Add(primary);
                    }
                }

                // The flag is stored before the upload is queued, so when offline the change stays
                // recorded in the repository with no command queued.
                Repository.Modify(modifiedItems, "syncFlags");

                using (OnlineLock onlineLock = new OnlineLock(synchronizer))
                {
                    if (onlineLock.IsOnline)
                    {
                        lock (folderInfo.commandsLock)
                        {
                            Command uploadCommand = new UploadCommand<TStorageItem>(this, folderInfo, modifiedItems);
                            synchronizer.queue.AddCommand(uploadCommand);
                        }
                    }
                }
            }

            /// <summary>
            /// Wraps each attachment in an AttachmentItem bound to the parent and adds its data
            /// object to the attachment repository. It then points the wrapper at the stored object
            /// the repository returns, so the wrapper refers to the stored attachment rather than
            /// the unsaved one.
            /// </summary>
            protected void StoreAttachments<TItem>(TItem parentItem, ICollection<IAttachment> attachments)
                where TItem : Item<TItem, TStorageItem>, IAttachmentsItem, new()
            {
                foreach (IAttachment attachment in attachments)
                {
                    AttachmentItem<TItem, TStorageItem> attachmentItem = new AttachmentItem<TItem, TStorageItem>(attachment, parentItem);
                    IEnumerable<IAttachmentRepositoryItem> storedItems =
                        RepositoryFactory.AttachmentRepository.Add(new AttachmentRepositoryItem[] { attachmentItem.dataObject });

                    foreach (AttachmentRepositoryItem storedItem in storedItems)
                    {
                        attachmentItem.dataObject = storedItem;
                        attachmentItem.parentItem = parentItem;
                    }
                }
            }

            /// <summary>
            /// Base defaults treat every item as primary: GetPrimary returns the item itself and
            /// GetIsPrimaryQuery returns null; ScheduleItemSynchronizer overrides all three.
            /// </summary>
            public virtual bool IsPrimary(TStorageItem item)
            {
                return true;
            }

            public virtual TStorageItem GetPrimary(TStorageItem item)
            {
                return item;
            }

            public virtual QueryDefinition GetIsPrimaryQuery()
            {
                return null;
            }
        }

        /// <summary>
        /// Contact side: payloads are vCards with a ".vcf" suffix, and items live in the contact
        /// repository. The base primary defaults apply, so every contact is its own primary.
        /// </summary>
        class ContactItemSynchronizer : ItemSynchronizer<IContactRepositoryItem>, IContactItemSynchronizer
        {
            public ContactItemSynchronizer(Synchronizer synchronizer, CalDavAccount account) :
                base(synchronizer, account, FolderType.Contact)
            { }

            public override IRepository<IContactRepositoryItem> Repository
            {
                get { return RepositoryFactory.ContactRepository; }
            }

            public override void DeleteItem(IContactRepositoryItem item)
            {
                // Finds the stored item by its Oid on the "id" field and removes the matches;
                // DeleteItems does the same for a list of ids.
                Repository.Remove(Repository.Find(new QueryDefinition(new FieldQuery("id", item.Oid))));
            }

            public override void DeleteItems(ulong[] itemIds)
            {
                Repository.Remove(Repository.Find(new QueryDefinition(new IntegerListQuery("id", itemIds))));
            }

            public override string GetPayloadUid(IContactRepositoryItem item)
            {
                return null;
            }
            
            public override string GetPayload(Folder folder, IContactRepositoryItem item, out string contentType)
            {
                contentType = "text/vcard; charset=utf-8";
                return GetPayload(folder, item).Compose();
            }

            /// <summary>
            /// Takes the vCard version from the folder's "cardVersion" property, e.g. "4.0", and
            /// falls back to 3.0 when the property is absent. The stored value is cast to string,
            /// so a non-string value throws InvalidCastException.
            /// </summary>
            public Card GetPayload(Folder folder, IContactRepositoryItem item)
            {
                object value;
                if (folder.dataObject.Properties.TryGetValue("cardVersion", out value))
                {
                    return new ContactItem(folder, item).GetCard(new Version((string)value));
                }

                return new ContactItem(folder, item).GetCard(new Version("3.0"));
            }

            public override string GetSuffix(IContactRepositoryItem item)
            {
                return ".vcf";
            }

            /// <summary>
            /// Title preference: FileAs, then Name.DisplayName, else an empty string.
            /// </summary>
            public override string GetTitle(IContactRepositoryItem item)
            {
                if (!string.IsNullOrEmpty(item.FileAs))
                {
                    return item.FileAs;
                }

                if (!string.IsNullOrEmpty(item.Name.DisplayName))
                {
                    return item.Name.DisplayName;
                }

                return "";
            }

            /// <summary>
            /// Parses the response body as a Card and delegates to the component overload, passing
            /// the absolute path built from the account and the response Uri.
            /// </summary>
            internal override IEnumerable<IContactRepositoryItem> CreateItem(Folder folder, GetResponse getResponse, System.Threading.CancellationToken cancellationToken)
            {
                using (Stream responseStream = getResponse.GetResponseStream())
                {
                    return CreateItem(folder, new Card(responseStream), GetAbsolutePath(synchronizer.Account, getResponse.Uri), getResponse.ETag,
                        cancellationToken);
                }
            }

            /// <summary>
            /// Converts the card to a contact and binds its IM addresses to the IM account of the
            /// bound mail account, or to null when none is bound. It fetches an avatar when none is
            /// embedded, then stores the contact with its uri and eTag, stores attachments, and
            /// returns a one-element array.
            /// </summary>
            internal override IEnumerable<IContactRepositoryItem> CreateItem(Folder folder, Component componentPayload,
                Uri uri, string eTag, System.Threading.CancellationToken cancellationToken)
            {
                Card card = (Card)componentPayload;
                IContact contact = ContactConvert.ToContact(card);

                if (contact.InstantMessengers.Count > 0)
                {
                    var binding = Accounts.AccountUtils.GetBindingMailAccount(this.Account);
                    if (binding != null)
                    {
                        CommonOperations.UpdateIMBoundAccount(contact, Accounts.AccountUtils.GetIMAccount(binding));
                    }
                    else
                    {
                        CommonOperations.UpdateIMBoundAccount(contact, null);
                    }
                }

                // Process PhotoUrl property value, when photo is not embedded into the card.
                if (contact.Avatar == null)
                {
                    // Only the first photo URL is tried. The loop stops when that URL does not
                    // parse, and it also stops after one request whether or not the request
                    // succeeded.
                    foreach (var photoUrl in contact.PhotoURIs)
                    {
                        Uri relativePath;
                        if (!Uri.TryCreate(photoUrl.Url, UriKind.RelativeOrAbsolute, out relativePath))
                            break;

                        GetCommand getCommand = new GetCommand(GetAbsolutePath(this.Account, relativePath), false);
                        // The photo request uses the same cancellation token as the surrounding
                        // item creation.
                        using (var getResponse = Account.Connector.RunCommand(Account, getCommand, cancellationToken) as GetResponse)
                        {
                            if (getResponse.Success)
                            {
                                try
                                {
                                    using (Stream responseStream = getResponse.GetResponseStream())
                                    {
                                        contact.Avatar = new Bitmap(responseStream);
                                    }
                                }
                                catch (ExternalException ex)
                                {
                                    // Image errors from System.Drawing and the ArgumentException
                                    // that Bitmap throws for invalid image data are swallowed, so
                                    // a bad photo leaves Avatar null and the contact is still
                                    // created; other external exceptions are rethrown.
                                    if (ex.Source != "System.Drawing")
                                    {
                                        throw;
                                    }
                                    //else ignore
                                }
                                catch (ArgumentException) { }
                            }

                            break;
                        }
                    }
                }

                ContactItem storageItem = new ContactItem(contact, this.Account, uri.ToString(), eTag);
                // The folder id is set before Add, so the stored item belongs to the folder being
                // synchronized.
                storageItem.DataObject.FolderId = folder.dataObject.Oid;
                // The data object is replaced with the item the repository returns, so attachments
                // stored next are bound to the stored contact.
                foreach (IContactRepositoryItem addedItem in Repository.Add(new IContactRepositoryItem[] { storageItem.DataObject }))
                {
                    storageItem.DataObject = addedItem;
                }
                StoreAttachments(storageItem, contact.Attachments);
                return new IContactRepositoryItem[] { storageItem.DataObject };
            }

            public ContactConvertOptions GetContactConvertOptions()
            {
                return synchronizer.contactConvertOptions;
            }
        }

        /// <summary>
        /// Shared by schedule item types. Overridden occurrences are non-primary and resolve to
        /// their parent through ParentItem, and the primary query matches items whose parent is 0.
        /// Payload uid, title and suffix come from ComponentUid, Summary and ".ics".
        /// </summary>
        abstract class ScheduleItemSynchronizer : ItemSynchronizer<IScheduleRepositoryItem>, IScheduleItemSynchronizer
        {
            protected ScheduleItemSynchronizer(Synchronizer synchronizer, CalDavAccount account, FolderType resourceType) :
                base(synchronizer, account, resourceType)
            { }

            public override bool IsPrimary(IScheduleRepositoryItem item)
            {
                return item.Type != RecurringItemType.Overridden;
            }

            public override IScheduleRepositoryItem GetPrimary(IScheduleRepositoryItem item)
            {
                return Repository.FindByOid(item.ParentItem);
            }

            public override QueryDefinition GetIsPrimaryQuery()
            {
                return new QueryDefinition(new FieldQuery("parent", 0u));
            }

            public override void DeleteItem(IScheduleRepositoryItem item)
            {
                // Remove master (with 'id') and overriden (with 'parent') items.
                Repository.Remove(Repository.Find(new QueryDefinition(new BooleanQuery(false,
                    new FieldQuery("id", item.Oid), new FieldQuery("parent", item.Oid)))));
            }

            public override void DeleteItems(ulong[] itemIds)
            {
                // Remove master (with 'id') and overriden (with 'parent') items.
                Repository.Remove(Repository.Find(new QueryDefinition(new BooleanQuery(false,
                    new IntegerListQuery("id", itemIds), new IntegerListQuery("parent", itemIds)))));
            }

            public override string GetPayloadUid(IScheduleRepositoryItem item)
            {
                return item.ComponentUid;
            }

            public override string GetTitle(IScheduleRepositoryItem item)
            {
                return item.Summary;
            }

            public override string GetSuffix(IScheduleRepositoryItem item)
            {
                return ".ics";
            }

            internal override IEnumerable<IScheduleRepositoryItem> CreateItem(Folder folder, GetResponse getResponse, System.Threading.CancellationToken cancellationToken)
            {
                using (Stream responseStream = getResponse.GetResponseStream())
                {
                    // Decodes the body with the charset the response declares before parsing it as
                    // a Calendar.
                    Calendar calendar = new Calendar(responseStream, CharsetEncoding.GetEncoding(getResponse.CharacterSet));

                    return CreateItem(folder, calendar,
                        GetAbsolutePath(synchronizer.Account, getResponse.Uri), getResponse.ETag, cancellationToken);
                }
            }

            public ScheduleConvertOptions GetScheduleConvertOptions()
            {
                return synchronizer.scheduleConvertOptions;
            }
        }

        partial class TaskItemSynchronizer : ScheduleItemSynchronizer
        {
            public TaskItemSynchronizer(Synchronizer synchronizer, CalDavAccount account) :
                base(synchronizer, account, FolderType.Task)
            { }

            public override IRepository<IScheduleRepositoryItem> Repository
            {
                get { return RepositoryFactory.TaskRepository; }
            }

            /// <summary>
            /// Builds the calendar from the master task. For a recurring master, it also merges the
            /// calendar of each overridden child that matches the flags filter and whose recurrence
            /// id, converted into the master's start time zone, equals one of the master's
            /// OverriddenRecurrenceIds.
            /// </summary>
            public override string GetPayload(Folder folder, IScheduleRepositoryItem item, out string contentType)
            {
                TaskItem masterEvent = new TaskItem(folder, item);
                Calendar calendar = masterEvent.Calendar;

                if (masterEvent.Type == RecurringItemType.Recurring)
                {
                    // If this is a recurring event we need to add any overridden events to the calendar.
                    foreach (IScheduleRepositoryItem overriddenItem in Repository.Find(
                        new QueryDefinition(new BooleanQuery(true, new FieldQuery("parent", item.Oid),
                            new NotQuery(new FlagsQuery(65536ul))))))
                    {
                        TaskItem overridden = new TaskItem(folder, overriddenItem);

                        // Recurrence ids are compared in the master's start zone. For example, a
                        // child recurrence id of 09:00 in a zone one hour behind the master's
                        // converts to 10:00 and matches a listed 10:00.
                        foreach (DateTime overriddenTime in item.Recurrence.OverriddenRecurrenceIds)
                        {
                            if (overriddenTime == TimeZoneConvert.ConvertTime(overridden.RecurrenceId, overridden.RecurrenceIdTimeZone, masterEvent.StartTimeZone))
                            {
                                ScheduleUtils.MergeCalendars(calendar, new TaskItem(folder, overriddenItem).Calendar);
                                // Stops at the first match, so each child's calendar is merged at
                                // most once.
                                break;
                            }
                        }
                    }
                }

                contentType = "text/calendar; charset=utf-8";
                return calendar.Compose();
            }
        }
    }
}
