/*
 * Builds the SortField values for mail lists. Many fields sort on an SQL expression: a formatted
 * first address, a bit test on flags or a constant. Category, account and folder sorts attach a
 * converter that produces localized display text.
 */
using System;
using System.Linq;
using RenriVel.Storage;
using RenriVel.Storage.Category;
using RenriVel.Storage.Query;
using static RenriVel.Storage.Query.SortField;

namespace RenriVel.Storage.Application.Mail
{
    public static class MailSort
    {
        public static SortField GetCategorySort(Func<string, string> localizeCategory)
        {
            return new SortField("categoryNames", "(COALESCE((SELECT group_concat(categoryName, \",\") FROM (SELECT categoryName FROM MailCategoryNames WHERE id = mail_index.MailItems.id ORDER BY categoryName DESC)),''))",
                SortField.SortOrder.Ascending, nameList => string.Join(", ", ((string)nameList).Split(',').Where(c => CategoryUtils.IsCategoryVisibleInUI(c)).Select(name => localizeCategory(name))));
        }

        public static SortField GetAccountSort(Func<string, string> localizeAccount)
        {
            return new SortField("account", SortField.SortOrder.Ascending, (a => localizeAccount((string)a)));
        }

        /// <summary>
        /// Formats the type-1 address at position 0. A blank or all-space display name gives the
        /// bare address, and anything else gives the display name followed by the address in angle
        /// brackets. The unary plus on type stops SQLite from using an index on that column.
        /// </summary>
        public static readonly SortField From = new SortField("from", "(select case " +
               "when rtrim(displayName)='' then address " +
               "else displayName || ' <' || address || '>' " +
               "end " +
               "from MailAddresses where parentId=MailItems.id and +type=1 and position=0)");
        /// <summary>
        /// Unlike From, coalesce gives '' when the message has no matching address.
        /// </summary>
        public static readonly SortField To = new SortField("to", "(coalesce((select " +
               "case when rtrim(displayName)='' then address " +
               "else displayName || ' <' || address || '>' " +
               "end " +
               "from MailAddresses where parentId=MailItems.id and +type=4 and position=0),''))");
        public static readonly SortField Subject = new SortField("subject");
        public static readonly SortField Importance = new SortField("importance");
        public static readonly SortField HasAttachments = new SortField("flags", "(flags & 131072)");
        public static readonly SortField IsSigned = new SortField("flags", "(flags & 33554432)");
        public static readonly SortField IsEncrypted = new SortField("flags", "(flags & 67108864)");
        public static readonly SortField HasBeenRead = new SortField("flags", "(flags & 2)");
        /// <summary>
        /// The expression yields 0 when bit 4 is set and 1 when it is clear, so an ascending order
        /// puts rows with bit 4 set first.
        /// </summary>
        public static readonly SortField Flagged = new SortField("flags", "(flags & 4) = 0");
        public static readonly SortField Size = new SortField("size");
        public static readonly SortField OriginationDate = new SortField("date");
        public static readonly SortField ReceivedDate = new SortField("receivedDate");
        /// <summary>
        /// When bit 2 is clear the result is 0. When it is set, the result is flags &amp; 26. For
        /// example, flags 6 gives nullif(2,2) = NULL, then 6 &amp; 26 = 2, while flags 8 gives 0.
        /// </summary>
        public static readonly SortField Icon = new SortField("flags", "(ifnull(nullif(flags & 2, 2), flags & 26))");
        /// <summary>
        /// The constant expression makes every row tie on this field.
        /// </summary>
        public static readonly SortField Due = new SortField("due", "0");
        public static readonly SortField Folder = new SortField("folder", "", SortField.SortOrder.Ascending, FolderSort.LocalizeFolder);
        public static readonly SortField ShowAfterDate = new SortField("showAfterDate");
        public static readonly SortField SendAfterDate = new SortField("sendAfter");
        public static readonly SortField EverSnoozed = new SortField("showAfterDate", "showAfterDate <= receivedDate");
    }
}
