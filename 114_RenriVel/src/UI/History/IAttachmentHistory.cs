using System;
using System.Collections.Generic;

namespace RenriVel.UI.History
{
    /// <summary>
    /// Which attachments a history leaves out or takes in besides the owner's own conversations.
    /// </summary>
    [Flags]
    public enum AttachmentHistoryFilterFlags
    {
        Nothing = 0,
        ExcludeIncoming = 1,
        ExcludeOutgoing = 2,
        IncludeOtherPeopleConversations = 4,
        IncludeWholeDomain = 8
    }

    /// <summary>
    /// The order in which a history lists its items.
    /// </summary>
    public enum HistorySortOrder
    {
        Ascending,
        Descending
    }

    /// <summary>
    /// The attachment list of one owner (a contact or a mail address), filtered and sorted, with the
    /// events that tell a list view about its changes.
    /// </summary>
    public interface IAttachmentHistory
    {
        event EventHandler ListEmpty;
        event EventHandler ListUpdated;
        event EventHandler ListComplete;
        event EventHandler BeforeCollectionUpdate;
        event EventHandler AfterCollectionUpdate;

        bool UseCanonicalSearch { get; set; }

        string TextFilter { get; set; }

        AttachmentHistoryFilterFlags TypeFilter { get; set; }

        List<AttachmentHistoryItem> Items { get; }

        HistoryOwner Owner { get; set; }

        AttachmentHistorySortType SortType { get; set; }

        HistorySortOrder SortOrder { get; set; }

        bool IsFiltered { get; }
    }
}
