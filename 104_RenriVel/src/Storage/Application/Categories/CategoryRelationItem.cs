/*
 * Links one parent item to one category through a storage CategoryRelation. It either wraps an
 * existing stored relation or builds a new one from a category or from another relation. The
 * category is resolved lazily through CategoriesManager, and flag changes are routed through the
 * parent's BeginUpdate, UpdateField and EndUpdate sequence. Modify writes to the category
 * repository only for relations with a non-zero Oid.
 */
using System;
using RenriVel.Categories;
using RenriVel.Storage.Data;
using CategoryRelation = RenriVel.Storage.Data.CategoryRelation;

namespace RenriVel.Storage.Application.Categories
{
	public class CategoryRelationItem<TItem, TStorageItem> : ICategoryRelation
		where TItem : Item<TItem, TStorageItem>, ICategorizableItem, new()
		where TStorageItem : class, IRepositoryItemWithFolder, ICategorizableRepositoryItem
	{
		internal TItem parentItem;
		internal CategoryRelation dataObject;
		internal ICategory categoryCache;

		public CategoryRelationItem(CategoryRelation storageItem, TItem parentItem)
		{
			this.dataObject = storageItem;
			this.parentItem = parentItem;

			DebugConsistencyCheck();
		}
		public CategoryRelationItem(ICategory category, TItem parentItem)
		{
			this.parentItem = parentItem;
			this.dataObject = new CategoryRelation(0, category);

			DebugConsistencyCheck();
		}
		public CategoryRelationItem(ICategoryRelation relation, TItem parentItem)
		{
			this.parentItem = parentItem;
			this.dataObject = new CategoryRelation(0, relation);

			DebugConsistencyCheck();			
		}
		[System.Diagnostics.Conditional("DEBUG")]
		public void DebugConsistencyCheck()
		{
		}

		public ICategory Category
		{
			get
			{
				if (categoryCache == null)
				{
					// Looked up by the stored category's Oid on first access and then cached.
					// Later reads reuse it even after SetupRepository swaps dataObject, because
					// the swap keeps the same category Oid.
					categoryCache = CategoriesManager.Instance.GetCategory(dataObject.Category.Oid);
				}
				return categoryCache;
			}
		}

		public bool IsCategory
		{
			get { return 0 < (dataObject.Flags & CategoryRelationshipFlags.Category); }
			set
			{
				if (value != IsCategory)
				{
					// The change is bracketed in an update so the parent records the field name
					// "isCategory" for this relation before EndUpdate.
					parentItem.BeginUpdate();
					if (value)
					{
						dataObject.Flags |= CategoryRelationshipFlags.Category;
					}
					else
					{
						dataObject.Flags &= ~CategoryRelationshipFlags.Category;
					}
					parentItem.UpdateField(this, "isCategory");
					parentItem.EndUpdate();
				}
			}
		}
		public bool IsLabel
		{
			get { return 0 < (dataObject.Flags & CategoryRelationshipFlags.Label); }
			set
			{
				if (value != IsLabel)
				{
					// Same sequence as IsCategory, recording "isLabel" instead.
					parentItem.BeginUpdate();
					if (value)
					{
						dataObject.Flags |= CategoryRelationshipFlags.Label;
					}
					else
					{
						dataObject.Flags &= ~CategoryRelationshipFlags.Label;
					}
					parentItem.UpdateField(this, "isLabel");
					parentItem.EndUpdate();
				}
			}
		}

		internal void Modify(ItemUpdateAction action)
		{
			// Relations not yet stored (Oid 0) are skipped, and only the fields listed in the
			// action are sent.
			if (dataObject.Oid != 0)
			{
				RepositoryFactory.CategoryRepository.ModifyRelation(new CategoryRelation[] { dataObject }, action.Fields);
			}
		}
	}
}
