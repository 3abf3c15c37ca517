/*
 * Models one editable contact: its name, contact channels, addresses, work and family details,
 * attachments and categories, plus a unique component id. There are two ways to build it. The full
 * constructor copies every incoming collection item by item into new concrete objects. The blank
 * constructors can reuse an id and keep a clone of a source Card. String members stay non-null,
 * collections are never null, and the collection properties hand out the live lists so callers can
 * edit them. GetCard turns the current state into a Card by cloning the stored source card and
 * letting ContactConvert.UpdateCardFromContact write the fields into it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RenriVel.Attachments;
using RenriVel.Categories;
using RenriVel.iCalendar;
using RenriVel.Schedule;

namespace RenriVel.Contact
{
	public sealed class ContactComposer : IContact, IAttachmentsItem, ICategorizableItem
	{
		/// <summary>
		/// Fixed at construction, since no setter exists.
		/// </summary>
		private readonly ContactType type;
		private Gender gender;
		private DateTime birthday;
		private readonly ContactName name;
		private string fileAs;
		private string listSubscribe;
		private string listUnsubscribe;
		private string listHelp;
		private readonly List<IContactEmail> emails;
		private readonly List<IContactHomepage> homePages;
		private readonly List<IContactTelephone> telephones;
		private readonly List<IContactAddress> addresses;
		private readonly List<IContactIM> instantMessengers;
		private string comment;
		private string description;
		private string organization;
		private string title;
		private readonly List<string> languageList;
		private Image avatar;
		/// <summary>
		/// Either supplied to the blank constructor or generated as "urn:uuid:" followed by a new
		/// GUID; it is never changed afterwards.
		/// </summary>
		private readonly string componentUid;
		/// <summary>
		/// A private clone of the card the contact was read from, used as the template that GetCard
		/// copies before updating. It stays null when the full constructor is used or when no card
		/// was given.
		/// </summary>
		private readonly Card card;
		private readonly List<IAttachment> attachments;
		/// <summary>
		/// Created on the first read of Categories. The categories passed to the full constructor
		/// go into categoryRelations instead.
		/// </summary>
		private ItemCategoryCollection categories;
		private readonly List<ICategoryRelation> categoryRelations;
		private string assistantsName;
		private string assistantsPhone;
		private string managersName;
		private string managersPhone;
		private string referredBy;
		private string spouse;
		private string children;
		private DateTime anniversary;
		private string hobbies;
		private string department;
		private DateTime created;
		private DateTime updated;
		private string profession;
		private string office;
		private string bankAccount;
		private ScheduleClass privacyClass;

		/// <summary>
		/// Every string argument is checked for null before any field is assigned, so a failing
		/// call leaves nothing half built; the value types, the avatar and the collections are not
		/// checked. A null collection becomes an empty list. A non-null one is copied into a new
		/// list whose items are wrapped in the matching concrete class, so later changes to the
		/// caller's list don't reach this contact. The avatar is stored as given, without the
		/// cloning the Avatar setter does.
		/// </summary>
		public ContactComposer(ContactType type, Gender gender, DateTime birthday, IContactName name, string fileAs, string listSubscribe, string listUnsubscribe, string listHelp, ICollection<IContactEmail> emails, ICollection<IContactHomepage> homePages, ICollection<IContactTelephone> telephones, ICollection<IContactAddress> addresses, ICollection<IContactIM> instantMessengers, string comment, string description, string organization, string title, ICollection<string> languageList, ICollection<IAttachment> attachments, ICollection<ICategory> categories, Image avatar, string assistantsName, string assistantsPhone, string managersName, string managersPhone, string referredBy, string spouse, string children, DateTime anniversary, string hobbies, string department, DateTime created, DateTime updated, string profession, string office, string bankAccount, ScheduleClass privacyClass)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			if (fileAs == null)
				throw new ArgumentNullException("fileAs");
			if (listSubscribe == null)
				throw new ArgumentNullException("listSubscribe");
			if (listUnsubscribe == null)
				throw new ArgumentNullException("listUnsubscribe");
			if (listHelp == null)
				throw new ArgumentNullException("listHelp");
			if (comment == null)
				throw new ArgumentNullException("comment");
			if (description == null)
				throw new ArgumentNullException("description");
			if (organization == null)
				throw new ArgumentNullException("organization");
			if (title == null)
				throw new ArgumentNullException("title");
			if (assistantsName == null)
				throw new ArgumentNullException("assistantsName");
			if (assistantsPhone == null)
				throw new ArgumentNullException("assistantsPhone");
			if (managersName == null)
				throw new ArgumentNullException("managersName");
			if (managersPhone == null)
				throw new ArgumentNullException("managersPhone");
			if (referredBy == null)
				throw new ArgumentNullException("referredBy");
			if (spouse == null)
				throw new ArgumentNullException("spouse");
			if (children == null)
				throw new ArgumentNullException("children");
			if (hobbies == null)
				throw new ArgumentNullException("hobbies");
			if (department == null)
				throw new ArgumentNullException("department");
			if (profession == null)
				throw new ArgumentNullException("profession");
			if (office == null)
				throw new ArgumentNullException("office");
			if (bankAccount == null)
				throw new ArgumentNullException("bankAccount");

			this.type = type;
			// This constructor takes no id, so every instance made through it gets a fresh one.
			this.componentUid = "urn:uuid:" + Guid.NewGuid();
			this.gender = gender;
			this.birthday = birthday;
			// Copies the name into a ContactName, so Name always returns that concrete type.
			this.name = new ContactName(name);
			this.fileAs = fileAs;
			this.listSubscribe = listSubscribe;
			this.listUnsubscribe = listUnsubscribe;
			this.listHelp = listHelp;
			if (emails != null)
			{
				// The list is sized to the source count up front; the same pattern repeats for
				// each collection below.
				this.emails = new List<IContactEmail>(emails.Count);
				foreach (IContactEmail item in emails)
					this.emails.Add(new ContactEmail(item));
			}
			else
				this.emails = new List<IContactEmail>();
			if (homePages != null)
			{
				this.homePages = new List<IContactHomepage>(homePages.Count);
				foreach (IContactHomepage item in homePages)
					this.homePages.Add(new ContactHomepage(item));
			}
			else
				this.homePages = new List<IContactHomepage>();
			if (telephones != null)
			{
				this.telephones = new List<IContactTelephone>(telephones.Count);
				foreach (IContactTelephone item in telephones)
					this.telephones.Add(new ContactTelephone(item));
			}
			else
				this.telephones = new List<IContactTelephone>();
			if (addresses != null)
			{
				this.addresses = new List<IContactAddress>(addresses.Count);
				foreach (IContactAddress item in addresses)
					this.addresses.Add(new ContactAddress(item));
			}
			else
				this.addresses = new List<IContactAddress>();
			if (instantMessengers != null)
			{
				this.instantMessengers = new List<IContactIM>(instantMessengers.Count);
				foreach (IContactIM item in instantMessengers)
					this.instantMessengers.Add(new ContactIM(item));
			}
			else
				this.instantMessengers = new List<IContactIM>();
			this.comment = comment;
			this.description = description;
			this.organization = organization;
			this.title = title;
			if (languageList != null)
				this.languageList = new List<string>(languageList);
			else
				this.languageList = new List<string>();
			this.avatar = avatar;
			if (attachments != null)
			{
				this.attachments = new List<IAttachment>(attachments.Count);
				foreach (IAttachment attachment in attachments)
					this.attachments.Add(new AttachmentComposer(attachment));
			}
			else
				this.attachments = new List<IAttachment>();
			// Categories are kept only as relations here, one CategoryRelation per category; the
			// Categories property later builds its own collection around this item.
			if (categories != null)
			{
				this.categoryRelations = new List<ICategoryRelation>(categories.Count);
				foreach (ICategory item in categories)
					this.categoryRelations.Add(new CategoryRelation(item));
			}
			else
				this.categoryRelations = new List<ICategoryRelation>();
			this.assistantsName = assistantsName;
			this.assistantsPhone = assistantsPhone;
			this.managersName = managersName;
			this.managersPhone = managersPhone;
			this.referredBy = referredBy;
			this.spouse = spouse;
			this.children = children;
			this.anniversary = anniversary;
			this.hobbies = hobbies;
			this.department = department;
			this.created = created;
			this.updated = updated;
			this.profession = profession;
			this.office = office;
			this.bankAccount = bankAccount;
			this.privacyClass = privacyClass;
		}

		/// <summary>
		/// Creates a blank contact with a newly generated id and no source card.
		/// </summary>
		public ContactComposer(ContactType type)
			: this(type, null, null)
		{
		}

		/// <summary>
		/// Strings start empty, collections start empty, gender is Unknown and the privacy class is
		/// None. Birthday and Anniversary keep the default DateTime value, and the avatar is null.
		/// A null componentUid means a new "urn:uuid:" id is generated.
		/// </summary>
		public ContactComposer(ContactType type, string componentUid, Card originalCard)
		{
			// The clock is read once, so Created and Updated start at the same UTC instant.
			this.created = DateTime.UtcNow;
			this.updated = this.created;

			if (componentUid == null)
				componentUid = "urn:uuid:" + Guid.NewGuid();
			this.componentUid = componentUid;

			this.type = type;
			this.gender = Gender.Unknown;
			this.name = new ContactName();
			this.fileAs = string.Empty;
			this.listSubscribe = string.Empty;
			this.listUnsubscribe = string.Empty;
			this.listHelp = string.Empty;
			this.emails = new List<IContactEmail>();
			this.homePages = new List<IContactHomepage>();
			this.telephones = new List<IContactTelephone>();
			this.addresses = new List<IContactAddress>();
			this.instantMessengers = new List<IContactIM>();
			this.comment = string.Empty;
			this.description = string.Empty;
			this.organization = string.Empty;
			this.title = string.Empty;
			this.languageList = new List<string>();
			this.attachments = new List<IAttachment>();
			this.categoryRelations = new List<ICategoryRelation>();
			this.assistantsName = string.Empty;
			this.assistantsPhone = string.Empty;
			this.managersName = string.Empty;
			this.managersPhone = string.Empty;
			this.referredBy = string.Empty;
			this.spouse = string.Empty;
			this.children = string.Empty;
			this.hobbies = string.Empty;
			this.department = string.Empty;
			this.profession = string.Empty;
			this.office = string.Empty;
			this.bankAccount = string.Empty;
			this.privacyClass = ScheduleClass.None;
			// The card is cloned so that later changes the caller makes to originalCard don't
			// alter the template GetCard uses.
			this.card = originalCard == null ? null : (Card)originalCard.Clone();
		}

		#region IContact Members

		public ContactType Type
		{
			get { return type; }
		}

		public Gender Gender
		{
			get { return gender; }
			set { gender = value; }
		}

		public DateTime Birthday
		{
			get { return birthday; }
			set { birthday = value; }
		}

		public IContactName Name
		{
			get { return name; }
		}

		public string FileAs
		{
			get { return fileAs; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				fileAs = value;
			}
		}

		public string ListSubscribe
		{
			get { return listSubscribe; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				listSubscribe = value;
			}
		}

		public string ListUnsubscribe
		{
			get { return listUnsubscribe; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				listUnsubscribe = value;
			}
		}

		public string ListHelp
		{
			get { return listHelp; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				listHelp = value;
			}
		}

		/// <summary>
		/// Returns the backing list itself, so adding or removing through this property changes the
		/// contact directly. URIs, Telephones, Addresses, InstantMessengers and LanguageList behave
		/// the same way.
		/// </summary>
		public ICollection<IContactEmail> Emails
		{
			get { return emails; }
		}

		public ICollection<IContactHomepage> URIs
		{
			get { return homePages; }
		}

		/// <summary>
		/// This property and the five below filter URIs lazily through GetUrlsByGroup, so each
		/// enumeration sees the list as it is at that moment.
		/// </summary>
		public IEnumerable<IContactHomepage> HomePageURLs
		{
			get { return GetUrlsByGroup("URL"); }
		}

		public IEnumerable<IContactHomepage> FreeBusyURIs
		{
			get { return GetUrlsByGroup("FBURL"); }
		}

		public IEnumerable<IContactHomepage> CalendarRequestURIs
		{
			get { return GetUrlsByGroup("CALADRURI"); }
		}

		public IEnumerable<IContactHomepage> CalendarURIs
		{
			get { return GetUrlsByGroup("CALURI"); }
		}

		public IEnumerable<IContactHomepage> MemberURIs
		{
			get { return GetUrlsByGroup("MEMBER"); }
		}

		public IEnumerable<IContactHomepage> PhotoURIs
		{
			get { return GetUrlsByGroup("PHOTO"); }
		}

		public ICollection<IContactTelephone> Telephones
		{
			get { return telephones; }
		}

		public ICollection<IContactAddress> Addresses
		{
			get { return addresses; }
		}

		public ICollection<IContactIM> InstantMessengers
		{
			get { return instantMessengers; }
		}

		public string Comment
		{
			get { return comment; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				comment = value;
			}
		}

		public string Description
		{
			get { return description; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				description = value;
			}
		}

		public string Organization
		{
			get { return organization; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				organization = value;
			}
		}

		public string Title
		{
			get { return title; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				title = value;
			}
		}

		public ICollection<string> LanguageList
		{
			get { return languageList; }
		}

		public Image Avatar
		{
			get
			{
				// The field is read once into a local so a concurrent set cannot null it between
				// the check and the Clone, and the clone is taken under a lock on that image. Each
				// read returns a new Image and the setter also stores a copy, so the caller keeps
				// ownership of every instance it passes in or gets back.
				Image image = avatar;
				if (image == null)
					return null;
				lock (image)
					return (Image)image.Clone();
			}
			set { avatar = value == null ? null : (Image)value.Clone(); }
		}

		public string Caption
		{
			// Falls back in this order: FileAs, the name's DisplayName, Organization, the primary
			// email's name, and finally a fixed placeholder; the first three are trimmed. With
			// FileAs and DisplayName empty and Organization " Front Office ", the caption is
			// "Front Office".
			get
			{
				if (!string.IsNullOrEmpty(this.FileAs))
					return this.FileAs.Trim();
				if (!string.IsNullOrEmpty(this.Name.DisplayName))
					return this.Name.DisplayName.Trim();
				if (!string.IsNullOrEmpty(this.Organization))
					return this.Organization.Trim();
				IContactEmail primaryEmail = this.PrimaryEmail;
				if (primaryEmail != null)
					return primaryEmail.Email.Name;

				return "-Unnamed Contact-";
			}
		}

		public IContactEmail PrimaryEmail
		{
			get
			{
				// Returns the first email whose Purpose equals "PRIMARY" in an ordinal,
				// case-sensitive comparison, so "primary" does not match; the result is null when
				// nothing matches.
				foreach (IContactEmail email in this.Emails)
				{
					if (email.Purpose == "PRIMARY")
					{
						return email;
					}
				}

				return null;
			}
		}

		public Card OriginalCard
		{
			get
			{
				// Returns the stored clone itself rather than a fresh copy, so changes made to it
				// affect later GetCard results.
				return this.card;
			}
		}

		public string ComponentUid
		{
			get
			{
				return this.componentUid;
			}
		}

		public Card Card
		{
			get
			{
				// Shorthand for GetCard with version 4.0; each read builds a new Card.
				return GetCard(new Version(4, 0));
			}
		}

		public Card GetCard(Version version)
		{
			// Works on a clone so the converter never writes into the stored template; with no
			// template the variable starts as null. It is passed by ref, so whatever instance the
			// converter leaves in it is what the method returns.
			Card card = this.card == null ? null : (Card)this.card.Clone();

			ContactConvert.UpdateCardFromContact(ref card, this, version);

			return card;
		}

		#endregion

		public string AssistantsName
		{
			get { return assistantsName; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				assistantsName = value;
			}
		}

		public string AssistantsPhone
		{
			get { return assistantsPhone; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				assistantsPhone = value;
			}
		}

		public string ManagersName
		{
			get { return managersName; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				managersName = value;
			}
		}

		public string ManagersPhone
		{
			get { return managersPhone; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				managersPhone = value;
			}
		}

		public string ReferredBy
		{
			get { return referredBy; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				referredBy = value;
			}
		}

		public string Spouse
		{
			get { return spouse; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				spouse = value;
			}
		}

		public string Children
		{
			get { return children; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				children = value;
			}
		}

		public DateTime Anniversary
		{
			get { return anniversary; }
			set { anniversary = value; }
		}

		public string Hobbies
		{
			get { return hobbies; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				hobbies = value;
			}
		}

		public string Department
		{
			get { return department; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				department = value;
			}
		}

		public DateTime Created
		{
			get { return created; }
			set { created = value; }
		}

		public DateTime Updated
		{
			get { return updated; }
			set { updated = value; }
		}

		public string Profession
		{
			get { return profession; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				profession = value;
			}
		}

		public string Office
		{
			get { return office; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				office = value;
			}
		}

		public string BankAccount
		{
			get { return bankAccount; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				bankAccount = value;
			}
		}

		#region IAttachmentsItem Members

		public bool HasAttachments
		{
			get
			{
				// The readonly list is set by every constructor, so the null test always passes
				// and the result is simply whether at least one attachment exists.
				if ((this.attachments != null &&
					 this.attachments.Count > 0))
					return true;
				return false;
			}
		}

		#endregion

		#region ISchedulableItem Members

		public ScheduleClass PrivacyClass
		{
			get { return this.privacyClass; }
			set { this.privacyClass = value; }
		}

		#endregion

		#region ICategorizableItem Members

		public CategoryParentTypes CategoryParentType
		{
			get
			{
				return CategoryParentTypes.Contact;
			}
		}

		public ItemCategoryCollection Categories
		{
			get
			{
				// The collection is created on first access with this contact as its owner and
				// reused on every later read.
				if (this.categories == null)
				{
					this.categories = new ItemCategoryCollection(this);
				}
				return this.categories;
			}
		}

		public ICollection<ICategoryRelation> CategoryRelations
		{
			get
			{
				return this.categoryRelations;
			}
		}

		#endregion

		#region IAttachmentsItem Members

		public ICollection<IAttachment> Attachments
		{
			get
			{
				return this.attachments;
			}
		}

		#endregion

		private IEnumerable<IContactHomepage> GetUrlsByGroup(String group)
		{
			// Yields every entry of URIs whose purpose, cut to its group by GetGroupFromPurpose,
			// equals group ignoring case; purposes "fburl_work" and "FBURL" both match "FBURL".
			foreach (IContactHomepage homepage in this.URIs)
			{
				if (GetGroupFromPurpose(homepage.Purpose).Equals(group, StringComparison.OrdinalIgnoreCase))
				{
					yield return homepage;
				}
			}
		}

		private static String GetGroupFromPurpose(String purpose)
		{
			// Drops everything from the last underscore onward and keeps a purpose without an
			// underscore whole. For "CALURI_HOME" the group is "CALURI". For "CALADRURI_HOME_2" it
			// is "CALADRURI_HOME", which matches none of the fixed groups.
			var lastIndexOf = purpose.LastIndexOf('_');
			if (lastIndexOf != -1)
			{
				purpose = purpose.Substring(0, lastIndexOf);
			}

			return purpose;
		}
	}
}
