/*
 * Imports .eml message files into an import target, either by walking a directory (optionally with
 * its subdirectories) or from an explicit list of files with optional per-file flags. Import picks
 * the mode from the constructor that ran and counts the files up front. It then hands them to
 * ImportFiles, which parses each one with ParseMailItem, merges in flags, adds it to a disposable
 * queue from the target and reports progress. Directory mode maps each subdirectory to a nested
 * target folder path, while list mode sends every file to the Inbox queue. The done count and the
 * static speed fields carry across all queues of one run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Import;
using RenriVel.Import.Eml.Resources;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Streams;

namespace RenriVel.Import.Eml
{
    public class EmlImport : Importer
    {
        /// <summary>
        /// The total and done counts are passed by reference into ImportFiles, so each folder's
        /// queue adds to one running count for the whole run.
        /// </summary>
        private long totalCount;
        private long alreadyDone;
        /// <summary>
        /// These are static, so every instance shares them; Import resets all three at its start,
        /// and ImportFiles updates them to compute items per second.
        /// </summary>
        private static long lastDone;
        private static long lastTime;
        private static float lastSpeed;

        private string path;
        private string[] files;
        /// <summary>
        /// Only the dictionary constructor sets this; ImportFiles looks up each file path in it and
        /// ORs any flags found into the parsed item.
        /// </summary>
        private Dictionary<string, MailFlags> filesWithFlags;

        private bool includeSubfolders;

        /// <summary>
        /// Directory mode leaves files null, so Import takes the folder path.
        /// </summary>
        public EmlImport(
            string path,
            bool includeSubfolders)
        {
            this.path = path;
            this.includeSubfolders = includeSubfolders;
        }

        public EmlImport(IEnumerable<string> files)
        {
            this.files = new List<string>(files).ToArray();
        }

        /// <summary>
        /// The keys become the file list, and ImportFiles later finds flags with TryGetValue on
        /// those same path strings.
        /// </summary>
        public EmlImport(Dictionary<string, MailFlags> filesWithFlags)
        {
            files = filesWithFlags.Keys.ToArray();
            this.filesWithFlags = filesWithFlags;
        }

        /// <summary>
        /// Counts .eml files with the same enumeration ImportFolder uses, including subdirectories
        /// when includeSubfolders is set, so the reported total matches the files later imported.
        /// </summary>
        private int CalculateTotalCount(string path)
        {
            int c = 0;

            if (includeSubfolders)
            {
                foreach (string dir in Directory.EnumerateDirectories(path, "*"))
                {
                    c += CalculateTotalCount(dir);
                }
            }

            foreach (string dir in Directory.EnumerateFiles(path, "*.eml"))
            {
                c++;
            }

            return c;
        }

        public override void Import(
            CancellationToken cancellationToken,
            IImportTarget target,
            IImportProgress progress)
        {
            // Resets the shared speed state so that the first speed sample measures from the start
            // of this run.
            lastTime = DateTime.Now.Ticks;
            lastDone = 0;
            lastSpeed = 0;

            // A path takes priority over a file list; if neither is set, nothing is imported.
            if (path != null)
            {
                totalCount = CalculateTotalCount(path);

                // Starts with an empty folder path, so top-level files are queued under an empty
                // path.
                ImportFolder(
                    cancellationToken, progress, path, [], target);
            }
            else if (files != null)
            {
                totalCount = files.Length;

                ImportQueue importQueue = target.GetImportQueue(
                    SpecialFolderType.Inbox);

                // Without a queue the run ends with only a warning and nothing imported.
                if (importQueue == null)
                {
                    progress.LogWarning(string.Empty,
                        Resources.Eml.ErrorFailedToGetMailImportQueue);
                    return;
                }

                using (importQueue)
                {
                    ImportFiles(
                        cancellationToken, progress,
                        files, null, importQueue, ref alreadyDone,
                        ref totalCount);
                }
            }
        }

        /// <summary>
        /// Maps five Mozilla bits to MailFlags and drops every other bit; for example, 0x0005
        /// (HasBeenRead plus Flagged) gives HasBeenRead | Flagged, and MdnReportSent becomes
        /// DispositionNotified.
        /// </summary>
        public static MailFlags MozillaStatusToFlags(MozillaStatus status)
        {
            MailFlags mf = 0;

            if ((status & MozillaStatus.Flagged) != 0)
            {
                mf |= MailFlags.Flagged;
            }

            if ((status & MozillaStatus.Forwarded) != 0)
            {
                mf |= MailFlags.Forwarded;
            }

            if ((status & MozillaStatus.MdnReportSent) != 0)
            {
                mf |= MailFlags.DispositionNotified;
            }

            if ((status & MozillaStatus.HasBeenRead) != 0)
            {
                mf |= MailFlags.HasBeenRead;
            }

            if ((status & MozillaStatus.RepliedTo) != 0)
            {
                mf |= MailFlags.RepliedTo;
            }

            return mf;
        }

        private void ImportFiles(
            CancellationToken cancellationToken,
            IImportProgress progress,
            IEnumerable<string> files,
            string baseFolder,
            ImportQueue importQueue,
            ref long alreadyDone,
            ref long totalCount)
        {

            foreach (string file in files)
            {
                // Exceptions from parsing are not caught here, so one unreadable file ends the
                // import.
                MailItem mailItem = ParseMailItem(file);

                // Not all files have a corresponding flags
                if (filesWithFlags != null
                    && filesWithFlags.TryGetValue(file, out MailFlags flags))
                {
                    // The flags are ORed in, so dictionary flags add to those taken from the
                    // Mozilla headers rather than replacing them.
                    mailItem.Flags |= flags;
                }

                importQueue.Add(mailItem);

                alreadyDone++;

                // Speed is resampled at most every half second: for example, 30 more items over
                // 0.6 s gives 30 / 0.6 = 50 items per second, and between samples the last speed
                // is reported again.
                if ((DateTime.Now.Ticks - lastTime) > TimeSpan.TicksPerSecond / 2)
                {
                    lastSpeed = (alreadyDone - lastDone) /
                        ((DateTime.Now.Ticks - lastTime) /
                            (float)TimeSpan.TicksPerSecond);
                    lastTime = DateTime.Now.Ticks;
                    lastDone = alreadyDone;
                }

                string itemString = string.Format(
                    Resources.Eml.ImportingFolder0Completed123,
                    baseFolder ?? string.Empty,
                    alreadyDone.ToString(),
                    totalCount.ToString(),
                    lastSpeed);

                progress.Report(alreadyDone, totalCount, itemString);

                // Checked only after the item was queued and reported, so a cancelled run still
                // includes the current file.
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new OperationCanceledException();
                }
            }
        }

        public static MailItem ParseMailItem(
            string file)
        {
            // The stream is disposed when parsing returns or throws.
            using (Stream stream = new SharedFileInputStream(file))
            {
                return ParseMailItem(stream);
            }
        }

        public static MailItem ParseMailItem(
            Stream stream)
        {
            MailParser parser = new MailParser(stream);

            // Falls back to the envelope's origination date when no received date can be read.
            if (!parser.TryGetReceivedDate(out DateTime date))
            {
                date = parser.Envelope.OriginationDate;
            }

            MailItem mailItem = new MailItem(parser, date);

            // The header is read as hex without a 0x prefix, so "0005" gives 5; an absent or
            // unparsable header leaves Flags as the MailItem constructor set them.
            if (mailItem.Headers.TryGetValue(
                "X-Mozilla-Status", out string statusString)
                && uint.TryParse(
                    statusString, NumberStyles.HexNumber,
                    CultureInfo.InvariantCulture, out uint status))
            {
                mailItem.Flags |= MozillaStatusToFlags((MozillaStatus)status);
            }

            // X-Mozilla-Status2 goes through the same enum and is ORed in, so bits from both
            // headers combine.
            if (mailItem.Headers.TryGetValue(
                "X-Mozilla-Status2", out string status2String)
                && uint.TryParse(
                    status2String, NumberStyles.HexNumber,
                    CultureInfo.InvariantCulture, out uint status2))
            {
                mailItem.Flags |= MozillaStatusToFlags((MozillaStatus)status2);
            }

            return mailItem;
        }

        private void ImportFolder(
            CancellationToken cancellationToken,
            IImportProgress reportProgress,
            string folder,
            string[] path,
            IImportTarget target)
        {
            // Subfolders are imported before this folder's own files, each with its name appended
            // to the target path, for example Work then Work/Old.
            if (includeSubfolders)
            {
                foreach (string dir in Directory.EnumerateDirectories(folder, "*"))
                {
                    string name = Path.GetFileName(dir);

                    ImportFolder(
                        cancellationToken, reportProgress, dir,
                        [.. path, name], target);
                }
            }

            ImportQueue importQueue = target.GetImportQueue(
                FolderType.Mail, path);

            // A missing queue skips only this folder's files; its subfolders were already imported
            // above.
            if (importQueue == null)
            {
                reportProgress.LogWarning(string.Empty,
                    Resources.Eml.ErrorFailedToGetMailImportQueue);
                return;
            }

            using (importQueue)
            {
                // The path segments joined with '/' form the folder label in progress messages.
                ImportFiles(
                    cancellationToken, reportProgress,
                    Directory.EnumerateFiles(folder, "*.eml"),
                    string.Join("/", path),
                    importQueue, ref alreadyDone,
                    ref totalCount);
            }
        }
    }
}
