/*
 * Builds the SortField values for event items: a localized category sort and two boolean sorts
 * that check both the item and its parent row through parentId.
 */
using System;
using System.Linq;
using RenriVel.Storage;
using RenriVel.Storage.Category;
using RenriVel.Storage.Query;
using static RenriVel.Storage.Query.SortField;

namespace RenriVel.Storage.Application.Event
{
    public static class EventSort
    {
        /// <summary>
        /// Names are not filtered for UI visibility here, so an empty stored value still sends one
        /// empty name to localizeCategory.
        /// </summary>
        public static SortField GetCategorySort(Func<string, string> localizeCategory)
        {
            return new SortField("categoryNames", "(COALESCE((SELECT group_concat(categoryName, \",\") FROM (SELECT categoryName FROM EventCategoryNames WHERE id = event_index.EventItems.id ORDER BY categoryName DESC)),''))",
                SortOrder.Ascending, nameList => string.Join(", ", ((string)nameList).Split(',').Select(name => localizeCategory(name))));
        }

        /// <summary>
        /// The result is true if bit 131072 is set on the item or its parent. coalesce gives 0 when
        /// no parent row exists.
        /// </summary>
        public static readonly SortField HasAttachments = new SortField("flags", "(coalesce(EventItems.flags & 131072, 0) OR coalesce((select flags from EventItems as ParentItems where ParentItems.id = EventItems.parentId) & 131072, 0))");
        public static readonly SortField HasReminder = new SortField("flags", "(coalesce(EventItems.reminderAdvance != -1, 0) OR coalesce((select ParentItems.reminderAdvance != -1 from EventItems as ParentItems where ParentItems.id = EventItems.parentId), 0))");
    }
}
