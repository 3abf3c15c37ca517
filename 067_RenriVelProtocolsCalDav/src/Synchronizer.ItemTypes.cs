// The item synchronizers of the CalDAV Synchronizer per item type: events and tasks (iCalendar objects, a
// recurring master stored with its exceptions), contacts (vCards, CardDAV) and notes (VJOURNAL).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Note;
using RenriVel.Protocols.CalDav.ProtocolCommands;
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Note.Data;
using RenriVel.Storage.Schedule.Data;
using RenriVel.VObject;

namespace RenriVel.Protocols.CalDav
{
    public partial class Synchronizer
    {
        /// <summary>
        /// Stores server resources as local items and builds server payloads back from them, for
        /// four item kinds. For events and tasks, a received iCalendar object is split into items.
        /// The first component with an RRULE becomes the stored master. Each other component
        /// becomes an exception tied to that master, or a standalone item. Every item from one
        /// resource is stored with that resource's URI and ETag. Outgoing event and task payloads
        /// are rebuilt from the stored item as a calendar graph. Contacts go both ways as vCards,
        /// and notes as calendars holding journal components. After each repository Add, the kept
        /// data object is replaced by the last item that Add yields, if any.
        /// </summary>
        private sealed class EventItemSynchronizer : ScheduleItemSynchronizer
        {
            public EventItemSynchronizer(Synchronizer synchronizer, CalDavAccount account)
                : base(synchronizer, account, FolderType.Event)
            {
            }

            /// <summary>
            /// Events are read from and written to the account's event repository, so DeleteItems
            /// and the base class's queries act on that repository.
            /// </summary>
            public override IRepository<IScheduleRepositoryItem> Repository => Account.ItemRepositories.EventRepository;

            /// <summary>The master with its exceptions.</summary>
            protected override VObject.Calendar GetPayload(Folder folder, IScheduleRepositoryItem item)
            {
                // CalendarScope.Graph makes one payload that carries the master together with its
                // exceptions, so a recurring series is uploaded as a single resource.
                return EventItem.Create(folder, item).GetCalendar(CalendarScope.Graph);
            }

            /// <summary>
            /// The first event with an RRULE becomes the stored master; the other events become its
            /// exceptions (the first one per recurrence id), or standalone events without a master.
            /// The master, when present, comes first in the result.
            /// </summary>
            internal override IEnumerable<IScheduleRepositoryItem> CreateItem(Folder folder, VObject.Component componentPayload, Uri uri, string eTag, CancellationToken cancellationToken)
            {
                // The cast assumes the payload is a calendar; any other component type throws
                // InvalidCastException here, before anything is stored.
                VObject.Calendar calendar = (VObject.Calendar)componentPayload;
                List<IScheduleRepositoryItem> createdItems = new List<IScheduleRepositoryItem>();
                // Only the first VEVENT that has an RRULE property is taken as master. A second
                // component with an RRULE is handled in the loop like any other event.
                VObject.CalendarComponents.Event masterComponent = calendar.Components.OfType<VObject.CalendarComponents.Event>()
                    .FirstOrDefault(component => component.Properties.Find<VObject.Property>("RRULE") != null);
                EventItem master = null;
                if (masterComponent != null)
                {
                    // The master is stored before the loop so that its stored item exists when the
                    // later composers are given it as their master.
                    master = Store(folder, new EventComposer(calendar, masterComponent, null), uri, eTag);
                    createdItems.Add(master.DataObject);
                }

                // This holds the UTC recurrence ids already stored for this master. If two
                // exceptions name the same instant, for example 09:00Z and 10:00+01:00, only the
                // first one is kept.
                HashSet<DateTime> recurrenceIds = new HashSet<DateTime>();
                foreach (VObject.CalendarComponents.Event component in calendar.Components.OfType<VObject.CalendarComponents.Event>())
                {
                    // The master was already stored above and is skipped here, so it is not stored
                    // a second time.
                    if (component == masterComponent)
                    {
                        continue;
                    }

                    // The composer is given the master, or null when the calendar has no RRULE
                    // component.
                    EventComposer composer = new EventComposer(calendar, component, master);
                    // DateTime.MinValue means the component has no recurrence id, so it is stored
                    // as a standalone event without the duplicate check.
                    if (composer.RecurrenceId != DateTime.MinValue)
                    {
                        if (master == null)
                        {
                            // An exception with no master to attach to has its recurrence id
                            // cleared, so it is stored as an ordinary standalone event and its
                            // data is not dropped.
                            composer.RecurrenceId = DateTime.MinValue;
                        }
                        else if (!recurrenceIds.Add(composer.RecurrenceIdUtc))
                        {
                            // A duplicate recurrence id is skipped, so it is never stored and is
                            // not in the result.
                            continue;
                        }
                    }
                    // Every item stored from this resource shares the same URI and ETag, and each
                    // is added to the repository one at a time.
                    createdItems.Add(Store(folder, composer, uri, eTag).DataObject);
                }
                return createdItems;
            }

            /// <summary>
            /// Builds the item from the composer, places it in the folder, adds the invitation
            /// flags and stores it. The caller receives the item holding the repository's returned
            /// data object.
            /// </summary>
            private EventItem Store(Folder folder, EventComposer composer, Uri uri, string eTag)
            {
                EventItem eventItem = new EventItem(composer, Account, uri.ToString(), eTag);
                eventItem.DataObject.FolderId = folder.dataObject.Oid;
                // The flags from DetectInvitationFlags are ORed in, so flags already set when the
                // item was built are kept.
                eventItem.DataObject.Flags |= DetectInvitationFlags(composer, folder);
                foreach (IScheduleRepositoryItem addedItem in Repository.Add(new[] { eventItem.DataObject }))
                {
                    eventItem.DataObject = addedItem;
                }
                return eventItem;
            }
        }

        private sealed class TaskItemSynchronizer : ScheduleItemSynchronizer
        {
            public TaskItemSynchronizer(Synchronizer synchronizer, CalDavAccount account)
                : base(synchronizer, account, FolderType.Task)
            {
            }

            /// <summary>
            /// Tasks use the account's task repository, kept apart from events even when both live
            /// in the same folder.
            /// </summary>
            public override IRepository<IScheduleRepositoryItem> Repository => Account.ItemRepositories.TaskRepository;

            /// <summary>The master with its exceptions.</summary>
            protected override VObject.Calendar GetPayload(Folder folder, IScheduleRepositoryItem item)
            {
                // The payload is built as for events: the stored task and its exceptions go out as
                // one calendar graph.
                return TaskItem.Create(folder, item).GetCalendar(CalendarScope.Graph);
            }

            /// <summary>As for events: the first to-do with an RRULE is the master, the others its exceptions.</summary>
            internal override IEnumerable<IScheduleRepositoryItem> CreateItem(Folder folder, VObject.Component componentPayload, Uri uri, string eTag, CancellationToken cancellationToken)
            {
                // The cast assumes the payload is a calendar, just as on the event path.
                VObject.Calendar calendar = (VObject.Calendar)componentPayload;
                // The convert options are fetched once and shared by every composer built from
                // this calendar.
                ScheduleConvertOptions convertOptions = GetScheduleConvertOptions();
                List<IScheduleRepositoryItem> createdItems = new List<IScheduleRepositoryItem>();
                // Only the first VTODO with an RRULE becomes the master. Later recurring to-dos
                // are treated like other components in the loop.
                VObject.CalendarComponents.Todo masterComponent = calendar.Components.OfType<VObject.CalendarComponents.Todo>()
                    .FirstOrDefault(component => component.Properties.Find<VObject.Property>("RRULE") != null);
                TaskItem master = null;
                if (masterComponent != null)
                {
                    // The master is stored first, so the exceptions below can be composed against
                    // it.
                    master = Store(folder, new TaskComposer(calendar, masterComponent, null, convertOptions), uri, eTag);
                    createdItems.Add(master.DataObject);
                }

                // This set of UTC recurrence ids drops a second exception for the same instant.
                HashSet<DateTime> recurrenceIds = new HashSet<DateTime>();
                foreach (VObject.CalendarComponents.Todo component in calendar.Components.OfType<VObject.CalendarComponents.Todo>())
                {
                    if (component == masterComponent)
                    {
                        continue;
                    }

                    TaskComposer composer = new TaskComposer(calendar, component, master, convertOptions);
                    if (composer.RecurrenceId != DateTime.MinValue)
                    {
                        if (master == null)
                        {
                            // Without a master, an exception's recurrence id is cleared and it is
                            // kept as a standalone task.
                            composer.RecurrenceId = DateTime.MinValue;
                        }
                        else if (!recurrenceIds.Add(composer.RecurrenceIdUtc))
                        {
                            // A duplicate recurrence id is skipped, so it is not stored.
                            continue;
                        }
                    }
                    createdItems.Add(Store(folder, composer, uri, eTag).DataObject);
                }
                return createdItems;
            }

            /// <summary>
            /// This mirrors the event path: the item is built, placed in the folder, flagged for
            /// invitations and added. The item returned holds whatever data object the repository
            /// gave back.
            /// </summary>
            private TaskItem Store(Folder folder, TaskComposer composer, Uri uri, string eTag)
            {
                TaskItem taskItem = new TaskItem(composer, Account, uri.ToString(), eTag);
                taskItem.DataObject.FolderId = folder.dataObject.Oid;
                taskItem.DataObject.Flags |= DetectInvitationFlags(composer, folder);
                foreach (IScheduleRepositoryItem addedItem in Repository.Add(new[] { taskItem.DataObject }))
                {
                    taskItem.DataObject = addedItem;
                }
                return taskItem;
            }
        }

        /// <summary>Contacts as vCards in the version the address book announced (3.0 unless told).</summary>
        private sealed class ContactItemSynchronizer : ItemSynchronizer<IContactRepositoryItem>
        {
            public ContactItemSynchronizer(Synchronizer synchronizer, CalDavAccount account)
                : base(synchronizer, account, FolderType.Contact)
            {
            }

            /// <summary>
            /// Contacts are read from and written to the account's contact repository.
            /// </summary>
            public override IRepository<IContactRepositoryItem> Repository => Account.ItemRepositories.ContactRepository;

            public override void DeleteItems(params ulong[] itemIds)
            {
                // Null entries from FindByOids are dropped before Remove, so ids with no stored
                // item are ignored.
                Repository.Remove(Repository.FindByOids(itemIds).Where(item => item != null).ToList());
            }

            /// <summary>Cards carry no component UID to name the resource by.</summary>
            public override string GetPayloadUid(IContactRepositoryItem item)
            {
                // Returning null makes Upload name a new card resource with a fresh GUID plus the
                // ".vcf" suffix.
                return null;
            }

            public override string GetPayload(Folder folder, IContactRepositoryItem item, out string contentType)
            {
                // The content type is fixed to UTF-8, matching the UTF-8 bytes that Upload sends.
                contentType = "text/vcard; charset=utf-8";
                // The folder's "cardVersion" property is parsed with new Version. For example,
                // "4.0" gives 4.0, and a folder without the property gets 3.0. A value that is not
                // a string makes the cast throw.
                return ContactItem.Create(folder, item).GetCard(folder.dataObject.Properties.TryGetValue("cardVersion", out object value) ?
                    new Version((string)value) : new Version(3, 0)).Compose();
            }

            public override string GetSuffix(IContactRepositoryItem item)
            {
                return ".vcf";
            }

            /// <summary>FileAs comes before the display name; empty when both are.</summary>
            public override string GetTitle(IContactRepositoryItem item)
            {
                // Both a null and an empty FileAs fall through to the display name.
                if (!string.IsNullOrEmpty(item.FileAs))
                {
                    return item.FileAs;
                }

                // A missing Name or DisplayName gives an empty string, so the title used in upload
                // error messages is never null.
                return item.Name?.DisplayName ?? string.Empty;
            }

            /// <summary>
            /// Parses the GET body as a single vCard and stores it as one contact item. The item's
            /// UniqueId is the absolute URI of the response, and its VersionId is the response's
            /// ETag.
            /// </summary>
            internal override IEnumerable<IContactRepositoryItem> CreateItem(Folder folder, GetResponse getResponse, CancellationToken cancellationToken)
            {
                VObject.Card card;
                using (Stream stream = getResponse.GetResponseStream())
                {
                    // The body is decoded with the charset the response declares, and it is fully
                    // read while the stream is still open inside the using block.
                    card = new VObject.Card(new StreamReader(stream, CharsetEncoding.GetEncoding(getResponse.CharacterSet)));
                }

                // The absolute path of the response URI becomes the item's UniqueId, so a later
                // listing can match this item to its server resource.
                ContactItem contactItem = new ContactItem(ContactConvert.ToContact(card), Account, GetAbsolutePath(Account, getResponse.Uri).ToString(), getResponse.ETag);
                contactItem.DataObject.FolderId = folder.dataObject.Oid;
                foreach (IContactRepositoryItem addedItem in Repository.Add(new[] { contactItem.DataObject }))
                {
                    contactItem.DataObject = addedItem;
                }
                // One card always yields exactly one stored contact.
                return new[] { contactItem.DataObject };
            }

            public ContactConvertOptions GetContactConvertOptions()
            {
                // This returns the options held by the owning Synchronizer, so every contact
                // conversion shares one setting.
                return synchronizer.contactConvertOptions;
            }
        }

        /// <summary>Notes as VJOURNAL objects in a calendar collection.</summary>
        private sealed class NoteItemSynchronizer : ItemSynchronizer<INoteRepositoryItem>
        {
            public NoteItemSynchronizer(Synchronizer synchronizer, CalDavAccount account)
                : base(synchronizer, account, FolderType.Note)
            {
            }

            /// <summary>
            /// Notes are read from and written to the account's note repository.
            /// </summary>
            public override IRepository<INoteRepositoryItem> Repository => Account.ItemRepositories.NoteRepository;

            public override void DeleteItems(params ulong[] itemIds)
            {
                // As with contacts, missing ids are filtered out before the repository Remove.
                Repository.Remove(Repository.FindByOids(itemIds).Where(item => item != null).ToList());
            }

            public override string GetPayloadUid(INoteRepositoryItem item)
            {
                // With no payload UID, Upload names each new note resource by a fresh GUID
                // followed by ".ics".
                return null;
            }

            public override string GetPayload(Folder folder, INoteRepositoryItem item, out string contentType)
            {
                // Each note is wrapped in a new calendar holding just its one journal component.
                VObject.Calendar calendar = new VObject.Calendar();
                calendar.Components.Add(NoteConvert.CreatevJournalFromNoteItem(NoteItem.Create(folder, item)));
                contentType = "text/calendar; charset=utf-8";
                return calendar.Compose();
            }

            public override string GetSuffix(INoteRepositoryItem item)
            {
                return ".ics";
            }

            public override string GetTitle(INoteRepositoryItem item)
            {
                // The title used in upload and delete error messages is the note's own Title.
                return item.Title;
            }

            /// <summary>
            /// Every NoteBase component of the fetched calendar becomes its own note. All of them
            /// share the resource's absolute URI and ETag, and a calendar with no journal yields an
            /// empty result.
            /// </summary>
            internal override IEnumerable<INoteRepositoryItem> CreateItem(Folder folder, GetResponse getResponse, CancellationToken cancellationToken)
            {
                VObject.Calendar calendar;
                using (Stream stream = getResponse.GetResponseStream())
                {
                    // The body is decoded with the response's declared charset before the stream
                    // is disposed.
                    calendar = new VObject.Calendar(new StreamReader(stream, CharsetEncoding.GetEncoding(getResponse.CharacterSet)));
                }

                List<INoteRepositoryItem> createdItems = new List<INoteRepositoryItem>();
                // The URI is computed once and used both for building the payload and as each
                // note's UniqueId.
                string uri = GetAbsolutePath(Account, getResponse.Uri).ToString();
                foreach (VObject.NoteBase journal in calendar.Components.OfType<VObject.NoteBase>())
                {
                    NoteItem noteItem = new NoteItem(NoteConvert.CreatePayloadFromVObject(journal, uri, getResponse.ETag), uri, getResponse.ETag, true);
                    noteItem.DataObject.FolderId = folder.dataObject.Oid;
                    // Each note is added on its own, and the object the repository returns
                    // replaces the one kept for the result.
                    foreach (INoteRepositoryItem addedItem in Repository.Add(new[] { noteItem.DataObject }))
                    {
                        noteItem.DataObject = addedItem;
                    }
                    createdItems.Add(noteItem.DataObject);
                }
                return createdItems;
            }
        }
    }
}
