/*
 * Turns an item's categories into a comma-joined string of invariant-culture IDs for use as a sort
 * key, and turns such a key back into display names looked up in Program.CategoryManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RenriVel.Categories;
using RenriVel.Storage.Application.Categories;

namespace RenriVel.Storage.Application.Categories
{
	internal static class CategorySort
	{
		public static IComparable GetCategorySortKey(ItemCategoryCollection categories)
		{
			return String.Join(",",
				categories
					.Select(c => c.ID.ToString(System.Globalization.CultureInfo.InvariantCulture))
					.ToArray()
			);
		}
		public static IComparable LocalizeCategories(IComparable idListObject)
		{
			// An empty key is returned at once because splitting it would give one empty entry
			// that UInt64.Parse rejects.
			if ((String)idListObject == String.Empty)
				return String.Empty;

			String[] idList = ((String)idListObject).Split(',');
			List<String> categories = new List<String>(idList.Length);

			for (int i = 0; i < idList.Length; i++)
			{
				ulong id = UInt64.Parse(idList[i], System.Globalization.CultureInfo.InvariantCulture);
				ICategory category = Program.CategoryManager.FirstOrDefault(c => c.Oid == id);

				// IDs with no matching category are dropped, so the key "3,9" with 9 unknown
				// yields only the name of category 3.
				if (category != null)
					categories.Add(category.DisplayName);
			}

			return String.Join(", ", categories.ToArray());
		}
	}
}
