using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Linq.Expressions;

using RenriVel.Storage.Category.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Application.Categories
{
	/// <summary>
	/// Represents a collection of <see cref="CategoryItem" />(s).
	/// </summary>
	public class CategoryItemCollection : ICollection<CategoryItem>
	{
		#region Events

		/// <summary>
		/// Occurs when new categories are added to the repository.
		/// </summary>
		public event EventHandler<ItemEventArgs<CategoryItem>> NewItems;
		/// <summary>
		/// Occurs when categories are about to be removed from the repository.
		/// </summary>
		public event EventHandler<ItemEventArgs<CategoryItem>> RemovingItems;
		/// <summary>
		/// Occurs when categories have been removed from the repository.
		/// </summary>
		public event EventHandler<ItemEventArgs<CategoryItem>> RemoveItems;
		/// <summary>
		/// Occurs when one or more categories in the repository have been modified.
		/// </summary>
		public event EventHandler<ItemPropertyChangedEventArgs<CategoryItem>> RefreshItems;

		/// <summary>
		/// Raises the <see cref="NewItems"/> event.
		/// </summary>
		/// <param name="args">The event data.</param>
		protected virtual void OnNewItems(ItemEventArgs<CategoryItem> args)
		{
			if (NewItems != null)
			{
				NewItems(this, args);
			}
		}
		/// <summary>
		/// Raises the <see cref="RemovingItems"/> event.
		/// </summary>
		/// <param name="args">The event data.</param>
		protected virtual void OnRemovingItems(ItemEventArgs<CategoryItem> args)
		{
			if (RemovingItems != null)
			{
				RemovingItems(this, args);
			}
		}
		/// <summary>
		/// Raises the <see cref="RemoveItems"/> event.
		/// </summary>
		/// <param name="args">The event data.</param>
		protected virtual void OnRemoveItems(ItemEventArgs<CategoryItem> args)
		{
			if (RemoveItems != null)
			{
				RemoveItems(this, args);
			}
		}
		/// <summary>
		/// Raises the <see cref="RefreshItems"/> event.
		/// </summary>
		/// <param name="args">The event data.</param>
		protected virtual void OnRefreshItems(ItemPropertyChangedEventArgs<CategoryItem> args)
		{
			if (RefreshItems != null)
			{
				RefreshItems(this, args);
			}
		}

		private void dataObject_AddedItems(object sender, ItemEventArgs<ICategoryRepositoryItem> e)
		{
			OnNewItems(new ItemEventArgs<CategoryItem>(ConvertEnumerable(e.Items)));
		}

		private void dataObject_RemovingItems(object sender, ItemEventArgs<ICategoryRepositoryItem> e)
		{
			OnRemovingItems(new ItemEventArgs<CategoryItem>(ConvertEnumerable(e.Items)));
		}
		private void dataObject_RemovedItems(object sender, ItemEventArgs<ICategoryRepositoryItem> e)
		{
			OnRemoveItems(new ItemEventArgs<CategoryItem>(ConvertEnumerable(e.Items)));
		}

		private void dataObject_ModifiedItems(object sender, ItemPropertyChangedEventArgs<ICategoryRepositoryItem> e)
		{
			OnRefreshItems(new ItemPropertyChangedEventArgs<CategoryItem>(e.PropertyNames, ConvertEnumerable(e.Items)));
		}

		#endregion

		/// <summary>
		/// Every collection shares the factory's repository, so each instance receives every
		/// repository change event.
		/// </summary>
		internal ICategoryRepository dataObject = RepositoryFactory.CategoryRepository;

		private static readonly object staticLock = new object();

		/// <summary>
		/// Initializes an instance of the <see cref="CategoryItemCollection" /> class.
		/// </summary>
		public CategoryItemCollection()
		{
			// The handlers are never detached, so the repository keeps every collection alive and
			// each one rewraps and re-raises every change.
			dataObject.AddedItems += this.dataObject_AddedItems;
			dataObject.ModifiedItems += this.dataObject_ModifiedItems;
			dataObject.RemovingItems += this.dataObject_RemovingItems;
			dataObject.RemovedItems += this.dataObject_RemovedItems;
		}

		/// <summary>
		/// Highest priority first, with the id breaking ties, so queries return items in a stable
		/// order.
		/// </summary>
		protected static readonly OrderModifier orderModifierDefault = new OrderModifier(
			new SortField("priority", SortField.SortOrder.Descending), new SortField("id")
		);

		/// <summary>
		/// Lazy: each enumeration of the event items wraps the repository items again, giving new
		/// CategoryItem objects each time.
		/// </summary>
		private static IEnumerable<CategoryItem> ConvertEnumerable(IEnumerable<ICategoryRepositoryItem> enumerable)
		{
			foreach (ICategoryRepositoryItem item in enumerable)
			{
				yield return new CategoryItem(item);
			}
		}

		#region Find items

		/// <summary>
		/// Finds <see cref="CategoryItem"/>(s) by the category's ID.
		/// </summary>
		/// <param name="oid">The ID of the category to find.</param>
		/// <returns>The category item.</returns>
		public CategoryItem FindCategoryItemByOid(UInt64 oid)
		{
			ICategoryRepositoryItem item = dataObject.FindByOid(oid);
			if (item == null)
				return null;

			return new CategoryItem(item);
		}
		/// <summary>
		/// Finds categories by the display name.
		/// </summary>
		/// <param name="name">The display name of the category to find.</param>
		/// <returns>
		/// The first category item who's display name is set to <c>name</c>;
		/// a result of <c>null</c> signifies that the category was not found.
		/// </returns>
		public CategoryItem FindCategoryItemByName(String name)
		{
			// Matching ignores case and is limited to one row; with duplicate names the default
			// order decides, so the highest priority wins.
			foreach (ICategoryRepositoryItem item in dataObject.Find(new QueryDefinition(
				new FieldQuery("name", name, FieldQuery.QueryMatchType.EqualsIgnoreCase),
				new LimitModifier(1),
				orderModifierDefault))
			)
			{
				return new CategoryItem(item);
			}

			return null;
		}
		/// <summary>
		/// Finds categories by the fixed display name.
		/// </summary>
		/// <param name="fixedName">The fixed display name of the category to find.</param>
		/// <returns>
		/// The first category item who's fixed display name is set to <c>fixedName</c>;
		/// a result of <c>null</c> signifies that the category was not found.
		/// </returns>
		public CategoryItem FindCategoryItemByFixedName(String fixedName)
		{
			foreach (ICategoryRepositoryItem item in dataObject.Find(new QueryDefinition(
				new FieldQuery("fixedName", fixedName, FieldQuery.QueryMatchType.EqualsIgnoreCase),
				new LimitModifier(1),
				orderModifierDefault))
			)
			{
				return new CategoryItem(item);
			}

			return null;
		}
		/// <summary>
		/// Finds categories by a keyboard shortcut.
		/// </summary>
		/// <param name="shortcut">The keyboard shortcut of the category to find.</param>
		/// <returns>A list of category items.</returns>
		public IEnumerable<CategoryItem> FindCategoryItemsByShortcut(Keys shortcut)
		{
			// The Keys value, modifier bits included, is stored as a 32-bit number, so a shortcut
			// matches only with exactly the same modifiers.
			foreach (ICategoryRepositoryItem item in dataObject.Find(new QueryDefinition(
				new FieldQuery("shortcut", (UInt32)shortcut),
				null,
				orderModifierDefault))
			)
			{
				yield return new CategoryItem(item);
			}
		}

		#endregion

		#region ICollection<CategoryItem> Members

		/// <summary>
		/// Adds the specified category to the category collection.
		/// </summary>
		/// <param name="item">The category to add.</param>
		public void Add(CategoryItem item)
		{
			// Adding one item returns the stored copy, which carries the new ID; the item is
			// pointed at it so later removals and updates can find it.
			IEnumerable<ICategoryRepositoryItem> result = dataObject.Add(new[] { item.DataObject });

			foreach (ICategoryRepositoryItem addedItem in result)
			{
				// Update the itemObject to include the item ID
				item.DataObject = addedItem;
				// Assuming only one matching category item has been added
				break;
			}
		}
		/// <summary>
		/// Clearing the category collection is not supported, therefore an exception will be thrown.
		/// </summary>
		/// <exception cref="OperationException">Clear is not supported.</exception>
		public void Clear()
		{
			throw new OperationException(Resources.Storage.Application_base.InvalidOperation);
		}
		/// <summary>
		/// Determines whether the specified category exists in the category collection.
		/// </summary>
		/// <param name="item">The category to look for.</param>
		/// <returns>
		/// <c>true</c> if the category was found in the collection; otherwise, <c>false</c>.
		/// </returns>
		public Boolean Contains(CategoryItem item)
		{
			// Reads every category from the repository and compares each with Equals; cost grows
			// with the category count.
			foreach (CategoryItem category in this)
			{
				if (category.Equals(item))
					return true;
			}

			return false;
		}
		/// <summary>
		/// Copies a the collection to a specified <see cref="IList" />, starting at the specified index of the collection and target container.
		/// </summary>
		/// <param name="array">The container to copy to.</param>
		/// <param name="arrayIndex">A 32-bit integer that represents the index in the target container at which the object will be placed.</param>
		public void CopyTo(CategoryItem[] array, int arrayIndex)
		{
			foreach (CategoryItem category in this)
			{
				// No bounds check is made; an array too short for Count items raises
				// IndexOutOfRangeException partway through the copy.
				array[arrayIndex++] = category;
			}
		}
		/// <summary>
		/// Gets the total amount of categories in the collection.
		/// </summary>
		public Int32 Count
		{
			// The repository count is narrowed to Int32.
			get { return (Int32)dataObject.GetCount(null); }
		}
		/// <summary>
		/// Gets a value indicating whether the category collection is read-only.
		/// </summary>
		public Boolean IsReadOnly
		{
			get { return false; }
		}
		/// <summary>
		/// Removes the specified category from the category collection.
		/// Note: Categories used in existing items will have the respective category removed.
		/// </summary>
		/// <param name="item">The category to remove.</param>
		/// <returns>
		/// Always returns <c>true</c>.
		/// </returns>
		public Boolean Remove(CategoryItem item)
		{
			// This static lock ensures no threads can be trying to update the categories at the same time
			lock (staticLock)
			{
				// The category is first stripped from every mail, event, task and contact that
				// uses it, and only then deleted, so no item is left pointing at a missing
				// category ID.
				Folder folder = Folder.AllItems.CreateFilteredFolder(new QueryDefinition(new FieldQuery("categoryId",
					item.ID.ToString())));

				folder.MailItems.RemoveItemsCategories(folder.MailItems, new[] { item });
				folder.EventItems.RemoveItemsCategories(folder.EventItems, new[] { item });
				folder.TaskItems.RemoveItemsCategories(folder.TaskItems, new[] { item });
				folder.ContactItems.RemoveItemsCategories(folder.ContactItems, new[] { item });

				// Removal goes through the repository, so RemovingItems and RemovedItems are
				// raised through the handlers above.
				dataObject.Remove(new[] { item.DataObject });

				return true;
			}
		}

		#endregion

		#region IEnumerable<CategoryItem> Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		/// <summary>
		/// Returns an enumerator that can iterate through the category collection.
		/// </summary>
		/// <returns>A generic enumerator.</returns>
		public IEnumerator<CategoryItem> GetEnumerator()
		{
			foreach (ICategoryRepositoryItem item in dataObject.Find(new QueryDefinition(null, null, orderModifierDefault)))
			{
				yield return new CategoryItem(item);
			}
		}

		#endregion

		/// <summary>
		/// Returns an enumerator that can iterate the categories that belong to one or more of specified parent type(s).
		/// </summary>
		/// <param name="parentType">A member(s) of the value to determine the appropriate category collection.</param>
		/// <returns>A category collection enumerator.</returns>
		public IEnumerable<CategoryItem> this[RenriVel.Categories.CategoryParentTypes parentType]
		{
			get
			{
				// FlagsQuery matches categories whose flags contain the given parent type bits.
				foreach (ICategoryRepositoryItem item in dataObject.Find(new QueryDefinition(
					new FlagsQuery((UInt64)parentType),
					null,
					orderModifierDefault)))
				{
					yield return new CategoryItem(item);
				}
			}
		}
	}

	/// <summary>
	/// Represents the category collection for a specific category item.
	/// </summary>
	public class CategoryParentTypeCollection : RenriVel.Categories.ICategoriesParentTypeCollection
	{
		private CategoryItem category;

		/// <summary>
		/// Initializes an instance of the <see cref="CategoryParentTypeCollection" /> class.
		/// </summary>
		/// <param name="category">The category that contains the category parent types.</param>
		public CategoryParentTypeCollection(CategoryItem category)
		{
			this.category = category;
		}

		/// <summary>
		/// Gets or sets whether a category belongs to a certain parent type.
		/// </summary>
		/// <param name="parentType">A member(s) of the value to determine the appropriate category collection.</param>
		/// <returns>A category collection enumerator enumerator.</returns>
		public Boolean this[RenriVel.Categories.CategoryParentTypes parentType]
		{
			get
			{
				// A combined parentType is true when any of its bits are set, not only when all of
				// them are.
				return ((Int32)category.Flags & (Int32)parentType) > 0;
			}
			set
			{
				// The setter writes only on a change, so category.Flags, and any save it triggers,
				// is left alone when nothing changed.
				if (value != this[parentType])
				{
					if (value)
						category.Flags = category.Flags | (CategoryObjectFlags)((Int32)parentType);
					else
						category.Flags = category.Flags & ~((CategoryObjectFlags)((Int32)parentType));
				}
			}
		}
		/// <summary>
		/// Gets the category parent types that this category contains.
		/// </summary>
		public RenriVel.Categories.CategoryParentTypes ContainTypes
		{
			// The parent type bits occupy the mask 0xF000; for example, flags 0x3001 give the
			// parent types 0x3000.
			get { return (RenriVel.Categories.CategoryParentTypes)((Int32)category.Flags & 0xF000); }
		}
	}

	/// <summary>
	/// A class for representing the category display visibility in certain application section(s).
	/// </summary>
	public class ParentTypeCollection : RenriVel.Categories.ICategoriesParentTypeCollection
	{
		private CategoryObjectFlags flags;

		/// <summary>
		/// Initializes an instance of the <see cref="ParentTypeCollection" /> class.
		/// </summary>
		public ParentTypeCollection() : this(CategoryObjectFlags.Default) { }
		/// <summary>
		/// Initializes an instance of the <see cref="ParentTypeCollection" /> class.
		/// </summary>
		/// <param name="flags">A flags object that belongs to a <see cref="CategoryItem"/>.</param>
		public ParentTypeCollection(CategoryObjectFlags flags)
		{
			this.flags = flags;
		}
		/// <summary>
		/// Initializes an instance of the <see cref="ParentTypeCollection" /> class.
		/// </summary>
		/// <param name="contact">Contacts parent type.</param>
		/// <param name="email">Emails parent type.</param>
		/// <param name="calendar">Calendar parent type.</param>
		/// <param name="task">Tasks parent type.</param>
		public ParentTypeCollection(Boolean contact, Boolean email, Boolean calendar, Boolean task)
		{
			// The parent type bits are added on top of the default flags.
			flags = CategoryObjectFlags.Default;

			if (contact)
				flags |= CategoryObjectFlags.Contact;
			if (email)
				flags |= CategoryObjectFlags.Email;
			if (calendar)
				flags |= CategoryObjectFlags.Calednar;
			if (task)
				flags |= CategoryObjectFlags.Task;
		}

		/// <summary>
		/// Gets or sets whether a category parent type is visible.
		/// </summary>
		/// <param name="parentType">A member(s) of the value to determine the appropriate category visibility.</param>
		/// <returns><c>true</c> if the category is visible for the given parent type; otherwise, <c>false</c>.</returns>
		public Boolean this[RenriVel.Categories.CategoryParentTypes parentType]
		{
			get
			{
				// A combined parentType is true when any of its bits are set.
				return ((Int32)Flags & (Int32)parentType) > 0;
			}
			set
			{
				if (value != this[parentType])
				{
					if (value)
						Flags |= (CategoryObjectFlags)((Int32)parentType);
					else
						Flags &= ~((CategoryObjectFlags)((Int32)parentType));
				}
			}
		}
		/// <summary>
		/// Gets or sets the flags value used to determine which categories are available for a particular section.
		/// </summary>
		public CategoryObjectFlags Flags
		{
			get { return flags; }
			set { flags = value; }
		}
		/// <summary>
		/// Gets the category parent types that this collection of parent types contains.
		/// </summary>
		public RenriVel.Categories.CategoryParentTypes ContainTypes
		{
			// The same 0xF000 mask as CategoryParentTypeCollection.ContainTypes.
			get { return (RenriVel.Categories.CategoryParentTypes)((Int32)Flags & 0xF000); }
		}
	}
}
