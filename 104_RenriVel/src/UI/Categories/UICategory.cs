using RenriVel.Storage.Category;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using RenriVel.Storage.Application;
using RenriVel.Categories;

namespace RenriVel.UI.Categories
{
    /// <summary>
    /// Wrapper class for ICategory with checkbox.
    /// Used in search ToolStripCategoryFilter control and in MailForm ToolStripCategories control.
    /// </summary>
    public class UICategory : IUICheckableItem
    {
        /// <summary>
        /// Indicates a source for category which is specific for account.
        /// </summary>
        public enum CategorySource
        {
            Local,     //! The category is stored locally.
            Account    //! The category is stored on the server.
        }

        /// <summary>
        /// Category is a Category with ICategory Category property or in other cases
        /// special type as SearchWithoutCategory => no category is assigned to the item,
        /// NoCategory => is used for adding, removing category from the item(s).
        /// </summary>
        public enum UICategoryType
        {
            Regular,
            SearchWithoutCategory,
            NoCategory
        }

        /// <summary>
        /// Used for indicating a correct account. This is mainly used for tooltip.
        /// </summary>
        public CategorySource? Source { get; private set; }

        /// <summary>
        /// Obtains the type of this UI item.
        /// </summary>
        public UICategoryType Type { get; private set; }

        public CheckState CheckState { get; set; }

        public RenriVel.Categories.ICategory Category { get; private set; }

        /// <summary>
        /// Creates new instance of UICategory with Category set to passed ICategory and Type to Regular.
        /// </summary>
        /// <param name="category"></param>
        public UICategory(RenriVel.Categories.ICategory category)
        {
            this.Category = category;
            this.Type = UICategoryType.Regular;
        }

        public UICategory(RenriVel.Categories.ICategory category, CheckState checkState, CategorySource? source)
        {
            this.Type = UICategoryType.Regular;
            this.Category = category;
            this.CheckState = checkState;
            this.Source = source;
        }

        public UICategory(RenriVel.Categories.ICategory category, UICheckState checkState)
            : this(category, (CheckState)checkState, null)
        {
        }

        /// <summary>
        /// Creates new instance of UICategory for special types of categories (not for a Category).
        /// </summary>
        public UICategory(UICategoryType type)
        {
            this.Type = type;
            this.Category = null;
        }

        public bool IsChecked
        {
            // Indeterminate counts as checked, so a category set on only some of the selected
            // items reads as checked.
            get { return this.CheckState == CheckState.Checked || 
                this.CheckState == CheckState.Indeterminate; }
            // Setting through this property never yields Indeterminate; use CheckState for that.
            set { this.CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        public bool IsVisibleInUI
        {
            get
            {
                // Special entries have no category name and are always shown.
                if (string.IsNullOrEmpty(CategoryName))
                    return true;

                return CategoryUtils.IsCategoryVisibleInUI(CategoryName);
            }
        }

        public string DisplayName
        {
            get
            {
                // Only Regular entries have a Category; the other types take their text from
                // resources.
                if (Type == UICategoryType.Regular)
                    return Category.DisplayName;
                else if (Type == UICategoryType.SearchWithoutCategory)
                    return Resources.UI.Controls.ToolStripControls_base.NoTag;
                else
                    return Resources.UI.Controls.ToolStripControls_base.SelectNone;
            }
        }

        public string CategoryName
        {
            get { return Category == null ? null : Category.Name; }
        }

        // As a check list item the category is told apart by its name; special entries have none.
        string IUICheckableItem.Id => CategoryName;

        UICheckState IUICheckableItem.State { get => (UICheckState)CheckState; set => CheckState = (CheckState)value; }

        bool IUICheckableItem.Enabled => true;
       
        /// <summary>
        /// ICategory.Equals or UICategory.Equals can be used for comparing.
        /// Comparing is done by category name (ignoring category source and check state) 
        /// or by type of special category.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (obj is RenriVel.Categories.ICategory)
            {
                RenriVel.Categories.ICategory category = (RenriVel.Categories.ICategory)obj;

                // A special entry never equals a real category.
                if (Type != UICategoryType.Regular)
                    return false;

                return category.Name.Equals(this.CategoryName);
            }
            else if (obj is UICategory)
            {
                UICategory category = (UICategory)obj;

                if (category.Type != this.Type)
                    return false;

                // Special entries of the same type are equal regardless of category or check
                // state.
                if (Type != UICategoryType.Regular)
                    return true;

                // Names are compared with ordinal, case-sensitive string equality.
                return category.CategoryName.Equals(this.CategoryName);
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // Matches Equals: special entries hash by type, regular ones by name, so equal objects
            // share a hash.
            if (String.IsNullOrEmpty(CategoryName))
                return Type.ToString().GetHashCode();
            return CategoryName.GetHashCode();
        }

        /// <summary>
        /// Only for UICategory.Type == UICategoryType.Regular or special tags with special image.
        /// Should be used only in search category filter.
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public Image GetCategoryImage(Size size)
        {
            // For SearchWithoutCategory the Category passed here is null.
            if (this.Type == UICategoryType.Regular || Type == UICategoryType.SearchWithoutCategory)
                return CommonOperations.GetCategoryImage((CategoryItem)this.Category, size, (UICheckState)CheckState);

            return null;
        }

        /// <summary>
        /// Debug purpose: Category name + displayed name.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // For special entries the name part is empty, giving e.g. " (" + display text + ")".
            return CategoryName + " (" + DisplayName + ")";
        }
    }
}
