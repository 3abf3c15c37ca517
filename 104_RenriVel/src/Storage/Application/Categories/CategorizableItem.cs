using System;
using System.Collections.Generic;
using RenriVel.Categories;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Application.Categories
{
    /// <summary>
    /// Represents an application item that may have <see cref="ICategory">categories</see>.
    /// </summary>
    public abstract class CategorizableItem<TItem, TStorageItem> : Item<TItem, TStorageItem>, ICategorizableItem
        where TItem : CategorizableItem<TItem, TStorageItem>, new()
        where TStorageItem : class, IRepositoryItemWithFolder, ICategorizableRepositoryItem
    {
        #region Private Fields: Behavioral

        /// <summary>
        /// Copy-on-Write list of current relational items.
        /// </summary>
        /// <remarks>
        /// This should be considered immutable and be replaced by a new object whenever changes
        /// are made to the underlying contacts list.
        /// </remarks>
        protected ItemCategoryRelationsCollection<TItem, TStorageItem> categoryRelations;

        /// <summary>
        /// The category view is created lazily by the Categories property and kept for the item's
        /// lifetime.
        /// </summary>
        protected ItemCategoryCollection categories;

        #endregion

        public abstract CategoryParentTypes CategoryParentType { get; }

        #region Protected Constructors

        protected CategorizableItem()
            : base()
        {
        }

        protected CategorizableItem(Folder folder, TStorageItem dataObject) : base(folder, dataObject)
        {
        }

        #endregion

        /// <summary>
        /// Relations are built with id 0, meaning not yet stored. A null collection gives an empty
        /// list, not null.
        /// </summary>
        public static CategoryRelationList buildCategoryRelations(ICollection<ICategory> categories)
        {
            if (categories == null)
            {
                return new CategoryRelationList();
            }

            CategoryRelationList categoryRelationList = new CategoryRelationList(categories.Count);

            foreach (ICategory item in categories)
            {
                categoryRelationList.Add(new CategoryRelation(0, item));
            }

            return categoryRelationList;
        }

        #region Public Properties: Behavorial

        public ItemCategoryCollection Categories
        {
            get
            {
                if (this.categories == null)
                {
                    this.categories = new ItemCategoryCollection(this);
                }

                return this.categories;
            }
        }

        public virtual ICollection<ICategoryRelation> CategoryRelations
        {
            get
            {
                if (this.categoryRelations == null)
                {
                    // Created on first access with this item as its parent. The cast relies on the
                    // TItem constraint naming the derived type.
                    this.categoryRelations =
                        new ItemCategoryRelationsCollection<TItem, TStorageItem>((TItem) this);
                }

                return categoryRelations;
            }
        }

        #endregion

        /// <summary>
        /// Applies the given <see cref="ItemUpdateAction"/> to the underlying data object.
        /// </summary>
        /// <param name="action">The action to apply.</param>
        /// <remarks>
        /// This includes actions to <see cref="RenriVel.Storage.Data.CategoryRelation"/> items that are dependent on this object as well.
        /// </remarks>
        protected override void Modify(ItemUpdateAction action)
        {
            // Category relation actions are handed to the relation itself. All other actions fall
            // through to the base class, which throws for unknown objects.
            if (action.UpdatedObject is CategoryRelationItem<TItem, TStorageItem>)
            {
                ((CategoryRelationItem<TItem, TStorageItem>) action.UpdatedObject).Modify(action);
            }
            else
            {
                base.Modify(action);
            }
        }

        /// <summary>
        /// Applies the given <see cref="ItemUpdateAction"/> to the underlying data object.
        /// </summary>
        /// <param name="action">The action to apply.</param>
        /// <remarks>
        /// This includes actions to <see cref="RenriVel.Storage.Data.CategoryRelation"/> items that are dependent on this object as well.
        /// </remarks>
        protected override void Add(ItemUpdateAction action)
        {
            if (action.UpdatedObject is CategoryRelationItem<TItem, TStorageItem>)
            {
                CategoryRelationItem<TItem, TStorageItem> contactRelationItem = action.UpdatedObject as CategoryRelationItem<TItem, TStorageItem>;
                // Each relation returned by the storage object is bound back to the same relation
                // item and to this parent, so the wrapper points at the stored relation.
                foreach (CategoryRelation newRelation in this.dataObject.AddCategoryRelation(contactRelationItem.dataObject))
                {
                    contactRelationItem.dataObject = newRelation;
                    contactRelationItem.parentItem = (TItem)this;

                    contactRelationItem.DebugConsistencyCheck();
                }
            }
            else
            {
                base.Add(action);
            }
        }

        /// <summary>
        /// Applies the given <see cref="ItemUpdateAction"/> to the underlying data object.
        /// </summary>
        /// <param name="action">The action to apply.</param>
        /// <remarks>
        /// This includes actions to <see cref="RenriVel.Storage.Data.CategoryRelation"/> items that are dependent on this object as well.
        /// </remarks>
        protected override void Remove(ItemUpdateAction action)
        {
            if (action.UpdatedObject is CategoryRelationItem<TItem, TStorageItem>)
            {
                CategoryRelationItem<TItem, TStorageItem> contactRelationItem = action.UpdatedObject as CategoryRelationItem<TItem, TStorageItem>;

                // Make sure the Remove is legal
                contactRelationItem.DebugConsistencyCheck();

                // The storage relation is removed first. The cached relation collection is then
                // told about it, so the wrapper no longer lists the removed relation.
                this.dataObject.RemoveCategoryRelation(contactRelationItem.dataObject);

                if (categoryRelations != null)
                {
                    categoryRelations.DependentObjectRemoved(contactRelationItem.dataObject);
                }
            }
            else
            {
                base.Remove(action);
            }
        }

    }
}
