using System;
using RenriVel.Categories;

namespace RenriVel.UI.Categories
{
    /// <summary>
    /// Categories applied to or removed from the selection through a category menu or button, with
    /// the event (e.g. the menu click) that caused it.
    /// </summary>
    public class CategoryChangedEventArgs : EventArgs
    {
        public CategoryChangedEventArgs(CategoryChangeType change, params CategoryItem[] categories)
        {
            Change = change;
            Categories = categories;
        }

        public CategoryChangeType Change { get; }

        public CategoryItem[] Categories { get; }

        /// <summary>The event that led to the change; null when there was none.</summary>
        public EventArgs InnerEvent { get; set; }
    }
}
