/*
 * Factory for sorted collection views, with one method for each of eight item kinds: contacts,
 * mail, events, tasks, conversations, notes, indexed attachments and chat messages. Every factory
 * takes a UI dispatcher, a cancellation token and sort fields as params, so zero or more sort
 * fields can follow. Mail and conversation views add view modifiers, and event and task views add
 * time intervals. ViewVersionId and its change event let callers notice when the provider's
 * version object changes.
 */
using System;
using System.Threading;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.Application.IndexedAttachment;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Views;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Application {
    public interface IViewProvider {
        ICollectionView<ContactItem> CreateContactView(
            IUIDispatcher dispatcher,
            CancellationToken cancellationToken,
            params SortField[] sortFields);

        ICollectionView<MailItem> CreateMailView(
            IUIDispatcher dispatcher,
            CancellationToken cancellationToken,
            ViewModifiers viewModifiers,
            params SortField[] sortFields);

        /// <summary>
        /// timeInterval is an array, so one view can cover several intervals.
        /// </summary>
        ICollectionView<EventItem> CreateEventView(
            IUIDispatcher dispatcher,
            CancellationToken cancellationToken,
            TimeInterval[] timeInterval,
            params SortField[] sortFields);

        ICollectionView<TaskItem> CreateTaskView(
            IUIDispatcher dispatcher,
            CancellationToken cancellationToken,
            TimeInterval[] timeInterval,
            params SortField[] sortFields);

        ICollectionView<ConversationItem> CreateConversationView(
            IUIDispatcher dispatcher,
            CancellationToken cancellationToken,
            ViewModifiers viewModifiers,
            params SortField[] sortFields);

        ICollectionView<NoteItem> CreateNoteView(
            IUIDispatcher dispatcher,
            CancellationToken cancellationToken,
            params SortField[] sortFields);

        ICollectionView<IndexedAttachmentItem> CreateIndexedAttachmentView(
            IUIDispatcher dispatcher,
            CancellationToken cancellationToken,
            params SortField[] sortFields);

        ICollectionView<IMMessage> CreateChatMessageView(
            IUIDispatcher dispatcher,
            CancellationToken cancellationToken,
            params SortField[] sortFields);

        /// <summary>
        /// This is typed as object, so compare versions with Equals instead of reading a value.
        /// </summary>
        object ViewVersionId { get; }

        event EventHandler ViewVersionIdChanged;
    }
}
