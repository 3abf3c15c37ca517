/*
 * Runs one or more importers, each paired with an import target, as a single job on a
 * BackgroundWorker. ImportDataWorker is the DoWork body: it hands every importer a shared
 * ImporterJobProgress, wrapped in an ImportProgressChain when there are several, so the progress
 * sent to the worker covers the whole job. Warnings collect in a capped text log that is shown in
 * a message box after all importers finish. Cancellation and failures set the Cancel flag on the
 * DoWork arguments instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using RenriVel.Storage.Application;
using RenriVel.Import;
using RenriVel.Common.UI;
using RenriVel.Import.Thunderbird;
using RenriVel.Import.GalleFen;
using RenriVel.Resources.UI;
using System.Diagnostics;
using RenriVel.Logging;

namespace RenriVel.UI.Importers
{
    class ImporterJob
    {
        /// <summary>
        /// Importer/target pairs kept in the order they were added, which is also the order they
        /// run; duplicate pairs are kept.
        /// </summary>
        readonly IList<KeyValuePair<Importer, IImportTarget>> importers;
        readonly string name;
        
        public ImporterJob(string name)
        {
            this.name = name;
            importers = new List<KeyValuePair<Importer, IImportTarget>>();
        }
        
        public ImporterJob(string name, Importer importer, IImportTarget target)
        {
            this.name = name;
            importers = new List<KeyValuePair<Importer, IImportTarget>>();
            importers.Add(new KeyValuePair<Importer, IImportTarget>(importer, target));
        }

        public void Add(Importer importer, IImportTarget target)
        {
            importers.Add(new KeyValuePair<Importer, IImportTarget>(importer, target));
        }

        /// <summary>
        /// True as soon as any pair has a non-null target whose Inbox target folder belongs to the
        /// fallback mail account; an empty job gives false.
        /// </summary>
        public bool ImportedToLocalFolders
        {
            get
            {
                foreach (var keyValuePair in importers)
                {
                    if (!ImportTarget.IsNull(keyValuePair.Value))
                    {
                        var folder = keyValuePair.Value.GetTargetFolder(SpecialFolderType.Inbox);
                        if (folder != null && folder.Account == Program.AccountManager.FallbackMailAccount)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// The first importer added, or null when the job has none.
        /// </summary>
        public Importer Importer
        {
            get
            {
                if (importers.Count > 0)
                {
                    return importers[0].Key;
                }
                return null;
            }
        }
        
        /// <summary>
        /// Message boxes are not shown directly from here but go through Marshalling.SafeInvoke
        /// with Marshalling.InvokeForm.
        /// </summary>
        public void ImportDataWorker(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e, CancellationToken cancellationToken)
        {
            try
            {
                var ipw = new ImporterJobProgress(owner, worker);
                // A lone importer reports straight to ipw, so its own counts set the percentage.
                if (importers.Count == 1)
                {
                    importers[0].Key.Import(cancellationToken, importers[0].Value, ipw);
                }
                else
                {
                    long alreadyDone = 0;
                    // Estimates are summed first so that each importer's progress can be scaled
                    // into the whole job. With estimates of 100 and 300, grandTotal is 400 and the
                    // second importer starts at alreadyDone 100, so its progress begins after the
                    // first quarter.
                    long grandTotal = importers.Select(i => i.Key).Sum(i => i.GetCountEstimate());
                    foreach (var i in importers)
                    {
                        // Cancellation is checked between importers; within a single importer it
                        // is left to that importer, which receives the token.
                        cancellationToken.ThrowIfCancellationRequested();
                        long total = i.Key.GetCountEstimate();
                        i.Key.Import(cancellationToken, i.Value, new ImportProgressChain(ipw, alreadyDone, grandTotal, total));
                        // Advances by the estimate rather than by what was actually imported.
                        alreadyDone += total;
                    }
                }

                // Read only after every importer has finished, so the warnings from all of them
                // appear in one message box, shown only when at least one warning was logged.
                var errLog = ipw.ErrorLog;
                if (errLog.Length > 0)
                {
                    Marshalling.SafeInvoke(Marshalling.InvokeForm, () => RenriVel.Common.UI.MessageBox.Show(owner, errLog.ToString(), RenriVel.Resources.UI.Forms.ErrorsImport, MessageBoxButtons.OK, MessageBoxIcon.Information));
                }

                // Reached only when no exception was thrown, so the 100 percent report never
                // follows a cancel or a failure.
                worker.ReportProgress(100, RenriVel.Resources.UI.Forms.Completed);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is not treated as an error: no message is shown, only the Cancel
                // flag is set.
                e.Cancel = true;
            }
            catch (Exception ex)
            {
                // Traced with the job name as the category when the import switch is verbose; the
                // user sees only ex.Message.
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, ex.ToString(), Name);
                e.Cancel = true;
                Marshalling.SafeInvoke(Marshalling.InvokeForm, () => RenriVel.Common.UI.MessageBox.Show(owner, string.Format(RenriVel.Resources.UI.Forms.ErrorWhenPreparingImport, ex.Message), RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error));
            }
        }

        public class ImporterJobProgress : IImportProgress
        {
            /// <summary>
            /// Caps for the log: file paths longer than 100 characters are cut to their last 100,
            /// and logging stops once 30 rows have been counted.
            /// </summary>
            static readonly int ERROR_MAX_WIDTH = 100;
            static readonly int ERROR_MAX_ROWS = 30;

            /// <summary>
            /// Counts both file header lines and warning lines; once errorFull is set, later
            /// warnings are dropped.
            /// </summary>
            int errorRows;
            bool errorFull;
            readonly StringBuilder errorLog = new StringBuilder();
            readonly IWin32Window owner;
            readonly BackgroundWorker worker;
            /// <summary>
            /// Full path of the file whose header was written last. It is stored before any
            /// shortening, so later comparisons use the full path.
            /// </summary>
            string errorFile = string.Empty;
            string lastCustomMessage = string.Empty;
            int lastProgress;

            public ImporterJobProgress(IWin32Window owner, BackgroundWorker backgroundWorker)
            {
                this.owner = owner;
                this.worker = backgroundWorker;
                // Starts at -1 so that a first report of 0 percent still counts as a change and is
                // sent.
                this.lastProgress = -1;
            }

            public object DialogOwner
            {
                get { return owner; }
            }

            /// <summary>
            /// A header is written only when the file differs from the previous warning's file, so
            /// consecutive warnings for one file share a header. A first warning for a new file
            /// adds two rows, header and message; after 15 files with one warning each the count
            /// reaches 30, an abbreviation line is appended and later warnings are ignored.
            /// </summary>
            public void LogWarning(string file, string message)
            {
                if (!errorFull)
                {
                    if (!file.Equals(errorFile))
                    {
                        errorFile = file;
                        if (file.Length > ERROR_MAX_WIDTH)
                        {
                            file = Resources.UI.Forms.Abbreviation + file.Substring(file.Length - ERROR_MAX_WIDTH);
                        }
                        errorLog.AppendLine(string.Format(Resources.UI.Forms.LogFile, file));
                        errorRows++;
                    }
                    errorRows++;
                    errorLog.AppendLine("  " + string.Format(Resources.UI.Forms.LogRow, message));
                    if (errorRows >= ERROR_MAX_ROWS)
                    {
                        errorLog.AppendLine(Resources.UI.Forms.Abbreviation);
                        errorFull = true;
                    }
                }
            }

            public void Report(long alreadyDone, long total, string customMessage)
            {
                // The percentage is truncated and capped at 100; for example, 250 of 1000 gives 25
                // and 1200 of 1000 gives 100.
                int progress = Math.Min((int)(alreadyDone / (float) total * 100.0f), 100);
                // Reports only when the percentage or the message changes, so repeated calls with
                // the same values do not fill the worker's ProgressChanged with identical updates.
                if (progress != this.lastProgress || (customMessage ?? string.Empty) != this.lastCustomMessage)
                {
                    worker.ReportProgress(progress, customMessage);
                    this.lastProgress = progress;
                    // A null message is stored as empty, so null and empty messages count as the same.
                    this.lastCustomMessage = customMessage ?? string.Empty;
                }
            }

            public string ErrorLog
            {
                get { return errorLog.ToString(); }
            }
        }
    }


}
