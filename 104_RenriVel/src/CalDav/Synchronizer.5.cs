/*
 * Turns a parsed CalDAV calendar payload into stored task and event items and back, and defines
 * queued commands that copy items on the server, create and delete server collections, and start a
 * folder resync. For tasks and events, CreateItem stores the component that has an RRULE first, as
 * the series master. It then stores the remaining components of the same kind in one batch,
 * passing the master to each one's composer. The event GetPayload reverses this by merging stored
 * override items back into the master's calendar. The commands send protocol requests through the
 * account connector and update local repositories from the responses. They also clear their action
 * bit in FolderInfo.Actions, or their own command slot in FolderInfo, using the folder's locks or
 * Interlocked.
 */
namespace RenriVel.CalDav
{
   #region Using Directives
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Threading;

   using RenriVel.Attachments;
   using RenriVel.CalDav.ProtocolCommands;
   using RenriVel.Collections;
   using RenriVel.Commands;
   using RenriVel.Storage.Schedule.Data;
   using RenriVel.iCalendar;
   using RenriVel.Protocols;
   using RenriVel.Schedule;
   using RenriVel.Schedule.Recurrence;
   using RenriVel.RemoteContent;
   using RenriVel.Schedule.Event;
   using RenriVel.Schedule.Task;
   using RenriVel.Storage;
   using RenriVel.Storage.Application;
   using RenriVel.Storage.Application.Event;
   using RenriVel.Storage.Application.Task;
   using RenriVel.Storage.Contact;
   using RenriVel.Storage.Data;
   using RenriVel.Storage.Synchronization;
   using RenriVel.TimeZone;

   using MailExceptions = RenriVel.ExceptionUtils;
   using RenriVel.Query;
   using RenriVel.Storage.Query;
   using RenriVel.Imap;
   using RenriVel.Application;
   using RenriVel.Accounts;

   using FolderFlags = RenriVel.Storage.FolderFlags;
   using FolderAttributes = RenriVel.Storage.Application.Folder.Attributes;
   #endregion

   internal partial class Synchronizer : IFolderSynchronizer, IAccessControlSynchronizer
   {
      #region Item Synchronizer

      private partial class TaskItemSynchronizer : ScheduleItemSynchronizer
      {
         /// <summary>
         /// Returns the master first, then the other stored tasks in document order. Example: a
         /// VTODO with RRULE plus two VTODOs with different RECURRENCE-IDs gives one single Add for
         /// the master, one batched Add for the two others, and a result of master, override A,
         /// override B. With no RRULE component, every task is stored as a standalone item.
         /// </summary>
         internal override IEnumerable<IScheduleRepositoryItem> CreateItem(
            Folder folder, Component payloadComponent, Uri uri, String eTag, CancellationToken cancellationToken)
         {
            // The cast throws InvalidCastException unless the payload component is a Calendar.
            Calendar calendar = (Calendar)payloadComponent;
            ScheduleComponent recurrenceReferenceComponent = null;
            TaskItem recurrenceReferenceTask = null;
            ITask task;
            // Only the first task carrying an RRULE becomes the master; the break ignores any
            // later RRULE tasks, which the next loop then treats as ordinary entries.
            foreach (ScheduleComponent component in calendar.ScheduleComponents)
            {
               if ((component is Task) && component.Properties.Contains("RRULE"))
               {
                  recurrenceReferenceComponent = component;
                  // The master is composed with a null reference because it is itself the series
                  // root.
                  task = new TaskComposer(calendar, component as Task, null);

                  recurrenceReferenceTask = new TaskItem(task, Account, uri.ToString(), eTag);
                  recurrenceReferenceTask.DataObject.FolderId = folder.dataObject.Oid;
                  recurrenceReferenceTask.DataObject.AccountId = Account.Configuration.ConfigurationUID;
                  // The master is stored on its own before the loop below hands it to every other
                  // task's composer; the item Add yields replaces the unsaved data object.
                  foreach (IScheduleRepositoryItem repoItem in Repository.Add(recurrenceReferenceTask.DataObject))
                  { recurrenceReferenceTask.DataObject = repoItem; }
                  // Attachments are stored only after the item holds its repository data object.
                  StoreAttachments(recurrenceReferenceTask, task.Attachments);
                  break;
               }
            }

            List<TaskItem> exceptions = new List<TaskItem>();
            List<IScheduleRepositoryItem> exceptionItems = new List<IScheduleRepositoryItem>();
            List<ICollection<IAttachment>> exceptionAttachments = new List<ICollection<IAttachment>>();

            // Used only as a set of UTC recurrence ids already taken, and the values stay null.
            // When two overrides share a recurrence id, the first one in document order is kept
            // and any later one is skipped.
            Dictionary<DateTime, Object> highestSequences = new Dictionary<DateTime, object>();

            // Walks every component, so non-task components are skipped by the type test, and the
            // master is skipped by reference comparison.
            foreach (Component component in calendar.Components)
            {
               if ((component is Task) && (component != recurrenceReferenceComponent))
               {
                  task = new TaskComposer(calendar, component as Task, recurrenceReferenceTask);
                  // DateTime.MinValue marks a task with no recurrence id.
                  if (task.RecurrenceId != DateTime.MinValue)
                  {
                     if (recurrenceReferenceTask == null)
                     {
                        // An override with no master in the payload loses its recurrence id and is
                        // stored as a standalone task.
                        task.RecurrenceId = DateTime.MinValue;
                     }
                     else
                     {
                        if (highestSequences.ContainsKey(task.RecurrenceIdUtc))
                        { continue; }
                        highestSequences.Add(task.RecurrenceIdUtc, null);
                     }
                  }
                  // Every kept task gets the same resource URI and ETag as the master, because all
                  // of them come from one calendar resource.
                  TaskItem taskItem = new TaskItem(task, Account, uri.ToString(), eTag);
                  taskItem.DataObject.FolderId = folder.dataObject.Oid;
                  taskItem.DataObject.AccountId = Account.Configuration.ConfigurationUID;
                  exceptions.Add(taskItem);
                  exceptionItems.Add(taskItem.DataObject);
                  exceptionAttachments.Add(task.Attachments);
               }
            }
            // index maps each stored item back to its TaskItem and its attachment list. This
            // relies on the batched Add yielding one item per input, in the same order.
            int index = 0;
            // The batch Add is skipped when there is nothing to add, for example when the payload
            // held only the master.
            if (exceptionItems.Count > 0)
            {
               foreach (var repoItem in Repository.Add(exceptionItems))
               { exceptions[index++].DataObject = repoItem; }
               index = 0;
               // Attachments are stored in a second pass, after every item in the batch has its
               // stored data object.
               foreach (TaskItem taskItem in exceptions)
               { StoreAttachments(taskItem, exceptionAttachments[index++]); }
            }
            if (recurrenceReferenceTask != null)
            {
               // The master was stored separately, so it is put in front only for the returned
               // sequence.
               exceptions.Insert(0, recurrenceReferenceTask);
            }
            // The Select is evaluated lazily, so it reads each item's DataObject when the caller
            // enumerates the result.
            return exceptions.Select(item => item.DataObject);
         }

      }
      /// <summary>
      /// Maps between CalDAV VEVENT payloads and the event repository, following the same pattern
      /// as the task synchronizer.
      /// </summary>
      private class EventItemSynchronizer : ScheduleItemSynchronizer
      {
         public EventItemSynchronizer(Synchronizer synchronizer, CalDavAccount account)
            : base(synchronizer, account, FolderType.Event) { }

         /// <summary>
         /// Every Add and Find call in this class goes to the event repository.
         /// </summary>
         public override IRepository<IScheduleRepositoryItem> Repository
         {
            get
            {
               return RepositoryFactory.EventRepository;
            }
         }

         /// <summary>
         /// For a recurring event, fetches items whose parent is this item's Oid and that lack the
         /// Recurrence flag. Each such item is merged into the master calendar only if its
         /// recurrence id, converted from its own time zone into the master's start time zone,
         /// equals one of the master's overridden recurrence ids. Stored overrides that match none
         /// of them are left out of the payload.
         /// </summary>
         public override String GetPayload(Folder folder, IScheduleRepositoryItem item, out String contentType)
         {
            EventItem eventItem = new EventItem(folder, item);
            Calendar calendar = eventItem.Calendar;
            if (eventItem.Type == RecurringItemType.Recurring)
            {
               var exceptions = Repository.Find(new QueryDefinition(new BooleanQuery(true,
               new FieldQuery("parent", item.Oid), new NotQuery(new FlagsQuery("flags", (ulong)EventFlags.Recurrence)))));
               foreach (IScheduleRepositoryItem exception in exceptions)
               {
                  EventItem exceptionItem = new EventItem(folder, exception);
                  // The break ends the search after the first match, so each override is merged at
                  // most once.
                  foreach (DateTime recurrenceId in item.Recurrence.OverriddenRecurrenceIds)
                  {
                     if (recurrenceId == TimeZoneConvert.ConvertTimeToTimeZone(exceptionItem.RecurrenceIdTimeZone,
                        exceptionItem.RecurrenceId, eventItem.StartTimeZone))
                     {
                        // Merging copies the override's components into the master calendar, so
                        // one composed body carries the whole series.
                        ScheduleUtils.MergeCalendars(calendar, new EventItem(folder, exception).Calendar);
                        break;
                     }
                  }
               }
            }
            // The content type is always returned as UTF-8 iCalendar, whether or not the event
            // recurs.
            contentType = "text/calendar; charset=utf-8";
            return calendar.Compose();
         }

         /// <summary>
         /// Uses the same steps as the task CreateItem, for VEVENTs. The first event with an RRULE
         /// is stored alone as the master. The others are batch-stored, with duplicate UTC
         /// recurrence ids dropped after the first. If there is no master, recurrence ids are
         /// cleared. The result lists the master first.
         /// </summary>
         internal override IEnumerable<IScheduleRepositoryItem> CreateItem(
            Folder folder, Component payloadComponent, Uri uri, String eTag, CancellationToken cancellationToken)
         {
            Calendar calendar = (Calendar)payloadComponent;
            ScheduleComponent recurrenceReferenceComponent = null;
            EventItem recurrenceReferenceEvent = null;
            IEvent ievent;
            // Only the first VEVENT with an RRULE is taken as the master.
            foreach (ScheduleComponent component in calendar.ScheduleComponents)
            {
               if ((component is Event) && component.Properties.Contains("RRULE"))
               {
                  recurrenceReferenceComponent = component;
                  ievent = new EventComposer(calendar, component as Event, null);

                  recurrenceReferenceEvent = new EventItem(ievent, Account, uri.ToString(), eTag);
                  recurrenceReferenceEvent.DataObject.FolderId = folder.dataObject.Oid;
                  recurrenceReferenceEvent.DataObject.AccountId = Account.Configuration.ConfigurationUID;
                  // The master must be stored before the loop below composes the overrides against
                  // it.
                  foreach (IScheduleRepositoryItem repoItem in Repository.Add(recurrenceReferenceEvent.DataObject))
                  { recurrenceReferenceEvent.DataObject = repoItem; }
                  StoreAttachments(recurrenceReferenceEvent, ievent.Attachments);
                  break;
               }
            }

            List<EventItem> exceptions = new List<EventItem>();
            List<IScheduleRepositoryItem> exceptionItems = new List<IScheduleRepositoryItem>();
            List<ICollection<IAttachment>> exceptionAttachments = new List<ICollection<IAttachment>>();

            Dictionary<DateTime, Object> highestSequences = new Dictionary<DateTime, object>();

            foreach (Component component in calendar.Components)
            {
               if ((component is Event) && (component != recurrenceReferenceComponent))
               {
                  ievent = new EventComposer(calendar, component as Event, recurrenceReferenceEvent);
                  if (ievent.RecurrenceId != DateTime.MinValue)
                  {
                     if (recurrenceReferenceEvent == null)
                     {
                        // An override without a master becomes an ordinary standalone event.
                        ievent.RecurrenceId = DateTime.MinValue;
                     }
                     else
                     {
                        // A later component with an already seen UTC recurrence id is dropped.
                        if (highestSequences.ContainsKey(ievent.RecurrenceIdUtc))
                        { continue; }
                        highestSequences.Add(ievent.RecurrenceIdUtc, null);
                     }
                  }
                  EventItem eventItem = new EventItem(ievent, Account, uri.ToString(), eTag);
                  eventItem.DataObject.FolderId = folder.dataObject.Oid;
                  eventItem.DataObject.AccountId = Account.Configuration.ConfigurationUID;
                  exceptions.Add(eventItem);
                  exceptionItems.Add(eventItem.DataObject);
                  exceptionAttachments.Add(ievent.Attachments);
               }
            }
            int index = 0;
            if (exceptionItems.Count > 0)
            {
               // Assumes the batch Add returns stored items in input order, one for each event.
               foreach (IScheduleRepositoryItem repoItem in Repository.Add(exceptionItems))
               { exceptions[index++].DataObject = repoItem; }
               index = 0;
               foreach (EventItem eventItem in exceptions)
               { StoreAttachments(eventItem, exceptionAttachments[index++]); }
            }
            if (recurrenceReferenceEvent != null)
            {
               exceptions.Insert(0, recurrenceReferenceEvent);
            }
            return exceptions.Select(item => item.DataObject);
         }
      }
      #endregion

      #region Commands
      /// <summary>
      /// Copies each listed item to the collection of folderInfo's folder on the server. On success
      /// it records the new URL and ETag locally; on failure it deletes the local item. The copy
      /// action bit on the folder is cleared at the end.
      /// </summary>
      private class CopyCommand<TStorageItem> : Command where TStorageItem : class, ISynchronizableRepositoryItem, IRepositoryItemWithFolder, IRepositoryItemWithAccount
      {
         private ItemSynchronizer<TStorageItem> synchronizer;
         private FolderInfo folderInfo;
         private ICollection<TStorageItem> itemsToCopy;
         public CopyCommand(ItemSynchronizer<TStorageItem> synchronizer, FolderInfo folderInfo, ICollection<TStorageItem> items)
         {
            this.synchronizer = synchronizer;
            this.folderInfo = folderInfo;
            this.itemsToCopy = items;
         }

         public override void Execute(WorkerStatus status)
         {
            // Every copy targets this one destination collection URL.
            Uri destination = Synchronizer.GetFullPath(synchronizer.Account, folderInfo.Folder);
            status.UpdateStatus(Resources.Protocols.CalDav.Synchronizer.CopyingItemsCaption,
             string.Format(Resources.Protocols.CalDav.Synchronizer.CopyingItemsDetail, destination));
            status.Progress = 0;
            // Progress counts one step per item, whether that item's copy succeeded or not.
            status.ProgressMaximum = itemsToCopy.Count;
            foreach (TStorageItem item in itemsToCopy)
            {
               // UniqueId must hold the item's current absolute URL as a string, because it is
               // used as the copy source.
               ProtocolCommands.CopyCommand command = new ProtocolCommands.CopyCommand(new Uri(item.UniqueId as string), destination);
               using (CopyResponse response = synchronizer.Account.Connector.RunCommand(
                  synchronizer.Account, command, CancellationToken) as CopyResponse)
               {
                  if (response.Success)
                  {
                     // The item now points at the copy's URL and ETag, and OldFolderId is reset to
                     // 0. The three named fields are persisted together.
                     item.UniqueId = response.Uri.ToString();
                     item.VersionId = response.ETag;
                     item.OldFolderId = 0;
                     synchronizer.Repository.ModifyItem(item, "uniqueId", "versionId", "syncFolder");
                  }
                  else
                  {
                     // A failed copy removes the local item instead of keeping it with a stale
                     // server URL.
                     synchronizer.Repository.Remove(item);
                  }
               }
               status.Progress += 1;
            }
            // The action bit is cleared only after the whole loop. If an exception escapes from
            // RunCommand, the bit stays set.
            lock (folderInfo.itemsLock)
            {
               folderInfo.Actions &= ~SynchronizeActions.ExecuteCopyCommand;
            }
            status.Progress = status.ProgressMaximum;
            status.Detail = Resources.Commands.Done;
         }
      }

      /// <summary>
      /// Creates the server collection for a local folder. Event and task folders use MKCALENDAR,
      /// and contact folders use extended MKCOL. On success it stores the URL and queues a folder
      /// sync; otherwise it flags the folder as failed to create.
      /// </summary>
      private class CreateFolderCommand : Command
      {
         private Synchronizer synchronizer;
         private FolderInfo folderInfo;
         public CreateFolderCommand(Synchronizer synchronizer, FolderInfo folderInfo)
         {
            this.synchronizer = synchronizer;
            this.folderInfo = folderInfo;
         }

         public override void Execute(WorkerStatus status)
         {
            ICommand command = null;
            // The target URL is computed once, before the retry loop.
            Uri uri = Synchronizer.GetFullPath(synchronizer.account, folderInfo.Folder);
            bool success;
            Exception exception = null;
            try
            {
               try
               {
                  // The loop normally runs once. It repeats only after a name conflict that leads
                  // to the folder being renamed.
                  while (true)
                  {
                     synchronizer.CheckFolderCreation(folderInfo.Folder);
                     List<String> supportedCalendarComponents = new List<String>();
                     // The folder type is read under folderLock so the component list and the
                     // command are built from one consistent type.
                     lock (folderInfo.folderLock)
                     {
                        // Example: a type of Event|Task sends MKCALENDAR with VEVENT and VTODO. A
                        // type of Contact|Event sends MKCOL with both the addressbook and calendar
                        // resource types, plus VEVENT.
                        if ((folderInfo.Folder.Type & FolderType.Event) != 0)
                        { supportedCalendarComponents.Add("VEVENT"); }
                        if ((folderInfo.Folder.Type & FolderType.Task) != 0)
                        { supportedCalendarComponents.Add("VTODO"); }

                        if ((folderInfo.Folder.Type & FolderType.Contact) != 0)
                        {
                           //http://tools.ietf.org/html/rfc6352#section-6.3.1
                           //Extended MKCOL to create an addressbook collection with some resourcetype
                           Dictionary<String, String> resourceTypes = new Dictionary<String, String>();
                           resourceTypes.Add("urn:ietf:params:xml:ns:carddav", "addressbook");
                           if (supportedCalendarComponents.Count > 0)
                           { resourceTypes.Add("urn:ietf:params:xml:ns:caldav", "calendar"); }
                           command = new MkColCommand(uri, folderInfo.Folder.DisplayName, resourceTypes, supportedCalendarComponents);
                        }
                        else
                        {
                           //http://tools.ietf.org/html/rfc4791#section-5.3.1
                           command = new MkCalendarCommand(uri, folderInfo.Folder.DisplayName, supportedCalendarComponents);
                        }
                     }
                     // Both command kinds must produce an MkCalendarResponse, or the cast throws.
                     using (MkCalendarResponse response = (MkCalendarResponse)
                        synchronizer.account.Connector.RunCommand(synchronizer.Account, command, CancellationToken))
                     {
                        success = response.Success;
                        // This error means something already exists at the URL. The PROPFIND check
                        // accepts it as success if it is a collection of a matching kind.
                        if (!success && response.ErrorName == "resource-must-be-null")
                        {
                           success = CheckByPropFind(command.Uri, folderInfo.Folder.Type, supportedCalendarComponents, folderInfo.Folder.DisplayName);
                           // A non-matching resource leads to a rename and retry, but only for
                           // folders with no special type. Special folders fall through to
                           // failure.
                           if (!success && folderInfo.Folder.SpecialType == SpecialFolderType.Undefined)
                           {
                              SetFolderNameGuid(folderInfo.Folder);
                              continue;
                           }
                        }
                        if (!success)
                        {
                           // The FailedToCreate flag is persisted. DeleteFolderCommand later
                           // relies on it to drop the folder locally even when the server delete
                           // fails.
                           folderInfo.Folder.dataObject.Flags |= FolderFlags.FailedToCreate;
                           RepositoryFactory.FolderRepository.Modify((IFolder)folderInfo.Folder.dataObject, "flags");
                           exception = new MailExceptions.OperationException(synchronizer.Account,
                              string.Format(Resources.Protocols.CalDav.Synchronizer.CannotCreateFolder,
                              folderInfo.Folder.DisplayName, response.StatusMessage, response.StatusCode));
                        }
                     }
                     break;
                  }
               }
               catch (MailExceptions.OperationException ex)
               {
                  // Operation errors from the protocol steps are reported through status instead
                  // of being thrown.
                  success = false;
                  exception = ex;
               }
               // On success the create action bit is cleared, the collection URL is saved as the
               // folder's uniqueId, and a folder sync is queued with selfList set to true.
               if (success)
               {
                  lock (folderInfo.folderLock)
                  {
                     folderInfo.Actions &= ~SynchronizeActions.ExecuteCreateCommand;
                  }
                  folderInfo.Folder.dataObject.UniqueId = command.Uri;
                  RepositoryFactory.FolderRepository.Modify((IFolder)folderInfo.Folder.dataObject, "uniqueId");
                  Command folderCommand = new SynchronizeFoldersCommand(synchronizer, folderInfo, true);
                  SynchronizationQueue.Current.AddCommand(folderCommand);
               }
               else
               {
                  status.ReportException(exception);
               }
            }
            finally
            {
               // The slot is cleared only if it still holds this instance, so a newer create
               // command stored there is kept.
               Interlocked.CompareExchange(ref folderInfo.createFolderCommand, null, this);
            }
         }

         /// <summary>
         /// Sends a depth-0 PROPFIND for three properties. It returns true only when there is
         /// exactly one response entry, resourcetype has status 200, all three properties are
         /// present, and the resource types include collection. Contact folders must also include
         /// addressbook, and event or task folders must also include calendar.
         /// </summary>
         public bool CheckByPropFind(Uri uri, FolderType folderType, IList<string> supportedCalendarComponents, String displayName)
         {
            PropfindCommand command = new PropfindCommand(uri, 0,
            new PropertyDefinition[]
                  {
                     new PropertyDefinition("DAV:", "resourcetype"),
                     new PropertyDefinition("DAV:", "supported-calendar-component-set"),
                     new PropertyDefinition("DAV:", "displayname")
                  });

            using (MultiStatusResponse response = (MultiStatusResponse)
               synchronizer.account.Connector.RunCommand(synchronizer.Account, command, CancellationToken))
            {
               ResponseItem item = null;
               if (response.Items.Count != 1)
               { return false; }
               // With exactly one entry guaranteed above, this loop just takes that entry.
               foreach (ResponseItem responseItem in response.Items.Values)
               {
                  item = responseItem;
               }

               Property props;
               Property supportedProp;
               Property displayNameProp;
               // Only resourcetype must have status 200; the other two properties only need to be
               // present.
               if (!item.Properties.TryGetValue("resourcetype", out props) || (int)props.PropertyStatus.Status != 200
                  || !item.Properties.TryGetValue("supported-calendar-component-set", out supportedProp)
                  || !item.Properties.TryGetValue("displayname", out displayNameProp))
               { return false; }

               List<String> resourceTypes = new List<string>(CalDavXml.GetResourceTypes(props.Value));
               if (!resourceTypes.Contains("collection"))
               { return false; }
               // A folder type of Contact|Task must satisfy both checks below.
               if ((folderType & FolderType.Contact) != 0)
               { if (!resourceTypes.Contains("addressbook")) { return false; } }

               if ((folderType & (FolderType.Event | FolderType.Task)) != 0)
               { if (!resourceTypes.Contains("calendar")) { return false; } }

               return true;
            }
         }


         /// <summary>
         /// Releases the create slot if it still refers to this command before the base abort logic
         /// runs.
         /// </summary>
         public override void AbortExecution(bool inProgress)
         {
            Interlocked.CompareExchange(ref folderInfo.createFolderCommand, null, this);
            base.AbortExecution(inProgress);
         }
      }

      /// <summary>
      /// Deletes the folder's server collection under folderLock. It removes the folder locally on
      /// success, or when the folder was never created on the server. Otherwise it recreates the
      /// ancestors and restores the folder for syncing.
      /// </summary>
      private class DeleteFolderCommand : Command
      {
         private Synchronizer synchronizer;
         private FolderInfo folderInfo;
         public DeleteFolderCommand(Synchronizer synchronizer, FolderInfo folderInfo)
         {
            this.synchronizer = synchronizer;
            this.folderInfo = folderInfo;
         }

         public override void Execute(WorkerStatus status)
         {
            lock (folderInfo.folderLock)
            {
               ProtocolCommands.DeleteFolderCommand command = new ProtocolCommands.DeleteFolderCommand(Synchronizer.GetFullPath(synchronizer.account, folderInfo.Folder));
               using (DeleteFolderResponse response = synchronizer.account.Connector.RunCommand(
                  synchronizer.Account, command, CancellationToken) as DeleteFolderResponse)
               {
                  // A folder flagged FailedToCreate is removed locally even if the server delete
                  // fails.
                  if (response.Success || (folderInfo.Folder.dataObject.Flags & FolderFlags.FailedToCreate) != 0)
                  {
                     folderInfo.foldersSynchronized = true;
                     Interlocked.CompareExchange(ref folderInfo.deleteFolderCommand, null, this);
                     synchronizer.RemoveFolderFromDb(folderInfo.Folder.dataObject,
                        AccountUtils.RemoveFolderFlags.Default);
                  }
                  else
                  {
                     //re-create hierarchy if necessary.
                     Folder accountFolder = synchronizer.account.AccountFolder;
                     // Walks from the parent up to, but not including, the account folder, calling
                     // Create on each ancestor in turn, nearest first. This assumes the account
                     // folder is an ancestor.
                     for (Folder extantFolderAncestor = folderInfo.Folder.ParentFolder;
                        extantFolderAncestor != accountFolder;
                        extantFolderAncestor = extantFolderAncestor.ParentFolder)
                     {
                        synchronizer.Create(extantFolderAncestor);
                     }

                     // The ServerDeleted flag is dropped, and both version ids are cleared and
                     // persisted together with the flags.
                     folderInfo.Folder.dataObject.Flags &= ~FolderFlags.ServerDeleted;
                     folderInfo.Folder.dataObject.VersionId = null;
                     folderInfo.Folder.dataObject.ContentVersionId = null;
                     RepositoryFactory.FolderRepository.ModifyItem(folderInfo.Folder.dataObject, "flags", "versionId", "contentVersionId");

                     status.ReportException(new MailExceptions.OperationException(synchronizer.Account,
                        string.Format(Resources.Protocols.CalDav.Synchronizer.CannotDeleteFolder,
                           folderInfo.Folder.DisplayName, response.StatusMessage, response.StatusCode)));
                  }
               }
               // This runs on both paths; after a successful delete it does nothing, because the
               // slot was already cleared.
               Interlocked.CompareExchange(ref folderInfo.deleteFolderCommand, null, this);
            }
         }

         public override void AbortExecution(bool inProgress)
         {
            // Releases the delete slot only if it still refers to this command.
            Interlocked.CompareExchange(ref folderInfo.deleteFolderCommand, null, this);
            base.AbortExecution(inProgress);
         }
      }

      private partial class SynchronizeFoldersCommand : Command
      {
         private Synchronizer synchronizer;
         private FolderInfo folderInfo;
         private List<IFolder> oldLocalSubfolders;
         private Boolean selfList;


         /// <summary>
         /// selfList is passed as true by CreateFolderCommand after it makes a new collection.
         /// </summary>
         public SynchronizeFoldersCommand(Synchronizer synchronizer, FolderInfo folderInfo, Boolean selfList)
         {
            this.synchronizer = synchronizer;
            this.folderInfo = folderInfo;
            this.selfList = selfList;
         }

         /// <summary>
         /// Defaults selfList to false.
         /// </summary>
         public SynchronizeFoldersCommand(Synchronizer synchronizer, FolderInfo folderInfo)
            : this(synchronizer, folderInfo, false) { }

      }
      #endregion

   }
}
