/*
 * Imports vCard contacts into a contacts folder on a BackgroundWorker, from a single stream, from
 * a directory tree of .vcf files, or from an explicit file list. ImportDataWorker first gathers
 * the files with their sizes, so progress can be measured against the total. It then hands each
 * file to ImportFile, which opens it and passes the stream to ImportFromStream, where each card is
 * parsed, given a unique UID and queued for saving. Problems are reported through dialogs run on
 * the UI thread: answering No requests cancellation, which the worker loops poll, and the "do not
 * ask again" choices suppress later dialogs of the same kind. Format errors are also gathered into
 * a bounded text log that is shown once at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Remoting;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Contact;
using Microsoft.Experimental.IO;
using RenriVel.Common.UI;
using RenriVel.iCalendar;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Collections;

namespace RenriVel.Importers.Vcf
{
    /// <summary>
    /// One instance holds the state of a single import run. The constructor chosen sets the source,
    /// and ImportDataWorker does the work, with the counters and warning flags below read and
    /// changed both on the worker thread and inside dialog callbacks run on the UI thread.
    /// </summary>
    public class VcfImport: IImporterJob
    {
        /// <summary>
        /// Batch size for contactQueueAdd: once this many items are queued for the same folder,
        /// they are written in one AddRange call.
        /// </summary>
        private const int QUEUE_LENGTH = 200;
        /// <summary>
        /// Longest file path or message kept in the error log. Longer paths keep their last 100
        /// characters and longer messages their first 100, each marked with the abbreviation text.
        /// </summary>
        private static readonly int ERROR_MAX_WIDTH = 100;
        /// <summary>
        /// Number of log rows, counting file header rows and message rows, after which
        /// errorLogAppend stops logging.
        /// </summary>
        private static readonly int ERROR_MAX_ROWS = 30;

        /// <summary>
        /// Files and bytes fully imported, against files and bytes found during collection; the
        /// byte pair drives the percentage in tryUpdateStatus.
        /// </summary>
        private int fileDone = 0;
        private int fileCount = 0;
        private long sizeDone = 0;
        private long sizeCount = 0;
        /// <summary>
        /// contactsCount counts every card reached, including those that fail to parse, while
        /// contactsDone counts only the cards queued successfully.
        /// </summary>
        private int contactsDone = 0;
        private int contactsCount = 0;
        /// <summary>
        /// Value of contactsDone and the tick time at the last status report, used to compute
        /// contacts per second over each reporting interval.
        /// </summary>
        private int lastDone = 0;
        private long lastTime = 0;
        private float lastSpeed = 0;
        /// <summary>
        /// Pending items for lastFolder, written by contactQueueSave.
        /// </summary>
        private List<ContactItem> contactQueue = new List<ContactItem>();
        private Folder lastFolder = null;
        /// <summary>
        /// Each flag is cleared when the user ticks the verification box or answers No in the
        /// matching warning dialog; after that, errors of that kind are skipped without asking.
        /// </summary>
        private bool showFileInfoWarnings = true;
        private bool showFileFormatWarnings = true;
        private bool showFileImportWarnings = true;

        private string path;
        private Folder destinationFolder;
        private string destinationCategory;
        private bool includeSubfolders;
        private bool preserveDirectoryStructure;
        /// <summary>
        /// Set only by the stream constructor. It selects the stream branch in ImportDataWorker and
        /// the wording used when there is no file name.
        /// </summary>
        private bool importFromStream;
        private Stream importStream;

        /// <summary>
        /// Accumulated format error report, limited by errorRows and errorFull. errorFile is the
        /// file whose header was written last, so consecutive errors from one file share one
        /// header.
        /// </summary>
        private StringBuilder errorLog = new StringBuilder();
        private string errorFile = null;
        private int errorRows = 0;
        private bool errorFull = false;

        private IEnumerable<string> files;

        /// <summary>
        /// Stored by ImportDataWorker so the helper methods and UI callbacks can report progress
        /// and request cancellation; the helpers rely on them being set first.
        /// </summary>
        private BackgroundWorker worker;
        private IWin32Window owner;

        /// <summary>Determines if at least one contact was imported into local folders.<c>true</c>, if at least one contact was imported into local folders, otherwise <c>false</c>.</summary>
        private bool importedToLocalFolders = false;
        /// <summary>Determines if the current target import folder is in local folders. If <c>true</c>, the  <see cref="VcfImport.importedToLocalFolders"/> property is set to <c>true</c> when the first (at least one) contact has been imported into the current target folder.</summary>
        private bool targetFolderIsInLocalFolders = false;

        /// <summary>Creates a new instance of VcfImport.</summary>
        /// <param name="stream">The stream with VCF data to be imported.</param>
        /// <param name="destinationFolder">The destination folder.</param>
        public VcfImport (Stream stream, Folder destinationFolder)
        {
            // The stream is only read when the worker runs, through ImportFromStream.
            importFromStream = true;
            importStream = stream;
            this.destinationFolder = destinationFolder;

            // init may replace destinationFolder with the account's contact folder, so the
            // local-folder check runs after it and tests the folder actually written to.
            init ();

            targetFolderIsInLocalFolders = ImportUtils.IsInLocalFolders (destinationFolder);
        }

        /// <summary>Creates a new instance of VcfImport.</summary>
        /// <param name="path">The path to files or folders to import.</param>
        /// <param name="destinationFolder">The destination folder.</param>
        public VcfImport (string path, Folder destinationFolder, bool includeSubfolders, bool preserveDirectoryStructure)
        {
            // Directory source: its .vcf files are looked up when the worker starts, not here.
            this.path = path;
            this.includeSubfolders = includeSubfolders;
            files = null;
            this.destinationFolder = destinationFolder;
            this.preserveDirectoryStructure = preserveDirectoryStructure;

            init ();

            targetFolderIsInLocalFolders = ImportUtils.IsInLocalFolders (destinationFolder);
        }

        /// <summary>Creates a new instance of VcfImport.</summary>
        /// <param name="files">A list of files to import.</param>
        /// <param name="destinationFolder">The destination folder.</param>
        public VcfImport (IEnumerable<string> files, Folder destinationFolder)
        {
            // Explicit file list: it is walked lazily by getFilesFromFiles once the worker starts.
            path = null;
            includeSubfolders = false;
            this.files = files;
            this.destinationFolder = destinationFolder;

            init ();

            targetFolderIsInLocalFolders = ImportUtils.IsInLocalFolders (destinationFolder);
        }

        /// <summary>Initializes instance of VcfImport.</summary>
        private void init ()
        {
            showFileInfoWarnings = true;
            showFileFormatWarnings = true;
            showFileImportWarnings = true;

            contactQueue = new List<ContactItem> ();

            errorLog = new StringBuilder ();
            errorFile = null;
            errorRows = 0;
            errorFull = false;

            // A folder tied to a category is not used as the target. Contacts go to the account's
            // contact special folder instead, and ImportFromStream adds that category name to each
            // one.
            if (destinationFolder.AssociatedCategoryName != null)
            {
                destinationCategory = destinationFolder.AssociatedCategoryName;
                destinationFolder = destinationFolder.Account.GetSpecialFolder (SpecialFolderType.Contact, false);
            }
        }

        /// <summary>Imports data (methd used BackgroundWorker).</summary>
        public void ImportDataWorker (IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e)
        {
            this.worker = worker;
            this.owner  = owner;

            // The per-run counters are reset here; the percentage stays at zero until
            // tryUpdateStatus reports.
            worker.ReportProgress (0, Resources.Importers.Vcf.Preparing);
            lastTime = DateTime.Now.Ticks;
            lastDone = 0;
            lastSpeed = 0;
            contactsDone = 0;
            contactsCount = 0;
            fileDone = 0;
            sizeDone = 0;

            try
            {
                // Stream mode has no file list; the empty file name tells tryUpdateStatus and the
                // format-error handling to use their stream wording.
                if (importFromStream)
                {
                    if (worker.CancellationPending)
                    {
                        worker.ReportProgress (100, Resources.Importers.Vcf.Cancelled);
                        return;
                    }
                    // False means cancellation was seen between cards or the user stopped on a
                    // format error.
                    if (!ImportFromStream (importStream, destinationFolder, ""))
                    {
                        worker.ReportProgress (100, Resources.Importers.Vcf.Cancelled);
                        return;
                    }
                }
                else {
                    // All files are gathered before any is imported, so fileCount and sizeCount
                    // hold totals for the percentage. A cancellation raised by a warning dialog
                    // during collection is caught by the checks in these loops.
                    List<FileToImport> importList = new List<FileToImport> ();
                    // Root of the destination tree; subfolders hang off it only when the directory
                    // structure is preserved.
                    VirtualFolder rootVirtualFolder = new VirtualFolder (destinationFolder,
                        FolderType.Contacts);

                    if (path != null)
                    {
                        foreach (FileToImport item in getFilesFromFolder (path, string.Empty,
                            includeSubfolders, rootVirtualFolder, preserveDirectoryStructure))
                        {
                            fileCount ++;
                            sizeCount += item.Size;
                            importList.Add (item);
                            if (worker.CancellationPending)
                            {
                                worker.ReportProgress (100, Resources.Importers.Vcf.Cancelled);
                                return;
                            }
                        }
                    }
                    if (files != null)
                    {
                        foreach (FileToImport item in getFilesFromFiles (files, rootVirtualFolder))
                        {
                            fileCount ++;
                            sizeCount += item.Size;
                            importList.Add (item);
                            if (worker.CancellationPending)
                            {
                                worker.ReportProgress (100, Resources.Importers.Vcf.Cancelled);
                                return;
                            }
                        }
                    }
                    // ImportFile returns No when the folder cannot hold contacts or the user stops
                    // after an error; any other result moves on to the next file.
                    foreach (FileToImport item in importList)
                    {
                        if (worker.CancellationPending)
                        {
                            worker.ReportProgress (100, Resources.Importers.Vcf.Cancelled);
                            return;
                        }
                        if (ImportFile (item) == DialogResult.No)
                        {
                            worker.ReportProgress (100, Resources.Importers.Vcf.Cancelled);
                            return;
                        }
                    }
                }
            }
            finally {
                // Runs on every exit, including cancellation and exceptions, so contacts still
                // queued through contactQueueAdd are written to lastFolder.
                contactQueueSave ();
            }

            // Only reached on normal completion; cancelled runs return above without showing the
            // collected errors. The report is built and shown on the UI thread, with a closing
            // text appended.
            if (errorLog.Length > 0)
            {
                Marshalling.SafeInvoke (UI.UIUtils.GetMainInvokeControl (),
                    (MethodInvoker)delegate
                {
                    errorLog.AppendFormat (RenriVel.Resources.Importers.Vcf.ErrorsImportText);
                    RenriVel.Common.UI.MessageBox.Show (owner, errorLog.ToString (), Resources.Importers.Vcf.ErrorsImport,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                });
            }
            // The final status carries both the successful count and the number of cards reached.
            worker.ReportProgress (100, string.Format (Resources.Importers.Vcf.Completed, contactsDone, contactsCount));
        }

        /// <summary>
        /// Pairs a full file path and its size in bytes, taken at collection time, with the virtual
        /// folder that should receive its contacts.
        /// </summary>
        private class FileToImport
        {
            public readonly string File;
            public readonly VirtualFolder VirtualFolder;
            public readonly long Size;

            public FileToImport (string file, VirtualFolder virtualFolder, long size)
            {
                File = file;
                VirtualFolder = virtualFolder;
                Size = size;
            }

            /// <summary>
            /// Reading this creates the target folder if it does not exist yet, so store folders
            /// are only created for files that are actually imported.
            /// </summary>
            public Folder ContactFolder
            {
                get { return VirtualFolder.Folder; }
            }
        }

        /// <summary>
        /// Describes a destination folder that may not exist yet, so preserving the directory
        /// structure creates no store folders for directories that hold no .vcf files.
        /// </summary>
        private class VirtualFolder
        {
            /// <summary>An existing folder or <c>null</c>, if it has been not yet created.</summary>
            private Folder folder;
            /// <summary>Parent <see cref="VirtualFolder"/>, if this is subfolder.</summary>
            private VirtualFolder parent;
            /// <summary>The name of this folder, <c>null</c> if root.</summary>
            private string name;
            private FolderType type;

            /// <summary>Creates a new root <see cref="VirtualFolder"/></summary>
            /// <param name="folder">The root folder</param>
            public VirtualFolder (Folder folder, FolderType type)
            {
                this.folder = folder;
                this.type = type;
                this.parent = null;
                this.name = null;
            }

            /// <summary>Creates a new <see cref="VirtualFolder"/></summary>
            /// <param name="parent">The parent folder</param>
            /// <param name="name">The name of the suffolder</param>
            private VirtualFolder (VirtualFolder parent, string name, FolderType type)
            {
                this.folder = null;
                this.type = type;
                this.parent = parent;
                this.name = name;
            }

            /// <summary>Gets a subfolder</summary>
            /// <param name="folderName">The name of the subfolder</param>
            public VirtualFolder GetSubfolder (string folderName)
            {
                // Each call returns a new instance with its own cache; two calls with the same
                // name would lead to two CreateFolder calls, which is why the folder scan calls it
                // once per directory.
                return new VirtualFolder (this, folderName, type);
            }

            /// <summary>Gets a <see cref="Folder"/> object corresponding to this instance.</summary>
            public Folder Folder
            {
                get
                {
                    // Creation walks up the chain: asking a nested folder first creates its
                    // parent, and so on up to the root, whose folder is set by its constructor.
                    // The result is cached, so later reads return the same folder.
                    if (folder == null) folder = parent.Folder.CreateFolder (type, name);
                    return folder;
                }
            }
        }

        /// <summary>
        /// Recursively collects .vcf files into a list, all at once. With includeSubfolders, each
        /// subdirectory is scanned too: preserveDirectoryStructure gives it its own VirtualFolder
        /// named after the directory, otherwise its files go to the same destination. Example: with
        /// subdirectory b, the file b/x.vcf maps to a subfolder b under the destination.
        /// </summary>
        private IList<FileToImport> getFilesFromFolder (string folder, string baseFolder, bool includeSubfolders,
            VirtualFolder destinationFolder, bool preserveDirectoryStructure)
        {
            List<FileToImport> result = new List<FileToImport> ();
            try
            {
                // Files of this directory come before those of its subdirectories.
                result.AddRange (getFilesFromFiles (LongPathDirectory.EnumerateFiles (folder, "*.vcf"), destinationFolder));
                if (includeSubfolders)
                {
                    foreach (string subdir in LongPathDirectory.EnumerateDirectories (folder))
                    {
                        string subdirectory = Path.GetFileName(subdir);
                        VirtualFolder destSubfolder;
                        if (preserveDirectoryStructure)
                            destSubfolder = destinationFolder.GetSubfolder (subdirectory);
                        else
                            destSubfolder = destinationFolder;
                        // baseFolder grows by one path segment per level but is only passed on to
                        // deeper calls.
                        result.AddRange (getFilesFromFolder (subdir,
                            baseFolder + Path.DirectorySeparatorChar.ToString() + subdirectory,
                            includeSubfolders, destSubfolder, preserveDirectoryStructure));
                    }
                }
            }
            catch (IOException e)
            {
                // An IOException ends the scan of this directory but keeps the files already
                // added, and each nested call catches its own. Yes continues with the rest, while
                // No or closing the dialog turns these warnings off and requests cancellation,
                // which ImportDataWorker then sees.
                if (showFileInfoWarnings)
                {
                    Marshalling.SafeInvoke (UI.UIUtils.GetMainInvokeControl (),
                        (MethodInvoker)delegate
                        {
                            TaskDialog.TaskDialog warningDialog = new TaskDialog.TaskDialog ();
                            warningDialog.CommonButtons = TaskDialog.TaskDialogCommonButtons.YesNo;
                            warningDialog.DefaultButton = (int)DialogResult.Yes;
                            warningDialog.VerificationFlagChecked = false;
                            warningDialog.MainInstruction = Resources.Importers.Vcf.ErrorFileInfoInstruction;
                            warningDialog.VerificationText = Resources.Importers.Vcf.DoNotAskMeAgain;
                            warningDialog.MainIcon = MessageBoxIcon.Warning;
                            warningDialog.WindowTitle = Resources.Importers.Vcf.Error;
                            warningDialog.Content = string.Format (Resources.Importers.Vcf.ErrorFileInfoContent, folder, e.Message);
                            switch (warningDialog.Show (owner))
                            {
                                case DialogResult.Yes:
                                    if (warningDialog.VerificationFlagChecked) showFileInfoWarnings = false;
                                    break;
                                default:
                                    showFileInfoWarnings = false;
                                    worker.CancelAsync ();
                                    break;
                            }
                        });
                }
            }
            return result;
        }

        /// <summary>
        /// Lazy iterator: each path becomes a FileToImport with its full path and length only when
        /// the caller advances, so a warning dialog can cancel the run between items. A path whose
        /// FileInfo construction throws IOException is skipped.
        /// </summary>
        private IEnumerable<FileToImport> getFilesFromFiles (IEnumerable<string> files, VirtualFolder destination)
        {
            foreach (string file in files)
            {
                FileInfo fi = null;
                try
                {
                    fi = new FileInfo (file);
                }
                catch (IOException e)
                {
                    if (showFileInfoWarnings)
                    {
                        Marshalling.SafeInvoke (UI.UIUtils.GetMainInvokeControl (),
                            (MethodInvoker)delegate
                            {
                                TaskDialog.TaskDialog warningDialog = new TaskDialog.TaskDialog ();
                                warningDialog.CommonButtons = TaskDialog.TaskDialogCommonButtons.YesNo;
                                warningDialog.DefaultButton = (int)DialogResult.Yes;
                                warningDialog.VerificationFlagChecked = false;
                                warningDialog.MainInstruction = Resources.Importers.Vcf.ErrorFileInfoInstruction;
                                warningDialog.VerificationText = Resources.Importers.Vcf.DoNotAskMeAgain;
                                warningDialog.MainIcon = MessageBoxIcon.Warning;
                                warningDialog.WindowTitle = Resources.Importers.Vcf.Error;
                                warningDialog.Content = string.Format (Resources.Importers.Vcf.ErrorFileInfoContent, file, e.Message);
                                switch (warningDialog.Show (owner))
                                {
                                    case DialogResult.Yes:
                                        if (warningDialog.VerificationFlagChecked) showFileInfoWarnings = false;
                                        break;
                                    default:
                                        showFileInfoWarnings = false;
                                        worker.CancelAsync ();
                                        break;
                                }
                            });
                    }
                }
                if (fi != null)
                {
                    yield return new FileToImport (fi.FullName, destination, fi.Length);
                }
            }
        }

        /// <summary>Imports single vCard file.</summary>
        /// <param name="import">The file to import.</param>
        /// <returns>Dialog result.</returns>
        private DialogResult ImportFile (FileToImport import)
        {
            Exception importException = null;
            try
            {
                // Type is a flag set; a folder without the Contacts bit cannot take contacts, so
                // the import stops after a plain error box. Reading ContactFolder here is what may
                // create the folder.
                if ((import.ContactFolder.Type & FolderType.Contacts) == 0)
                {
                    RenriVel.Common.UI.MessageBox.Show (string.Format (Resources.Importers.Vcf.CannotImportFile,
                        Path.GetFileName (import.File), import.ContactFolder.DisplayName), RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK);
                    return DialogResult.No;
                }
                // Opened read-only while still letting other readers open it.
                using (Stream stream = LongPathFile.Open (import.File, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    long streamLength = stream.Length;
                    if (!ImportFromStream (stream, import.ContactFolder, import.File)) return DialogResult.No;
                    // The counters advance only after the whole file was read; a failed file's
                    // bytes never enter sizeDone, so the percentage may stay below 100.
                    fileDone ++;
                    sizeDone += streamLength;
                }
            }
            catch (OperationException e)
            {
                importException = e;
            }
            catch (IOException e)
            {
                importException = e;
            }

            // Only OperationException and IOException lead to this dialog; when these warnings are
            // off, a failed file is skipped silently and not written to errorLog.
            if (importException != null && showFileImportWarnings)
            {
                bool returnNo = false;
                Marshalling.SafeInvoke (UI.UIUtils.GetMainInvokeControl (),
                    (MethodInvoker)delegate
                    {
                        TaskDialog.TaskDialog warningDialog = new TaskDialog.TaskDialog ();
                        warningDialog.CommonButtons = TaskDialog.TaskDialogCommonButtons.YesNo;
                        warningDialog.DefaultButton = (int)DialogResult.Yes;
                        warningDialog.VerificationFlagChecked = false;
                        warningDialog.MainInstruction = Resources.Importers.Vcf.ErrorFileImportInstruction;
                        warningDialog.VerificationText = Resources.Importers.Vcf.DoNotAskMeAgain;
                        warningDialog.MainIcon = MessageBoxIcon.Warning;
                        warningDialog.WindowTitle = Resources.Importers.Vcf.Error;
                        warningDialog.Content = string.Format (Resources.Importers.Vcf.ErrorFileImportContent, import.File, importException.Message);
                        switch (warningDialog.Show (owner))
                        {
                            case DialogResult.Yes:
                                if (warningDialog.VerificationFlagChecked) showFileImportWarnings = false;
                                break;
                            default:
                                showFileImportWarnings = false;
                                worker.CancelAsync ();
                                returnNo = true;
                                break;
                        }
                    });
                if (returnNo) return DialogResult.No;
            }
            return DialogResult.None;
        }

        /// <summary>Imports data from stream.</summary>
        /// <param name="stream">The stream too import from.</param>
        /// <param name="targetFolder">The target folder for import.</param>
        /// <param name="file">The name of the file being imported.</param>
        /// <returns><c>true</c> when done, <c>false</c> when cancelled.</returns>
        private bool ImportFromStream (Stream stream, Folder targetFolder, string file)
        {
            // The cache is checked for UIDs already queued into targetFolder from this stream, so
            // repeats within one source are caught before they reach the folder.
            using (ImportQueueUidCache queueCache = new ImportQueueUidCache (targetFolder, 1000, 1000000, 1000))
            using (RenriVel.iCalendar.CalendarStreamReader reader = new RenriVel.iCalendar.CalendarStreamReader (stream))
            {
                while (!reader.EndOfStream)
                {
                    if (worker.CancellationPending) return false;
                    // Counted before parsing, so failed cards are included in the total reported
                    // at the end.
                    contactsCount ++;
                    try
                    {
                        // The status uses the byte position before this card is read.
                        tryUpdateStatus (file, reader.BaseStream.Position);
                        Card card = new Card (reader);
                        RenriVel.Contact.IContact myContact = ContactConvert.ToContact (card);
                        // A card keeps its UID only if it is non-empty, not already queued and not
                        // present in the target folder. Otherwise a fresh GUID is assigned and the
                        // card converted again, until all three checks pass, so two cards sharing
                        // a UID both import, the second under a new one.
                        while (string.IsNullOrEmpty (myContact.ComponentUid) ||
                            queueCache.ContainsCachedUid (myContact.ComponentUid) ||
                            targetFolder.ContactItems.FindItemByUid (myContact.ComponentUid) != null)
                        {
                            card.Uid = Guid.NewGuid ().ToString ();
                            myContact = ContactConvert.ToContact (card);
                        }
                        // Contacts without a file-as name get one composed from name and
                        // organization.
                        if (string.IsNullOrEmpty (myContact.FileAs))
                        {
                            myContact.FileAs = UI.Contacts.CommonOperations.ComposeAlias (myContact.Name, myContact.Organization);
                        }
                        // The category of a category-bound destination is added once per contact.
                        if (destinationCategory != null && !myContact.CategoryNames.Contains (destinationCategory))
                        {
                            myContact.CategoryNames.Add (destinationCategory);
                        }
                        ContactItem myContactItem = new ContactItem (myContact);
                        queueCache.Add (myContactItem, card.Length);
                        queueCache.ConditionalFlush ();
                        contactsDone ++;
                        if (targetFolderIsInLocalFolders)
                        {
                            importedToLocalFolders = true;
                        }
                    }
                    catch (FormatException e)
                    {
                        // Every format error is logged, even when the dialogs are suppressed.
                        errorLogAppend (file, e.Message);

                        if (showFileFormatWarnings)
                        {
                            bool returnFailure = false;
                            Marshalling.SafeInvoke (UI.UIUtils.GetMainInvokeControl (),
                                (MethodInvoker)delegate
                                {
                                    // A stream import without a file name offers no choice: an
                                    // error box is shown and the import ends after this card.
                                    if (importFromStream && string.IsNullOrEmpty (file))
                                    {
                                        RenriVel.Common.UI.MessageBox.Show (string.Format (
                                            Resources.Importers.Vcf.ErrorItemFormatContent,
                                            e.Message), Resources.Importers.Vcf.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        returnFailure = true;
                                    }
                                    else
                                    {
                                        TaskDialog.TaskDialog warningDialog = new TaskDialog.TaskDialog ();
                                        warningDialog.CommonButtons = TaskDialog.TaskDialogCommonButtons.YesNo;
                                        warningDialog.DefaultButton = (int)DialogResult.Yes;
                                        warningDialog.VerificationFlagChecked = false;
                                        warningDialog.MainInstruction = Resources.Importers.Vcf.ErrorFileFormatInstruction;
                                        warningDialog.VerificationText = Resources.Importers.Vcf.DoNotAskMeAgain;
                                        warningDialog.MainIcon = MessageBoxIcon.Warning;
                                        warningDialog.WindowTitle = Resources.Importers.Vcf.Error;
                                        warningDialog.Content = string.Format (Resources.Importers.Vcf.ErrorFileFormatContent, file, e.Message);
                                        // Yes goes on with the next card; No or closing the dialog
                                        // stops these warnings, cancels the worker and makes the
                                        // method return false.
                                        switch (warningDialog.Show (owner))
                                        {
                                            case DialogResult.Yes:
                                                if (warningDialog.VerificationFlagChecked) showFileFormatWarnings = false;
                                                break;
                                            default:
                                                showFileFormatWarnings = false;
                                                worker.CancelAsync ();
                                                returnFailure = true;
                                                break;
                                        }
                                    }
                                });
                            if (returnFailure) return false;
                        }
                        // Skips the rest of the broken card so the loop resumes at the next one.
                        Card.TryReachEndOfTheComponent (reader);
                    }
                }
            }
            return true;
        }

        /// <summary>Gets name of importer.</summary>
        public string Name
        {
            get { return Resources.Importers.Vcf.Name; }
        }

        /// <summary>
        /// Lets the caller learn afterwards whether any contact went into local folders; set in
        /// ImportFromStream.
        /// </summary>
        public bool ImportedToLocalFolders
        {
            get { return importedToLocalFolders; }
        }

        /// <summary>Gets the default target folder.</summary>
        public static Folder GetDefaultTargetFolder ()
        {
            return RenriVel.UI.UIUtils.GetDefaultFolderWithFallback (RenriVel.Program.AccountManager.DefaultLocalAccount, SpecialFolderType.ContactDefault);
        }

        #region Error logging
        /// <summary>
        /// Writes a header row when the file differs from the previous entry, then an indented
        /// message row; both count towards ERROR_MAX_ROWS. Example: one file with 29 errors gives 1
        /// header plus 29 rows, 30 in all, so the abbreviation line is appended and later errors
        /// are dropped.
        /// </summary>
        private void errorLogAppend (string file, string message)
        {
            if (!errorFull)
            {
                // errorFile keeps the full name, since the comparison happens before any
                // shortening.
                if (!file.Equals (errorFile))
                {
                    errorFile = file;
                    if (file.Length > ERROR_MAX_WIDTH)
                    {
                        file = Resources.Importers.Vcf.Abbreviation + file.Substring (file.Length - ERROR_MAX_WIDTH);
                    }
                    errorLog.AppendLine (string.Format (Resources.Importers.Vcf.LogFile, file));
                    errorRows ++;
                }

                if (message.Length > ERROR_MAX_WIDTH)
                    message = message.Substring (0, ERROR_MAX_WIDTH) + Resources.Importers.Vcf.Abbreviation;

                errorRows ++;
                errorLog.AppendLine ("  " + string.Format (Resources.Importers.Vcf.LogRow, message));

                if (errorRows >= ERROR_MAX_ROWS)
                {
                    errorLog.AppendLine (Resources.Importers.Vcf.Abbreviation);
                    errorFull = true;
                }
            }
        }
        #endregion

        #region UpdateStatus
        private void tryUpdateStatus (string fileName, long position)
        {
            // Reports at most every half second: DateTime ticks are 100 ns, so 0.5 * 1e7 ticks is
            // 0.5 s. Speed is contacts finished since the last report divided by elapsed seconds;
            // 30 contacts over 6,000,000 ticks (0.6 s) gives 50 per second.
            if (DateTime.Now.Ticks - lastTime > 0.5 * 1e7)
            {
                lastSpeed = (contactsDone - lastDone) / ((DateTime.Now.Ticks - lastTime) / 1e7f);
                lastTime = DateTime.Now.Ticks;
                lastDone = contactsDone;
                string line;
                if (importFromStream && string.IsNullOrEmpty (fileName))
                {
                    line = string.Format (Resources.Importers.Vcf.StatusMessage2, contactsDone,
                        lastSpeed);
                }
                else
                {
                    line = string.Format (Resources.Importers.Vcf.StatusMessage, fileName,
                        fileDone.ToString (), fileCount.ToString (), lastSpeed);
                }
                // Share of all collected bytes, counting the position in the current file:
                // sizeDone 1000, position 500 and sizeCount 3000 give 50. The value is clamped to
                // 0..100 before reporting.
                int percent = (int)(((float)(sizeDone + position) / (float)sizeCount) * 100);
                if (percent > 100) percent = 100;
                if (percent < 0) percent = 0;

                worker.ReportProgress (percent, line);
            }
        }
        #endregion

        #region Operations with contact queue
        /// <summary>
        /// Queues an item for a folder. Switching to another folder first flushes the items queued
        /// for the previous one, so each AddRange targets a single folder, and a queue reaching
        /// QUEUE_LENGTH is flushed at once.
        /// </summary>
        protected void contactQueueAdd (Folder folder, ContactItem item)
        {
            if (folder != lastFolder)
            {
                contactQueueSave ();
                lastFolder = folder;
            }
            contactQueue.Add (item);
            if (contactQueue.Count >= QUEUE_LENGTH)
                contactQueueSave ();
        }

        /// <summary>
        /// Writes the queued items into lastFolder in one call and empties the queue; with nothing
        /// queued it does nothing.
        /// </summary>
        protected void contactQueueSave ()
        {
            if (contactQueue.Count > 0)
            {
                lastFolder.ContactItems.AddRange (contactQueue);
                contactQueue.Clear ();
            }
        }
        #endregion
    }
}
