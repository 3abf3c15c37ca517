/*
 * Wraps a contact that lives in a SQLite-backed repository and loads its heavy parts only on first
 * use: the email, homepage, telephone, address, instant messenger and category-relation lists,
 * plus the avatar image and card stored as raw properties. The list getters fill their fields once
 * under a shared lock and then hand out read-only snapshot copies, while the add and remove
 * methods go to the store when one is attached and otherwise edit the in-memory lists. The avatar
 * and card are held through weak references, so a collected value is read back from the store the
 * next time it is asked for. Copy produces a plain detached item with zeroed ids.
 */
using RenriVel.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.iCalendar;
using RenriVel.Mail.Streams;
using RenriVel.Schedule;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.Text;
using SysImage = System.Drawing.Image;

namespace RenriVel.Storage.Data.SQLite
{
	internal class DbContactRepositoryItem : ContactRepositoryItem
	{
		/// <summary>
		/// When null, the item is detached: every list getter returns an empty list and edits touch
		/// only whatever lists are already in memory.
		/// </summary>
		internal DbContactRepository store;
		internal ICategoryRepository categoryStore;
		/// <summary>
		/// Weak references let the image and card be garbage collected; the getters fall back to
		/// the store's "avatar" and "card" properties when the target is gone.
		/// </summary>
		protected WeakReference avatarCache;
		protected WeakReference cardCache;
		/// <summary>
		/// Guards the lazily loaded list fields, so two threads cannot both load the same list or
		/// edit it while a snapshot is being copied.
		/// </summary>
		private object instanceLock = new object();

		/// <summary>
		/// The base receives null for the avatar and the card, so both are kept only through the
		/// weak caches set below and never in the base fields.
		/// </summary>
		public DbContactRepositoryItem(ulong oid, DbContactRepository store, ICategoryRepository categoryStore, ContactObjectFlags flags, ContactType type, Gender gender, DateTime birthday, ContactName name, string fileAs, string listSubscribe, string listUnsubscribe, string listHelp, List<ContactEmail> emails, List<ContactHomepage> homePages, List<ContactTelephone> telephones, List<ContactAddress> addresses, List<ContactIM> instantMessengers, string comment, string description, string organization, string title, List<string> languageList, SysImage avatar, string componentUid, Card card, string assistantsName, string assistantsPhone, string managersName, string managersPhone, string referredBy, string spouse, string children, DateTime anniversary, string hobbies, string department, DateTime created, DateTime updated, string profession, string office, string bankAccount, string accountId, ulong folderId, object uniqueId, object versionId, ulong synchronizationFlags, ulong oldFolderId, ScheduleClass privacyClass, CategoryRelationList categories)
			: base(oid, flags, type, gender, birthday, name, fileAs, listSubscribe, listUnsubscribe, listHelp, emails, homePages, telephones, addresses, instantMessengers, comment, description, organization, title, languageList, null, componentUid, null, assistantsName, assistantsPhone, managersName, managersPhone, referredBy, spouse, children, anniversary, hobbies, department, created, updated, profession, office, bankAccount, accountId, folderId, uniqueId, versionId, synchronizationFlags, oldFolderId, privacyClass, categories)
		{
			this.store = store;
			this.categoryStore = categoryStore;

			if (avatar != null) {
				avatarCache = new WeakReference(avatar);
			}

			if (card != null) {
				cardCache = new WeakReference(card);
			}
		}

		/// <summary>
		/// Copies the scalar fields of another item but passes null for every list and for the
		/// categories, so these are loaded from this item's store on first access rather than taken
		/// from the source item.
		/// </summary>
		public DbContactRepositoryItem(ulong oid, DbContactRepository store, ICategoryRepository categoryStore, IContactRepositoryItem item)
			: base(oid, item.Flags, item.Type, item.Gender, item.Birthday, new ContactName(item.Name), item.FileAs, item.ListSubscribe, item.ListUnsubscribe, item.ListHelp, null, null, null, null, null, item.Comment, item.Description, item.Organization, item.Title, new List<string>(item.LanguageList), null, item.ComponentUid, null, item.AssistantsName, item.AssistantsPhone, item.ManagersName, item.ManagersPhone, item.ReferredBy, item.Spouse, item.Children, item.Anniversary, item.Hobbies, item.Department, item.Created, item.Updated, item.Profession, item.Office, item.BankAccount, item.AccountId, item.FolderId, item.UniqueId, item.VersionId, item.SynchronizationFlags, item.OldFolderId, item.Class, null)
		{
			this.store = store;
			this.categoryStore = categoryStore;

			SysImage avatar = item.Avatar;
			if (avatar != null) {
				avatarCache = new WeakReference(avatar);
			}

			Card card = item.Card;
			if (card != null) {
				cardCache = new WeakReference(card);
			}
		}

		/// <summary>
		/// Returns an empty list whenever no store is attached, even if emails were passed to the
		/// constructor; with a store, the first call loads the list and later calls copy it, so
		/// callers never hold the live field.
		/// </summary>
		public override ICollection<ContactEmail> Emails
		{
			get
			{
				if (store == null) {
					return new List<ContactEmail>().AsReadOnly();
				}
				else {
					ICollection<ContactEmail> result;
					lock (instanceLock) {
						if (emails == null) {
							emails = store.LoadEmails(this);
						}

						// Copying inside the lock gives a snapshot that later AddEmail or
						// RemoveEmail calls cannot change underneath the caller.
						result = new List<ContactEmail>(emails).AsReadOnly();
					}
					return result;
				}
			}
		}

		/// <summary>
		/// Follows the same lazy-load-then-snapshot pattern as Emails, using the store's homepage
		/// loader.
		/// </summary>
		public override ICollection<ContactHomepage> HomePages
		{
			get
			{
				if (store == null) {
					return new List<ContactHomepage>().AsReadOnly();
				}
				else {
					ICollection<ContactHomepage> result;
					lock (instanceLock) {
						if (homePages == null) {
							homePages = store.LoadHomePages(this);
						}

						result = new List<ContactHomepage>(homePages).AsReadOnly();
					}
					return result;
				}
			}
		}

		/// <summary>
		/// Follows the same lazy-load-then-snapshot pattern as Emails, using the store's telephone
		/// loader.
		/// </summary>
		public override ICollection<ContactTelephone> Telephones
		{
			get
			{
				if (store == null) {
					return new List<ContactTelephone>().AsReadOnly();
				}
				else {
					ICollection<ContactTelephone> result;
					lock (instanceLock) {
						if (telephones == null) {
							telephones = store.LoadTelephones(this);
						}

						result = new List<ContactTelephone>(telephones).AsReadOnly();
					}
					return result;
				}
			}
		}

		/// <summary>
		/// Follows the same lazy-load-then-snapshot pattern as Emails, using the store's address
		/// loader.
		/// </summary>
		public override ICollection<ContactAddress> Addresses
		{
			get
			{
				if (store == null) {
					return new List<ContactAddress>().AsReadOnly();
				}
				else {
					ICollection<ContactAddress> result;
					lock (instanceLock) {
						if (addresses == null) {
							addresses = store.LoadAddresses(this);
						}

						result = new List<ContactAddress>(addresses).AsReadOnly();
					}
					return result;
				}
			}
		}

		/// <summary>
		/// Follows the same lazy-load-then-snapshot pattern as Emails, using the store's instant
		/// messenger loader.
		/// </summary>
		public override ICollection<ContactIM> InstantMessengers
		{
			get
			{
				if (store == null) {
					return new List<ContactIM>().AsReadOnly();
				}
				else {
					ICollection<ContactIM> result;
					lock (instanceLock) {
						if (instantMessengers == null) {
							instantMessengers = store.LoadIM(this);
						}

						result = new List<ContactIM>(instantMessengers).AsReadOnly();
					}
					return result;
				}
			}
		}

		/// <summary>
		/// The presence of a store decides whether to load, but the relations themselves come from
		/// the separate category repository.
		/// </summary>
		public override ICollection<CategoryRelation> CategoryRelations
		{
			get
			{
				if (store == null) {
					return new List<CategoryRelation>().AsReadOnly();
				}
				else {
					ICollection<CategoryRelation> result;
					lock (instanceLock) {
						if (categoryRelations == null) {
							categoryRelations = categoryStore.LoadRelations(this);
						}

						result = new List<CategoryRelation>(categoryRelations).AsReadOnly();
					}
					return result;
				}
			}
		}

		/// <summary>
		/// Drops the cached relations so the next CategoryRelations read reloads them from the
		/// category repository.
		/// </summary>
		internal void clearCategoryRelationCache()
		{
			lock (instanceLock) {
				categoryRelations = null;
			}
		}

		#region ICategorizable Members

		/// <summary>
		/// With a store, the store decides what is returned; without one, the items are appended
		/// only if the list was already loaded and are returned unchanged.
		/// </summary>
		public override IEnumerable<CategoryRelation> AddCategoryRelation(IEnumerable<CategoryRelation> items)
		{
			lock (instanceLock) {
				if (store != null) {
					IEnumerable<CategoryRelation> result = store.AddCategoryRelations(this, items, null);
					return result;
				}
				else {
					if (categoryRelations != null) {
						categoryRelations.AddRange(items);
					}
					return items;
				}
			}
		}

		/// <summary>
		/// With a store, the store's result is returned. Without one, the result is true when at
		/// least one item was not found in the loaded list, for example removing two relations of
		/// which only one is present gives true.
		/// </summary>
		public override bool RemoveCategoryRelation(IEnumerable<CategoryRelation> items)
		{
			lock (instanceLock) {
				if (store != null) {
					bool result = store.RemoveCategoryRelations(items);
					return result;
				}
				else {
					bool failed = false;
					if (categoryRelations != null) {
						foreach (CategoryRelation item in items) {
							if (!categoryRelations.Remove(item)) {
								failed = true;
							}
						}
					}

					return failed;
				}
			}
		}

		#endregion

		/// <summary>
		/// Reads the weak cache first; on a miss it loads the "avatar" property and decodes it,
		/// returning null when there is no store, no stored data, or the bytes cannot be read as an
		/// image.
		/// </summary>
		public override SysImage Avatar
		{
			get
			{
				SysImage img = null;

				WeakReference cache = avatarCache;
				if (cache == null || (img = cache.Target as SysImage) == null) {
					if (store == null) {
						return null;
					}

					byte[] data = store.LoadProperty(Oid, "avatar", "");
					if (data != null) {
						// Any decode exception is swallowed, so corrupt avatar data reads as a
						// missing avatar.
						try {
							img = SysImage.FromStream(new ScatteredMemoryStream(data));
							cache = new WeakReference(img);
						}
						catch {
							/* ignore load errors */
						}
					}
				}

				return img;
			}
			// Assigning null deletes the stored property and clears the cache; any other image is
			// encoded and written before being cached.
			set
			{
				if (store != null) {
					if (value == null) {
						store.RemoveProperty(Oid, "avatar", "");
					}
					else {
						ScatteredMemoryStream sms = Utils.Utils.GetStreamFromImage(value);

						store.StoreProperty(Oid, "avatar", "", sms.GetBuffer());
					}
				}

				if (value != null) {
					avatarCache = new WeakReference(value);
				}
				else {
					avatarCache = null;
				}
			}
		}

		/// <summary>
		/// Never returns null: a missing store, missing data or a FormatException while parsing all
		/// give a new empty Card.
		/// </summary>
		public override Card Card
		{
			get
			{
				Card card = null;

				if (cardCache == null || (card = cardCache.Target as Card) == null) {
					if (store == null) {
						return new Card();
					}

					byte[] data = store.LoadProperty(Oid, "card", "");
					if (data != null) {
						try {
							card = new Card(new ScatteredMemoryStream(data));
							if (card != null) {
								cardCache = new WeakReference(card);
							}
						}
						catch (FormatException) { /* ignore parsing errors from invalid VCard */ }
					}
				}

				return card ?? new Card();
			}
			// Only one card may ever be assigned. Once the cache field is set, here or by a
			// constructor, any further assignment throws, even if the weak target has since been
			// collected.
			set
			{
				if (cardCache == null) {
					cardCache = new WeakReference(value);

					if (store != null) {
						// Stored as the UTF-8 bytes of the composed card text, which the getter
						// later parses back from the same property.
						store.StoreProperty(Oid, "card", "", Encoding.UTF8.GetBytes(value.Compose()));
					}
				}
				else {
					throw new InvalidOperationException(RenriVel.Resources.Storage.Data.CannotAddSecondCard);
				}
			}
		}

		/// <summary>
		/// Passes the current cached list, which is null if Emails has never been read, to the
		/// store together with the new items.
		/// </summary>
		public override IEnumerable<ContactEmail> AddEmail(IEnumerable<ContactEmail> items)
		{
			lock (instanceLock) {
				if (store != null) {
					IEnumerable<ContactEmail> result = store.AddEmail(this, items, emails);
					return result;
				}
				else {
					if (emails != null) {
						emails.AddRange(items);
					}

					return items;
				}
			}
		}

		/// <summary>
		/// The cached list is edited first and the store second; the return value reflects only the
		/// cached list, being true when any item was missing from it, and stays false when the list
		/// was never loaded.
		/// </summary>
		public override bool RemoveEmail(IEnumerable<ContactEmail> items)
		{
			lock (instanceLock) {
				bool failed = false;
				if (emails != null) {
					foreach (ContactEmail item in items) {
						if (!emails.Remove(item)) {
							failed = true;
						}
					}
				}

				if (store != null) {
					store.RemoveEmails(items);
				}

				return failed;
			}
		}

		/// <summary>
		/// Same pattern as AddEmail, for homepages.
		/// </summary>
		public override IEnumerable<ContactHomepage> AddHomepage(IEnumerable<ContactHomepage> items)
		{
			lock (instanceLock) {
				if (store != null) {
					IEnumerable<ContactHomepage> result = store.AddHomepage(this, items, homePages);
					return result;
				}
				else {
					if (homePages != null) {
						homePages.AddRange(items);
					}

					return items;
				}
			}
		}

		/// <summary>
		/// Same pattern as RemoveEmail: cache first, then store, result from the cache only.
		/// </summary>
		public override bool RemoveHomepage(IEnumerable<ContactHomepage> items)
		{
			lock (instanceLock) {
				bool failed = false;
				if (homePages != null) {
					foreach (ContactHomepage item in items) {
						if (!homePages.Remove(item)) {
							failed = true;
						}
					}
				}

				if (store != null) {
					store.RemoveHomepages(items);
				}

				return failed;
			}
		}

		/// <summary>
		/// Same pattern as AddEmail, for telephones.
		/// </summary>
		public override IEnumerable<ContactTelephone> AddTelephone(IEnumerable<ContactTelephone> items)
		{
			lock (instanceLock) {
				if (store != null) {
					IEnumerable<ContactTelephone> result = store.AddTelephone(this, items, telephones);
					return result;
				}
				else {
					if (telephones != null) {
						telephones.AddRange(items);
					}

					return items;
				}
			}
		}

		/// <summary>
		/// Same pattern as RemoveEmail, for telephones.
		/// </summary>
		public override bool RemoveTelephone(IEnumerable<ContactTelephone> items)
		{
			lock (instanceLock) {
				bool failed = false;
				if (telephones != null) {
					foreach (ContactTelephone item in items) {
						if (!telephones.Remove(item)) {
							failed = true;
						}
					}
				}

				if (store != null) {
					store.RemoveTelephones(items);
				}

				return failed;
			}
		}

		/// <summary>
		/// Same pattern as AddEmail, for addresses.
		/// </summary>
		public override IEnumerable<ContactAddress> AddAddress(IEnumerable<ContactAddress> items)
		{
			lock (instanceLock) {
				if (store != null) {
					IEnumerable<ContactAddress> result = store.AddAddress(this, items, addresses);
					return result;
				}
				else {
					if (addresses != null) {
						addresses.AddRange(items);
					}

					return items;
				}
			}
		}

		/// <summary>
		/// Same pattern as RemoveEmail, for addresses.
		/// </summary>
		public override bool RemoveAddress(IEnumerable<ContactAddress> items)
		{
			lock (instanceLock) {
				bool failed = false;
				if (addresses != null) {
					foreach (ContactAddress item in items) {
						if (!addresses.Remove(item)) {
							failed = true;
						}
					}
				}

				if (store != null) {
					store.RemoveAddresses(items);
				}

				return failed;
			}
		}

		/// <summary>
		/// Same pattern as AddEmail, for instant messenger entries.
		/// </summary>
		public override IEnumerable<ContactIM> AddIM(IEnumerable<ContactIM> items)
		{
			lock (instanceLock) {
				if (store != null) {
					IEnumerable<ContactIM> result = store.AddIM(this, items, instantMessengers);
					return result;
				}
				else {
					if (instantMessengers != null) {
						instantMessengers.AddRange(items);
					}

					return items;
				}
			}
		}

		/// <summary>
		/// Same pattern as RemoveEmail, for instant messenger entries.
		/// </summary>
		public override bool RemoveIM(IEnumerable<ContactIM> items)
		{
			lock (instanceLock) {
				bool failed = false;
				if (instantMessengers != null) {
					foreach (ContactIM item in items) {
						if (!instantMessengers.Remove(item)) {
							failed = true;
						}
					}
				}

				if (store != null) {
					store.RemoveIM(items);
				}

				return failed;
			}
		}

		/// <summary>
		/// Builds a detached ContactRepositoryItem with oid 0. Each child entry is rebuilt with id
		/// 0, and each category relation with both ids 0, so the copy can be saved as a new record.
		/// </summary>
		public override IRepositoryItem Copy()
		{
			// The counts only size the new lists; each getter call takes its own snapshot, and
			// loads from the store if needed.
			List<ContactEmail> emails = new List<ContactEmail>(Emails.Count);
			List<ContactHomepage> homePages = new List<ContactHomepage>(HomePages.Count);
			List<ContactTelephone> telephones = new List<ContactTelephone>(Telephones.Count);
			List<ContactAddress> addresses = new List<ContactAddress>(Addresses.Count);
			List<ContactIM> ims = new List<ContactIM>(InstantMessengers.Count);
			CategoryRelationList categoryRelations = new CategoryRelationList(CategoryRelations.Count);

			foreach (ContactEmail e in Emails) {
				emails.Add(new ContactEmail(0, e));
			}

			foreach (ContactHomepage h in HomePages) {
				homePages.Add(new ContactHomepage(0, h));
			}

			foreach (ContactTelephone t in Telephones) {
				telephones.Add(new ContactTelephone(0, t));
			}

			foreach (ContactAddress a in Addresses) {
				addresses.Add(new ContactAddress(0, a));
			}

			foreach (ContactIM i in InstantMessengers) {
				ims.Add(new ContactIM(0, i));
			}

			foreach (CategoryRelation r in CategoryRelations) {
				categoryRelations.Add(new CategoryRelation(0, 0, r));
			}

			// The image is cloned while locked on the image object itself, so the copy does not
			// share the instance held by this item's cache.
			SysImage avatar = Avatar;
			if (avatar != null) {
				lock (avatar) {
					avatar = (SysImage)avatar.Clone();
				}
			}

			// The Card getter never returns null here, so the card is always cloned; the language
			// list and name are copied into new instances.
			return new ContactRepositoryItem(0, Flags, Type, Gender, Birthday, new ContactName(name), FileAs, ListSubscribe, ListUnsubscribe, ListHelp, emails, homePages, telephones, addresses, ims, Comment, Description, Organization, Title, new List<string>(LanguageList), avatar, ComponentUid, Card == null ? null : (Card)Card.Clone(), AssistantsName, AssistantsPhone, ManagersName, ManagersPhone, ReferredBy, Spouse, Children, Anniversary, Hobbies, Department, Created, Updated, Profession, Office, BankAccount, AccountId, FolderId, UniqueId, VersionId, SynchronizationFlags, OldFolderId, Class, categoryRelations);
		}
	}
}
