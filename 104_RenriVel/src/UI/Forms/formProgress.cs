/*
 * Shows a modal progress dialog around a background job. The job is either a synchronous
 * DoWorkHandler run on a BackgroundWorker or an async DoWorkAsyncHandler started through the form.
 * Both paths send progress to worker_ProgressChanged and completion to worker_RunWorkerCompleted,
 * which sets doneEvent, records cancellation and can close the form. The work starts in Load, or
 * earlier in ShowDialogWithDelay, which pumps messages and shows the dialog only if the job
 * outlasts the delay. The Cancel button and form closing both go through Stop, which signals
 * cancellation and pumps messages until completion has been handled.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.ErrorReporter;
using RenriVel.Resources;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using MessageBox = RenriVel.Common.UI.MessageBox;
using Timer = System.Windows.Forms.Timer;

namespace RenriVel.UI.Forms
{
    public partial class formProgress : BorderlessBaseForm
    {
        private readonly BackgroundWorker worker;
        private readonly DoWorkAsyncHandler doWorkAsyncHandler;
        /// <summary>
        /// Set once completion has been handled on the form. The wait loops in ShowDialogWithDelay
        /// and Stop poll it, and DoWorkAsync checks it before reporting completion.
        /// </summary>
        private readonly ManualResetEventSlim doneEvent = new ManualResetEventSlim();
        /// <summary>
        /// Shared by both work paths; Stop cancels it.
        /// </summary>
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        private readonly bool autoClose;

        /// <summary>
        /// Copied from the completion args. It ends the wait loops and is exposed through
        /// Cancelled.
        /// </summary>
        private bool cancelled;
        /// <summary>
        /// Becomes true at the end of Load, so SizeChanged resizes the form only after that point.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Tells Load that ShowDialogWithDelay has already started the work, so Load must not start
        /// it a second time.
        /// </summary>
        private bool delayed;

        private formProgress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Synchronous job with a determinate bar, the default label text and a visible Cancel
        /// button.
        /// </summary>
        public formProgress(string title, DoWorkHandler workHandler, bool autoClose)
            : this(title, null, workHandler, true, autoClose, true)
        {
        }

        public formProgress(string title, string text, DoWorkHandler workHandler, bool deterministicProgress, bool autoClose, bool showCancelButton)
            : this()
        {
            Text = title;
            if (text != null)
                labelPreparing.Text = text;

            controlWaiting.Visible = !deterministicProgress;
            progressBar1.Visible = deterministicProgress;
            buttonCancel.Visible = showCancelButton;

            worker = new BackgroundWorker();
            worker.DoWork += (sender, e) =>
            {
                // The thread that runs DoWork takes the application's chosen UI culture, so text
                // the handler produces matches the dialog's language.
                Thread.CurrentThread.CurrentUICulture = CultureChanger.Instance.CurrentCulture;
                workHandler(this, (BackgroundWorker)sender, e, cancellationTokenSource.Token);
            };
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            this.autoClose = autoClose;

            labelBored.Visible = false;
            UpdateFormSize();
        }

        public formProgress(string title, DoWorkAsyncHandler workHandler, bool autoClose)
            : this(title, null, workHandler, true, autoClose, true)
        {
        }

        public formProgress(string title, string text, DoWorkAsyncHandler workHandler, bool deterministicProgress, bool autoClose, bool showCancelButton)
            : this()
        {
            Text = title;
            if (text != null)
                labelPreparing.Text = text;

            controlWaiting.Visible = !deterministicProgress;
            progressBar1.Visible = deterministicProgress;
            buttonCancel.Visible = showCancelButton;

            doWorkAsyncHandler = workHandler;
            this.autoClose = autoClose;

            labelBored.Visible = false;
        }

        public void SetDeterministicProgress(bool deterministicProgress)
        {
            controlWaiting.Visible = !deterministicProgress;
            progressBar1.Visible = deterministicProgress;
        }

        private void UpdateFormSize()
        {
            // Keeps the width and fits the height to the panel plus vertical padding. For example,
            // a 120 px panel with 10 px top and bottom padding gives a client height of 140.
            ClientSize = new Size(ClientSize.Width, tableLayoutPanel1.Height+Padding.Vertical);
        }

        /// <summary>
        /// Starts the job at once but shows the dialog only if the job is still running after
        /// delayInMilliseconds. Until then the wait cursor is shown and messages are pumped.
        /// </summary>
        public void ShowDialogWithDelay(IWin32Window owner, int delayInMilliseconds)
        {
            delayed = true;
            var originalWaitCursorState = Cursor.Current;
            Application.UseWaitCursor = true;
            Cursor.Current = Cursors.WaitCursor;
            DoWork();
            var t0 = Environment.TickCount;
            var done = false;
            // Polls every 50 ms. The loop ends early on completion, cancellation or disposal, and
            // sets done only when the delay runs out first.
            while (!cancelled && !IsDisposed && !doneEvent.Wait(50))
            {
                Application.DoEvents();
                if (Environment.TickCount - t0 >= delayInMilliseconds)
                {
                    done = true;
                    break;
                }
            }
            Application.UseWaitCursor = false;
            Cursor.Current = originalWaitCursorState;

            // A job that finishes within the delay never shows the dialog.
            if (done && !IsDisposed && !cancelled)
                ShowDialog(owner);
        }

        private void FormProgressLoad(object sender, EventArgs e)
        {
            // With no delayed start, the job begins when the dialog loads.
            if (!delayed)
                DoWork();

            UpdateFormSize();
            loaded = true;
            delayed = false;
        }

        private void DoWork()
        {
            if (worker != null)
            {
                // The handlers are attached before RunWorkerAsync, so no early report or
                // completion is missed.
                void WorkerDoWork()
                {
                    if (Win7TaskbarUtils.IsSupported)
                        Win7TaskbarUtils.ShowProgress(new BackgroundWorkerProgressReporter(worker));
                    worker.ProgressChanged += worker_ProgressChanged;
                    worker.RunWorkerCompleted += worker_RunWorkerCompleted;
                    worker.RunWorkerAsync();
                }

                WorkerDoWork();
            }
            else if (doWorkAsyncHandler != null)
            {
                var progressReporter = new AsyncProgressReporter(this);
                var token = cancellationTokenSource.Token;

                async Task DoWorkAsync()
                {
                    // A failure counts as cancelled only if this form's token was cancelled and
                    // the exception, or its inner exception, is an OperationCanceledException. Any
                    // other exception is reported as an error.
                    try
                    {
                        await doWorkAsyncHandler(this, progressReporter, token);
                        // If completion was already handled, nothing is reported, so the form
                        // processes only one completion.
                        if (doneEvent.IsSet)
                            return;
                        progressReporter.ReportCompleted();
                    }
                    catch (Exception ex) when(token.IsCancellationRequested && (ex is OperationCanceledException || ex.InnerException is OperationCanceledException))
                    {
                        if (doneEvent.IsSet)
                            return;
                        progressReporter.ReportCompleted(null, null, true);
                    }
                    catch (Exception ex)
                    {
                        if (doneEvent.IsSet)
                            return;
                        progressReporter.ReportCompleted(null, ex, false);
                    }
                }

                if (Win7TaskbarUtils.IsSupported)
                    Win7TaskbarUtils.ShowProgress(progressReporter);
                progressReporter.ProgressChanged += worker_ProgressChanged;
                progressReporter.Completed += worker_RunWorkerCompleted;

                // The task yields and then hands DoWorkAsync to Marshalling.SafeBeginInvoke on
                // this form, so the async handler is not started inline from DoWork.
                Task.Run(async () =>
                {
                    await Task.Yield();
                    Marshalling.SafeBeginInvoke<Task>(this, DoWorkAsync);
                });
            }
        }

        private void Stop()
        {
            if (!IsDisposed && !doneEvent.IsSet)
            {
                // Both signals are sent because only one of worker or doWorkAsyncHandler is set.
                cancellationTokenSource.CancelSafely();
                worker?.CancelAsync();

                // Wait synchronously to cancel as we have no idea when we get disposed after this method
                while (!cancelled && !IsDisposed && !doneEvent.Wait(100))
                    Application.DoEvents();
            }
        }

        private void Button1Click(object sender, EventArgs e)
        {
            // Disabled against repeated clicks while Stop waits; completion enables it again as an
            // OK button.
            buttonCancel.Enabled = false;
            Stop();
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Marshalling.SafeBeginInvoke(this, () =>
            {
                // A percentage of -1 carries an error message in UserState. It is shown in a
                // message box instead of moving the bar.
                if (e.ProgressPercentage == -1)
                {
                    MessageBox.Show(IsDisposed ? null : this, (string)e.UserState,
                        Resources.UI.Mail.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                var progress = e.ProgressPercentage;
                // The value is clamped because ProgressBar.Value throws outside its range. For
                // example, 150 with Maximum 100 becomes 100.
                if (progress < progressBar1.Minimum)
                    progress = progressBar1.Minimum;
                else if (progress > progressBar1.Maximum)
                    progress = progressBar1.Maximum;
                progressBar1.Value = progress;
                var userState = e.UserState as string;
                if (userState != null)
                    labelPreparing.Text = userState;
            });
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Marshalling.SafeBeginInvoke(this, () =>
            {
                progressBar1.Value = 100;
                buttonCancel.Enabled = true;
                // The Cancel button becomes an OK button that closes with DialogResult.OK, so a
                // dialog without autoClose waits for the user.
                buttonCancel.Text = Resources.UI.Forms.Ok;
                buttonCancel.DialogResult = DialogResult.OK;
                if (e.Error != null)
                {
                    labelPreparing.Text = string.Format(Resources.UI.Forms.OperationFailed_0, e.Error.Message);
                    Trace.WriteLine($"FormProgress Worker Exception:\n{e.Error.ToString()}");
                    // The current stack is attached before the silent report, so the report shows
                    // where completion was handled.
                    e.Error.Data["CallStack"] = new StackTrace().ToString();
                    Program.ErrorReporterFactory.Create().ReportException(e.Error, ReporterMode.Silent);
                }

                // doneEvent is set before Close, so the Stop call triggered by FormClosing finds
                // the job finished and returns at once.
                doneEvent.Set();
                cancelled = e.Cancelled;
                if (autoClose)
                    Close();
            });
        }

        private void FormImportProgressFormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing while the job is still running cancels it and blocks until completion is
            // handled.
            Stop();
        }

        public bool Cancelled => cancelled;

        /// <summary>
        /// Turns the async handler's IProgressReporter calls into the same ProgressChanged and
        /// RunWorkerCompleted event types that BackgroundWorker raises, posting each event through
        /// the form.
        /// </summary>
        private sealed class AsyncProgressReporter : IProgressReporter
        {
            private readonly formProgress form;
            private int lastProgress;
            private object lastUserState;

            public AsyncProgressReporter(formProgress form)
            {
                this.form = form;
            }

            public event ProgressChangedEventHandler ProgressChanged;
            public event RunWorkerCompletedEventHandler Completed;

            public void ReportProgress(int percentage)
            {
                ReportProgress(percentage, null);
            }

            public void ReportProgress(int percentage, object userState)
            {
                // Drops repeated reports: 40 twice with the same state raises one event. An
                // initial 0 with null state matches the starting values and is also dropped.
                if (percentage == lastProgress && Equals(userState, lastUserState))
                    return;
                // Percentages of zero or below are forwarded but not remembered, so a -1 error
                // report never becomes the value that later reports are compared with.
                if (percentage > 0)
                    lastProgress = percentage;
                lastUserState = userState;

                Marshalling.SafeBeginInvoke(form, () =>
                {
                    ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(percentage, userState));
                });
            }

            public void ReportCompleted()
            {
                ReportCompleted(null, null, false);
            }

            public void ReportCompleted(object result, Exception error, bool cancelled)
            {
                Marshalling.SafeBeginInvoke(form, () =>
                {
                    Completed?.Invoke(this, new RunWorkerCompletedEventArgs(result, error, cancelled));
                });
            }
        }

        public delegate void DoWorkHandler(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e, CancellationToken cancellationToken);

        public delegate Task DoWorkAsyncHandler(IWin32Window owner, IProgressReporter progressReporter, CancellationToken cancellationToken);

        private void labelBored_Click(object sender, EventArgs e)
        {
            // Clicking the label swaps it for the game, refits the form and starts a new game.
            labelBored.Visible = false;
            mineSweeperControl1.Visible = true;
            UpdateFormSize();
            mineSweeperControl1.NewGame();
        }

        private void tableLayoutPanel1_SizeChanged(object sender, EventArgs e)
        {
            // Before Load, panel size changes are ignored; afterwards the form follows the panel's
            // height.
            if (loaded)
                UpdateFormSize();
        }
    }
}
