/*
 * Holds the full stored state of one contact as flat fields. The constructor fills all of them at
 * once, and the properties read and write them with no checks or conversion. The oid goes to the
 * RepositoryItem base, and the shorter constructor chains with an oid of 0. Copy builds a detached
 * duplicate with new collection instances, a cloned avatar array and card, a case-insensitive
 * category set and an oid of 0, while scalar values and collection elements are reused.
 * moveFolderId sits outside this flow: no constructor sets it and Copy does not carry it.
 */
namespace RenriVel.Storage.Contact.Data
{
    using RenriVel.Contact;
    using RenriVel.Storage.Data;
    using RenriVel.VObject;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Type and every collection property have getters only, so outside a subclass the contact type
    /// cannot be reassigned and the collections change only through their own members, for example
    /// Emails.Add.
    /// </summary>
    public class ContactRepositoryItem : RepositoryItem, IContactRepositoryItem
    {
        protected ItemFlags flags;
        protected ContactType type;
        protected ContactClass privacyClass;
        protected Gender gender;
        protected DateTime birthday;
        protected ContactName name;
        protected string fileAs;
        protected string listSubscribe;
        protected string listUnsubscribe;
        protected string listHelp;
        /// <summary>
        /// The collection fields keep the exact instances passed to the constructor, so a caller
        /// still holding one sees later edits made through this item, and the other way round; Copy
        /// needs all of them non-null.
        /// </summary>
        protected ICollection<ContactEmail> emails;
        protected ICollection<ContactHomepage> homePages;
        protected ICollection<ContactTelephone> telephones;
        protected ICollection<ContactAddress> addresses;
        protected ICollection<ContactIM> instantMessengers;
        /// <summary>
        /// Stays whatever ISet implementation was passed in, with that set's own comparer; only a
        /// Copy switches to a case-insensitive set.
        /// </summary>
        protected ISet<string> categoryNames;
        protected ICollection<ContactKey> keys;
        protected string comment;
        protected string description;
        protected string organization;
        protected string title;
        protected ICollection<string> languageList;
        /// <summary>
        /// avatar and avatarHash are independent: setting Avatar leaves AvatarHash unchanged, so a
        /// caller changing one must update the other itself.
        /// </summary>
        protected byte[] avatar;
        protected string avatarHash;
        protected string componentUid;
        protected Card card;
        protected string assistantsName;
        protected string assistantsPhone;
        protected string managersName;
        protected string managersPhone;
        protected string referredBy;
        protected string spouse;
        protected string children;
        protected DateTime anniversary;
        protected string hobbies;
        protected string department;
        /// <summary>
        /// Updated is not changed automatically when another property is set; callers set it
        /// themselves.
        /// </summary>
        protected DateTime created;
        protected DateTime updated;
        protected string profession;
        protected string office;
        protected string bankAccount;
        protected string userPreferenceMessage;
        protected string userPreferenceCall;
        protected string userPreferenceVideo;
        protected string userPreferenceMail;
        /// <summary>
        /// Setting FolderId does not move the previous value into oldFolderId; the two are written
        /// separately.
        /// </summary>
        protected ulong folderId;
        protected UniqueId uniqueId;
        protected VersionId versionId;
        protected ulong synchronizationFlags;
        protected ulong oldFolderId;
        protected DateTime lastSend;
        protected int sendCount;
        /// <summary>
        /// Not a constructor parameter, so it starts at 0 on every instance, including copies, and
        /// is reachable only through MoveFolderId.
        /// </summary>
        private ulong moveFolderId;

        /// <summary>
        /// Assigns each argument to its field as given, with no null checks and no copying, so
        /// collections, the avatar array and the card are shared with the caller. The parameter
        /// order differs from the field order: privacyClass and categoryNames come after
        /// oldFolderId, so positional callers must follow this signature, not the field list.
        /// </summary>
        public ContactRepositoryItem(ulong oid, ItemFlags flags, ContactType type, Gender gender, DateTime birthday, ContactName name, string fileAs,
            string listSubscribe, string listUnsubscribe, string listHelp, ICollection<ContactEmail> emails, ICollection<ContactHomepage> homePages,
            ICollection<ContactTelephone> telephones, ICollection<ContactAddress> addresses, ICollection<ContactIM> instantMessengers, ICollection<ContactKey> keys,
            string comment, string description, string organization, string title, ICollection<string> languageList, byte[] avatar, string avatarHash, string componentUid,
            Card card, string assistantsName, string assistantsPhone, string managersName, string managersPhone, string referredBy, string spouse, string children,
            DateTime anniversary, string hobbies, string department, DateTime created, DateTime updated, string profession, string office, string bankAccount, string userPreferenceMessage, string userPreferenceCall, string userPreferenceVideo, string userPreferenceMail,
            ulong folderId, UniqueId uniqueId, VersionId versionId, ulong synchronizationFlags, ulong oldFolderId, ContactClass privacyClass, ISet<string> categoryNames, DateTime lastSend, int sendCount) : base(oid)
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
            this.keys = keys;
            this.comment = comment;
            this.description = description;
            this.organization = organization;
            this.title = title;
            this.languageList = languageList;
            this.avatar = avatar;
            this.avatarHash = avatarHash;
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
            this.userPreferenceMessage = userPreferenceMessage;
            this.userPreferenceCall = userPreferenceCall;
            this.userPreferenceVideo = userPreferenceVideo;
            this.userPreferenceMail = userPreferenceMail;
            this.folderId = folderId;
            this.uniqueId = uniqueId;
            this.versionId = versionId;
            this.synchronizationFlags = synchronizationFlags;
            this.oldFolderId = oldFolderId;
            this.privacyClass = privacyClass;
            this.categoryNames = categoryNames;
            this.lastSend = lastSend;
            this.sendCount = sendCount;
        }

        /// <summary>
        /// Same as the first constructor except that the base receives 0 as the oid, the same value
        /// Copy uses.
        /// </summary>
        public ContactRepositoryItem(ItemFlags flags, ContactType type, Gender gender, DateTime birthday, ContactName name, string fileAs,
            string listSubscribe, string listUnsubscribe, string listHelp, ICollection<ContactEmail> emails, ICollection<ContactHomepage> homePages,
            ICollection<ContactTelephone> telephones, ICollection<ContactAddress> addresses, ICollection<ContactIM> instantMessengers, ICollection<ContactKey> keys,
            string comment, string description, string organization, string title, ICollection<string> languageList, byte[] avatar, string avatarHash, string componentUid,
            Card card, string assistantsName, string assistantsPhone, string managersName, string managersPhone, string referredBy, string spouse, string children,
            DateTime anniversary, string hobbies, string department, DateTime created, DateTime updated, string profession, string office, string bankAccount,
            string userPreferenceMessage, string userPreferenceCall, string userPreferenceVideo, string userPreferenceMail,
            ulong folderId, UniqueId uniqueId, VersionId versionId, ulong synchronizationFlags, ulong oldFolderId, ContactClass privacyClass, ISet<string> categoryNames, DateTime lastSend, int sendCount)
             : this(0UL, flags, type, gender, birthday, name, fileAs,
            listSubscribe, listUnsubscribe, listHelp, emails, homePages,
            telephones, addresses, instantMessengers, keys,
            comment, description, organization, title, languageList, avatar, avatarHash, componentUid,
            card, assistantsName, assistantsPhone, managersName, managersPhone, referredBy, spouse, children,
            anniversary, hobbies, department, created, updated, profession, office, bankAccount, userPreferenceMessage, userPreferenceCall, userPreferenceVideo, userPreferenceMail,
            folderId, uniqueId, versionId, synchronizationFlags, oldFolderId, privacyClass, categoryNames, lastSend, sendCount)
        { }

        public ItemFlags Flags { get { return flags; } set { flags = value; } }
        public ContactType Type { get { return type; } }
        public ContactClass Class { get { return privacyClass; } set { privacyClass = value; } }
        public Gender Gender { get { return gender; } set { gender = value; } }
        public DateTime Birthday { get { return birthday; } set { birthday = value; } }
        public ContactName Name { get { return name; } set { name = value; } }
        public string FileAs { get { return fileAs; } set { fileAs = value; } }
        public string ListSubscribe { get { return listSubscribe; } set { listSubscribe = value; } }
        public string ListUnsubscribe { get { return listUnsubscribe; } set { listUnsubscribe = value; } }
        public string ListHelp { get { return listHelp; } set { listHelp = value; } }
        public ICollection<ContactEmail> Emails { get { return emails; } }
        public ICollection<ContactHomepage> HomePages { get { return homePages; } }
        public ICollection<ContactTelephone> Telephones { get { return telephones; } }
        public ICollection<ContactAddress> Addresses { get { return addresses; } }
        public ICollection<ContactIM> InstantMessengers { get { return instantMessengers; } }
        public ICollection<ContactKey> Keys { get { return keys; } }
        public ICollection<string> LanguageList { get { return languageList; } }
        public string Comment { get { return comment; } set { comment = value; } }
        public string Description { get { return description; } set { description = value; } }
        public string Organization { get { return organization; } set { organization = value; } }
        public string Title { get { return title; } set { title = value; } }
        /// <summary>
        /// Avatar, Card and CategoryNames are virtual, and Copy reads Avatar and Card through these
        /// properties, so an override decides which value gets cloned.
        /// </summary>
        public virtual byte[] Avatar { get { return avatar; } set { avatar = value; } }
        public string AvatarHash { get { return avatarHash; } set { avatarHash = value; } }
        public string ComponentUid { get { return componentUid; } set { componentUid = value; } }
        public virtual Card Card { get { return card; } set { card = value; } }
        public string AssistantsName { get { return assistantsName; } set { assistantsName = value; } }
        public string AssistantsPhone { get { return assistantsPhone; } set { assistantsPhone = value; } }
        public string ManagersName { get { return managersName; } set { managersName = value; } }
        public string ManagersPhone { get { return managersPhone; } set { managersPhone = value; } }
        public string ReferredBy { get { return referredBy; } set { referredBy = value; } }
        public string Spouse { get { return spouse; } set { spouse = value; } }
        public string Children { get { return children; } set { children = value; } }
        public DateTime Anniversary { get { return anniversary; } set { anniversary = value; } }
        public string Hobbies { get { return hobbies; } set { hobbies = value; } }
        public string Department { get { return department; } set { department = value; } }
        public DateTime Created { get { return created; } set { created = value; } }
        public DateTime Updated { get { return updated; } set { updated = value; } }
        public string Profession { get { return profession; } set { profession = value; } }
        public string Office { get { return office; } set { office = value; } }
        public string BankAccount { get { return bankAccount; } set { bankAccount = value; } }
        public string UserPreferenceMessage { get { return userPreferenceMessage; } set { userPreferenceMessage = value; } }
        public string UserPreferenceCall { get { return userPreferenceCall; } set { userPreferenceCall = value; } }
        public string UserPreferenceVideo { get { return userPreferenceVideo; } set { userPreferenceVideo = value; } }
        public string UserPreferenceMail { get { return userPreferenceMail; } set { userPreferenceMail = value; } }
        public ulong FolderId { get { return folderId; } set { folderId = value; } }
        public UniqueId UniqueId { get { return uniqueId; } set { uniqueId = value; } }
        public VersionId VersionId { get { return versionId; } set { versionId = value; } }
        public ulong SynchronizationFlags { get { return synchronizationFlags; } set { synchronizationFlags = value; } }
        public ulong OldFolderId { get { return oldFolderId; } set { oldFolderId = value; } }
        public DateTime LastSend { get { return lastSend; } set { lastSend = value; } }
        public int SendCount { get { return sendCount; } set { sendCount = value; } }
        public virtual ISet<string> CategoryNames { get { return categoryNames; } }

        /// <summary>
        /// Returns a new ContactRepositoryItem whose collections can be edited without touching
        /// this one. Every collection property must be non-null, because the List and HashSet
        /// constructors throw ArgumentNullException on a null source.
        /// </summary>
        public override IRepositoryItem Copy()
        {
            // Each new List copies element references, so items can be added to or removed from
            // the copy independently, while the ContactEmail, ContactTelephone and other element
            // objects are the same instances in both.
            List<ContactEmail> emails = new List<ContactEmail>(Emails);
            List<ContactHomepage> homePages = new List<ContactHomepage>(HomePages);
            List<ContactTelephone> telephones = new List<ContactTelephone>(Telephones);
            List<ContactAddress> addresses = new List<ContactAddress>(Addresses);
            List<ContactIM> instantMessengers = new List<ContactIM>(InstantMessengers);
            List<ContactKey> keys = new List<ContactKey>(Keys);
            // The type test reads the field, but the fallback reads the virtual CategoryNames
            // property. Both branches pass OrdinalIgnoreCase, so in the fallback a source holding
            // "Work" and "work" becomes a one-entry set in the copy.
            HashSet<string> categoryNames = this.categoryNames is ImmutableValueSet<string> immutableSimpleValueSet ? immutableSimpleValueSet.ToHashSet(StringComparer.OrdinalIgnoreCase) : new HashSet<string>(CategoryNames, StringComparer.OrdinalIgnoreCase);
            // Avatar is read once into a local because it is both null-checked and cloned below,
            // so the virtual getter runs only one time.
            Card card = Card;
            byte[] avatar = Avatar;

            // The copy gets oid 0, every scalar and string as-is, a new language list, a cloned
            // byte array and a Card from Card.Clone. A null avatar or card stays null, and
            // MoveFolderId stays 0 because the constructor has no parameter for it.
            return new ContactRepositoryItem(0UL, Flags, Type, Gender, Birthday, Name,
                FileAs, ListSubscribe, ListUnsubscribe, ListHelp,
                emails, homePages, telephones, addresses,
                instantMessengers, keys, Comment,
                Description, Organization, Title, new List<string>(LanguageList),
                (avatar != null ? (byte[])avatar.Clone() : null), AvatarHash, ComponentUid,
                (Card)card?.Clone(),
                AssistantsName, AssistantsPhone, ManagersName, ManagersPhone, ReferredBy, Spouse, Children, Anniversary, Hobbies, Department, Created, Updated,
                Profession, Office, BankAccount, userPreferenceMessage, userPreferenceCall, userPreferenceVideo, userPreferenceMail,
                FolderId, UniqueId, VersionId, SynchronizationFlags, OldFolderId, Class, categoryNames, LastSend, SendCount);
        }

        /// <summary>
        /// Reads and writes moveFolderId directly; since Copy does not carry it, a value set here
        /// does not appear on duplicates.
        /// </summary>
        public ulong MoveFolderId { get => moveFolderId; set => moveFolderId = value; }
    }
}
