namespace RenriVel.Storage.Application.PrivacyList
{
    using RenriVel.IM;
    using RenriVel.Objects;
    using RenriVel.Storage;
    using RenriVel.Storage.Data;
    using RenriVel.Storage.IM.Data;
    using RenriVel.Storage.Query;
    using System;
    using System.Collections.Generic;
    using RenriVel.Accounts;

    /// <summary>
    /// Represents an updatable privacy list in the storage manager.
    /// </summary>
    public class PrivacyList : IInternalUpdatableItem, IUpdatableObject
    {
        /// <summary>
        /// Gets triggered when the privacy list has been modified.
        /// </summary>
        public event EventHandler<EventArgs> PrivacyListModified;

        IRepository<IPrivacyListRepositoryItem> repository;
        internal IPrivacyListRepositoryItem privacyListRepositoryItem;
        ICollection<PrivacyItem> items;

        /// <summary>
        /// Gets the name of the privacy list.
        /// </summary>
        public string Name => this.privacyListRepositoryItem.Name;
        
        /// <summary>
        /// Gets or sets the flags of the privacy list.
        /// </summary>
        public PrivacyListFlags Flags
        {
            get => this.privacyListRepositoryItem.Flags;
            set
            {
                // The assignment is wrapped in its own update, so inside an outer BeginUpdate the
                // save is deferred until the outermost EndUpdate.
                this.BeginUpdate();
                this.privacyListRepositoryItem.Flags = value;
                this.updatedFlags = true;
                this.EndUpdate();
            }
        }

        /// <summary>
        /// Gets a read-only collection of the items of the privacy list.
        /// </summary>
        public ICollection<PrivacyItem> Items
        {
            get
            {
                // Built once on first access and then reused; it is given this list and the
                // "items" field name, so changes made through it can report back through
                // UpdateField.
                if (this.items == null)
                    this.items = new DependentImmutableValueCollection<PrivacyItem>(
                        this,
                        "items",
                        this.privacyListRepositoryItem.Items);

                return this.items;
            }
        }

        /// <summary>
        /// Finds a privacy item.
        /// </summary>
        /// <param name="resourceIdentifier">The resource identifier to
        /// look for.</param>
        /// <returns>A <see cref="PrivacyItem"/> when found, otherwise
        /// <see langword="null"/>.</returns>
        public PrivacyItem FindPrivacyItem(string resourceIdentifier)
        {
            foreach (PrivacyItem privacyItem in this.Items)
                if (privacyItem.ResourceIdentifier == resourceIdentifier)
                    return privacyItem;

            return null;
        }

        /// <summary>
        /// Finds a privacy item, optionally create one when missing.
        /// </summary>
        /// <param name="resourceIdentifier">The resource identifier to
        /// look for.</param>
        /// <param name="createWhenMissing">Indicates if the item should
        /// be created using the default settings, when missing.</param>
        /// <returns>A <see cref="PrivacyItem"/> when found, otherwise
        /// <see langword="null"/>.</returns>
        /// <remarks>If <paramref name="createWhenMissing"/> is 
        /// <see langword="true"/> it is guaranteed that the item will not
        /// be <see langword="null"/>.</remarks>
        public PrivacyItem FindPrivacyItem(string resourceIdentifier,
            bool createWhenMissing)
        {
            var privacyItem = this.FindPrivacyItem(resourceIdentifier);
            // A newly created item is returned without being added to Items, so the list is
            // unchanged and a second call for the same identifier creates another item.
            if (privacyItem == null && createWhenMissing)
                privacyItem = new PrivacyItem(
                    PrivacyItemType.ResourceIdentifier,
                    resourceIdentifier,
                    (this.Flags.HasFlag(PrivacyListFlags.DefaultAllowFlag)
                    ? PrivacyItemFlags.MessageFromContacts : PrivacyItemFlags.None) |
                    (this.Flags.HasFlag(PrivacyListFlags.DefaultAllowStrangers)
                    ? PrivacyItemFlags.MessageFromStrangers : PrivacyItemFlags.None) |
                    (this.Flags.HasFlag(PrivacyListFlags.DefaultAllowGroup)
                    ? PrivacyItemFlags.MessageFromGroups : PrivacyItemFlags.None));

            return privacyItem;
        }

        internal PrivacyList(IRepository<IPrivacyListRepositoryItem> repository,
            IPrivacyListRepositoryItem privacyListRepositoryItem)
        {
            this.repository = repository;
            this.privacyListRepositoryItem = privacyListRepositoryItem;
        }

        /// <summary>
        /// Overrides the default ToString method of objects for privacy lists.
        /// </summary>
        /// <returns>Returns a string to identify the privacy list.</returns>
        public override string ToString()
        {
            return this.privacyListRepositoryItem.Oid.ToString();
        }

        /// <summary>
        /// Compares privacy lists.
        /// </summary>
        /// <param name="obj">Other privacy list to compare.</param>
        /// <returns>True if both are equal, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // Equality and hashing both rest on the storage Oid text, so two wrappers over the
            // same stored row are equal even when they are different instances.
            return obj is PrivacyList && ((PrivacyList)obj).ToString() == this.ToString();
        }

        /// <summary>
        /// Gets a hash code that matches the identification of the privacy list.
        /// </summary>
        /// <returns>The hash code of the privacy list.</returns>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// Gets the default <see cref="PrivacyItemFlags"/> set on the privacy list.
        /// </summary>
        public PrivacyItemFlags DefaultPrivacyItemFlags
        {
            get
            {
                // Each default-allow list flag maps to one item flag, e.g. DefaultAllowFlag |
                // DefaultAllowGroup gives MessageFromContacts | MessageFromGroups.
                // DefaultAllowIsGlobal has no item flag and adds nothing.
                PrivacyItemFlags result =
                    (this.Flags.HasFlag(PrivacyListFlags.DefaultAllowFlag) ? PrivacyItemFlags.MessageFromContacts : PrivacyItemFlags.None) |
                    (this.Flags.HasFlag(PrivacyListFlags.DefaultAllowStrangers) ? PrivacyItemFlags.MessageFromStrangers : PrivacyItemFlags.None) |
                    (this.Flags.HasFlag(PrivacyListFlags.DefaultAllowGroup) ? PrivacyItemFlags.MessageFromGroups : PrivacyItemFlags.None);

                return result;
            }
        }

        /// <summary>
        /// Only "flags" and "items" are tracked; any other field name throws NotSupportedException,
        /// so a new persisted field needs its own dirty flag here and in EndUpdate.
        /// </summary>
        void IInternalUpdatableItem.UpdateField(params string[] fieldNames)
        {
            foreach (string fieldName in fieldNames)
                if (fieldName == "flags")
                    this.updatedFlags = true;
                else if (fieldName == "items")
                    this.updatedItems = true;
                else	
                    throw new NotSupportedException();
        }

        private int beginUpdateCounter = 0;
        private bool updatedFlags = false;
        private bool updatedItems = false;

        /// <summary>
        /// Invokes prior to updating this item in the database.
        /// </summary>
        public void BeginUpdate()
        {
            this.beginUpdateCounter++;
        }

        /// <summary>
        /// Invokes after the item has been updated in the database.
        /// </summary>
        public bool EndUpdate()
        {
            // Calls nest: only the outermost EndUpdate, when the counter returns to zero, saves
            // and raises the event. An EndUpdate without a matching BeginUpdate drives the counter
            // negative and no later save happens.
            this.beginUpdateCounter--;

            if (this.beginUpdateCounter == 0)
            {
                if (this.updatedFlags || this.updatedItems)
                {
                    var list = new List<string>();
                    if (this.updatedFlags)
                        list.Add("flags");
                    if (this.updatedItems)
                        list.Add("items");

                    // The field list holds only what changed, e.g. a flags-only change saves
                    // ["flags"]. The dirty flags are reset only after the save and the event, so
                    // if either throws they stay set for the next outermost EndUpdate.
                    RepositoryExtensions.ModifyItem(this.repository, null, this.privacyListRepositoryItem, list);

                    // and also trigger the event
                    this.PrivacyListModified?.Invoke(this, EventArgs.Empty);

                    // and we are done
                    this.updatedFlags = this.updatedItems = false;
                }

                return true;
            }
            return false;
        }
    }

	/// <summary>
	/// Represents a manager for storing and updating privacy lists from and to the
	/// storage manager.
	/// </summary>
	public class PrivacyListManager
	{
        IRepository<IPrivacyListRepositoryItem> privacyListRepository;

        List<PrivacyList> listCachedPrivacyLists;
        /// <summary>
        /// Constructs a new <see cref="PrivacyListManager"/> to work with
        /// the privacy lists of the specified account.
        /// </summary>
        /// <param name="account">The account whose storage is used.
        /// </param>
        public PrivacyListManager(Accounts.IIMAccount account)
		{
            this.privacyListRepository = account.ItemRepositories.PrivacyListRepository;
            this.listCachedPrivacyLists = new List<PrivacyList>();
		}

		/// <summary>
		/// Adds a new <see cref="PrivacyList"/> to storage.
		/// </summary>
		/// <param name="privacyList">The privacy list to add to the storage.</param>
		public void AddPrivacyList(PrivacyList privacyList)
        {
            // A fresh repository item is written from the list's name, flags and items; the passed
            // instance keeps its old backing item and is not added to the cache.
            RepositoryExtensions.Add(this.privacyListRepository, new IPrivacyListRepositoryItem[]
            {
                new PrivacyListRepositoryItem(
                    privacyList.Name,
                    privacyList.Flags,
                    privacyList.Items)
            });
        }

        /// <summary>
        /// Gets available PrivacyLists from storage.
        /// </summary>
        /// <returns>An enumeration of <see cref="PrivacyList"/> instances
        /// available in storage.</returns>
        public IEnumerable<PrivacyList> GetPrivacyLists()
        {
            // The storage query is run lazily as the result is enumerated, and each stored list is
            // matched to its cached wrapper by Oid so callers share one instance per list.
            foreach (IPrivacyListRepositoryItem storageItem in
                this.privacyListRepository.Find(null))
            {
                PrivacyList tempList = this.findPrivacyListInCache(storageItem);
                if (tempList == null)
                {
                    tempList = new PrivacyList(this.privacyListRepository, storageItem);
                    listCachedPrivacyLists.Add(tempList);
                }

                yield return tempList;
            }
        }

        private PrivacyList findPrivacyListInCache(IPrivacyListRepositoryItem storageItem)
        {
            foreach (PrivacyList item in this.listCachedPrivacyLists)
            {
                if (item.privacyListRepositoryItem.Oid == storageItem.Oid)
                {
                    return item;
                }
            }
            return null;
        }

        public PrivacyList GetPrivacyList(string name)
        {

            // Only the first match is used; the loop returns on its first pass.
            foreach (IPrivacyListRepositoryItem pList in this.privacyListRepository
                .Find(new QueryDefinition(
                BooleanQuery.MatchAll(new PrivacyListNameQuery(name)))))
            {
                // this is as it is supposed to be, there should not be two
                // lists with the same name
                var privacyList = this.findPrivacyListInCache(pList);
                if (privacyList == null)
                {
                    privacyList = new PrivacyList(this.privacyListRepository, pList);
                    listCachedPrivacyLists.Add(privacyList);
                }

                return privacyList;
            }

            // create a default privacy list
            PrivacyListFlags pFlags;
            // The "invisibility" list gets DefaultAllowIsGlobal instead of DefaultAllowStrangers,
            // so items created from it do not allow messages from strangers.
            if (name == "invisibility")
            {
                pFlags = PrivacyListFlags.DefaultAllowFlag |
                    PrivacyListFlags.DefaultAllowIsGlobal |
                    PrivacyListFlags.DefaultAllowGroup;
            }
            else
                pFlags = PrivacyListFlags.DefaultAllowFlag |
                            PrivacyListFlags.DefaultAllowStrangers |
                            PrivacyListFlags.DefaultAllowGroup;
            var list = RepositoryExtensions.Add(this.privacyListRepository,
                new IPrivacyListRepositoryItem[]
                {
                    new PrivacyListRepositoryItem(name, pFlags, new PrivacyItem[0])
                });
            // Only the first stored item is wrapped and cached; null is returned only if the add
            // yields nothing.
            foreach (IPrivacyListRepositoryItem pList in list)
            {
                var privacyList = new PrivacyList(this.privacyListRepository, pList);
                this.listCachedPrivacyLists.Add(privacyList);
                return privacyList;
            }

            return null;
        }
    }
}
