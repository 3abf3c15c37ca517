// Stand-in for the EWS Managed API (Microsoft.Exchange.WebServices.Data), which no package registry serves here:
// property definitions, property sets, ids and the schemas the project's Exchange code names. Plain data holders.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Exchange.WebServices.Data
{
    /// <summary>
    /// Property definitions here are bare name holders. Extended definitions add a MAPI type and
    /// one of a tag, a numeric id or a name, the last two within a property set; they compare by
    /// all of these fields but hash by Name alone. PropertySet keeps an ordered list of extra
    /// definitions on top of a base set, which defaults to IdOnly. Item and folder ids wrap a
    /// unique id string and convert implicitly from strings and well-known folder names, and
    /// equality uses the runtime type and UniqueId only. Each schema class builds its definitions
    /// from "prefix:name" strings, and the derived schemas redeclare some base entries with new,
    /// pointing at the same ItemSchema or ContactSchema objects.
    /// </summary>
    public abstract class PropertyDefinitionBase
    {
        public abstract string Name { get; }
        public override string ToString() => Name;
    }

    public class PropertyDefinition : PropertyDefinitionBase
    {
        readonly string name;
        internal PropertyDefinition(string name) { this.name = name; }
        public override string Name => name;
    }

    public sealed class ExtendedPropertyDefinition : PropertyDefinitionBase
    {
        public ExtendedPropertyDefinition(int tag, MapiPropertyType mapiType) { Tag = tag; MapiType = mapiType; }
        public ExtendedPropertyDefinition(DefaultExtendedPropertySet propertySet, string name, MapiPropertyType mapiType) { PropertySet = propertySet; PropertyName = name; MapiType = mapiType; }
        public ExtendedPropertyDefinition(DefaultExtendedPropertySet propertySet, int id, MapiPropertyType mapiType) { PropertySet = propertySet; Id = id; MapiType = mapiType; }
        public ExtendedPropertyDefinition(Guid propertySetId, string name, MapiPropertyType mapiType) { PropertySetId = propertySetId; PropertyName = name; MapiType = mapiType; }
        public ExtendedPropertyDefinition(Guid propertySetId, int id, MapiPropertyType mapiType) { PropertySetId = propertySetId; Id = id; MapiType = mapiType; }
        public int? Tag { get; }
        public int? Id { get; }
        public DefaultExtendedPropertySet? PropertySet { get; }
        public Guid? PropertySetId { get; }
        public string PropertyName { get; }
        public MapiPropertyType MapiType { get; }
        /// <summary>
        /// For a definition built from a tag or id with no name, this stub reports that number as
        /// hexadecimal digits, or "0000" when neither is set. The library's Name returns only the
        /// name that was passed in, which is null for tag- or id-based definitions.
        /// </summary>
        public override string Name => PropertyName ?? (Tag ?? Id ?? 0).ToString("X4");
        public override bool Equals(object obj) => obj is ExtendedPropertyDefinition o && o.Tag == Tag && o.Id == Id && o.PropertySet == PropertySet && o.PropertySetId == PropertySetId && o.PropertyName == PropertyName && o.MapiType == MapiType;
        public override int GetHashCode() => Name.GetHashCode();
    }

    public sealed class PropertySet : IEnumerable<PropertyDefinitionBase>
    {
        readonly List<PropertyDefinitionBase> properties = new List<PropertyDefinitionBase>();
        /// <summary>
        /// The shared IdOnly and FirstClassProperties sets in this stub are ordinary mutable
        /// instances, so calling Add, Remove or Clear on them changes them for every caller. The
        /// library makes these two sets read-only and throws on any attempt to modify them.
        /// </summary>
        public static readonly PropertySet IdOnly = new PropertySet(BasePropertySet.IdOnly);
        public static readonly PropertySet FirstClassProperties = new PropertySet(BasePropertySet.FirstClassProperties);
        public PropertySet() : this(BasePropertySet.IdOnly) { }
        public PropertySet(BasePropertySet basePropertySet, params PropertyDefinitionBase[] additionalProperties) : this(basePropertySet, (IEnumerable<PropertyDefinitionBase>)additionalProperties) { }
        public PropertySet(BasePropertySet basePropertySet, IEnumerable<PropertyDefinitionBase> additionalProperties) { BasePropertySet = basePropertySet; if (additionalProperties != null) properties.AddRange(additionalProperties); }
        public PropertySet(params PropertyDefinitionBase[] additionalProperties) : this(BasePropertySet.IdOnly, additionalProperties) { }
        public PropertySet(IEnumerable<PropertyDefinitionBase> additionalProperties) : this(BasePropertySet.IdOnly, additionalProperties) { }
        public BasePropertySet BasePropertySet { get; set; }
        public BodyType? RequestedBodyType { get; set; }
        public int Count => properties.Count;
        /// <summary>
        /// Add here appends without checking for a read-only set, which the library does check.
        /// </summary>
        public void Add(PropertyDefinitionBase property) => properties.Add(property);
        public void AddRange(IEnumerable<PropertyDefinitionBase> properties) => this.properties.AddRange(properties);
        public bool Contains(PropertyDefinitionBase property) => properties.Contains(property);
        public bool Remove(PropertyDefinitionBase property) => properties.Remove(property);
        public void Clear() => properties.Clear();
        public IEnumerator<PropertyDefinitionBase> GetEnumerator() => properties.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public static implicit operator PropertySet(BasePropertySet basePropertySet) => new PropertySet(basePropertySet);
    }

    public abstract class ServiceId
    {
        protected ServiceId() { }
        protected ServiceId(string uniqueId) { UniqueId = uniqueId; }
        public string UniqueId { get; set; }
        public string ChangeKey { get; set; }
        public override string ToString() => UniqueId;
        public override bool Equals(object obj) => obj is ServiceId o && o.GetType() == GetType() && o.UniqueId == UniqueId;
        public override int GetHashCode() => UniqueId?.GetHashCode() ?? 0;
    }

    public class ItemId : ServiceId
    {
        public ItemId(string uniqueId) : base(uniqueId) { }
        public static implicit operator ItemId(string uniqueId) => new ItemId(uniqueId);
    }

    public sealed class AppointmentOccurrenceId : ItemId
    {
        public AppointmentOccurrenceId(string recurringMasterUniqueId, int occurrenceIndex) : base(recurringMasterUniqueId) { OccurrenceIndex = occurrenceIndex; }
        public int OccurrenceIndex { get; }
    }

    public sealed class FolderId : ServiceId
    {
        public FolderId(string uniqueId) : base(uniqueId) { }
        public FolderId(WellKnownFolderName folderName) { FolderName = folderName; }
        public FolderId(WellKnownFolderName folderName, Mailbox mailbox) { FolderName = folderName; Mailbox = mailbox; }
        public WellKnownFolderName? FolderName { get; }
        public Mailbox Mailbox { get; }
        public static implicit operator FolderId(string uniqueId) => new FolderId(uniqueId);
        public static implicit operator FolderId(WellKnownFolderName folderName) => new FolderId(folderName);
    }

    public class ItemSchema
    {
        static PropertyDefinition P(string name) => new PropertyDefinition(name);
        public static readonly PropertyDefinition Id = P("item:ItemId"), Body = P("item:Body"), Categories = P("item:Categories"),
            Sensitivity = P("item:Sensitivity"), Attachments = P("item:Attachments"), DateTimeCreated = P("item:DateTimeCreated"),
            DateTimeReceived = P("item:DateTimeReceived"), DateTimeSent = P("item:DateTimeSent"), Subject = P("item:Subject"), LastModifiedTime = P("item:LastModifiedTime"),
            ItemClass = P("item:ItemClass"), IsReminderSet = P("item:ReminderIsSet"), ReminderMinutesBeforeStart = P("item:ReminderMinutesBeforeStart"),
            Size = P("item:Size"), Importance = P("item:Importance"), MimeContent = P("item:MimeContent"), ParentFolderId = P("item:ParentFolderId");
    }

    public class AppointmentSchema : ItemSchema
    {
        static PropertyDefinition P(string name) => new PropertyDefinition(name);
        public static readonly PropertyDefinition AppointmentSequenceNumber = P("calendar:AppointmentSequenceNumber"), AppointmentState = P("calendar:AppointmentState"),
            AppointmentType = P("calendar:CalendarItemType"), DeletedOccurrences = P("calendar:DeletedOccurrences"), End = P("calendar:End"),
            EndTimeZone = P("calendar:EndTimeZone"), ICalDateTimeStamp = P("calendar:DateTimeStamp"), ICalRecurrenceId = P("calendar:RecurrenceId"),
            ICalUid = P("calendar:UID"), IsAllDayEvent = P("calendar:IsAllDayEvent"), IsRecurring = P("calendar:IsRecurring"),
            LegacyFreeBusyStatus = P("calendar:LegacyFreeBusyStatus"), Location = P("calendar:Location"), ModifiedOccurrences = P("calendar:ModifiedOccurrences"),
            MyResponseType = P("calendar:MyResponseType"), OptionalAttendees = P("calendar:OptionalAttendees"), Organizer = P("calendar:Organizer"),
            Recurrence = P("calendar:Recurrence"), RequiredAttendees = P("calendar:RequiredAttendees"), Resources = P("calendar:Resources"),
            Start = P("calendar:Start"), StartTimeZone = P("calendar:StartTimeZone"), TimeZone = P("calendar:TimeZone");
        public static new readonly PropertyDefinition IsReminderSet = ItemSchema.IsReminderSet, ReminderMinutesBeforeStart = ItemSchema.ReminderMinutesBeforeStart,
            Sensitivity = ItemSchema.Sensitivity, Subject = ItemSchema.Subject;
    }

    public class TaskSchema : ItemSchema
    {
        static PropertyDefinition P(string name) => new PropertyDefinition(name);
        public static readonly PropertyDefinition CompleteDate = P("task:CompleteDate"), DueDate = P("task:DueDate"), IsRecurring = P("task:IsRecurring"),
            PercentComplete = P("task:PercentComplete"), Recurrence = P("task:Recurrence"), StartDate = P("task:StartDate"), Status = P("task:Status");
    }

    public class ContactSchema : ItemSchema
    {
        static PropertyDefinition P(string name) => new PropertyDefinition("contacts:" + name);
        public static readonly PropertyDefinition AssistantName = P("AssistantName"), AssistantPhone = P("PhoneNumber:AssistantPhone"), Birthday = P("Birthday"),
            BusinessAddressCity = P("PhysicalAddress:City:Business"), BusinessAddressCountryOrRegion = P("PhysicalAddress:CountryOrRegion:Business"),
            BusinessAddressPostalCode = P("PhysicalAddress:PostalCode:Business"), BusinessAddressState = P("PhysicalAddress:State:Business"),
            BusinessAddressStreet = P("PhysicalAddress:Street:Business"), BusinessFax = P("PhoneNumber:BusinessFax"), BusinessHomePage = P("BusinessHomePage"),
            BusinessPhone = P("PhoneNumber:BusinessPhone"), BusinessPhone2 = P("PhoneNumber:BusinessPhone2"), Callback = P("PhoneNumber:Callback"),
            CarPhone = P("PhoneNumber:CarPhone"), Children = P("Children"), Companies = P("Companies"), CompanyMainPhone = P("PhoneNumber:CompanyMainPhone"),
            CompanyName = P("CompanyName"), CompleteName = P("CompleteName"), Department = P("Department"), DisplayName = P("DisplayName"),
            EmailAddress1 = P("EmailAddress:EmailAddress1"), EmailAddress2 = P("EmailAddress:EmailAddress2"), EmailAddress3 = P("EmailAddress:EmailAddress3"),
            FileAs = P("FileAs"), FileAsMapping = P("FileAsMapping"), Generation = P("Generation"), GivenName = P("GivenName"),
            HomeAddressCity = P("PhysicalAddress:City:Home"), HomeAddressCountryOrRegion = P("PhysicalAddress:CountryOrRegion:Home"),
            HomeAddressPostalCode = P("PhysicalAddress:PostalCode:Home"), HomeAddressState = P("PhysicalAddress:State:Home"), HomeAddressStreet = P("PhysicalAddress:Street:Home"),
            HomeFax = P("PhoneNumber:HomeFax"), HomePhone = P("PhoneNumber:HomePhone"), HomePhone2 = P("PhoneNumber:HomePhone2"),
            ImAddress1 = P("ImAddress:ImAddress1"), ImAddress2 = P("ImAddress:ImAddress2"), ImAddress3 = P("ImAddress:ImAddress3"), Initials = P("Initials"),
            Isdn = P("PhoneNumber:Isdn"), JobTitle = P("JobTitle"), Manager = P("Manager"), MiddleName = P("MiddleName"), Mileage = P("Mileage"),
            MobilePhone = P("PhoneNumber:MobilePhone"), NickName = P("Nickname"), OfficeLocation = P("OfficeLocation"),
            OtherAddressCity = P("PhysicalAddress:City:Other"), OtherAddressCountryOrRegion = P("PhysicalAddress:CountryOrRegion:Other"),
            OtherAddressPostalCode = P("PhysicalAddress:PostalCode:Other"), OtherAddressState = P("PhysicalAddress:State:Other"), OtherAddressStreet = P("PhysicalAddress:Street:Other"),
            OtherFax = P("PhoneNumber:OtherFax"), OtherTelephone = P("PhoneNumber:OtherTelephone"), Pager = P("PhoneNumber:Pager"), PrimaryPhone = P("PhoneNumber:PrimaryPhone"),
            Profession = P("Profession"), RadioPhone = P("PhoneNumber:RadioPhone"), SpouseName = P("SpouseName"), Surname = P("Surname"), Telex = P("PhoneNumber:Telex"),
            TtyTddPhone = P("PhoneNumber:TtyTddPhone"), WeddingAnniversary = P("WeddingAnniversary");
        public static new readonly PropertyDefinition Body = ItemSchema.Body, Categories = ItemSchema.Categories, Sensitivity = ItemSchema.Sensitivity;
    }

    public class ContactGroupSchema : ItemSchema
    {
        public static readonly PropertyDefinition DisplayName = ContactSchema.DisplayName, FileAs = ContactSchema.FileAs, Members = new PropertyDefinition("distributionlist:Members");
    }

    public class FolderSchema
    {
        public static readonly PropertyDefinition Id = new PropertyDefinition("folder:FolderId"), DisplayName = new PropertyDefinition("folder:DisplayName"), ParentFolderId = new PropertyDefinition("folder:ParentFolderId");
    }
}
