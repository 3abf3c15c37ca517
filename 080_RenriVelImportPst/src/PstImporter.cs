/*
 * Opens a PST or OST file, exposes its folder tree for selection, and copies the chosen items and
 * rules into an import target. Import counts the items first so progress has a total, then walks
 * the folder tree recursively. For each folder it picks an import queue, parses rule messages and
 * converts every item by its message class. The opened file, its root folder and the
 * well-known-folder tree sit in fields shared by GetFolders, HasRules, counting and importing.
 * They are set only when TryOpenPSTFile succeeds, and Import clears them in its finally block.
 * Progress reports are limited to about one per second unless forced.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Import.Pst.Dto;
using RenriVel.Import.Pst.Rule;
using RenriVel.Logging;
using RenriVel.Protocols.Pop3;
using Folder = XstReader.Folder;
using RenriVel.Filters;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Data;
using RenriVel.Import.Pst.Resources;
using XstReader;

namespace RenriVel.Import.Pst
{
    public class PstImporter : Importer, IImporterWithFolders, IImportRules
    {
        /// <summary>
        /// When true, ImportFolder parses the first rule message of every visited folder and hands
        /// it to RuleImporter.
        /// </summary>
        public bool ImportRules { get; set; } = true;

        /// <summary>
        /// Set by CountItemCounts before the import starts; it is the denominator of every progress
        /// report.
        /// </summary>
        private long totalFolderCount;
        private long totalItemCount;
        /// <summary>
        /// Incremented once for each folder visited by ImportFolder, whether or not that folder is
        /// selected.
        /// </summary>
        private long importedFolderCount;
        /// <summary>
        /// Raised by ImportItem for each converted item; the default progress text clamps it to
        /// totalItemCount.
        /// </summary>
        private long importedItemCount;
        /// <summary>
        /// Counts items whose conversion threw; such items are skipped and the loop goes on.
        /// </summary>
        private long errorCount;
        /// <summary>
        /// Name of the last selected folder entered; it appears in the default progress message
        /// until another selected folder is reached.
        /// </summary>
        private string actualFolderName = string.Empty;
        private CancellationToken cancellationToken;
        private string fileName;
        /// <summary>
        /// Non-null once the file has been opened; TryOpenPSTFile hands back this instance instead
        /// of reopening.
        /// </summary>
        private XstFile? pstFile;
        private Folder? root;
        /// <summary>
        /// Holds the well-known folders (inbox, calendar, sent and so on) that
        /// DetermineSpecialFolderType compares against.
        /// </summary>
        private RootFolder? pstRootFolder;
        /// <summary>
        /// Cached wrapper tree; ClosePSTFile does not reset it, so GetFolders keeps returning the
        /// same nodes and selections.
        /// </summary>
        private PstImportFolder? rootFolder;
        /// <summary>
        /// Null until HasRules has searched an open file, then caches the answer.
        /// </summary>
        private bool? hasRules;

        /// <summary>
        /// Mapping for each pop3 provider name to receive account's ID.
        /// Needed when importing emails. 
        /// </summary>
        private IDictionary<string, string>? receiveAccountMap;

        private readonly bool importMails;
        private readonly bool importTasks;
        private readonly bool importEvents;
        private readonly bool importContacts;
        private readonly bool importNotes;
        private readonly AccountManager accountManager;
        private readonly IMessageService messageService;
        private readonly Settings.Settings settings;
        private readonly MailFilterManager mailFilterManager;
        /// <summary>
        /// Passed unchanged to every RuleImporter this class creates.
        /// </summary>
        private readonly Func<string, string, string> getFolderPath;

        /// <summary>
        /// Only the four service arguments are checked for null; fileName, receiveAccountMap and
        /// getFolderPath are stored as given.
        /// </summary>
        public PstImporter(string fileName, bool importMails, bool importTasks, bool importEvents,
            bool importContacts, bool importNotes, IDictionary<string, string> receiveAccountMap,
            AccountManager accountManager, IMessageService dialogService,
            Settings.Settings settings, MailFilterManager mailFilterManager,
            Func<string, string, string> getFolderPath)
        {
            this.fileName = fileName;
            this.importMails = importMails;
            this.importTasks = importTasks;
            this.importEvents = importEvents;
            this.importContacts = importContacts;
            this.importNotes = importNotes;
            this.receiveAccountMap = receiveAccountMap;
            this.accountManager = accountManager ?? throw new ArgumentNullException(nameof(accountManager));
            this.messageService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
            this.mailFilterManager = mailFilterManager ?? throw new ArgumentNullException(nameof(mailFilterManager));
            this.getFolderPath = getFolderPath;
        }

        #region IImporterWithFolders Members

        /// <summary>
        /// Returns the cached tree if one exists; otherwise it opens or reuses the file and wraps
        /// its root. Returns null when the file cannot be opened, after TryOpenPSTFile has already
        /// shown any error message to the user.
        /// </summary>
        public IImportFolder? GetFolders()
        {
            if (rootFolder != null) return rootFolder;

            if (TryOpenPSTFile(fileName, out _) && root != null)
            {
#pragma warning disable CA2208 // ArgumentExceptionPublicApiShouldExposeParamNameArguments
                rootFolder = new PstImportFolder(root);
#pragma warning restore CA2208 // ArgumentExceptionPublicApiShouldExposeParamNameArguments

                return rootFolder;
            }

            return null;
        }

        #endregion

        #region Importer Members

        private IImportProgress progress = new ImportProgressNull();

        /// <summary>
        /// Counting must run before importing so that totalItemCount is known when items start to
        /// arrive. The finally block drops the file references even when cancellation throws
        /// OperationCanceledException out of either step.
        /// </summary>
        public override void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress)
        {
            ReportTrace("PST Importing started");

            this.cancellationToken = cancellationToken;
            this.progress = progress;
            try
            {
                ReportTrace("PST to SpecificFolder/SpecificAccount started");
                //Count the items to import and add to the progress bar
                CountItems();
                //Read all the Item selected by the user
                ImportToFolders(target);
            }
            finally
            {
                ClosePSTFile();
            }

            ReportTrace("PST Import finished");
        }

        /// <summary>
        /// When the file is not open it returns false without caching, so a later call after
        /// opening can still search.
        /// </summary>
        public bool HasRules()
        {
            if (hasRules.HasValue)
                return hasRules.Value;

            if (pstFile == null || root == null)
                return false;

            hasRules = HasRules(root);

            return hasRules.Value;
        }

        /// <summary>
        /// Depth-first search over the children of the given folder; the folder passed in is not
        /// tested itself. Only inbox folders are checked, and the first rule message found ends the
        /// search.
        /// </summary>
        private bool HasRules(Folder folder)
        {
            foreach (Folder f in folder.Folders)
            {
                if (f.IsInbox && pstFile.ReadRuleItems(f).FirstOrDefault() != null)
                    return true;

                if (HasRules(f))
                    return true;
            }

            return false;
        }

        #endregion

        #region PST import

        /// <summary>
        /// Loops until the file opens or an error decides against retrying. The retry happens only
        /// when the user accepts the question about the file being in use. The OST flag for
        /// ReadFolderTree comes from the instance file name ending in ".ost", compared without
        /// regard to case.
        /// </summary>
        private bool TryOpenPSTFile(string fileName, [NotNullWhen(true)] out XstFile? pstFile)
        {
            if (this.pstFile != null)
            {
                pstFile = this.pstFile;
                return true;
            }

            ReportTrace("ReadPSTFile started");

            var tryAgain = true;

            while (tryAgain)
            {
                try
                {
                    //Creates an instance of the PST class and imports the selected file

                    this.pstFile = pstFile = new(fileName);

                    pstRootFolder = pstFile.ReadFolderTree(
                        this.fileName.EndsWith(".ost", StringComparison.OrdinalIgnoreCase));

                    //The read item function is causing the import process to half in between
                    //Added root accepts any node
                    root = pstRootFolder.MailFolder ?? pstRootFolder.Root;

                    return true;
                }
                catch (IOException ex)
                {
                    // A missing file ends the loop with a message. For other I/O errors the low 16
                    // bits of the HRESULT decide what happens: 32 asks the user and retries only
                    // if the answer is positive, 5 shows a permission message, and anything else
                    // stops with only a trace.
                    ReportTrace(string.Format("ReadPSTFile IOException occurred : {0}", ex.Message));

                    if (ex is FileNotFoundException)
                    {
                        tryAgain = false;
                        messageService.ShowErrorMessage(string.Format(Resources.Pst.FileNotOpenedException, Path.GetFileName(fileName)), "");
                    }
                    else
                    {
                        var hrFileException = Marshal.GetHRForException(ex);

                        if ((hrFileException & 0xFFFF) == 32)
                        {
                            if (!messageService.ShowErrorQuestion(Resources.Pst.FileIsOpenedByAnotherProcess, ""))
                            {
                                tryAgain = false;
                            }
                        }
                        else if ((hrFileException & 0xFFFF) == 5)//access denied
                        {
                            tryAgain = false;
                            messageService.ShowErrorMessage(Resources.Pst.NotEnoughtPermissionException, "");
                        }
                        else
                        {
                            tryAgain = false;
                        }
                    }

                    // Back to the while test, which ends the loop unless the branch above left
                    // tryAgain true.
                    continue;
                }
                catch (Exception ex)
                {
                    // Failures of types listed in IsKnownError are shown as a file-format error;
                    // any other exception is only traced.
                    if (IsKnownError(ex, out var error))
                    {
                        ReportTrace("ReadPSTFile InvalidateEventArgs");
                        tryAgain = false;
                        messageService.ShowErrorMessage(error, "");
                    }
                    else
                    {
                        ReportTrace(string.Format("ReadPSTFile Exception : {0}", ex.ToString()));
                        tryAgain = false;
                    }

                    continue;
                }
            }

            //If unable to open the PST then return
            pstFile = null;
            // The out parameter is reset to null so callers never receive a partly opened file on
            // failure.
            return false;
        }

        /// <summary>
        /// Only the file, the root and the folder tree are dropped; rootFolder and hasRules keep
        /// their values.
        /// </summary>
        private void ClosePSTFile()
        {
            pstFile = null;
            root = null;
            pstRootFolder = null;
        }

        /// <summary>
        /// Imports items from PST file to account
        /// </summary>
        /// <param name="target">Target which should receive the items</param>
        private void ImportToFolders(IImportTarget target)
        {
            //Opens the psf file
            ReportTrace(string.Format("Importing started for : {0}", fileName));

            //If the selected file can be opened then read the items
            if (TryOpenPSTFile(fileName, out _))
            {
                // GetFolders reuses the tree a caller may already have shown, so Import flags set
                // on its nodes decide what gets imported.
                var rootFolder = GetFolders() as PstImportFolder;

                if (rootFolder != null)
                {
                    // The root starts with an empty source path, which ImportFolder treats as the
                    // top level.
                    ImportFolder(string.Empty, rootFolder, DetermineSpecialFolderType(rootFolder.Folder), target);
                }
            }
            else
            {
                ReportTrace(string.Format("For some reason {0} was not imported", fileName));
            }
        }

        /// <summary>
        /// Imports a folder f PST file to queue
        /// </summary>                
        private void ImportFolder(string sourcePath, PstImportFolder source, SpecialFolderType? specialFolderType, IImportTarget target)
        {
            cancellationToken.ThrowIfCancellationRequested();

            bool shouldImport = true;

            ReportTrace(string.Format("------------------------------------------"));
            ReportTrace(string.Format("Checking if folder {0} is set for import", source.DisplayName));

            //Skip whole add sub folder
            if (source.Import)
            {
                actualFolderName = GetPossibleFolderName(source.Folder);
            }
            else
            {
                shouldImport = false;
            }

            // Forced report, so the folder change shows even when the last report was less than a
            // second ago.
            importedFolderCount++;
            ReportProgress(string.Empty, true);

            var folderType = source.FolderType;
            // Folder types outside the five known ones count as importable; items are still
            // filtered later by message class.
            var importableFolder = IsImportableFolder(folderType);
            ImportQueue? importQueue = null;

            if (importableFolder && shouldImport)
            {
                if (specialFolderType != null)
                {
                    importQueue = target.GetImportQueue(specialFolderType.Value);
                }

                if (folderType == FolderType.Mail && string.IsNullOrEmpty(sourcePath))
                {
                    importQueue = target.GetImportQueue(SpecialFolderType.Inbox);
                }

                if (importQueue == null)
                {
                    importQueue = target.GetImportQueue(folderType, sourcePath.Split(['\\'], StringSplitOptions.RemoveEmptyEntries));
                }

                // Subfolders with these classes are already dropped in GetSubfolders with a
                // case-sensitive test; this case-insensitive check also catches the root and case
                // variants, and drops a queue it has already obtained.
                if (!string.IsNullOrEmpty(source.Folder.ContainerClass) || folderType == FolderType.Mail)
                {
                    ReportTrace(string.Format("Checking if {0} should be imported into trash", source.DisplayName));

                    if (!string.IsNullOrEmpty(source.Folder.ContainerClass))
                    {
                        if (source.Folder.ContainerClass.Equals("IPF.Configuration", StringComparison.OrdinalIgnoreCase) ||
                            source.Folder.ContainerClass.Equals("IPF.Note.OutlookHomepage", StringComparison.OrdinalIgnoreCase) ||
                            source.Folder.ContainerClass.Equals("IPF.Journal", StringComparison.OrdinalIgnoreCase))
                        {
                            importQueue?.Dispose();
                            importQueue = null;
                        }
                    }
                }
            }

            //Read Rules of that folder
            if (ImportRules && pstFile != null)
            {
                var ruleMsg = pstFile.ReadRuleItems(source.Folder).FirstOrDefault();
                if (ruleMsg != null && ruleMsg.RulesData != null)
                {
                    var parser = new RulesParser();
                    var rulesHeader = parser.Parse(ruleMsg.RulesData, cancellationToken, progress);

                    var importer = new RuleImporter(mailFilterManager, getFolderPath);

                    importer.ImportRules(rulesHeader);
                }
            }

            if (importQueue != null)
            {
                // The queue is disposed when the block ends, including when cancellation throws
                // mid-folder.
                using (importQueue)
                {
                    ReportTrace(string.Format("Started importing {0}, item count: {1}", source.DisplayName, source.Folder.ContentCount));

                    cancellationToken.ThrowIfCancellationRequested();

                    List<MapiItem>? mapiItems = null;
                    try
                    {
                        mapiItems = pstFile != null ? pstFile.ReadItems(source.Folder) : null;
                    }
                    catch (OutOfMemoryException)
                    {
                        ReportTrace("OutOfMemoryException when loading items from folder " + source.Folder.Path);
                        //not loaded, skip this folder
                    }

                    //Copy items to Target Account and queue
                    for (int i = 0; i < mapiItems?.Count; i++)
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        var item = mapiItems[i];
                        ImportItem(importQueue, item);

                        ReportProgress();
                    }
                }
            }
            cancellationToken.ThrowIfCancellationRequested();

            //If this container has sub folders then go into it and iterate again
            if (source.HasSubfolders())
            {
                ReportTrace(string.Format("For {0} going to subfolders", source.DisplayName));
                foreach (PstImportFolder subfolder in source.GetSubfolders())
                {
                    // A special subfolder takes the display name of the matching target folder, so
                    // its children land under that name. Example: a PST sent folder named
                    // "Gesendet" whose target folder is named "Sent" gives the child path
                    // "Sent\Archive". The PST name is used when the target has no such folder.
                    var subFolderSpecialFolderType = DetermineSpecialFolderType(subfolder.Folder);
                    var subfolderDesiredName = subFolderSpecialFolderType != null ? target.GetTargetFolder(subFolderSpecialFolderType.Value)?.DisplayName : subfolder.DisplayName;

                    subfolderDesiredName ??= subfolder.DisplayName;

                    ImportFolder((!string.IsNullOrEmpty(sourcePath) ? sourcePath + "\\" : "") + subfolderDesiredName,
                        subfolder, subFolderSpecialFolderType, target);
                }
                ReportTrace(string.Format("For {0} back from subfolders", source.DisplayName));
            }
            ReportProgress(string.Empty, true);
            ReportTrace(string.Format("Finished importing folder : {0}", source.DisplayName));
        }

        /// <summary>
        /// Dispatches on the message class with exact, case-sensitive comparisons; only tasks match
        /// by prefix. Each branch builds a DTO, fills it through ReadItemDetails with that DTO's
        /// mappers, converts it and adds it to the queue. Any exception is traced and counted in
        /// errorCount, and the caller moves on to the next item.
        /// </summary>
        private void ImportItem(ImportQueue importQueue, MapiItem item)
        {
            if (pstFile == null) throw new ArgumentNullException(nameof(pstFile));

            cancellationToken.ThrowIfCancellationRequested();

            try
            {
                if (item.MessageClass == "IPM.Note")
                {
                    if (importMails)
                    {
                        // The fourth constructor argument is true here and false in the fallback
                        // branch below.
                        var messageDto = new MessageDto(item, pstFile, false, true);

                        pstFile.ReadItemDetails(messageDto, MessageDto.Mappers);

                        var mailItem = MailImporter.CreateMailItem(pstFile, messageDto, receiveAccountMap);

                        importQueue.Add(mailItem);
                        importedItemCount++;
                    }
                }
                else if (item.MessageClass == "IPM.Appointment")
                {
                    if (importEvents)
                    {
                        var appointmentDto = new AppointmentDto(item, pstFile);

                        pstFile.ReadItemDetails(appointmentDto, AppointmentDto.Mappers);

                        // When a recurrence pattern comes back, exception occurrences are added to
                        // the same queue after the master event.
                        var eventItem = EventImporter.CreateEventItem(appointmentDto, out var pattern);

                        // priority added more to give chance to items with proper other properties to be added ahead of it
                        importQueue.Add(eventItem, 100);

                        if (pattern != null)
                        {
                            EventImporter.ImportEventException(appointmentDto, importQueue, eventItem, pattern);
                        }
                        importedItemCount++;
                    }
                }
                else if (item.MessageClass?.StartsWith("IPM.Task") ?? false)
                {
                    if (importTasks)
                    {
                        var taskDto = new TaskDto(item, pstFile);

                        pstFile.ReadItemDetails(taskDto, TaskDto.Mappers);

                        // A non-null pattern makes CreateRecurringTaskItem add further items to
                        // the same queue after the main task.
                        var taskItem = TaskImporter.CreateTaskItem(taskDto, out var pattern);

                        // priority added more to give chance to items with proper other properties to be added ahead of it
                        importQueue.Add(taskItem, 100);

                        if (pattern != null)
                        {
                            TaskImporter.CreateRecurringTaskItem(taskDto, importQueue, taskItem, pattern);
                        }

                        importedItemCount++;
                    }
                }
                else if (item.MessageClass == "IPM.Contact")
                {
                    if (importContacts)
                    {
                        var contactDto = new ContactDto(item, pstFile);

                        pstFile.ReadItemDetails(contactDto, ContactDto.Mappers);

                        importQueue.Add(ContactImporter.CreateContactItem(contactDto, settings),
                            // priority added more to give chance to items with proper other properties to be added ahead of it
                            100);

                        importedItemCount++;
                    }
                }
                else if (item.MessageClass == "IPM.DistList")
                {
                    if (importContacts)
                    {
                        var distributionListDto = new DistributionListDto(item, pstFile);

                        pstFile.ReadItemDetails(distributionListDto, DistributionListDto.Mappers);

                        importQueue.Add(ContactImporter.CreateDistributionList(distributionListDto),
                            // priority added more to give chance to items with proper other properties to be added ahead of it
                            100);

                        importedItemCount++;
                    }
                }
                else if (item.MessageClass == "IPM.StickyNote")
                {
                    if (importNotes)
                    {
                        var noteDto = new NoteDto(item, pstFile);

                        pstFile.ReadItemDetails(noteDto, NoteDto.Mappers);

                        importQueue.Add(NoteImporter.CreateNoteItem(noteDto),
                            // priority added more to give chance to items with proper other properties to be added ahead of it
                            100);
                    }
                }
                else
                {
                    // Fallback: the listed classes return without counting. Any other class,
                    // including a null or empty one, is imported as mail when mails are enabled,
                    // and it is counted even when they are not.
                    if (!item.MessageClass.IsNullOrEmpty())
                    {
                        if (item.MessageClass.StartsWith("IPM.Configuration") ||
                            item.MessageClass == "IPM.Microsoft.ContactLink.TimeStamp" ||
                            item.MessageClass == "IPM.Network" ||
                            item.MessageClass == "IPM.AbchPerson" ||
                            item.MessageClass == "IPM.Activity" ||
                            item.MessageClass == "IPM.Microsoft.FolderDesign.NamedView")
                        {
                            return;
                        }
                    }

                    if (importMails)
                    {
                        var messageDto = new MessageDto(item, pstFile, false, false);

                        pstFile.ReadItemDetails(messageDto, MessageDto.Mappers);

                        var mailItem = MailImporter.CreateMailItem(pstFile, messageDto, receiveAccountMap);

                        importQueue.Add(mailItem);

                        // When the mail's account is a POP3 account and the item carries a unique
                        // ID, that ID and the received date are registered with the account.
                        if (accountManager.GetAccountById(mailItem.AccountId) is Pop3Account pop3Account && mailItem.DataObject.UniqueId != null)
                        {
                            pop3Account.AddUid(mailItem.DataObject.UniqueId, mailItem.ReceivedDate);
                        }
                    }

                    importedItemCount++;                    
                }
            }
            catch (Exception e)
            {
                ReportTrace("Exception when importing appointment: " + e.ToString());
                errorCount++;
            }
        }

        /// <summary>
        /// Maps a folder type to its user switch; any other type returns true.
        /// </summary>
        private bool IsImportableFolder(FolderType type)
        {
            switch (type)
            {
                case FolderType.Mail:
                    return importMails;
                case FolderType.Contact:
                    return importContacts;
                case FolderType.Event:
                    return importEvents;
                case FolderType.Task:
                    return importTasks;
                case FolderType.Note:
                    return importNotes;
                default:
                    return true;
            }
        }

        private string GetPossibleFolderName(Folder source)
        {
            return source.Name ?? source.Comment ?? string.Empty;
        }

        /// <summary>
        /// Checks the well-known folders in a fixed order, and the first match wins. Returns null
        /// when no tree is loaded or nothing matches.
        /// </summary>
        private SpecialFolderType? DetermineSpecialFolderType(Folder folder)
        {
            if (pstRootFolder == null) return null;

            if (pstRootFolder.InboxFolder?.Equals(folder) ?? false)
            {
                return SpecialFolderType.Inbox;
            }
            if (pstRootFolder.AppointmentFolder?.Equals(folder) ?? false)
            {
                return SpecialFolderType.DefaultCalendar;
            }
            if (pstRootFolder.ContactFolder?.Equals(folder) ?? false)
            {
                return SpecialFolderType.DefaultContacts;
            }
            if (pstRootFolder.TaskFolder?.Equals(folder) ?? false)
            {
                return SpecialFolderType.DefaultTasks;
            }
            if (pstRootFolder.DraftsFolder?.Equals(folder) ?? false)
            {
                return SpecialFolderType.Draft;
            }
            if (pstRootFolder.OutboxFolder?.Equals(folder) ?? false)
            {
                return SpecialFolderType.Outbox;
            }
            if (pstRootFolder.TrashFolder?.Equals(folder) ?? false)
            {
                return SpecialFolderType.Trash;
            }
            if (pstRootFolder.SentMailFolder?.Equals(folder) ?? false)
            {
                return SpecialFolderType.Sent;
            }

            return null;
        }

        /// <summary>
        /// Fills totalItemCount before any item is imported; the forced report shows the preparing
        /// message at once.
        /// </summary>
        private void CountItems()
        {
            ReportProgress(Resources.Pst.PreparingItems, true);

            if (!string.IsNullOrEmpty(fileName) && TryOpenPSTFile(fileName, out _))
            {
                var rootFolder = GetFolders();

                if (rootFolder != null)
                {
                    CountItemCounts((PstImportFolder)rootFolder, importMails, importTasks, importEvents, importContacts);
                }
            }
        }

        /// <summary>
        /// Adds a folder's ContentCount to the total for mail-like classes (none, IPF.Note,
        /// IPF.Imap) when mails are enabled, and for task, appointment and contact classes under
        /// their switches. Example: a selected Inbox with ContentCount 250 and mails on adds 250.
        /// Note folders add nothing. Deselected folders are not counted, but their subfolders are
        /// still walked.
        /// </summary>
        private void CountItemCounts(PstImportFolder folder, bool importMails, bool importTasks, bool importEvents, bool importContacts)
        {
            var containerFolder = folder.Folder;
            ReportTrace(string.Format("Started counting for folder : {0}", containerFolder.Name));
            cancellationToken.ThrowIfCancellationRequested();;
            var importFolder = folder.Import;
            if (importFolder)
            {
                totalFolderCount++;
            }

            //Counting messages of the container folder
            if ((importFolder && (string.IsNullOrEmpty(containerFolder.ContainerClass) ||
                 containerFolder.ContainerClass.Equals("IPF.Note", StringComparison.CurrentCultureIgnoreCase) ||
                 containerFolder.ContainerClass.Equals("IPF.Imap", StringComparison.CurrentCultureIgnoreCase))) & importMails)
            {
                ReportProgress(string.Format(Resources.Pst.CountingForFolder, containerFolder.Name ?? string.Empty));
                totalItemCount += containerFolder.ContentCount;
            }

            //Counting tasks, appointments and contacts of the container folder
            if (importFolder && !string.IsNullOrEmpty(containerFolder.ContainerClass))
            {
                if ((containerFolder.ContainerClass.Equals("IPF.Task", StringComparison.CurrentCultureIgnoreCase) & importTasks) ||
                    (containerFolder.ContainerClass.Equals("IPF.Appointment", StringComparison.CurrentCultureIgnoreCase) & importEvents) ||
                    (containerFolder.ContainerClass.Equals("IPF.Contact", StringComparison.CurrentCultureIgnoreCase) & importContacts))
                {
                    ReportProgress(string.Format(Resources.Pst.CountingForFolder, containerFolder.Name ?? string.Empty));
                    totalItemCount += containerFolder.ContentCount;
                }
            }

            // If this container has sub folders then go into it and iterate again
            if (folder.HasSubfolders())
            {
                foreach (PstImportFolder subfolder in folder.GetSubfolders())
                {
                    CountItemCounts(subfolder, importMails, importTasks, importEvents, importContacts);
                }
            }

            ReportTrace(string.Format("Finished counting for folder : {0}", containerFolder.Name));
        }

        private void ReportTrace(string message)
        {
            // Written only when the Import trace switch is at verbose level, under the category
            // "PST Import".
            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, message, "PST Import");
        }

        /// <summary>
        /// Milliseconds (local-clock ticks divided by ticks per millisecond) of the last report
        /// sent to progress.
        /// </summary>
        private long lastImportedTime;

        /// <summary>
        /// Without a message, the default text shows the current folder and the imported count
        /// clamped to the total; 120 imported of 100 shows as 100 of 100. Example: last report at
        /// 10,000 ms and now 10,600 means this call is skipped unless forced; at 11,000 it is sent.
        /// </summary>
        private void ReportProgress(string? message = null, bool forceReport = false)
        {
            //Give default message build from folder name and item counter, name of the folder is not possible to change so messages built for each time
            if (string.IsNullOrEmpty(message))
            {
                message = string.Format(Resources.Pst.ImportingProgressReport, actualFolderName,
                    importedItemCount > totalItemCount ? totalItemCount : importedItemCount, totalItemCount);
            }

            var actualTicks = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;

            //Progress should be reported not very often, Sometimes, for whole folders, there is no message
            if (forceReport || (actualTicks - lastImportedTime) >= 1000)
            {
                lastImportedTime = actualTicks;
                progress.Report(importedItemCount, totalItemCount, message);
            }
        }

        /// <summary>
        /// Types are matched exactly, so subclasses such as ArgumentNullException do not count as
        /// known. Types passed in knownExceptions return true with an empty message, and the call
        /// in TryOpenPSTFile passes none.
        /// </summary>
        private static bool IsKnownError(Exception ex, out string errorMessage, params Type[] knownExceptions)
        {
            errorMessage = string.Empty;
            var exceptionType = ex.GetType();

            if (exceptionType == typeof(InvalidCastException) ||
                exceptionType == typeof(ArgumentException) ||
                exceptionType == typeof(NullReferenceException) ||
                exceptionType == typeof(ApplicationException) ||
                exceptionType == typeof(OutOfMemoryException) ||
                exceptionType == typeof(IndexOutOfRangeException))
            {
                errorMessage = Resources.Pst.FileFormatException;
                return true;
            }

            foreach (var knownException in knownExceptions)
            {
                if (knownException == exceptionType)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
