/*
 * Exposes a categorizable item's stored category relations as ICategoryRelation objects.
 * Enumeration walks parentItem.DataObject.CategoryRelations and returns one cached
 * CategoryRelationItem per storage relation, kept in items, so repeated enumerations hand out the
 * same wrapper objects. Add, Remove and Clear do nothing on a ghost parent; otherwise they go
 * through the parent's BeginUpdate, UpdateAdd or UpdateRemove, and EndUpdate. SetupRepository and
 * DependentObjectRemoved keep the cache aligned when storage relations are replaced or deleted.
 */
using System.Collections;
using System.Collections.Generic;
using RenriVel.Categories;

namespace RenriVel.Storage.Application.Categories
{
	public class ItemCategoryRelationsCollection<TItem, TStorageItem> : ICollection<ICategoryRelation>
		where TItem : CategorizableItem<TItem, TStorageItem>, new()
		where TStorageItem : class, Data.IRepositoryItemWithFolder, Data.ICategorizableRepositoryItem
	{
		protected TItem parentItem;
		/// <summary>
		/// Keyed by storage relation object; wrappers are created on demand during enumeration.
		/// </summary>
		internal Dictionary<Data.RepositoryItem, ICategoryRelation> items = new Dictionary<Data.RepositoryItem, ICategoryRelation>();

		public ItemCategoryRelationsCollection(TItem parentItem)
		{
			this.parentItem = parentItem;
		}

		internal void DependentObjectRemoved(Data.RepositoryItem repositoryItem)
		{
			items.Remove(repositoryItem);
		}

		#region ICollection<ICategoryRelation> Members

		public virtual void Add(ICategoryRelation item)
		{
			if (!parentItem.IsGhost)
			{
				parentItem.BeginUpdate();
				// The relation is wrapped through the overridable CreateApplicationItem before the
				// parent records the addition.
				parentItem.UpdateAdd(CreateApplicationItem(item));
				parentItem.EndUpdate();
			}
		}

		public virtual void Clear()
		{
			if (!parentItem.IsGhost)
			{
				parentItem.BeginUpdate();
				// The relations are copied to a list first, because each Remove changes the
				// storage relations the enumerator walks. One update wraps all the removals.
				var relationsCopy = new List<ICategoryRelation>(this);
				foreach (var relation in relationsCopy)
				{
					this.Remove(relation);
				}
				parentItem.EndUpdate();
			}
		}

		public bool Contains(ICategoryRelation item)
		{
			foreach (var relation in this)
			{
				// Uses reference comparison, which works because enumeration hands out the cached
				// wrapper for each storage relation.
				if (relation == item)
				{
					return true;
				}
			}
			return false;
		}

		public void CopyTo(ICategoryRelation[] array, int arrayIndex)
		{
			foreach (var type in this)
			{
				array[arrayIndex++] = type;
			}
		}

		public virtual int Count
		{
			get
			{
				var item = parentItem.DataObject;
				// Counts storage relations directly, without creating any wrappers.
				return item.CategoryRelations.Count;
			}
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public virtual bool Remove(ICategoryRelation item)
		{
			if (!parentItem.IsGhost)
			{
				parentItem.BeginUpdate();
				parentItem.UpdateRemove(item);
				parentItem.EndUpdate();
				// Reports true for any non-ghost parent, without checking that the relation was
				// present.
				return true;
			}
			return false;
		}

		public virtual IEnumerator<ICategoryRelation> GetEnumerator()
		{
			var item = parentItem.DataObject;
			foreach (var dataObject in item.CategoryRelations)
			{
				ICategoryRelation relationItem;
				if (!items.TryGetValue(dataObject, out relationItem))
				{
					relationItem = new CategoryRelationItem<TItem, TStorageItem>(dataObject, parentItem);
					items[dataObject] = relationItem;
				}
				yield return relationItem;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

		protected virtual CategoryRelationItem<TItem, TStorageItem> CreateApplicationItem(ICategoryRelation item)
		{
			return new CategoryRelationItem<TItem, TStorageItem>(item, parentItem);
		}

		internal void SetupRepository(IEnumerable<Data.CategoryRelation> oldRelations, IEnumerable<Data.CategoryRelation> newRelations)
		{
			// Keyed by category Oid, so a later new relation for the same category overwrites an
			// earlier one.
			var oldRelationToNewRelationMap = new Dictionary<ulong, Data.CategoryRelation>();

			foreach (var relation in newRelations)
			{
				oldRelationToNewRelationMap[relation.Category.Oid] = relation;
			}
			foreach (var relation in oldRelations)
			{
				ICategoryRelation typeItem;
				// Each cached wrapper is repointed to the new storage relation for the same
				// category, so the wrapper keeps its identity. An old relation whose category Oid
				// has no entry from newRelations makes the indexer throw KeyNotFoundException.
				if (items.TryGetValue(relation, out typeItem))
				{
					((CategoryRelationItem<TItem, TStorageItem>)typeItem).dataObject = oldRelationToNewRelationMap[relation.Category.Oid];
				}
			}
		}
	}
}
