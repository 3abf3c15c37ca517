/*
 * Provides ready-made SortField values for task lists. Some sort on a plain column, and others
 * supply an SQL expression evaluated per TaskItems row. Several also take a delegate for the raw
 * value, either one from ItemSort or an inline one. The flag sorts test bits on both the task and
 * its parent row, so a child takes its parent's value when its own bit is clear.
 */
using RenriVel.Storage.Query;

using System;
using System.Linq;

namespace RenriVel.Storage.Task.Query
{
    public static class TaskSort
    {
        /// <summary>
        /// In SQL, the task's category names from TaskCategoryNames are joined with commas, and
        /// COALESCE turns "no categories" into ''. The delegate then splits on ',', localizes each
        /// name, drops names the localizer maps to null, sorts the rest and joins them with ", ".
        /// For example, "b,a" with an identity localizer becomes "a, b". An empty value still sends
        /// one "" through localizeCategory.
        /// </summary>
        public static SortField GetCategorySort(Func<string, string?> localizeCategory)
        {
            return new SortField("categoryNames", "(COALESCE((SELECT group_concat(categoryName, ',') FROM (SELECT categoryName FROM TaskCategoryNames WHERE id = TaskItems.id ORDER BY categoryName DESC)),''))", SortField.SortOrder.Ascending,
                nameList => string.Join(", ", nameList.ToString()!.Split(',').Select(localizeCategory).Where(name => name != null).OrderBy(c => c!)));
        }

        public static readonly SortField Completed = new SortField("completed", SortField.SortOrder.Ascending, ItemSort.FixupDate);
        public static readonly SortField PercentComplete = new SortField("percentComplete", SortField.SortOrder.Ascending);

        /// <summary>
        /// Nonzero when bit 0x20000 is set in this row's flags or in the flags of the row whose id
        /// equals parentId; coalesce turns a missing parent into 0.
        /// </summary>
        public static readonly SortField HasAttachments = new SortField("flags",
            $"(coalesce(TaskItems.flags & {0x20000}, 0) OR " +
            $"coalesce((select flags from TaskItems as ParentItems where ParentItems.id = TaskItems.parentId) & {0x20000}, 0))",
            SortField.SortOrder.Ascending);

        public static readonly SortField IsCompleted = new SortField("flags",
            $"(coalesce(TaskItems.flags & {0x10}, 0) OR " +
            $"coalesce((select flags from TaskItems as ParentItems where ParentItems.id = TaskItems.parentId) & {0x10}, 0))",
            SortField.SortOrder.Ascending);

        /// <summary>
        /// True when a DISPLAY reminder, matched case-insensitively through UPPER, with
        /// reminderAdvance other than -1 exists for this item or for the row referenced by
        /// TaskItems.parent.
        /// </summary>
        public static readonly SortField HasReminder = new SortField("flags",
            $"(EXISTS(SELECT 1 FROM TaskReminders WHERE TaskReminders.parentId = TaskItems.id AND UPPER(TaskReminders.type) = 'DISPLAY' AND TaskReminders.reminderAdvance != -1) OR " +
            $"EXISTS(SELECT 1 FROM TaskReminders WHERE TaskReminders.parentId = TaskItems.parent AND UPPER(TaskReminders.type) = 'DISPLAY' AND TaskReminders.reminderAdvance != -1))",
            SortField.SortOrder.Ascending);

        public static readonly SortField Status = new SortField("status", SortField.SortOrder.Ascending);
        /// <summary>
        /// The constant expression "2" gives every row the same key, so this field adds no ordering
        /// between tasks.
        /// </summary>
        public static readonly SortField TodoGroup = new SortField("todoGroup", "2", SortField.SortOrder.Ascending);

        // This is a "reverse" ItemSort.End, where completed tasks always appear at the end and incomplete tasks are ordered by ItemSort.EndMinimum DESC:
        public static readonly SortField TodoSort = new SortField("end",
            $"CASE WHEN end = 0 THEN 3155378975999999999 else end-1 END", SortField.SortOrder.Ascending,
            ItemSort.FixupDateReverseMinimum); // (.NET will complain if you try to compare long.MaxValue)
    }
}
