/*
 * Presents an item's category relations as a plain collection of categories. Each read goes
 * through parentItem.CategoryRelations and projects every relation to its Category, and each write
 * adds or removes relation objects there, so this class keeps no list of its own. Count,
 * enumeration and the Categories/Labels filters all see the live relations. Toggle, SetCategory
 * and AddRange are built on Add, Remove and Clear. ToString feeds CompareTo, so collections are
 * ordered by their joined display names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace RenriVel.Categories
{
	public class ItemCategoryCollection : ICollection<ICategory>, IList, IComparable
	{
		private readonly ICategorizableItem parentItem;

		public ItemCategoryCollection(ICategorizableItem parentItem)
		{
			this.parentItem = parentItem;
		}
		/// <summary>
		/// Read on every access rather than cached, so a replaced relation collection on the parent
		/// is picked up at once.
		/// </summary>
		private ICollection<ICategoryRelation> RelationsCollection
		{
			get { return parentItem.CategoryRelations; }
		}

		#region ICollection<ICategory> Members

		public void Add(ICategory item)
		{
			RelationsCollection.Add(new CategoryRelation(item));
		}

		public void Clear()
		{
			RelationsCollection.Clear();
		}

		public bool Contains(ICategory item)
		{
			// Uses object.Equals, so the category type's own Equals decides matches; CategoryItem,
			// for example, compares by ID.
			return this.Any(i => object.Equals(item, i));
		}

		public bool ContainsAny(IEnumerable<ICategory> categories)
		{
			// True as soon as one given category is present, and false for an empty sequence.
			return categories.Any(Contains);
		}

		public void CopyTo(ICategory[] array, int arrayIndex)
		{
			// There is no bounds check, so the array must have room for Count entries starting at
			// arrayIndex, or an IndexOutOfRangeException is raised partway through.
			foreach (var category in this)
			{
				array[arrayIndex++] = category;
			}
		}

		public int Count
		{
			get { return RelationsCollection.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool Remove(ICategory item)
		{
			bool removed = false;
			// Matches are copied into a list first, because removing from RelationsCollection
			// while this query still enumerates it would invalidate the enumeration. Every
			// relation to the same category is removed.
			var items = RelationsCollection.Where(relation => relation.Category.Equals(item)).ToList();
			foreach (var category in items)
			{
				removed |= RelationsCollection.Remove(category);
			}
			// True when at least one relation was removed, which Toggle relies on to decide
			// whether to add.
			return removed;
		}

		public IEnumerator<ICategory> GetEnumerator()
		{
			return RelationsCollection.Select(relation => relation.Category).GetEnumerator();
		}

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		int IList.Add(object value)
		{
			Add((ICategory)value);
			return 0;
		}

		void IList.Clear()
		{
			Clear();
		}

		bool IList.Contains(object value)
		{
			return Contains((ICategory)value);
		}

		int IList.IndexOf(object value)
		{
			throw new NotImplementedException();
		}

		void IList.Insert(int index, object value)
		{
			throw new NotImplementedException();
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return IsReadOnly; }
		}

		void IList.Remove(object value)
		{
			Remove((ICategory)value);
		}

		void IList.RemoveAt(int index)
		{
			throw new NotImplementedException();
		}

		object IList.this[int index]
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		void System.Collections.ICollection.CopyTo(Array array, int index)
		{
			throw new NotImplementedException();
		}

		int System.Collections.ICollection.Count
		{
			get { return Count; }
		}

		bool System.Collections.ICollection.IsSynchronized
		{
			get { throw new NotImplementedException(); }
		}

		object System.Collections.ICollection.SyncRoot
		{
			get { throw new NotImplementedException(); }
		}

		#endregion

		public Color? PrimaryCategoryColor
		{
			get
			{
				// Gives the color of the first category in relation order, or null when there are
				// none.
				if (Count == 0)
					return null;

				foreach (var category in this)
					return category.Color;

				return null;
			}
		}

		public void AddRange(IEnumerable<ICategory> categories)
		{
			foreach (var category in categories)
			{
				Add(category);
			}
		}

		/// <summary>
		/// Clears all categories, then sets the given category.
		/// </summary>
		public void SetCategory(ICategory category)
		{
			Clear();
			Add(category);
		}

		public IEnumerable<ICategory> Categories
		{
			get
			{
				// A relation with neither flag shows in neither list, and one with both flags
				// shows in both.
				return RelationsCollection.Where(r => r.IsCategory).Select(r => r.Category);
			}
		}
		public IEnumerable<ICategory> Labels
		{
			get
			{
				return RelationsCollection.Where(r => r.IsLabel).Select(r => r.Category);
			}
		}

		public void Toggle(ICategory category)
		{
			// Removes the category if present and otherwise adds it, so toggling twice leaves the
			// collection as it was.
			if (!Remove(category))
			{
				Add(category);
			}
		}

		public override string ToString()
		{
			var builder = new StringBuilder();
			int i = 0;
			foreach (var category in this)
			{
				// Joins display names with ", ", so "Work" and "Home" give "Work, Home"; an empty
				// collection gives an empty string.
				builder.AppendFormat(i++ > 0 ? ", {0}" : "{0}", category.DisplayName);
			}
			return builder.ToString();
		}

		public int CompareTo(object obj)
		{
			// The comparison is ordinal, so character codes decide the order: "Home" sorts before
			// "home".
			return string.Compare(this.ToString(), obj.ToString(), StringComparison.Ordinal);
		}
	}
}
