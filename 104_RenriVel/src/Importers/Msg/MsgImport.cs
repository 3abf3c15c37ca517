/*
 * Imports Outlook .msg messages into a mail folder on a BackgroundWorker thread, from either file
 * paths or already-open streams. ImportDataWorker picks whichever source the constructor stored,
 * and ImportFiles or ImportStreams pass each message to ImportFromStream. ImportFromStream parses
 * the message, adds it to the folder and reports a percentage together with an items-per-second
 * rate. That rate is kept in static fields shared by every instance and reset at the start of each
 * ImportDataWorker run.
 */
using System;
using System.Collections.Generic;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using System.IO;



using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Experimental.IO;

namespace RenriVel.Importers.Msg
{
    /// <summary>
    /// Outlook message import.
    /// </summary>
    internal class MsgImport : IImporterJob
    {
        /// <summary>
        /// totalCount and alreadyDone are passed by ref into the static import methods, so
        /// ImportFromStream advances alreadyDone and reads totalCount to work out the percentage.
        /// </summary>
        private int totalCount;
        private int alreadyDone;
        /// <summary>
        /// Static snapshot from the last rate calculation: the item count, the tick count, and the
        /// rate reported until the next recalculation. These are static because ImportFromStream is
        /// static.
        /// </summary>
        private static int lastDone;
        private static long lastTime;
        private static float lastSpeed;

        /// <summary>
        /// Only one of files and streams is set, depending on which constructor ran; the other
        /// stays null.
        /// </summary>
        private string[] files;
        private Stream[] streams;

        private RenriVel.Storage.Application.Folder destinationFolder;
        private bool importedToLocalFolders;
        /// <summary>
        /// Computed once at construction and copied into importedToLocalFolders after a run in
        /// which no exception escapes.
        /// </summary>
        private bool targetFolderIsInLocalFolders;


        /// <summary>
        /// Gets import job name.
        /// </summary>
        public string Name
        {
            get { return RenriVel.Resources.Importers.Msg.ImportingOutlookMessages; }
        }

        /// <summary>
        /// Gets if some emails were imported to the local folders.
        /// </summary>
        public bool ImportedToLocalFolders
        { 
            get { return importedToLocalFolders; } 
        }


        /// <summary>
        /// Create an instance of the <see langword="MsgImport"/> class.
        /// </summary>
        /// <param name="files"></param>
        /// <param name="destinationFolder"></param>
        public MsgImport(IEnumerable<string> files, RenriVel.Storage.Application.Folder destinationFolder)
        {
            // Copying into an array enumerates the input once, here, and gives the Length used as
            // the total.
            this.files = new List<string>(files).ToArray();
            this.destinationFolder = destinationFolder;

            targetFolderIsInLocalFolders = ImportUtils.IsInLocalFolders(destinationFolder);
        }

        /// <summary>
        /// Create an instance of the <see langword="MsgImport"/> class.
        /// </summary>
        /// <param name="streams"></param>
        /// <param name="destinationFolder"></param>
        public MsgImport(IEnumerable<Stream> streams, RenriVel.Storage.Application.Folder destinationFolder)
        {
            // The streams are stored as given and are not disposed anywhere in this class, so
            // their supplier keeps ownership.
            this.streams = new List<Stream>(streams).ToArray();
            this.destinationFolder = destinationFolder;

            targetFolderIsInLocalFolders = ImportUtils.IsInLocalFolders(destinationFolder);
        }


        /// <summary>
        /// Counts matches by enumerating them all; a folder with no .msg files gives 0.
        /// </summary>
        private int CalculateTotalCount(string path)
        {
            int totalCount = 0;

            foreach (var file in LongPathDirectory.EnumerateFiles(path, "*.msg"))
            {
                totalCount++;
            }

            return totalCount;
        }

        #region IImporterJob Members

        /// <summary>
        /// Main worker method.
        /// </summary>
        /// <param name="owner">Handle to the window that receives job data.</param>
        /// <param name="worker">Worker which reports the progress.</param>
        /// <param name="e">Job arguments.</param>
        public void ImportDataWorker(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Resetting the shared rate state makes speed measurement start from this run rather
            // than from an earlier job.
            lastTime = DateTime.Now.Ticks;
            lastDone = 0;
            lastSpeed = 0f;

            try
            {
                // Files take precedence. If neither source is set, nothing is imported and
                // completion is still reported.
                if (files != null)
                {
                    totalCount = files.Length;

                    // The import methods return false only when cancellation is pending, so
                    // e.Cancel reflects a user cancel. Passing null as baseFolder leaves the
                    // folder part of the progress text empty.
                    e.Cancel = !ImportFiles(worker, files, null, destinationFolder, ref alreadyDone, ref totalCount);
                }
                else if (streams != null)
                {
                    totalCount = streams.Length;

                    e.Cancel = !ImportStreams(worker, streams, null, destinationFolder, ref alreadyDone, ref totalCount);
                }

                // Reached whenever no exception escaped, including after a cancelled run.
                if (targetFolderIsInLocalFolders)
                { importedToLocalFolders = true; }
            }
            catch (Exception ex)
            {
                // An exception stops the rest of the batch; messages already added remain in the
                // folder.
                e.Cancel = true;
                RenriVel.Common.UI.MessageBox.Show(Resources.Importers.Eml.AnErrorOccurredDuringThe + ex.Message, Resources.Importers.Eml.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs in every outcome, so the progress display always ends at 100.
            worker.ReportProgress(100, Resources.Importers.Eml.Completed);
        }

        #endregion


        private static bool ImportFiles(BackgroundWorker worker, IEnumerable<string> files, string baseFolder, Storage.Application.Folder mailFolder, ref int alreadyDone, ref int totalCount)
        {
            foreach (string filePath in files)
            {
                // Each file is opened read-only with shared reading and closed before the
                // cancellation check and before the next file.
                using (var stream = LongPathFile.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    ImportFromStream(worker, stream, baseFolder, mailFolder, ref alreadyDone, ref totalCount);
                }

                // Cancellation is checked only between messages, so the current message is always
                // fully added first.
                if (worker.CancellationPending)
                { return false; }
            }

            return true;
        }

        private static bool ImportStreams(BackgroundWorker worker, IEnumerable<Stream> streams, string baseFolder, Storage.Application.Folder mailFolder, ref int alreadyDone, ref int totalCount)
        {
            foreach (var stream in streams)
            {
                ImportFromStream(worker, stream, baseFolder, mailFolder, ref alreadyDone, ref totalCount);

                if (worker.CancellationPending)
                { return false; }
            }

            return true;
        }

        private static void ImportFromStream(BackgroundWorker worker, Stream stream, string baseFolder, Storage.Application.Folder mailFolder, ref int alreadyDone, ref int totalCount)
        {
            string category = null;

            // When the folder carries a category name, the message goes to the account's Inbox
            // instead and is tagged with that category.
            if (mailFolder.AssociatedCategoryName != null)
            {
                category = mailFolder.AssociatedCategoryName;
                /* The Inbox folder is not necessarily the root folder */
                mailFolder = mailFolder.Account.GetSpecialFolder(SpecialFolderType.Inbox, false);
            }

            var msgParser = new MsgParser(stream);
            var message = new MailItem(msgParser, msgParser.Envelope.OriginationDate);

            // The category is added only if the parsed message does not already list it, so it
            // never appears twice.
            if (category != null && !message.CategoryNames.Contains(category))
            { message.CategoryNames.Add(category); }

            mailFolder.MailItems.Add(message);

            alreadyDone++;

            // Only recalculate speed after at least 0.5s for better accuracy
            if (DateTime.Now.Ticks - lastTime > 0.5 * TimeSpan.TicksPerSecond)
            {
                // Example: 40 items done since the last sample over 2 seconds gives 20 per second.
                // Between samples, the previous rate is shown again.
                lastSpeed = (float)(alreadyDone - lastDone) / ((DateTime.Now.Ticks - lastTime) / (float)TimeSpan.TicksPerSecond);
                lastTime = DateTime.Now.Ticks;
                lastDone = alreadyDone;
            }

            string message2 = string.Format(Resources.Importers.Eml.ImportingFolder0Completed123, baseFolder ?? string.Empty, alreadyDone.ToString(), totalCount.ToString(), lastSpeed);
            // Example: 3 of 8 done gives (int)37.5 = 37. Math.Min caps the value at 100 if
            // alreadyDone ever exceeds totalCount.
            int progress = Math.Min((int)((float)alreadyDone / totalCount * 100), 100);

            worker.ReportProgress(progress, message2);
        }

        private bool ImportFolder(BackgroundWorker worker, string folder, string baseFolder, Storage.Application.Folder mailFolder)
        {
            // Adds to the instance's running alreadyDone but leaves totalCount unchanged.
            // CalculateTotalCount counts the same *.msg pattern and can supply that total.
            return ImportFiles(worker, LongPathDirectory.EnumerateFiles(folder, "*.msg"), baseFolder, mailFolder, ref alreadyDone, ref totalCount);
        }
    }
}
