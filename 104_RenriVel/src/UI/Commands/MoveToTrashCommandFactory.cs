/*
 * Creates trash commands for mail, contacts, events, tasks and notes. Each overload forwards to
 * BaseMoveToTrashCommandFactory with the program-wide LongOperationService.
 */
using System.Collections.Generic;

namespace RenriVel.UI.Commands
{
    public static class MoveToTrashCommandFactory
    {
        /// <summary>
        /// isUIThread defaults to true in every overload. The mail overload also passes false and
        /// null before the service, arguments the other item kinds do not take.
        /// </summary>
        public static ICommandWithUndo Create(IEnumerable<Storage.Application.Mail.MailItem> items, bool canUndo, bool deletePermanently, bool isUIThread = true)
        {
            return BaseMoveToTrashCommandFactory.Create(items, canUndo, deletePermanently, false, Program.LongOperationService, null, isUIThread);
        }

        /// <summary>
        /// Contacts, events, tasks and notes share one call shape and differ only in item type,
        /// which selects the matching base overload.
        /// </summary>
        public static ICommandWithUndo Create(IEnumerable<Storage.Application.Contact.ContactItem> items, bool canUndo, bool deletePermanently, bool isUIThread = true)
        {
            return BaseMoveToTrashCommandFactory.Create(items, canUndo, deletePermanently, Program.LongOperationService, isUIThread);
        }

        public static ICommandWithUndo Create(IEnumerable<Storage.Application.Event.EventItem> items, bool canUndo, bool deletePermanently, bool isUIThread = true)
        {
            return BaseMoveToTrashCommandFactory.Create(items, canUndo, deletePermanently, Program.LongOperationService, isUIThread);
        }

        public static ICommandWithUndo Create(IEnumerable<Storage.Application.Task.TaskItem> items, bool canUndo, bool deletePermanently, bool isUIThread = true)
        {
            return BaseMoveToTrashCommandFactory.Create(items, canUndo, deletePermanently, Program.LongOperationService, isUIThread);
        }

        public static ICommandWithUndo Create(IEnumerable<Storage.Application.Note.NoteItem> items, bool canUndo, bool deletePermanently, bool isUIThread = true)
        {
            return BaseMoveToTrashCommandFactory.Create(items, canUndo, deletePermanently, Program.LongOperationService, isUIThread);
        }
    }
}
