using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query;

namespace RenriVel.UI.Controls.Mail;

/// <summary>
/// Which mails of a list's selection the watch-for-reply actions take. Watching takes each
/// conversation's main mail (one reminder a conversation) and, unless asked to, no deleted mail;
/// stopping takes every mail of the selection, since any of them may be watched.
/// </summary>
public static class WatchMailSelectionPolicies
{
    /// <summary>The selection a watch (for a reply, or for no reply) applies to.</summary>
    public static MailSelectionOptions Watch(bool fromContext = false, bool includeDeleted = false)
    {
        return new MailSelectionOptions(
            FromContextMenu: fromContext,
            CurrentFolderOnly: false,
            IncludeGroupSelection: true,
            MainItemsOnly: true,
            AdditionalCondition: includeDeleted ? null : new NotQuery(new ItemFlagsQuery(ItemFlags.Deleted)),
            Limit: -1,
            UseConversationDetailOrder: false);
    }

    /// <summary>
    /// The selection stopping a watch applies to: <paramref name="baseOptions"/> (none: the
    /// selection, not the context row) widened to every mail of it.
    /// </summary>
    public static MailSelectionOptions StopWatching(MailSelectionOptions? baseOptions)
    {
        return (baseOptions ?? new MailSelectionOptions(false, false, true, false, null, -1, false)) with
        {
            MainItemsOnly = false,
            AdditionalCondition = null
        };
    }

    /// <summary>The mails of the message or conversation list that the options take.</summary>
    public static IReadOnlyList<MailItem> GetSelectedItemsForWatchForReply(MailSelectionOptions options, controlMessages list)
    {
        return list.GetActionableItems(options).ToList();
    }

    /// <inheritdoc cref="GetSelectedItemsForWatchForReply(MailSelectionOptions, controlMessages)"/>
    public static IReadOnlyList<MailItem> GetSelectedItemsForWatchForReply(MailSelectionOptions options, controlConversations list)
    {
        return list.GetActionableItems(options).ToList();
    }
}
