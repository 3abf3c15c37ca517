/*
 * Builds the SortField values used to order conversation lists. Most fields pass only a column
 * name, some add an SQL expression computed for each conversation row, and the two factory methods
 * also attach a converter that turns the raw sort value into localized display text.
 */
using System;
using System.Linq;
using RenriVel.Storage;
using RenriVel.Storage.Category;
using RenriVel.Storage.Query;
using static RenriVel.Storage.Query.SortField;

namespace RenriVel.Storage.Application.Conversation
{
    public static class ConversationSort
    {
        /// <summary>
        /// Orders by the conversation's category names joined with commas, and COALESCE gives ''
        /// when there are none. The converter splits that value, drops names CategoryUtils hides
        /// from the UI, localizes the rest and joins them with ", ". For example, stored "B,A" with
        /// both names visible becomes "B, A" after localization.
        /// </summary>
        public static SortField GetCategorySort(Func<string, string> localizeCategory)
        {
            return new SortField("categoryNames", "(COALESCE((SELECT group_concat(categoryName, \",\") FROM (SELECT categoryName FROM ConversationCategories WHERE conversationId = conversations.Conversations.conversationId ORDER BY categoryName DESC)),''))",
                SortField.SortOrder.Ascending, nameList => string.Join(", ", ((string)nameList).Split(',').Where(c => CategoryUtils.IsCategoryVisibleInUI(c)).Select(name => localizeCategory(name))));
        }

        /// <summary>
        /// Sorting uses the raw account value, and only the displayed text goes through
        /// localizeAccount after a cast to string.
        /// </summary>
        public static SortField GetAccountSort(Func<string, string> localizeAccount)
        {
            return new SortField("account", SortField.SortOrder.Ascending, (a => localizeAccount((string)a)));
        }

        /// <summary>
        /// Concatenates each sender's display name, or the address when the display name is empty,
        /// using group_concat's default comma separator. A conversation with no sender rows yields
        /// '' rather than NULL.
        /// </summary>
        public static readonly SortField Senders = new SortField("senders", "(COALESCE((select group_concat(coalesce(nullif(displayName,''), address)) from ConversationSenders where conversationId = Conversations.conversationId group by conversationId order by date),''))");
        public static readonly SortField Recipients = new SortField("recipients", "(COALESCE((select group_concat(coalesce(nullif(displayName,''), address)) from ConversationRecipients where conversationId = Conversations.conversationId group by conversationId order by date),''))");

        public static readonly SortField Subject = new SortField("subject");
        public static readonly SortField HasAttachments = new SortField("hasAttachments", "withAttachmentsCount > 0");
        public static readonly SortField HasSignedMessages = new SortField("hasSignedMessages", "signedCount > 0");
        public static readonly SortField HasEncryptedMessages = new SortField("hasEncryptedMessages", "encryptedCount > 0");
        public static readonly SortField IsUnread = new SortField("isUnread", "unreadCount > 0");
        public static readonly SortField IsFlagged = new SortField("isFlagged", "flaggedCount > 0");
        public static readonly SortField OriginationDate = new SortField("date");
        public static readonly SortField ReceivedDate = new SortField("receivedDate");
        public static readonly SortField MessageCount = new SortField("messageCount");
        public static readonly SortField ShowAfterDate = new SortField("showAfterDate");
        public static readonly SortField EverSnoozed = new SortField("showAfterDate", "showAfterDate <= receivedDate");
    }
}
