/*
 * Implements the CalDAV side of an account's synchronizer. Folder operations are handed to the
 * account's own folder synchronizer, and server-relative paths are resolved against the account's
 * host and home set. Nested commands send PROPPATCH, ACL, delegate-listing and principal-search
 * requests through the account's Connector. Commands that change a folder hold
 * folderInfo.folderLock so that concurrent server-driven updates cannot overwrite local edits.
 * ScheduleItemSynchronizer turns repository schedule items into iCalendar payloads and back, and
 * merges the server copy into the local stores when a conflict occurs. OnlineLock serialises
 * online-state checks with a monitor, except on this synchronizer's own queue thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Commands;
using System.Xml;
using System.IO;
using RenriVel.Mail;
using RenriVel.Collections;
using RenriVel.Storage.Synchronization;
using RenriVel.Protocols.CalDav.ProtocolCommands;
using System.Net;
using RenriVel.VObject;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Schedule;
using RenriVel.Storage.Schedule;
using RenriVel.Storage.Query;
using RenriVel.Accounts;
using RenriVel.Storage.Schedule.Query;
using RenriVel.Schedule.TimeZone;
using RenriVel.Schedule.Itip;
using RenriVel.Schedule.Attendee;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.CalendarComponents;
using RenriVel.Accounts.AccessControl;
using RenriVel.Schedule.Recurrence;
using System.Text.RegularExpressions;

namespace RenriVel.Protocols.CalDav
{
    public partial class Synchronizer : IFolderSynchronizer, IAccessControlSynchronizer
    {
        /// <summary>
        /// Hiding or showing a folder needs no work on the server, so both explicit interface
        /// members do nothing.
        /// </summary>
        void global::RenriVel.Storage.Synchronization.IFolderSynchronizer.Invisible(Folder folder) { }
        void global::RenriVel.Storage.Synchronization.IFolderSynchronizer.Visible(Folder folder) { }

        // Folder work is done by the account's CalDAV FolderSynchronizer.
        private IFolderSynchronizer FolderSynchronizer => account.folderSynchronizer;
        /// <summary>
        /// This member and the ones below forward their arguments unchanged to
        /// account.folderSynchronizer, so the behaviour of Create, Remove, Move, Rename and the
        /// rest comes from that object and not from this class.
        /// </summary>
        public void SynchronizeSubfolders(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed) => FolderSynchronizer.SynchronizeSubfolders(folder, priority, completed);
        public Command RunEnqueueGetFolderList(Folder homeFolder, Action<CompletionEventArgs> completed, bool runInPlace = false, bool prioritize = false) => FolderSynchronizer.RunEnqueueGetFolderList(homeFolder, completed, runInPlace, prioritize);
        public Folder Create(Folder folder) => FolderSynchronizer.Create(folder);
        public RemoveResult Remove(Folder folder) => FolderSynchronizer.Remove(folder);
        public void Copy(Folder folder, Folder targetFolder, CancellationToken cancellationToken) => FolderSynchronizer.Copy(folder, targetFolder, cancellationToken);
        public MoveResult Move(Folder folder, Folder targetFolder) => FolderSynchronizer.Move(folder, targetFolder);
        public bool Rename(Folder folder, string newName) => FolderSynchronizer.Rename(folder, newName);
        public void UpdateProperties(Folder folder) => FolderSynchronizer.UpdateProperties(folder);
        public void Activate(Folder folder) => FolderSynchronizer.Activate(folder);
        public void Deactivate(Folder folder) => FolderSynchronizer.Deactivate(folder);

        /// <summary>
        /// Every folder is reported as readable; no access-control check is made here.
        /// </summary>
        bool global::RenriVel.Storage.Synchronization.IAccessControlSynchronizer.IsFolderReadable(Folder folder) => true;

        /// <summary>
        /// Relative paths resolve against the first home set when there is one, otherwise against
        /// Host; an absolute URI is returned unchanged. A malformed host or path is a ConnectionException.
        /// </summary>
        public static Uri GetAbsolutePath(CalDavAccount account, Uri relativePath)
        {
            // An absolute URI skips the home-set lookup. A relative one passes through the string
            // overload as its OriginalString, so the path text is resolved exactly as it was
            // written.
            return relativePath.IsAbsoluteUri ? relativePath : GetAbsolutePath(account, relativePath.OriginalString);
        }

        public static Uri GetAbsolutePath(CalDavAccount account, string relativePath)
        {
            try
            {
                var homeSet = account.CalDavConfiguration.HomeSet;
                return homeSet.Length > 0
                    ? new Uri(new Uri(new Uri(account.CalDavConfiguration.Host), homeSet[0]), relativePath)
                    : new Uri(new Uri(account.CalDavConfiguration.Host), relativePath);
            }
            catch (FormatException)
            {
                // UriFormatException derives from FormatException. A malformed Host, home set
                // entry or path therefore lands here and is reported as a connection problem for
                // the account.
                throw new ConnectionException(account, global::RenriVel.Resources.Protocols.CalDav.Synchronizer.InvalidHostOrPath);
            }
        }

        /// <summary>
        /// Guard for reading the online state. The constructor enters the monitor on
        /// synchronizer.onlineLock unless the caller is this synchronizer's queue thread, and
        /// Dispose exits it only in that same case. It must be disposed on the thread that created
        /// it, normally in a using block.
        /// </summary>
        private class OnlineLock : IDisposable
        {
            private Synchronizer synchronizer;
            private bool inQueue;

            public OnlineLock(Synchronizer synchronizer)
            {
                this.synchronizer = synchronizer;

                ISynchronizationQueue queue = synchronizer.queue;
                // Only this synchronizer's own queue thread counts. A thread running some other
                // synchronizer's queue still has to take the monitor.
                if (queue != null && SynchronizationQueueSource.IsThisQueueThread(queue))
                {
                    // Code running on the queue thread skips the monitor, and IsOnline also treats
                    // it as online.
                    inQueue = true;
                }

                if (!inQueue)
                {
                    // Monitor is reentrant, so a thread that already holds onlineLock can create a
                    // nested OnlineLock without deadlocking. Each Enter here is paired with the
                    // Exit in Dispose.
                    Monitor.Enter(this.synchronizer.onlineLock);
                }
            }

            public void Dispose()
            {
                if (!inQueue)
                {
                    Monitor.Exit(synchronizer.onlineLock);
                }
            }

            public bool IsOnline
            {
                get
                {
                    // On the queue thread this is true whatever the online field holds; on any
                    // other thread the field is read while the monitor is held.
                    return inQueue || synchronizer.online;
                }
            }
        }

        #region Commands & Synchronizer Parts 

        /// <summary>
        /// Sends the folder's colour to the server as the Apple calendar-color property, then saves
        /// the folder's synchronization flags locally.
        /// </summary>
        private class PatchFolderPropertiesCommand : Command
        {
            private Synchronizer synchronizer;
            private FolderInfo folderInfo;

            public PatchFolderPropertiesCommand(Synchronizer synchronizer, FolderInfo folderInfo)
            {
                this.synchronizer = synchronizer;
                this.folderInfo = folderInfo;

                // Remove failure flag
                // Because properties will get overwritten if any retry happens, we need to remove
                // the failure flag so it doesn't get restored in the event of a success
                IFolder dataObject = folderInfo.Folder.dataObject;
                // Bit 0 is the failure flag. It is cleared here in memory only and written to
                // storage when Execute calls ModifyItem with "syncFlags".
                dataObject.SynchronizationFlags = dataObject.SynchronizationFlags & ~1UL;
            }

            /// <summary>
            /// Red is taken from the low byte, green from the next byte and blue from the third;
            /// higher bits are ignored. Example: 0x00336699 gives r=0x99, g=0x66, b=0x33, which
            /// produces "#996633".
            /// </summary>
            private static string ColorToHexValue(int color)
            {
                int r = (color >> 0) & 0xff;
                int g = (color >> 8) & 0xff;
                int b = (color >> 16) & 0xff;

                return '#' + r.ToString(@"X2") + g.ToString(@"X2") + b.ToString(@"X2");
            }

            public override void Execute(WorkerStatus status)
            {
                // Need to lock the folder while update is in progress
                // Used to prevent server-side updates (which are not locked by a command)
                // from removing changes we have made
                lock (folderInfo.folderLock)
                {
                    ICommand command;
                    Uri address = GetFullPath(synchronizer.account, folderInfo.Folder);
                    
                    List<ProppatchItem> items = new List<ProppatchItem>();
                    int? color = folderInfo.Folder.Color;

                    if (folderInfo.Folder.Color.HasValue)
                    {
                        items.Add(new ProppatchItem(@"calendar-color",
                            @"http://apple.com/ns/ical/", ColorToHexValue(color.Value)));
                    }
                    
                    // When no colour is set, no request is sent, but the flags are still saved
                    // below.
                    if (items.Count > 0)
                    {
                        // The response is only disposed; its status is not read, so the local save
                        // that follows happens whatever the server answered.
                        command = new ProppatchCommand(address, items.ToArray(), null);
                        using (MultiStatusResponse response = synchronizer.account.Connector.
                            RunCommand(synchronizer.Account, command, CancellationToken) as MultiStatusResponse)
                        {
                        }
                    }

                    // Runs whether or not a PROPPATCH was sent, which persists the failure bit
                    // cleared in the constructor.
                    synchronizer.Account.ItemRepositories.FolderRepository.ModifyItem(folderInfo.Folder.dataObject, new string[] { @"syncFlags" });
                }
            }
        }

        /// <summary>
        /// Sends the folder's current DisplayName as DAV:displayname. On failure it restores the
        /// previous name, which the caller saved under "oldName" in the folder's Properties.
        /// </summary>
        private class RenameFolderCommand : Command
        {
            private Synchronizer synchronizer;
            private FolderInfo folderInfo;

            public RenameFolderCommand(Synchronizer synchronizer, FolderInfo folderInfo)
            {
                this.synchronizer = synchronizer;
                this.folderInfo = folderInfo;
            }

            public override void Execute(WorkerStatus status)
            {
                // Need to lock the folder while rename is in progress
                // Used to prevent server-side renames (which are not locked by a command)
                // from removing renames we have made
                lock (folderInfo.folderLock)
                {
                    ICommand command;
                    Uri address = GetFullPath(synchronizer.account, folderInfo.Folder);

                    // Send request
                    // (EXCHANGE -  part1 of sending rename request)
                    command = new ProppatchCommand(address, new ProppatchItem[] { new ProppatchItem(@"displayname",
                        @"DAV:", folderInfo.Folder.DisplayName) }, null);

                    // The rename counts as successful in two cases: the multistatus has an entry
                    // keyed by address.ToString() whose displayname came back 200, or the overall
                    // status is 204 No Content. The server's href must therefore match that exact
                    // string form for the first case to apply.
                    using(MultiStatusResponse response = synchronizer.account.Connector.RunCommand(synchronizer.Account,
                        command, CancellationToken) as MultiStatusResponse)
                    {
                        ResponseItem item;
                        ProtocolCommands.Property property;
                        if ((response.Success && response.Items.TryGetValue(address.ToString(), out item) &&
                            item.Properties.TryGetValue(@"displayname", out property)
                            && property.PropertyStatus.Status == HttpStatusCode.OK) ||
                            // (EXCHANGE - part 2 of sending rename request)
                            response.StatusCode == HttpStatusCode.NoContent)
                        {
                            ((IDictionary<string, object>)folderInfo.Folder.dataObject.Properties).Remove(@"oldName");

                            // On success only the saved oldName is dropped; the new name is
                            // already in Properties and is persisted as it stands.
                            synchronizer.Account.ItemRepositories.FolderRepository.ModifyItem(folderInfo.Folder.dataObject,
                                @"properties");
                            return;
                        }

                        ((IDictionary<string, object>)folderInfo.Folder.dataObject.Properties)[@"displayName"] =
                            ((IDictionary<string, object>)folderInfo.Folder.dataObject.Properties)[@"oldName"];

                        ((IDictionary<string, object>)folderInfo.Folder.dataObject.Properties).Remove(@"oldName");

                        // At this point the display name has been rolled back from oldName and
                        // oldName has been removed, so the stored folder shows the name the server
                        // still holds.
                        synchronizer.Account.ItemRepositories.FolderRepository.ModifyItem(folderInfo.Folder.dataObject,
                            new string[] { @"properties" });

                        // The failure is reported on status rather than thrown, so Execute returns
                        // normally. The first format argument is an empty string.
                        status.ReportException(new OperationException(synchronizer.Account, string.Format(CultureInfo.InvariantCulture,
                            global::RenriVel.Resources.Protocols.CalDav.Synchronizer.RenameFailedDueToError, string.Empty,
                            folderInfo.Folder.DisplayPath, response.StatusMessage, response.StatusCode)));
                    }
                }
            }
        }

        /// <summary>
        /// Common base for the event and task item synchronizers. Overridden occurrences are stored
        /// as child items whose ParentItem holds the series master's id, and the primary and delete
        /// logic below relies on that link.
        /// </summary>
        private abstract class ScheduleItemSynchronizer : ItemSynchronizer<IScheduleRepositoryItem>, IScheduleItemSynchronizer,
            IItemSynchronizer<IScheduleRepositoryItem>
        {
            /// <summary>
            /// Sync order cannot be changed for these folders; both requests return false.
            /// </summary>
            bool global::RenriVel.Storage.Synchronization.ISyncPriorityItemSynchronizer.DeprioritizeSync(Folder folder) => false;
            bool global::RenriVel.Storage.Synchronization.ISyncPriorityItemSynchronizer.PrioritizeSync(Folder folder) => false;

            protected abstract VObject.Calendar GetPayload(Folder folder, IScheduleRepositoryItem item);

            internal abstract IEnumerable<IScheduleRepositoryItem> CreateItem(Folder folder, VObject.Component componentPayload,
                Uri uri, string eTag, CancellationToken cancellationToken);

            protected ScheduleItemSynchronizer(Synchronizer synchronizer, CalDavAccount account, FolderType resourceType)
                : base(synchronizer, account, resourceType)
            {
            }

            public override bool IsPrimary(IScheduleRepositoryItem item)
            {
                // Only overridden occurrences are secondary. Series masters and single items both
                // count as primary.
                return item.Type != RecurringItemType.Overridden;
            }

            public override IScheduleRepositoryItem GetPrimary(IScheduleRepositoryItem item)
            {
                // Looks up the master through the item's ParentItem id.
                return Repository.FindByOid(item.ParentItem);
            }

            public override QueryDefinition GetIsPrimaryQuery()
            {
                // Selects items whose parent is 0, which is how GetPrimary's parent link marks an
                // item with no master.
                return new QueryDefinition(new ParentQuery(0));
            }

            public override void DeleteItems(params ulong[] itemIds)
            {
                // The OidQuery or ParentQuery condition deletes the listed items together with
                // every item whose parent is one of them, so overridden occurrences are removed
                // along with their master.
                Repository.Remove(Repository.Find(new QueryDefinition(BooleanQuery.MatchAny(new QueryCondition[] {
                    new OidQuery(itemIds), new ParentQuery(itemIds) }))));
            }

            public override string GetPayload(Folder folder, IScheduleRepositoryItem item, out string contentType)
            {
                VObject.Calendar calendar = GetPayload(folder, item);
                // Payloads are always sent as UTF-8 iCalendar; GetSuffix supplies the matching
                // ".ics" ending for resource names.
                contentType = @"text/calendar; charset=utf-8";
                return calendar.Compose();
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
                return @".ics";
            }

            /// <summary>
            /// Parses the GET body using the response's declared charset. The calendar, the
            /// resource URI made absolute through GetAbsolutePath, and the ETag are then passed to
            /// the abstract CreateItem.
            /// </summary>
            internal override IEnumerable<IScheduleRepositoryItem> CreateItem(Folder folder, GetResponse getResponse,
                CancellationToken cancellationToken)
            {
                using (Stream stream = getResponse.GetResponseStream())
                {
                    VObject.Calendar calendar = new VObject.Calendar(new StreamReader(stream,
                        CharsetEncoding.GetEncoding(getResponse.CharacterSet)));
                    return CreateItem(folder, calendar, GetAbsolutePath(synchronizer.Account, getResponse.Uri),
                        getResponse.ETag, cancellationToken);
                }
            }

            public ScheduleConvertOptions GetScheduleConvertOptions()
            {
                return synchronizer.scheduleConvertOptions;
            }

            /// <summary>
            /// A flag is set only when the account supports invites and its user is an attendee of
            /// the item. An attendee status of NeedsAction with RSVP requested gives Invitation,
            /// Tentative gives ItemTentative, and every other case gives None.
            /// </summary>
            protected ScheduleObjectFlags DetectInvitationFlags(IScheduleObject item, Folder folder)
            {
                ISchedulingAccount account = folder.Account as ISchedulingAccount;
                RenriVel.Schedule.Attendee.Attendee attendee;

                if (account != null && account.SupportsInvites &&
                    AccountScheduleRole.GetRoleForAccount(item, account, out attendee) == ScheduleUserRole.Attendee)
                {
                    // NeedsAction without RSVP gives no flag; it falls through to the tentative
                    // check, which then fails as well.
                    if (attendee.PartStatus.PartStatus == StandardAttendeePartStatus.NeedsAction && attendee.Rsvp)
                    {
                        return ScheduleObjectFlags.Invitation;
                    }

                    if (attendee.PartStatus.PartStatus == StandardAttendeePartStatus.Tentative)
                    {
                        return ScheduleObjectFlags.ItemTentative;
                    }
                }

                return ScheduleObjectFlags.None;
            }

            /// <summary>
            /// Resolves a conflict in favour of the server copy. The remote calendar is parsed,
            /// reminders already acknowledged locally are carried into it, it is merged into the
            /// local store, and the server's ETag is stored as the item's VersionId. Every path
            /// that does not throw returns true.
            /// </summary>
            public override bool ResolveConflict(Folder folder, IScheduleRepositoryItem localItem, GetResponse remoteItemResponse,
                CancellationToken cancellationToken)
            {
                VObject.Calendar remoteCalendar;
                ItipStore store;
                ScheduleComponent firstComponent;

                using (Stream stream = remoteItemResponse.GetResponseStream())
                {
                    // The whole remote body is parsed before the stream is closed.
                    remoteCalendar = new VObject.Calendar(new StreamReader(stream,
                        CharsetEncoding.GetEncoding(remoteItemResponse.CharacterSet)));
                }

                GetPayload(folder, localItem);

                firstComponent = remoteCalendar.Components.Find<ScheduleComponent>();
                if (firstComponent is Event)
                {
                    store = folder.EventItems;
                }
                else if (firstComponent is Todo)
                {
                    store = folder.TaskItems;
                }
                else
                {
                    throw new NotSupportedException();
                }

                // Keep reminders acknowledged locally from popping up again
                foreach (ScheduleComponent component in remoteCalendar.Components.OfType<ScheduleComponent>())
                {
                    // For each component, only the first alarm whose ACTION is not NONE (compared
                    // without regard to case) is considered.
                    Alarm alarm = component.Components.OfType<Alarm>().Where(a =>
                        !string.Equals((string)a.Action, @"NONE", StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                    IScheduleObject scheduleObject = store.FindScheduleObject(component);

                    if (alarm != null && scheduleObject != null && scheduleObject.HasReminder)
                    {
                        // The latest of three times is used as the last acknowledgement: the
                        // component's X-MOZ-LASTACK, the alarm's X-MOZ-LASTACK, and the alarm's
                        // ACKNOWLEDGED value.
                        DateTime componentLastAck = (DateTime)component.Properties.Find<XMozLastAck>();
                        DateTime lastAck = (DateTime)alarm.Properties.Find<XMozLastAck>();

                        if (componentLastAck > lastAck)
                        {
                            lastAck = componentLastAck;
                        }

                        if (alarm.Acknowledged != null && (DateTime)alarm.Acknowledged > lastAck)
                        {
                            lastAck = (DateTime)alarm.Acknowledged;
                        }

                        // If the local next reminder is more than a minute after that time, the
                        // alarm is marked acknowledged one minute before the reminder, so earlier
                        // firings count as handled. Example: NextReminder 10:00 and lastAck 09:00
                        // set Acknowledged to 09:59; a lastAck of 09:59:30 is only half a minute
                        // away and changes nothing.
                        if ((scheduleObject.NextReminder - lastAck).TotalMinutes > 1)
                        {
                            alarm.Acknowledged = new Acknowledged(scheduleObject.NextReminder.AddMinutes(-1));
                        }
                    }
                }

                // The merge uses the calendar with the adjusted alarms, so the local objects
                // receive the carried-over acknowledgements.
                UpdateItems(folder, remoteCalendar);

                localItem.VersionId = remoteItemResponse.ETag;
                // Only versionId is written here; the item's other fields were updated through
                // UpdateItems.
                Repository.ModifyItem(localItem, new string[] { @"versionId" });

                return true;
            }

            /// <summary>
            /// Brings the local objects that share the first component's UID in line with the
            /// calendar's components of the same type. Local objects with no matching component are
            /// removed, then the master is updated, then each exception that already exists locally
            /// is updated.
            /// </summary>
            private void UpdateItems(Folder folder, VObject.Calendar updatingCalendar)
            {
                ScheduleComponent firstComponent = updatingCalendar.Components.Find<ScheduleComponent>();
                ItipStore store;

                if (firstComponent is Event)
                {
                    store = folder.EventItems;
                }
                else if (firstComponent is Todo)
                {
                    store = folder.TaskItems;
                }
                else
                {
                    throw new NotSupportedException();
                }

                // Local objects are keyed by their UTC recurrence id. If two of them had the same
                // RecurrenceIdUtc, SortedList.Add would throw ArgumentException.
                SortedList<DateTime, IScheduleObject> removedObjects = new SortedList<DateTime, IScheduleObject>();
                IEnumerable<ScheduleComponent> components;
                ScheduleComponent masterComponent;
                IScheduleObject masterObject;

                foreach (IScheduleObject scheduleObject in store.FindAll((string)firstComponent.Uid))
                {
                    removedObjects.Add(scheduleObject.RecurrenceIdUtc, scheduleObject);
                }

                components = updatingCalendar.Components.Where(c =>
                    c.GetType().Equals(firstComponent.GetType())).OfType<ScheduleComponent>();

                // Objects still present in the calendar are not removed
                foreach (ScheduleComponent component in components)
                {
                    // A component without RECURRENCE-ID, the master, maps to DateTime.MinValue. An
                    // exception's RECURRENCE-ID is converted from its own time zone to UTC so that
                    // it matches the stored RecurrenceIdUtc keys.
                    DateTime recurrenceId = DateTime.MinValue;
                    if ((DateTime)component.RecurrenceId != default(DateTime))
                    {
                        recurrenceId = TimeZoneConvert.ConvertTimeToTimeZone(ScheduleConvert.GetTimeZone(component.RecurrenceId),
                            (DateTime)component.RecurrenceId, TimeZoneInfo.Utc);
                    }
                    // Removing a key that is not in the list does nothing. Components without a
                    // local object are not created here.
                    removedObjects.Remove(recurrenceId);
                }

                foreach (KeyValuePair<DateTime, IScheduleObject> pair in removedObjects)
                {
                    store.RemoveScheduleObject(pair.Value, false);
                }

                // First throws InvalidOperationException when every component of this type has a
                // RECURRENCE-ID, that is, when the calendar holds only overridden occurrences.
                masterComponent = components.First(c => (DateTime)c.RecurrenceId == default(DateTime));
                masterObject = store.FindScheduleObject(masterComponent);
                // If the master is not stored locally, nothing is updated, although the removals
                // above have already been applied.
                if (masterObject == null)
                {
                    return;
                }
                masterObject.UpdateObject(updatingCalendar, masterComponent);

                foreach (ScheduleComponent component in components)
                {
                    // Exceptions without a local object are skipped rather than created.
                    if (component != masterComponent)
                    {
                        IScheduleObject exceptionObject = store.FindScheduleObject(component);
                        if (exceptionObject != null)
                        {
                            exceptionObject.UpdateObject(updatingCalendar, component);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends the given access control list for the folder. A failed request throws
        /// OperationException with the server's status message, so unlike a failed rename the error
        /// leaves Execute.
        /// </summary>
        private class SetAclCommand : Command
        {
            private readonly Synchronizer synchronizer;
            private readonly FolderInfo folderInfo;
            private readonly AccessControlList acl;
            
            public SetAclCommand(Synchronizer synchronizer, FolderInfo folderInfo, AccessControlList acl)
            {
                this.synchronizer = synchronizer;
                this.folderInfo = folderInfo;
                this.acl = acl;
            }
            
            public override void Execute(WorkerStatus status)
            {
                AclCommand command = new AclCommand(GetFullPath(synchronizer.Account, folderInfo.folder), acl);
                using(AclResponse response = (AclResponse)synchronizer.Account.Connector.RunCommand(synchronizer.Account,
                    command, CancellationToken))
                {
                    if (!response.Success)
                    {
                        throw new OperationException(synchronizer.Account,
                            global::RenriVel.Resources.Protocols.CalDav.Synchronizer.FailedToSetAcl,
                            response.StatusMessage);
                    }
                }
            }
        }

        private partial class SynchronizeDefaultFoldersCommand : Command
        {
            private Synchronizer synchronizer;

            public SynchronizeDefaultFoldersCommand(Synchronizer synchronizer)
            {
                this.synchronizer = synchronizer;
            }
        }
        
        private partial class ListDelegatesCommand : Command
        {
            public override void Execute(WorkerStatus status)
            {
                // An InvalidOperationException raised while requesting or parsing is swallowed,
                // and any principals collected up to that point are kept.
                try
                {
                    ProtocolCommands.ListDelegatesCommand command = new ProtocolCommands.ListDelegatesCommand(
                        GetAbsolutePath(synchronizer.Account, synchronizer.Account.CalDavConfiguration.PrincipalUri));
                    using(MultiStatusResponse multistatus = (MultiStatusResponse)synchronizer.Account.Connector.RunCommand(
                        synchronizer.Account, command, CancellationToken))
                    {
                        // Any answer other than a successful multistatus with exactly one item
                        // leaves both principal lists unchanged.
                        if (!multistatus.Success || multistatus.Items.Count != 1)
                        {
                            return;
                        }
                        
                        // Write-for entries go to writePrincipals and read-for entries to
                        // readPrincipals; a property that is missing or not 200 is skipped.
                        foreach(string propertyName in new string[] {@"calendar-proxy-write-for", @"calendar-proxy-read-for"})
                        {
                            ProtocolCommands.Property property;
                            if (multistatus.Items.Values.First().Properties.TryGetValue(
                                propertyName, out property) && (property.PropertyStatus.Status ==
                                    HttpStatusCode.OK))
                            {
                                // Each property value is XML whose root wraps DAV:response
                                // elements. ReadStartElement steps into the root, and the loop
                                // stops at the first child that is not a DAV:response.
                                XmlReader reader = XmlReader.Create(new StringReader(property.Value),
                                    new XmlReaderSettings() { IgnoreWhitespace = true });
                                reader.ReadStartElement();
                                while(reader.IsStartElement() && reader.LocalName == @"response" &&
                                    reader.NamespaceURI == @"DAV:")
                                {
                                    ResponseItem response;
                                    // ReadSubtree limits ResponseItem to a single response.
                                    // Disposing it leaves the outer reader on that element's end
                                    // tag, and ReadEndElement then moves on to the next sibling.
                                    using(XmlReader subtree = reader.ReadSubtree())
                                    {
                                        response = new ResponseItem(subtree);
                                    }
                                    reader.ReadEndElement();

                                    ProtocolCommands.Property name,url;
                                    // A principal is added only when both displayname and
                                    // principal-URL came back 200; other entries are dropped
                                    // without notice.
                                    if(response.Properties.TryGetValue(@"displayname", out name) &&
                                        name.PropertyStatus.Status == HttpStatusCode.OK &&
                                        response.Properties.TryGetValue(@"principal-URL", out url) &&
                                        url.PropertyStatus.Status == HttpStatusCode.OK)
                                    {
                                        Principal principal = new Principal(CalDavXml.GetHrefValue(url.Value), name.Value);
                                        if (propertyName == @"calendar-proxy-write-for")
                                        {
                                            writePrincipals.Add(principal);
                                        }
                                        else
                                        {
                                            readPrincipals.Add(principal);
                                        }
                                    }
                                    
                                }
                            }
                        }
                    }
                }
                catch(InvalidOperationException)
                {
                }
            }

            public IList<Principal> ReadPrincipals
            {
                get 
                {
                    // Returned as read-only wrappers, so callers cannot change the collected
                    // principals through these properties.
                    return readPrincipals.AsReadOnly();
                }
            }

            public IList<Principal> WritePrincipals
            {
                get 
                {
                    return writePrincipals.AsReadOnly();
                }
            }
        }

        /// <summary>
        /// Searches the server's principals whose display name, first name, last name or email
        /// address set match searchText. Each match that passes the type filter becomes an
        /// AddressLookup with its mailto and urn addresses. Results are read from Lookups after
        /// Execute.
        /// </summary>
        private class LookupAddressesCommand : Command
        {
            private Synchronizer synchronizer;
            private AddressType addressType;
            private string searchText;
            private AddressLookup[] lookups;

            public LookupAddressesCommand(Synchronizer synchronizer, AddressType addressType, string searchText)
            {
                this.synchronizer = synchronizer;
                this.addressType = addressType;
                this.searchText = searchText;
            }
            
            public override void Execute(WorkerStatus status)
            {
                // fistName is the calendarserver first-name property and is used only as a search
                // restriction.
                PropertyDefinition displayName, fistName, lastName, emailSet, userAddresses, userType;
                
                displayName = new PropertyDefinition(@"DAV:", @"displayname");
                fistName = new PropertyDefinition(@"http://calendarserver.org/ns/", @"first-name");
                lastName = new PropertyDefinition(@"http://calendarserver.org/ns/", @"last-name");
                emailSet = new PropertyDefinition(@"http://calendarserver.org/ns/", @"email-address-set");
                userAddresses = new PropertyDefinition(@"urn:ietf:params:xml:ns:caldav", @"calendar-user-address-set");
                userType = new PropertyDefinition(@"urn:ietf:params:xml:ns:caldav", @"calendar-user-type");
                
                // The list of found properties.
                List<PropertyDefinition> foundProperties = new List<PropertyDefinition>();
                
                // Always include displayName and calendar user type
                foundProperties.Add(displayName);
                // The requested properties depend on the addressType bits: EmailAddress adds
                // email-address-set, and any other bit adds calendar-user-address-set. Example:
                // EmailAddress | LocationAddress requests both.
                foundProperties.Add(userType);
                
                // Add any other requested properties to the list of found properties
                if((addressType & AddressType.EmailAddress) == AddressType.EmailAddress)
                {
                    // includes only people
                    foundProperties.Add(emailSet);
                }

                if((addressType & ~(AddressType.EmailAddress)) != 0)
                {
                    // includes cals, groups, and resources
                    foundProperties.Add(userAddresses);
                }

                
                // Search these properties
                KeyValuePair<PropertyDefinition, string>[] restrictions = new KeyValuePair<PropertyDefinition, string>[] {
                    new KeyValuePair<PropertyDefinition, string>(displayName, searchText),
                    new KeyValuePair<PropertyDefinition, string>(fistName, searchText),
                    new KeyValuePair<PropertyDefinition, string>(lastName,searchText),
                    new KeyValuePair<PropertyDefinition, string>(emailSet, searchText),
                };
                
                // Do our search
                PrincipalSearchCommand command = new PrincipalSearchCommand(
                    GetAbsolutePath(synchronizer.Account, synchronizer.Account.CalDavConfiguration.PrincipalUri),
                    true, restrictions, foundProperties.ToArray());
                try
                {
                    // The search is rooted at the principal URI made absolute through
                    // GetAbsolutePath.
                    using(MultiStatusResponse multistatus = (MultiStatusResponse)synchronizer.Account.Connector. RunCommand(
                        synchronizer.Account, command, CancellationToken))
                    {
                        // (SOGo) 
                        // We are getting internal server error for this reason we are disabling the option
                        if ((multistatus.StatusCode >= HttpStatusCode.InternalServerError) || (multistatus.StatusCode == HttpStatusCode.OK))
                        {
                            // A 5xx status and a plain 200 are handled the same way: Lookups
                            // becomes empty, and NoAddressLookup is set on the account
                            // configuration, where it remains after this command ends.
                            synchronizer.account.CalDavConfiguration.HackOptions |= HackOptions.NoAddressLookup;
                            lookups = new AddressLookup[0];
                            
                            return;
                        }
		
                        // Any other failure is only logged; processing continues over whatever
                        // items the response contains.
                        if (!multistatus.Success)
                        {
                            status.AddCustomLogEntry(synchronizer.Account.CalDavConfiguration.AccountName, 
                                global::RenriVel.Resources.Protocols.CalDav.Synchronizer.FailedToGetPrincipals + @" (" + multistatus.StatusMessage + @")");
                        }
                        
                        List<AddressLookup> results = new List<AddressLookup>();


                        foreach(ResponseItem item in multistatus.Items.Values)
                        {
                            // Get the name of this address
                            ProtocolCommands.Property name,addresses, principalAddresses, type;
                            // This local variable hides the field of the same name. Below,
                            // this.addressType is the requested filter and addressType is the
                            // principal's own type.
                            StandardAttendeeType addressType = StandardAttendeeType.Unknown;

                            // Figure out what type of principal this is and determine if we care
                            if (item.Properties.TryGetValue(@"calendar-user-type", out type) &&
                                type.PropertyStatus.Status == HttpStatusCode.OK)
                            {
                                addressType = StringToStandardAttendeeType(type.Value);
                            }

                            // Rooms are kept only when LocationAddress was requested. Every other
                            // principal, including one of Unknown type, is kept only when some bit
                            // other than LocationAddress was requested. Example: a request for
                            // LocationAddress alone keeps only ROOM principals.
                            if (addressType == StandardAttendeeType.Room && 
                                (this.addressType & AddressType.LocationAddress) == 0)
                            {
                                continue;
                            }

                            if (addressType != StandardAttendeeType.Room &&
                                (this.addressType & ~AddressType.LocationAddress) == 0)
                            {
                                continue;
                            }

                            // is the principal still valid?
                            if(!(item.Properties.TryGetValue(@"displayname", out name) &&
                                name.PropertyStatus.Status == HttpStatusCode.OK))
                            {
                                continue;
                            }

                            List<Uri> uris = new List<Uri>();
                                
                            // if we are looking at people
                            if(item.Properties.TryGetValue(@"email-address-set", out addresses) &&
                                addresses.PropertyStatus.Status == HttpStatusCode.OK)
                            {
                                // convert the email addresses to a uri
                                Uri uri;
                                foreach(string address in CalDavXml.GetEmailAddresses(addresses.Value))
                                {
                                    // look for valid email addresses
                                    if (Uri.TryCreate(String.Format(CultureInfo.InvariantCulture, @"mailto:{0}", address), UriKind.Absolute, out uri))
                                    {
                                        uris.Add(uri);
                                    }
                                }
                            }

                            // if we are looking at calendars and resources
                            if(item.Properties.TryGetValue(@"calendar-user-address-set", out principalAddresses)
                                 && principalAddresses.PropertyStatus.Status == HttpStatusCode.OK)
                            {
                                // convert the principals to a uri
                                foreach(string href in CalDavXml.GetHrefValues(principalAddresses.Value))
                                {
                                    // Only urn: and mailto: hrefs are kept; other href forms, such
                                    // as paths to principal resources, are dropped.
                                    if (href.StartsWith(@"urn:", StringComparison.OrdinalIgnoreCase)
                                        || href.StartsWith(@"mailto:", StringComparison.OrdinalIgnoreCase))
                                    {
                                        uris.Add(new Uri(href));
                                    }
                                }
                            }

                            // A principal that has a display name but no usable address is still
                            // returned, with an empty address array.
                            results.Add(new AddressLookup(addressType, name.Value, synchronizer.account, uris.ToArray()));
                        }

                        lookups = results.ToArray();
                    }
                }
                catch(InvalidOperationException)
                {
                    // This path also leaves Lookups non-null, as an empty array.
                    lookups = new AddressLookup[0];
                    return;
                }
            }

            /// <summary>
            /// Matching is exact and case-sensitive. For example, "room" in lower case becomes
            /// Unknown, which the filter then treats as a non-room.
            /// </summary>
            private StandardAttendeeType StringToStandardAttendeeType(string cuType)
            {
                StandardAttendeeType attendeeType = StandardAttendeeType.Unknown;
                switch (cuType)
                {
                    case "INDIVIDUAL": attendeeType = StandardAttendeeType.Individual; break;
                    case "GROUP": attendeeType = StandardAttendeeType.Group; break;
                    case "ROOM": attendeeType = StandardAttendeeType.Room; break;
                    case "RESOURCE": attendeeType = StandardAttendeeType.Resource; break;
                    default: attendeeType = StandardAttendeeType.Unknown; break;
                }

                return attendeeType;
            }

            public AddressLookup[] Lookups
            {
                get 
                {
                    // Null until Execute assigns a result.
                    return lookups;
                }
            }
        }

        #endregion
    }
}
