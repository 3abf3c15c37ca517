/*
 * A repository record that links a parent object (oid and type) to a category repository item,
 * with relationship flags. The constructor overloads all end in the five-argument one. The
 * ICategory overloads first resolve the category to its repository DataObject.
 * CategoryRelationComparer orders relations by category priority descending, then category oid
 * ascending. CategoryRelationList uses that comparer to keep relations sorted, and it merges
 * duplicates by combining their flags.
 */
using System;
using System.Collections.Generic;
using RenriVel.Collections;
using RenriVel.Categories;

using RenriVel.Storage.Application.Categories;
using RenriVel.Storage.Category.Data;

namespace RenriVel.Storage.Data
{
	public class CategoryRelation : RepositoryItem
	{

		internal ulong parentOid;
		internal CategoryParentTypes parentType;
        ICategoryRepositoryItem category;
		CategoryRelationshipFlags flags;

		/// <summary>
		/// Copies every field of relation except the oid, which is replaced.
		/// </summary>
		public CategoryRelation(ulong oid, CategoryRelation relation) : this(oid, relation.ParentOid, relation.ParentType, relation.Category, relation.Flags)
		{

		}

		public CategoryRelation(ulong oid, ulong parentOid, CategoryRelation relation) : this(oid, parentOid, relation.ParentType, relation.Category, relation.Flags)
		{

		}
		/// <summary>
		/// Without explicit flags, the relation is marked as a Category.
		/// </summary>
		public CategoryRelation(ulong oid, ulong parentOid, CategoryParentTypes parentType, ICategoryRepositoryItem category) : this(oid, parentOid, parentType, category, CategoryRelationshipFlags.Category)
		{

		}

        /// <summary>
        /// Parent oid 0 and CategoryParentTypes.None mean no parent is set yet.
        /// </summary>
        public CategoryRelation(ulong oid, ICategory category) : this(oid, 0, CategoryParentTypes.None, category)
		{

		}

        public CategoryRelation(ulong oid, ICategoryRepositoryItem category) : this(oid, 0, CategoryParentTypes.None, category)
		{

		}

        /// <summary>
        /// Resolves the ICategory to its repository item through the category manager.
        /// </summary>
        public CategoryRelation(ulong oid, ulong parentOid, CategoryParentTypes parentType, ICategory category) : this(oid, parentOid, parentType, (category as CategoryItem ?? Program.CategoryManager.GetCategories(new[] { category.Name })[0]).DataObject)
        {
        }

        public CategoryRelation(ulong oid, ICategoryRelation relation) : this(oid, 0, CategoryParentTypes.None, relation)
		{

		}

        /// <summary>
        /// Flags come from the relation's IsCategory and IsLabel via BuildFlags.
        /// </summary>
        public CategoryRelation(ulong oid, ulong parentOid, CategoryParentTypes parentType, ICategoryRelation relation) : this(oid, parentOid, parentType, relation.Category, BuildFlags(relation.IsCategory, relation.IsLabel))
		{

		}

        /// <summary>
        /// A CategoryItem is used directly. Any other ICategory is looked up by name, and the first
        /// result is used.
        /// </summary>
        public CategoryRelation(ulong oid, ulong parentOid, CategoryParentTypes parentType, ICategory category, CategoryRelationshipFlags flags) : this(oid, parentOid, parentType, (category as CategoryItem ?? Program.CategoryManager.GetCategories(new[] { category.Name })[0]).DataObject, flags)
        {
        }

        public CategoryRelation(ulong oid, ulong parentOid, CategoryParentTypes parentType, ICategoryRepositoryItem category, CategoryRelationshipFlags flags) : base(oid)
        {
			this.parentOid = parentOid;
			this.parentType = parentType;
			this.category = category;
			this.flags = flags;
		}

        public virtual ICategoryRepositoryItem Category
		{
			get
			{
				return category;
			}
		}

		public virtual CategoryRelationshipFlags Flags
		{
			get
			{
				return flags;
			}
			set
			{
				flags = value;
			}
		}

		/// <summary>
		/// Example: isCategory true and isLabel false gives Default | Category. Both false gives
		/// just Default.
		/// </summary>
		public static CategoryRelationshipFlags BuildFlags(bool isCategory, bool isLabel)
		{
			CategoryRelationshipFlags flags = CategoryRelationshipFlags.Default;

			if(isCategory)
			{
				flags = flags | CategoryRelationshipFlags.Category;
			}

			if(isLabel)
			{
				flags = flags | CategoryRelationshipFlags.Label;
			}

			return flags;
		}

		public ulong ParentOid
        {
            get { return parentOid; }
            internal set { parentOid = value; }
        }
        public CategoryParentTypes ParentType
        {
            get { return parentType; }
            internal set { parentType = value; }
        }

		/// <summary>
		/// The copy has oid 0 but the same parent, category and flags.
		/// </summary>
		public override IRepositoryItem Copy()
		{
            return new CategoryRelation(0, ParentOid, ParentType, Category, Flags);
		}
	}

    public class CategoryRelationComparer : System.Collections.Generic.IComparer<CategoryRelation>
    {

        /// <summary>
        /// A higher priority sorts first: x with priority 5 against y with priority 2 returns -1.
        /// At equal priority the lower category oid comes first. The result is 0 only when the
        /// category oids match, whatever the parent or flags.
        /// </summary>
        public int Compare(CategoryRelation x, CategoryRelation y)
        {
			if(x.Category.Priority < y.Category.Priority)
			{
				return 1;
			}else if(x.Category.Priority > y.Category.Priority)
			{
				return -1;
			}

			if (x.Category.Oid > y.Category.Oid)
            {
                return 1;
            }
            else if (x.Category.Oid < y.Category.Oid)
            {
                return -1;
            }

            return 0;
        }

    }


    public class CategoryRelationList : SortedList<CategoryRelation>
    {

        public CategoryRelationList() : base(new CategoryRelationComparer()) { }
        public CategoryRelationList(int size) : base(new CategoryRelationComparer(), size) { }
        public CategoryRelationList(ICollection<CategoryRelation> source) : base(new CategoryRelationComparer(), source) { }
        /// <summary>
        /// Passes an existing list to the base constructor. AsReadOnly uses this.
        /// </summary>
        CategoryRelationList(CategoryRelationList source) : base(source) { }

        public CategoryRelationList AsReadOnly()
        {
            return new CategoryRelationList(this);
        }

        protected override void AddInternal(CategoryRelation item)
        {
            // Finds the slot using the priority/oid comparer. A non-negative index means a
            // relation for the same category is already present.
            int index = this.list.BinarySearch(item, this.comparer);
            // check to see if an object is already there.

            if (index < 0)
            {
                // nope, nothing there, insert at the index provided.  
                // to convert the result of a failed Array.BinarySearch, negate then subtract 1
                index = ~index;
                this.list.Insert(index, item);
                return;
            }

			// Duplicate category: the flags are merged instead of storing a second entry. For
			// example, an existing Category entry plus an incoming Label entry ends up with both
			// flags.
			this.list[index].Flags = this.list[index].Flags | item.Flags;
		}
	}
}
