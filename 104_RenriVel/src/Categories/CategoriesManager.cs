using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using RenriVel.Resources;
using RenriVel.Storage.Application.Categories;
using RenriVel.Storage;
using RenriVel.UI;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using ColorPreset = RenriVel.Common.UI.ColorPreset;

namespace RenriVel.Categories {
	/// <summary>Manages the application categories.</summary>
	public sealed class CategoriesManager : IEnumerable<ICategory> {
		#region Fields
		// Singleton instance.
		private static readonly CategoriesManager instance;

		// Items ...
		private CategoryItemCollection categoryItemCollection;

		/// <summary>
		/// Together with localizedCache, this records the culture the display-name cache was built
		/// for; a different current culture makes the cache stale.
		/// </summary>
		private CultureInfo cachedCulture;
		/// <summary>
		/// Maps a display name to its category, holding only categories whose display name differs
		/// from their name. It is rebuilt whenever the current culture changes.
		/// </summary>
		private Dictionary<string, ICategory> localizedCache;

		#endregion
		#region Constructors

		/// <summary>Get the singelton instance of the CategoriesManager class.</summary>
		public static CategoriesManager Instance {
			get { return instance; }
		}

		static CategoriesManager() {
			// The static constructor runs once, before the first use of Instance, so the one
			// shared object exists before any caller can reach it. Initialize still has to be
			// called before any lookup, because the collection is created only there.
			instance = new CategoriesManager();
		}

		// Object used for locking.
		private readonly object instanceLock = new object();

		/// <summary>Initializes a new instance of the CategoriesManager class.</summary>
		private CategoriesManager() {
		}

		/// <summary>Creates the category collection and subscribes to its events.</summary>
		public void Initialize() {
			// Every call replaces the collection and subscribes to the new one. Categories held by
			// the old collection are no longer seen, and its handlers are never detached.
			lock(instanceLock) {
					this.categoryItemCollection = new CategoryItemCollection();
					this.categoryItemCollection.NewItems += this.categoryItemCollection_NewItems;
					this.categoryItemCollection.RefreshItems += this.categoryItemCollection_RefreshItems;
					this.categoryItemCollection.RemoveItems += this.categoryItemCollection_RemoveItems;
					this.categoryItemCollection.RemovingItems += this.categoryItemCollection_RemovingItems;
			}
		}
		#endregion
		#region Events

		/// <summary>occurs when new CategoryItem object(s) is/are added to the collection.</summary>
		public event EventHandler<ItemEventArgs<ICategory>> NewItems;

		/// <summary>occurs when CategoryItem object(s) is/are being removed from the collection.</summary>
		public event EventHandler<ItemEventArgs<ICategory>> RemovingItems;

		/// <summary>occurs when CategoryItem object(s) is/are removed from the collection.</summary>
		public event EventHandler<ItemEventArgs<ICategory>> RemoveItems;

		/// <summary>occurs when CategoryItem object(s) in the collection is/are refreshed.</summary>
		public event EventHandler<ItemPropertyChangedEventArgs<ICategory>> RefreshItems;

		/// <summary>
		/// Each On* method raises its event only when there is at least one subscriber, so raising
		/// with no handlers does nothing.
		/// </summary>
		private void OnNewItems(ItemEventArgs<ICategory> args) {
			if(this.NewItems != null) {
				this.NewItems(this, args);
			}
		}

		private void OnRemovingItems(ItemEventArgs<ICategory> args) {
			if(this.RemovingItems != null) {
				this.RemovingItems(this, args);
			}
		}

		private void OnRemoveItems(ItemEventArgs<ICategory> args) {
			if(this.RemoveItems != null) {
				this.RemoveItems(this, args);
			}
		}

		private void OnRefreshItems(ItemPropertyChangedEventArgs<ICategory> args) {
			if(this.RefreshItems != null) {
				this.RefreshItems(this, args);
			}
		}
		#endregion
		#region CategoryItemCollection Event Handlers

		private void categoryItemCollection_NewItems(object sender, ItemEventArgs<CategoryItem> e) {
			// Shortcut clashes are resolved before subscribers are notified, so handlers already
			// see the cleared shortcuts on the other items.
			this.EnsureShortcutUniqueness(e.Items);

			OnNewItems(new ItemEventArgs<ICategory>(e.Items.Cast<ICategory>()));
		}

		private void categoryItemCollection_RemovingItems(object sender, ItemEventArgs<CategoryItem> e) {
			OnRemovingItems(new ItemEventArgs<ICategory>(e.Items.Cast<ICategory>()));
		}

		private void categoryItemCollection_RemoveItems(object sender, ItemEventArgs<CategoryItem> e) {
			OnRemoveItems(new ItemEventArgs<ICategory>(e.Items.Cast<ICategory>()));
		}

		private void categoryItemCollection_RefreshItems(object sender, ItemPropertyChangedEventArgs<CategoryItem> e) {
			// A refresh can assign a shortcut that another item already uses, so uniqueness is
			// enforced here as well as on add.
			this.EnsureShortcutUniqueness(e.Items);

			OnRefreshItems(new ItemPropertyChangedEventArgs<ICategory>(e.PropertyNames, e.Items.Cast<ICategory>()));
		}

		/// <summary>Ensures that only one item has a particular <see cref="ICategory.Shortcut">shortcut</see> assigned to it.</summary>
		/// <param name="items">The items that might have overlapping shortcuts.</param>
		/// <remarks>The shortcut is cleared from every other item that uses the same shortcut as one of the supplied items.</remarks>
		private void EnsureShortcutUniqueness(IEnumerable<CategoryItem> items) {
			// The items passed in keep their shortcuts and any other item with the same key loses
			// it. Example: if A holds F3 and B is added with F3, A is set to None. If two supplied
			// items share a key, the one processed later keeps it.
			foreach(ICategory item in items) {
				// Keys.None means no shortcut, so many items may share it and it is never cleared.
				if(item.Shortcut != Keys.None) {
					// The matches are copied into a list first, because setting Shortcut on a
					// match can raise a refresh that changes the collection while it is being
					// enumerated.
					List<CategoryItem> overlappingItems = new List<CategoryItem>(this.categoryItemCollection.FindCategoryItemsByShortcut(item.Shortcut));

					foreach(CategoryItem itemToClearKey in overlappingItems) {
						if(!itemToClearKey.Equals(item)) {
							itemToClearKey.Shortcut = Keys.None;
						}
					}
				}
			}
		}
		#endregion
		#region Methods

		/// <summary>Gets the category with the specified id.</summary>
		/// <param name="id">The id of the category to get.</param>
		/// <returns>The category with the specified id.</returns>
		public ICategory GetCategory(ulong id) {
			return this.categoryItemCollection.FindCategoryItemByOid(id);
		}

		/// <summary>Gets the category that is assigned to the specified keyboard shortcut.</summary>
		/// <param name="shortcut">The keyboard shortcut to search a category for.</param>
		/// <returns><c>null</c> if a category isn't found for the specified shortcut.</returns>
		public ICategory GetCategory(Keys shortcut) {
			// Uniqueness is enforced on add and refresh, so normally at most one item matches.
			// FirstOrDefault returns null when no item matches.
			return this.categoryItemCollection.FindCategoryItemsByShortcut(shortcut).FirstOrDefault();
		}

		/// <summary>Creates and adds a new Category with the given name, color, and type using default shortcut value.</summary>
		/// <param name="name">The name of the category to add.</param>
		/// <param name="color">The color of the category to add.</param>
		/// <param name="collection">The User Interface area name/ID's where the category will be available.</param>
		/// <returns>The category that was added.</returns>
		public ICategory AddCategory(string name, Color color, ICategoriesParentTypeCollection collection) {
			return this.AddCategory(name, color, Keys.None, collection);
		}

		/// <summary>Creates and adds a new Category with the given name, color, shortcut, and type.</summary>
		/// <param name="name">The name of the category to add.</param>
		/// <param name="color">The color of the category to add.</param>
		/// <param name="shortcut">The keyboard shortcut of the category to add.</param>
		/// <param name="collection">The User Interface area name/ID's where the category will be available.</param>
		/// <returns>The category that was added.</returns>
		public ICategory AddCategory(string name, Color color, Keys shortcut, ICategoriesParentTypeCollection collection) {
			// The new item starts with an empty second name, a zero value in the fifth argument
			// and all four flags false. Adding it raises NewItems, which also clears this shortcut
			// from any other item that holds it.
			CategoryItem item = new CategoryItem(name, string.Empty, color, 0, shortcut, false, false, false, false, collection);
			this.categoryItemCollection.Add(item);
			return item;
		}

		/// <summary>Removes a category from the repository. Also removes the category item from the collection if it was there.</summary>
		/// <param name="category">The object to remove.</param>
		/// <returns>True, if the category was removed.</returns>
		public bool RemoveCategory(ICategory category) {
			CategoryItem item = category as CategoryItem;
			// Only a CategoryItem can be held by the collection, so any other ICategory
			// implementation returns false without a lookup.
			return item != null ? this.categoryItemCollection.Remove(item) : false;
		}

		/// <summary>Gets or creates the category with the specified name and marks it as a label.</summary>
		/// <param name="name">The name of the label.</param>
		/// <param name="parentType">The parent type.</param>
		/// <returns>The label category.</returns>
		public ICategory GetLabel(string name, CategoryParentTypes parentType) {
			ICategory label = this.GetCategory(name, parentType);
			// With createIfNotFound true, GetCategory creates the category when no match exists. A
			// name that is null or empty also leads to a newly created category, so label is
			// expected to be non-null here.
			label.IsLabel = true;
			return label;
		}

		/// <summary>Gets the specified category by its canonical, language-dependent name.</summary>
		/// <param name="fixedName">The Name of the Category to get.</param>
		/// <returns>The specified Category of null.</returns>
		/// <remarks>This method ignores <see cref="ICategory.IsRenamed"/> setting.</remarks>
		public ICategory GetCategoryByFixedName(string fixedName) {
			// A null or empty name returns null without searching.
			return string.IsNullOrEmpty(fixedName) ? null : this.categoryItemCollection.FindCategoryItemByFixedName(fixedName);
		}

		/// <summary>Gets the specified category by its custom display name.</summary>
		/// <param name="localizedName">The Name of the Category to get.</param>
		/// <returns>The specified Category of null.</returns>
		public ICategory GetCategoryByLocalizedName(string localizedName) {
			if(string.IsNullOrEmpty(localizedName)) {
				return null;
			}

			// The cache check and rebuild happen under the lock, so two threads cannot rebuild it
			// at the same moment.
			lock(instanceLock) {
				// Prepare the cache if necessary.
				if(this.localizedCache == null || !CultureChanger.Instance.CurrentCulture.Equals(this.cachedCulture)) {
					// Save the current culture for the cache.
					this.cachedCulture = CultureChanger.Instance.CurrentCulture;

					// Prepare the cache container.
					this.localizedCache = new Dictionary<string,ICategory>(this.localizedCache != null ? this.localizedCache.Count : 0);

					// Populate the cache.
					foreach(ICategory category in this) {
						// A category whose display name equals its name is left out of the cache,
						// because the name search at the end of this method already finds it. When
						// two categories share a display name, the last one enumerated wins.
						if(!string.Equals(category.DisplayName, category.Name)) {
							this.localizedCache[category.DisplayName] = category;
						}
					}
				}

				// Get the cached category, if there is one.
				ICategory item;
				// A name that is not cached falls back to a name search that never creates a
				// category, so this method never adds a category.
				if(this.localizedCache.TryGetValue(localizedName, out item)) {
					return item;
				}

				// If the category was not found in the cache then fall back to searching by name.
				return this.GetCategory(localizedName, CategoryParentTypes.All, false);
			}
		}

		/// <summary>Gets the category with the specified name, assigns its parent type and creates it if the category is not found.</summary>
		/// <param name="name">The name of the category to get. Name comparison is case insensitive.</param>
		/// <param name="parentType">The parent types.</param>
		/// <returns>The existing category with the specified name or a new category.</returns>
		public ICategory GetCategory(string name, CategoryParentTypes parentType) {
			return this.GetCategory(name, parentType, true);
		}

		/// <summary>Gets the category with the specified name, assigns its parent type and optionally creates it if the category is not found.</summary>
		/// <param name="name">The name of the category to get. Name comparison is case insensitive.</param>
		/// <param name="parentType">The parent types.</param>
		/// <param name="createIfNotFound">False to return null if a category is not found.</param>
		/// <returns>The existing category with the specified name or a new category; if the category was not found and createIfNotFound was true a new category is created and returned. null is returned if a category is not created.</returns>
		/// <remarks>The first-use flag of the returned category is set to false.</remarks>
		public ICategory GetCategory(string name, CategoryParentTypes parentType, bool createIfNotFound) {
			return this.GetCategory(name, parentType, createIfNotFound, null);
		}

		/// <summary>Gets the category with the specified name, assigns its parent type and optionally creates it if the category is not found.</summary>
		/// <param name="name">The name of the category to get. Name comparison is case insensitive.</param>
		/// <param name="parentType">The parent types.</param>
		/// <param name="createIfNotFound">False to return null if a category is not found.</param>
		/// <param name="colorPreset">The color preset to use if a new category is created. If null then <see cref="ColorPreset.GetPseudoRandomDefault"/> is used instead.</param>
		/// <returns>The existing category with the specified name or a new category; if the category was not found and createIfNotFound was true a new category is created and returned. null is returned if a category is not created.</returns>
		/// <remarks>The first-use flag of the returned category is set to false.</remarks>
		public ICategory GetCategory(string name, CategoryParentTypes parentType, bool createIfNotFound, ColorPreset colorPreset) {
			// The lookup and the create-if-missing step share one lock, so two callers asking for
			// the same new name cannot both create it.
			lock(instanceLock) {
				CategoryItem value = null;

				// Try to get it from the Dictionary
				if(!string.IsNullOrEmpty(name)) {
					// A null or empty name skips the search, so with createIfNotFound true a new
					// category is added under that name.
					value = this.categoryItemCollection.FindCategoryItemByName(name);
				}

				// If we did still not find it and CreateIfNotFound is true, then create a new category.
				if(value == null) {
					if(createIfNotFound) {
						// When no preset is given, the colour is derived from the name, so the
						// same name should give the same default colour each time.
						value = (CategoryItem)this.AddCategory(name, (colorPreset ?? ColorPreset.GetPseudoRandomDefault(name)).BaseColor, new ParentTypeCollection());
					}
				}

				// Assign the new parent type.
				if(value != null) {
					// The parent type is added to any types the category already has; no existing
					// type is removed.
					value.ParentType[parentType] = true;
					// Any category returned by this method is marked as already used, so
					// AskFirstCategoryUse skips it afterwards.
					value.IsUsedFirstTime = false;
				}

				return value;
			}
		}

		/// <summary>Renames the specified category item ensuring uniqueness.</summary>
		/// <param name="category">The category to rename.</param>
		/// <param name="name">The new category name.</param>
		public void RenameCategory(ICategory category, string name) {
			if(string.IsNullOrEmpty(name)) {
				// The name is checked before the lock, so an empty name throws without taking it.
				throw new CategoryNameException(Categories_base.NameCanNotBeEmpty);
			}

			lock(instanceLock) {
				// Make sure that the new name is unique
				ICategory otherItem = this.GetCategory(name, category.ParentType.ContainTypes, false);
				// Renaming a category to a name it already matches is allowed, because the match
				// is the category itself.
				if(otherItem != null && !otherItem.Equals(category)) {
					throw new CategoryNameException(string.Format(
						Categories_base.NameAlreadyExists,
						name));
				}

				// Set the name.
				category.DisplayName = name;
			}
		}

		/// <summary>Occurs when there was problems trying to change the category name.</summary>
		public class CategoryNameException : Exception {
			/// <summary>Initializes a new instance of the RenriVel.Categories.CategoriesManager.CategoryNameException class.</summary>
			/// <param name="message">The exception message.</param>
			public CategoryNameException(string message) : base(message) { }
		}

		/// <summary>Returns an enumerator that iterates through a collection.</summary>
		/// <returns>An IEnumerator object that can be used to iterate through the collection.</returns>
		public IEnumerator<ICategory> GetEnumerator() {
			// Enumeration reads the live collection with no lock held, so changes made during a
			// foreach may fail the enumeration.
			return this.categoryItemCollection.Cast<ICategory>().GetEnumerator();
		}

		/// <summary>Returns an enumerator that iterates through a collection.</summary>
		/// <returns>An IEnumerator object that can be used to iterate through the collection.</returns>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}
		#endregion
		#region Properties

		/// <summary>Gets an IEnumerable of categories filtered by a given ParentType.</summary>
		public IEnumerable<ICategory> this[CategoryParentTypes parentType] {
			// Casts lazily, so the filter is applied when the sequence is enumerated, not when the
			// indexer is read.
			get { return this.categoryItemCollection[parentType].Cast<ICategory>(); }
		}
		#endregion

		/// <summary>Gets or creates the categories with the specified names.</summary>
		/// <param name="categoryNames">The names of the categories.</param>
		/// <param name="parentType">The parent type to assign to the categories.</param>
		/// <returns>The list of categories.</returns>
		public List<ICategory> CreateCategoryList(IEnumerable<string> categoryNames, CategoryParentTypes parentType) {
			// Add the relavant categories.
			List<ICategory> list = new List<ICategory>(
				categoryNames.Select(
				categoryName => this.GetCategory(
					categoryName,
					parentType))
				.ToList());

			return list;
		}

		/// <summary>Gets the category item that corresponds to the specified category.</summary>
		/// <param name="category">The category.</param>
		/// <returns>The corresponding category item.</returns>
		public CategoryItem GetCategoryItem(ICategory category) {
			CategoryItem categoryItem = category as CategoryItem;
			if(categoryItem == null) {
				// A positive ID is looked up by id. Otherwise the lookup is by name, which creates
				// the category if none matches.
				if(category.ID > 0) {
					categoryItem = (CategoryItem)this.GetCategory((ulong)category.ID);
				} else {
					categoryItem = (CategoryItem)this.GetCategory(category.Name, CategoryParentTypes.All);
				}
			}

			return categoryItem;
		}

		/// <summary>Shows the first-use category tuning dialog.</summary>
		/// <param name="category">The category to tune.</param>
		public void AskFirstCategoryUse(ICategory category) {
			// The dialog appears only once per category, because the flag is cleared below
			// whatever the user chooses.
			if(category == null || !category.IsUsedFirstTime) {
				return;
			}

			using(FormCategoryFirstUse dialog = new FormCategoryFirstUse(category)) {
				// Tune the category if accepted by user.
				// Else left as is.
				if(dialog.ShowDialog() == DialogResult.OK) {
					// Name is set only when the user changed the displayed text; otherwise the
					// existing name is left as it is.
					if(dialog.DisplayName != category.DisplayName) {
						category.Name = dialog.DisplayName;
					}

					category.Color = dialog.Preset.BaseColor;
				}

				// As it was the first-use of the category, it should not be shown again.
				category.IsUsedFirstTime = false;
			}
		}

		/// <summary>
		/// Built lazily on first use, and the same list is handed to every caller, so any change a
		/// caller makes is shared.
		/// </summary>
		private List<Keys> shortcuts;
		/// <summary>Gets a reference to the complete collection of supported keyboard shortcuts.</summary>
		/// <value>A collection of supported keyboard shortcuts.</value>
		public List<Keys> Shortcuts {
			get {
				// Keys.None comes first, so a selection list built from this can offer "no
				// shortcut"; F1 is not in the list.
				if(this.shortcuts == null) {
					// Initialize the list.
					this.shortcuts = new List<Keys>(new Keys[] {
						Keys.None,
						Keys.F2,
						Keys.F3,
						Keys.F4,
						Keys.F5,
						Keys.F6,
						Keys.F7,
						Keys.F8,
						Keys.F9,
						Keys.F10,
						Keys.F11,
						Keys.F12
					});
				}
				return this.shortcuts;
			}
		}

		/// <summary>
		/// Only the keys are used; the null values make this work as a set. The cache is built once
		/// from Shortcuts, so keys added to that list later are not seen.
		/// </summary>
		private Dictionary<Keys, object> shortcutCache;
		/// <summary>Tells whether the supplied Key(s) assignment is a category shortcut.</summary>
		/// <param name="keys">The keys to check for.</param>
		/// <returns>True if the supplied key assignment is a supported category shortcut; false otherwise.</returns>
		public bool IsAShortcut(Keys keys) {
			// Initialize the cache.
			if(this.shortcutCache == null) {
				// Built lazily and without a lock; capacity matches the shortcut list.
				this.shortcutCache = new Dictionary<Keys, object>(this.Shortcuts.Count);
				foreach(Keys shortcut in this.Shortcuts) {
					// Keys.None is in the cache too, so IsAShortcut(Keys.None) returns true.
					this.shortcutCache.Add(shortcut, null);
				}
			}

			// Return whether the key data is cached as a shortcut.
			return this.shortcutCache.ContainsKey(keys);
		}
	}
}
