// Stand-in for the EWS Managed API (Microsoft.Exchange.WebServices.Data), which no package registry serves here:
// addresses, collections, recurrence patterns, views/filters, responses, availability, delegates and the
// exceptions the project's Exchange code names. Plain data holders; nothing here talks to a server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    public class EmailAddress
    {
        public EmailAddress() { }
        public EmailAddress(string smtpAddress) { Address = smtpAddress; }
        public EmailAddress(string name, string smtpAddress) { Name = name; Address = smtpAddress; }
        public EmailAddress(string name, string address, string routingType) : this(name, address) { RoutingType = routingType; }
        public EmailAddress(string name, string address, string routingType, MailboxType mailboxType) : this(name, address, routingType) { MailboxType = mailboxType; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string RoutingType { get; set; }
        public MailboxType? MailboxType { get; set; }
        public ItemId Id { get; set; }
        public static implicit operator EmailAddress(string smtpAddress) => new EmailAddress(smtpAddress);
        public override string ToString() => string.IsNullOrEmpty(Name) ? Address : Name + " <" + Address + ">";
    }

    public sealed class Mailbox : EmailAddress
    {
        public Mailbox() { }
        public Mailbox(string smtpAddress) : base(smtpAddress) { }
        public static implicit operator Mailbox(string smtpAddress) => new Mailbox(smtpAddress);
    }

    public sealed class Attendee : EmailAddress
    {
        public Attendee() { }
        public Attendee(string smtpAddress) : base(smtpAddress) { }
        public Attendee(string name, string smtpAddress) : base(name, smtpAddress) { }
        public Attendee(string name, string smtpAddress, string routingType) : base(name, smtpAddress, routingType) { }
        public Attendee(EmailAddress mailbox) : base(mailbox.Name, mailbox.Address, mailbox.RoutingType) { }
        public MeetingResponseType? ResponseType { get; internal set; }
        public DateTime? LastResponseTime { get; internal set; }
    }

    public class ComplexPropertyCollection<T> : IEnumerable<T>
    {
        internal readonly List<T> Items = new List<T>();
        public int Count => Items.Count;
        public T this[int index] => Items[index];
        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class EmailAddressCollection : ComplexPropertyCollection<EmailAddress>
    {
        public void Add(EmailAddress emailAddress) => Items.Add(emailAddress);
        public EmailAddress Add(string smtpAddress) { var a = new EmailAddress(smtpAddress); Items.Add(a); return a; }
        public EmailAddress Add(string name, string smtpAddress) { var a = new EmailAddress(name, smtpAddress); Items.Add(a); return a; }
        public void AddRange(IEnumerable<EmailAddress> emailAddresses) => Items.AddRange(emailAddresses);
        public void AddRange(IEnumerable<string> smtpAddresses) { foreach (var a in smtpAddresses) Add(a); }
        public void Clear() => Items.Clear();
        public bool Remove(EmailAddress emailAddress) => Items.Remove(emailAddress);
    }

    public sealed class AttendeeCollection : ComplexPropertyCollection<Attendee>
    {
        public void Add(Attendee attendee) => Items.Add(attendee);
        public Attendee Add(string smtpAddress) { var a = new Attendee(smtpAddress); Items.Add(a); return a; }
        public Attendee Add(string name, string smtpAddress) { var a = new Attendee(name, smtpAddress); Items.Add(a); return a; }
        public void Clear() => Items.Clear();
        public bool Remove(Attendee attendee) => Items.Remove(attendee);
    }

    public sealed class GroupMember
    {
        public GroupMember() { }
        public GroupMember(EmailAddress addressInformation) { AddressInformation = addressInformation; }
        public string Key { get; internal set; }
        public EmailAddress AddressInformation { get; set; }
    }

    public sealed class GroupMemberCollection : ComplexPropertyCollection<GroupMember>
    {
        public void Add(GroupMember member) => Items.Add(member);
        public void AddOneOff(string displayName, string address) => Items.Add(new GroupMember(new EmailAddress(displayName, address, "SMTP")));
        public void AddPersonalContact(ItemId contactId) => Items.Add(new GroupMember(new EmailAddress { Id = contactId }));
        public void Clear() => Items.Clear();
        public bool Remove(GroupMember member) => Items.Remove(member);
    }

    public sealed class StringList : IEnumerable<string>
    {
        readonly List<string> items = new List<string>();
        public StringList() { }
        public StringList(IEnumerable<string> strings) { items.AddRange(strings); }
        public int Count => items.Count;
        public string this[int index] { get => items[index]; set => items[index] = value; }
        public void Add(string s) => items.Add(s);
        public void AddRange(IEnumerable<string> strings) => items.AddRange(strings);
        public bool Contains(string s) => items.Contains(s);
        public bool Remove(string s) => items.Remove(s);
        public void Clear() => items.Clear();
        public IEnumerator<string> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public override string ToString() => string.Join(",", items);
    }

    public abstract class DictionaryProperty<TKey, TEntry> : IEnumerable<KeyValuePair<TKey, TEntry>>
    {
        protected readonly Dictionary<TKey, TEntry> Entries = new Dictionary<TKey, TEntry>();
        public bool Contains(TKey key) => Entries.ContainsKey(key);
        public IEnumerator<KeyValuePair<TKey, TEntry>> GetEnumerator() => Entries.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class SimpleDictionaryProperty<TKey, TValue> : DictionaryProperty<TKey, TValue>
    {
        public TValue this[TKey key]
        {
            get => Entries[key];
            set { if (value == null) Entries.Remove(key); else Entries[key] = value; }
        }
        public bool TryGetValue(TKey key, out TValue value) => Entries.TryGetValue(key, out value);
    }

    public sealed class EmailAddressDictionary : SimpleDictionaryProperty<EmailAddressKey, EmailAddress> { }
    public sealed class PhoneNumberDictionary : SimpleDictionaryProperty<PhoneNumberKey, string> { }
    public sealed class ImAddressDictionary : SimpleDictionaryProperty<ImAddressKey, string> { }
    public sealed class PhysicalAddressDictionary : SimpleDictionaryProperty<PhysicalAddressKey, PhysicalAddressEntry> { }

    public sealed class PhysicalAddressEntry
    {
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string CountryOrRegion { get; set; }
        public string PostalCode { get; set; }
    }

    public sealed class AttachmentCollection : ComplexPropertyCollection<Attachment>
    {
        public FileAttachment AddFileAttachment(string name, byte[] content) { var a = new FileAttachment { Name = name }; typeof(FileAttachment).GetProperty("Content").SetValue(a, content); Items.Add(a); return a; }
        public FileAttachment AddFileAttachment(string name, System.IO.Stream contentStream) { var a = new FileAttachment { Name = name }; typeof(FileAttachment).GetProperty("ContentStream").SetValue(a, contentStream); Items.Add(a); return a; }
        /// <summary>
        /// The file is read whole at once, so a missing file throws here. The real method keeps the
        /// path and reads the file when the item is saved.
        /// </summary>
        public FileAttachment AddFileAttachment(string fileName) => AddFileAttachment(System.IO.Path.GetFileName(fileName), System.IO.File.ReadAllBytes(fileName));
        public void Clear() => Items.Clear();
        public bool Remove(Attachment attachment) => Items.Remove(attachment);
        public void RemoveAt(int index) => Items.RemoveAt(index);
    }

    public sealed class OccurrenceInfo
    {
        public ItemId ItemId { get; internal set; }
        public DateTime Start { get; internal set; }
        public DateTime End { get; internal set; }
        public DateTime OriginalStart { get; internal set; }
    }

    public sealed class DeletedOccurrenceInfo
    {
        public DateTime OriginalStart { get; internal set; }
    }

    public sealed class OccurrenceInfoCollection : ComplexPropertyCollection<OccurrenceInfo> { }
    public sealed class DeletedOccurrenceInfoCollection : ComplexPropertyCollection<DeletedOccurrenceInfo> { }

    public abstract class Recurrence
    {
        protected Recurrence() { }
        protected Recurrence(DateTime startDate) { StartDate = startDate; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Setting EndDate or NumberOfOccurrences leaves the other as it is here, so both can be
        /// set at once and any count is accepted. In the real class, setting one clears the other,
        /// and a count below 1 throws.
        /// </summary>
        public DateTime? EndDate { get; set; }
        public int? NumberOfOccurrences { get; set; }
        public bool HasEnd => EndDate.HasValue || NumberOfOccurrences.HasValue;
        public void NeverEnds() { EndDate = null; NumberOfOccurrences = null; }
        // Same pattern type with equal property values (collections compare by reference, so they count as different).
        public bool IsSame(Recurrence otherRecurrence) => otherRecurrence != null && GetType() == otherRecurrence.GetType()
            && Array.TrueForAll(GetType().GetProperties(), p => p.GetIndexParameters().Length > 0 || Equals(p.GetValue(this), p.GetValue(otherRecurrence)));

        public abstract class IntervalPattern : Recurrence
        {
            protected IntervalPattern() { }
            protected IntervalPattern(DateTime startDate, int interval) : base(startDate) { Interval = interval; }
            /// <summary>
            /// Any int is accepted here, including zero and negatives. The real setter throws
            /// ArgumentOutOfRangeException below 1.
            /// </summary>
            public int Interval { get; set; } = 1;
        }

        public sealed class DailyPattern : IntervalPattern
        {
            public DailyPattern() { }
            public DailyPattern(DateTime startDate, int interval) : base(startDate, interval) { }
        }

        public sealed class DailyRegenerationPattern : IntervalPattern
        {
            public DailyRegenerationPattern() { }
            public DailyRegenerationPattern(DateTime startDate, int interval) : base(startDate, interval) { }
        }

        public sealed class WeeklyPattern : IntervalPattern
        {
            public WeeklyPattern() { }
            public WeeklyPattern(DateTime startDate, int interval, params DayOfTheWeek[] daysOfTheWeek) : base(startDate, interval) { DaysOfTheWeek.AddRange(daysOfTheWeek); }
            public DayOfTheWeekCollection DaysOfTheWeek { get; } = new DayOfTheWeekCollection();
            public DayOfWeek FirstDayOfWeek { get; set; }
        }

        public sealed class WeeklyRegenerationPattern : IntervalPattern
        {
            public WeeklyRegenerationPattern() { }
            public WeeklyRegenerationPattern(DateTime startDate, int interval) : base(startDate, interval) { }
        }

        public sealed class MonthlyPattern : IntervalPattern
        {
            public MonthlyPattern() { }
            public MonthlyPattern(DateTime startDate, int interval, int dayOfMonth) : base(startDate, interval) { DayOfMonth = dayOfMonth; }
            /// <summary>
            /// Any int is accepted here. The real setter throws ArgumentOutOfRangeException outside
            /// 1 to 31.
            /// </summary>
            public int DayOfMonth { get; set; }
        }

        public sealed class MonthlyRegenerationPattern : IntervalPattern
        {
            public MonthlyRegenerationPattern() { }
            public MonthlyRegenerationPattern(DateTime startDate, int interval) : base(startDate, interval) { }
        }

        public sealed class RelativeMonthlyPattern : IntervalPattern
        {
            public RelativeMonthlyPattern() { }
            public RelativeMonthlyPattern(DateTime startDate, int interval, DayOfTheWeek dayOfTheWeek, DayOfTheWeekIndex dayOfTheWeekIndex) : base(startDate, interval) { DayOfTheWeek = dayOfTheWeek; DayOfTheWeekIndex = dayOfTheWeekIndex; }
            public DayOfTheWeek DayOfTheWeek { get; set; }
            public DayOfTheWeekIndex DayOfTheWeekIndex { get; set; }
        }

        public sealed class YearlyPattern : Recurrence
        {
            public YearlyPattern() { }
            public YearlyPattern(DateTime startDate, Month month, int dayOfMonth) : base(startDate) { Month = month; DayOfMonth = dayOfMonth; }
            public Month Month { get; set; }
            public int DayOfMonth { get; set; }
        }

        public sealed class YearlyRegenerationPattern : IntervalPattern
        {
            public YearlyRegenerationPattern() { }
            public YearlyRegenerationPattern(DateTime startDate, int interval) : base(startDate, interval) { }
        }

        public sealed class RelativeYearlyPattern : Recurrence
        {
            public RelativeYearlyPattern() { }
            public RelativeYearlyPattern(DateTime startDate, Month month, DayOfTheWeek dayOfTheWeek, DayOfTheWeekIndex dayOfTheWeekIndex) : base(startDate) { Month = month; DayOfTheWeek = dayOfTheWeek; DayOfTheWeekIndex = dayOfTheWeekIndex; }
            public Month Month { get; set; }
            public DayOfTheWeek DayOfTheWeek { get; set; }
            public DayOfTheWeekIndex DayOfTheWeekIndex { get; set; }
        }
    }

    public sealed class DayOfTheWeekCollection : IEnumerable<DayOfTheWeek>
    {
        readonly List<DayOfTheWeek> items = new List<DayOfTheWeek>();
        public int Count => items.Count;
        public DayOfTheWeek this[int index] => items[index];
        public void Add(DayOfTheWeek dayOfTheWeek) { if (!items.Contains(dayOfTheWeek)) items.Add(dayOfTheWeek); }
        public void AddRange(IEnumerable<DayOfTheWeek> daysOfTheWeek) { foreach (var d in daysOfTheWeek) Add(d); }
        public bool Remove(DayOfTheWeek dayOfTheWeek) => items.Remove(dayOfTheWeek);
        public void Clear() => items.Clear();
        public IEnumerator<DayOfTheWeek> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class ViewBase
    {
        public PropertySet PropertySet { get; set; }
    }

    public abstract class PagedView : ViewBase
    {
        protected PagedView(int pageSize) { PageSize = pageSize; }
        /// <summary>
        /// PageSize and Offset take any value here. The real view rejects a page size of zero or
        /// less and a negative offset.
        /// </summary>
        public int PageSize { get; set; }
        public int Offset { get; set; }
    }

    public sealed class FolderView : PagedView
    {
        public FolderView(int pageSize) : base(pageSize) { }
        public FolderTraversal Traversal { get; set; }
    }

    public sealed class FindFoldersResults : IEnumerable<Folder>
    {
        public Collection<Folder> Folders { get; } = new Collection<Folder>();
        public int TotalCount { get; internal set; }
        public bool MoreAvailable { get; internal set; }
        public IEnumerator<Folder> GetEnumerator() => Folders.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class ItemView : PagedView
    {
        public ItemView(int pageSize) : base(pageSize) { }
        public ItemView(int pageSize, int offset) : base(pageSize) { Offset = offset; }
        public ItemTraversal Traversal { get; set; }
        public OrderByCollection OrderBy { get; } = new OrderByCollection();
    }

    public sealed class OrderByCollection : IEnumerable<KeyValuePair<PropertyDefinitionBase, SortDirection>>
    {
        readonly List<KeyValuePair<PropertyDefinitionBase, SortDirection>> items = new List<KeyValuePair<PropertyDefinitionBase, SortDirection>>();
        /// <summary>
        /// The same property can be added twice here. The real OrderBy collection throws
        /// ServiceLocalException for a property it already holds.
        /// </summary>
        public void Add(PropertyDefinitionBase propertyDefinition, SortDirection sortDirection) => items.Add(new KeyValuePair<PropertyDefinitionBase, SortDirection>(propertyDefinition, sortDirection));
        public void Clear() => items.Clear();
        public int Count => items.Count;
        public IEnumerator<KeyValuePair<PropertyDefinitionBase, SortDirection>> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class SearchFilter
    {
        public sealed class IsGreaterThan : SearchFilter { public IsGreaterThan(PropertyDefinitionBase propertyDefinition, object value) { PropertyDefinition = propertyDefinition; Value = value; } public PropertyDefinitionBase PropertyDefinition { get; } public object Value { get; } }
        public sealed class IsGreaterThanOrEqualTo : SearchFilter { public IsGreaterThanOrEqualTo(PropertyDefinitionBase propertyDefinition, object value) { PropertyDefinition = propertyDefinition; Value = value; } public PropertyDefinitionBase PropertyDefinition { get; } public object Value { get; } }
        public sealed class IsLessThan : SearchFilter { public IsLessThan(PropertyDefinitionBase propertyDefinition, object value) { PropertyDefinition = propertyDefinition; Value = value; } public PropertyDefinitionBase PropertyDefinition { get; } public object Value { get; } }
        public sealed class IsEqualTo : SearchFilter { public IsEqualTo(PropertyDefinitionBase propertyDefinition, object value) { PropertyDefinition = propertyDefinition; Value = value; } public PropertyDefinitionBase PropertyDefinition { get; } public object Value { get; } }
    }

    public sealed class FindItemsResults<TItem> : IEnumerable<TItem> where TItem : Item
    {
        public Collection<TItem> Items { get; } = new Collection<TItem>();
        public int TotalCount { get; internal set; }
        public bool MoreAvailable { get; internal set; }
        public int? NextPageOffset { get; internal set; }
        public IEnumerator<TItem> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class Change
    {
        public ChangeType ChangeType { get; internal set; }
    }

    public sealed class ItemChange : Change
    {
        public Item Item { get; internal set; }
        public ItemId ItemId { get; internal set; }
        public bool IsRead { get; internal set; }
    }

    public sealed class ChangeCollection<TChange> : IEnumerable<TChange> where TChange : Change
    {
        readonly List<TChange> changes = new List<TChange>();
        public int Count => changes.Count;
        public TChange this[int index] => changes[index];
        public string SyncState { get; internal set; }
        public bool MoreChangesAvailable { get; internal set; }
        internal void Add(TChange change) => changes.Add(change);
        public IEnumerator<TChange> GetEnumerator() => changes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ServiceResponse
    {
        public ServiceResult Result { get; internal set; }
        public ServiceError ErrorCode { get; internal set; }
        public string ErrorMessage { get; internal set; }
    }

    public sealed class GetItemResponse : ServiceResponse
    {
        public Item Item { get; internal set; }
    }

    public sealed class ServiceResponseCollection<TResponse> : IEnumerable<TResponse> where TResponse : ServiceResponse
    {
        readonly List<TResponse> responses = new List<TResponse>();
        public int Count => responses.Count;
        public TResponse this[int index] => responses[index];
        internal void Add(TResponse response) => responses.Add(response);
        public ServiceResult OverallResult => responses.Any(r => r.Result == ServiceResult.Error) ? ServiceResult.Error : responses.Any(r => r.Result == ServiceResult.Warning) ? ServiceResult.Warning : ServiceResult.Success;
        public IEnumerator<TResponse> GetEnumerator() => responses.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class NameResolution
    {
        public EmailAddress Mailbox { get; internal set; }
        public Contact Contact { get; internal set; }
    }

    public sealed class NameResolutionCollection : IEnumerable<NameResolution>
    {
        readonly List<NameResolution> items = new List<NameResolution>();
        public int Count => items.Count;
        public NameResolution this[int index] => items[index];
        public bool IncludesAllResolutions { get; internal set; }
        public IEnumerator<NameResolution> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class AttendeeInfo
    {
        public AttendeeInfo() { }
        public AttendeeInfo(string smtpAddress) { SmtpAddress = smtpAddress; }
        public AttendeeInfo(string smtpAddress, MeetingAttendeeType attendeeType, bool excludeConflicts) : this(smtpAddress) { AttendeeType = attendeeType; ExcludeConflicts = excludeConflicts; }
        public string SmtpAddress { get; set; }
        public MeetingAttendeeType AttendeeType { get; set; }
        public bool ExcludeConflicts { get; set; }
        public static implicit operator AttendeeInfo(string smtpAddress) => new AttendeeInfo(smtpAddress);
    }

    public sealed class TimeWindow
    {
        public TimeWindow() { }
        public TimeWindow(DateTime startTime, DateTime endTime) { StartTime = startTime; EndTime = endTime; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }

    public sealed class CalendarEvent
    {
        public DateTime StartTime { get; internal set; }
        public DateTime EndTime { get; internal set; }
        public LegacyFreeBusyStatus FreeBusyStatus { get; internal set; }
    }

    public sealed class AttendeeAvailability : ServiceResponse
    {
        public Collection<CalendarEvent> CalendarEvents { get; } = new Collection<CalendarEvent>();
        public FreeBusyViewType ViewType { get; internal set; }
    }

    public sealed class GetUserAvailabilityResults
    {
        public ServiceResponseCollection<AttendeeAvailability> AttendeesAvailability { get; } = new ServiceResponseCollection<AttendeeAvailability>();
    }

    public sealed class UserId
    {
        public UserId() { }
        public UserId(string primarySmtpAddress) { PrimarySmtpAddress = primarySmtpAddress; }
        public UserId(StandardUser standardUser) { StandardUser = standardUser; }
        public string SID { get; set; }
        public string PrimarySmtpAddress { get; set; }
        public string DisplayName { get; set; }
        public StandardUser? StandardUser { get; set; }
        public static implicit operator UserId(string primarySmtpAddress) => new UserId(primarySmtpAddress);
    }

    public sealed class DelegatePermissions
    {
        public DelegateFolderPermissionLevel CalendarFolderPermissionLevel { get; set; }
        public DelegateFolderPermissionLevel TasksFolderPermissionLevel { get; set; }
        public DelegateFolderPermissionLevel InboxFolderPermissionLevel { get; set; }
        public DelegateFolderPermissionLevel ContactsFolderPermissionLevel { get; set; }
        public DelegateFolderPermissionLevel NotesFolderPermissionLevel { get; set; }
        public DelegateFolderPermissionLevel JournalFolderPermissionLevel { get; set; }
    }

    public sealed class DelegateUser
    {
        public DelegateUser() { }
        public DelegateUser(string primarySmtpAddress) { UserId = new UserId(primarySmtpAddress); }
        public DelegateUser(StandardUser standardUser) { UserId = new UserId(standardUser); }
        public UserId UserId { get; } = new UserId();
        public DelegatePermissions Permissions { get; } = new DelegatePermissions();
        public bool ReceiveCopiesOfMeetingMessages { get; set; }
        public bool ViewPrivateItems { get; set; }
    }

    public sealed class DelegateUserResponse : ServiceResponse
    {
        public DelegateUser DelegateUser { get; internal set; }
    }

    public sealed class DelegateInformation
    {
        public Collection<DelegateUserResponse> DelegateUserResponses { get; } = new Collection<DelegateUserResponse>();
        public MeetingRequestsDeliveryScope MeetingRequestsDeliveryScope { get; internal set; }
    }

    public class ServiceLocalException : Exception
    {
        public ServiceLocalException() { }
        public ServiceLocalException(string message) : base(message) { }
        public ServiceLocalException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class ServiceRemoteException : Exception
    {
        public ServiceRemoteException() { }
        public ServiceRemoteException(string message) : base(message) { }
        public ServiceRemoteException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class ServiceRequestException : ServiceRemoteException
    {
        public ServiceRequestException() { }
        public ServiceRequestException(string message) : base(message) { }
        public ServiceRequestException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class ServiceResponseException : ServiceRemoteException
    {
        internal ServiceResponseException(ServiceResponse response) : base(response.ErrorMessage) { Response = response; }
        public ServiceResponse Response { get; }
        public ServiceError ErrorCode => Response.ErrorCode;
    }

    public sealed class ServerBusyException : ServiceResponseException
    {
        internal ServerBusyException(ServiceResponse response) : base(response) { }
        public int BackOffMilliseconds { get; internal set; }
    }

    public class ServiceObjectPropertyException : ServiceLocalException
    {
        public ServiceObjectPropertyException(string message, PropertyDefinitionBase propertyDefinition) : base(message) { PropertyDefinition = propertyDefinition; }
        public PropertyDefinitionBase PropertyDefinition { get; }
    }

    public class ServiceXmlDeserializationException : ServiceLocalException
    {
        public ServiceXmlDeserializationException() { }
        public ServiceXmlDeserializationException(string message) : base(message) { }
        public ServiceXmlDeserializationException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class ServiceVersionException : ServiceLocalException
    {
        public ServiceVersionException(string message) : base(message) { }
    }
}
