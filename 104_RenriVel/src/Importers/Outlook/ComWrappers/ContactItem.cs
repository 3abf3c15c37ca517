/*
 * Wraps an Outlook interop contact item so importer code can read and write its fields through one
 * object. The AutoReleaseComObject base receives the item in the constructor and exposes it as
 * ComObject. Nearly every property here is a direct pass-through: each get or set goes to the COM
 * item at the moment of the call, and nothing is cached or converted. Two properties add logic of
 * their own. Attachments lazily walks the item's attachment collection and yields each entry in an
 * Attachment wrapper. Categories turns the item's delimited category string into trimmed,
 * non-empty names.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;

namespace RenriVel.Importers.Outlook.ComWrappers
{
    /// <summary>
    /// The base type argument is the fully qualified interop ContactItem because inside this
    /// namespace the simple name ContactItem resolves to this wrapper class, not to the interop
    /// type.
    /// </summary>
    internal class ContactItem : AutoReleaseComObject<Microsoft.Office.Interop.Outlook.ContactItem>
    {
        /// <summary>
        /// The constructor does no argument check of its own. Every later member reaches the item
        /// only through ComObject, so any handling of a null item is left to the base.
        /// </summary>
        public ContactItem(Microsoft.Office.Interop.Outlook.ContactItem contactItem)
            : base(contactItem)
        {
        }

        /// <summary>
        /// This is an iterator property, so nothing runs until the caller starts enumerating. Each
        /// new enumeration fetches the collection from the COM item again, so two loops over
        /// Attachments see the item's state at the time each loop starts.
        /// </summary>
        public IEnumerable<Attachment> Attachments
        {
            get
            {
                // The raw Attachments collection is handed to AutoReleaseComEnumerable together
                // with a factory that converts each raw element into a wrapper.
                var attachments = ComObject.Attachments;

                // The lambda casts each raw element to the interop Attachment and wraps it, so
                // callers receive Attachment wrappers and never the bare COM objects. Because this
                // using sits inside an iterator, its Dispose runs when the foreach over the
                // property completes, and also when the caller disposes the enumerator early, for
                // example after a break or a First() call. If a caller drives MoveNext by hand and
                // never disposes, Dispose does not run.
                using (var items = new AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Attachments, Attachment>(attachments, attachment =>
                    new Attachment((Microsoft.Office.Interop.Outlook.Attachment)attachment)))
                {
                    foreach (var item in items)
                    {
                        // Each wrapper is handed on as soon as it is produced and no list is
                        // built. An item with no attachments yields an empty sequence.
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Like the other plain properties in this class, the getter reads the live value from the
        /// COM item on every call, and the setter writes the value straight to the item with no
        /// validation, trimming or null handling.
        /// </summary>
        public string Account
        {
            get { return ComObject.Account; }
            set { ComObject.Account = value; }
        }

        /// <summary>
        /// DateTime values pass through unchanged in both directions. No conversion, time-zone
        /// handling or range check is applied here, so callers see exactly what the COM item
        /// reports.
        /// </summary>
        public DateTime Anniversary
        {
            get { return ComObject.Anniversary; }
            set { ComObject.Anniversary = value; }
        }

        public string AssistantName
        {
            get { return ComObject.AssistantName; }
            set { ComObject.AssistantName = value; }
        }

        public string AssistantTelephoneNumber
        {
            get { return ComObject.AssistantTelephoneNumber; }
            set { ComObject.AssistantTelephoneNumber = value; }
        }

        /// <summary>
        /// This property is read-only: only a getter is exposed, so the value can be read through
        /// the wrapper but never changed through it.
        /// </summary>
        public bool AutoResolvedWinner
        {
            get { return ComObject.AutoResolvedWinner; }
        }

        public string BillingInformation
        {
            get { return ComObject.BillingInformation; }
            set { ComObject.BillingInformation = value; }
        }

        public DateTime Birthday
        {
            get { return ComObject.Birthday; }
            set { ComObject.Birthday = value; }
        }

        public string Body
        {
            get { return ComObject.Body; }
            set { ComObject.Body = value; }
        }

        /// <summary>
        /// Unlike BusinessTelephoneNumber further down, this number has only a getter in this
        /// wrapper, so importer code can read it but cannot assign it here.
        /// </summary>
        public string Business2TelephoneNumber
        {
            get { return ComObject.Business2TelephoneNumber; }
        }

        public string BusinessAddress
        {
            get { return ComObject.BusinessAddress; }
            set { ComObject.BusinessAddress = value; }
        }

        public string BusinessAddressCity
        {
            get { return ComObject.BusinessAddressCity; }
            set { ComObject.BusinessAddressCity = value; }
        }

        public string BusinessAddressCountry
        {
            get { return ComObject.BusinessAddressCountry; }
            set { ComObject.BusinessAddressCountry = value; }
        }

        public string BusinessAddressPostalCode
        {
            get { return ComObject.BusinessAddressPostalCode; }
            set { ComObject.BusinessAddressPostalCode = value; }
        }

        public string BusinessAddressPostOfficeBox
        {
            get { return ComObject.BusinessAddressPostOfficeBox; }
            set { ComObject.BusinessAddressPostOfficeBox = value; }
        }

        public string BusinessAddressState
        {
            get { return ComObject.BusinessAddressState; }
            set { ComObject.BusinessAddressState = value; }
        }

        public string BusinessAddressStreet
        {
            get { return ComObject.BusinessAddressStreet; }
            set { ComObject.BusinessAddressStreet = value; }
        }

        public string BusinessFaxNumber
        {
            get { return ComObject.BusinessFaxNumber; }
            set { ComObject.BusinessFaxNumber = value; }
        }

        public string BusinessHomePage
        {
            get { return ComObject.BusinessHomePage; }
            set { ComObject.BusinessHomePage = value; }
        }

        public string BusinessTelephoneNumber
        {
            get { return ComObject.BusinessTelephoneNumber; }
            set { ComObject.BusinessTelephoneNumber = value; }
        }

        public string CallbackTelephoneNumber
        {
            get { return ComObject.CallbackTelephoneNumber; }
            set { ComObject.CallbackTelephoneNumber = value; }
        }

        public string CarTelephoneNumber
        {
            get { return ComObject.CarTelephoneNumber; }
            set { ComObject.CarTelephoneNumber = value; }
        }

        /// <summary>
        /// Parses the item's category string into individual names. The string is read once per
        /// enumeration, on the first MoveNext, and is not stored, so a later enumeration picks up
        /// any change made to the item in between.
        /// </summary>
        public IEnumerable<string> Categories
        {
            get
            {
                // This local shares the property's name. Inside this getter, Categories means the
                // raw string and not the property itself.
                string Categories = ComObject.Categories;

                // A null category string produces an empty sequence rather than an exception.
                if (Categories != null)
                {
                    // Both semicolon and comma count as separators, and RemoveEmptyEntries drops
                    // the zero-length pieces left by doubled or trailing separators. For example,
                    // "Work; Family,,  ;VIP" splits into "Work", " Family", "  " and "VIP".
                    string[] splits = Categories.Split(new[] { ';', ',' },
                        StringSplitOptions.RemoveEmptyEntries);

                    foreach (string split in splits)
                    {
                        // Trimming removes the spaces left around each name. In the example, "
                        // Family" becomes "Family" and the blank "  " piece becomes an empty
                        // string.
                        string category = split.Trim();

                        // Pieces made only of whitespace survive RemoveEmptyEntries, so they are
                        // dropped here after trimming. The example therefore yields Work, Family
                        // and VIP in source order. Duplicate names are not removed.
                        if (String.IsNullOrEmpty(category))
                        {
                            continue;
                        }

                        yield return category;
                    }
                }
            }
        }

        public string Children
        {
            get { return ComObject.Children; }
            set { ComObject.Children = value; }
        }

        /// <summary>
        /// This is a read-only enum value from the COM item. Callers can compare it with
        /// OlObjectClass members to confirm the kind of object wrapped.
        /// </summary>
        public OlObjectClass Class
        {
            get { return ComObject.Class; }
        }

        public string Companies
        {
            get { return ComObject.Companies; }
            set { ComObject.Companies = value; }
        }

        /// <summary>
        /// Composite name strings such as this one and the two after it have only getters. The
        /// wrapper exposes them for reading and offers no way to assign them.
        /// </summary>
        public string CompanyAndFullName
        {
            get { return ComObject.CompanyAndFullName; }
        }

        public string CompanyLastFirstNoSpace
        {
            get { return ComObject.CompanyLastFirstNoSpace; }
        }

        public string CompanyLastFirstSpaceOnly
        {
            get { return ComObject.CompanyLastFirstSpaceOnly; }
        }

        public string CompanyMainTelephoneNumber
        {
            get { return ComObject.CompanyMainTelephoneNumber; }
            set { ComObject.CompanyMainTelephoneNumber = value; }
        }

        public string CompanyName
        {
            get { return ComObject.CompanyName; }
            set { ComObject.CompanyName = value; }
        }

        public string ComputerNetworkName
        {
            get { return ComObject.ComputerNetworkName; }
            set { ComObject.ComputerNetworkName = value; }
        }

        public string ConversationIndex
        {
            get { return ComObject.ConversationIndex; }
        }

        public string ConversationTopic
        {
            get { return ComObject.ConversationTopic; }
        }

        /// <summary>
        /// Creation time is read-only here and is returned exactly as the COM item reports it.
        /// </summary>
        public DateTime CreationTime
        {
            get { return ComObject.CreationTime; }
        }

        public string CustomerID
        {
            get { return ComObject.CustomerID; }
            set { ComObject.CustomerID = value; }
        }

        public string Department
        {
            get { return ComObject.Department; }
            set { ComObject.Department = value; }
        }

        public OlDownloadState DownloadState
        {
            get { return ComObject.DownloadState; }
        }

        /// <summary>
        /// Each of the three email slots has an address, a type, a display name and an entry id.
        /// All twelve of these properties expose only getters, so this class can read email data
        /// but cannot write any of it.
        /// </summary>
        public string Email1Address
        {
            get { return ComObject.Email1Address; }
        }

        public string Email1AddressType
        {
            get { return ComObject.Email1AddressType; }
        }

        public string Email1DisplayName
        {
            get { return ComObject.Email1DisplayName; }
        }

        public string Email1EntryID
        {
            get { return ComObject.Email1EntryID; }
        }

        public string Email2Address
        {
            get { return ComObject.Email2Address; }
        }

        public string Email2AddressType
        {
            get { return ComObject.Email2AddressType; }
        }

        public string Email2DisplayName
        {
            get { return ComObject.Email2DisplayName; }
        }

        public string Email2EntryID
        {
            get { return ComObject.Email2EntryID; }
        }

        public string Email3Address
        {
            get { return ComObject.Email3Address; }
        }

        public string Email3AddressType
        {
            get { return ComObject.Email3AddressType; }
        }

        public string Email3DisplayName
        {
            get { return ComObject.Email3DisplayName; }
        }

        public string Email3EntryID
        {
            get { return ComObject.Email3EntryID; }
        }

        /// <summary>
        /// The item's EntryID is read-only and is passed through from the COM item unchanged.
        /// </summary>
        public string EntryID
        {
            get { return ComObject.EntryID; }
        }

        public string FileAs
        {
            get { return ComObject.FileAs; }
            set { ComObject.FileAs = value; }
        }

        public string FirstName
        {
            get { return ComObject.FirstName; }
            set { ComObject.FirstName = value; }
        }

        public string FTPSite
        {
            get { return ComObject.FTPSite; }
            set { ComObject.FTPSite = value; }
        }

        public string FullName
        {
            get { return ComObject.FullName; }
            set { ComObject.FullName = value; }
        }

        public string FullNameAndCompany
        {
            get { return ComObject.FullNameAndCompany; }
        }

        /// <summary>
        /// Gender is passed through as the interop OlGender enum in both directions, with no
        /// mapping to any other type.
        /// </summary>
        public OlGender Gender
        {
            get { return ComObject.Gender; }
            set { ComObject.Gender = value; }
        }

        public string GovernmentIDNumber
        {
            get { return ComObject.GovernmentIDNumber; }
            set { ComObject.GovernmentIDNumber = value; }
        }

        public bool HasPicture
        {
            get { return ComObject.HasPicture; }
        }

        public string Hobby
        {
            get { return ComObject.Hobby; }
            set { ComObject.Hobby = value; }
        }

        /// <summary>
        /// As with Business2TelephoneNumber, this second home number has only a getter, while
        /// HomeTelephoneNumber below can be both read and set.
        /// </summary>
        public string Home2TelephoneNumber
        {
            get { return ComObject.Home2TelephoneNumber; }
        }

        public string HomeAddress
        {
            get { return ComObject.HomeAddress; }
            set { ComObject.HomeAddress = value; }
        }

        public string HomeAddressCity
        {
            get { return ComObject.HomeAddressCity; }
            set { ComObject.HomeAddressCity = value; }
        }

        public string HomeAddressCountry
        {
            get { return ComObject.HomeAddressCountry; }
            set { ComObject.HomeAddressCountry = value; }
        }

        public string HomeAddressPostalCode
        {
            get { return ComObject.HomeAddressPostalCode; }
            set { ComObject.HomeAddressPostalCode = value; }
        }

        public string HomeAddressPostOfficeBox
        {
            get { return ComObject.HomeAddressPostOfficeBox; }
            set { ComObject.HomeAddressPostOfficeBox = value; }
        }

        public string HomeAddressState
        {
            get { return ComObject.HomeAddressState; }
            set { ComObject.HomeAddressState = value; }
        }

        public string HomeAddressStreet
        {
            get { return ComObject.HomeAddressStreet; }
            set { ComObject.HomeAddressStreet = value; }
        }

        public string HomeFaxNumber
        {
            get { return ComObject.HomeFaxNumber; }
            set { ComObject.HomeFaxNumber = value; }
        }

        public string HomeTelephoneNumber
        {
            get { return ComObject.HomeTelephoneNumber; }
            set { ComObject.HomeTelephoneNumber = value; }
        }

        public string IMAddress
        {
            get { return ComObject.IMAddress; }
            set { ComObject.IMAddress = value; }
        }

        /// <summary>
        /// Importance is exposed as the interop OlImportance enum. Setting it writes the enum value
        /// straight to the COM item.
        /// </summary>
        public OlImportance Importance
        {
            get { return ComObject.Importance; }
            set { ComObject.Importance = value; }
        }

        public string Initials
        {
            get { return ComObject.Initials; }
            set { ComObject.Initials = value; }
        }

        public string InternetFreeBusyAddress
        {
            get { return ComObject.InternetFreeBusyAddress; }
            set { ComObject.InternetFreeBusyAddress = value; }
        }

        /// <summary>
        /// IsConflict is read-only. No member of this class assigns it or reacts to its value.
        /// </summary>
        public bool IsConflict
        {
            get { return ComObject.IsConflict; }
        }

        public string ISDNNumber
        {
            get { return ComObject.ISDNNumber; }
            set { ComObject.ISDNNumber = value; }
        }

        public string JobTitle
        {
            get { return ComObject.JobTitle; }
            set { ComObject.JobTitle = value; }
        }

        /// <summary>
        /// The Journal flag is a bool pass-through: the getter reads the item's current value and
        /// the setter writes the caller's value directly.
        /// </summary>
        public bool Journal
        {
            get { return ComObject.Journal; }
            set { ComObject.Journal = value; }
        }

        public string Language
        {
            get { return ComObject.Language; }
            set { ComObject.Language = value; }
        }

        public string LastFirstAndSuffix
        {
            get { return ComObject.LastFirstAndSuffix; }
        }

        public string LastFirstNoSpace
        {
            get { return ComObject.LastFirstNoSpace; }
        }

        public string LastFirstNoSpaceAndSuffix
        {
            get { return ComObject.LastFirstNoSpaceAndSuffix; }
        }

        public string LastFirstNoSpaceCompany
        {
            get { return ComObject.LastFirstNoSpaceCompany; }
        }

        public string LastFirstSpaceOnly
        {
            get { return ComObject.LastFirstSpaceOnly; }
        }

        public string LastFirstSpaceOnlyCompany
        {
            get { return ComObject.LastFirstSpaceOnlyCompany; }
        }

        /// <summary>
        /// Last modification time is read-only and is read live. If setters on this wrapper change
        /// the item, a later read reflects whatever the COM item then reports.
        /// </summary>
        public DateTime LastModificationTime
        {
            get { return ComObject.LastModificationTime; }
        }

        public string LastName
        {
            get { return ComObject.LastName; }
            set { ComObject.LastName = value; }
        }

        public string LastNameAndFirstName
        {
            get { return ComObject.LastNameAndFirstName; }
        }

        public string MailingAddress
        {
            get { return ComObject.MailingAddress; }
            set { ComObject.MailingAddress = value; }
        }

        public string MailingAddressCity
        {
            get { return ComObject.MailingAddressCity; }
            set { ComObject.MailingAddressCity = value; }
        }

        public string MailingAddressCountry
        {
            get { return ComObject.MailingAddressCountry; }
            set { ComObject.MailingAddressCountry = value; }
        }

        public string MailingAddressPostalCode
        {
            get { return ComObject.MailingAddressPostalCode; }
            set { ComObject.MailingAddressPostalCode = value; }
        }

        public string MailingAddressPostOfficeBox
        {
            get { return ComObject.MailingAddressPostOfficeBox; }
            set { ComObject.MailingAddressPostOfficeBox = value; }
        }

        public string MailingAddressState
        {
            get { return ComObject.MailingAddressState; }
            set { ComObject.MailingAddressState = value; }
        }

        public string MailingAddressStreet
        {
            get { return ComObject.MailingAddressStreet; }
            set { ComObject.MailingAddressStreet = value; }
        }

        public string ManagerName
        {
            get { return ComObject.ManagerName; }
            set { ComObject.ManagerName = value; }
        }

        /// <summary>
        /// MAPIOBJECT is returned as a plain object straight from the COM item. It is not wrapped
        /// the way Attachments are, so the caller receives the raw reference.
        /// </summary>
        public object MAPIOBJECT
        {
            get { return ComObject.MAPIOBJECT; }
        }

        public OlRemoteStatus MarkForDownload
        {
            get { return ComObject.MarkForDownload; }
            set { ComObject.MarkForDownload = value; }
        }

        public string MessageClass
        {
            get { return ComObject.MessageClass; }
            set { ComObject.MessageClass = value; }
        }

        public string MiddleName
        {
            get { return ComObject.MiddleName; }
            set { ComObject.MiddleName = value; }
        }

        public string Mileage
        {
            get { return ComObject.Mileage; }
            set { ComObject.Mileage = value; }
        }

        public string MobileTelephoneNumber
        {
            get { return ComObject.MobileTelephoneNumber; }
            set { ComObject.MobileTelephoneNumber = value; }
        }

        public string NetMeetingAlias
        {
            get { return ComObject.NetMeetingAlias; }
            set { ComObject.NetMeetingAlias = value; }
        }

        public string NetMeetingServer
        {
            get { return ComObject.NetMeetingServer; }
            set { ComObject.NetMeetingServer = value; }
        }

        public string NickName
        {
            get { return ComObject.NickName; }
            set { ComObject.NickName = value; }
        }

        public bool NoAging
        {
            get { return ComObject.NoAging; }
            set { ComObject.NoAging = value; }
        }

        public string OfficeLocation
        {
            get { return ComObject.OfficeLocation; }
            set { ComObject.OfficeLocation = value; }
        }

        public string OrganizationalIDNumber
        {
            get { return ComObject.OrganizationalIDNumber; }
            set { ComObject.OrganizationalIDNumber = value; }
        }

        public string OtherAddress
        {
            get { return ComObject.OtherAddress; }
            set { ComObject.OtherAddress = value; }
        }

        public string OtherAddressCity
        {
            get { return ComObject.OtherAddressCity; }
            set { ComObject.OtherAddressCity = value; }
        }

        public string OtherAddressCountry
        {
            get { return ComObject.OtherAddressCountry; }
            set { ComObject.OtherAddressCountry = value; }
        }

        public string OtherAddressPostalCode
        {
            get { return ComObject.OtherAddressPostalCode; }
            set { ComObject.OtherAddressPostalCode = value; }
        }

        public string OtherAddressPostOfficeBox
        {
            get { return ComObject.OtherAddressPostOfficeBox; }
            set { ComObject.OtherAddressPostOfficeBox = value; }
        }

        public string OtherAddressState
        {
            get { return ComObject.OtherAddressState; }
            set { ComObject.OtherAddressState = value; }
        }

        public string OtherAddressStreet
        {
            get { return ComObject.OtherAddressStreet; }
            set { ComObject.OtherAddressStreet = value; }
        }

        public string OtherFaxNumber
        {
            get { return ComObject.OtherFaxNumber; }
            set { ComObject.OtherFaxNumber = value; }
        }

        public string OtherTelephoneNumber
        {
            get { return ComObject.OtherTelephoneNumber; }
            set { ComObject.OtherTelephoneNumber = value; }
        }

        /// <summary>
        /// This property is read-only and returns the int exactly as the COM item gives it.
        /// </summary>
        public int OutlookInternalVersion
        {
            get { return ComObject.OutlookInternalVersion; }
        }

        public string OutlookVersion
        {
            get { return ComObject.OutlookVersion; }
        }

        public string PagerNumber
        {
            get { return ComObject.PagerNumber; }
            set { ComObject.PagerNumber = value; }
        }

        /// <summary>
        /// Parent is also returned as a raw object with no wrapper, so any handling of its lifetime
        /// is up to the caller.
        /// </summary>
        public object Parent
        {
            get { return ComObject.Parent; }
        }

        public string PersonalHomePage
        {
            get { return ComObject.PersonalHomePage; }
            set { ComObject.PersonalHomePage = value; }
        }

        public string PrimaryTelephoneNumber
        {
            get { return ComObject.PrimaryTelephoneNumber; }
            set { ComObject.PrimaryTelephoneNumber = value; }
        }

        public string Profession
        {
            get { return ComObject.Profession; }
            set { ComObject.Profession = value; }
        }

        public string RadioTelephoneNumber
        {
            get { return ComObject.RadioTelephoneNumber; }
            set { ComObject.RadioTelephoneNumber = value; }
        }

        public string ReferredBy
        {
            get { return ComObject.ReferredBy; }
            set { ComObject.ReferredBy = value; }
        }

        /// <summary>
        /// Saved is read-only here, and no member of this class assigns it.
        /// </summary>
        public bool Saved
        {
            get { return ComObject.Saved; }
        }

        /// <summary>
        /// Setting SelectedMailingAddress writes the OlMailingAddress enum value straight to the
        /// COM item, with no check against the address fields above.
        /// </summary>
        public OlMailingAddress SelectedMailingAddress
        {
            get { return ComObject.SelectedMailingAddress; }
            set { ComObject.SelectedMailingAddress = value; }
        }

        /// <summary>
        /// Sensitivity is passed through as the interop OlSensitivity enum in both directions.
        /// </summary>
        public OlSensitivity Sensitivity
        {
            get { return ComObject.Sensitivity; }
            set { ComObject.Sensitivity = value; }
        }

        /// <summary>
        /// Size is read-only. The int is returned as reported by the COM item, with no unit
        /// conversion.
        /// </summary>
        public int Size
        {
            get { return ComObject.Size; }
        }

        public string Spouse
        {
            get { return ComObject.Spouse; }
            set { ComObject.Spouse = value; }
        }

        public string Subject
        {
            get { return ComObject.Subject; }
            set { ComObject.Subject = value; }
        }

        public string Suffix
        {
            get { return ComObject.Suffix; }
            set { ComObject.Suffix = value; }
        }

        public string TelexNumber
        {
            get { return ComObject.TelexNumber; }
            set { ComObject.TelexNumber = value; }
        }

        public string Title
        {
            get { return ComObject.Title; }
            set { ComObject.Title = value; }
        }

        public string TTYTDDTelephoneNumber
        {
            get { return ComObject.TTYTDDTelephoneNumber; }
            set { ComObject.TTYTDDTelephoneNumber = value; }
        }

        public bool UnRead
        {
            get { return ComObject.UnRead; }
            set { ComObject.UnRead = value; }
        }

        /// <summary>
        /// The four user fields have only getters here, unlike most string fields in this class,
        /// which can also be set.
        /// </summary>
        public string User1
        {
            get { return ComObject.User1; }
        }

        public string User2
        {
            get { return ComObject.User2; }
        }

        public string User3
        {
            get { return ComObject.User3; }
        }

        public string User4
        {
            get { return ComObject.User4; }
        }

        /// <summary>
        /// The certificate string passes through unchanged in both directions. This wrapper does no
        /// parsing or encoding of it.
        /// </summary>
        public string UserCertificate
        {
            get { return ComObject.UserCertificate; }
            set { ComObject.UserCertificate = value; }
        }

        public string WebPage
        {
            get { return ComObject.WebPage; }
            set { ComObject.WebPage = value; }
        }

        /// <summary>
        /// Each Yomi name field is a plain string pass-through. Setting one does not touch the
        /// matching CompanyName, FirstName or LastName property in this wrapper.
        /// </summary>
        public string YomiCompanyName
        {
            get { return ComObject.YomiCompanyName; }
            set { ComObject.YomiCompanyName = value; }
        }

        public string YomiFirstName
        {
            get { return ComObject.YomiFirstName; }
            set { ComObject.YomiFirstName = value; }
        }

        /// <summary>
        /// This is the last plain pass-through: it reads and writes the COM item directly on every
        /// access.
        /// </summary>
        public string YomiLastName
        {
            get { return ComObject.YomiLastName; }
            set { ComObject.YomiLastName = value; }
        }
    }
}
