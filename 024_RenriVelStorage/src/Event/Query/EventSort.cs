/*
 * Supplies sort keys for event queries as SortFields, each pairing a column name with an SQL
 * expression over EventItems rows, and a string query on the parent field.
 */
using System;
using System.Linq;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Event.Query
{
    public class ParentFieldQuery : StringFieldQuery
    {
        public ParentFieldQuery(String parentId) : base("parent", parentId)
        {
        }
    }

    public static class EventSort
    {
        public static SortField GetCategorySort(Func<String, String> localizeCategory)
        {
            // The subquery joins the item's category names with commas, or yields '' when there
            // are none; the formatter splits that, localizes each name, drops nulls and sorts, so
            // "work,home" with an identity localizer shows "home, work".
            return new SortField("categoryNames", "(COALESCE((SELECT group_concat(categoryName, ',') FROM (SELECT categoryName FROM EventCategoryNames WHERE id = EventItems.id ORDER BY categoryName DESC)),''))", SortField.SortOrder.Ascending, nameList =>
            {
                return String.Join(", ", ((String)nameList).Split(',').Select(localizeCategory).Where(name => name != null).OrderBy(c => c));
            });
        }

        /// <summary>
        /// Nonzero when the 131072 bit is set in the item's flags or in the flags of the row its
        /// parentId points to; IsOnlineMeeting does the same with 512.
        /// </summary>
        public static readonly SortField HasAttachments = new SortField("flags", "(coalesce(EventItems.flags & 131072, 0) OR coalesce((select flags from EventItems as ParentItems where ParentItems.id = EventItems.parentId) & 131072, 0))");
        public static readonly SortField HasReminder = new SortField("flags", "(EXISTS(SELECT 1 FROM EventReminders WHERE EventReminders.parentId = EventItems.id AND UPPER(EventReminders.type) = 'DISPLAY' AND EventReminders.reminderAdvance != -1) OR EXISTS(SELECT 1 FROM EventReminders WHERE EventReminders.parentId = EventItems.parent AND UPPER(EventReminders.type) = 'DISPLAY' AND EventReminders.reminderAdvance != -1))");
        public static readonly SortField IsOnlineMeeting = new SortField("flags", "(coalesce(EventItems.flags & 512, 0) OR coalesce((select flags from EventItems as ParentItems where ParentItems.id = EventItems.parentId) & 512, 0))");
    }
}
