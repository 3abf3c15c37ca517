/*
 * Builds MoveToTrashCommand instances for mail, contacts, events, tasks and notes and returns them
 * as ICommandWithUndo, with a repository interface chosen for each item kind. Each overload
 * forwards to the command's own Create or CreateAsync and moves isUIThread ahead of markAsRead in
 * the argument order. isUIThread defaults to true, so UI callers can leave it out. Only mail has
 * an async variant and the mail-specific options.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Note.Data;
using RenriVel.Storage.Schedule.Data;

namespace RenriVel.UI.Commands
{
    public static class BaseMoveToTrashCommandFactory
    {
        /// <summary>
        /// Mail is the only kind that carries markAsRead, the no-trash-folder callback and an
        /// afterUndo action; the callback takes two strings and returns a bool synchronously.
        /// </summary>
        public static ICommandWithUndo Create(IEnumerable<MailItem> items, bool canUndo, bool deletePermanently, bool markAsRead, ILongOperationService longOperationService, Func<string, string, bool> noTrashFolderFound, bool isUIThread = true, Action<IEnumerable<MailItem>> afterUndo = null)
            => MoveToTrashCommand<MailItem, IMailRepositoryItem>.Create(items, canUndo, deletePermanently, isUIThread, markAsRead, longOperationService, noTrashFolderFound, afterUndo);

        /// <summary>
        /// Same as the mail Create, but it awaits CreateAsync so that the no-trash-folder callback
        /// can be asynchronous.
        /// </summary>
        public static async Task<ICommandWithUndo> CreateAsync(IEnumerable<MailItem> items, bool canUndo, bool deletePermanently, bool markAsRead, ILongOperationService longOperationService, Func<string, string, Task<bool>> noTrashFolderFoundAsync, bool isUIThread = true, Action<IEnumerable<MailItem>> afterUndo = null)
            => await MoveToTrashCommand<MailItem, IMailRepositoryItem>.CreateAsync(items, canUndo, deletePermanently, isUIThread, markAsRead, longOperationService, noTrashFolderFoundAsync, afterUndo);

        /// <summary>
        /// The non-mail overloads pass false for markAsRead and null for both the no-trash-folder
        /// callback and afterUndo, so none of those options apply to contacts.
        /// </summary>
        public static ICommandWithUndo Create(IEnumerable<ContactItem> items, bool canUndo, bool deletePermanently, ILongOperationService longOperationService, bool isUIThread = true)
            => MoveToTrashCommand<ContactItem, IContactRepositoryItem>.Create(items, canUndo, deletePermanently, isUIThread, false, longOperationService, null, null);

        /// <summary>
        /// Events and tasks both use IScheduleRepositoryItem; the two overloads differ only in item
        /// type.
        /// </summary>
        public static ICommandWithUndo Create(IEnumerable<EventItem> items, bool canUndo, bool deletePermanently, ILongOperationService longOperationService, bool isUIThread = true)
            => MoveToTrashCommand<EventItem, IScheduleRepositoryItem>.Create(items, canUndo, deletePermanently, isUIThread, false, longOperationService, null, null);

        public static ICommandWithUndo Create(IEnumerable<TaskItem> items, bool canUndo, bool deletePermanently, ILongOperationService longOperationService, bool isUIThread = true)
            => MoveToTrashCommand<TaskItem, IScheduleRepositoryItem>.Create(items, canUndo, deletePermanently, isUIThread, false, longOperationService, null, null);

        public static ICommandWithUndo Create(IEnumerable<NoteItem> items, bool canUndo, bool deletePermanently, ILongOperationService longOperationService, bool isUIThread = true)
            => MoveToTrashCommand<NoteItem, INoteRepositoryItem>.Create(items, canUndo, deletePermanently, isUIThread, false, longOperationService, null, null);
    }
}
