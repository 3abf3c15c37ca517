/*
 * Builds the SortField values for notes: a category sort with localized display text, plain column
 * sorts, and a bit test on flags.
 */
using System;
using System.Linq;
using RenriVel.Storage;
using RenriVel.Storage.Category;
using RenriVel.Storage.Query;
using static RenriVel.Storage.Query.SortField;

namespace RenriVel.Storage.Application.Note
{
    public static class NoteSort
    {
        /// <summary>
        /// An empty stored value splits into one empty name, which is then checked by
        /// IsCategoryVisibleInUI before any localization.
        /// </summary>
        public static SortField GetCategorySort(Func<string, string> localizeCategory)
        {
            return new SortField("categoryNames", "(COALESCE((SELECT group_concat(categoryName, \",\") FROM (SELECT categoryName FROM NoteCategoryNames WHERE id = note_index.NoteItems.id ORDER BY categoryName DESC)),''))",
                SortField.SortOrder.Ascending, nameList => string.Join(", ", ((string)nameList).Split(',').Where(c => CategoryUtils.IsCategoryVisibleInUI(c)).Select(name => localizeCategory(name))));
        }

        public static readonly SortField Title = new SortField("title");
        public static readonly SortField Created = new SortField("created");
        public static readonly SortField LastModified = new SortField("lastModified");
        public static readonly SortField Body = new SortField("body");
        public static readonly SortField HasAttachments = new SortField("flags", "(flags & 131072)");
    }
}
