/*
 * Supplies an IItemRepositories object with nothing in it. It is the fallback when a data file
 * account could not open its store, and it also backs the dummy account. Each repository property
 * returns a shared empty instance: DummyRepository<T>.Value for the generic stores,
 * DummyMailRepository.Value for mail and DummyMailClassificationsRepository.Instance for
 * classifications, so repeated reads return those shared objects.
 */
using RenriVel.Storage.Attachment.Data;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Classification.Data;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.IM.Data;
using RenriVel.Storage.IndexedAttachment.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Note.Data;
using RenriVel.Storage.Schedule.Data;
using System.Threading;

namespace RenriVel.Accounts;

/// <summary>
/// A dummy IItemRepositories instance.
/// </summary>
public class DummyItemRepositories : IItemRepositories, ILiveBackupCapable
{
    /// <summary>
    /// A value instance.
    /// </summary>
    public static IItemRepositories Value = new DummyItemRepositories();

    /// <summary>
    /// A protected default constructor is implemented to prevent initialization.
    /// </summary>
    protected DummyItemRepositories()
    {
    }

    /// <summary>
    /// Repository members are explicit interface implementations, reachable only through an
    /// IItemRepositories reference; the static Value field is typed that way.
    /// </summary>
    IRepository<IAttachmentRepositoryItem> IItemRepositories.AttachmentRepository => DummyRepository<IAttachmentRepositoryItem>.Value;

    IRepository<IIndexedAttachmentRepositoryItem> IItemRepositories.IndexedAttachmentRepository => DummyRepository<IIndexedAttachmentRepositoryItem>.Value;

    IRepository<IContactRepositoryItem> IItemRepositories.ContactRepository => DummyRepository<IContactRepositoryItem>.Value;

    IRepository<IConversationRepositoryItem> IItemRepositories.ConversationRepository => DummyRepository<IConversationRepositoryItem>.Value;

    /// <summary>
    /// Events and tasks share the item type, so this and TaskRepository return the same
    /// DummyRepository&lt;IScheduleRepositoryItem&gt;.Value object.
    /// </summary>
    IRepository<IScheduleRepositoryItem> IItemRepositories.EventRepository => DummyRepository<IScheduleRepositoryItem>.Value;

    /// <summary>
    /// DataFileAccount passes this repository to its AccountFolderCache when its data file failed
    /// to open.
    /// </summary>
    IRepository<IFolder> IItemRepositories.FolderRepository => DummyRepository<IFolder>.Value;

    IRepository<IIMMessageRepositoryItem> IItemRepositories.IMMessageRepository => DummyRepository<IIMMessageRepositoryItem>.Value;
    IRepository<IPrivacyListRepositoryItem> IItemRepositories.PrivacyListRepository => DummyRepository<IPrivacyListRepositoryItem>.Value;

    IMailRepository IItemRepositories.MailRepository => DummyMailRepository.Value;

    string IItemRepositories.Path => throw new NotImplementedException();

    IRepository<IScheduleRepositoryItem> IItemRepositories.TaskRepository => DummyRepository<IScheduleRepositoryItem>.Value;

    IRepository<INoteRepositoryItem> IItemRepositories.NoteRepository => DummyRepository<INoteRepositoryItem>.Value;

    public void DoLiveBackup(DataStore targetDataStore, CancellationToken token, TransferredSizeUpdated progressTracker)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Checkpoint calls return without work, as there is no storage to flush.
    /// </summary>
    public void CheckpointRepositories()
    {
    }

    public void ForceCheckpointAndCleanup()
    {
    }

    public void InvalidateLocalTimeCache()
    {
        throw new NotImplementedException();
    }

    public void EnsureNotesRepository(DataStore dataStore, string accountPath)
    {
        throw new NotImplementedException();
    }

    public long TotalSize => throw new NotImplementedException();

    /// <summary>
    /// Public rather than explicit, so it can also be read on a DummyItemRepositories reference.
    /// </summary>
    public IMailClassificationsRepository MailClassificationsRepository => DummyMailClassificationsRepository.Instance;
}
