/*
 * Gathers one account's storage repositories: folders, mail and its classifications,
 * conversations, events, tasks, contacts, notes, attachments, indexed attachments, chat messages
 * and privacy lists, plus the storage path. Events and tasks use the same schedule item type in
 * separate repositories. Live backup support comes from the base interface. Maintenance calls
 * checkpoint the repositories, force a checkpoint with cleanup, invalidate a local time cache, and
 * ensure a notes repository for a given data store and account path.
 */
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Note.Data;
using RenriVel.Storage.Attachment.Data;
using RenriVel.Storage.IndexedAttachment.Data;
using RenriVel.Storage.Classification.Data;
using RenriVel.Mail.Classification;
using RenriVel.Storage.IM.Data;

namespace RenriVel.Accounts;

public interface IItemRepositories : ILiveBackupCapable
{
    IRepository<IFolder> FolderRepository { get; }
    IMailRepository MailRepository { get; }
    IMailClassificationsRepository MailClassificationsRepository { get; }
    IRepository<IConversationRepositoryItem> ConversationRepository { get; }
    IRepository<IScheduleRepositoryItem> EventRepository { get; }
    IRepository<IScheduleRepositoryItem> TaskRepository { get; }
    IRepository<IContactRepositoryItem> ContactRepository { get; }
    IRepository<INoteRepositoryItem> NoteRepository { get; }
    IRepository<IAttachmentRepositoryItem> AttachmentRepository { get; }
    IRepository<IIndexedAttachmentRepositoryItem> IndexedAttachmentRepository { get; }
    IRepository<IIMMessageRepositoryItem> IMMessageRepository { get; }
    IRepository<IPrivacyListRepositoryItem> PrivacyListRepository { get; }
    string Path { get; }
	void CheckpointRepositories();
	void ForceCheckpointAndCleanup();
    void InvalidateLocalTimeCache();
    void EnsureNotesRepository(Storage.Data.DataStore dataStore, string accountPath);
}
