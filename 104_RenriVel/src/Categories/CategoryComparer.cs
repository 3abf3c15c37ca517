/*
 * Sorts categories for display. Nulls come first, and Category instances come before other
 * ICategory implementations. Two Category instances are ordered by descending Priority, then by
 * ascending ID. Only when that does not decide the order are names compared, using the raw Name if
 * either category is hidden from the UI and DisplayName otherwise.
 */
using RenriVel.Storage.Category;
using System.Collections.Generic;

namespace RenriVel.Categories
{
    public class CategoryComparer : IComparer<ICategory>
    {
        public static CategoryComparer Instance { get; } = new CategoryComparer();

        public int Compare(ICategory x, ICategory y)
        {
            if (x == null && y == null)
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }

            Category c1 = x as Category;
            Category c2 = y as Category;


            if (c1 != null && c2 != null)
            {
                // Higher priority sorts first: priorities 5 and 2 return -1, so the priority-5
                // category comes first.
                if (c1.Priority < c2.Priority)
                {
                    return 1;
                }
                if (c1.Priority > c2.Priority)
                {
                    return -1;
                }
                if (c1.ID > c2.ID)
                {
                    return 1;
                }
                if (c1.ID < c2.ID)
                {
                    return -1;
                }
            }
            else
            {
                if (c1 != null)
                {
                    return -1;
                }
                if (c2 != null)
                {
                    return 1;
                }

            }

            // Reached for two Category instances with equal priority and ID, or for two categories
            // that are not Category instances.
            int res;
            if (!CategoryUtils.IsCategoryVisibleInUI(x.Name) || !CategoryUtils.IsCategoryVisibleInUI(y.Name))
            {
                res = string.Compare(x.Name, y.Name);
            }
            else
            {
                res = string.Compare(x.DisplayName, y.DisplayName);
            }

            return res;
        }
    }
}
