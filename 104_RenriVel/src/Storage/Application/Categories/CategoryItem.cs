/*
 * Wraps a category repository record as an ICategory whose setters write straight through. A
 * changed property is stored on the data object and reported to the category repository together
 * with the changed field's name; an unchanged value causes no repository call. The constructors
 * chain down to the internal one, which stores the record and takes the repository from
 * RepositoryFactory. The public ones first build a new CategoryRepositoryItem whose flags come
 * from CreateFlags. The boolean properties are views onto bits of Flags, so setting any of them
 * persists the whole flag set.
 */
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Categories;
using RenriVel.Storage.Category.Data;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Application.Categories
{
	public class CategoryItem : ICategory
	{
		/// <summary>
		/// Shared sentinel with priority -1, an empty fixed name and the Localize flag, so its
		/// DisplayName goes through the localization lookup.
		/// </summary>
		public static readonly CategoryItem Null = new CategoryItem("Unspecified", string.Empty, Color.Empty, -1, Keys.None, CategoryObjectFlags.Localize);

		protected ICategoryRepository repository;
		protected ICategoryRepositoryItem dataObject;
		private string localizationKeyCache;
		private CategoryParentTypeCollection parentTypeCollection;

		internal CategoryItem(ICategoryRepositoryItem dataObject)
		{
			this.dataObject = dataObject;
			// Taken once at construction, so a later change to
			// RepositoryFactory.CategoryRepository does not reach this item.
			this.repository = RepositoryFactory.CategoryRepository;
		}
		public CategoryItem(string name, string fixedName, Color color, int priority, Keys shortcut, bool isLabel, bool isSystemCategory, bool isLocalizable, bool isUsedFirstTime, ICategoriesParentTypeCollection parentType)
			: this(name, fixedName, color, priority, shortcut, CreateFlags(isLabel, isSystemCategory, isLocalizable, isUsedFirstTime, parentType))
		{ }
		protected CategoryItem(string name, string fixedName, Color color, int priority, Keys shortcut, CategoryObjectFlags flags)
			: this(new CategoryRepositoryItem(flags, name, fixedName, color, priority, shortcut))
		{ }
		public CategoryItem(ICategory category)
			: this(category.Name, category.FixedName, category.Color, category.Priority, category.Shortcut, category.IsLabel, category.IsSystemCategory, category.IsLocalizable, category.IsUsedFirstTime, category.ParentType)
		{ }

		internal ICategoryRepositoryItem DataObject
		{
			get { return dataObject; }
			set { dataObject = value; }
		}

		public int ID
		{
			// The record's Oid is cast to int, and both Equals and GetHashCode rely on this value.
			get { return (int)DataObject.Oid; }
		}
		public string Name
		{
			get { return DataObject.Name; }
			set
			{
				if (Name != value)
				{
					// Localize is cleared first, so a renamed category is shown by its literal
					// name. If the flag was set, this causes a separate "flags" ModifyItem before
					// the "name" one.
					IsLocalizable = false;
					DataObject.Name = value;
					this.Repository.ModifyItem(DataObject, "name");
				}
			}
		}
		public string FixedName
		{
			get { return DataObject.FixedName; }
		}
		public string DisplayName
		{
			get
			{
				if (IsLocalizable)
				{
					if (localizationKeyCache == null)
					{
						// The key is derived once and cached: "Follow up/Call" becomes
						// "Follow_up_Call".
						localizationKeyCache = Name.Replace(' ', '_').Replace('/', '_');
					}
					// Falls back to the raw name when the lookup returns null.
					return Resources.Storage.Application.Categories_localization.GetLocalizedName(localizationKeyCache) ?? Name;
				}
				else
				{
					return Name;
				}
			}
			set
			{
				// The check is against the displayed text, so writing back the localized text
				// unchanged leaves the name and the Localize flag untouched. Any other value goes
				// through the Name setter and turns localization off.
				if (DisplayName != value)
				{
					Name = value;
				}
			}
		}
		public Color Color
		{
			get { return DataObject.Color; }
			set
			{
				if (DataObject.Color != value)
				{
					DataObject.Color = value;
					this.Repository.ModifyItem(DataObject, "color");
				}
			}
		}
		public int Priority
		{
			get { return DataObject.Priority; }
			set
			{
				if (Priority != value)
				{
					DataObject.Priority = value;
					this.Repository.ModifyItem(DataObject, "priority");
				}
			}
		}
		public Keys Shortcut
		{
			get { return DataObject.Shortcut; }
			set
			{
				if (Shortcut != value)
				{
					DataObject.Shortcut = value;
					this.Repository.ModifyItem(DataObject, "shortcut");
				}
			}
		}
		public bool IsLabel
		{
			// True when the Label bit is set. The setter flips one bit and lets the Flags setter
			// persist the result, as do the other flag properties below.
			get { return 0 < (Flags & CategoryObjectFlags.Label); }
			set
			{
				if (value)
				{
					Flags |= CategoryObjectFlags.Label;
				}
				else
				{
					Flags &= ~CategoryObjectFlags.Label;
				}
			}
		}
		public bool IsSystemCategory
		{
			get { return 0 < (Flags & CategoryObjectFlags.System); }
			set
			{
				if (value)
				{
					Flags |= CategoryObjectFlags.System;
				}
				else
				{
					Flags &= ~CategoryObjectFlags.System;
				}
			}
		}
		public bool IsLocalizable
		{
			get { return 0 < (Flags & CategoryObjectFlags.Localize); }
			set
			{
				if (value)
				{
					Flags |= CategoryObjectFlags.Localize;
				}
				else
				{
					Flags &= ~CategoryObjectFlags.Localize;
				}
			}
		}
		public bool IsUsedFirstTime
		{
			get { return 0 < (Flags & CategoryObjectFlags.NeverUsed); }
			set
			{
				if (value)
				{
					Flags |= CategoryObjectFlags.NeverUsed;
				}
				else
				{
					Flags &= ~CategoryObjectFlags.NeverUsed;
				}
			}
		}
		public ICategoriesParentTypeCollection ParentType
		{
			get
			{
				if (parentTypeCollection == null)
				{
					// Created on first access and kept for the item's lifetime.
					parentTypeCollection = new CategoryParentTypeCollection(this);
				}
				return parentTypeCollection;
			}
		}

		public CategoryObjectFlags Flags
		{
			get { return DataObject.Flags; }
			set
			{
				// Skips the repository when the combined flags are unchanged, so setting a flag
				// that is already set causes no repository call.
				if (value != Flags)
				{
					DataObject.Flags = value;
					this.Repository.ModifyItem(DataObject, "flags");
				}
			}
		}

		protected ICategoryRepository Repository
		{
			get { return repository; }
		}

		private static CategoryObjectFlags CreateFlags(bool isLabel, bool isSystemCategory, bool isLocalizable, bool isUsedFirstTime, ICategoriesParentTypeCollection parentTypeCollection)
		{
			// Starts from Default and adds one bit per true argument. NeverUsed is added when
			// isUsedFirstTime is false. The parent-type bits are read from the collection's
			// indexer, one parent type at a time.
			CategoryObjectFlags flags = CategoryObjectFlags.Default;
			if (isLabel)
			{
				flags |= CategoryObjectFlags.Label;
			}
			if (isSystemCategory)
			{
				flags |= CategoryObjectFlags.System;
			}
			if (isLocalizable)
			{
				flags |= CategoryObjectFlags.Localize;
			}
			if (!isUsedFirstTime)
			{
				flags |= CategoryObjectFlags.NeverUsed;
			}
			if (parentTypeCollection[CategoryParentTypes.Calendar])
			{
				flags |= CategoryObjectFlags.Calednar;
			}
			if (parentTypeCollection[CategoryParentTypes.Contact])
			{
				flags |= CategoryObjectFlags.Contact;
			}
			if (parentTypeCollection[CategoryParentTypes.Email])
			{
				flags |= CategoryObjectFlags.Email;
			}
			if (parentTypeCollection[CategoryParentTypes.Task])
			{
				flags |= CategoryObjectFlags.Task;
			}

			return flags;
		}

		public override bool Equals(object obj)
		{
			// Only another CategoryItem can be equal, and only by ID; names, colors and flags are
			// ignored.
			if (obj is CategoryItem)
			{
				if (((CategoryItem)obj).ID == ID)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{ 
				return false; 
			}
		}
		public override int GetHashCode()
		{
			return ID;
		}
		public override string ToString()
		{
			return DisplayName;
		}
	}
}
