// Stand-in for the EWS Managed API (Microsoft.Exchange.WebServices.Data), which no package registry serves here:
// the item and folder objects. They hold their properties in memory; Bind/Load/Save/Update/Delete/Move/Copy and
// sending go to the mailbox the stand-in keeps in place of the server (ServerMailbox.cs). Meeting responses still
// fail as an unreachable server (ServiceRequestException).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    public abstract class ServiceObject
    {
        readonly Dictionary<PropertyDefinitionBase, object> properties = new Dictionary<PropertyDefinitionBase, object>();
        protected ServiceObject(ExchangeService service) { Service = service; }
        public ExchangeService Service { get; private set; }
        public bool IsNew => Id == null;
        public object this[PropertyDefinitionBase propertyDefinition] => properties.TryGetValue(propertyDefinition, out var value) ? value : throw new ServiceObjectPropertyException("The property has not been loaded.", propertyDefinition);
        public bool TryGetProperty(PropertyDefinitionBase propertyDefinition, out object propertyValue) => properties.TryGetValue(propertyDefinition, out propertyValue);
        public bool TryGetProperty<T>(PropertyDefinitionBase propertyDefinition, out T propertyValue)
        {
            if (properties.TryGetValue(propertyDefinition, out var value) && value is T t) { propertyValue = t; return true; }
            propertyValue = default;
            return false;
        }
        internal void SetProperty(PropertyDefinitionBase propertyDefinition, object value) => properties[propertyDefinition] = value;
        internal IEnumerable<KeyValuePair<PropertyDefinitionBase, object>> Properties => properties;
        internal abstract ServiceId GetId();
        ServiceId Id => GetId();
        public void Load() => Load(PropertySet.FirstClassProperties);
        /// <summary>
        /// The property set is ignored here, and an object that is not an Item, such as a Folder,
        /// is not reloaded at all. The real Load fetches the requested properties from the server
        /// for any service object.
        /// </summary>
        public void Load(PropertySet propertySet)
        {
            if (this is Item item && !Service.Mailbox.TryLoad(item))
                throw ServerMailbox.Error(ServiceError.ErrorItemNotFound, "The specified object was not found in the store.");
        }

        /// <summary>A copy of the object for the service (its properties copied; the values they hold are shared).</summary>
        internal ServiceObject CloneFor(ExchangeService service)
        {
            var copy = (ServiceObject)MemberwiseClone();
            copy.Service = service;
            typeof(ServiceObject).GetField(nameof(properties), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(copy, new Dictionary<PropertyDefinitionBase, object>(properties));
            return copy;
        }

        /// <summary>Takes every property of the other object of the same kind, keeping its own service.</summary>
        internal void CopyFrom(ServiceObject other)
        {
            for (var type = other.GetType(); type != null && type != typeof(object); type = type.BaseType)
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
                    if (field.DeclaringType.IsInstanceOfType(this) && field.Name != "<Service>k__BackingField" && !field.IsInitOnly)
                        field.SetValue(this, field.GetValue(other));
            foreach (var pair in other.properties)
                properties[pair.Key] = pair.Value;
        }
    }

    public class Item : ServiceObject
    {
        public Item(ExchangeService service) : base(service) { }
        internal override ServiceId GetId() => Id;
        /// <summary>
        /// The property set argument is ignored here. The real Bind asks the server for just the
        /// properties it names.
        /// </summary>
        public static Item Bind(ExchangeService service, ItemId id, PropertySet propertySet) => service.Mailbox.BindItem(service, id);
        public static Item Bind(ExchangeService service, ItemId id) => service.Mailbox.BindItem(service, id);
        internal static T Bind<T>(ExchangeService service, ItemId id) where T : Item =>
            service.Mailbox.BindItem(service, id) as T ?? throw ServerMailbox.Error(ServiceError.ErrorItemNotFound, "The item is not of the type asked for.");
        public ItemId Id { get; internal set; }
        public FolderId ParentFolderId { get; internal set; }
        public string ItemClass { get; set; }
        public string Subject { get; set; }
        public MessageBody Body { get; set; }
        public StringList Categories { get; set; } = new StringList();
        public Sensitivity Sensitivity { get; set; }
        public Importance Importance { get; set; }
        public AttachmentCollection Attachments { get; } = new AttachmentCollection();
        public DateTime DateTimeCreated { get; internal set; }
        public DateTime DateTimeReceived { get; internal set; }
        public DateTime DateTimeSent { get; internal set; }
        public DateTime LastModifiedTime { get; internal set; }
        public int Size { get; internal set; }
        public bool IsReminderSet { get; set; }
        public int ReminderMinutesBeforeStart { get; set; }
        public DateTime ReminderDueBy { get; set; }
        public MimeContent MimeContent { get; set; }
        /// <summary>
        /// Computed here from the attachments held in memory, rather than read from a value loaded
        /// from the server as in the real API.
        /// </summary>
        public bool HasAttachments => Attachments.Count > 0;
        public void SetExtendedProperty(ExtendedPropertyDefinition extendedPropertyDefinition, object value) => SetProperty(extendedPropertyDefinition, value);
        /// <summary>
        /// The real method removes the property and returns whether it was there. This one stores
        /// null and always returns true. ExtendedProperties then leaves the entry out, but the
        /// object overload of TryGetProperty still finds it, with a null value.
        /// </summary>
        public bool RemoveExtendedProperty(ExtendedPropertyDefinition extendedPropertyDefinition) { SetProperty(extendedPropertyDefinition, null); return true; }
        public ExtendedPropertyCollection ExtendedProperties => new ExtendedPropertyCollection(Properties
            .Where(p => p.Key is ExtendedPropertyDefinition && p.Value != null)
            .Select(p => new ExtendedProperty((ExtendedPropertyDefinition)p.Key, p.Value)).ToList());
        /// <summary>A new item goes into the folder of its kind (Drafts for a message).</summary>
        public void Save() => Save(this switch { Appointment => WellKnownFolderName.Calendar, Task => WellKnownFolderName.Tasks, Contact or ContactGroup => WellKnownFolderName.Contacts, _ => WellKnownFolderName.Drafts });
        public void Save(FolderId parentFolderId) => Service.Mailbox.SaveItem(this, parentFolderId);
        public void Save(WellKnownFolderName parentFolderName) => Save(new FolderId(parentFolderName));
        /// <summary>
        /// The conflict resolution mode is ignored here. The real Update passes it to the server,
        /// which applies it.
        /// </summary>
        public void Update(ConflictResolutionMode conflictResolutionMode) => Service.Mailbox.UpdateItem(this);
        public void Update(ConflictResolutionMode conflictResolutionMode, bool suppressReadReceipts) => Service.Mailbox.UpdateItem(this);
        /// <summary>
        /// The read-receipt flag of the next overload is ignored here. The real Delete passes it to
        /// the server.
        /// </summary>
        public void Delete(DeleteMode deleteMode) => Service.Mailbox.DeleteItem(Id, deleteMode);
        public void Delete(DeleteMode deleteMode, bool suppressReadReceipts) => Service.Mailbox.DeleteItem(Id, deleteMode);
        public Item Move(FolderId destinationFolderId) => Service.Mailbox.MoveItem(Service, Id, destinationFolderId);
        public Item Copy(FolderId destinationFolderId) => Service.Mailbox.CopyItem(Service, Id, destinationFolderId);
    }

    /// <summary>An extended (MAPI) property an item holds, with its value.</summary>
    public sealed class ExtendedProperty
    {
        internal ExtendedProperty(ExtendedPropertyDefinition propertyDefinition, object value) { PropertyDefinition = propertyDefinition; Value = value; }
        public ExtendedPropertyDefinition PropertyDefinition { get; }
        public object Value { get; }
    }

    /// <summary>The extended properties an item holds.</summary>
    public sealed class ExtendedPropertyCollection : IEnumerable<ExtendedProperty>
    {
        readonly List<ExtendedProperty> items;
        internal ExtendedPropertyCollection(List<ExtendedProperty> items) { this.items = items; }
        public int Count => items.Count;
        public IEnumerator<ExtendedProperty> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class EmailMessage : Item
    {
        public EmailMessage(ExchangeService service) : base(service) { }
        public static new EmailMessage Bind(ExchangeService service, ItemId id, PropertySet propertySet) => Bind<EmailMessage>(service, id);
        public static new EmailMessage Bind(ExchangeService service, ItemId id) => Bind<EmailMessage>(service, id);
        public EmailAddress From { get; set; }
        public EmailAddress Sender { get; set; }
        public EmailAddressCollection ToRecipients { get; } = new EmailAddressCollection();
        public EmailAddressCollection CcRecipients { get; } = new EmailAddressCollection();
        public EmailAddressCollection BccRecipients { get; } = new EmailAddressCollection();
        public EmailAddressCollection ReplyTo { get; } = new EmailAddressCollection();
        public bool IsRead { get; set; }
        public string InternetMessageId { get; set; }
        public string InReplyTo { get; set; }
        public string References { get; set; }
        /// <summary>The message goes out; the mailbox keeps nothing of it.</summary>
        public void Send() => DateTimeSent = DateTime.UtcNow;
        /// <summary>The message goes out and a copy stays in Sent Items.</summary>
        public void SendAndSaveCopy()
        {
            // Only the local DateTimeSent changes here and nothing reaches any recipient, whereas
            // the real method submits the message for delivery.
            DateTimeSent = DateTime.UtcNow;
            Save(WellKnownFolderName.SentItems);
        }
    }

    public class MeetingMessage : EmailMessage
    {
        public MeetingMessage(ExchangeService service) : base(service) { }
        public string ICalUid { get; internal set; }
    }

    public class MeetingRequest : MeetingMessage
    {
        public MeetingRequest(ExchangeService service) : base(service) { }
        public static new MeetingRequest Bind(ExchangeService service, ItemId id, PropertySet propertySet) => Bind<MeetingRequest>(service, id);
        public static new MeetingRequest Bind(ExchangeService service, ItemId id) => Bind<MeetingRequest>(service, id);
        public CalendarActionResults Accept(bool sendResponse) => throw ExchangeService.Unreachable();
        public CalendarActionResults AcceptTentatively(bool sendResponse) => throw ExchangeService.Unreachable();
        public CalendarActionResults Decline(bool sendResponse) => throw ExchangeService.Unreachable();
    }

    public sealed class CalendarActionResults
    {
        public Appointment Appointment { get; internal set; }
        public MeetingRequest MeetingRequest { get; internal set; }
    }

    public class Appointment : Item
    {
        public Appointment(ExchangeService service) : base(service) { }
        public static new Appointment Bind(ExchangeService service, ItemId id, PropertySet propertySet) => Bind<Appointment>(service, id);
        public static new Appointment Bind(ExchangeService service, ItemId id) => Bind<Appointment>(service, id);
        /// <summary>
        /// Always throws here, as an unreachable server would. The real method binds to the
        /// occurrence at the given index of the recurring master.
        /// </summary>
        public static Appointment BindToOccurrence(ExchangeService service, ItemId recurringMasterId, int occurenceIndex, PropertySet propertySet) => throw ExchangeService.Unreachable();
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public TimeZoneInfo StartTimeZone { get; set; }
        public TimeZoneInfo EndTimeZone { get; set; }
        public bool IsAllDayEvent { get; set; }
        public bool IsRecurring { get; internal set; }
        public string Location { get; set; }
        public string ICalUid { get; set; }
        public DateTime? ICalRecurrenceId { get; internal set; }
        public DateTime? ICalDateTimeStamp { get; internal set; }
        public int AppointmentSequenceNumber { get; internal set; }
        public int AppointmentState { get; internal set; }
        public AppointmentType AppointmentType { get; internal set; }
        public LegacyFreeBusyStatus LegacyFreeBusyStatus { get; set; }
        public MeetingResponseType? MyResponseType { get; internal set; }
        public EmailAddress Organizer { get; internal set; }
        public AttendeeCollection RequiredAttendees { get; } = new AttendeeCollection();
        public AttendeeCollection OptionalAttendees { get; } = new AttendeeCollection();
        public AttendeeCollection Resources { get; } = new AttendeeCollection();
        public Recurrence Recurrence { get; set; }
        public OccurrenceInfoCollection ModifiedOccurrences { get; internal set; }
        public DeletedOccurrenceInfoCollection DeletedOccurrences { get; internal set; }
        /// <summary>
        /// The invitations mode is ignored, so no meeting request goes to attendees. The real Save
        /// sends invitations as the mode asks.
        /// </summary>
        public void Save(SendInvitationsMode sendInvitationsMode) => Save(WellKnownFolderName.Calendar);
        public void Save(FolderId destinationFolderId, SendInvitationsMode sendInvitationsMode) => Save(destinationFolderId);
        /// <summary>
        /// The send mode is ignored here, as in Save. The real Update and Delete send updates or
        /// cancellations to attendees as it asks.
        /// </summary>
        public void Update(ConflictResolutionMode conflictResolutionMode, SendInvitationsOrCancellationsMode sendInvitationsOrCancellationsMode) => Update(conflictResolutionMode);
        public void Delete(DeleteMode deleteMode, SendCancellationsMode sendCancellationsMode) => Delete(deleteMode);
        public CalendarActionResults Accept(bool sendResponse) => throw ExchangeService.Unreachable();
        public CalendarActionResults AcceptTentatively(bool sendResponse) => throw ExchangeService.Unreachable();
        public CalendarActionResults Decline(bool sendResponse) => throw ExchangeService.Unreachable();
    }

    public class Task : Item
    {
        public Task(ExchangeService service) : base(service) { }
        public static new Task Bind(ExchangeService service, ItemId id, PropertySet propertySet) => Bind<Task>(service, id);
        public static new Task Bind(ExchangeService service, ItemId id) => Bind<Task>(service, id);
        public DateTime? StartDate { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? CompleteDate { get; set; }
        public double PercentComplete { get; set; }
        public TaskStatus Status { get; set; }
        public bool IsRecurring { get; internal set; }
        public bool IsComplete { get; internal set; }
        public Recurrence Recurrence { get; set; }
        /// <summary>
        /// The occurrence choice is ignored and the item with this id is deleted. The real Delete
        /// can remove just the current occurrence of a recurring task.
        /// </summary>
        public void Delete(DeleteMode deleteMode, AffectedTaskOccurrence affectedTaskOccurrences) => Delete(deleteMode);
    }

    public class Contact : Item
    {
        public Contact(ExchangeService service) : base(service) { }
        public static new Contact Bind(ExchangeService service, ItemId id, PropertySet propertySet) => Bind<Contact>(service, id);
        public static new Contact Bind(ExchangeService service, ItemId id) => Bind<Contact>(service, id);
        public string DisplayName { get; set; }
        public string FileAs { get; set; }
        public string GivenName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
        public string NickName { get; set; }
        public string Initials { get; set; }
        public string Generation { get; set; }
        public CompleteName CompleteName { get; internal set; }
        public string CompanyName { get; set; }
        public StringList Companies { get; set; } = new StringList();
        public string Department { get; set; }
        public string JobTitle { get; set; }
        public string Manager { get; set; }
        public string AssistantName { get; set; }
        public string OfficeLocation { get; set; }
        public string Profession { get; set; }
        public string SpouseName { get; set; }
        public string Mileage { get; set; }
        public string BusinessHomePage { get; set; }
        public StringList Children { get; set; } = new StringList();
        public DateTime? Birthday { get; set; }
        public DateTime? WeddingAnniversary { get; set; }
        public EmailAddressDictionary EmailAddresses { get; } = new EmailAddressDictionary();
        public PhoneNumberDictionary PhoneNumbers { get; } = new PhoneNumberDictionary();
        public PhysicalAddressDictionary PhysicalAddresses { get; } = new PhysicalAddressDictionary();
        public ImAddressDictionary ImAddresses { get; } = new ImAddressDictionary();
        public bool HasPicture => Attachments.OfType<FileAttachment>().Any(a => a.IsContactPhoto);
        /// <summary>
        /// The real SetContactPicture first removes any existing contact photo. This one adds
        /// another attachment on each call, so two calls leave two photos.
        /// </summary>
        public void SetContactPicture(byte[] content) => Attachments.AddFileAttachment("ContactPicture.jpg", content).IsContactPhoto = true;
        public void RemoveContactPicture() { foreach (var a in Attachments.OfType<FileAttachment>().Where(a => a.IsContactPhoto).ToList()) Attachments.Remove(a); }
    }

    public sealed class CompleteName
    {
        public string Title { get; internal set; }
        public string GivenName { get; internal set; }
        public string MiddleName { get; internal set; }
        public string Surname { get; internal set; }
        public string Suffix { get; internal set; }
        public string Initials { get; internal set; }
        public string FullName { get; internal set; }
        public string NickName { get; internal set; }
        public string YomiGivenName { get; internal set; }
        public string YomiSurname { get; internal set; }
    }

    public class ContactGroup : Item
    {
        public ContactGroup(ExchangeService service) : base(service) { }
        public static new ContactGroup Bind(ExchangeService service, ItemId id, PropertySet propertySet) => Bind<ContactGroup>(service, id);
        public static new ContactGroup Bind(ExchangeService service, ItemId id) => Bind<ContactGroup>(service, id);
        public string DisplayName { get; set; }
        public string FileAs { get; set; }
        public GroupMemberCollection Members { get; } = new GroupMemberCollection();
    }

    public class PostItem : Item
    {
        public PostItem(ExchangeService service) : base(service) { }
    }

    public class Folder : ServiceObject
    {
        public Folder(ExchangeService service) : base(service) { }
        internal override ServiceId GetId() => Id;
        /// <summary>
        /// The property set argument is ignored here, as in Item.Bind.
        /// </summary>
        public static Folder Bind(ExchangeService service, FolderId id, PropertySet propertySet) => service.Mailbox.BindFolder(service, id);
        public static Folder Bind(ExchangeService service, FolderId id) => service.Mailbox.BindFolder(service, id);
        public static Folder Bind(ExchangeService service, WellKnownFolderName name, PropertySet propertySet) => Bind(service, new FolderId(name));
        public static Folder Bind(ExchangeService service, WellKnownFolderName name) => Bind(service, new FolderId(name));
        public FolderId Id { get; internal set; }
        public FolderId ParentFolderId { get; internal set; }
        public string DisplayName { get; set; }
        public string FolderClass { get; set; }
        public int ChildFolderCount { get; internal set; }
        public int TotalCount { get; internal set; }
        public void Save(FolderId parentFolderId) => Service.Mailbox.SaveFolder(this, parentFolderId);
        public void Update() => Service.Mailbox.UpdateFolder(this);
    }

    public class UserConfiguration
    {
        public UserConfiguration(ExchangeService service) : this(service, UserConfigurationProperties.All) { }
        public UserConfiguration(ExchangeService service, UserConfigurationProperties requestedProperties) { Service = service; }
        public ExchangeService Service { get; }
        public string Name { get; internal set; }
        public FolderId ParentFolderId { get; internal set; }
        public byte[] XmlData { get; set; }
        public byte[] BinaryData { get; set; }
        public IDictionary Dictionary { get; } = new Hashtable();
        /// <summary>
        /// The requested properties are ignored. Bind and Load here fill only XmlData and leave
        /// BinaryData and Dictionary empty, while the real class loads whichever of them the flags
        /// ask for.
        /// </summary>
        public static UserConfiguration Bind(ExchangeService service, string name, FolderId parentFolderId, UserConfigurationProperties properties) =>
            new UserConfiguration(service, properties) { Name = name, ParentFolderId = parentFolderId, XmlData = service.Mailbox.BindUserConfiguration(name, parentFolderId) };
        public static UserConfiguration Bind(ExchangeService service, string name, WellKnownFolderName parentFolderName, UserConfigurationProperties properties) => Bind(service, name, new FolderId(parentFolderName), properties);
        /// <summary>
        /// Only XmlData is stored, here and in Update. BinaryData and Dictionary are not saved,
        /// unlike in the real class.
        /// </summary>
        public void Save(string name, FolderId parentFolderId)
        {
            Service.Mailbox.SaveUserConfiguration(name, parentFolderId, XmlData);
            Name = name;
            ParentFolderId = parentFolderId;
        }
        public void Save(string name, WellKnownFolderName parentFolderName) => Save(name, new FolderId(parentFolderName));
        public void Update() => Service.Mailbox.SaveUserConfiguration(Name, ParentFolderId, XmlData);
        public void Delete() => Service.Mailbox.DeleteUserConfiguration(Name, ParentFolderId);
        public void Load(UserConfigurationProperties properties) => XmlData = Service.Mailbox.BindUserConfiguration(Name, ParentFolderId);
    }

    public class MimeContent
    {
        public MimeContent() { }
        public MimeContent(string characterSet, byte[] content) { CharacterSet = characterSet; Content = content; }
        public string CharacterSet { get; set; }
        public byte[] Content { get; set; }
    }

    /// <summary>MIME content taken from a stream, read whole when it is made.</summary>
    public sealed class StreamedMimeContent : MimeContent
    {
        public StreamedMimeContent(string characterSet, Stream stream) : base(characterSet, ReadAll(stream)) { }

        static byte[] ReadAll(Stream stream)
        {
            using var copy = new MemoryStream();
            stream.CopyTo(copy);
            return copy.ToArray();
        }
    }

    public sealed class MessageBody
    {
        public MessageBody() { }
        public MessageBody(string text) : this(BodyType.HTML, text) { }
        public MessageBody(BodyType bodyType, string text) { BodyType = bodyType; Text = text; }
        public BodyType BodyType { get; set; }
        public string Text { get; set; }
        public static implicit operator MessageBody(string textBody) => new MessageBody(BodyType.HTML, textBody);
        public static implicit operator string(MessageBody messageBody) => messageBody?.Text;
        public override string ToString() => Text ?? string.Empty;
    }

    public abstract class Attachment
    {
        public string Id { get; internal set; }
        public string Name { get; set; }
        public string ContentType { get; set; }
        public string ContentId { get; set; }
        public string ContentLocation { get; set; }
        public int Size { get; internal set; }
        public bool IsInline { get; set; }
        public DateTime LastModifiedTime { get; internal set; }
        /// <summary>The attachment came with its item, whole.</summary>
        public void Load() { }
    }

    public sealed class FileAttachment : Attachment
    {
        public string FileName { get; internal set; }
        public Stream ContentStream { get; internal set; }
        public byte[] Content { get; internal set; }
        public bool IsContactPhoto { get; set; }
        /// <summary>
        /// Nothing is fetched from the server here. The bytes given to AddFileAttachment are
        /// written out, or else the added stream is rewound and copied, so that stream must support
        /// seeking. The real Load downloads the content.
        /// </summary>
        public void Load(Stream stream)
        {
            var content = Content ?? ReadAll(ContentStream);
            stream.Write(content, 0, content.Length);
        }
        public void Load(string fileName) => File.WriteAllBytes(fileName, Content ?? ReadAll(ContentStream));
        static byte[] ReadAll(Stream stream)
        {
            using var copy = new MemoryStream();
            stream.Position = 0;
            stream.CopyTo(copy);
            return copy.ToArray();
        }
    }

    public sealed class ItemAttachment : Attachment
    {
        public Item Item { get; internal set; }
        /// <summary>
        /// Both Load overloads do nothing here, so Item stays as it was set. The real Load fetches
        /// the attached item, with any extra properties named, from the server.
        /// </summary>
        public void Load(params PropertyDefinitionBase[] additionalProperties) { }
        public void Load(BodyType bodyType, params PropertyDefinitionBase[] additionalProperties) { }
    }
}
