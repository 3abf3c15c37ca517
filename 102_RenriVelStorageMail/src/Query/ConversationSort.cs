using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query;

/// <summary>
/// A set of pre-defined sort fields available for mail conversations.
/// </summary>
public static class ConversationSort
{
    /// <summary>
    /// Gets a conversation sort which accepts a culture specific method for
    /// localizing category names.
    /// </summary>
    /// <param name="localizeCategory">
    /// Called with a category name to be localized.
    /// </param>
    public static SortField GetCategorySort(Func<string, string> localizeCategory)
    {
        // Names are joined in descending order in SQL, then the key is split, localized and sorted
        // again, so the displayed text follows localized order. Names that contain a comma are
        // split apart.
        return new SortField(
            "categoryNames",
            "(COALESCE((SELECT group_concat(categoryName, ',') FROM (SELECT categoryName FROM ConversationCategories WHERE conversationId = Conversations.conversationId ORDER BY categoryName DESC)),''))",
            SortField.SortOrder.Ascending,
            nameList => string.Join(", ",
                ((string)nameList!).Split(',')
                    .Select(localizeCategory)
                    .Where(name => name != null)
                    .OrderBy(c => c)
                    .ToArray()));
    }
    /// <summary>
    /// Gets a conversation sort which accepts a culture specific method for
    /// localizing account names.
    /// </summary>
    /// <param name="localizeAccount">
    /// Called with an account id to be localized.
    /// </param>
    public static SortField GetAccountSort(Func<string, string> localizeAccount)
    {
        // No SQL expression is given, so SQL sorts by the raw account id while the shown text is
        // localized.
        return new SortField(
            "account",
            SortField.SortOrder.Ascending,
            a => localizeAccount((string)a!));
    }
    /// <summary>
    /// Sort by senders.
    /// </summary>
    public static readonly SortField Senders = new(
        "senders",
        "(COALESCE((select group_concat(coalesce(nullif(displayName,''), address)) from ConversationSenders where conversationId = Conversations.conversationId group by conversationId order by date),''))",
        SortField.SortOrder.Ascending);
    /// <summary>
    /// Sort recipients.
    /// </summary>
    public static readonly SortField Recipients = new(
        "recipients",
        "(COALESCE((select group_concat(coalesce(nullif(displayName,''), address)) from ConversationRecipients where conversationId = Conversations.conversationId group by conversationId order by date),''))",
        SortField.SortOrder.Ascending);
    /// <summary>
    /// Sort by subject.
    /// </summary>
    public static readonly SortField Subject = new(
        "subject", SortField.SortOrder.Ascending);
    /// <summary>
    /// Sort by whether or not the conversation has any messages with
    /// attachments.
    /// </summary>
    public static readonly SortField HasAttachments = new(
        "hasAttachments",
        "withAttachmentsCount > 0",
        SortField.SortOrder.Ascending);
    /// <summary>
    /// Sort by whether or not the conversation has any signed messages.
    /// </summary>
    public static readonly SortField HasSignedMessages = new(
        "hasSignedMessages",
        "signedCount > 0",
        SortField.SortOrder.Ascending);
    /// <summary>
    /// Sort by whether or not the conversation has any encrypted messages.
    /// </summary>
    public static readonly SortField HasEncryptedMessages = new(
        "hasEncryptedMessages",
        "encryptedCount > 0",
        SortField.SortOrder.Ascending);
    /// <summary>
    /// Sort by whether or not the conversation has any pinned messages.
    /// </summary>
    public static readonly SortField HasPinnedMessages = new(
        "isPinned",
        "pinnedCount > 0",
        SortField.SortOrder.Ascending);
    /// <summary>
    /// Sort by whether or not the conversation has any unread messages.
    /// </summary>
    public static readonly SortField IsUnread = new(
        "isUnread",
        "unreadCount > 0",
        SortField.SortOrder.Ascending);
    /// <summary>
    /// Sort by whether or not the conversation has any flagged messages.
    /// </summary>
    public static readonly SortField IsFlagged = new(
        "isFlagged",
        "flaggedCount > 0",
        SortField.SortOrder.Ascending);
    /// <summary>
    /// Sort by origination date.
    /// </summary>
    public static readonly SortField OriginationDate = new(
        "date",
        SortField.SortOrder.Ascending,
        ItemSort.FixupDate);
    /// <summary>
    /// Sort by received date.
    /// </summary>
    public static readonly SortField ReceivedDate = new(
        "receivedDate",
        SortField.SortOrder.Ascending,
        ItemSort.FixupDate);
    /// <summary>
    /// Sort by the number of messages in the conversation.
    /// </summary>
    public static readonly SortField MessageCount = new(
        "messageCount",
        SortField.SortOrder.Ascending);
    /// <summary>
    /// Sort by the date in which a message should be presented to the user.
    /// </summary>
    public static readonly SortField ShowAfterDate = new(
        "showAfterDate",
        SortField.SortOrder.Ascending,
        ItemSort.FixupDate);
    /// <summary>
    /// Sort by whether or not the conversation was ever snoozed, used to
    /// determine which snoozed messages are shown in inbox (for example) to
    /// begin with.
    /// </summary>
    public static readonly SortField EverSnoozed = new(
        "showAfterDate",
        "showAfterDate <= receivedDate",
        SortField.SortOrder.Ascending);
    /// <summary>
    /// Sort by whether or not the conversation has any messages with tracking
    /// pixels.
    /// </summary>
    public static readonly SortField HasTrackingPixelMessages = new(
        "hasTrackingPixelMessages",
        "trackingPixelCount > 0",
        SortField.SortOrder.Ascending);
    /// <summary>
    /// Sort by whether or not the conversation has any notes.
    /// </summary>
    public static readonly SortField Notes = new(
        "notes",
        "notesCount > 0",
        SortField.SortOrder.Ascending);
    /// <summary>
    /// Sort by the preview snippet.
    /// </summary>
    public static readonly SortField Preview = new(
        "previewSnippet",
        "COALESCE(previewSnippet,'')",
        SortField.SortOrder.Ascending);
    /// <summary>
    /// Sort by classification.
    /// </summary>
    public static readonly SortField Classification = new(
        "classification",
        SortField.SortOrder.Ascending);
    /// <summary>
    /// Sort by sync state.
    /// </summary>
    public static readonly SortField SyncState = new(
        "syncState",
        SortField.SortOrder.Ascending);
}
