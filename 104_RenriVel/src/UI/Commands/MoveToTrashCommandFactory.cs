using System.Collections.Generic;

namespace RenriVel.UI.Commands
{
    /// <summary>
    /// Overloads pick the storage item type for each item kind and share the program-wide
    /// long-operation service.
    /// </summary>
    public static class MoveToTrashCommandFactory
    {
        public static ICommandWithUndo Create(IEnumerable<Storage.Application.Mail.MailItem> items, bool canUndo, bool deletePermanently, bool isUIThread = true)
        {
            // Mail items use the mail repository item type.
            return new MoveToTrashCommand<Storage.Application.Mail.MailItem, Storage.Mail.Data.IMailRepositoryItem>(items, canUndo, deletePermanently, isUIThread, Program.LongOperationService);
        }

        public static ICommandWithUndo Create(IEnumerable<Storage.Application.Contact.ContactItem> items, bool canUndo, bool deletePermanently, bool isUIThread = true)
        {
            return new MoveToTrashCommand<Storage.Application.Contact.ContactItem, Storage.Contact.Data.IContactRepositoryItem>(items, canUndo, deletePermanently, isUIThread, Program.LongOperationService);
        }

        public static ICommandWithUndo Create(IEnumerable<Storage.Application.Event.EventItem> items, bool canUndo, bool deletePermanently, bool isUIThread = true)
        {
            // Events and tasks both use the schedule repository item type.
            return new MoveToTrashCommand<Storage.Application.Event.EventItem, Storage.Schedule.Data.IScheduleRepositoryItem>(items, canUndo, deletePermanently, isUIThread, Program.LongOperationService);
        }

        public static ICommandWithUndo Create(IEnumerable<Storage.Application.Task.TaskItem> items, bool canUndo, bool deletePermanently, bool isUIThread = true)
        {
            return new MoveToTrashCommand<Storage.Application.Task.TaskItem, Storage.Schedule.Data.IScheduleRepositoryItem>(items, canUndo, deletePermanently, isUIThread, Program.LongOperationService);
        }

        public static ICommandWithUndo Create(IEnumerable<Storage.Application.Note.NoteItem> items, bool canUndo, bool deletePermanently, bool isUIThread = true)
        {
            return new MoveToTrashCommand<Storage.Application.Note.NoteItem, Storage.Note.Data.INoteRepositoryItem>(items, canUndo, deletePermanently, isUIThread, Program.LongOperationService);
        }
    }
}
