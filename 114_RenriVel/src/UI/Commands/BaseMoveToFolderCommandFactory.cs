/*
 * Turns a move-to-folder request into a MoveToFolderCommand for one item kind and returns it as an
 * ICommandWithUndo. C# overload resolution picks the overload from the static type of the items
 * sequence. Each overload pairs its item type with a repository interface: mail, schedule (shared
 * by events and tasks), contact or note. Every overload passes true for the two flags that follow
 * the category list.
 */
using System.Collections.Generic;

using RenriVel.Accounts;
using RenriVel.Settings;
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
    public static class BaseMoveToFolderCommandFactory
    {
        /// <summary>
        /// Mail moves get no after-undo callback, so null is passed in its place.
        /// </summary>
        public static ICommandWithUndo Create(IEnumerable<MailItem> items, Folder destinationFolder, List<string> categoryNamesToRemove, AccountManager accountManager, RenriVel.Settings.Settings settings, ILongOperationService longOperationService)
            => new MoveToFolderCommand<MailItem, IMailRepositoryItem>(items, destinationFolder, categoryNamesToRemove, true, true, accountManager, settings, longOperationService, null);
        /// <summary>
        /// Events and tasks are the only kinds that accept an optional afterUndo callback, which is
        /// passed through unchanged and is null when omitted.
        /// </summary>
        public static ICommandWithUndo Create(IEnumerable<EventItem> items, Folder destinationFolder, List<string> categoryNamesToRemove, AccountManager accountManager, RenriVel.Settings.Settings settings, ILongOperationService longOperationService, System.Action<IEnumerable<EventItem>> afterUndo = null)
            => new MoveToFolderCommand<EventItem, IScheduleRepositoryItem>(items, destinationFolder, categoryNamesToRemove, true, true, accountManager, settings, longOperationService, afterUndo);
        /// <summary>
        /// Same shape as the event overload; only the item type differs, and the repository
        /// interface is still IScheduleRepositoryItem.
        /// </summary>
        public static ICommandWithUndo Create(IEnumerable<TaskItem> items, Folder destinationFolder, List<string> categoryNamesToRemove, AccountManager accountManager, RenriVel.Settings.Settings settings, ILongOperationService longOperationService, System.Action<IEnumerable<TaskItem>> afterUndo = null)
            => new MoveToFolderCommand<TaskItem, IScheduleRepositoryItem>(items, destinationFolder, categoryNamesToRemove, true, true, accountManager, settings, longOperationService, afterUndo);
        /// <summary>
        /// Like mail, contacts and notes pass null for the callback, so callers of these overloads
        /// get no after-undo hook from this factory.
        /// </summary>
        public static ICommandWithUndo Create(IEnumerable<ContactItem> items, Folder destinationFolder, List<string> categoryNamesToRemove, AccountManager accountManager, RenriVel.Settings.Settings settings, ILongOperationService longOperationService)
            => new MoveToFolderCommand<ContactItem, IContactRepositoryItem>(items, destinationFolder, categoryNamesToRemove, true, true, accountManager, settings, longOperationService, null);
        public static ICommandWithUndo Create(IEnumerable<NoteItem> items, Folder destinationFolder, List<string> categoryNamesToRemove, AccountManager accountManager, RenriVel.Settings.Settings settings, ILongOperationService longOperationService)
            => new MoveToFolderCommand<NoteItem, INoteRepositoryItem>(items, destinationFolder, categoryNamesToRemove, true, true, accountManager, settings, longOperationService, null);
    }
}
