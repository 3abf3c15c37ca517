using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// Represents a contact item.
    /// </summary>
    public class ContactRepositoryItem : RepositoryItem, IContactRepositoryItem
    {
        #region Storage

        /* ----------------- Contact -------------------- */

        /// <summary>
        /// Gets or sets contact flags.
        /// </summary>
        protected ContactObjectFlags flags;

        
        /// <summary>
        /// Gets type of this contact.
        /// </summary>
        protected RenriVel.Contact.ContactType type;

        /// <summary>
        /// Gets or sets this contact's privacy class.
        /// </summary>
        protected RenriVel.Schedule.ScheduleClass privacyClass;
        
        /// <summary>
        /// Gets or sets this contact's gender.
        /// </summary>
        protected RenriVel.Contact.Gender gender;

        /// <summary>
        /// Gets or sets this contact's birthday.
        /// </summary>
        protected DateTime birthday;
        
        /// <summary>
        /// Gets container for all this contact's name properties.
        /// </summary>
        protected ContactName name;

        /// <summary>
        /// Gets or sets this contact's file as name.
        /// </summary>
        protected string fileAs;

        /// <summary>
        /// Gets or sets this contact's list subscribe string.
        /// </summary>
        protected string listSubscribe;

        /// <summary>
        /// Gets or sets this contact's list unsubscribe string.
        /// </summary>
        protected string listUnsubscribe;

        /// <summary>
        /// Gets or sets this contact's list help string.
        /// </summary>
        protected string listHelp;

        /// <summary>
        /// Defines email list enty.
        /// </summary>
        protected List<ContactEmail> emails;

        /// <summary>
        /// Defines homepage list entry.
        /// </summary>
        protected List<ContactHomepage> homePages;

        /// <summary>
        /// Defines telephone list entry.
        /// </summary>
        protected List<ContactTelephone> telephones;

        /// <summary>
        /// Defines address list entry.
        /// </summary>
        protected List<ContactAddress> addresses;

        /// <summary>
        /// Defines IM list entry.
        /// </summary>
        protected List<ContactIM> instantMessengers;

        protected CategoryRelationList categoryRelations;
	
        /// <summary>
		/// Gets or sets this contact's comment.
		/// </summary>
		protected string comment;
        

        /// <summary>
		/// Gets or sets this contact's description.
		/// </summary>
		protected string description;

        /// <summary>
        /// Gets location of this contact's organization.
        /// </summary>
        protected string organization;

        /// <summary>
        /// Gets or sets this contact's title.
        /// </summary>
        protected string title;

        /// <summary>
        /// Gets a list of language used by this contact.
        /// </summary>
        protected List<string> languageList = new List<string>();

        /// <summary>
		/// Gets or sets this contact's avatar image.
		/// </summary>
		protected Image avatar;

		/// <summary>
		/// Gets or sets this contact's calendar component uid.
		/// </summary>
		protected string componentUid;

        /// <summary>
        /// Gets or sets card component used when running in iCalendar mode.
        /// </summary>
        protected RenriVel.iCalendar.Card card;

        
        /// <summary>
        /// Gets or sets this contact's assistant's name.
        /// </summary>
        protected string assistantsName;

        /// <summary>
        /// Gets or sets this contact's assistant's phone.
        /// </summary>
        protected string assistantsPhone;

        /// <summary>
        /// Gets or sets this contact's manager's name.
        /// </summary>
        protected string managersName;

        /// <summary>
        /// Gets or sets this contact's manager's phone.
        /// </summary>
        protected string managersPhone;

        /// <summary>
        /// Gets or sets this contact's referrer.
        /// </summary>
        protected string referredBy;

        /// <summary>
        /// Gets or sets this contact's spouse.
        /// </summary>
        protected string spouse;

        /// <summary>
        /// Gets or sets this contact's children.
        /// </summary>
        protected string children;

        /// <summary>
        /// Gets or sets this contact's anniversary date.
        /// </summary>
        protected DateTime anniversary;

        /// <summary>
        /// Gets or sets this contact's hobbies.
        /// </summary>
        protected string hobbies;
                
        /// <summary>
        /// Gets or sets this contact's organization department.
        /// </summary>
        protected string department;

        /// <summary>
        /// Gets or sets this contact's creation date (if any).
        /// </summary>
        protected DateTime created;

        /// <summary>
        /// Gets or sets this contact's last update.
        /// </summary>
        protected DateTime updated;

        /// <summary>
        /// Gets or sets this contact's profession.
        /// </summary>
        protected string profession;
        
        /// <summary>
        /// Gets or sets this contact's office.
        /// </summary>
        protected string office;

        /// <summary>
        /// Gets or sets contact's bank account number.
        /// </summary>
        protected string bankAccount;

        /// <summary>
        /// Gets or sets contact's account identification number.
        /// </summary>
        protected string accountId;
        
        /* ---- Synchronization ---- */

        protected ulong folderId;
        protected object uniqueId;
        protected object versionId;
        protected ulong synchronizationFlags;
        protected ulong oldFolderId;
        private ulong moveFolderId;

        #endregion

        /// <summary>
        /// All lists and references are kept without copying or null checks. Passing null for any
        /// entry list makes the matching getter, Add, Remove and Copy throw.
        /// </summary>
        public ContactRepositoryItem(ulong oid, ContactObjectFlags flags,
            RenriVel.Contact.ContactType type, RenriVel.Contact.Gender gender,
            DateTime birthday, ContactName name, string fileAs,
            string listSubscribe, string listUnsubscribe, string listHelp,
            List<ContactEmail> emails, List<ContactHomepage> homePages,
            List<ContactTelephone> telephones, List<ContactAddress> addresses,
            List<ContactIM> instantMessengers, string comment, string description,
            string organization, string title, List<string> languageList,
            Image avatar, string componentUid, RenriVel.iCalendar.Card card,
            string assistantsName, string assistantsPhone,
            string managersName, string managersPhone, string referredBy, 
            string spouse, string children, DateTime anniversary,
            string hobbies, string department,
            DateTime created, DateTime updated, string profession, string office,
            string bankAccount, string accountId,
            ulong folderId, object uniqueId, object versionId, 
            ulong synchronizationFlags, ulong oldFolderId,
            RenriVel.Schedule.ScheduleClass privacyClass,
            CategoryRelationList categoryRelations)
            : base(oid)
        {
            this.flags = flags;
            this.type = type;
            this.gender = gender;
            this.birthday = birthday;
            this.name = name;
            this.fileAs = fileAs;
            this.listSubscribe = listSubscribe;
            this.listUnsubscribe = listUnsubscribe;
            this.listHelp = listHelp;
            this.emails = emails;
            this.homePages = homePages;
            this.telephones = telephones;
            this.addresses = addresses;
            this.instantMessengers = instantMessengers;
            this.comment = comment;
            this.description = description;
            this.organization = organization;
            this.title = title;
            // This replaces the empty list set at the field declaration, so a null argument leaves
            // the contact with no language list.
            this.languageList = languageList;
            this.avatar = avatar;
            this.componentUid = componentUid;
            this.card = card;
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
            this.accountId = accountId;
            this.folderId = folderId;
            this.uniqueId = uniqueId;
            this.versionId = versionId;
            this.synchronizationFlags = synchronizationFlags;
            this.oldFolderId = oldFolderId;
            this.privacyClass = privacyClass;
            this.categoryRelations = categoryRelations;
        }

        /// <summary>
        /// This overload passes id 0 to the main constructor for contacts not yet in the store. The
        /// lists are stored by reference, so the caller must not keep changing them afterwards.
        /// </summary>
        public ContactRepositoryItem(ContactObjectFlags flags,
            RenriVel.Contact.ContactType type, RenriVel.Contact.Gender gender,
            DateTime birthday, ContactName name, string fileAs,
            string listSubscribe, string listUnsubscribe, string listHelp,
            List<ContactEmail> emails, List<ContactHomepage> homePages,
            List<ContactTelephone> telephones, List<ContactAddress> addresses,
            List<ContactIM> instantMessengers, string comment, string description,
            string organization, string title, List<string> languageList,
            Image avatar, string componentUid, RenriVel.iCalendar.Card card,
            string assistantsName, string assistantsPhone,
            string managersName, string managersPhone, string referredBy, 
            string spouse, string children, DateTime anniversary,
            string hobbies, string department,
            DateTime created, DateTime updated, string profession, string office,
            string bankAccount, string accountId,
            ulong folderId, object uniqueId, object versionId, 
            ulong synchronizationFlags, ulong oldFolderId,
            RenriVel.Schedule.ScheduleClass privacyClass,
            CategoryRelationList categories)
            : this(0, flags, type, gender, birthday, name, fileAs,
            listSubscribe, listUnsubscribe, listHelp, emails, homePages,
            telephones, addresses, instantMessengers, comment, description,
            organization, title, languageList, avatar, componentUid, 
            card, assistantsName, assistantsPhone,
            managersName, managersPhone, referredBy,
            spouse, children, anniversary,
            hobbies, department,
            created, updated, profession, office,
            bankAccount, accountId,
            folderId, uniqueId, versionId, 
            synchronizationFlags, oldFolderId, privacyClass, categories)
        {

        }

        /// <summary>
        /// Gets or sets flags.
        /// </summary>
        public ContactObjectFlags Flags
        {
            get { return flags; }
            set { flags = value; }
        }
        /// <summary>
        /// This explicit implementation casts between the two flag enums by their numeric value.
        /// Values carry over only when both enums give the same bits the same meaning. Any bit is
        /// stored unchanged even if it has no name in the target enum.
        /// </summary>
        ItemFlags ISynchronizableRepositoryItem.Flags
        {
            get { return (ItemFlags)flags; }
            set { flags = (ContactObjectFlags)value; }
        }
        /// <summary>
        /// Gets type of contact.
        /// </summary>
        public RenriVel.Contact.ContactType Type
        {
            get { return type; }
        }

        /// <summary>
        /// The privacy class is exposed as Class, and Copy reads it through this property.
        /// </summary>
        public RenriVel.Schedule.ScheduleClass Class
        {
            get { return privacyClass; }
            set { privacyClass = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating this contact's gender.
        /// </summary>
        public Contact.Gender Gender
        {
            get { return gender; }
            set { gender = value; }
        }
        
        /// <summary>
        /// Gets or sets this contact's birthday.
        /// </summary>
        public DateTime Birthday
        {
            get { return birthday; }
            set { birthday = value; }
        }
        
        /// <summary>
        /// Gets container for all this contact's name properties.
        /// </summary>
        public ContactName Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets or sets this contact's file as name.
        /// </summary>
        public string FileAs
        {
            get { return fileAs; }
            set { fileAs = value; }
        }

        /// <summary>
        /// Gets or sets this contact's list subscribe string.
        /// </summary>
        public string ListSubscribe
        {
            get { return listSubscribe; }
            set { listSubscribe = value; }
        }

        /// <summary>
        /// Gets or sets this contact's list unsubscribe string.
        /// </summary>
        public string ListUnsubscribe
        {
            get { return listUnsubscribe; }
            set { listUnsubscribe = value; }
        }

        /// <summary>
        /// Gets or sets this contact's list help string.
        /// </summary>
        public string ListHelp
        {
            get { return listHelp; }
            set { listHelp = value; }
        }

        /// <summary>
        /// Gets emails associated with this contact.
        /// </summary>
        public virtual ICollection<ContactEmail> Emails
        {
            // The wrapper is read-only but live, so later changes through AddEmail or RemoveEmail
            // show through it. Callers must use the Add and Remove methods to change entries. A
            // null list throws here instead of returning an empty collection.
            get { return emails.AsReadOnly(); }
        }

        /// <summary>
        /// Gets a list of homepages for this contact.
        /// </summary>
        public virtual ICollection<ContactHomepage> HomePages
        {
            get { return homePages.AsReadOnly(); }
        }

        /// <summary>
        /// Gets telephones associated with this contact.
        /// </summary>
        public virtual ICollection<ContactTelephone> Telephones
        {
            get { return telephones.AsReadOnly(); }
        }

        /// <summary>
        /// Gets addresses associated with this contact.
        /// </summary>
        public virtual ICollection<ContactAddress> Addresses
        {
            get { return addresses.AsReadOnly(); }
        }

        /// <summary>
        /// Gets instant messenger accounts associated with this contact.
        /// </summary>
        public virtual ICollection<ContactIM> InstantMessengers
        {
            get { return instantMessengers.AsReadOnly(); }
        }

        /// <summary>
		/// Gets or sets this contact's comment.
		/// </summary>
		public string Comment
		{
			get { return comment; }
            set { comment = value; }
		}
        
        /// <summary>
        /// Gets or sets contact description.
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Gets location of this contact's organization.
        /// </summary>
        public string Organization
        {
            get { return organization; }
            set { organization = value; }
        }

        /// <summary>
        /// Gets or sets this contact's title.
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        /// <summary>
        /// Gets a list of language used by this contact.
        /// </summary>
        public IList<string> LanguageList
        {
            // This returns the live list itself, not a read-only view, so callers can change it
            // directly without going through AddLanguage or RemoveLanguage.
            get { return languageList; }
        }

        /// <summary>
		/// Gets or sets this contact's avatar image.
		/// </summary>
		public virtual Image Avatar
		{
			get { return avatar; }
			set { avatar = value; }
		}

		/// <summary>
		/// Gets or sets this contact's calendar component uid.
		/// </summary>
		public string ComponentUid
		{
			get { return componentUid; }
			set { componentUid = value; }
		}

        /// <summary>
        /// Gets or sets card component used when running in iCalendar mode.
        /// </summary>
        public virtual RenriVel.iCalendar.Card Card
        {
            get { return card; }
            set { card = value; }
        }
        
        /// <summary>
        /// Gets or sets this contact's assistant's name.
        /// </summary>
        public string AssistantsName
        {
            get { return assistantsName; }
            set { assistantsName = value; }
        }

        /// <summary>
        /// Gets or sets this contact's assistant's phone.
        /// </summary>
        public string AssistantsPhone
        {
            get { return assistantsPhone; }
            set { assistantsPhone = value; }
        }
        
        /// <summary>
        /// Gets or sets this contact's manager's name.
        /// </summary>
        public string ManagersName
        {
            get { return managersName; }
            set { managersName = value; }
        }

        /// <summary>
        /// Gets or sets this contact's manager's phone.
        /// </summary>
        public string ManagersPhone
        {
            get { return managersPhone; }
            set { managersPhone = value; }
        }

        /// <summary>
        /// Gets or sets this contact's referrer.
        /// </summary>
        public string ReferredBy
        {
            get { return referredBy; }
            set { referredBy = value; }
        }

        /// <summary>
        /// Gets or sets this contact's spouse.
        /// </summary>
        public string Spouse
        {
            get { return spouse; }
            set { spouse = value; }
        }

        /// <summary>
        /// Gets or sets this contact's children.
        /// </summary>
        public string Children
        {
            get { return children; }
            set { children = value; }
        }

        /// <summary>
        /// Gets or sets this contact's anniversary date.
        /// </summary>
        public DateTime Anniversary
        {
            get { return anniversary; }
            set { anniversary = value; }
        }
        
        /// <summary>
        /// Gets or sets this contact's hobbies.
        /// </summary>
        public string Hobbies
        {
            get { return hobbies; }
            set { hobbies = value; }
        }
                
        /// <summary>
        /// Gets or sets this contact's organization department.
        /// </summary>
        public string Department
        {
            get { return department; }
            set { department = value; }
        }

        /// <summary>
        /// Gets or sets this contact's creation date (if any).
        /// </summary>
        public DateTime Created
        {
            get { return created; }
            set { created = value; }
        }

        /// <summary>
        /// Gets or sets this contact's last update.
        /// </summary>
        public DateTime Updated
        {
            get { return updated; }
            set { updated = value; }
        }

        /// <summary>
        /// Gets or sets this contact's profession.
        /// </summary>
        public string Profession
        {
            get { return profession; }
            set { profession = value; }
        }
        
        /// <summary>
        /// Gets or sets this contact's office.
        /// </summary>
        public string Office
        {
            get { return office; }
            set { office = value; }
        }

        /// <summary>
        /// Gets or sets contact's bank account number.
        /// </summary>
        public string BankAccount
        {
            get { return bankAccount; }
            set { bankAccount = value; }
        }

        /// <summary>
        /// Gets or sets contact's account identification number.
        /// </summary>
        public string AccountId
        {
            get { return accountId; }
            set { accountId = value; }
        }
        
        #region ISynchronizableRepositoryItem Members
        public ulong FolderId
        {
            get { return folderId; }
            set { folderId = value; }
        }

        public object UniqueId
        {
            get { return uniqueId; }
            set { uniqueId = value; }
        }

        public object VersionId
        {
            get { return versionId; }
            set { versionId = value; }
        }

        public ulong SynchronizationFlags
        {
            get { return synchronizationFlags; }
            set { synchronizationFlags = value; }
        }
        #endregion

        /// <summary>
        /// OldFolderId is kept next to FolderId so a move between folders can be followed. Copy
        /// keeps both.
        /// </summary>
        public ulong OldFolderId
        {
            get { return oldFolderId; }
            set { oldFolderId = value; }
        }

        #region Categories

        public virtual ICollection<CategoryRelation> CategoryRelations
        {
            // Unlike the internal methods, this getter and AddCategoryRelation do not check for a
            // null list, so a contact built with null categories throws here.
            get { return categoryRelations.AsReadOnly(); }
        }

        public virtual IEnumerable<CategoryRelation>
            AddCategoryRelation(IEnumerable<CategoryRelation> items)
        {
            // The list and the items are kept as is, with no duplicate or null check. The same
            // sequence is returned, so a lazy enumerable given here is enumerated again by any
            // caller that reads the result.
            this.categoryRelations.AddRange(items);
            return items;
        }

        public virtual bool RemoveCategoryRelation(IEnumerable<CategoryRelation> items)
        {
            // The result is true when at least one item was not found, not when the call
            // succeeded. Items that are found are still removed even after an earlier miss, so a
            // partial removal can return true. An empty sequence returns false.
            bool failed = false;
            foreach (CategoryRelation i in items)
            {
                if (!this.categoryRelations.Remove(i))
                    failed = true;
            }
            return failed;
        }

        public RenriVel.Categories.CategoryParentTypes CategoryParentType
        {
            // This is fixed, so category code always files these relations under contacts.
            get { return Categories.CategoryParentTypes.Contact; }
        }

        public void SortCategories()
        {
            // The null checks here and in the internal methods let sync code run on contacts built
            // without a category list. On such a contact these calls do nothing.
            if (categoryRelations != null)
                this.categoryRelations.Sort();
        }
        #endregion
        #region Categories (internal methods)
        public void AddCategoryRelationInternal(CategoryRelation relation)
        {
            if (this.categoryRelations != null)
                this.categoryRelations.Add(relation);
        }
        public void ModifyCategoryRelationInternal(CategoryRelation relation)
        {
            // Replace is used so the relation is updated where it already sits, without removing
            // and adding it again.
            if (this.categoryRelations != null)
                this.categoryRelations.Replace(relation);
        }
        public void RemoveCategoryRelationInternal(CategoryRelation relation)
        {
            if (this.categoryRelations != null)
                this.categoryRelations.Remove(relation);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds a new list of emails to this contact.
        /// </summary>
        /// <param name="items">List of emails to add.</param>
        /// <returns>Collection of added emails.</returns>
        public virtual IEnumerable<ContactEmail> AddEmail(IEnumerable<ContactEmail> items)
        {
            // AddRange throws on a null sequence before anything is added. Duplicates are kept, so
            // an email added twice needs two removals.
            this.emails.AddRange(items);
            return items;
        }

        /// <summary>
        /// Removes email addresses from this contact.
        /// </summary>
        /// <param name="items">List of emails to remove.</param>
        /// <returns>True if removal of any email address fails.</returns>
        public virtual bool RemoveEmail(IEnumerable<ContactEmail> items)
        {
            // This returns true on failure, which is the opposite of RemoveLanguage. Every item is
            // tried, so one missing email does not stop the others from being removed. List.Remove
            // drops only the first equal match, so a duplicate entry stays once.
            bool failed = false;
            foreach (ContactEmail i in items)
            {
                if (!this.emails.Remove(i))
                    failed = true;
            }
            return failed;
        }

        /// <summary>
        /// Adds new homepages to this contact.
        /// </summary>
        /// <param name="items">List of homepages to add.</param>
        /// <returns>Collection of added homepages.</returns>
        public virtual IEnumerable<ContactHomepage> AddHomepage(IEnumerable<ContactHomepage> items)
        {
            this.homePages.AddRange(items);
            return items;
        }

        /// <summary>
        /// Removes homepages from this contact.
        /// </summary>
        /// <param name="items">List of homepages to remove.</param>
        /// <returns>True if removal of any homepage fails.</returns>
        public virtual bool RemoveHomepage(IEnumerable<ContactHomepage> items)
        {
            bool failed = false;
            foreach (ContactHomepage i in items)
            {
                if (!this.homePages.Remove(i))
                    failed = true;
            }
            return failed;
        }

        /// <summary>
        /// Adds a new list of telephones to this contact.
        /// </summary>
        /// <param name="items">List of telephones to add.</param>
        /// <returns>Collection of added telephones.</returns>
        public virtual IEnumerable<ContactTelephone> AddTelephone(IEnumerable<ContactTelephone> items)
        {
            this.telephones.AddRange(items);
            return items;
        }

        /// <summary>
        /// Removes telephone numbers from this contact.
        /// </summary>
        /// <param name="items">List of telephones to remove.</param>
        /// <returns>True if removal of any telephone fails.</returns>
        public virtual bool RemoveTelephone(IEnumerable<ContactTelephone> items)
        {
            bool failed = false;
            foreach (ContactTelephone i in items)
            {
                if (!this.telephones.Remove(i))
                    failed = true;
            }
            return failed;
        }

        /// <summary>
        /// Adds a new list of addresses to this contact.
        /// </summary>
        /// <param name="items">List of addresses to add.</param>
        /// <returns>Collection of added addresses.</returns>
        public virtual IEnumerable<ContactAddress> AddAddress(IEnumerable<ContactAddress> items)
        {
            this.addresses.AddRange(items);
            return items;
        }

        /// <summary>
        /// Removes addresses from this contact.
        /// </summary>
        /// <param name="items">List of addresses to remove.</param>
        /// <returns>True if removal of any address fails.</returns>
        public virtual bool RemoveAddress(IEnumerable<ContactAddress> items)
        {
            bool failed = false;
            foreach (ContactAddress i in items)
            {
                if (!this.addresses.Remove(i))
                    failed = true;
            }
            return failed;
        }
        
        /// <summary>
        /// Adds a new list of instant messenger accounts to this contact.
        /// </summary>
        /// <param name="items">List of accounts to add.</param>
        /// <returns>Collection of added accounts.</returns>
        public virtual IEnumerable<ContactIM> AddIM(IEnumerable<ContactIM> items)
        {
            this.instantMessengers.AddRange(items);
            return items;
        }

        /// <summary>
        /// Removes instant messenger accounts from this contact.
        /// </summary>
        /// <param name="items">List of accounts to remove.</param>
        /// <returns>True if removal of any account fails.</returns>
        public virtual bool RemoveIM(IEnumerable<ContactIM> items)
        {
            bool failed = false;
            foreach (ContactIM i in items)
            {
                if (!this.instantMessengers.Remove(i))
                    failed = true;
            }
            return failed;
        }

        /// <summary>
        /// Adds a new language used by this contact.
        /// </summary>
        /// <param name="language">Language to add.</param>
        public virtual void AddLanguage(string language)
        {
            this.languageList.Add(language);
        }

        /// <summary>
        /// Removes language used by this contact.
        /// </summary>
        /// <param name="language">Language to remove.</param>
        /// <returns>True on success, false if no such language exists.</returns>
        public virtual bool RemoveLanguage(string language)
        {
            // Only the first equal string is removed, using ordinary case-sensitive string
            // equality.
            return this.languageList.Remove(language);
        }

        public override IRepositoryItem Copy()
        {
            // Copy builds every collection anew, so adding or removing entries on the copy never
            // changes this contact. Name, language list and card are also copied. The strings and
            // dates are shared, which is harmless because they are immutable.
            List<ContactEmail> newEmails = new List<ContactEmail>(emails.Count);
            List<ContactHomepage> newHomepages = new List<ContactHomepage>(homePages.Count);
            List<ContactTelephone> newTelephones = new List<ContactTelephone>(telephones.Count);
            List<ContactAddress> newAddresses = new List<ContactAddress>(addresses.Count);
            List<ContactIM> newIMs = new List<ContactIM>(instantMessengers.Count);
            // Each entry list is rebuilt with id 0 for every entry, so no entry in the copy shares
            // a store id with the original. The capacities match the source counts, so no list
            // grows while it is filled. All these lists must be non-null here, or Copy throws.
            CategoryRelationList newCategoryRelations = new CategoryRelationList(categoryRelations.Count);
            foreach (ContactEmail i in emails)
                newEmails.Add(new ContactEmail(0, i));
            foreach (ContactHomepage i in homePages)
                newHomepages.Add(new ContactHomepage(0, i));
            foreach (ContactTelephone i in telephones)
                newTelephones.Add(new ContactTelephone(0, i));
            foreach (ContactAddress i in addresses)
                newAddresses.Add(new ContactAddress(0, i));
            foreach (ContactIM i in instantMessengers)
                newIMs.Add(new ContactIM(0, i));
            foreach (CategoryRelation i in categoryRelations)
                newCategoryRelations.Add(new CategoryRelation(0, 0, i));
            Image newAvatar = this.Avatar;
            if (newAvatar != null)
            {
                // The lock serializes the clone with other code that locks the same Image
                // instance. GDI+ images are not safe for concurrent use, so cloning while another
                // thread draws the avatar could fail. The copy gets its own Image, so disposing
                // one contact's avatar leaves the other intact.
                lock (newAvatar) newAvatar = (Image)newAvatar.Clone();
            }
            // The copy is built with object id 0, so it has no store identity and is saved as a
            // new item. Sync state (folder, unique id, version id, flags, old folder) is copied as
            // is, so the copy still refers to the same remote item until those values are reset.
            // MoveFolderId is not passed and starts at 0 in the copy.
            return new ContactRepositoryItem(0, this.flags, this.type, this.gender, this.birthday,
                new ContactName(this.name), this.fileAs, this.listSubscribe,
                this.listUnsubscribe, this.listHelp, newEmails, newHomepages, newTelephones,
                newAddresses, newIMs, this.comment, this.description, this.organization,
                this.title, new List<string>(this.languageList), newAvatar, this.componentUid,
                this.card == null ? null : (iCalendar.Card)this.card.Clone(),
                this.assistantsName, this.assistantsPhone, this.managersName,
                this.managersPhone, this.referredBy, this.spouse, this.children,
                this.anniversary, this.hobbies, this.department,
                this.created, this.updated, this.profession,
                this.office, this.bankAccount, this.accountId,
                this.folderId, this.uniqueId, this.versionId,
                this.synchronizationFlags, this.oldFolderId, this.Class, newCategoryRelations);
        }

        #endregion

        /// <summary>
        /// This is not set by either constructor and not carried by Copy, so it always starts at 0.
        /// </summary>
        public ulong MoveFolderId
        {
            get { return moveFolderId; }
            set { moveFolderId = value; }
        }
    }
}
