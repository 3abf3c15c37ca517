using RenriVel.Categories;
using RenriVel.Mail;
using System;
using System.Collections.Generic;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// Provides <see cref="RenriVel.Storage.IMailRepositoryItem"/> implementation.
    /// </summary>
    public class MailRepositoryItem : RepositoryItem, IMailRepositoryItem, ICategorizableRepositoryItemInternal
    {
        /// <summary>
        /// Protects members from changes.
        /// </summary>
        protected object instanceLock = new object();
        /// <summary>
        /// Private member store.
        /// </summary>
        private IMailEnvelope envelope;
        /// <summary>
        /// Private member store.
        /// </summary>
        private IMimePart structure;
        /// <summary>
        /// Private member store.
        /// </summary>
        private MailFlags flags;
        /// <summary>
        /// Private member store.
        /// </summary>
        private MailType type;
        /// <summary>
        /// Private member store.
        /// </summary>
        private long size;
        /// <summary>
        /// Private member store.
        /// </summary>
        private long operationsPerformed;
        /// <summary>
        /// Private member store.
        /// </summary>
        private TimeSpan editTime;
        /// <summary>
        /// Private member store.
        /// </summary>
        private string accountId;
        /// <summary>
        /// Private member store.
        /// </summary>
        private ulong folderId;
        /// <summary>
        /// Private member store.
        /// </summary>
        private object uniqueId;
        /// <summary>
        /// Private member store.
        /// </summary>
        private object versionId;
        /// <summary>
        /// Private member store.
        /// </summary>
        private ulong synchronizationFlags;
        /// <summary>
        /// Private member store.
        /// </summary>
        private ulong oldFolderId;
        /// <summary>
        /// Private member store.
        /// </summary>
        private DateTime receivedDate;
        /// <summary>
        /// Private member store.
        /// </summary>
        private DateTime replyDate;
        /// <summary>
        /// Private member store.
        /// </summary>
        private DateTime forwardDate;
        /// <summary>
        /// Private member store.
        /// </summary>
        private MailDownloadState downloadState;
        /// <summary>
        /// Private member store.
        /// </summary>
        private ulong moveFolderId;
        /// <summary>
        /// Member store for the category relations.
        /// </summary>
        protected CategoryRelationList categoryRelations;
        /// <summary>
        /// Initializes a new instance of the <see cref="MailRepositoryItem"/> class.
        /// </summary>
        /// <param name="envelope">The message envelope.</param>
        /// <param name="structure">The message structure.</param>
        /// <param name="flags">The message flags.</param>
        /// <param name="type">The type of the mail storage item.</param>
        /// <param name="size">The messages size in bytes.</param>
        /// <param name="operationsPerformed">Self documented.</param>
        /// <param name="editTime">Time being editing.</param>
        /// <param name="accountId">Account identity.</param>
        /// <param name="folderId">Folder this belongs to.</param>
        /// <param name="uniqueId">Unique identifier.</param>
        /// <param name="versionId">Version id</param>
        /// <param name="synchronizationFlags">Flags fetched from the server.</param>
        /// <param name="oldFolderId">Self documented.</param>
        /// <param name="receivedDate">Self documented.</param>
        /// <param name="replyDate">Self documented.</param>
        /// <param name="forwardDate">Self documented.</param>
        /// <param name="downloadState">Current state of the download.</param>
        /// <param name="categoryRelations">Category relations.</param>
        public MailRepositoryItem(IMailEnvelope envelope, IMimePart structure, MailFlags flags, MailType type, long size, long operationsPerformed, TimeSpan editTime, string accountId, ulong folderId, object uniqueId, object versionId, ulong synchronizationFlags, ulong oldFolderId, DateTime receivedDate, DateTime replyDate, DateTime forwardDate, MailDownloadState downloadState, CategoryRelationList categoryRelations) : this(0, envelope, structure, flags, type, size, operationsPerformed, editTime, accountId, folderId, uniqueId, versionId, synchronizationFlags, oldFolderId, receivedDate, replyDate, forwardDate, downloadState, categoryRelations) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MailRepositoryItem"/> class.
        /// </summary>
        /// <param name="oid">Self documented.</param>
        /// <param name="envelope">The message envelope.</param>
        /// <param name="structure">The message structure.</param>
        /// <param name="flags">The message flags.</param>
        /// <param name="type">The type of the mail storage item.</param>
        /// <param name="size">The messages size in bytes.</param>
        /// <param name="operationsPerformed">Self documented.</param>
        /// <param name="editTime">Time being editing.</param>
        /// <param name="accountId">Account identity.</param>
        /// <param name="folderId">Folder this belongs to.</param>
        /// <param name="uniqueId">Unique identifier.</param>
        /// <param name="versionId">Version id</param>
        /// <param name="synchronizationFlags">Flags fetched from the server.</param>
        /// <param name="oldFolderId">Self documented.</param>
        /// <param name="receivedDate">Self documented.</param>
        /// <param name="replyDate">Self documented.</param>
        /// <param name="forwardDate">Self documented.</param>
        /// <param name="downloadState">Current state of the download.</param>
        /// <param name="categoryRelations">Category relations.</param>
        public MailRepositoryItem(ulong oid, IMailEnvelope envelope, IMimePart structure, MailFlags flags, MailType type, long size, long operationsPerformed, TimeSpan editTime, string accountId, ulong folderId, object uniqueId, object versionId, ulong synchronizationFlags, ulong oldFolderId, DateTime receivedDate, DateTime replyDate, DateTime forwardDate, MailDownloadState downloadState, CategoryRelationList categoryRelations)
            : base(oid)
        {
            // The first constructor passes 0 as the oid, so an item built without an oid starts
            // with that value until storage assigns one.
            this.envelope = envelope;
            this.structure = structure;
            this.flags = flags;
            this.size = size;
            this.type = type;
            this.operationsPerformed = operationsPerformed;
            this.editTime = editTime;
            this.accountId = accountId;
            this.folderId = folderId;
            this.versionId = versionId;
            this.uniqueId = uniqueId;
            this.synchronizationFlags = synchronizationFlags;
            this.oldFolderId = oldFolderId;
            this.receivedDate = receivedDate;
            this.replyDate = replyDate;
            this.forwardDate = forwardDate;
            this.downloadState = downloadState;
            // The category list is stored by reference and may be null; the getter and the
            // internal helpers tolerate null, but AddCategoryRelation and RemoveCategoryRelation
            // dereference it directly.
            this.categoryRelations = categoryRelations;
        }
        /// <summary>
        /// Gets the message envelope.
        /// </summary>
        public IMailEnvelope Envelope
        {
            get { return envelope; }
        }
        /// <summary>
        /// Gets the message structure.
        /// </summary>
        public IMimePart Structure
        {
            get { return structure; }
        }
        /// <summary>
        /// Gets or sets self documented.
        /// </summary>
        public MailFlags Flags
        {
            get { return flags; }
            set { flags = value; }
        }
        /// <summary>
        /// Gets or sets self documented.
        /// </summary>
        ItemFlags ISynchronizableRepositoryItem.Flags
        {
            // The interface view reinterprets the same bits, so MailFlags and ItemFlags must keep
            // matching values for the flags that synchronization reads or writes.
            get { return (ItemFlags)flags; }
            // Bits set through the interface are kept as they are, even ones with no named
            // MailFlags value.
            set { flags = (MailFlags)value; }
        }
        /// <summary>
        /// Gets the item type.
        /// </summary>
        public MailType Type
        {
            get { return type; }
        }

        /// <summary>
        /// Gets the mail storage item size.
        /// </summary>
        public long Size
        {
            get { return size; }
        }
        /// <summary>
        /// Gets self documented.
        /// </summary>
        public long OperationsPerformed
        {
            get { return operationsPerformed; }
        }

        /// <summary>
        /// Gets the time spent editing.
        /// </summary>
        public TimeSpan EditTime
        {
            get { return editTime; }
        }

        /// <summary>
        /// Gets or sets the account id.
        /// </summary>
        public string AccountId
        {
            get { return accountId; }
            set { accountId = value; }
        }
        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        public ulong FolderId
        {
            get { return folderId; }
            set { folderId = value; }
        }
        /// <summary>
        /// Gets or sets unique identifier.
        /// </summary>
        public object UniqueId
        {
            get { return uniqueId; }
            set { uniqueId = value; }
        }
        /// <summary>
        /// Gets or sets version identifier.
        /// </summary>
        /// <value>The version identifier.</value>
        public object VersionId
        {
            get { return versionId; }
            set { versionId = value; }
        }
        /// <summary>
        /// Gets or sets synchronization flags.
        /// </summary>
        public ulong SynchronizationFlags
        {
            get { return synchronizationFlags; }
            set { synchronizationFlags = value; }
        }
        /// <summary>
        /// Gets or sets self documented.
        /// </summary>
        public ulong OldFolderId
        {
            get { return oldFolderId; }
            set { oldFolderId = value; }
        }
        /// <summary>
        /// Gets self documented.
        /// </summary>
        public DateTime ReceivedDate
        {
            get { return receivedDate; }
        }
        /// <summary>
        /// Gets or sets self documented.
        /// </summary>
        public DateTime ReplyDate
        {
            get { return replyDate; }
            set { replyDate = value; }
        }
        /// <summary>
        /// Gets or sets self documented.
        /// </summary>
        public DateTime ForwardDate
        {
            get { return forwardDate; }
            set { forwardDate = value; }
        }
        /// <summary>
        /// Gets or sets self documented.
        /// </summary>
        public MailDownloadState DownloadState
        {
            get { return downloadState; }
            set { downloadState = value; }
        }
        /// <summary>
        /// Gets the parent type.
        /// </summary>
        public CategoryParentTypes CategoryParentType
        {
            // Every mail item reports the Email parent type, whatever its MailType.
            get { return CategoryParentTypes.Email; }
        }
        /// <summary>
        /// Gets category relations.
        /// </summary>
        public virtual System.Collections.Generic.ICollection<CategoryRelation> CategoryRelations
        {
            get { 
                // When no list is held, a fresh empty list is wrapped, so callers always get a
                // read-only collection and never null, and nothing they do through it reaches this
                // item.
                return (categoryRelations??new CategoryRelationList()).AsReadOnly(); }
        }
        /// <summary>
        /// Adds the specified relations.
        /// </summary>
        /// <param name="items">The relations.</param>
        /// <returns>The added relations.</returns>
        public virtual IEnumerable<CategoryRelation> AddCategoryRelation(System.Collections.Generic.IEnumerable<CategoryRelation> items)
        {
            // The input is enumerated once here and returned unchanged, so a lazy sequence runs
            // again if the caller enumerates the result.
            categoryRelations.AddRange(items);
            return items;
        }
        /// <summary>
        /// Removes the specified relations.
        /// </summary>
        /// <param name="items">The relations.</param>
        /// <returns>True if any relation could not be removed.</returns>
        public virtual bool RemoveCategoryRelation(System.Collections.Generic.IEnumerable<CategoryRelation> items)
        {
            // The result is inverted against the usual convention: true means at least one
            // relation was not found, and an empty input returns false.
            bool anyFailed = false;
            // Removal continues after a miss, so every matching relation is removed even when some
            // are absent.
            foreach (CategoryRelation item in items)
            {
                if (!categoryRelations.Remove(item)) {
                    anyFailed = true;
                }
            }
            return anyFailed;
        }
        /// <summary>
        /// Sorts the categories.
        /// </summary>
        public void SortCategories() {
            // Ordering comes from CategoryRelationList.Sort; a null list is left as it is.
            if (categoryRelations != null)
                categoryRelations.Sort();

        }
        /// <summary>
        /// Adds the category relation internal.
        /// </summary>
        /// <param name="relation">The relation.</param>
        public void AddCategoryRelationInternal(CategoryRelation relation)
        {
            // The internal helpers skip silently when the list is null, so changes made before a
            // list exists are lost.
            if (categoryRelations != null)
                categoryRelations.Add(relation);
        }
        /// <summary>
        /// Modifies the category relation internal.
        /// </summary>
        /// <param name="relation">The relation.</param>
        public void ModifyCategoryRelationInternal(CategoryRelation relation)
        {
            if (categoryRelations != null)
                categoryRelations.Replace(relation);
        }
        /// <summary>
        /// Removes the category relation internal.
        /// </summary>
        /// <param name="relation">The relation.</param>
        public void RemoveCategoryRelationInternal(CategoryRelation relation)
        {
            if (categoryRelations != null)
                categoryRelations.Remove(relation);
        }
        /// <summary>
        /// Copies this instance.
        /// </summary>
        public override IRepositoryItem Copy()
        {
            // Copy builds new relations with zero ids and a zero oid, so the copy stores as a new
            // item and is not linked to this item's relations.
            var rels = new CategoryRelationList(CategoryRelations.Count);
            foreach (var rel in CategoryRelations)
            {
                rels.Add(new CategoryRelation(0, 0, rel));
            }
            // Envelope, structure and the identifier objects are shared by reference with the
            // copy, not duplicated.
            return new MailRepositoryItem(0, envelope, structure, flags, type, size, operationsPerformed, editTime, accountId, folderId, uniqueId, versionId, synchronizationFlags, oldFolderId, receivedDate, replyDate, forwardDate, downloadState, rels);
        }
        /// <summary>
        /// Gets or sets the move folder id.
        /// </summary>
        public ulong MoveFolderId
        {
            get { return moveFolderId; }
            set { moveFolderId = value; }
        }
    }
}
