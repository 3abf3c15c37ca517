/*
 * Deletes lists of mails, contacts, events, tasks and notes behind a confirmation question and
 * reports what happened as combinable flags. Event and task lists share one generic path:
 * recurring occurrences are cut out of their parent series by adding their recurrence ids to the
 * parent's exceptions, and the remaining items go to a delete callback built on the move-to-trash
 * command. The mixed to-do overload splits its input by item type and sends each group through the
 * matching path, merging the flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Application.Task;
using RenriVel.UI.Commands;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// What a delete did: items went to Trash (or were removed), and/or occurrences of recurring
        /// items were taken out of their series.
        /// </summary>
        [Flags]
        public enum DeleteItemsResult
        {
            /// <summary>
            /// Values are bit flags, so a delete that both removes items and changes occurrences
            /// returns 3 (ItemsDeleted | OccurrenceChanged).
            /// </summary>
            None = 0,
            ItemsDeleted = 1,
            OccurrenceChanged = 2
        }

        /// <summary>
        /// The popup text after deleting <paramref name="count"/> items of the kind.
        /// </summary>
        public static string GetDeletedItemsText(ItemType itemType, int count)
        {
            // Item types without their own text fall back to the task text.
            string text = itemType switch
            {
                ItemType.Mail => Resources.UI.Controls_base.MailDeleted,
                ItemType.Contact => Resources.UI.Controls_base.ContactDeleted,
                ItemType.Event => Resources.UI.Controls_base.EventDeleted,
                ItemType.Task => Resources.UI.Controls_base.TaskDeleted,
                ItemType.Note => Resources.UI.Controls_base.NoteDeleted,
                _ => Resources.UI.Controls_base.TaskDeleted
            };
            // The count is appended only above one, so 3 deleted mails give "text (3)" while 0 or
            // 1 give the bare text.
            return count > 1 ? string.Format("{0} ({1})", text, count) : text;
        }

        public static DeleteItemsResult DeleteItemsWithUndo(IWin32Window owner, IEnumerable<EventItem> items, bool permanently = false, bool noConfirmation = false)
            => DeleteItemsWithUndo(owner, items, permanently, noConfirmation, out _);

        public static DeleteItemsResult DeleteItemsWithUndo(IWin32Window owner, IEnumerable<EventItem> items, bool permanently, bool noConfirmation, out int itemsDeleted)
            => DeleteScheduleItems(items, ItemType.Event, noConfirmation, out itemsDeleted, list => MoveToTrashCommandFactory.Create(list, !permanently, permanently, true).SetUndoIfPossibleAndExecute());

        public static DeleteItemsResult DeleteItemsWithUndo(IWin32Window owner, IEnumerable<TaskItem> items, bool permanently = false, bool noConfirmation = false)
            => DeleteItemsWithUndo(owner, items, permanently, noConfirmation, out _);

        public static DeleteItemsResult DeleteItemsWithUndo(IWin32Window owner, IEnumerable<TaskItem> items, bool permanently, bool noConfirmation, out int itemsDeleted)
            => DeleteScheduleItems(items, ItemType.Task, noConfirmation, out itemsDeleted, list => MoveToTrashCommandFactory.Create(list, !permanently, permanently, true).SetUndoIfPossibleAndExecute());

        public static DeleteItemsResult DeleteItemsWithUndo(IEnumerable<TaskItem> items, bool permanently = false, bool noConfirmation = false)
            => DeleteItemsWithUndo(FindTopLevelForm(), items, permanently, noConfirmation, out _);

        /// <summary>
        /// Deletes a mixed to-do list: flagged mails and contacts, events and tasks, each kind
        /// through its own confirmation and undoable delete.
        /// </summary>
        public static DeleteItemsResult DeleteItemsWithUndo(IEnumerable<ITodoItem> items, bool permanently = false, bool noConfirmation = false)
        {
            // The input is materialized once because it is filtered by type four times below.
            var list = items.ToList();
            var owner = FindTopLevelForm();
            var result = DeleteItemsResult.None;

            var mails = list.OfType<MailItem>().ToList();
            // Mails use the list confirmation, whose question also depends on the plain or
            // permanent mail setting; noConfirmation becomes its ask argument.
            if (mails.Count > 0 && AllowDeleteMails(owner, mails, permanently, !noConfirmation))
            {
                MoveToTrashCommandFactory.Create(mails, !permanently, permanently, true).SetUndoIfPossibleAndExecute();
                result |= DeleteItemsResult.ItemsDeleted;
            }

            var contacts = list.OfType<ContactItem>().ToList();
            // With one contact the question names it; with more it shows only the count, e.g. "3".
            if (contacts.Count > 0 && (noConfirmation || AllowDelete(ItemType.Contact, contacts.Count == 1 ? contacts[0].Caption : contacts.Count.ToString())))
            {
                MoveToTrashCommandFactory.Create(contacts, !permanently, permanently, true).SetUndoIfPossibleAndExecute();
                result |= DeleteItemsResult.ItemsDeleted;
            }

            // Events and tasks go through DeleteScheduleItems, which asks on its own, so one mixed
            // list can raise up to four separate questions.
            var events = list.OfType<EventItem>().ToList();
            if (events.Count > 0)
                result |= DeleteItemsWithUndo(owner, events, permanently, noConfirmation);

            var tasks = list.OfType<TaskItem>().ToList();
            if (tasks.Count > 0)
                result |= DeleteItemsWithUndo(owner, tasks, permanently, noConfirmation);

            return result;
        }

        public static DeleteItemsResult DeleteItemsWithUndo(IWin32Window owner, IEnumerable<NoteItem> items, bool permanently = false, bool noConfirmation = false)
            => DeleteItemsWithUndo(owner, items, permanently, noConfirmation, out _);

        public static DeleteItemsResult DeleteItemsWithUndo(IWin32Window owner, IEnumerable<NoteItem> items, bool permanently, bool noConfirmation, out int itemsDeleted)
        {
            itemsDeleted = 0;
            // Nulls are dropped before counting, so a list holding only nulls deletes nothing and
            // asks nothing.
            var list = items.Where(i => i != null).ToList();
            if (list.Count == 0 || (!noConfirmation && !AllowDelete(ItemType.Note, list.Count == 1 ? list[0].ItemTitle : list.Count.ToString())))
                return DeleteItemsResult.None;

            MoveToTrashCommandFactory.Create(list, !permanently, permanently, true).SetUndoIfPossibleAndExecute();
            itemsDeleted = list.Count;
            return DeleteItemsResult.ItemsDeleted;
        }

        /// <summary>
        /// Asks first (unless told not to), takes single occurrences out of their series (a stored
        /// overridden occurrence is removed too), and deletes the other items through the
        /// undoable move-to-trash command.
        /// </summary>
        private static DeleteItemsResult DeleteScheduleItems<TItem>(IEnumerable<TItem> items, ItemType itemType, bool noConfirmation, out int itemsDeleted, Action<List<TItem>> delete)
            where TItem : ScheduleItem<TItem>, IItemCreation<TItem, Storage.Schedule.Data.IScheduleRepositoryItem>, new()
        {
            itemsDeleted = 0;
            var list = items.Where(i => i != null).ToList();
            if (list.Count == 0 || (!noConfirmation && !AllowDelete(itemType, list.Count == 1 ? list[0].ItemTitle : list.Count.ToString())))
                return DeleteItemsResult.None;

            var result = DeleteItemsResult.None;
            // An occurrence is an item that has a parent of the same type and is neither a single
            // item nor the recurring master; those are not deleted but turned into exceptions of
            // their parent.
            var occurrences = list.Where(i => i.ParentItem is TItem && i.Type != RecurringItemType.Single && i.Type != RecurringItemType.Recurring).ToList();
            foreach (var occurrence in occurrences)
            {
                var parent = (TItem)occurrence.ParentItem;
                var ids = parent.Recurrence.ExceptionRecurrenceIds;
                // The id is added only once, so deleting an occurrence already listed as an
                // exception leaves the array unchanged.
                if (!ids.Contains(occurrence.RecurrenceId))
                    parent.Recurrence.ExceptionRecurrenceIds = ids.Concat(new[] { occurrence.RecurrenceId }).ToArray();
                // Plain generated occurrences have no stored item of their own, so only the other
                // types, which are stored in a folder, are removed from it.
                if (occurrence.Type != RecurringItemType.Occurrence && occurrence.Folder != null)
                    occurrence.Folder.GetItems<TItem>().RemoveRange(new[] { occurrence }, CancellationToken.None);
                result |= DeleteItemsResult.OccurrenceChanged;
            }

            // Only the items that are not occurrences reach the delete callback. For example, 5
            // items with 2 occurrences give itemsDeleted 2... more precisely 3, and a result with
            // both flags set.
            var rest = list.Except(occurrences).ToList();
            if (rest.Count > 0)
            {
                delete(rest);
                itemsDeleted = rest.Count;
                result |= DeleteItemsResult.ItemsDeleted;
            }
            return result;
        }
    }
}
