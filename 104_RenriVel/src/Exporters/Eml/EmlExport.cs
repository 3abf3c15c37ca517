/*
 * Exports the mail folders chosen by the user either as files under a directory or into a data
 * file account, depending on which constructor was used. ImportDataWorker runs on a
 * BackgroundWorker. It first synchronizes every folder to count the mails, then exports folder by
 * folder. Within a folder, mails are handled in batches: those not yet downloaded are prefetched
 * in the background while already downloaded ones are written, and the prefetched ones are written
 * after the prefetch signals completion. Counters shared by the nested helpers drive the progress
 * text and percentage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Synchronization;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using RenriVel.Utils.Text;

namespace RenriVel.Exporters.Eml
{
    public class EmlExport : IExporterJob, IDisposable
    {
        /// <summary>
        /// totalCount comes from synchronization and alreadyDone grows per handled mail; both feed
        /// every progress percentage.
        /// </summary>
        private int totalCount;
        private long alreadyDone;
        /// <summary>
        /// Set once the user agrees to skip a mail that is not downloaded, so later ones are
        /// skipped without asking.
        /// </summary>
        private bool skipNotDownloaded;
        private int notDownloaded;
        private readonly string destDirectory;
        private readonly string dataFilePath;
        private readonly string exportFolderName;
        private DataFileAccount dataFileAccount;
        private readonly List<Folder> sourceFolders;

        /// <summary>
        /// Directory mode: only folders flagged as Mail are kept, and dataFilePath stays null so no
        /// data file account is opened.
        /// </summary>
        public EmlExport(ICollection<Folder> checkedfolders, string destdirectory)
        {
            destDirectory = destdirectory;
            sourceFolders =
                checkedfolders.Where(f => f.Type.HasFlag(FolderType.Mail)).ToList();
        }

        /// <summary>
        /// Data file mode: destDirectory stays null, so ExportWorker copies items into the data
        /// file instead of writing files.
        /// </summary>
        public EmlExport(ICollection<Folder> checkedfolders, string dataFilePath, string exportFolderName)
        {
            this.dataFilePath = dataFilePath;
            this.exportFolderName = exportFolderName;
            sourceFolders =
                checkedfolders.Where(f => f.Type.HasFlag(FolderType.Mail)).ToList();
        }

        /// <summary>
        /// Starts a forced foreground synchronization of every folder and adds each folder's item
        /// count from its callback. It blocks until all callbacks have signalled or the token
        /// cancels. With no folders the countdown starts at zero, Wait returns at once and the
        /// result is 0.
        /// </summary>
        private int CalculateTotalCount(BackgroundWorker worker, DoWorkEventArgs workEventArgs,
            CancellationToken cancellationToken)
        {
            int ret = 0;
            using (var completedEvent = new CountdownEvent(sourceFolders.Count))
            {
                bool eventDisposed = false;
                try
                {
                    foreach (var folderReference in sourceFolders)
                    {
                        var folder = folderReference;
                        folder.MailItems.Synchronize(SynchronizationPriority.ForegroundForced, (a) =>
                        {
                            // Callbacks may run on other threads, so the shared total is added
                            // atomically.
                            Interlocked.Add(ref ret, folder.MailItems.Count);
                            lock (completedEvent)
                            {
                                // After a cancelled Wait, the event is disposed when the using
                                // block ends; the flag, read under the same lock, stops a late
                                // callback from signalling it.
                                if (!eventDisposed)
                                    completedEvent.Signal();
                            }
                        });
                    }

                    // wait for all folders to be merged
                    completedEvent.Wait(cancellationToken);
                }
                finally
                {
                    lock (completedEvent)
                    {
                        eventDisposed = true;
                    }
                }
            }

            return ret;
        }

        public void ImportDataWorker(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e,
            CancellationToken cancellationToken)
        {
            try
            {
                // Only single file export is supported currently
                if (dataFilePath != null)
                {
                    // Blank file creation is allowed so that a data file path that does not exist
                    // yet can be used.
                    var dataFileAccountConfiguration =
                        new DataFileAccountConfiguration(dataFilePath, Path.GetFileNameWithoutExtension(dataFilePath), 0)
                        {
                            AllowBlankFileCreation = true,
                        };
                    try
                    {
                        dataFileAccount =
                            (DataFileAccount) dataFileAccountConfiguration.CreateAccount(Program.LocalDataStore,
                                Program.DataStore, null, Program.InteractionController);
                    }
                    catch
                    {
                        // If the account cannot be created, the job ends without an error message
                        // or cancellation.
                        return;
                    }
                }

                totalCount = CalculateTotalCount(worker, e, cancellationToken);
                // When nothing is counted, the job returns before any division by totalCount.
                if (totalCount == 0)
                    // no mails to export
                    return;
                foreach (var folder in sourceFolders)
                {
                    ExportFolder(worker, folder, cancellationToken);
                    string text = notDownloaded > 0
                        ? string.Format(Resources.Exporters.Eml.Skipped0Completed12, notDownloaded, alreadyDone, totalCount)
                        : string.Format(Resources.Exporters.Eml.ExportCompleted012, alreadyDone, totalCount, folder.DisplayPath);
                    // Long arithmetic: 37 done of 200 gives 3700/200 = 18. The result is clamped
                    // in case more mails are exported than were counted.
                    int progress = (int) Math.Min(alreadyDone*100/totalCount, 100);
                    worker.ReportProgress(progress, text);
                }
            }
            catch (OperationCanceledException)
            {
                e.Cancel = true;
                // Cancellation can arrive while counting, when totalCount is still 0; the check
                // avoids dividing by zero.
                if (totalCount > 0)
                {
                    string text = string.Format(Resources.Exporters.Eml.CancelledCompleted01, alreadyDone, totalCount);
                    int progress = (int)Math.Min(alreadyDone * 100 / totalCount, 100);
                    worker.ReportProgress(progress, text);
                }
            }
            catch (Exception ex)
            {
                // Any other exception from any folder, including one from writing a single mail,
                // stops the whole export after the message box.
                e.Cancel = true;
                Common.UI.MessageBox.Show(string.Format(Resources.Exporters.Eml.AnErrorOccurredDuringTheExport0, ex.Message),
                    Resources.Exporters.Eml.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ExportFolder(BackgroundWorker worker, Folder folder, CancellationToken cancellationToken)
        {
            using (var prefetchComplete = new ManualResetEventSlim())
            {
                bool eventDisposed = false;
                try
                {
                    // The batch size grows with the total: 250 mails give batches of 10, and 50
                    // mails give batches of 1.
                    int maxPrefetch;
                    if (totalCount >= 500) maxPrefetch = 100;
                    else if (totalCount >= 100) maxPrefetch = 10;
                    else maxPrefetch = 1;

                    var itemsToExport = new List<MailItem>();
                    var itemsForPrefetch = new List<MailItem>();

                    foreach (var item in folder.MailItems)
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        // Collect items already downloaded locally
                        if (item.DataObject.DownloadState == RenriVel.Storage.Mail.MailDownloadState.FullyDownloaded)
                        {
                            itemsToExport.Add(item);
                        }
                        else
                        {
                            itemsForPrefetch.Add(item);
                        }

                        // Batch is ready
                        if (itemsToExport.Count + itemsForPrefetch.Count < maxPrefetch) continue;

                        // Only starts the prefetch; the wait happens later, so the downloaded
                        // mails are written while the prefetch runs.
                        PrefetchAndWait(ref itemsForPrefetch);

                        // Write already downloaded mails
                        foreach (var mailItem in itemsToExport)
                        {
                            ExportWorker(mailItem);
                        }

                        // Throws OperationCanceledException if cancelled, which ImportDataWorker
                        // turns into a cancelled result.
                        prefetchComplete.Wait(cancellationToken);

                        // Write prefetchedItems items
                        foreach (var prefetched in itemsForPrefetch)
                        {
                            ExportWorker(prefetched);
                        }

                        itemsToExport.Clear();
                        itemsForPrefetch.Clear();

                        ReportFolderProgress(folder, worker);
                    }

                    // Last incomplete batch
                    if (itemsToExport.Count + itemsForPrefetch.Count > 0)
                    {
                        PrefetchAndWait(ref itemsForPrefetch);

                        // Write already downloaded mails
                        foreach (var mailItem in itemsToExport)
                        {
                            ExportWorker(mailItem);
                        }

                        prefetchComplete.Wait(cancellationToken);

                        // Write prefetchedItems items
                        foreach (var prefetched in itemsForPrefetch)
                        {
                            ExportWorker(prefetched);
                        }

                        ReportFolderProgress(folder, worker);
                    }
                }
                finally
                {
                    // Completion callbacks check this flag under the same lock, so none sets the
                    // event after it is disposed.
                    lock (prefetchComplete)
                    {
                        eventDisposed = true;
                    }
                }

                void ReportFolderProgress(Folder folder, BackgroundWorker worker)
                {
                    string text = string.Format(Resources.Exporters.Eml.ExportingFolder0Completed12,
                        folder.DisplayPath, alreadyDone, totalCount);
                    int progress = (int)Math.Min(alreadyDone * 100 / totalCount, 100);
                    worker.ReportProgress(progress, text);
                }

                // Writes one mail and counts it in alreadyDone. A mail that is not downloaded is
                // counted as done too, unless the user answers No. Other exceptions are not caught
                // here, so they skip the count and end the export.
                void ExportWorker(MailItem item)
                {
                    try
                    {
                        if (destDirectory != null)
                        {
                            string destPath = ExportUtils.CreateDirectoryForFolder(folder, destDirectory);
                            string fileName = CommonOperations.GenerateFileName(item);
                            // The unique name keeps mails with the same generated file name from
                            // overwriting each other; FileMode.Create would replace an existing
                            // file.
                            string path = PathUtils.GenerateUnique(destPath, fileName);
                            using (var stream = File.Open(Path.Combine(destPath, path), FileMode.Create,
                                FileAccess.Write))
                            using (var itemStream = new Mail.MailView(item).Stream)
                            {
                                Utils.Utils.CopyStream(itemStream, stream);
                            }
                        }
                        else if (dataFileAccount != null)
                        {
                            Folder dataFile = GetDataFileFolder(folder.Account.Configuration.AccountName, folder.DisplayPathWithoutRoot);
                            // A null folder means nothing is added, but the mail is still counted
                            // as done.
                            dataFile?.MailItems.Add(new MailItem(item), cancellationToken);
                        }
                    }
                    catch (NotDownloadedException)
                    {
                        notDownloaded++;
                        if (skipNotDownloaded)
                        {
                            // No confirmation needed
                        }
                        else
                        {
                            // Asked only until the user answers Yes once. No cancels the whole
                            // export through the OperationCanceledException handler in
                            // ImportDataWorker, and that mail is not counted.
                            if (Common.UI.MessageBox.Show(string.Format(Resources.Exporters.Eml.NotDownloaded, item.Envelope.Subject), Resources.Exporters.Eml.NotDownloadedCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                            {
                                throw new OperationCanceledException();
                            }
                            else
                            {
                                skipNotDownloaded = true;
                            }
                        }
                    }
                    // Count both success && error
                    alreadyDone++;
                }

                // Resets the event before starting the prefetch, so a Set from an earlier batch
                // cannot let the next Wait pass early. An empty list sets the event at once,
                // because no mail needs downloading.
                void PrefetchAndWait(ref List<MailItem> itemsForPrefetch)
                {
                    prefetchComplete.Reset();
                    if (itemsForPrefetch.Count == 0)
                        prefetchComplete.Set();

                    void CompleteAction(CompletionEventArgs e)
                    {
                        lock (prefetchComplete)
                        {
                            if (!eventDisposed)
                                prefetchComplete.Set();
                        }
                    }
                    // CompleteAction sets the event when the prefetch finishes, which releases the
                    // caller's Wait.
                    folder.MailItems.Prefetch(itemsForPrefetch, PrefetchType.BodyAndAttachments, SynchronizationPriority.Background,
                        CompleteAction);
                }
            }
        }

        /// <summary>
        /// Returns null when there is no data file account or it has no account folder. Otherwise
        /// it walks down the hierarchy, calling CreateFolder for each level, and returns the
        /// deepest folder.
        /// </summary>
        private Folder GetDataFileFolder(string accountName, string displayPathWithoutRoot)
        {
            if (dataFileAccount == null)
                return null;

            // Create a predictable hierarchy: Export -> {AccountName} -> {SubPath} e.g. Export -> user@example.com -> Inbox/Archive/2008
            Folder folder = dataFileAccount.FolderCache.AccountFolder;
            if (folder == null)
                return null;

            // A null export folder name falls back to "Export".
            folder = folder.CreateFolder(FolderType.Mail, exportFolderName ?? "Export");
            folder = folder.CreateFolder(FolderType.Mail, accountName);
            // The path is split on the delimiter of the account-name folder, and empty segments
            // are dropped.
            foreach (string subStr in displayPathWithoutRoot.Split(folder.Delimiter, StringSplitOptions.RemoveEmptyEntries))
                folder = folder.CreateFolder(FolderType.Mail, subStr);
            return folder;
        }

        public string Name => Resources.Exporters.Eml.ExportingToFolder;

        /// <summary>
        /// Releases the data file account if one was created; it is null in directory mode.
        /// </summary>
        public void Dispose()
        {
            dataFileAccount?.Dispose();
        }
    }
}
