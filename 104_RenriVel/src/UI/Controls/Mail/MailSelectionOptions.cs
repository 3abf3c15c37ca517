using RenriVel.Storage.Query;

namespace RenriVel.UI.Controls.Mail;

/// <summary>
/// Which mails an action on the list's selection takes: from the context menu (the clicked row)
/// or the selection, from the current folder only, whole selected groups, the conversations' main
/// items only, an extra condition, at most <see cref="Limit"/> mails (negative: no limit), in the
/// conversation detail's order. The members are the parameters of the lists' GetActionableItems.
/// </summary>
public record MailSelectionOptions(
    bool FromContextMenu,
    bool CurrentFolderOnly,
    bool IncludeGroupSelection,
    bool MainItemsOnly,
    QueryCondition? AdditionalCondition,
    int Limit,
    bool UseConversationDetailOrder);
