// Stand-in for XstReader, the reader of Outlook data files (.pst/.ost) that the PST import uses
// (no registry serves it). Reading the PST/OST structures is far more than a small replacement, so
// this stand-in only gives the types and members the import names: opening a file always fails with
// NotSupportedException, which the import reports like any other file it cannot open.
using System;
using System.Collections.Generic;

namespace XstReader
{
    /// <summary>
    /// An Outlook data file; this stand-in cannot open one.
    /// </summary>
    public class XstFile
    {
        public XstFile(string fileName)
        {
            throw new NotSupportedException($"Outlook data files cannot be read in this build: {fileName}");
        }

        /// <summary>
        /// Each reading method throws as well, where XstReader reads the folder tree, a folder's
        /// items, an item's properties or an attachment's bytes from the opened file.
        /// </summary>
        public RootFolder ReadFolderTree(bool isOst) => throw new NotSupportedException();

        public List<MapiItem> ReadItems(Folder folder) => throw new NotSupportedException();

        public IEnumerable<MapiItem> ReadRuleItems(Folder folder) => throw new NotSupportedException();

        public void ReadItemDetails<T>(T item, PropertyGetters<T> mappers) where T : MapiItem => throw new NotSupportedException();

        public void SaveAttachment(System.IO.Stream stream, Attachment attachment) => throw new NotSupportedException();
    }

    /// <summary>
    /// The folder tree of a data file with its special folders.
    /// </summary>
    public class RootFolder
    {
        public Folder Root { get; set; }
        public Folder MailFolder { get; set; }
        public Folder InboxFolder { get; set; }
        public Folder AppointmentFolder { get; set; }
        public Folder ContactFolder { get; set; }
        public Folder TaskFolder { get; set; }
        public Folder DraftsFolder { get; set; }
        public Folder OutboxFolder { get; set; }
        public Folder TrashFolder { get; set; }
        public Folder SentMailFolder { get; set; }
    }

    public class Folder
    {
        public string Name { get; set; }
        public string Comment { get; set; }
        public string ContainerClass { get; set; }
        public string Path { get; set; }
        public uint ContentCount { get; set; }
        public bool IsInbox { get; set; }
        public List<Folder> Folders { get; } = new List<Folder>();
    }

    /// <summary>
    /// An item of a folder (message, appointment, contact...) with its attachments, recipients and
    /// properties.
    /// </summary>
    public class MapiItem
    {
        public uint Nid { get; set; }
        public MessageFlags Flags { get; set; }
        public string MessageClass { get; set; }
        public Folder Folder { get; set; }
        public List<Attachment> Attachments { get; } = new List<Attachment>();
        public List<Recipient> Recipients { get; } = new List<Recipient>();
        public List<Property> Properties { get; } = new List<Property>();
        /// <summary>The rules stream of a folder's rules item (PidTagRwRulesStream).</summary>
        public byte[] RulesData { get; set; }
    }

    public class Attachment
    {
        public bool IsEmail { get; set; }
        public bool IsContactPhoto { get; set; }
        public bool Hidden { get; set; }
        public string FileName { get; set; }
        public string LongFileName { get; set; }
        public string MimeTag { get; set; }
    }

    public class Recipient
    {
        public RecipientType RecipientType { get; set; }
        public string DisplayName { get; set; }
        public string EmailAddress { get; set; }
    }

    public enum RecipientType
    {
        Originator,
        To,
        Cc,
        Bcc,
    }

    public class Property
    {
    }

    /// <summary>
    /// What to do with the value of each property of an item, by property tag.
    /// </summary>
    public class PropertyGetters<T> : Dictionary<EpropertyTag, Action<T, object>>
    {
    }

    [Flags]
    public enum MessageFlags : uint
    {
    }

    public enum FlagStatus : uint
    {
    }

    public enum MeetingStatus
    {
        Canceled,
    }

    public enum Sensitivity : uint
    {
        Normal,
        Personal,
        Private,
        Confidential,
    }

    public enum Gender : short
    {
        None,
        Female,
        Male,
    }

    public enum TaskStatus
    {
        NotStarted,
        InProgress,
        Complete,
        WaitingForOthers,
        Deferred,
    }

    /// <summary>
    /// The property tags the import maps.
    /// </summary>
    public enum EpropertyTag
    {
        AssistantNameW,
        AssistantTelephoneNumberW,
        Birthday,
        Body,
        BodyHtml,
        BodyW,
        BusinessAddressCityW,
        BusinessAddressCountryW,
        BusinessAddressPostalCodeW,
        BusinessAddressStateOrProvinceW,
        BusinessAddressStreetW,
        BusinessAddressW,
        BusinessFaxNumberW,
        BusinessHomePageW,
        BusinessTelephoneNumber2W,
        BusinessTelephoneNumberW,
        CallbackTelephoneNumberW,
        CarTelephoneNumberW,
        Categories,
        CellularTelephoneNumberW,
        ChildrensNamesW,
        ClientSubmitTime,
        CompanyMainTelephoneNumberW,
        CompanyNameW,
        CreationTime,
        DepartmentNameW,
        DisplayNamePrefixW,
        DisplayNameW,
        DlStreamAddressBookEntryId,
        DlStreamMembers,
        DlStreamOneOffMembers,
        Email1AddressW,
        Email1DisplayNameW,
        Email2AddressW,
        Email2DisplayNameW,
        Email3AddressW,
        Email3DisplayNameW,
        FlagStatus,
        Flags,
        Gender,
        GenerationW,
        GivenNameW,
        HasPicture,
        HobbiesW,
        HomeAddressCityW,
        HomeAddressCountryW,
        HomeAddressPostalCodeW,
        HomeAddressStateOrProviceW,
        HomeAddressStreetW,
        HomeAddressW,
        HomeFaxNumberW,
        HomeTelephoneNumber2W,
        HomeTelephoneNumberW,
        HtmlBody,
        InitialsW,
        InstantMessagingAddressW,
        InternetCodePage,
        InternetCodepage,
        InternetMessageId,
        InternetReferences,
        IsdnNumberW,
        LastModificationTime,
        ManagerNameW,
        MessageClass,
        MessageDeliveryTime,
        MiddleNameW,
        NicknameW,
        OfficeLocationW,
        OtherAddressCityW,
        OtherAddressCountryW,
        OtherAddressPostalCodeW,
        OtherAddressStateOrProvinceW,
        OtherAddressStreetW,
        OtherAddressW,
        OtherTelephoneNumberW,
        PagerTelephoneNumberW,
        PercentComplete,
        PersonalHomePageW,
        PrimaryFaxNumberW,
        PrimaryTelephoneNumberW,
        ProfessionW,
        ProtocolTag,
        RadioTelephoneNumberW,
        RecurrenceData,
        ReminderDelta,
        ReminderSet,
        ReminderTime,
        RtfCompressed,
        SenderAddressType,
        SenderEmailAddress,
        SenderName,
        SenderSmtpAddress,
        Sensitivity,
        SpouseNameW,
        Subject,
        SubjectW,
        SurnameW,
        TaskDateCompleted,
        TaskDueDate,
        TaskStartDate,
        TaskStatus,
        TelexNumberW,
        TitleW,
        TransportMessageHeaders,
        TtyTddPhoneNumberW,
        WeddingAnniversary,
        PidLidAppointmentRecur,
        PidLidAppointmentStateFlags,
        PidLidBusyStatus,
        PidLidCommonEnd,
        PidLidCommonStart,
        PidLidLocation,
        PidLidPrivate,
        PidLidRecurring,
        PidLidReminderDelta,
        PidLidReminderSet,
        PidNameKeywords,
        PidTagBody,
        PidTagBodyHtml,
        PidTagCreationTime,
        PidTagEndDate,
        PidTagInternetCodepage,
        PidTagMessageClass,
        PidTagMessageCodepage,
        PidTagRtfCompressed,
        PidTagSenderAddressType,
        PidTagSenderEmailAddress,
        PidTagSenderName,
        PidTagSenderSmtpAddress,
        PidTagStartDate,
        PidTagSubject,
    }
}
