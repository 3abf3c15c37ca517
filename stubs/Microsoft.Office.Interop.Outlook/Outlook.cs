// Stand-in for the Microsoft Office Outlook primary interop assembly (Microsoft.Office.Interop.Outlook).
// Outlook automation is a Windows COM host that cannot run here: creating ApplicationClass fails the
// way it does on a machine without Outlook (class not registered), so the importer reports that
// Outlook is not installed. The interfaces declare only the members the Outlook importer calls.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
	/// <summary>
	/// Declares the Outlook automation enums and interfaces with a subset of the real members, plus
	/// ApplicationClass, whose constructor always throws a COMException carrying the
	/// unregistered-class HRESULT. Because no Application object can ever be built, no code that
	/// uses these types reaches a namespace, folder, item or account; the first step of such a path
	/// is the error that machines without Outlook produce. The enum members carry numbers, so
	/// values read or compared through them keep those integers.
	/// </summary>
	public enum OlAttachmentType { olByValue = 1, olByReference = 4, olEmbeddeditem = 5, olOLE = 6 }
	public enum OlBodyFormat { olFormatUnspecified = 0, olFormatPlain = 1, olFormatHTML = 2, olFormatRichText = 3 }
	public enum OlBusyStatus { olFree = 0, olTentative = 1, olBusy = 2, olOutOfOffice = 3, olWorkingElsewhere = 4 }
	[Flags]
	public enum OlDaysOfWeek { olSunday = 1, olMonday = 2, olTuesday = 4, olWednesday = 8, olThursday = 16, olFriday = 32, olSaturday = 64 }
	public enum OlDefaultFolders { olFolderDeletedItems = 3, olFolderOutbox = 4, olFolderSentMail = 5, olFolderInbox = 6, olFolderCalendar = 9, olFolderContacts = 10, olFolderJournal = 11, olFolderNotes = 12, olFolderTasks = 13, olFolderDrafts = 16, olFolderJunk = 23 }
	public enum OlDownloadState { olHeaderOnly = 0, olFullItem = 1 }
	public enum OlFlagStatus { olNoFlag = 0, olFlagComplete = 1, olFlagMarked = 2 }
	public enum OlGender { olUnspecified = 0, olFemale = 1, olMale = 2 }
	public enum OlImportance { olImportanceLow = 0, olImportanceNormal = 1, olImportanceHigh = 2 }
	public enum OlItemType { olMailItem = 0, olAppointmentItem = 1, olContactItem = 2, olTaskItem = 3, olJournalItem = 4, olNoteItem = 5, olPostItem = 6, olDistributionListItem = 7 }
	public enum OlMailingAddress { olNone = 0, olHome = 1, olBusiness = 2, olOther = 3 }
	public enum OlMailRecipientType { olOriginator = 0, olTo = 1, olCC = 2, olBCC = 3 }
	public enum OlObjectClass { olApplication = 0, olNamespace = 1, olFolder = 2, olRecipient = 4, olAttachment = 5, olAppointment = 26, olContact = 40, olDistributionList = 69, olMail = 43, olTask = 48 }
	public enum OlRecurrenceState { olApptNotRecurring = 0, olApptMaster = 1, olApptOccurrence = 2, olApptException = 3 }
	public enum OlRecurrenceType { olRecursDaily = 0, olRecursWeekly = 1, olRecursMonthly = 2, olRecursMonthNth = 3, olRecursYearly = 5, olRecursYearNth = 6 }
	public enum OlRemoteStatus { olRemoteStatusNone = 0, olUnMarked = 1, olMarkedForDownload = 2, olMarkedForCopy = 3, olMarkedForDelete = 4 }
	public enum OlSaveAsType { olTXT = 0, olRTF = 1, olTemplate = 2, olMSG = 3, olDoc = 4, olHTML = 5, olVCard = 6, olVCal = 7, olICal = 8, olMSGUnicode = 9, olMHTML = 10 }
	public enum OlSensitivity { olNormal = 0, olPersonal = 1, olPrivate = 2, olConfidential = 3 }
	public enum OlTaskStatus { olTaskNotStarted = 0, olTaskInProgress = 1, olTaskComplete = 2, olTaskWaiting = 3, olTaskDeferred = 4 }

	/// <summary>
	/// Outlook's collections also offer members such as Item, Add and Remove, and Recipients has
	/// more than shown. Here only Count and enumeration exist, and Recipients alone gets an
	/// indexer.
	/// </summary>
	public interface Attachments : IEnumerable { int Count { get; } }
	public interface Categories : IEnumerable { int Count { get; } }
	public interface Folders : IEnumerable { int Count { get; } }
	public interface Accounts : IEnumerable { int Count { get; } }
	public interface Items : IEnumerable { int Count { get; } }
	public interface Recipients : IEnumerable { int Count { get; } Recipient this[object Index] { get; } }
	public interface Exceptions : IEnumerable { int Count { get; } }

	public interface Account
	{
		string DisplayName { get; }
		string SmtpAddress { get; }
		Store DeliveryStore { get; }
	}

	public interface PropertyAccessor
	{
		object GetProperty(string SchemaName);
	}

	public interface Application : _Application { }

	public interface NameSpace : _NameSpace { }

	/// <summary>
	/// The Outlook application class. Outlook is not installed here, so creating it fails as
	/// COM does for an unregistered class.
	/// </summary>
	public class ApplicationClass : Application
	{
		/// <summary>
		/// Creating the real class starts Outlook or attaches to its running instance. Here
		/// construction always throws, with the message and HRESULT of a class that is not
		/// registered, so no instance ever exists.
		/// </summary>
		public ApplicationClass()
		{
			throw new COMException("Outlook is not installed (class not registered).", unchecked((int)0x80040154));
		}

		private static COMException NotInstalled() => new COMException("Outlook is not installed (class not registered).", unchecked((int)0x80040154));

		/// <summary>
		/// In Outlook these return the MAPI namespace, the version string and so on, and Quit
		/// closes the application. Each member here throws a freshly built not-installed exception
		/// instead.
		/// </summary>
		public _NameSpace GetNamespace(string type) => throw NotInstalled();
		public void GetNewNickNames(ref object pvar) => throw NotInstalled();
		public bool IsSearchSynchronous(string lookInFolders) => throw NotInstalled();
		public void Quit() => throw NotInstalled();
		public string Version => throw NotInstalled();
	}

	/// <summary>
	/// Outlook's AppointmentItem has many more members. Some that are read/write there, such as
	/// Categories and ReminderSet, are get-only here, so code that sets them will not compile
	/// against this interface.
	/// </summary>
	public interface AppointmentItem
	{
		bool AllDayEvent { get; set; }
		bool AutoResolvedWinner { get; }
		string BillingInformation { get; set; }
		string Body { get; set; }
		OlBusyStatus BusyStatus { get; set; }
		string Categories { get; }
		OlObjectClass Class { get; }
		void ClearRecurrencePattern();
		string Companies { get; set; }
		bool ConferenceServerAllowExternal { get; set; }
		string ConferenceServerPassword { get; set; }
		string ConversationIndex { get; }
		string ConversationTopic { get; }
		DateTime CreationTime { get; }
		void Delete();
		void Display(object modal);
		DateTime End { get; set; }
		RecurrencePattern GetRecurrencePattern();
		string Location { get; set; }
		void PrintOut();
		OlRecurrenceState RecurrenceState { get; }
		int ReminderMinutesBeforeStart { get; set; }
		bool ReminderSet { get; }
		void Save();
		void SaveAs(string path, object type);
		void ShowCategoriesDialog();
		DateTime Start { get; set; }
		string Subject { get; set; }
	}

	public interface Attachment
	{
		PropertyAccessor PropertyAccessor { get; }
		OlObjectClass Class { get; }
		void Delete();
		string DisplayName { get; set; }
		string FileName { get; }
		int Index { get; }
		string PathName { get; }
		int Position { get; set; }
		void SaveAsFile(string path);
		OlAttachmentType Type { get; }
	}

	public interface Category
	{
		uint CategoryBorderColor { get; }
		uint CategoryGradientBottomColor { get; }
		uint CategoryGradientTopColor { get; }
		string Name { get; }
	}

	/// <summary>
	/// Several properties a caller can set in Outlook, such as Email1Address,
	/// Business2TelephoneNumber, Home2TelephoneNumber and User1 to User4, are get-only here.
	/// </summary>
	public interface ContactItem
	{
		string Account { get; set; }
		DateTime Anniversary { get; set; }
		string AssistantName { get; set; }
		string AssistantTelephoneNumber { get; set; }
		Attachments Attachments { get; }
		bool AutoResolvedWinner { get; }
		string BillingInformation { get; set; }
		DateTime Birthday { get; set; }
		string Body { get; set; }
		string Business2TelephoneNumber { get; }
		string BusinessAddress { get; set; }
		string BusinessAddressCity { get; set; }
		string BusinessAddressCountry { get; set; }
		string BusinessAddressPostOfficeBox { get; set; }
		string BusinessAddressPostalCode { get; set; }
		string BusinessAddressState { get; set; }
		string BusinessAddressStreet { get; set; }
		string BusinessFaxNumber { get; set; }
		string BusinessHomePage { get; set; }
		string BusinessTelephoneNumber { get; set; }
		string CallbackTelephoneNumber { get; set; }
		string CarTelephoneNumber { get; set; }
		string Categories { get; }
		string Children { get; set; }
		OlObjectClass Class { get; }
		string Companies { get; set; }
		string CompanyAndFullName { get; }
		string CompanyLastFirstNoSpace { get; }
		string CompanyLastFirstSpaceOnly { get; }
		string CompanyMainTelephoneNumber { get; set; }
		string CompanyName { get; set; }
		string ComputerNetworkName { get; set; }
		string ConversationIndex { get; }
		string ConversationTopic { get; }
		DateTime CreationTime { get; }
		string CustomerID { get; set; }
		string Department { get; set; }
		OlDownloadState DownloadState { get; }
		string Email1Address { get; }
		string Email1AddressType { get; }
		string Email1DisplayName { get; }
		string Email1EntryID { get; }
		string Email2Address { get; }
		string Email2AddressType { get; }
		string Email2DisplayName { get; }
		string Email2EntryID { get; }
		string Email3Address { get; }
		string Email3AddressType { get; }
		string Email3DisplayName { get; }
		string Email3EntryID { get; }
		string EntryID { get; }
		string FTPSite { get; set; }
		string FileAs { get; set; }
		string FirstName { get; set; }
		string FullName { get; set; }
		string FullNameAndCompany { get; }
		OlGender Gender { get; set; }
		string GovernmentIDNumber { get; set; }
		bool HasPicture { get; }
		string Hobby { get; set; }
		string Home2TelephoneNumber { get; }
		string HomeAddress { get; set; }
		string HomeAddressCity { get; set; }
		string HomeAddressCountry { get; set; }
		string HomeAddressPostOfficeBox { get; set; }
		string HomeAddressPostalCode { get; set; }
		string HomeAddressState { get; set; }
		string HomeAddressStreet { get; set; }
		string HomeFaxNumber { get; set; }
		string HomeTelephoneNumber { get; set; }
		string IMAddress { get; set; }
		string ISDNNumber { get; set; }
		OlImportance Importance { get; set; }
		string Initials { get; set; }
		string InternetFreeBusyAddress { get; set; }
		bool IsConflict { get; }
		string JobTitle { get; set; }
		bool Journal { get; set; }
		string Language { get; set; }
		string LastFirstAndSuffix { get; }
		string LastFirstNoSpace { get; }
		string LastFirstNoSpaceAndSuffix { get; }
		string LastFirstNoSpaceCompany { get; }
		string LastFirstSpaceOnly { get; }
		string LastFirstSpaceOnlyCompany { get; }
		DateTime LastModificationTime { get; }
		string LastName { get; set; }
		string LastNameAndFirstName { get; }
		object MAPIOBJECT { get; }
		string MailingAddress { get; set; }
		string MailingAddressCity { get; set; }
		string MailingAddressCountry { get; set; }
		string MailingAddressPostOfficeBox { get; set; }
		string MailingAddressPostalCode { get; set; }
		string MailingAddressState { get; set; }
		string MailingAddressStreet { get; set; }
		string ManagerName { get; set; }
		OlRemoteStatus MarkForDownload { get; set; }
		string MessageClass { get; set; }
		string MiddleName { get; set; }
		string Mileage { get; set; }
		string MobileTelephoneNumber { get; set; }
		string NetMeetingAlias { get; set; }
		string NetMeetingServer { get; set; }
		string NickName { get; set; }
		bool NoAging { get; set; }
		string OfficeLocation { get; set; }
		string OrganizationalIDNumber { get; set; }
		string OtherAddress { get; set; }
		string OtherAddressCity { get; set; }
		string OtherAddressCountry { get; set; }
		string OtherAddressPostOfficeBox { get; set; }
		string OtherAddressPostalCode { get; set; }
		string OtherAddressState { get; set; }
		string OtherAddressStreet { get; set; }
		string OtherFaxNumber { get; set; }
		string OtherTelephoneNumber { get; set; }
		int OutlookInternalVersion { get; }
		string OutlookVersion { get; }
		string PagerNumber { get; set; }
		object Parent { get; }
		string PersonalHomePage { get; set; }
		string PrimaryTelephoneNumber { get; set; }
		string Profession { get; set; }
		string RadioTelephoneNumber { get; set; }
		string ReferredBy { get; set; }
		bool Saved { get; }
		OlMailingAddress SelectedMailingAddress { get; set; }
		OlSensitivity Sensitivity { get; set; }
		int Size { get; }
		string Spouse { get; set; }
		string Subject { get; set; }
		string Suffix { get; set; }
		string TTYTDDTelephoneNumber { get; set; }
		string TelexNumber { get; set; }
		string Title { get; set; }
		bool UnRead { get; set; }
		string User1 { get; }
		string User2 { get; }
		string User3 { get; }
		string User4 { get; }
		string UserCertificate { get; set; }
		string WebPage { get; set; }
		string YomiCompanyName { get; set; }
		string YomiFirstName { get; set; }
		string YomiLastName { get; set; }
	}

	public interface DistListItem
	{
		Attachments Attachments { get; }
		bool AutoResolvedWinner { get; }
		string BillingInformation { get; set; }
		string Body { get; set; }
		string Categories { get; set; }
		OlObjectClass Class { get; }
		string Companies { get; set; }
		string ConversationIndex { get; }
		string ConversationTopic { get; }
		DateTime CreationTime { get; }
		string DLName { get; set; }
		OlDownloadState DownloadState { get; }
		string EntryID { get; }
		Recipient GetMember(int Index);
		bool IsConflict { get; }
		DateTime LastModificationTime { get; }
		object MAPIOBJECT { get; }
		OlRemoteStatus MarkForDownload { get; set; }
		int MemberCount { get; }
		string MessageClass { get; set; }
		string Mileage { get; set; }
		bool NoAging { get; set; }
		int OutlookInternalVersion { get; }
		string OutlookVersion { get; }
		object Parent { get; }
		bool Saved { get; }
		OlSensitivity Sensitivity { get; set; }
		int Size { get; }
		string Subject { get; set; }
		bool UnRead { get; set; }
	}

	public interface Exception
	{
		AppointmentItem AppointmentItem { get; }
		OlObjectClass Class { get; }
		bool Deleted { get; }
		DateTime OriginalDate { get; }
	}

	public interface MAPIFolder
	{
		OlItemType DefaultItemType { get; }
		string FolderPath { get; }
		Folders Folders { get; }
		Items Items { get; }
		string Name { get; set; }
		Store Store { get; }
	}

	public interface MailItem
	{
		PropertyAccessor PropertyAccessor { get; }
		Attachments Attachments { get; }
		string Body { get; set; }
		OlBodyFormat BodyFormat { get; set; }
		string Categories { get; }
		OlFlagStatus FlagStatus { get; set; }
		string HTMLBody { get; set; }
		DateTime ReceivedTime { get; }
		Recipients Recipients { get; }
		MailItem Reply();
		Recipients ReplyRecipients { get; }
		string SenderEmailAddress { get; }
		string SenderEmailType { get; }
		string SenderName { get; }
		DateTime SentOn { get; }
		string Subject { get; set; }
		bool UnRead { get; set; }
	}

	public interface Recipient
	{
		string Address { get; }
		string Name { get; }
		int Type { get; set; }
	}

	public interface RecurrencePattern
	{
		OlObjectClass Class { get; }
		int DayOfMonth { get; set; }
		OlDaysOfWeek DayOfWeekMask { get; set; }
		int Duration { get; set; }
		DateTime EndTime { get; set; }
		Exceptions Exceptions { get; }
		int Instance { get; set; }
		int Interval { get; set; }
		int MonthOfYear { get; set; }
		bool NoEndDate { get; set; }
		int Occurrences { get; set; }
		DateTime PatternEndDate { get; set; }
		DateTime PatternStartDate { get; set; }
		OlRecurrenceType RecurrenceType { get; set; }
		DateTime StartTime { get; set; }
	}

	public interface Store
	{
		Categories Categories { get; }
		string FilePath { get; }
		MAPIFolder GetDefaultFolder(OlDefaultFolders folderType);
	}

	public interface TaskItem
	{
		int ActualWork { get; set; }
		bool AutoResolvedWinner { get; }
		string BillingInformation { get; set; }
		string Body { get; set; }
		string CardData { get; set; }
		string Categories { get; }
		OlObjectClass Class { get; }
		void ClearRecurrencePattern();
		string Companies { get; set; }
		bool Complete { get; set; }
		string ConversationIndex { get; }
		string ConversationTopic { get; }
		DateTime CreationTime { get; }
		DateTime DateCompleted { get; set; }
		void Delete();
		void Display(object modal);
		DateTime DueDate { get; set; }
		RecurrencePattern GetRecurrencePattern();
		bool IsRecurring { get; }
		int PercentComplete { get; set; }
		void PrintOut();
		void Save();
		void SaveAs(string path, object type);
		void ShowCategoriesDialog();
		DateTime StartDate { get; set; }
		OlTaskStatus Status { get; set; }
		string Subject { get; set; }
	}

	public interface _Application
	{
		_NameSpace GetNamespace(string type);
		void GetNewNickNames(ref object pvar);
		bool IsSearchSynchronous(string lookInFolders);
		void Quit();
		string Version { get; }
	}

	public interface _NameSpace
	{
		Accounts Accounts { get; }
		Categories Categories { get; }
		string CurrentProfileName { get; }
		Folders Folders { get; }
		MAPIFolder GetDefaultFolder(OlDefaultFolders folderType);
		void Logoff();
		void Logon(object profile, object password, object showDialog, object newSession);
		_NameSpace Session { get; }
	}

}
