/*
 * Presents a schedule item's category relations as ICategoryRelation objects. Each
 * CategoryRelation is wrapped once in a CategoryRelationItem and kept in the base class's items
 * dictionary. An item with no DataObject of its own falls back to its parent item's relations.
 * Those relations are shown as copies with oid and parent oid set to 0. Remove maps a given
 * relation onto the matching wrapper before handing it to the base class.
 */
using System;
using System.Collections.Generic;
using RenriVel.Categories;
using RenriVel.Storage.Application.Categories;
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule.Data;

namespace RenriVel.Storage.Application.Schedule
{
	/// <summary>
	/// Represents a collection of <see cref="ICategoryRelation"/>.
	/// </summary>
	public class ScheduleCategoryRelationCollection<TItem> : ItemCategoryRelationsCollection<TItem, IScheduleRepositoryItem> where TItem : ScheduleItem<TItem>, IItemCreation<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>, ICategorizableItem, new()
	{
		public ScheduleCategoryRelationCollection(TItem parentItem) : base(parentItem)
		{
		}

		public override int Count
		{
			get
			{
				// Without its own DataObject, the count comes from the parent item's relations.
				return parentItem.DataObject == null ? ((CategorizableItem<TItem, IScheduleRepositoryItem>)parentItem.parentItem).CategoryRelations.Count : parentItem.DataObject.CategoryRelations.Count;
			}
		}

		public override IEnumerator<ICategoryRelation> GetEnumerator()
		{
			ICollection<CategoryRelation> categoryRelations;
			bool dummyRelations;
			if (parentItem.parentItem != null && parentItem.DataObject == null)
			{
				// The relations are copied into a new list, so both loops below walk the same
				// fixed set.
				categoryRelations = new List<CategoryRelation>(parentItem.parentItem.DataObject.CategoryRelations);
				dummyRelations = true;
			}
			else
			{
				categoryRelations = new List<CategoryRelation>(parentItem.DataObject.CategoryRelations);
				dummyRelations = false;
			}
          
			foreach (CategoryRelation relation in categoryRelations)
			{
				// Locks the InstanceLock of whichever data object owns the relations: the item's
				// own, or its parent's if it has a parent.
				lock ((parentItem.parentItem == null) ? parentItem.DataObject.InstanceLock : parentItem.parentItem.DataObject.InstanceLock) // only one thread at a time should be able to access or create SchedueleItems anyway.
				{
					ICategoryRelation item;
                    if (!items.TryGetValue(relation, out item))
					{
                        // For parent relations, CategoryRelation(0, 0, relation) keeps the parent
                        // type, category and flags but zeroes the oid and parent oid.
                        item = new CategoryRelationItem<TItem, IScheduleRepositoryItem>(dummyRelations ? new CategoryRelation(0, 0, relation) : relation, parentItem);
						items[relation] = item;
					}
				}
			}

			// Wrappers are yielded in a second pass, outside the lock.
			foreach (CategoryRelation relation in categoryRelations)
			{
				yield return items[relation];
			}
		}

		protected override CategoryRelationItem<TItem, IScheduleRepositoryItem> CreateApplicationItem(ICategoryRelation item)
		{
			return new CategoryRelationItem<TItem, IScheduleRepositoryItem>(item, parentItem);
		}

		public override bool Remove(ICategoryRelation item)
		{
			// If SetupRepository succeeds for an item that had no DataObject, the passed relation
			// is swapped for this collection's wrapper with the same category, IsCategory and
			// IsLabel. The base Remove can then find it.
			if(parentItem.parentItem != null && parentItem.DataObject == null && parentItem.SetupRepository())
			{
				foreach(ICategoryRelation categoryRelation in this)
				{
					if (item.Category.Equals(categoryRelation.Category) && item.IsCategory == categoryRelation.IsCategory && item.IsLabel == categoryRelation.IsLabel)
					{
						item = categoryRelation;
						break;
					}
				}
			}
			
			return base.Remove(item);
		}
	}
}
