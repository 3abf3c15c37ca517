/*
 * Wraps a stored contact record as an editable application-level item: scalar setters write into
 * the underlying repository data object and report the changed storage field between BeginUpdate
 * and EndUpdate, while child lists (emails, telephones, addresses, homepages, instant messengers,
 * attachments) are exposed through lazily created collections whose changes come back through Add,
 * Modify and Remove. Those overrides refresh the Updated timestamp, push the change into the data
 * object or repository, and rebind the child wrapper to the data object the storage layer returns.
 * Purpose-keyed helper properties such as WorkPhone, Email2Address or WebPage read and write
 * single entries by their purpose string, adding an entry on the first non-empty value and
 * removing it on an empty one. Static finders rebuild ContactItem objects from repository records
 * via their folder, and GetKeyFromObject turns each sort field into a comparable key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using RenriVel.Contact;
using RenriVel.Attachments;
using RenriVel.Accounts;
using RenriVel.Storage.Application.Attachment;
using RenriVel.Mail;
using MailExceptions = RenriVel.ExceptionUtils;
using RenriVel.IM;

namespace RenriVel.Storage.Application.Contact
{
  /// <summary>
  /// Represents single contact item.
  /// </summary>
  public class ContactItem : Application.Categories.CategorizableItem<ContactItem, IContactRepositoryItem>, IContact, RenriVel.Attachments.IAttachmentsItem, ITodoItem, RenriVel.Categories.ICategorizableItem
  {
    #region Variables

    /// <summary>
    /// Created in every constructor; the name object holds this item and is returned as is by Name.
    /// </summary>
    protected ContactName name;
    /// <summary>
    /// The child collections are null until their property getter first runs. Remove checks them
    /// for null before notifying, so a list that was never read is not built just to be told about
    /// a removal.
    /// </summary>
    protected ContactEmailCollection emails;
    protected ContactHomepageCollection homepages;
    protected ContactTelephoneCollection telephones;
    protected ContactAddressCollection addresses;
    protected ContactIMCollection instantMessengers;
    /// <summary>
    /// Built over the data object's own language list and rebuilt whenever the data object is
    /// replaced, so that edits raise CollectionChanged and get recorded as a "languageList" field
    /// update.
    /// </summary>
    protected RenriVel.Collections.BindableList<string> languageList;
    /// <summary>
    /// Stays null unless the copying constructor finds attachments or the Attachments getter
    /// creates it on demand.
    /// </summary>
    protected AttachmentItemCollection<ContactItem, IContactRepositoryItem> attachments;

    #endregion // Variables

    #region Constructors

    /// <summary>
    /// Initializes the object.
    /// </summary>
    internal ContactItem(
      Folder folder,
      IContactRepositoryItem storageItem)
      : base(folder, storageItem)
    {
      // The base constructor has already set dataObject at this point, so the name wrapper and the
      // language list can read from it.
      name = new ContactName(this);
      languageList = new Collections.BindableList<string>(dataObject.LanguageList);
      // Any insert or removal in the exposed language list goes through
      // languageList_CollectionChanged, which records the field change on this item.
      languageList.CollectionChanged += new EventHandler<Collections.NotifyCollectionChangedEventArgs<string>>(languageList_CollectionChanged);
    }

    /// <summary>
    /// Initializes the object from scratch.
    /// </summary>
    public ContactItem()
      : this(new ContactComposer(ContactType.Contact))
    {
    }

    /// <summary>
    /// Copies an arbitrary IContact into a new, unsaved repository record. Every child entry is
    /// converted to a storage data object. The account supplies the record's account id through its
    /// configuration UID, so it must not be null.
    /// </summary>
    public ContactItem(
      IContact item,
      IAccount account,
      object uniqueId,
      object versionId)
    {
      // Each list is pre-sized from the source count. The loops that follow convert the interface
      // entries into storage data objects in source order.
      List<RenriVel.Storage.Data.ContactEmail> emails = new List<RenriVel.Storage.Data.ContactEmail>(item.Emails.Count);
      List<RenriVel.Storage.Data.ContactHomepage> homepages = new List<RenriVel.Storage.Data.ContactHomepage>(item.URIs.Count);
      List<RenriVel.Storage.Data.ContactTelephone> telephones = new List<RenriVel.Storage.Data.ContactTelephone>(item.Telephones.Count);
      List<RenriVel.Storage.Data.ContactAddress> addresses = new List<RenriVel.Storage.Data.ContactAddress>(item.Addresses.Count);
      List<RenriVel.Storage.Data.ContactIM> ims = new List<RenriVel.Storage.Data.ContactIM>(item.InstantMessengers.Count);
      CategoryRelationList catRels = new CategoryRelationList(item.CategoryRelations.Count);

      foreach (IContactEmail email in item.Emails)
      {
        emails.Add(new RenriVel.Storage.Data.ContactEmail(0, email, 0, DateTime.MinValue));
      }

      foreach (IContactHomepage homepage in item.URIs)
      {
        homepages.Add(new RenriVel.Storage.Data.ContactHomepage(0, homepage));
      }

      foreach (IContactTelephone telephone in item.Telephones)
      {
        telephones.Add(new RenriVel.Storage.Data.ContactTelephone(0, telephone));
      }

      foreach (IContactAddress address in item.Addresses)
      {
        addresses.Add(new RenriVel.Storage.Data.ContactAddress(0, address));
      }

      foreach (IContactIM im in item.InstantMessengers)
      {
        ims.Add(new RenriVel.Storage.Data.ContactIM(0, im));
      }

      foreach (RenriVel.Categories.ICategoryRelation catRel in item.CategoryRelations)
      {
        // Only the category of each relation is kept; the relation is rebuilt around it.
        catRels.Add(new CategoryRelation(0, catRel.Category));
      }

      // The source's original card reference is handed to the new record as is, so GetCard later
      // builds on the same base card the source had.
      RenriVel.iCalendar.Card card = item.OriginalCard;
      // Only HasAttachments is derived here; any other flags of a ContactItem source are copied
      // further down. Created and Updated are both stamped with the current UTC time.
      this.dataObject = new ContactRepositoryItem(
        (item.HasAttachments ? ContactObjectFlags.HasAttachments : 0),
        item.Type,
        item.Gender,
        item.Birthday,
        new RenriVel.Storage.Data.ContactName(item.Name),
        item.FileAs,
        item.ListSubscribe,
        item.ListUnsubscribe,
        item.ListHelp,
        emails,
        homepages,
        telephones,
        addresses,
        ims,
        item.Comment,
        item.Description,
        item.Organization,
        item.Title,
        new List<string>(item.LanguageList),
        item.Avatar,
        item.ComponentUid,
        card,
        item.AssistantsName,
        item.AssistantsPhone,
        item.ManagersName,
        item.ManagersPhone,
        item.ReferredBy,
        item.Spouse,
        item.Children,
        item.Anniversary,
        item.Hobbies,
        item.Department,
        DateTime.UtcNow,
        DateTime.UtcNow,
        item.Profession,
        item.Office,
        item.BankAccount,
        account.Configuration.ConfigurationUID,
        0,
        uniqueId,
        versionId,
        0,
        0,
        item.PrivacyClass,
        catRels);

      // Created only after dataObject is assigned, because this constructor assigns the field
      // directly rather than going through a base constructor.
      this.name = new ContactName(this);

      // The attachment collection is built only when there is something to copy; otherwise it
      // stays null until the Attachments getter creates it.
      if (item.Attachments.Count > 0)
      {
        this.attachments = new AttachmentItemCollection<ContactItem, IContactRepositoryItem>(this);
        foreach (IAttachment attachment in item.Attachments)
        {
          attachments.Add(attachment);
        }
      }

      // Repeated here because this constructor bypasses the folder-based constructor, and the list
      // must wrap the new record's language list.
      languageList = new Collections.BindableList<string>(dataObject.LanguageList);
      languageList.CollectionChanged += new EventHandler<Collections.NotifyCollectionChangedEventArgs<string>>(languageList_CollectionChanged);

      // When the source is itself a ContactItem, its whole flag set is copied straight into the
      // data object. Going through the Flags setter instead would throw if the HasAttachments bit
      // differed from the value computed above.
      ContactItem contactItem = item as ContactItem;
      if (contactItem != null)
      {
        // Copied last so these flags replace the HasAttachments-only value passed to the record
        // constructor.
        dataObject.Flags = contactItem.Flags;
      }
    }

    public ContactItem(
      IContact contact)
      : this(contact, AccountManager.Instance.FallbackMailAccount, null, null)
    {
    }

    #endregion // Constructors

    #region Public Properties

    /// <summary>
    /// Null when the item's repository does not implement IContactRepository. In that case Modify
    /// skips the child-row updates.
    /// </summary>
    internal IContactRepository ContactRepository
    {
      get { return Repository as IContactRepository; }
    }

		/// <summary>
		/// The setter rebuilds the language list wrapper so that it follows the new data object's
		/// list; without this, language edits would go to the old record.
		/// </summary>
		internal override RenriVel.Storage.Data.IContactRepositoryItem DataObject
		{
			get
			{
				return base.DataObject;
			}

			set
			{
				base.DataObject = value;

				// Fix languageList connection
				this.languageList = new RenriVel.Collections.BindableList<string>(dataObject.LanguageList);
				this.languageList.CollectionChanged += new EventHandler<Collections.NotifyCollectionChangedEventArgs<string>>(languageList_CollectionChanged);
			}
		}

    /// <summary>
    /// Resolved on every read from the local accounts by the stored account id, so it reflects the
    /// account manager's current state.
    /// </summary>
    public override Accounts.IAccount Account
    {
      get { return Accounts.AccountManager.Instance.LocalAccounts.GetAccountById(dataObject.AccountId); }
    }

    public ContactType Type
    {
      get { return dataObject.Type; }
    }

    /// <summary>
    /// The setters in this class share one pattern. If the value is unchanged, nothing happens and
    /// no update is recorded. Otherwise BeginUpdate opens an update, the data object is changed,
    /// UpdateField names the storage field (here "class"), and EndUpdate closes it.
    /// </summary>
    public RenriVel.Schedule.ScheduleClass PrivacyClass
    {
      get { return dataObject.Class; }
      set
      {
        // object.Equals is used so that the comparison works whatever the ScheduleClass type is,
        // including null on either side.
        if (!object.Equals(dataObject.Class, value))
        {
          BeginUpdate();
          dataObject.Class = value;
          UpdateField(this, "class");
          EndUpdate();
        }
      }
    }

    public Gender Gender
    {
      get { return dataObject.Gender; }
      set
      {
        if (dataObject.Gender != value)
        {
          BeginUpdate();
          dataObject.Gender = value;
          UpdateField(this, "gender");
          EndUpdate();
        }
      }
    }
    /// <summary>
    /// Writes are recorded under the storage field "birthday"; the same value is also exposed as
    /// Due for the to-do view.
    /// </summary>
    public DateTime Birthday
    {
      get { return dataObject.Birthday; }
      set
      {
        if (dataObject.Birthday != value)
        {
          BeginUpdate();
          dataObject.Birthday = value;
          UpdateField(this, "birthday");
          EndUpdate();
        }
      }
    }
    /// <summary>
    /// Gets the names of contact
    /// </summary>
    public IContactName Name
    {
      get { return name; }
    }
    /// <summary>
    /// Gets or sets the fileAs-field.
    /// This field details how to display this contact e.g. <example>John &amp; Luise Smith</example>
    /// <remarks>
    /// This field is freely settable - it is not calculated
    /// </remarks>
    /// </summary>
    public string FileAs
    {
      // Compared through the property getter, which reads the same data object field, so repeating
      // an identical value records no "fileAs" update.
      get { return dataObject.FileAs; }
      set
      {
        if (this.FileAs != value)
        {
          BeginUpdate();
          dataObject.FileAs = value;
          UpdateField(this, "fileAs");
          EndUpdate();
        }
      }
    }
    /// <summary>
    /// The three mailing-list fields follow the same compare-then-record pattern, each under its
    /// own camel-case storage field name.
    /// </summary>
    public string ListSubscribe
    {
      get { return dataObject.ListSubscribe; }
      set
      {
        if (this.ListSubscribe != value)
        {
          BeginUpdate();
          dataObject.ListSubscribe = value;
          UpdateField(this, "listSubscribe");
          EndUpdate();
        }
      }
    }
    public string ListUnsubscribe
    {
      get { return dataObject.ListUnsubscribe; }
      set
      {
        if (this.ListUnsubscribe != value)
        {
          BeginUpdate();
          dataObject.ListUnsubscribe = value;
          UpdateField(this, "listUnsubscribe");
          EndUpdate();
        }
      }
    }
    public string ListHelp
    {
      get { return dataObject.ListHelp; }
      set
      {
        if (this.ListHelp != value)
        {
          BeginUpdate();
          dataObject.ListHelp = value;
          UpdateField(this, "listHelp");
          EndUpdate();
        }
      }
    }


    /// <summary>
    /// Created on first read and bound to this item, so additions and removals go through Add and
    /// Remove below.
    /// </summary>
    public ICollection<IContactEmail> Emails
    {
      get
      {
        if (this.emails == null)
        {
          this.emails = new ContactEmailCollection(this);
        }

        return this.emails;
      }
    }

    public ICollection<IContactHomepage> URIs
    {
      get
      {
        if (this.homepages == null)
        {
          this.homepages = new ContactHomepageCollection(this);
        }

        return this.homepages;
      }
    }

    /// <summary>
    /// Yields every URI whose purpose group, compared in upper case, is not one of the calendar,
    /// free/busy, member or photo groups. For example "URL_1" is returned, while "fburl_2" is left
    /// out because its group upper-cases to "FBURL".
    /// </summary>
    public IEnumerable<IContactHomepage> HomePageURLs
    {
      get
      {
        foreach (IContactHomepage homepage in URIs)
        {
          string group = getGroupFromPurpose(homepage.Purpose).ToUpperInvariant();
          if (group != "FBURL" &&
              group != "CALURI" &&
              group != "CALADRURI" &&
              group != "MEMBER" &&
              group != "PHOTO")
          {
            yield return homepage;
          }
        }
      }
    }
    /// <summary>
    /// Each of these filters the URIs by purpose group, case-insensitively, through getURLsByGroup.
    /// Because they are iterators, the filtering runs anew on every enumeration.
    /// </summary>
    public IEnumerable<IContactHomepage> FreeBusyURIs { get { return getURLsByGroup("FBURL"); } }
    public IEnumerable<IContactHomepage> CalendarRequestURIs { get { return getURLsByGroup("CALADRURI"); } }
    public IEnumerable<IContactHomepage> CalendarURIs { get { return getURLsByGroup("CALURI"); } }
    public IEnumerable<IContactHomepage> MemberURIs { get { return getURLsByGroup("MEMBER"); } }
    public IEnumerable<IContactHomepage> PhotoURIs { get { return getURLsByGroup("PHOTO"); } }

    /// <summary>
    /// Like Emails, the telephone, address and messenger collections are created on first read and
    /// are shared by the purpose-keyed helper properties further down.
    /// </summary>
    public ICollection<IContactTelephone> Telephones
    {
      get
      {
        if (this.telephones == null)
        {
          this.telephones = new ContactTelephoneCollection(this);
        }

        return this.telephones;
      }
    }

    public ICollection<IContactAddress> Addresses
    {
      get
      {
        if (this.addresses == null)
        {
          this.addresses = new ContactAddressCollection(this);
        }

        return this.addresses;
      }
    }

    public ICollection<IContactIM> InstantMessengers
    {
      get
      {
        if (this.instantMessengers == null)
        {
          this.instantMessengers = new ContactIMCollection(this);
        }

        return this.instantMessengers;
      }
    }
    #region Comment
    /// <summary>
    /// The free-text fields from here on use the compare-then-record setter pattern with the field
    /// names "comment", "description", "organization" and "title".
    /// </summary>
    public string Comment
    {
      get { return dataObject.Comment; }
      set
      {
        if (this.Comment != value)
        {
          BeginUpdate();
          dataObject.Comment = value;
          UpdateField(this, "comment");
          EndUpdate();
        }
      }
    }
    #endregion
    #region Description
    public string Description
    {
      get { return dataObject.Description; }
      set
      {
        if (this.Description != value)
        {
          BeginUpdate();
          dataObject.Description = value;
          UpdateField(this, "description");
          EndUpdate();
        }
      }
    }
    #endregion
    #region Organization
    public string Organization
    {
      get { return dataObject.Organization; }
      set
      {
        if (this.Organization != value)
        {
          BeginUpdate();
          dataObject.Organization = value;
          UpdateField(this, "organization");
          EndUpdate();
        }
      }
    }
    #endregion
    #region Title
    public string Title
    {
      get { return dataObject.Title; }
      set
      {
        if (this.Title != value)
        {
          BeginUpdate();
          dataObject.Title = value;
          UpdateField(this, "title");
          EndUpdate();
        }
      }
    }
    #endregion
    #region LanguageList
    /// <summary>
    /// Exposes the wrapper list itself; editing it records the change through the CollectionChanged
    /// handler rather than through a setter.
    /// </summary>
    public ICollection<string> LanguageList { get { return languageList; } }
    #endregion
    /// <summary>
    /// The getter clones the stored image while holding its lock, and the setter stores a clone, so
    /// callers never share an Image instance with the record. Unlike the other setters, this one
    /// records "avatar" even when the same image is assigned again.
    /// </summary>
    public Image Avatar
    {
      get
      {
        Image avatar = this.dataObject.Avatar;
        if (avatar == null)
        {
          return null;
        }
        lock (avatar)
        {
          return (Image)avatar.Clone();
        }
      }
      set
      {
        BeginUpdate();
        this.dataObject.Avatar = value == null ? null : (Image)value.Clone();
        UpdateField(this, "avatar");
        EndUpdate();
      }
    }
    /// <summary>
    /// Caption for the contact.
    /// </summary>
    private string InternalCaption
    {
      // Tries each source in turn and returns the first non-empty one: display name, file-as,
      // organization, then the primary email's name and finally its address. The first three are
      // trimmed. Returns null when all of them are empty, so callers can tell "no caption" apart
      // from a real value.
      get
      {
        if (!string.IsNullOrEmpty(this.Name.DisplayName))
        {
          return this.Name.DisplayName.Trim();
        }
        if (!string.IsNullOrEmpty(this.FileAs))
        {
          return this.FileAs.Trim();
        }
        if (!string.IsNullOrEmpty(this.Organization))
        {
          return this.Organization.Trim();
        }
        {
          // PrimaryEmail re-sorts the email list on every read, so it is read once here and
          // reused.
          RenriVel.Contact.IContactEmail primaryEmail = this.PrimaryEmail;
          IContactEmail email = primaryEmail;
          if (primaryEmail != null)
          {
            if (!string.IsNullOrEmpty(email.Email.Name))
            {
              return email.Email.Name;
            }

            if (email != null && !string.IsNullOrEmpty(email.Email.Address))
            {
              return email.Email.Address;
            }
          }
        }

        return null;
      }
    }

    public string Caption
    {
      // The fixed placeholder is added only for display; sorting by caption uses InternalCaption
      // with an empty-string fallback instead.
      get { return this.InternalCaption ?? "-Unnamed Contact-"; }
    }
    #region OriginalCard
    /// <summary>
    /// The card stored with the record, as it was imported; Card and GetCard(Version) build updated
    /// copies from it.
    /// </summary>
    public RenriVel.iCalendar.Card OriginalCard
    {
      get { return this.dataObject.Card; }
    }
    #endregion
    #region ComponentUid
    public string ComponentUid { get { return dataObject.ComponentUid; } }
    #endregion

    public RenriVel.iCalendar.Card Card
    {
      get { return GetCard(); }
    }

    /// <summary>
    /// When the owning item list's synchronizer is a CalDav contact synchronizer, the card comes
    /// from its payload. Otherwise a version 3.0 card is generated from the contact's fields.
    /// </summary>
    private RenriVel.iCalendar.Card GetCard()
    {
      CalDav.IContactItemSynchronizer synchronizer = this.Items != null ? this.Items.ItemSynchronizer as CalDav.IContactItemSynchronizer : null;
      if (synchronizer != null)
      {
        return synchronizer.GetPayload(this.Folder, dataObject);
      }

      return GetCard(new Version(3, 0));
    }

    /// <summary>
    /// Works on a clone of the stored card so that the stored original is not changed. When no card
    /// is stored, null is passed in and the result is whatever UpdateCardFromContact leaves in the
    /// reference. Convert options come from the synchronizer, or are zero when there is none.
    /// </summary>
    public RenriVel.iCalendar.Card GetCard(Version version)
    {
      CalDav.IContactItemSynchronizer synchronizer = this.Items != null ? this.Items.ItemSynchronizer as CalDav.IContactItemSynchronizer : null;
      ContactConvertOptions convertOptions = synchronizer != null ? synchronizer.GetContactConvertOptions() : 0;

      RenriVel.iCalendar.Card originalCard = dataObject.Card == null ? null : dataObject.Card.Clone() as RenriVel.iCalendar.Card;
      ContactConvert.UpdateCardFromContact(ref originalCard, this, version, convertOptions);
      return originalCard;
    }

    /// <summary>
    /// The assistant, manager, family and job fields from here down each record their camel-case
    /// field name when the value actually changes.
    /// </summary>
    public string AssistantsName
    {
      get { return dataObject.AssistantsName; }
      set
      {
        if (dataObject.AssistantsName != value)
        {
          BeginUpdate();
          dataObject.AssistantsName = value;
          UpdateField(this, "assistantsName");
          EndUpdate();
        }
      }
    }

    public string AssistantsPhone
    {
      get { return dataObject.AssistantsPhone; }
      set
      {
        if (dataObject.AssistantsPhone != value)
        {
          BeginUpdate();
          dataObject.AssistantsPhone = value;
          UpdateField(this, "assistantsPhone");
          EndUpdate();
        }
      }
    }

    public string ManagersName
    {
      get { return dataObject.ManagersName; }
      set
      {
        if (dataObject.ManagersName != value)
        {
          BeginUpdate();
          dataObject.ManagersName = value;
          UpdateField(this, "managersName");
          EndUpdate();
        }
      }
    }

    public string ManagersPhone
    {
      get { return dataObject.ManagersPhone; }
      set
      {
        if (dataObject.ManagersPhone != value)
        {
          BeginUpdate();
          dataObject.ManagersPhone = value;
          UpdateField(this, "managersPhone");
          EndUpdate();
        }
      }
    }

    public string ReferredBy
    {
      get { return dataObject.ReferredBy; }
      set
      {
        if (dataObject.ReferredBy != value)
        {
          BeginUpdate();
          dataObject.ReferredBy = value;
          UpdateField(this, "referredBy");
          EndUpdate();
        }
      }
    }

    public string Spouse
    {
      get { return dataObject.Spouse; }
      set
      {
        if (dataObject.Spouse != value)
        {
          BeginUpdate();
          dataObject.Spouse = value;
          UpdateField(this, "spouse");
          EndUpdate();
        }
      }
    }

    public string Children
    {
      get { return dataObject.Children; }
      set
      {
        if (dataObject.Children != value)
        {
          BeginUpdate();
          dataObject.Children = value;
          UpdateField(this, "children");
          EndUpdate();
        }
      }
    }

    /// <summary>
    /// DateTime comparison counts the full value including time, so resetting the same day with a
    /// different time still records "anniversary".
    /// </summary>
    public DateTime Anniversary
    {
      get { return dataObject.Anniversary; }
      set
      {
        if (dataObject.Anniversary != value)
        {
          BeginUpdate();
          dataObject.Anniversary = value;
          UpdateField(this, "anniversary");
          EndUpdate();
        }
      }
    }

    public string Hobbies
    {
      get { return dataObject.Hobbies; }
      set
      {
        if (dataObject.Hobbies != value)
        {
          BeginUpdate();
          dataObject.Hobbies = value;
          UpdateField(this, "hobbies");
          EndUpdate();
        }
      }
    }

    public string Department
    {
      get { return dataObject.Department; }
      set
      {
        if (dataObject.Department != value)
        {
          BeginUpdate();
          dataObject.Department = value;
          UpdateField(this, "department");
          EndUpdate();
        }
      }
    }

    /// <summary>
    /// Stamped with UTC time by the copying constructor. It can be set explicitly, unlike Updated,
    /// which is read-only here and is refreshed by Add, Modify and Remove.
    /// </summary>
    public DateTime Created
    {
      get { return dataObject.Created; }
      set
      {
        if (dataObject.Created != value)
        {
          BeginUpdate();
          dataObject.Created = value;
          UpdateField(this, "created");
          EndUpdate();
        }
      }
    }

    public DateTime Updated
    {
      get { return dataObject.Updated; }
    }

    public string Profession
    {
      get { return dataObject.Profession; }
      set
      {
        if (dataObject.Profession != value)
        {
          BeginUpdate();
          dataObject.Profession = value;
          UpdateField(this, "profession");
          EndUpdate();
        }
      }
    }

    public string Office
    {
      get { return dataObject.Office; }
      set
      {
        if (dataObject.Office != value)
        {
          BeginUpdate();
          dataObject.Office = value;
          UpdateField(this, "office");
          EndUpdate();
        }
      }
    }

    public string BankAccount
    {
      get { return dataObject.BankAccount; }
      set
      {
        if (dataObject.BankAccount != value)
        {
          BeginUpdate();
          dataObject.BankAccount = value;
          UpdateField(this, "bankAccount");
          EndUpdate();
        }
      }
    }

    /// <summary>
    /// Derived from the flag bit, not from the attachment count. The bit is set and cleared only by
    /// Add and Remove of attachment items.
    /// </summary>
    public bool HasAttachments
    {
      get { return ((this.Flags & ContactObjectFlags.HasAttachments) != 0); }
    }

    public override RenriVel.Categories.CategoryParentTypes CategoryParentType
    {
      get { return RenriVel.Categories.CategoryParentTypes.Contact; }
    }


    public ICollection<IAttachment> Attachments
    {
      get
      {
        if (attachments == null)
        {
          attachments = new AttachmentItemCollection<ContactItem, IContactRepositoryItem>(this);
        }

        return attachments;
      }
    }

    public AttachmentsItemType AttachmentsItemType
    {
      get { return AttachmentsItemType.Contact; }
    }


    /// <summary>
    /// Part of the to-do view: the summary is the display name, and setting it writes straight into
    /// the name object.
    /// </summary>
    public string Summary
    {
      get { return Name.DisplayName; }
      set { Name.DisplayName = value; }
    }

    /// <summary>
    /// The to-do due date is the birthday. Setting Due or Date2 throws NotSupportedException, and
    /// IsCompleted is always false with writes discarded.
    /// </summary>
    public DateTime Due
    {
      get { return Birthday; }
      set { throw new NotSupportedException(); }
    }
    public DateTime Date2
    {
      get { return DateTime.MinValue; }
      set { throw new NotSupportedException(); }
    }
    bool ITodoItem.DateOnly { get { return true; } }
    public bool IsCompleted
    {
      get { return false; }
      set { /* discard */ }
    }
    #endregion // Public Properties

    #region Protected Properties and Methods

    /// <summary>
    /// Any change that would flip the HasAttachments bit throws OperationException. For example,
    /// with the flags equal to HasAttachments, assigning zero throws, while toggling only other
    /// bits goes through SetFlags.
    /// </summary>
    public ContactObjectFlags Flags
    {
      get { return dataObject.Flags; }
      set
      {
        if (dataObject.Flags != value)
        {
          if ((dataObject.Flags & ContactObjectFlags.HasAttachments) !=
            (value & ContactObjectFlags.HasAttachments))
          {
            throw new MailExceptions.OperationException(
              RenriVel.Resources.Storage.Application.Contact.InvalidOperation);
          }

          SetFlags(value);
        }
      }
    }

    /// <summary>
    /// Copies the current emails and sorts the copy with the descending email comparer on every
    /// read, leaving the stored order untouched.
    /// </summary>
    protected IList<IContactEmail> SortedEmails
    {
      get
      {
        List<IContactEmail> emailList = new List<IContactEmail>(this.Emails);
        emailList.Sort(ContactEmailComparer.Descending);
        return emailList;
      }
    }

    /// <summary>
    /// Primary, secondary and tertiary are positions 0, 1 and 2 of the sorted copy, or null when
    /// there are fewer emails.
    /// </summary>
    public IContactEmail PrimaryEmail
    {
      get
      {
        IList<IContactEmail> sortedEmails = this.SortedEmails;
        return (sortedEmails.Count > 0) ? sortedEmails[0] : null;
      }
    }

    public IContactEmail SecondaryEmail
    {
      get
      {
        IList<IContactEmail> sortedEmails = this.SortedEmails;
        return (sortedEmails.Count > 1) ? sortedEmails[1] : null;
      }
    }

    public IContactEmail TertiaryEmail
    {
      get
      {
        IList<IContactEmail> sortedEmails = this.SortedEmails;
        return (sortedEmails.Count > 2) ? sortedEmails[2] : null;
      }
    }

    /// <summary>
    /// Returns the first sorted email whose purpose group is exactly "WORK". The match is
    /// case-sensitive, unlike getURLsByGroup, so "WORK_2" matches and "work_1" does not.
    /// </summary>
    public IContactEmail WorkEmail
    {
      get
      {
        IList<IContactEmail> sortedEmails = this.SortedEmails;
        foreach (IContactEmail email in sortedEmails)
        {
          if (getGroupFromPurpose(email.Purpose) == "WORK")
          {
            return email;
          }
        }
        return null;
      }
    }

    public IContactEmail HomeEmail
    {
      get
      {
        IList<IContactEmail> sortedEmails = this.SortedEmails;
        foreach (IContactEmail email in sortedEmails)
        {
          if (getGroupFromPurpose(email.Purpose) == "HOME")
          {
            return email;
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Simply the first messenger in collection order, or null when there are none.
    /// </summary>
    public IContactIM PrimaryIM
    {
      get
      {
        foreach (IContactIM im in this.InstantMessengers)
        {
          return im;
        }
        return null;
      }
    }

    /// <summary>
    /// Keeps the status with the strictly highest priority, so the first of several equal
    /// priorities wins. If no status scores above zero, the result stays Unknown.
    /// </summary>
    public RenriVel.IM.OnlineStatus HighestIMOnlineStatus
    {
      get
      {
        OnlineStatus status = OnlineStatus.Unknown;
        int priority = 0;

        foreach (IContactIM im in this.InstantMessengers)
        {
          int p = RenriVel.IM.Common.GetOnlineStatusPriority(im.Status);
          if (p > priority)
          {
            priority = p;
            status = im.Status;
          }
        }

        return status;
      }
    }


    /// <summary>
    /// Only the exact purpose "FBURL_1" is used. Without it, a default FreebusyInfo is returned
    /// rather than null.
    /// </summary>
    public Schedule.Freebusy.IFreebusyInfo FreebusyInformation
    {
      get
      {
        foreach (IContactHomepage homepage in this.URIs)
        {
          if (homepage.Purpose == "FBURL_1")
          {
            return new Schedule.Freebusy.FreebusyInfo(homepage.Url);
          }
        }

        return new Schedule.Freebusy.FreebusyInfo();
      }
    }

    /// <summary>
    /// Writes the flags without the HasAttachments guard in the Flags setter; the attachment
    /// branches of Add and Remove use it to keep that bit in step.
    /// </summary>
    protected void SetFlags(
      ContactObjectFlags flags)
    {
      BeginUpdate();

      dataObject.Flags = flags;
      UpdateField(this, "flags");

      EndUpdate();
    }

    /// <summary>
    /// Any change to the language list is recorded as one "languageList" field update; the event
    /// arguments are not inspected.
    /// </summary>
    private void languageList_CollectionChanged(object sender, RenriVel.Collections.NotifyCollectionChangedEventArgs<string> e)
    {
      BeginUpdate();

      UpdateField(this, "languageList");

      EndUpdate();
    }
    #endregion // Protected Properties and Methods

    #region Parent member overrides

    /// <summary>
    /// Updates coming from the contact's name object are answered true here without consulting the
    /// base class; all other objects get the base decision.
    /// </summary>
    protected override bool ModifyThisObject(ItemUpdateAction action)
    {
      if (action.UpdatedObject is ContactName)
      {
        return true;
      }

      return base.ModifyThisObject(action);
    }

    protected override void Modify(ItemUpdateAction action)
    {
      // Presence changes that touch only a messenger's "status" field do not bump Updated. Every
      // other modification stamps Updated with UTC now before the child row is written.
      if (!(action.UpdatedObject is ContactIM && action.Fields.Count <= 1 && action.Fields[0] == "status"))
      {
        dataObject.Updated = DateTime.UtcNow;
        UpdateField(this, "updated");	// This is done instead of base.ModifyThisObject();
      }
      
      // Update child objects
      if (action.UpdatedObject is ContactEmail)
      {
        // Each child type is written through the matching repository call, with a one-element
        // array and the changed field list. When no contact repository is available, only the
        // timestamp update above takes effect.
        if (this.ContactRepository != null)
        {
          this.ContactRepository.ModifyEmail(
            dataObject,
            new RenriVel.Storage.Data.ContactEmail[] { (action.UpdatedObject as ContactEmail).dataObject },
            action.Fields);
        }
      }
      else if (action.UpdatedObject is ContactAddress)
      {
        if (this.ContactRepository != null)
        {
          this.ContactRepository.ModifyAddress(
            dataObject,
            new RenriVel.Storage.Data.ContactAddress[] { (action.UpdatedObject as ContactAddress).dataObject },
            action.Fields);
        }
      }
      else if (action.UpdatedObject is ContactTelephone)
      {
        if (this.ContactRepository != null)
        {
          this.ContactRepository.ModifyTelephone(
            dataObject,
            new RenriVel.Storage.Data.ContactTelephone[] { (action.UpdatedObject as ContactTelephone).dataObject },
            action.Fields);
        }
      }
      else if (action.UpdatedObject is ContactHomepage)
      {
        if (this.ContactRepository != null)
        {
          this.ContactRepository.ModifyHomepage(
            dataObject,
            new RenriVel.Storage.Data.ContactHomepage[] { (action.UpdatedObject as ContactHomepage).dataObject },
            action.Fields);
        }
      }
      else if (action.UpdatedObject is ContactIM)
      {
        if (this.ContactRepository != null)
        {
          this.ContactRepository.ModifyIM(
            dataObject,
            new RenriVel.Storage.Data.ContactIM[] { (action.UpdatedObject as ContactIM).dataObject },
            action.Fields);
        }
      }
      else if (action.UpdatedObject is AttachmentItem<ContactItem, IContactRepositoryItem>)
      {
        ((AttachmentItem<ContactItem, IContactRepositoryItem>)action.UpdatedObject).Modify(action);
      }
      else
      {
        // Anything that is not a known child type is handled by the base class.
        base.Modify(action);
      }
    }

    protected override void Add(ItemUpdateAction action)
    {
      // Updated is stamped for every add, including additions handled by the base class.
      dataObject.Updated = DateTime.UtcNow;
      UpdateField(this, "updated");	// This is done instead of base.Add();

      // Add/update child objects
      if (action.UpdatedObject is ContactEmail)
      {
        ContactEmail email = action.UpdatedObject as ContactEmail;
        // The data object returns the stored form of the new email. The wrapper is re-pointed at
        // it and attached to this item, so later Modify calls find the stored row.
        IEnumerable<RenriVel.Storage.Data.ContactEmail> modEmails = dataObject.AddEmail(new RenriVel.Storage.Data.ContactEmail[] { email.dataObject });

        foreach (RenriVel.Storage.Data.ContactEmail modEmail in modEmails)
        {
          email.dataObject = modEmail;
          email.parentItem = this;
        }
      }
      else if (action.UpdatedObject is ContactAddress)
      {
        ContactAddress address = action.UpdatedObject as ContactAddress;
        IEnumerable<RenriVel.Storage.Data.ContactAddress> modAddresses = dataObject.AddAddress(new RenriVel.Storage.Data.ContactAddress[] { address.dataObject });

        foreach (RenriVel.Storage.Data.ContactAddress modAddress in modAddresses)
        {
          address.dataObject = modAddress;
          address.parentItem = this;
        }
      }
      else if (action.UpdatedObject is ContactTelephone)
      {
        ContactTelephone telephone = action.UpdatedObject as ContactTelephone;
        IEnumerable<RenriVel.Storage.Data.ContactTelephone> modTelephones = dataObject.AddTelephone(new RenriVel.Storage.Data.ContactTelephone[] { telephone.dataObject });

        foreach (RenriVel.Storage.Data.ContactTelephone modTelephone in modTelephones)
        {
          telephone.dataObject = modTelephone;
          telephone.parentItem = this;
        }
      }
      else if (action.UpdatedObject is ContactHomepage)
      {
        ContactHomepage homepage = action.UpdatedObject as ContactHomepage;
        IEnumerable<RenriVel.Storage.Data.ContactHomepage> modHomepages = dataObject.AddHomepage(new RenriVel.Storage.Data.ContactHomepage[] { homepage.dataObject });

        foreach (RenriVel.Storage.Data.ContactHomepage modHomepage in modHomepages)
        {
          homepage.dataObject = modHomepage;
          homepage.parentItem = this;
        }
      }
      else if (action.UpdatedObject is ContactIM)
      {
        ContactIM im = action.UpdatedObject as ContactIM;
        IEnumerable<RenriVel.Storage.Data.ContactIM> modIms = dataObject.AddIM(new RenriVel.Storage.Data.ContactIM[] { im.dataObject });

        foreach (RenriVel.Storage.Data.ContactIM modIm in modIms)
        {
          im.dataObject = modIm;
          im.parentItem = this;
          // A newly added messenger takes its current presence status from the IM manager.
          im.Status = IM.IMManager.Instance.GetItemStatus(im).Status;
        }
      }
      else if (action.UpdatedObject is AttachmentItem<ContactItem, IContactRepositoryItem>)
      {
        // Reading Attachments ensures the attachment collection exists before the field is used on
        // the next line.
        ICollection<IAttachment> ais = this.Attachments;
        attachments.AddAttachment(action);
        // Goes through SetFlags because the Flags setter refuses changes to the HasAttachments
        // bit.
        this.SetFlags(Flags | ContactObjectFlags.HasAttachments);
      }
      else
      {
        base.Add(action);
      }
    }

    protected override void Remove(ItemUpdateAction action)
    {
      // As in Add, Updated is stamped before dispatching, for every kind of removal.
      dataObject.Updated = DateTime.UtcNow;
      UpdateField(this, "updated");	// This is done instead of base.Remove();

      // Add/update child objects
      if (action.UpdatedObject is ContactEmail)
      {
        ContactEmail email = action.UpdatedObject as ContactEmail;
        // The row is removed from the data object first; then a collection that has already been
        // built is told to drop its wrapper for that data object.
        dataObject.RemoveEmail(new RenriVel.Storage.Data.ContactEmail[] { email.dataObject });
        if (emails != null)
        {
          emails.DependentObjectRemoved(email.dataObject);
        }
      }
      else if (action.UpdatedObject is ContactAddress)
      {
        ContactAddress address = action.UpdatedObject as ContactAddress;
        dataObject.RemoveAddress(new RenriVel.Storage.Data.ContactAddress[] { address.dataObject });
        if (addresses != null)
        {
          addresses.DependentObjectRemoved(address.dataObject);
        }
      }
      else if (action.UpdatedObject is ContactTelephone)
      {
        ContactTelephone telephone = action.UpdatedObject as ContactTelephone;
        dataObject.RemoveTelephone(new RenriVel.Storage.Data.ContactTelephone[] { telephone.dataObject });
        if (telephones != null)
        {
          telephones.DependentObjectRemoved(telephone.dataObject);
        }
      }
      else if (action.UpdatedObject is ContactHomepage)
      {
        ContactHomepage homepage = action.UpdatedObject as ContactHomepage;
        dataObject.RemoveHomepage(new RenriVel.Storage.Data.ContactHomepage[] { homepage.dataObject });
        if (homepages != null)
        {
          homepages.DependentObjectRemoved(homepage.dataObject);
        }
      }
      else if (action.UpdatedObject is ContactIM)
      {
        ContactIM im = action.UpdatedObject as ContactIM;
        dataObject.RemoveIM(new RenriVel.Storage.Data.ContactIM[] { im.dataObject });
        if (instantMessengers != null)
        {
          instantMessengers.DependentObjectRemoved(im.dataObject);
        }
      }
      else if (action.UpdatedObject is AttachmentItem<ContactItem, IContactRepositoryItem>)
      {
        ICollection<IAttachment> ais = this.Attachments;
        attachments.RemoveAttachment(action);
        // The HasAttachments bit is cleared only once the last attachment has gone; removing one
        // of several leaves it set.
        if (attachments.Count == 0)
        {
          SetFlags(Flags & (~ContactObjectFlags.HasAttachments));
        }
      }
			else
			{
				base.Remove(action);
			}
		}

    /// <summary>
    /// Two contact items are equal only when both their storage Oid and their ComponentUid match.
    /// Comparison with any other type falls back to the base class.
    /// </summary>
    public override bool Equals(object obj)
    {
      ContactItem c = obj as ContactItem;
      if (null != c)
      {
        bool result = dataObject.Oid.Equals(c.dataObject.Oid);
        if (result)
        {
          result = this.ComponentUid.Equals(c.ComponentUid);
        }
        return result;
      }
      return base.Equals(obj);
    }

    public override int GetHashCode()
    {
      // Items that are equal share an Oid, so hashing on the Oid alone keeps the hash consistent
      // with Equals. The value is cast down to int.
      return (int)dataObject.Oid;
    }

    #endregion // Parent member overrides

    #region Static methods and properties

    /// <summary>
    /// Looks up the record by Oid, resolves its folder and asks that folder's contact list to build
    /// the item object. Returns null when either the record or the folder is missing.
    /// </summary>
    public static IContact FindContactById(ulong id)
    {
      IContactRepositoryItem item = RepositoryFactory.ContactRepository.FindByOid(id);
      if (item != null)
      {
        Folder folder = Folder.GetFolderObjectByOid(item.FolderId);
        if (folder != null)
        {
          return folder.ContactItems.CreateItemObject(item);
        }
      }

      return null;
    }

    /// <summary>
    /// Finds the contact that owns the messenger with this Oid, rebuilds the contact and returns
    /// the matching messenger wrapper. Returns null when nothing along the way is found.
    /// </summary>
    public static IContactIM FindContactIMById(ulong id)
    {
      IContactRepositoryItem item = RepositoryFactory.ContactRepository.FindContactByIMId(id);
      if (item != null)
      {
        Folder folder = Folder.GetFolderObjectByOid(item.FolderId);
        if (folder != null)
        {
          ContactItem contact = folder.ContactItems.CreateItemObject(item);
          foreach (ContactIM im in contact.InstantMessengers)
          {
            if (im.dataObject.Oid == id)
            {
              return im;
            }
          }
        }
      }

      return null;
    }

    public static bool IsUinInContactList(string uin)
    {
      // Any() stops at the first yielded match, so only the contacts up to the first hit are
      // rebuilt.
      return FindContactIMBySpecificUin(uin).Any();
    }

    /// <summary>
    /// Repository matches are copied into a list first, then each contact is rebuilt and its
    /// messengers are filtered by exact SpecificUin equality. Being an iterator, nothing runs until
    /// the result is enumerated.
    /// </summary>
    public static IEnumerable<ContactIM> FindContactIMBySpecificUin(string uin)
    {
      List<IContactRepositoryItem> foundContacts = new List<IContactRepositoryItem>(RepositoryFactory.ContactRepository.FindContactBySpecificUin(uin));
      foreach (IContactRepositoryItem repositoryItem in foundContacts)
      {
        if (repositoryItem != null)
        {
          Folder folder = Folder.GetFolderObjectByOid(repositoryItem.FolderId);
          if (folder != null)
          {
            ContactItem item = folder.ContactItems.CreateItemObject(repositoryItem);
            foreach (ContactIM contactIM in item.InstantMessengers)
            {
              if (contactIM.SpecificUin == uin)
              {
                yield return contactIM;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Same search, but only contacts whose resolved folder is the given folder are rebuilt and
    /// scanned.
    /// </summary>
    public static IEnumerable<ContactIM> FindContactIMBySpecificUin(string uin, Folder searchFolder)
    {
      List<IContactRepositoryItem> foundContacts = new List<IContactRepositoryItem>(RepositoryFactory.ContactRepository.FindContactBySpecificUin(uin));
      foreach (IContactRepositoryItem repositoryItem in foundContacts)
      {
        if (repositoryItem != null)
        {
          Folder folder = Folder.GetFolderObjectByOid(repositoryItem.FolderId);
          if (folder != null && folder == searchFolder)
          {
            ContactItem item = folder.ContactItems.CreateItemObject(repositoryItem);
            foreach (ContactIM contactIM in item.InstantMessengers)
            {
              if (contactIM.SpecificUin == uin)
              {
                yield return contactIM;
              }
            }
          }
        }
      }
    }    

    /// <summary>
    /// Runs a case-insensitive equality query on the "address" field over a filtered view of all
    /// items, and yields each contact it contains, lazily.
    /// </summary>
    public static IEnumerable<ContactItem> FindContactByEmail(string email)
    {
      Folder searchFolder =
        Folder.AllItems.CreateFilteredFolder(
          new Query.QueryDefinition(
            new Query.FieldQuery(
              "address",
              email,
              Query.FieldQuery.QueryMatchType.EqualsIgnoreCase)));

      foreach (ContactItem item in searchFolder.ContactItems)
      {
        yield return item;
      }
    }

    /// <summary>
    /// Assigns a new "urn:uuid:" identifier straight to the data object, without BeginUpdate or
    /// UpdateField, so no field update is recorded for it.
    /// </summary>
    public void ResetUid()
    {
      dataObject.ComponentUid = "urn:uuid:" + Guid.NewGuid().ToString();
    }
    #endregion // Static methods and properties

    #region Overrides

    /// <summary>
    /// A null sort field sorts by Oid. Text fields are lowercased with the invariant culture so
    /// that ordering ignores case. Dates are returned as is, except Birthday, which goes through
    /// the field's localization callback. A field not listed here throws NotImplementedException.
    /// </summary>
    public override IComparable GetKeyFromObject(Query.SortField field)
    {
      if (field == null)
      {
        return (long)this.DataObject.Oid;
      }
      else if (field.Expression == ContactSort.HasAttachments.Expression)
      {
        // Yields the masked bit as a number, so contacts with attachments sort on one side and
        // contacts without on the other.
        return (long)(this.Flags & ContactObjectFlags.HasAttachments);
      }
      else if (field.Expression == ContactSort.Gender.Expression)
      {
        return (long)this.Gender;
      }
      else if (field.Expression == ContactSort.Type.Expression)
      {
        return (long)this.Type;
      }
      else if (field.Expression == ContactSort.Birthday.Expression)
      {
        return field.LocalizationCallback(this.Birthday);
      }
      else if (field.Expression == ContactSort.Salutation.Expression)
      {
        return this.Name.Salutation.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.FirstName.Expression)
      {
        return this.Name.FirstName.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.MiddleName.Expression)
      {
        return this.Name.MiddleName.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.LastName.Expression)
      {
        return this.Name.LastName.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Suffix.Expression)
      {
        return this.Name.Suffix.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.DisplayName.Expression)
      {
        return this.Name.DisplayName.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.NickName.Expression)
      {
        return this.Name.NickName.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Initials.Expression)
      {
        return this.Name.Initials.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.FileAs.Expression)
      {
        return this.FileAs.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.ListSubscribe.Expression)
      {
        return this.ListSubscribe.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.ListUnsubscribe.Expression)
      {
        return this.ListUnsubscribe.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.ListHelp.Expression)
      {
        return this.ListHelp.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Comment.Expression)
      {
        return this.Comment.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Description.Expression)
      {
        return this.Description.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Organization.Expression)
      {
        return this.Organization.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Title.Expression)
      {
        return this.Title.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Languages.Expression)
      {
        // Sorts on the comma-joined text built by the Languages property.
        return this.Languages.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Prefix.Expression)
      {
        return this.Name.Prefix.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.AssistantsName.Expression)
      {
        return this.AssistantsName.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.AssistantsPhone.Expression)
      {
        return this.AssistantsPhone.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.ManagersName.Expression)
      {
        return this.ManagersName.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.ManagersPhone.Expression)
      {
        return this.ManagersPhone.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.ReferredBy.Expression)
      {
        return this.ReferredBy.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Spouse.Expression)
      {
        return this.Spouse.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Children.Expression)
      {
        return this.Children.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Anniversary.Expression)
      {
        return this.Anniversary;
      }
      else if (field.Expression == ContactSort.Hobbies.Expression)
      {
        return this.Hobbies.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Department.Expression)
      {
        return this.Department.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Created.Expression)
      {
        return this.Created;
      }
      else if (field.Expression == ContactSort.Updated.Expression)
      {
        return this.Updated;
      }
      else if (field.Expression == ContactSort.Profession.Expression)
      {
        return this.Profession.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Office.Expression)
      {
        return this.Office.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.BankAccount.Expression)
      {
        return this.BankAccount.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.MobilePhone.Expression)
      {
        return this.MobilePhone.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.WorkPhone.Expression)
      {
        return this.WorkPhone.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.WorkPhone2.Expression)
      {
        return this.WorkPhone2.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Fax.Expression)
      {
        return this.FaxWork.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.CarPhone.Expression)
      {
        return this.CarPhone.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.CompanyPhone.Expression)
      {
        return this.CompanyPhone.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.HomePhone.Expression)
      {
        return this.HomePhone.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.HomePhone2.Expression)
      {
        return this.HomePhone2.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.HomeFax.Expression)
      {
        return this.HomeFax.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.OtherPhone.Expression)
      {
        return this.OtherPhone.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Email1Address.Expression)
      {
        return this.Email1Address.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Email1DisplayAs.Expression)
      {
        return this.Email1DisplayAs.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Email2Address.Expression)
      {
        return this.Email2Address.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Email2DisplayAs.Expression)
      {
        return this.Email2DisplayAs.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Email3Address.Expression)
      {
        return this.Email3Address.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Email3DisplayAs.Expression)
      {
        return this.Email3DisplayAs.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.WorkAddressMailingName.Expression)
      {
        // WorkAddress and the other address properties always return an object; the virtual
        // address returns empty strings when no such address exists.
        return this.WorkAddress.MailingName.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.WorkAddressStreet.Expression)
      {
        return this.WorkAddress.Street.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.WorkAddressCity.Expression)
      {
        return this.WorkAddress.City.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.WorkAddressZip.Expression)
      {
        return this.WorkAddress.Zip.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.WorkAddressCounty.Expression)
      {
        return this.WorkAddress.County.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.WorkAddressCountry.Expression)
      {
        return this.WorkAddress.Country.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.HomeAddressMailingName.Expression)
      {
        return this.HomeAddress.MailingName.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.HomeAddressStreet.Expression)
      {
        return this.HomeAddress.Street.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.HomeAddressCity.Expression)
      {
        return this.HomeAddress.City.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.HomeAddressZip.Expression)
      {
        return this.HomeAddress.Zip.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.HomeAddressCounty.Expression)
      {
        return this.HomeAddress.County.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.HomeAddressCountry.Expression)
      {
        return this.HomeAddress.Country.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.OtherAddressMailingName.Expression)
      {
        return this.OtherAddress.MailingName.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.OtherAddressStreet.Expression)
      {
        return this.OtherAddress.Street.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.OtherAddressCity.Expression)
      {
        return this.OtherAddress.City.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.OtherAddressZip.Expression)
      {
        return this.OtherAddress.Zip.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.OtherAddressCounty.Expression)
      {
        return this.OtherAddress.County.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.OtherAddressCountry.Expression)
      {
        return this.OtherAddress.Country.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.AIM.Expression)
      {
        return this.AIM.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.GaduGadu.Expression)
      {
        return this.GaduGadu.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.GoogleTalk.Expression)
      {
        return this.GoogleTalk.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.ICQ.Expression)
      {
        return this.ICQ.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.IRC.Expression)
      {
        return this.IRC.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Jabber.Expression)
      {
        return this.Jabber.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.MSN.Expression)
      {
        return this.MSN.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Skype.Expression)
      {
        return this.Skype.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Yahoo.Expression)
      {
        return this.Yahoo.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.OtherIM.Expression)
      {
        return this.OtherIM.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.WebPage.Expression)
      {
        return this.WebPage.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.WebPage2.Expression)
      {
        return this.WebPage2.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.WebPage3.Expression)
      {
        return this.WebPage3.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.FreeBusyURL.Expression)
      {
        return this.FreeBusyURL.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.CalendarURI.Expression)
      {
        return this.CalendarURI.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.CalendarRequestURI.Expression)
      {
        return this.CalendarRequestURI.ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.Caption.Expression)
      {
        // Uses an empty string where Caption would show its placeholder, so contacts without a
        // caption sort together.
        return (this.InternalCaption ?? string.Empty).ToLowerInvariant();
      }
      else if (field.Expression == ContactSort.PrimaryEmail.Expression)
      {
        if (this.PrimaryEmail == null)
        {
          return null;
        }
        else
        {
          // Contacts without a primary email get a null key; otherwise the key is the address in
          // its encoded string form.
          return this.PrimaryEmail.Email.ToEncodedString();
        }
      }
      else if (field.Expression == ContactSort.Folder.Expression)
      {
        return FolderSort.GetFolderSortKey(this.Folder);
      }
      else if (field.Expression == ContactSort.Category.Expression)
      {
        return RenriVel.Storage.Application.Categories.CategorySort.GetCategorySortKey(this.Categories);
      }
      else if (field.Expression == ContactSort.IMGroup.Expression)
      {
        // Contacts without messengers get an empty key; otherwise the key is the group of the
        // first messenger.
        if (this.InstantMessengers.Count == 0)
        {
          return string.Empty;
        }
        else
        {
          return this.PrimaryIM.Group;
        }
      }
      else
      {
        throw new NotImplementedException();
      }
    }

    #endregion

    #region Protected contact field util methods

    /// <summary>
    /// Matches the purpose group case-insensitively, for example "CALURI_1" and "caluri_2" both
    /// match "CALURI".
    /// </summary>
    protected IEnumerable<IContactHomepage> getURLsByGroup(string group)
    {
      foreach (IContactHomepage homepage in URIs)
      {
        if (getGroupFromPurpose(homepage.Purpose).Equals(group, StringComparison.InvariantCultureIgnoreCase))
        {
          yield return homepage;
        }
      }
    }

    /// <summary>
    /// Strips everything from the last underscore onward: "WORK_1" gives "WORK", "FAXWORK_1" gives
    /// "FAXWORK", and "PRIMARY" is returned unchanged. The purpose must not be null.
    /// </summary>
    protected static string getGroupFromPurpose(string purpose)
    {
      int idx = purpose.LastIndexOf('_');

      if (idx != -1)
      {
        purpose = purpose.Substring(0, idx);
      }

      return purpose;
    }

    #endregion

    #region Virtual contact addresses

    /// <summary>
    /// Answers for an address purpose that the contact may not have yet. Reads forward to the real
    /// address with that purpose, or return empty values. Writing a non-empty value creates the
    /// real address first and then writes into it.
    /// </summary>
    private class VirtualContactAddress : IContactAddress
    {
      private ContactItem item;
      private string purpose;
      /// <summary>
      /// Keeps the last address this wrapper created; the lookups themselves always go back to the
      /// item's address collection.
      /// </summary>
      private IContactAddress createdAddress;

      public VirtualContactAddress(ContactItem item, string purpose)
      {
        this.item = item;
        this.purpose = purpose;
      }

      /// <summary>
      /// With create set, a missing address is added with empty fields. It is marked primary only
      /// when the contact has no addresses yet. The lookup then runs again, so the caller gets the
      /// object as the collection now holds it.
      /// </summary>
      private IContactAddress GetAddress(bool create)
      {
        foreach (IContactAddress address in item.Addresses)
        {
          if (address.Purpose == purpose)
          {
            return address;
          }
        }

        if (create)
        {
          this.createdAddress = new RenriVel.Contact.ContactAddress(
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            purpose,
            string.Empty,
            string.Empty,
            item.Addresses.Count == 0);

          item.Addresses.Add(this.createdAddress);

          return GetAddress(false);
        }

        return null;
      }

      #region IContactAddress Members

      public string City
      {
        get
        {
          IContactAddress address = GetAddress(false);
          if (address != null)
          {
            return address.City;
          }
          return string.Empty;
        }

        set
        {
          // Empty or null values are ignored, so this setter never creates an address and never
          // clears an existing field. The same applies to every string setter below.
          if (!string.IsNullOrEmpty(value))
          {
            GetAddress(true).City = value;
          }
        }
      }

      public string Country
      {
        get
        {
          IContactAddress address = GetAddress(false);
          if (address != null)
          {
            return address.Country;
          }
          return string.Empty;
        }

        set
        {
          if (!string.IsNullOrEmpty(value))
          {
            GetAddress(true).Country = value;
          }
        }
      }

      public string County
      {
        get
        {
          IContactAddress address = GetAddress(false);
          if (address != null)
          {
            return address.County;
          }
          return string.Empty;
        }

        set
        {
          if (!string.IsNullOrEmpty(value))
          {
            GetAddress(true).County = value;
          }
        }
      }

      public string Description
      {
        get
        {
          IContactAddress address = GetAddress(false);
          if (address != null)
          {
            return address.Description;
          }
          return string.Empty;
        }

        set
        {
          if (!string.IsNullOrEmpty(value))
          {
            GetAddress(true).Description = value;
          }
        }
      }

      public string MailingName
      {
        get
        {
          IContactAddress address = GetAddress(false);
          if (address != null)
          {
            return address.MailingName;
          }
          return string.Empty;
        }

        set
        {
          if (!string.IsNullOrEmpty(value))
          {
            GetAddress(true).MailingName = value;
          }
        }
      }

      public string Purpose
      {
        get
        {
          IContactAddress address = GetAddress(false);
          if (address != null)
          {
            return address.Purpose;
          }
          return string.Empty;
        }

        set
        {
          if (!string.IsNullOrEmpty(value))
          {
            // Changing the purpose moves the real address out of this wrapper's reach, because
            // later lookups still search for the original purpose.
            GetAddress(true).Purpose = value;
          }
        }
      }

      public string Street
      {
        get
        {
          IContactAddress address = GetAddress(false);
          if (address != null)
          {
            return address.Street;
          }
          return string.Empty;
        }

        set
        {
          if (!string.IsNullOrEmpty(value))
          {
            GetAddress(true).Street = value;
          }
        }
      }

      public string Zip
      {
        get
        {
          IContactAddress address = GetAddress(false);
          if (address != null)
          {
            return address.Zip;
          }
          return string.Empty;
        }

        set
        {
          if (!string.IsNullOrEmpty(value))
          {
            GetAddress(true).Zip = value;
          }
        }
      }

      public string GEO
      {
        get
        {
          IContactAddress address = GetAddress(false);
          if (address != null)
          {
            return address.GEO;
          }
          return string.Empty;
        }

        set
        {
          if (!string.IsNullOrEmpty(value))
          {
            GetAddress(true).GEO = value;
          }
        }
      }

      public bool IsPrimary
      {
        get
        {
          IContactAddress address = GetAddress(false);
          if (address != null)
          {
            return address.IsPrimary;
          }
          // With no real address, the virtual one reports itself primary exactly when the contact
          // has no addresses, matching what creation would produce.
          return item.Addresses.Count == 0;
        }

        set
        {
          // Unlike the string setters, this always creates the address, even when setting false.
          GetAddress(true).IsPrimary = value;
        }
      }


      public bool IsEmpty()
      {
        IContactAddress address = GetAddress(false);
        if (address != null)
        {
          return address.IsEmpty();
        }
        return true;
      }

      #endregion
    }

    #endregion

    #region Virtual contact telephones

    /// <summary>
    /// Each phone helper is bound to one fixed purpose string; lookups and writes match that
    /// purpose exactly, without case folding or grouping.
    /// </summary>
    public string HomePhone
    {
      get { return GetTelephone("HOME_1"); }
      set { SetTelephone("HOME_1", value); }
    }

    public string HomePhone2
    {
      get { return GetTelephone("HOME_2"); }
      set { SetTelephone("HOME_2", value); }
    }

    public string WorkPhone
    {
      get { return GetTelephone("WORK_1"); }
      set { SetTelephone("WORK_1", value); }
    }

    public string WorkPhone2
    {
      get { return GetTelephone("WORK_2"); }
      set { SetTelephone("WORK_2", value); }
    }

    public string MobilePhone
    {
      get { return GetTelephone("CELL_1"); }
      set { SetTelephone("CELL_1", value); }
    }

    public string FaxWork
    {
      get { return GetTelephone("FAXWORK_1"); }
      set { SetTelephone("FAXWORK_1", value); }
    }

    public string HomeFax
    {
      get { return GetTelephone("FAXHOME_1"); }
      set { SetTelephone("FAXHOME_1", value); }
    }

    public string CarPhone
    {
      get { return GetTelephone("CAR_1"); }
      set { SetTelephone("CAR_1", value); }
    }

    public string CompanyPhone
    {
      get { return GetTelephone("COMPANY_1"); }
      set { SetTelephone("COMPANY_1", value); }
    }

    public string OtherPhone
    {
      get { return GetTelephone("OTHER_1"); }
      set { SetTelephone("OTHER_1", value); }
    }

    /// <summary>
    /// Returns the number of the first phone with exactly this purpose, or an empty string when
    /// none matches.
    /// </summary>
    private string GetTelephone(string purpose)
    {
      foreach (IContactTelephone phone in this.Telephones)
      {
        if (phone.Purpose == purpose)
        {
          return phone.Telephone;
        }
      }
      return string.Empty;
    }

    /// <summary>
    /// A non-empty value updates the matching phone or adds a new one. An empty value removes the
    /// matching phone and does nothing when there is none.
    /// </summary>
    private void SetTelephone(string purpose, string telephone)
    {
      IContactTelephone phone = null;
      foreach (IContactTelephone t in this.Telephones)
      {
        if (t.Purpose == purpose)
        {
          phone = t;
          break;
        }
      }

      if (phone == null)
      {
        if (!string.IsNullOrEmpty(telephone))
        {
          // The new phone is marked primary only when the contact has no phones yet. The field can
          // be read directly here because the Telephones getter in the loop above has already
          // created it.
          this.Telephones.Add(
            new RenriVel.Contact.ContactTelephone(
              string.Empty,
              telephone,
              string.Empty,
              purpose,
              string.Empty,
              this.telephones.Count == 0));
        }
      }
      else
      {
        if (!string.IsNullOrEmpty(telephone))
        {
          phone.Telephone = telephone;
        }
        else
        {
          this.Telephones.Remove(phone);
        }
      }
    }

    #endregion

    #region Virtual contact emails

    /// <summary>
    /// The numbered email helpers match exact purposes "EMAIL_1" to "EMAIL_3". They are separate
    /// from Primary, Secondary and Tertiary, which go by sorted position instead.
    /// </summary>
    public string Email1Address
    {
      get { return GetEmail("EMAIL_1"); }
      set { SetEmail("EMAIL_1", value); }
    }

    public string Email1DisplayAs
    {
      get { return GetEmailDisplayAs("EMAIL_1"); }
      set { SetEmailDisplayAs("EMAIL_1", value); }
    }

    public string Email2Address
    {
      get { return GetEmail("EMAIL_2"); }
      set { SetEmail("EMAIL_2", value); }
    }

    public string Email2DisplayAs
    {
      get { return GetEmailDisplayAs("EMAIL_2"); }
      set { SetEmailDisplayAs("EMAIL_2", value); }
    }

    public string Email3Address
    {
      get { return GetEmail("EMAIL_3"); }
      set { SetEmail("EMAIL_3", value); }
    }

    public string Email3DisplayAs
    {
      get { return GetEmailDisplayAs("EMAIL_3"); }
      set { SetEmailDisplayAs("EMAIL_3", value); }
    }

    public string HomeEmailAddress
    {
      get
      {
        IContactEmail homeEmail = this.HomeEmail;
        if (homeEmail != null)
        {
          return homeEmail.Email.Address;
        }
        return string.Empty;
      }
      // Writes go to the purpose of the existing home-group email, or to "HOME_1" when there is
      // none.
      set
      {
        IContactEmail homeEmail = this.HomeEmail;
        if (homeEmail != null)
        {
          SetEmail(homeEmail.Purpose, value);
        }
        else
        {
          SetEmail("HOME_1", value);
        }
      }
    }

    public string HomeEmailDisplayAs
    {
      get
      {
        IContactEmail homeEmail = this.HomeEmail;
        if (homeEmail != null)
        {
          return homeEmail.Email.Name;
        }
        return string.Empty;
      }
      set
      {
        IContactEmail homeEmail = this.HomeEmail;
        if (homeEmail != null)
        {
          SetEmailDisplayAs(homeEmail.Purpose, value);
        }
        else
        {
          SetEmailDisplayAs("HOME_1", value);
        }
      }
    }

    public string WorkEmailAddress
    {
      get
      {
        IContactEmail workEmail = this.WorkEmail;
        if (workEmail != null)
        {
          return workEmail.Email.Address;
        }
        return string.Empty;
      }
      set
      {
        IContactEmail workEmail = this.WorkEmail;
        if (workEmail != null)
        {
          SetEmail(workEmail.Purpose, value);
        }
        else
        {
          SetEmail("WORK_1", value);
        }
      }
    }

    public string WorkEmailDisplayAs
    {
      get
      {
        IContactEmail workEmail = this.WorkEmail;
        if (workEmail != null)
        {
          return workEmail.Email.Name;
        }
        return string.Empty;
      }
      set
      {
        IContactEmail workEmail = this.WorkEmail;
        if (workEmail != null)
        {
          SetEmailDisplayAs(workEmail.Purpose, value);
        }
        else
        {
          SetEmailDisplayAs("WORK_1", value);
        }
      }
    }

    public string PrimaryEmailAddress
    {
      get
      {
        IContactEmail primaryEmail = this.PrimaryEmail;
        if (primaryEmail != null)
        {
          return primaryEmail.Email.Address;
        }
        return string.Empty;
      }
      // Falls back to "EMAIL_1" when there is no email at all. The write may then go to an
      // existing "EMAIL_1" entry, because SetEmail matches by purpose.
      set
      {
        IContactEmail primaryEmail = this.PrimaryEmail;
        if (primaryEmail != null)
        {
          SetEmail(primaryEmail.Purpose, value);
        }
        else
        {
          SetEmail("EMAIL_1", value);
        }
      }
    }

    public string PrimaryEmailDisplayAs
    {
      get
      {
        IContactEmail primaryEmail = this.PrimaryEmail;
        if (primaryEmail != null)
        {
          return primaryEmail.Email.Name;
        }
        return string.Empty;
      }
      set
      {
        IContactEmail primaryEmail = this.PrimaryEmail;
        if (primaryEmail != null)
        {
          SetEmailDisplayAs(primaryEmail.Purpose, value);
        }
        else
        {
          SetEmailDisplayAs("EMAIL_1", value);
        }
      }
    }

    public string SecondaryEmailAddress
    {
      get
      {
        IContactEmail secondaryEmail = this.SecondaryEmail;
        if (secondaryEmail != null)
        {
          return secondaryEmail.Email.Address;
        }
        return string.Empty;
      }
      set
      {
        IContactEmail secondaryEmail = this.SecondaryEmail;
        if (secondaryEmail != null)
        {
          SetEmail(secondaryEmail.Purpose, value);
        }
        else
        {
          // With fewer than two emails, the value goes to the lowest unused EMAIL_n purpose. For
          // example, with only "EMAIL_1" present it goes to "EMAIL_2".
          SetEmail(findEmptyEmailPurpose(), value);
        }
      }
    }

    public string SecondaryEmailDisplayAs
    {
      get
      {
        IContactEmail secondaryEmail = this.SecondaryEmail;
        if (secondaryEmail != null)
        {
          return secondaryEmail.Email.Name;
        }
        return string.Empty;
      }
      set
      {
        IContactEmail secondaryEmail = this.SecondaryEmail;
        if (secondaryEmail != null)
        {
          SetEmailDisplayAs(secondaryEmail.Purpose, value);
        }
        else
        {
          SetEmailDisplayAs(findEmptyEmailPurpose(), value);
        }
      }
    }

    public string TertiaryEmailAddress
    {
      get
      {
        IContactEmail tertiaryEmail = this.TertiaryEmail;
        if (tertiaryEmail != null)
        {
          return tertiaryEmail.Email.Address;
        }
        return string.Empty;
      }
      set
      {
        IContactEmail tertiaryEmail = this.TertiaryEmail;
        if (tertiaryEmail != null)
        {
          SetEmail(tertiaryEmail.Purpose, value);
        }
        else
        {
          SetEmail(findEmptyEmailPurpose(), value);
        }
      }
    }

    public string TertiaryEmailDisplayAs
    {
      get
      {
        IContactEmail tertiaryEmail = this.TertiaryEmail;
        if (tertiaryEmail != null)
        {
          return tertiaryEmail.Email.Name;
        }
        return string.Empty;
      }
      set
      {
        IContactEmail tertiaryEmail = this.TertiaryEmail;
        if (tertiaryEmail != null)
        {
          SetEmailDisplayAs(tertiaryEmail.Purpose, value);
        }
        else
        {
          SetEmailDisplayAs(findEmptyEmailPurpose(), value);
        }
      }
    }

    /// <summary>
    /// Tries EMAIL_1, EMAIL_2 and so on, and returns the first that no email uses exactly. For
    /// example, with "EMAIL_1" and "EMAIL_3" taken it returns "EMAIL_2". The loop ends because the
    /// email list is finite.
    /// </summary>
    private string findEmptyEmailPurpose()
    {
      int purposeNumber = 1;
      while (true)
      {
        string purpose = string.Format("EMAIL_{0}", purposeNumber);
        bool found = false;
        foreach (IContactEmail email in this.Emails)
        {
          if (purpose.Equals(email.Purpose))
          {
            found = true;
            break;
          }
        }
        if (!found)
        {
          return purpose;
        }
        ++purposeNumber;
      }
    }

    private string GetEmail(string purpose)
    {
      foreach (IContactEmail email in this.Emails)
      {
        if (email.Purpose == purpose)
        {
          return email.Email.Address;
        }
      }
      return string.Empty;
    }

    private string GetEmailDisplayAs(string purpose)
    {
      foreach (IContactEmail email in this.Emails)
      {
        if (email.Purpose == purpose)
        {
          return email.Email.Name;
        }
      }
      return string.Empty;
    }

    /// <summary>
    /// A non-empty address replaces the MailAddress of the matching email or adds a new email,
    /// primary only when the list is empty. An empty address removes the matching email.
    /// </summary>
    private void SetEmail(string purpose, string email)
    {
      IContactEmail foundEmail = null;
      foreach (IContactEmail e in this.Emails)
      {
        if (e.Purpose == purpose)
        {
          foundEmail = e;
          break;
        }
      }

      if (foundEmail == null)
      {
        if (!string.IsNullOrEmpty(email))
        {
          this.Emails.Add(
            new RenriVel.Contact.ContactEmail(
              new MailAddress(email),
              purpose,
              string.Empty,
              this.Emails.Count == 0));
        }
      }
      else
      {
        if (!string.IsNullOrEmpty(email))
        {
          // A new MailAddress is built from the address alone, so any display name the entry had
          // is not carried over.
          foundEmail.Email = new MailAddress(email);
        }
        else
        {
          this.Emails.Remove(foundEmail);
        }
      }
    }

    /// <summary>
    /// When there is no email with this purpose, a non-empty name creates one with an empty
    /// address. When there is one, its name is replaced and the address kept, and an empty name
    /// does not remove it.
    /// </summary>
    private void SetEmailDisplayAs(string purpose, string displayAs)
    {
      IContactEmail foundEmail = null;
      foreach (IContactEmail e in this.Emails)
      {
        if (e.Purpose == purpose)
        {
          foundEmail = e;
          break;
        }
      }

      if (foundEmail == null)
      {
        if (!string.IsNullOrEmpty(displayAs))
        {
          this.Emails.Add(
            new RenriVel.Contact.ContactEmail(
              new MailAddress(displayAs, string.Empty),
              purpose,
              string.Empty,
              this.Emails.Count == 0));
        }
      }
      else
      {
        foundEmail.Email = new MailAddress(displayAs, foundEmail.Email.Address);
      }
    }

    #endregion

    #region Virtual contact addresses

    public IContactAddress PrimaryAddress
    {
      get { return GetAddress("PRIMARY"); }
    }

    public IContactAddress WorkAddress
    {
      get { return GetAddress("WORK_1"); }
    }

    public IContactAddress HomeAddress
    {
      get { return GetAddress("HOME_1"); }
    }

    public IContactAddress OtherAddress
    {
      get { return GetAddress("OTHER_1"); }
    }

    /// <summary>
    /// Returns the real address with exactly this purpose, or a new virtual address wrapper on
    /// every call. The result is therefore never null.
    /// </summary>
    private IContactAddress GetAddress(string purpose)
    {
      foreach (IContactAddress address in this.Addresses)
      {
        if (address.Purpose == purpose)
        {
          return address;
        }
      }
      return new VirtualContactAddress(this, purpose);
    }

    #endregion

    #region Virtual instant messengers

    public string AIM
    {
      get { return GetIMUin(IMType.AIM); }
      set { SetIMUin(IMType.AIM, value); }
    }

    public string GaduGadu
    {
      get { return GetIMUin(IMType.GaduGadu); }
      set { SetIMUin(IMType.GaduGadu, value); }
    }

    public string GoogleTalk
    {
      get { return GetIMUin(IMType.GoogleTalk); }
      set { SetIMUin(IMType.GoogleTalk, value); }
    }

    public string ICQ
    {
      get { return GetIMUin(IMType.ICQ); }
      set { SetIMUin(IMType.ICQ, value); }
    }

    public string IRC
    {
      get { return GetIMUin(IMType.IRC); }
      set { SetIMUin(IMType.IRC, value); }
    }

    public string Jabber
    {
      get { return GetIMUin(IMType.Jabber); }
      set { SetIMUin(IMType.Jabber, value); }
    }

    public string MSN
    {
      get { return GetIMUin(IMType.MSN); }
      set { SetIMUin(IMType.MSN, value); }
    }

    public string Skype
    {
      get { return GetIMUin(IMType.Skype); }
      set { SetIMUin(IMType.Skype, value); }
    }

    public string Yahoo
    {
      get { return GetIMUin(IMType.Yahoo); }
      set { SetIMUin(IMType.Yahoo, value); }
    }

    public string OtherIM
    {
      get { return GetIMUin(IMType.Unknown); }
      set { SetIMUin(IMType.Unknown, value); }
    }

    /// <summary>
    /// Returns the uin of the first messenger of the given type, or an empty string. OtherIM uses
    /// IMType.Unknown.
    /// </summary>
    private string GetIMUin(RenriVel.Contact.IMType imType)
    {
      foreach (IContactIM im in this.InstantMessengers)
      {
        if (im.IMType == imType)
        {
          return im.Uin;
        }
      }
      return string.Empty;
    }

    /// <summary>
    /// A non-empty uin updates the first messenger of the type or adds a new one with unknown
    /// status. An empty uin removes the existing one.
    /// </summary>
    private void SetIMUin(RenriVel.Contact.IMType imType, string uin)
    {
      IContactIM foundIM = null;
      foreach (IContactIM i in this.InstantMessengers)
      {
        if (i.IMType == imType)
        {
          foundIM = i;
          break;
        }
      }

      if (foundIM == null)
      {
        if (!string.IsNullOrEmpty(uin))
        {
          this.InstantMessengers.Add(new RenriVel.Contact.ContactIM(uin, imType, uin, String.Empty, string.Empty, null, OnlineStatus.Unknown, string.Empty, string.Empty, null, string.Empty));
        }
      }
      else
      {
        if (!string.IsNullOrEmpty(uin))
        {
          foundIM.Uin = uin;
        }
        else
        {
          this.InstantMessengers.Remove(foundIM);
        }
      }
    }

    #endregion

    #region Virtual contact languages

    /// <summary>
    /// Joins the languages with ", " in list order; for example "en" and "de" give "en, de", and an
    /// empty list gives an empty string.
    /// </summary>
    public string Languages
    {
      get
      {
        string langs = string.Empty;
        foreach (string lang in this.LanguageList)
        {
          if (langs != string.Empty)
          {
            langs += ", ";
          }
          langs += lang;
        }
        return langs;
      }
    }

    #endregion

    #region Virtual contact homepages

    /// <summary>
    /// Web page, free/busy and calendar helpers use exact purposes such as "URL_1" or "FBURL_1".
    /// FreebusyInformation reads the same "FBURL_1" entry.
    /// </summary>
    public string WebPage
    {
      get { return GetHomepage("URL_1"); }
      set { SetHomepage("URL_1", value); }
    }

    public string WebPage2
    {
      get { return GetHomepage("URL_2"); }
      set { SetHomepage("URL_2", value); }
    }

    public string WebPage3
    {
      get { return GetHomepage("URL_3"); }
      set { SetHomepage("URL_3", value); }
    }

    public string FreeBusyURL
    {
      get { return GetHomepage("FBURL_1"); }
      set { SetHomepage("FBURL_1", value); }
    }

    public string CalendarURI
    {
      get { return GetHomepage("CALURI_1"); }
      set { SetHomepage("CALURI_1", value); }
    }

    public string CalendarRequestURI
    {
      get { return GetHomepage("CALADRURI_1"); }
      set { SetHomepage("CALADRURI_1", value); }
    }

    private string GetHomepage(string purpose)
    {
      foreach (IContactHomepage homepage in this.URIs)
      {
        if (homepage.Purpose == purpose)
        {
          return homepage.Url;
        }
      }
      return string.Empty;
    }

    /// <summary>
    /// Follows the same add, update or remove-on-empty rules as the phone and email setters,
    /// matching the purpose exactly.
    /// </summary>
    private void SetHomepage(string purpose, string url)
    {
      IContactHomepage foundHomepage = null;
      foreach (IContactHomepage h in this.URIs)
      {
        if (h.Purpose == purpose)
        {
          foundHomepage = h;
          break;
        }
      }

      if (foundHomepage == null)
      {
        if (!string.IsNullOrEmpty(url))
        {
          this.URIs.Add(new RenriVel.Contact.ContactHomepage(url, purpose, string.Empty));
        }
      }
      else
      {
        if (!string.IsNullOrEmpty(url))
        {
          foundHomepage.Url = url;
        }
        else
        {
          this.URIs.Remove(foundHomepage);
        }
      }
    }

    #endregion

    #region Contact date utilities

    /// <summary>
    /// Moves the date into today's year, and into the following year if that falls before today's
    /// date; the time of day is ignored in the comparison. For example, a March birthday checked in
    /// June gives March of next year, and a birthday on today's date returns today.
    /// DateTime.AddYears turns a 29 February into 28 February in a non-leap year.
    /// </summary>
    public static DateTime GetNextDate(DateTime today, DateTime date)
    {
      DateTime next = date.AddYears(today.Year - date.Year);
      if (next.Date < today.Date)
      {
        next = date.AddYears(today.Year - date.Year + 1);
      }
      return next;
    }
    #endregion
  }
}
