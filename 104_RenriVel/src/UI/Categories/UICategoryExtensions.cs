/*
 * Returns a category image with the category's check state for AllMail and CategoryItem entries;
 * every other category type gets null.
 */
using System.Drawing;

namespace RenriVel.UI.Categories
{
    public static class UICategoryExtensions
    {
        public static Image? GetCategoryImage(this UICategory category, Size size)
        {
            if (category.Type == UICategory.UICategoryType.AllMail ||
                category.Type == UICategory.UICategoryType.CategoryItem)
            {
                return CommonOperations.GetCategoryImage(category.Category, size, category.CheckState);
            }

            return null;
        }
    }
}
