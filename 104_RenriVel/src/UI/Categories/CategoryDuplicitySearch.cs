/*
 * Checks whether a category name is already taken among the given categories, matching either Name
 * or DisplayName exactly, and classifies the outcome as unique, a duplicate, or a clash with an
 * invisible category, meaning a Category whose ParentTypes is None. Both public entry points go
 * through SearchInternal: SearchWithDuplicityMsgBox may show an error box on a clash, while Search
 * never shows one.
 */
using System.Linq;
using RenriVel.Categories;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenriVel.UI.Categories
{
    public class CategoryDuplicitySearch
    {
        /// <summary>
        /// Outcome of the search; ExistingInvisibleCategory is set only when this is
        /// InvisibleCategoryExists.
        /// </summary>
        public DuplicityResult Result { get; private set; }

        public Category ExistingInvisibleCategory { get; private set; }

        public static CategoryDuplicitySearch SearchWithDuplicityMsgBox(IWin32Window ownerForMsgBox,
            string categoryName,
            IEnumerable<ICategory> categories,
            bool showMsgBoxForInvisibleCategory = false)
        {
            return SearchInternal(ownerForMsgBox, categoryName, categories,
                showMsgBoxForInvisibleCategory, disableMsgBox: false);
        }

        public static CategoryDuplicitySearch Search(
            string categoryName,
            IEnumerable<ICategory> categories)
        {
            // Null owner and disabled message box, so this search never shows any UI.
            return SearchInternal(null, categoryName, categories, false, true);
        }

        private static CategoryDuplicitySearch SearchInternal(IWin32Window ownerForMsgBox,
            string categoryName, IEnumerable<ICategory> categories,
            bool showMsgBoxForInvisibleCategory = false, bool disableMsgBox = false)
        {
            // Lazy query that is enumerated again by Any and OfType below; comparison is
            // case-sensitive.
            IEnumerable<ICategory> matchingCategories = categories.Where(c =>
            {
                return c.Name == categoryName || c.DisplayName == categoryName;
            });

            if (matchingCategories.Any())
            {
                // SingleOrDefault throws InvalidOperationException if more than one invisible
                // category matches.
                Category invisibleCategory = matchingCategories.OfType<Category>().SingleOrDefault(
                    c => c.ParentTypes == Storage.Application.ItemType.None);

                // The box appears for a visible clash, or for an invisible one only when
                // requested; for example a visible match on "Work" shows it, an invisible one does
                // not by default.
                if (!disableMsgBox && (invisibleCategory == null | showMsgBoxForInvisibleCategory))
                {
                    Common.UI.MessageBox.Show(
                        ownerForMsgBox,
                        string.Format(RenriVel.Resources.Categories.Categories_UI.CategoriesBoxDuplicateCategoryText2, categoryName),
                        RenriVel.Resources.Categories.Categories_UI.CategoriesBoxDuplicateCategoryName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );
                }

                // An invisible match wins even if visible matches also exist, so callers can reuse
                // that category.
                if (invisibleCategory != null)
                {
                    return new CategoryDuplicitySearch {
                        Result = CategoryDuplicitySearch.DuplicityResult.InvisibleCategoryExists,
                        ExistingInvisibleCategory = invisibleCategory
                    };
                }
                else
                {
                    return new CategoryDuplicitySearch
                    {
                        Result = CategoryDuplicitySearch.DuplicityResult.Duplicate
                    };
                }
            }

            return new CategoryDuplicitySearch { Result = CategoryDuplicitySearch.DuplicityResult.Unique };
        }

        /// <summary>
        /// Unique means no match, Duplicate means only visible matches, InvisibleCategoryExists
        /// means an invisible match was found.
        /// </summary>
        public enum DuplicityResult
        {
            Unique,
            Duplicate,
            InvisibleCategoryExists
        }
    }
}
