using System;
using System.Collections.Generic;
using RenriVel.Attachments;
using RenriVel.Storage.Attachment.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Application.Attachment
{
    #region AttachmentItemCollection class

    /// <summary>
    /// Attachment item collection class.
    /// </summary>
    public class AttachmentItemCollection<TItem, TStorageItem> : ICollection<IAttachment>
         where TItem : Item<TItem, TStorageItem>, IAttachmentsItem, new()
        where TStorageItem : class, IRepositoryItemWithFolder, IRepositoryItemWithAccount, ISynchronizableRepositoryItem
    {
        /// <summary>
        /// Binds each stored attachment record to a single in-memory attachment object, so repeated
        /// enumeration returns the same instance for the same record. Entries are added only while
        /// enumerating in store mode and dropped through DependentObjectRemoved.
        /// </summary>
        internal Dictionary<RepositoryItem, IAttachment> items = new Dictionary<RepositoryItem, IAttachment>();
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AttachmentItemCollection{TItem, TStorageItem}"/> class.
        /// </summary>
        /// <param name="parentItem">The parent item.</param>
        public AttachmentItemCollection(TItem parentItem)
        {
            // Save parent item
            this.parentItem = parentItem;

            // Check if item has been yet saved
            if (this.usePrototypes())
            {
                // Create prototype collection
                this.prototypeItems = new List<IAttachment>();
            }
        }

        #endregion

        #region Methods

        internal void DependentObjectRemoved(RepositoryItem repositoryItem)
        {
            // Removing a record that was never bound does nothing.
            this.items.Remove(repositoryItem);
        }

        /// <summary>
        /// Determines whether [is use prototypes].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is use prototypes]; otherwise, <c>false</c>.
        /// </returns>
        private bool usePrototypes()
        {
            // A parent with no data object yet, or one whose Oid is 0, has not been saved. Its
            // attachments are then held in memory.
            if (this.parentItem.DataObject != null)
            {
                return this.parentItem.DataObject.Oid == 0;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Adds the specified attachment to collection.
        /// </summary>
        /// <param name="item">The attachment to be added to the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
        /// <exception cref="T:System.NotSupportedException">The <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.</exception>
        public virtual void Add(IAttachment item)
        {
            // Check if this item is prototype
            if (this.prototypeItems != null)
            {
                // Add in prototype item
                this.prototypeItems.Add(item);
            }
            else
            {
                // The add is recorded as an update of the parent between BeginUpdate and
                // EndUpdate, not written to the store directly. The store write happens in
                // AddAttachment.
                this.parentItem.BeginUpdate();

                // Create new item
                this.parentItem.UpdateAdd(this.CreateApplicationItem(item));

                this.parentItem.EndUpdate();
            }
        }


        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        /// <exception cref="T:System.NotSupportedException">The <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.</exception>
        public virtual void Clear()
        {
            // Check if this item is prototype
            if (this.prototypeItems != null)
            {
                this.prototypeItems.Clear();
            }
            else
            {
                this.parentItem.BeginUpdate();

                foreach (RepositoryItem item in this.items.Keys)
                {
                    this.parentItem.UpdateRemove(item);
                }

                this.parentItem.EndUpdate();
            }
        }

        /// <summary>
        /// Determines whether the <see cref="T:System.Collections.Generic.ICollection`1"/>
        /// contains a specific value.
        /// </summary>
        /// <param name="item">The attachment to locate in the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
        /// <returns>
        /// true if item is found in the <see cref="T:System.Collections.Generic.ICollection`1"/>; otherwise, false.
        /// </returns>
        public bool Contains(IAttachment item)
        {
            foreach (IAttachment thisItem in this)
            {
                // This is a reference comparison. In store mode it matches only objects handed out
                // by this collection's enumerator.
                if (thisItem == item)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Copies the elements of the <see cref="T:System.Collections.Generic.ICollection`1"/> to an <see cref="T:System.Array"/>, starting at a particular <see cref="T:System.Array"/> index.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="T:System.Array"/> that is the destination of the elements copied from <see cref="T:System.Collections.Generic.ICollection`1"/>. The <see cref="T:System.Array"/> must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in <paramref name="array"/> at which copying begins.</param>
        public void CopyTo(IAttachment[] array, int arrayIndex)
        {
            foreach (IAttachment thisItem in this)
            {
                // The array needs room for every element from arrayIndex onward, because this
                // copies the live enumeration.
                array[arrayIndex++] = thisItem;
            }
        }

        /// <summary>
        /// Gets the number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <returns>
        /// The number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </returns>
        public virtual int Count
        {
            get
            {
                // Check if this items are prototype
                if (this.prototypeItems != null)
                {
                    return this.prototypeItems.Count;
                }
                else
                {
                    // Counts in the store, so the result includes attachments that have never been
                    // enumerated and have no bound object yet.
                    return (Int32)RepositoryFactory.AttachmentRepository.GetCount(new QueryDefinition(new BooleanQuery(true,
                        new FieldQuery("attachmentsItemId", this.parentItem.DataObject.Oid),
                        new FieldQuery("type", (UInt32)AttachmentItem<TItem, TStorageItem>.GetItemType(typeof(TItem))))));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.
        /// </summary>
        /// <returns>true if the <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only; otherwise, false.
        /// </returns>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <param name="item">The object to remove from the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
        /// <returns>
        /// true if item was successfully removed from the <see cref="T:System.Collections.Generic.ICollection`1"/>; otherwise, false. This method also returns false if item is not found in the original <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </returns>
        /// <exception cref="T:System.NotSupportedException">The <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.</exception>
        public virtual bool Remove(IAttachment item)
        {
            // Check if this items are prototype
            if (this.prototypeItems != null)
            {
                return this.prototypeItems.Remove(item);
            }
            else
            {
                this.parentItem.BeginUpdate();

                this.parentItem.UpdateRemove(item);

                this.parentItem.EndUpdate();

                return true;
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        public virtual IEnumerator<IAttachment> GetEnumerator()
        {
            // Check if this items are prototype
            if (this.prototypeItems != null)
            {
                // Go trough items
                foreach (IAttachment item in this.prototypeItems)
                {
                    yield return item;
                }

                // Stops here so that an unsaved parent, whose Oid is not yet meaningful, never
                // queries the store.
                yield break;
            }

            // Filters by both the parent's Oid and the type code derived from TItem, so only
            // attachments of this kind of parent are returned for that Oid. Count uses the same
            // query, so the two must stay in step.
            using (IEnumerator<IAttachmentRepositoryItem> enumerator = RepositoryFactory.AttachmentRepository.Find(new QueryDefinition(new BooleanQuery(true,
                new FieldQuery("attachmentsItemId", this.parentItem.DataObject.Oid),
                new FieldQuery("type", (UInt32)AttachmentItem<TItem, TStorageItem>.GetItemType(typeof(TItem)))))).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    // Check if application item already exists for this repository item
                    AttachmentRepositoryItem repositoryItem = (AttachmentRepositoryItem)enumerator.Current;

                    IAttachment item;
                    // Reuses the bound object where one exists. Without this, each enumeration
                    // would produce new objects, and Contains, which compares references, would
                    // fail for attachments obtained earlier.
                    if (!this.items.TryGetValue(repositoryItem, out item))
                    {
                        // The parent item is passed in so the new object refers back to the mail
                        // item that owns it.
                        item = new AttachmentItem<TItem, TStorageItem>(repositoryItem, this.parentItem);

                        // This item is now binded with repository item
                        this.items[repositoryItem] = item;
                    }

                    yield return item;
                }
            }
        }

        /// <summary>
        /// The non-generic enumerator uses the same logic, including the store query and object
        /// binding.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Creates the application item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        protected IAttachment CreateApplicationItem(IAttachment item)
        {
            // Wraps the given attachment with the parent item, producing an object that can be
            // passed to UpdateAdd.
            return new AttachmentItem<TItem, TStorageItem>(item, this.parentItem);
        }

        /// <summary>
        /// Saves the prototype attachments.
        /// </summary>
        internal void SavePrototypeAttachments()
        {
            // Check if this item is prototype
            if (this.prototypeItems != null && this.prototypeItems.Count > 0)
            {
                // All prototypes are added within one BeginUpdate/EndUpdate pair, so they are
                // applied as a single update of the parent.
                this.parentItem.BeginUpdate();

                // Go trough items
                foreach (IAttachment item in this.prototypeItems)
                {
                    this.parentItem.UpdateAdd(this.CreateApplicationItem(item));
                }

                // Clearing the list switches the collection to store mode, where every later call
                // goes to the attachment store. This happens only when at least one prototype was
                // saved.
                this.parentItem.EndUpdate();

                // Destroy prototype list
                this.prototypeItems = null;
            }
        }

        /// <summary>
        /// Adds the attachment.
        /// </summary>
        /// <param name="action">The action.</param>
        internal void AddAttachment(ItemUpdateAction action)
        {
            // UpdatedObject must be an AttachmentItem with the same type arguments. Otherwise the
            // cast gives null and the next line throws.
            AttachmentItem<TItem, TStorageItem> attachmentItem = action.UpdatedObject as AttachmentItem<TItem, TStorageItem>;

            // Create new item
            IEnumerable<IAttachmentRepositoryItem> i = RepositoryFactory.AttachmentRepository.Add(new AttachmentRepositoryItem[] { attachmentItem.dataObject });


            // Replaces the attachment's data object with the record returned by the store, so
            // later removal and lookups use the stored record. One record is passed in, so at most
            // one is expected back.
            foreach (AttachmentRepositoryItem attachmentItem2 in i)
            {
                attachmentItem.dataObject = attachmentItem2;
                attachmentItem.parentItem = this.parentItem;
            }
        }

        /// <summary>
        /// Removes the attachment.
        /// </summary>
        /// <param name="action">The action.</param>
        internal virtual void RemoveAttachment(ItemUpdateAction action)
        {
            AttachmentItem<TItem, TStorageItem> attachmentItem = action.UpdatedObject as AttachmentItem<TItem, TStorageItem>;

            // Only the stored record is removed here. The binding in items is released separately
            // through DependentObjectRemoved.
            RepositoryFactory.AttachmentRepository.Remove(new IAttachmentRepositoryItem[] { attachmentItem.dataObject });
        }

        #endregion

        #region Properties

        /// <summary>
        /// The parent item.
        /// </summary>
        protected TItem parentItem;

        /// <summary>
        /// The prototype items.
        /// </summary>
        protected List<IAttachment> prototypeItems;

        #endregion
    }

    #endregion
}
