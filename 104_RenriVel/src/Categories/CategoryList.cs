using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using RenriVel.Collections;

namespace RenriVel.Categories
{
    /// <summary>Implements <see cref="ICategory"/> list.</summary>
	[Serializable]
	public class CategoryList : SortedList<ICategory>, ISerializable
	{ 
        /// <summary>Initializes new instance of <see cref="CategoryList"/> class.</summary>
		public CategoryList()
            : base(new CategoryComparer())
		{
		}

        /// <summary>Initializes new instance of <see cref="CategoryList"/> class.</summary>
        /// <param name="size">Gets ir sets sbae size.</param>
		public CategoryList(int size)
			: base(new CategoryComparer(), size)
		{
		}

        /// <summary>Initializes new instance of <see cref="CategoryList"/> class.</summary>
        /// <param name="source">List of source categories.</param>
		public CategoryList(ICollection<ICategory> source)
			: base(new CategoryComparer(), source)
		{
		}
        
        /// <summary>Initializes new instance of <see cref="CategoryList"/> class. Used for serialization.</summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public CategoryList(SerializationInfo info, StreamingContext context)
            : base(new CategoryComparer())
        {
            // Only IDs are stored; categories are looked up again on load, so they must already
            // exist in the category manager when deserializing.
            int[] category_ids = (int[])info.GetValue("category_ids", typeof(int[]));
            foreach (int id in category_ids)
            {
                // IDs are cast from int to ulong, so a negative stored ID becomes a very large
                // value. Whatever GetCategory returns for an unknown ID is added as is.
                this.Add(Program.CategoryManager.FirstOrDefault(c => c.Oid == (ulong)id));
            }
        }

	    /// <summary>Gets the object data for further serialization.</summary>
	    /// <param name="info">Serialization info.</param>
	    /// <param name="context">Serialization context.</param>
	    public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			List<int> category_ids = new List<int>(this.Count);
			// Items are written in list order, which the comparer defines, and reloading re-sorts
			// them through the same comparer.
			category_ids.AddRange(this.Select(category => category.ID));
            info.AddValue("category_ids", category_ids.ToArray());
		}
	}
}
