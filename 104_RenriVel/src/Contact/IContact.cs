namespace RenriVel.Contact
{
    using System;
    using System.Collections.Generic;

    using RenriVel.Categories;
    using RenriVel.Attachments;
    using RenriVel.Storage;
    using RenriVel.Storage.Data;
    using RenriVel.iCalendar;
    using RenriVel.Schedule;

    public interface IContact : IAttachmentsItem, ICategorizableItem
    {
        /// <summary>
        /// Indicates whether it is contact or distlist
        /// </summary>
        ContactType Type { get; }
        /// <summary>
        /// Privacy class
        /// </summary>
        ScheduleClass PrivacyClass { get; set; }
        /// <summary>
        /// Gender of the contact
        /// </summary>
        Gender Gender { get; set; }
        /// <summary>
        /// Date of birth of the contact
        /// </summary>
        DateTime Birthday { get; set; }
        /// <summary>
        /// Name object
        /// </summary>
        IContactName Name { get; }
        /// <summary>
        /// Combined string for contacts sorting (i.e. C;Adam;Sandler;;;Mr;;;)
        /// </summary>
        string FileAs { get; set; }
        /// <summary>
        /// Mailing list subscribe link
        /// </summary>
        string ListSubscribe { get; set; }
        /// <summary>
        /// Mailing list unsubscribe link
        /// </summary>
        string ListUnsubscribe { get; set; }
        /// <summary>
        /// Mailing list helpdesk link
        /// </summary>
        string ListHelp { get; set; }
        /// <summary>
        /// List of owned emails of the contact
        /// </summary>
        ICollection<IContactEmail>  Emails { get; }
        /// <summary>
        /// List of owned homepages of the contact
        /// </summary>
        ICollection<IContactHomepage> URIs { get; }

        /// <summary>
        /// Filtered views over URIs. They are read-only; add entries through URIs.
        /// </summary>
        IEnumerable<IContactHomepage> HomePageURLs { get; }

        IEnumerable<IContactHomepage> FreeBusyURIs { get; }

        IEnumerable<IContactHomepage> CalendarRequestURIs { get; }

        IEnumerable<IContactHomepage> CalendarURIs { get; }

        IEnumerable<IContactHomepage> MemberURIs { get; }

        IEnumerable<IContactHomepage> PhotoURIs { get; }
        /// <summary>
        /// List of owned telephones of the contact.
        /// </summary>
        ICollection<IContactTelephone>  Telephones { get; }
        /// <summary>
        /// List of owned addresses of the contact
        /// </summary>
        ICollection<IContactAddress>  Addresses { get; }
        /// <summary>
        /// List of instant messenger identities of the contact
        /// </summary>
        ICollection<IContactIM>  InstantMessengers { get; }
        /// <summary>
        /// Comment
        /// </summary>
        string Comment { get; set; }
        /// <summary>
        /// Description
        /// </summary>
        string Description { get; set; }
        /// <summary>
        /// Organization name
        /// </summary>
        string Organization { get; set; }
        /// <summary>
        /// Title
        /// </summary>
        string Title { get; set; }
        /// <summary>
        /// List of languages the contact speaks
        /// </summary>
        ICollection<string>  LanguageList { get; }
        /// <summary>
        /// Avatar of the contact
        /// </summary>
        System.Drawing.Image Avatar { get; set; }
        /// <summary>
        /// Caption for the contact (typically specific to the ui)
        /// </summary>
        String Caption { get; }
        /// <summary>
        ///     UID of the iCalendar component
        /// </summary>
        String ComponentUid { get; }
        /// <summary>
        /// Original iCalendar object, non-null only if imported from iCalendar object
        /// </summary>
        iCalendar.Card OriginalCard { get; }

        /// <summary>
        /// Card built from the current contact data. OriginalCard is non-null only for imported
        /// contacts.
        /// </summary>
        iCalendar.Card Card { get; }

        /// <summary>
        /// Card in the requested vCard version.
        /// </summary>
        iCalendar.Card GetCard(Version version);

        #region evolution specific
        /// <summary>
        /// Name of the contact's assistant.
        /// </summary>
        String AssistantsName { get; set; }
        /// <summary>
        /// Contact's assistant's phonenumber.
        /// </summary>
        String AssistantsPhone { get; set; }
        /// <summary>
        /// Contact's manager's name.
        /// </summary>
        String ManagersName { get; set; }
        /// <summary>
        /// Contact's manager's phonenumber.
        /// </summary>
        String ManagersPhone { get; set; }
        /// <summary>
        /// Who referred the contact.
        /// </summary>
        String ReferredBy { get; set; }
        /// <summary>
        /// Name of the contact's spouse.
        /// </summary>
        String Spouse { get; set; }
        /// <summary>
        /// Name of the contacts child/children, separated with a comma.
        /// </summary>
        String Children { get; set; }
        /// <summary>
        /// The date the contact got married.
        /// </summary>
        DateTime Anniversary { get; set; }
        /// <summary>
        /// The contact's hobbies.
        /// </summary>
        String Hobbies { get; set; }
        /// <summary>
        /// The department the contact works for.
        /// </summary>
        String Department { get; set; }
        /// <summary>
        /// The date the contact got addded.
        /// </summary>
        DateTime Created { get; set; }
        /// <summary>
        /// Indicates when the contact was updated for the last time.
        /// </summary>
        DateTime Updated { get; }

        /// <summary>
        /// The contact's profession
        /// </summary>
        String Profession { get; set; }
        /// <summary>
        /// The contact's office
        /// </summary>
        String Office { get; set; }

        /// <summary>
        /// Bank account of the contact.
        /// </summary>
        String BankAccount { get; set; }

        /// <summary>
        /// Whether Attachments holds any entries.
        /// </summary>
        bool HasAttachments { get; }
        #endregion
    }
}
