/*
 * Runs a two-stage database repair on a worker thread and mirrors its progress in the window.
 * OnShown starts Run on a pool task; Run first runs MissingFilesChecker over a DataStore, then a
 * CheckingProcess that reports back through the IFormCheck methods on the worker thread. Every
 * such report is posted to the UI thread with BeginInvoke. When the task ends, RunEnded records
 * ResultCode on the UI thread. The Cancel button and window closing share one
 * CancellationTokenSource with the worker, and both read the running and closeWhenDone flags.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.DbRepair;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Data;

namespace DbRepair
{
    /// <summary>
    /// The repair tool's window: on showing it moves away the data files of partly present file
    /// groups (MissingFilesChecker), then runs the corruption check and the consistency repair
    /// (CheckingProcess) on a worker thread, showing each stage's outcome. Cancel stops the run;
    /// the window stays open with the outcome until closed, or closes itself in silent mode.
    /// </summary>
    public class FormCheck : Form, IFormCheck, IFormCheckView
    {
        private readonly string databaseDirectory;
        private readonly RepairOptions repairOptions;
        private readonly RenriVel.Storage.Data.CorruptionCheckMode checkMode;
        private readonly bool silent;
        /// <summary>
        /// Cancelled by the Cancel button or by an attempt to close the window; its token is the
        /// one Run and CheckingProcess see.
        /// </summary>
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();

        private readonly Label labelStatus;
        private readonly Label labelFile;
        private readonly ProgressBar progressBar;
        private readonly TextBox textDetails;
        private readonly Button buttonCancel;

        /// <summary>
        /// Set only on the UI thread, in OnShown and RunEnded; it decides whether Cancel and
        /// closing stop the run or close the window.
        /// </summary>
        private bool running;
        /// <summary>
        /// Set when closing is refused during a run, so RunEnded closes the window once the worker
        /// has returned.
        /// </summary>
        private bool closeWhenDone;

        public FormCheck(string databaseDirectory, RepairOptions repairOptions,
            RenriVel.Storage.Data.CorruptionCheckMode checkMode, bool silent)
        {
            this.databaseDirectory = databaseDirectory;
            this.repairOptions = repairOptions;
            this.checkMode = checkMode;
            this.silent = silent;

            this.Font = SystemFonts.MessageBoxFont;
            this.Text = "Database repair";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(480, 260);

            labelStatus = new Label { Location = new Point(12, 12), Size = new Size(456, 20), Text = "Preparing..." };
            labelFile = new Label { Location = new Point(12, 36), Size = new Size(456, 20) };
            // Marquee because no step count is known; RunEnded switches it to a full Blocks bar
            // for every outcome.
            progressBar = new ProgressBar { Location = new Point(12, 62), Size = new Size(456, 18), Style = ProgressBarStyle.Marquee };
            // Stays hidden until ShowFailure puts an exception's text into it.
            textDetails = new TextBox
            {
                Location = new Point(12, 88), Size = new Size(456, 124), Multiline = true, ReadOnly = true,
                ScrollBars = ScrollBars.Vertical, Visible = false,
            };
            buttonCancel = new Button { Location = new Point(393, 224), Size = new Size(75, 24), Text = "Cancel" };
            buttonCancel.Click += ButtonCancel_Click;
            this.Controls.AddRange(new Control[] { labelStatus, labelFile, progressBar, textDetails, buttonCancel });
            // Escape presses this button, so it cancels while running and closes afterwards, just
            // like a click.
            this.CancelButton = buttonCancel;
        }

        /// <summary>
        /// What the run came to; GeneralError until it ends.
        /// </summary>
        public ResultCode ResultCode { get; private set; } = ResultCode.GeneralError;

        /// <summary>
        /// Write-only and touches a control, so it must run on the UI thread;
        /// CorruptionChecker_NewFileIsBeingChecked posts it there.
        /// </summary>
        public string FileBeingCheckedForCorruption
        {
            set => labelFile.Text = value;
        }

        public void ShowWindow()
        {
            Show();
            Activate();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Set before the task starts, so a Cancel click that comes before the worker's first
            // token check is still treated as cancelling.
            running = true;
            var token = cancellation.Token;
            // Run turns its outcomes into a code, and the continuation posts RunEnded with that
            // code to the UI thread.
            Task.Run(() => Run(token)).ContinueWith(task => BeginInvoke(new Action(() => RunEnded(task.Result, token))));
        }

        private ResultCode Run(CancellationToken token)
        {
            try
            {
                SetStatus("Checking for missing data files...");
                // The store is disposed before CheckingProcess is created, so it is not held open
                // during the corruption check.
                using (var dataStore = new DataStore(databaseDirectory, DataStoreOptions.NoCompactor))
                {
                    new MissingFilesChecker(dataStore).CheckMissingFiles();
                }

                // MissingFilesChecker is not given the token, so a cancel during it takes effect
                // only here, between the stages.
                if (token.IsCancellationRequested)
                {
                    return ResultCode.UserCancelled;
                }

                SetStatus("Checking the data files for corruption...");
                bool succeeded;
                using (var process = new CheckingProcess(this, repairOptions, checkMode, databaseDirectory, new NullMailClassifier()))
                {
                    succeeded = process.Check(token);
                }

                // This is tested before the token, so a failing Check during a cancel gives
                // GeneralError rather than UserCancelled.
                if (!succeeded)
                {
                    return ResultCode.GeneralError;
                }

                // Example: if Check returns true but Cancel was pressed meanwhile, the result is
                // UserCancelled.
                return token.IsCancellationRequested ? ResultCode.UserCancelled : ResultCode.Success;
            }
            catch (Exception ex)
            {
                // The failure text is queued to the UI thread, and RunEnded later leaves it in the
                // status label.
                ShowFailure("The repair failed.", ex);
                return ResultCode.GeneralError;
            }
        }

        /// <summary>
        /// Runs on the UI thread after the status posts that Run queued earlier, so it sees their
        /// text. On GeneralError the status label keeps the last message posted, such as a failure
        /// text.
        /// </summary>
        private void RunEnded(ResultCode resultCode, CancellationToken token)
        {
            running = false;
            ResultCode = resultCode;
            progressBar.Style = ProgressBarStyle.Blocks;
            progressBar.Value = progressBar.Maximum;
            labelFile.Text = string.Empty;
            if (resultCode == ResultCode.UserCancelled)
            {
                labelStatus.Text = "The repair was cancelled.";
            }
            else if (resultCode == ResultCode.Success)
            {
                // The last stage's message stays below the outcome.
                labelFile.Text = labelStatus.Text;
                labelStatus.Text = "The repair finished.";
            }

            // running is now false, so the next click or Escape goes to Close in
            // ButtonCancel_Click.
            buttonCancel.Text = "Close";
            buttonCancel.Enabled = true;
            // closeWhenDone means the user already tried to close during the run; this Close
            // succeeds because running is false.
            if (silent || closeWhenDone)
            {
                Close();
            }
        }

        private void ButtonCancel_Click(object? sender, EventArgs e)
        {
            if (running)
            {
                // Disabled so the cancel is requested once; RunEnded enables it again as Close.
                buttonCancel.Enabled = false;
                labelStatus.Text = "Cancelling...";
                cancellation.Cancel();
            }
            else
            {
                Close();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The window waits for the worker, which stops at the next cancellation point.
            if (running)
            {
                // The close is refused for now; RunEnded closes the window after the worker
                // returns.
                e.Cancel = true;
                closeWhenDone = true;
                cancellation.Cancel();
            }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                cancellation.Dispose();
            }
            base.Dispose(disposing);
        }

        public void CorruptionChecker_NewFileIsBeingChecked(object sender, string filename)
        {
            // Called on the worker thread, so the label update is posted to the UI thread.
            BeginInvoke(new Action(() => FileBeingCheckedForCorruption = filename));
        }

        public void CorruptionChecker_RepairStarts(object? sender, EventArgs e)
        {
            SetStatus("Repairing a corrupted data file...");
        }

        public void DisplayCorruptionCheckSucceeded()
        {
            SetStatus("The corruption check finished.");
        }

        public void DisplayCorruptionCheckFailed(Exception ex)
        {
            ShowFailure("The corruption check failed.", ex);
        }

        public void DisplayConsistencyCheckInProgress()
        {
            SetStatus("Checking the consistency of the accounts' data...");
        }

        public void DisplayConsistencyCheckSucceeded(long numberOfChanges)
        {
            SetStatus(string.Format("The consistency check finished; {0} changes were made.", numberOfChanges));
        }

        public void DisplayConsistencyCheckFailed(Exception ex)
        {
            ShowFailure("The consistency check failed.", ex);
        }

        /// <summary>
        /// Posts the text to the UI thread, so worker-thread callbacks can use it. The post needs
        /// the window handle, which exists once the form is shown.
        /// </summary>
        private void SetStatus(string text)
        {
            BeginInvoke(new Action(() => labelStatus.Text = text));
        }

        private void ShowFailure(string text, Exception ex)
        {
            // Posted as one action, so the status label and the details box change together.
            BeginInvoke(new Action(() =>
            {
                labelStatus.Text = text;
                textDetails.Text = ex.ToStringWithData();
                textDetails.Visible = true;
            }));
        }
    }
}
