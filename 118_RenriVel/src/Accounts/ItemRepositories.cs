/*
 * Builds and owns the storage repositories for one account, all sharing a single-file database
 * context in the account's folder under the data store. The constructor prepares the folder,
 * writes a marker file named after the account, and calls Open, which creates only the
 * repositories that the account type's flags call for. If the store file is missing, it closes
 * everything, renames the old data files and opens once more. CurrentOpenedRepositories yields
 * whichever repositories are non-null, and Repair, checkpointing, cache invalidation and Close all
 * walk that sequence. The backup tool is built from a snapshot of it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Attachment;
using RenriVel.Storage.Attachment.Data;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Classification.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Event.Data;
using RenriVel.Storage.IM.Data;
using RenriVel.Storage.IndexedAttachment.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Note.Data;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Task.Data;
using RenriVel.Storage.TimeZone.Data;

namespace RenriVel.Accounts;

public class ItemRepositories : IItemRepositories, ILiveBackupCapable, IDisposable
{
    public const string SingleFileDatabaseName = "repository";
    
    /// <summary>
    /// Full folder path, made by combining the data store location with the account path; Path
    /// exposes it and Delete removes it.
    /// </summary>
    private readonly string dbLocation;
    /// <summary>
    /// Stays null for a DataFileAccount, so DoLiveBackup then does nothing and TotalSize reports 0.
    /// </summary>
    private readonly RepositoryBackupTool backupTool;
    /// <summary>
    /// Handed to every repository that Open creates. Close sets it to null, so
    /// ForceCheckpointAndCleanup and a repeated Close then skip it.
    /// </summary>
    private SingleFileDatabaseContext singleFileDatabaseContext;
    private readonly IAccount account;
    private IRepository<IFolder> folderRepository;
    private IRepository<IAttachmentRepositoryItem> attachmentRepository;
    private ITimeZoneRepository timeZoneRepository;
    private IRepository<IScheduleRepositoryItem> eventRepository;
    private IRepository<IScheduleRepositoryItem> taskRepository;
    private IRepository<IContactRepositoryItem> contactRepository;
    /// <summary>
    /// Set only for mail accounts that get a classifier other than NullMailClassifier and a
    /// non-null account.
    /// </summary>
    private IMailClassificationsRepository? mailClassificationsRepository;
    private IMailRepository mailRepository;
    private IRepository<IIMMessageRepositoryItem> imMessageRepository;
    private IRepository<IPrivacyListRepositoryItem> privacyListRepository;

    /// <summary>
    /// Passes along the repository path, type, account name and protocol name read from the
    /// account.
    /// </summary>
    public ItemRepositories(DataStore dataStore, IMailClassifier mailClassifier, IAccount account)
        : this(dataStore, mailClassifier, account, account.GetAccountRepositoryPath(), account.AccountType, account.Configuration.AccountName, account.Configuration.ProtocolName)
    {
    }

    public ItemRepositories(DataStore dataStore, IMailClassifier mailClassifier, IAccount account, string accountPath, AccountType accountType, string? accountName = null, string? protocolName = null)
    {
        this.account = account;
        dbLocation = System.IO.Path.Combine(dataStore.Location, accountPath);

        try
        {
            // Data file accounts skip folder creation, the name marker file and, further down, the
            // backup tool.
            bool isDataFileAccount = account is DataFileAccount;

            if (!isDataFileAccount)
            {
                // create if it does not yet exist
                Directory.CreateDirectory(dbLocation);

                // Adds NotContentIndexed only when it is missing and keeps the folder's other
                // attributes as they are.
                FileAttributes attributes = File.GetAttributes(dbLocation);
                if ((attributes & FileAttributes.NotContentIndexed) == 0)
                    File.SetAttributes(dbLocation, attributes | FileAttributes.NotContentIndexed);
            }

            // No marker is written for a blank name or for the three fixed names listed here.
            if (!string.IsNullOrWhiteSpace(accountName) && accountName != "Search Folders"
                && accountName != "Archive" && accountName != "Local Folders" && !isDataFileAccount)
            {
                // Try to find account name from file name, to give an easier to see hint of the account.
                // First, remove any old files with account names in them.
                try
                {
                    string locationItems = System.IO.Path.Combine(dataStore.Location, accountPath);

                    char[] invalidFileNameChars = System.IO.Path.GetInvalidFileNameChars();
                    // Example: protocol "IMAP" and account "a/b" give "IMAP a b.acn". A null
                    // protocol concatenates as empty, so " x.acn" is trimmed to "x.acn".
                    string fileName = (protocolName + " " + accountName + ".acn").TrimStart().Replace("/", " ");
                    // Every character that is not allowed in a file name becomes a fixed
                    // substitute character, so File.Create can accept the name.
                    foreach (char invalidFileNameChar in invalidFileNameChars)
                        fileName = fileName.Replace(invalidFileNameChar, '�');

                    fileName = System.IO.Path.Combine(locationItems, fileName);

                    // If the marker already exists, nothing changes. Otherwise, every other .acn
                    // file in the folder is deleted first, so a renamed account leaves no stale
                    // marker behind.
                    if (!File.Exists(fileName))
                    {
                        foreach (string oldAccountNameFile in Directory.EnumerateFiles(locationItems, "*.acn"))
                        {
                            File.Delete(oldAccountNameFile);
                        }

                        // Creates an empty file and disposes the handle right away, so the file is
                        // not held open.
                        File.Create(fileName).Dispose();
                    }
                }
                catch
                {
                    // Ignore, not a vital thing
                }
            }

            try
            {
                Open(dataStore, mailClassifier, accountPath, accountType, SingleFileDatabaseName);
            }
            catch (MissingFileException)
            {
                // The main store file has been deleted. We need to close the databases and move away the old files.
                // The move away is needed because SQLite seems to hold a grip on the files even when they have been deleted.
                Close();

                // Only top-level files matching *.dat* are moved, and files whose extension
                // already starts with .bak are left in place.
                foreach (string oldFile in Directory.GetFiles(dbLocation, "*.dat*", SearchOption.TopDirectoryOnly))
                {
                    if (!System.IO.Path.GetExtension(oldFile).StartsWith(".bak"))
                    {
                        // find a good new name
                        string newName = oldFile + ".bak";

                        // Example: if "x.dat.bak" exists, the loop tries "x.dat.bak0", then
                        // "x.dat.bak1", and so on, stopping at the first name that is free.
                        for (int i = 0; i < 100; i++)
                        {
                            if (!File.Exists(newName))
                                break;

                            newName = oldFile + ".bak" + i;
                        }

                        File.Move(oldFile, newName);
                    }
                }

                // Second attempt on the now-empty folder. A further MissingFileException is not
                // caught here and reaches the outer handler.
                Open(dataStore, mailClassifier, accountPath, accountType, SingleFileDatabaseName);
            }
            catch (DatabaseHasNewerVersionException)
            {
                // The database in the folder we are trying to open already has a version that is newer than this app
                // does not support i.e. message will be best shown to user instead of just crashing app.

                // We need to close all database files before we continue, to be able to move their files away
                Close();

                // Rethrown after closing, so the caller can report the version problem instead of
                // using a half-open set of repositories.
                throw;
            }
        }
        catch (Exception ex)
        {
            // Add some info to what we might or might not already have on the exception.
            ex.Data["AccountType"] = accountType;
            // Every failure, including those rethrown by the inner handlers, gets the account type
            // and folder attached before it is rethrown with its original stack.
            ex.Data["DatabaseLocation"] = dbLocation;

            throw;
        }

        // The list is copied once, after Open. A note repository added later through
        // EnsureNotesRepository is not part of the backup.
        if (account is not DataFileAccount)  // Data file account doesn't backup its own file for now
            backupTool = new RepositoryBackupTool(CurrentOpenedRepositories.ToList().Cast<IBackupCapableRepository>().ToList());
    }

    public IRepository<IFolder> FolderRepository => folderRepository;
    public IRepository<IScheduleRepositoryItem> EventRepository => eventRepository;
    public IRepository<IScheduleRepositoryItem> TaskRepository => taskRepository;
    public IRepository<INoteRepositoryItem> NoteRepository { get; private set; }
    public IMailRepository MailRepository => mailRepository;
    public IMailClassificationsRepository? MailClassificationsRepository => mailClassificationsRepository;
    /// <summary>
    /// Null when there is no mail repository or when it does not also implement the conversation
    /// interface.
    /// </summary>
    public IRepository<IConversationRepositoryItem> ConversationRepository => mailRepository as IRepository<IConversationRepositoryItem>;
    public IRepository<IContactRepositoryItem> ContactRepository => contactRepository;
    public IRepository<IAttachmentRepositoryItem> AttachmentRepository => attachmentRepository;
    public IRepository<IIndexedAttachmentRepositoryItem> IndexedAttachmentRepository { get; private set; }
    public IRepository<IIMMessageRepositoryItem> IMMessageRepository => imMessageRepository;
    public IRepository<IPrivacyListRepositoryItem> PrivacyListRepository => privacyListRepository;

    public string Path => dbLocation;

    /// <summary>
    /// Sums the counts each repository reports. Cancellation is checked before each repository, and
    /// a cancel throws instead of returning a partial count.
    /// </summary>
    public long Repair(RepairMode mode, CancellationToken token)
    {
        long countFixed = 0;

        foreach (IRepositoryBase repository in CurrentOpenedRepositories)
        {
            token.ThrowIfCancellationRequested();

            countFixed += repository.Repair(mode, token);
        }

        return countFixed;
    }

    /// <summary>
    /// Tells the compiler that these two are always assigned on return; every other repository may
    /// stay null, depending on the flags.
    /// </summary>
    [MemberNotNull(nameof(folderRepository), nameof(IndexedAttachmentRepository))]
    private void Open(DataStore dataStore, IMailClassifier mailClassifier, string accountPath, AccountType accountType, string singleFileDatabaseName)
    {
        // The context has to exist first, because each repository below is given it.
        singleFileDatabaseContext = dataStore.CreateSingleFileDatabaseContext(dbLocation, singleFileDatabaseName);

        folderRepository = new DbFolderRepository(dataStore, accountPath, singleFileDatabaseContext);
        IndexedAttachmentRepository = new DbIndexedAttachmentRepository(dataStore, accountPath, singleFileDatabaseContext);


        // Created before the event, task, contact and note adapters, which take it as their
        // attachment store.
        if (accountType.HasFlag(AccountType.Contact) || accountType.HasFlag(AccountType.Calendar) || accountType.HasFlag(AccountType.Note) || accountType.HasFlag(AccountType.Chat))
            attachmentRepository = new DbAttachmentRepository(dataStore, accountPath, singleFileDatabaseContext);

        if (accountType.HasFlag(AccountType.Calendar))
        {
            timeZoneRepository = new DbTimeZoneRepository(dataStore, accountPath, singleFileDatabaseContext);

            // Events and tasks share one time zone repository and are each wrapped so their
            // attachments go to the shared attachment repository.
            eventRepository = new ItemWithAttachmentRepositoryAdapter<IScheduleRepositoryItem>(new DbEventRepository(dataStore, accountPath, singleFileDatabaseContext, timeZoneRepository), attachmentRepository, AttachmentsItemType.Event);
            taskRepository = new ItemWithAttachmentRepositoryAdapter<IScheduleRepositoryItem>(new DbTaskRepository(dataStore, accountPath, singleFileDatabaseContext, timeZoneRepository), attachmentRepository, AttachmentsItemType.Task);
        }

        // A calendar account takes contacts as well (AccountUtils.SupportsItemType puts it in the contact views).
        if (accountType.HasFlag(AccountType.Contact) || accountType.HasFlag(AccountType.Chat) || accountType.HasFlag(AccountType.Calendar))
            contactRepository = new ItemWithAttachmentRepositoryAdapter<IContactRepositoryItem>(new DbContactRepository(dataStore, accountPath, singleFileDatabaseContext), attachmentRepository, AttachmentsItemType.Contact);

        if (accountType.HasFlag(AccountType.Mail))
        {
            if (mailClassifier is not NullMailClassifier && account != null)
            {
                mailClassificationsRepository = new DbMailClassificationsRepository(dataStore, accountPath, singleFileDatabaseContext);
                // Replaces the classifier with a per-account one backed by the classifications
                // repository; the mail repository below receives that one.
                mailClassifier = AccountMailClassifier.GetOrCreate(mailClassificationsRepository, mailClassifier, account);
            }

            mailRepository = new DbMailRepository(dataStore, mailClassifier, accountPath, singleFileDatabaseContext);
        }

        if (accountType.HasFlag(AccountType.Note))
            EnsureNotesRepository(dataStore, accountPath);

        if (accountType.HasFlag(AccountType.Chat))
        {
            imMessageRepository = new DbIMMessageRepository(dataStore, accountPath, singleFileDatabaseContext);
            // Unlike the others, the privacy list repository is not given the shared context.
            privacyListRepository = new DbPrivacyListRepository(dataStore, accountPath);
        }
    }

    public void CheckpointRepositories()
    {
        foreach (IRepositoryBase repository in CurrentOpenedRepositories)
        {
            repository.CheckpointDatabase();
        }
    }

    public void ForceCheckpointAndCleanup()
    {
        // Acts on the shared context only, and does nothing after Close.
        singleFileDatabaseContext?.ForceCheckpointAndCleanup();
    }

    public void InvalidateLocalTimeCache()
    {
        foreach (IRepositoryBase repository in CurrentOpenedRepositories)
        {
            ((repository as IRepositoryWithLocalTimeCache))?.InvalidateLocalTimeCache();
        }
    }

    public void Close()
    {
        // Repositories are disposed before the context they share. Their fields keep the
        // references, so a later walk still yields the same instances.
        foreach (IRepositoryBase repository in CurrentOpenedRepositories)
        {
            ((IDisposable)repository).Dispose();
        }

        singleFileDatabaseContext?.Dispose();
        singleFileDatabaseContext = null;
    }

    void IDisposable.Dispose()
    {
        Close();
    }

    public void Delete()
    {
        try
        {
            // Removes the whole account folder with everything in it; an IOException is swallowed,
            // so the folder may remain.
            Directory.Delete(dbLocation, recursive: true);
        }
        catch (IOException)
        {
            // Ignore. Not much to do when we can't delete the folder
        }
    }

    /// <summary>
    /// The yield order sets the order in which Repair, checkpointing, cache invalidation, Close and
    /// the backup snapshot visit repositories. Null ones are skipped, so the flags decide the
    /// count.
    /// </summary>
    private IEnumerable<IRepositoryBase> CurrentOpenedRepositories
    {
        get
        {
            if (folderRepository != null)
                yield return folderRepository;

            if (mailRepository != null)
                yield return mailRepository;

            if (mailClassificationsRepository != null)
                yield return mailClassificationsRepository;

            if (eventRepository != null)
                yield return eventRepository;

            if (taskRepository != null)
                yield return taskRepository;

            if (contactRepository != null)
                yield return contactRepository;

            if (NoteRepository != null)
                yield return NoteRepository;

            if (attachmentRepository != null)
                yield return attachmentRepository;

            if (IndexedAttachmentRepository != null)
                yield return IndexedAttachmentRepository;

            if (timeZoneRepository != null)
                yield return timeZoneRepository;

            if (imMessageRepository != null)
                yield return imMessageRepository;

            if (privacyListRepository != null)
                yield return privacyListRepository;
        }
    }

    public void DoLiveBackup(DataStore targetDataStore, CancellationToken token, TransferredSizeUpdated? progressTracker)
    {
        backupTool?.DoLiveBackup(targetDataStore, token, progressTracker);
    }

    /// <summary>
    /// Zero when there is no backup tool.
    /// </summary>
    public long TotalSize => backupTool?.TotalSize ?? 0;

    /// <summary>
    /// Creates the note repository only once; later calls keep the existing one. It uses whatever
    /// context and attachment repository are set at the moment of the call.
    /// </summary>
    public void EnsureNotesRepository(DataStore dataStore, string accountPath)
    {
        if (NoteRepository == null)
        {
            IRepository<INoteRepositoryItem> noteRepository = new ItemWithAttachmentRepositoryAdapter<INoteRepositoryItem>(new DbNoteRepository(dataStore, accountPath, singleFileDatabaseContext), attachmentRepository, AttachmentsItemType.Note);

            NoteRepository = noteRepository;
        }
    }
}
