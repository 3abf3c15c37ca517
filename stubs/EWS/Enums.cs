// Stand-in for the EWS Managed API (Microsoft.Exchange.WebServices.Data), which no package registry serves here:
// the enumerations the project's Exchange code names, with the members it uses.
namespace Microsoft.Exchange.WebServices.Data
{
    public enum ExchangeVersion { Exchange2007_SP1, Exchange2010, Exchange2010_SP1, Exchange2010_SP2, Exchange2013, Exchange2013_SP1 }
    public enum BasePropertySet { IdOnly, FirstClassProperties }
    public enum BodyType { HTML, Text }
    public enum Sensitivity { Normal, Personal, Private, Confidential }
    public enum Importance { Low, Normal, High }
    public enum MapiPropertyType { ApplicationTime, ApplicationTimeArray, Binary, BinaryArray, Boolean, CLSID, CLSIDArray, Currency, CurrencyArray, Double, DoubleArray, Error, Float, FloatArray, Integer, IntegerArray, Long, LongArray, Null, Object, ObjectArray, Short, ShortArray, SystemTime, SystemTimeArray, String, StringArray }
    public enum DefaultExtendedPropertySet { Meeting, Appointment, Common, PublicStrings, Address, InternetHeaders, CalendarAssistant, UnifiedMessaging, Task, Sharing }
    public enum LegacyFreeBusyStatus { Free, Tentative, Busy, OOF, WorkingElsewhere, NoData }
    public enum DeleteMode { HardDelete, SoftDelete, MoveToDeletedItems }
    public enum SendCancellationsMode { SendToNone, SendOnlyToAll, SendToAllAndSaveCopy }
    public enum SendInvitationsMode { SendToNone, SendOnlyToAll, SendToAllAndSaveCopy }
    public enum SendInvitationsOrCancellationsMode { SendToNone, SendOnlyToAll, SendOnlyToChanged, SendToChangedAndSaveCopy, SendToAllAndSaveCopy }
    public enum ConflictResolutionMode { NeverOverwrite, AutoResolve, AlwaysOverwrite }
    public enum AffectedTaskOccurrence { AllOccurrences, SpecifiedOccurrenceOnly }
    public enum MessageDisposition { SaveOnly, SendOnly, SendAndSaveCopy }
    public enum ChangeType { Create, Update, Delete, ReadFlagChange }
    public enum MeetingResponseType { Unknown, Organizer, Tentative, Accept, Decline, NoResponseReceived }
    public enum TaskStatus { NotStarted, InProgress, Completed, WaitingOnOthers, Deferred }
    public enum SyncFolderItemsScope { NormalItems, NormalAndAssociatedItems }
    public enum AvailabilityData { FreeBusy, Suggestions, FreeBusyAndSuggestions }
    public enum ResolveNameSearchLocation { DirectoryOnly, DirectoryThenContacts, ContactsOnly, ContactsThenDirectory }
    public enum ServiceResult { Success, Warning, Error }
    /// <summary>
    /// Holds only the first folders of the library's list, so the library's later members have no
    /// value here.
    /// </summary>
    public enum WellKnownFolderName { Calendar, Contacts, DeletedItems, Drafts, Inbox, Journal, Notes, Outbox, SentItems, Tasks, MsgFolderRoot, PublicFoldersRoot, Root, JunkEmail, SearchFolders, VoiceMail }
    public enum DayOfTheWeek { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, Day, Weekday, WeekendDay }
    public enum DayOfTheWeekIndex { First, Second, Third, Fourth, Last }
    public enum Month { January = 1, February, March, April, May, June, July, August, September, October, November, December }
    public enum SortDirection { Ascending, Descending }
    public enum PhoneNumberKey { AssistantPhone, BusinessFax, BusinessPhone, BusinessPhone2, Callback, CarPhone, CompanyMainPhone, HomeFax, HomePhone, HomePhone2, Isdn, MobilePhone, OtherFax, OtherTelephone, Pager, PrimaryPhone, RadioPhone, Telex, TtyTddPhone }
    public enum PhysicalAddressKey { Business, Home, Other }
    public enum ImAddressKey { ImAddress1, ImAddress2, ImAddress3 }
    public enum EmailAddressKey { EmailAddress1, EmailAddress2, EmailAddress3 }
    [System.Flags] public enum UserConfigurationProperties { Id = 1, Dictionary = 2, XmlData = 4, BinaryData = 8, All = Id | Dictionary | XmlData | BinaryData }
    /// <summary>
    /// Holds only None and All here, while the library's enum also has one flag for each kind of
    /// trace.
    /// </summary>
    [System.Flags] public enum TraceFlags : long { None = 0, All = long.MaxValue }
    /// <summary>
    /// Holds six of the library's many error codes. Their numbers therefore need not match the
    /// library's, and any other code has no member here.
    /// </summary>
    public enum ServiceError { NoError, ErrorItemNotFound, ErrorInvalidSyncStateData, ErrorWrongServerVersion, ErrorAccessDenied, ErrorFolderNotFound }
    public enum MailboxType { Unknown, OneOff, Mailbox, PublicFolder, PublicGroup, ContactGroup, Contact }
    public enum MeetingAttendeeType { Organizer, Required, Optional, Room, Resource }
    public enum FreeBusyViewType { None, FreeBusy, FreeBusyMerged, Detailed, DetailedMerged }
    public enum StandardUser { Default, Anonymous }
    public enum DelegateFolderPermissionLevel { None, Editor, Reviewer, Author, Custom }
    public enum MeetingRequestsDeliveryScope { DelegatesOnly, DelegatesAndMe, DelegatesAndSendInformationToMe, NoForward }
    public enum AppointmentType { Single, Occurrence, Exception, RecurringMaster }
    public enum ItemTraversal { Shallow, SoftDeleted, Associated }
    public enum FolderTraversal { Shallow, Deep, SoftDeleted }
}
