/*
 * Collects reusable SortField definitions for mail lists. Most of them pair a property name with
 * an SQLite expression evaluated for each MailItems row, either a bit test on flags or a subquery
 * on MailAddresses or MailCategoryNames. Some add a converter applied to the sorted value, such as
 * ItemSort.FixupDate for date fields. The category and account sorts are built on each call
 * because they need a localization function.
 */
using System;
using System.Linq;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query
{
    public static class MailSort
    {
        /// <summary>
        /// The subquery joins the row's category names with commas in descending order, or returns
        /// "" when there are none. The converter then splits that text, localizes each name, drops
        /// names mapped to null, and joins the rest in ascending order with ", ". Example:
        /// "work,home" localized to Work and Home becomes "Home, Work".
        /// </summary>
        public static SortField GetCategorySort(Func<string, string> localizeCategory)
        {
            return new SortField("categoryNames", "(COALESCE((SELECT group_concat(categoryName, ',') FROM (SELECT categoryName FROM MailCategoryNames WHERE id = MailItems.id ORDER BY categoryName DESC)),''))", SortField.SortOrder.Ascending, nameList =>
            {
                return string.Join(", ", ((string)nameList).Split(',').Select(localizeCategory).Where(name => name != null).OrderBy(c => c));
            });
        }

        /// <summary>
        /// Sorts on account in ascending order, and each value is passed through the supplied
        /// localizeAccount before use.
        /// </summary>
        public static SortField GetAccountSort(Func<string, string> localizeAccount)
        {
            return new SortField("account", SortField.SortOrder.Ascending, sender =>
            {
                return localizeAccount((string)sender);
            });
        }

        /// <summary>
        /// Takes the type-1 address at position 0. A blank display name yields the bare address;
        /// otherwise the key is "Name &lt;address&gt;". The unary + on type stops SQLite from using
        /// an index for that term.
        /// </summary>
        public static readonly SortField From = new SortField("from",
            "(select case when rtrim(displayName)='' then address else displayName || ' <' || address || '>' end from MailAddresses where parentId=MailItems.id and +type=1 and position=0)");

        /// <summary>
        /// Same formatting for the first type-4 address, but coalesce turns a missing row into ""
        /// instead of NULL.
        /// </summary>
        public static readonly SortField To = new SortField("to",
            "(coalesce((select case when rtrim(displayName)='' then address else displayName || ' <' || address || '>' end from MailAddresses where parentId=MailItems.id and +type=4 and position=0),''))");

        public static readonly SortField Subject = new SortField("subject");

        /// <summary>
        /// Higher values means more importance
        /// </summary>
        public static readonly SortField Importance = new SortField("importance");

        /// <summary>
        /// Has attachments (1)
        /// </summary>
        public static readonly SortField HasAttachments = new SortField("flags", "(flags & 131072)");

        /// <summary>
        /// Each of these masks keeps a single flags bit, so rows differ only by whether that bit is
        /// set.
        /// </summary>
        public static readonly SortField IsSigned = new SortField("flags", "(flags & 33554432)");

        public static readonly SortField IsEncrypted = new SortField("flags", "(flags & 67108864)");

        /// <summary>
        /// The comparison is 1 when bit 2 is clear and 0 when it is set, so ascending order puts
        /// rows with the bit set first.
        /// </summary>
        public static readonly SortField HasBeenRead = new SortField("flags", "(flags & 2) = 0");

        public static readonly SortField Flagged = new SortField("flags", "(flags & 4) > 0");

        public static readonly SortField Pinned = new SortField("flags", "(flags & 34359738368) > 0");

        public static readonly SortField Size = new SortField("size");

        public static readonly SortField OriginationDate = new SortField("date", SortField.SortOrder.Ascending, ItemSort.FixupDate);

        public static readonly SortField ReceivedDate = new SortField("receivedDate", SortField.SortOrder.Ascending, ItemSort.FixupDate);

        /// <summary>
        /// nullif turns a set 2 bit into NULL, and ifnull then substitutes flags &amp; 26; when bit
        /// 2 is clear the key is 0. Example: flags 6 gives 6 &amp; 26 = 2, while flags 4 gives 0.
        /// </summary>
        public static readonly SortField Icon = new SortField("flags",
            "(ifnull(nullif(flags & 2, 2), flags & 26))");

        /// <summary>
        /// These constant expressions give every row the same key, so they never tell rows apart.
        /// </summary>
        public static readonly SortField TodoGroup = new SortField("todoGroup", "1");
        public static readonly SortField Due = new SortField("due", "0");

        public static readonly SortField Folder = new SortField("folder",
            $"");

        public static readonly SortField ShowAfterDate = new SortField("showAfterDate", SortField.SortOrder.Ascending, ItemSort.FixupDate);

        public static readonly SortField SendAfterDate = new SortField("sendAfter", SortField.SortOrder.Ascending, ItemSort.FixupDate);

        /// <summary>
        /// The key is true when showAfterDate is not later than receivedDate.
        /// </summary>
        public static readonly SortField EverSnoozed =
            new SortField("showAfterDate", "showAfterDate <= receivedDate");

        public static readonly SortField TrackingPixel = new SortField("flags", "(flags & 1073741824)");

        public static readonly SortField Notes = new SortField("notes", "(flags & 2147483648)");

        /// <summary>
        /// Reads three columns, and the first matching WHEN decides the result. A row with the
        /// 65536 bit set and a nonzero syncFolder therefore still gets -1.
        /// </summary>
        public static readonly SortField SyncState = new SortField(
            new[] {"flags", "uniqueId", "syncFolder"}, @"CASE
WHEN (flags & 65536) THEN -1 -- deleted message is ignored
WHEN syncFolder <> 0 THEN 2 -- moved message
WHEN uniqueId is null THEN 1 -- not uploaded message
ELSE -1 -- unknown state
END");

        /// <summary>
        /// Null previews sort as empty strings rather than as NULL.
        /// </summary>
        public static readonly SortField Preview = new SortField("preview", "COALESCE(preview,'')");
        
        public static readonly SortField Classification = new SortField("classification");

        /// <summary>
        /// Uses ItemSort.DateOnly on showAfterDate, whereas ShowAfterDate above uses FixupDate.
        /// </summary>
        public static readonly SortField TodoSort = new SortField("showAfterDate", SortField.SortOrder.Ascending, ItemSort.DateOnly);
    }
}
