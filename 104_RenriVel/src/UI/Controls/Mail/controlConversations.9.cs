#region Imports
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query;
using RenriVel.Storage.Mail.Query;
using RenriVel.UI.Forms;

using System;
using RenriVel.QuickActions;
using RenriVel.Protocols;
#endregion
#region NameSpaces
namespace RenriVel.UI.Controls.Mail
{
    #region Private
    public partial class controlConversations
    {
        #region Conversation Action
        enum ConversationAction
        {
            Delete,
            Archive
        }
        #endregion

        #region Conversations
        /// <summary>
        /// Lazy iterator: nothing is queried until enumeration, and the settings are read at that
        /// time. Selected sub-item mails come first, then the mails of each conversation, sorted
        /// within each folder query only.
        /// </summary>
        IEnumerable<MailItem> SelectedMailWithConversations(
            QueryCondition additionalCondition,
            bool useConversationsDetailOrder,
            bool fromContextMenu,
            bool filterToThisFolder,
            bool groupSelect,
            bool mainItemsOnly,
            int limit)
        {
            OrderModifier order = GetConversationMailOrder();

            // A context menu on an unselected row acts on that row alone and ignores the current
            // selection.
            if (!IsFocusedItemSelected && fromContextMenu)
            {
                // A focused sub-item row yields only that mail.
                if (mainItemsOnly == false && CurrentItem.Item2 != null)
                {
                    yield return CurrentItem.Item2;
                    yield break;
                }

                // With mainItemsOnly, a focused sub-item row yields nothing.
                if (CurrentItem.Item2 != null || CurrentItem.Item1 == null)
                    yield break;

                // The parent folder is used only when it is physical or a category. Otherwise the
                // conversation's own folder is searched.
                var folder = filterToThisFolder && UnfilteredParent(Folder) is { IsPhysicalOrCategory: true } parent
                    ? parent
                    : CurrentItem.Item1.Folder;

                if (folder == null)
                    yield break;

                var currentQuery = new ConversationIdQuery(CurrentItem.Item1.ConversationId);

                foreach (var m in GetMails(folder, GetQuery(currentQuery)))
                    yield return m;

                yield break;
            }

            // If selecting group headers expanded the rows and the form refuses selection changes,
            // nothing is returned.
            if (groupSelect && DataGrid.SelectRowsOfSelectedGroupHeaders() && UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm) == false)
                yield break;

            // A negative limit means no cap. The cap counts selected rows, not the mails they
            // expand to.
            var selected = limit >= 0 ? SelectedItems.Take(limit) : SelectedItems;
            // Holds only the sub-item mails already yielded. The later Except drops just those, so
            // mails are not compared between folder groups.
            var all = new HashSet<MailItem>();

            if (mainItemsOnly == false)
            {
                foreach (var m2 in selected.Where(m => m.Item2 != null).Select(m => m.Item2).Cast<MailItem>())
                {
                    all.Add(m2);
                    yield return m2;
                }
            }

            if (filterToThisFolder && UnfilteredParent(Folder) is { IsPhysicalOrCategory: true } parentFolder)
            {
                // A single query across all selected conversations, run against the parent folder.
                var query = new ConversationIdQuery(selected.Where(m => m.Item1 != null).Select(m=>m.Item1.ConversationId).ToArray());

                foreach (var m in GetMails(parentFolder, GetQuery(query)).Except(all))
                    yield return m;
            }
            else
            {
                // One query per folder, because each conversation is looked up in the folder it
                // belongs to.
                foreach (var i in selected.Where(m => m.Item1 != null).Select(m => m.Item1).GroupBy(i => i.Folder))
                {
                    var query = new ConversationIdQuery(i.Select(c => c.ConversationId).ToArray());

                    foreach (var m in GetMails(i.Key, GetQuery(query)).Except(all))
                        yield return m;
                }
            }

            QueryCondition GetQuery(QueryCondition query)
            {
                // The trash view needs the trashed condition, or deleted conversations would
                // return no mails.
#if OLDER_LIST_ENGINE // the older list's trashed/normal conversation conditions; the current list's message rows take the conversation id alone (.8)
                var condition = IsViewingDeleted ? CreateConversationsTrashedCondition() : CreateConversationsCondition();

                return Query.Combine(condition, additionalCondition, query);
#else
                return additionalCondition == null ? query : BooleanQuery.MatchAll(additionalCondition, query);
#endif
            }

            IEnumerable<MailItem> GetMails(Folder folder, QueryCondition query)
            {
                var mails = folder.CreateFilteredFolder(GetQuery(query), false).MailItems;
                IEnumerable<MailItem> ordered;

                // Detail order sorts by received date, newest first when the setting asks for it.
                // Otherwise the list's own order is used.
                if (useConversationsDetailOrder)
                {
                    ordered = Program.Settings.ConversationsOrderLatestOnTop
                        ? mails.OrderByDescending(m => m.ReceivedDate)
                        : mails.OrderBy(m => m.ReceivedDate);
                }
                else
                {
                    ordered = mails.OrderBy(order);
                }

                foreach (var m in ordered)
                {
                    yield return m;
                }
            }
        }
        #endregion
    }
    #endregion
}
#endregion
