/*
 * Keeps a log capped at MaxLogEntries and a separate error list, both guarded by one lock, and
 * counts running operations by integer token so that SendingReceiving fires when the first
 * operation starts and SendingReceivingFinished when the last one ends. Every event and window
 * refresh passes through Post, which hands it to the SynchronizationContext captured when the
 * single instance was built. The private operations window rebuilds its list from snapshots of the
 * log or the error list on each update while it is visible.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Commands;

namespace RenriVel.UI
{
    /// <summary>
    /// Status hub of the desktop client: workers, the scheduler and the account manager report
    /// operations, progress, log lines and errors here; the main window and the folder trees listen
    /// to its events. Events are raised on the UI thread that first used the hub.
    /// </summary>
    public class GUIStatus
    {
        /// <summary>
        /// ExecutionAndPublication runs the constructor once even when threads race; the thread
        /// that first reads Instance decides which context events go to.
        /// </summary>
        private static readonly Lazy<GUIStatus> instance = new Lazy<GUIStatus>(() => new GUIStatus(), LazyThreadSafetyMode.ExecutionAndPublication);

        public static GUIStatus Instance => instance.Value;

        /// <summary>One line of the operations log.</summary>
        public sealed class LogEntry
        {
            public DateTime Time { get; set; }
            public IAccount Account { get; set; }
            public string Caption { get; set; }
            public string Detail { get; set; }
            public Exception Exception { get; set; }
            public bool IsError { get; set; }
        }

        /// <summary>
        /// Applies to the log only; the error list shrinks only through HideErrors.
        /// </summary>
        private const int MaxLogEntries = 1000;

        private readonly object sync = new object();
        private readonly SynchronizationContext context;
        /// <summary>
        /// Gives each key object one token, compared by reference, without keeping the key alive;
        /// the value is the boxed token.
        /// </summary>
        private readonly ConditionalWeakTable<object, object> tokens = new ConditionalWeakTable<object, object>();
        /// <summary>
        /// Tokens of operations whose last reported progress was below its maximum.
        /// </summary>
        private readonly HashSet<int> activeOperations = new HashSet<int>();
        private readonly List<LogEntry> log = new List<LogEntry>();
        private readonly List<LogEntry> errors = new List<LogEntry>();
        private FormOperations form;

        private GUIStatus()
        {
            // Null when the first caller has no context (a plain worker thread); Post then runs
            // handlers on the calling thread.
            context = SynchronizationContext.Current;
        }

        public event EventHandler<StatusUpdate> StatusUpdated;
        public event EventHandler<ErrorsChangedEventArgs> ErrorsChanged;
        public event EventHandler SendingReceiving;
        public event EventHandler SendingReceivingFinished;

        /// <summary>
        /// Whether the operations window hides itself once send and receive is done (user setting).
        /// </summary>
        public bool HideOperations
        {
            get => Program.Settings?.HideOperationsOnSendAndReceive ?? true;
            set { if (Program.Settings != null) Program.Settings.HideOperationsOnSendAndReceive = value; }
        }

        public bool IsOnline { get; private set; } = true;

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while workers keep
        /// adding.
        /// </summary>
        public IReadOnlyList<LogEntry> Log { get { lock (sync) return log.ToArray(); } }

        public IReadOnlyList<LogEntry> Errors { get { lock (sync) return errors.ToArray(); } }

        public int ErrorCount { get { lock (sync) return errors.Count; } }

        public void SetOnlineState(bool online)
        {
            IsOnline = online;
            Raise(new StatusUpdate(online ? StatusUpdateType.Online : StatusUpdateType.Offline, DateTime.UtcNow, 0, null, "", "", 0, 0));
        }

        /// <summary>Adds a line to the operations log.</summary>
        public void AddLogAction(string caption, string detail = "")
        {
            AddAction(caption, detail, false);
        }

        /// <summary>Adds a line to the operations log; an error line also counts as an error.</summary>
        public void AddAction(string caption, string detail, bool isError)
        {
            var entry = new LogEntry { Time = DateTime.UtcNow, Caption = caption, Detail = detail, IsError = isError };
            AddEntry(entry);
            Raise(new StatusUpdate(isError ? StatusUpdateType.Exception : StatusUpdateType.LogUpdate, entry.Time, 0, null, caption ?? "", detail ?? "", 0, 0));
        }

        public void ReportException(Exception exception, IAccount account)
        {
            var entry = new LogEntry { Time = DateTime.UtcNow, Account = account, Caption = AccountName(account), Detail = exception?.Message, Exception = exception, IsError = true };
            AddEntry(entry);
            Raise(new StatusUpdate(StatusUpdateType.Exception, entry.Time, 0, account, entry.Caption ?? "", entry.Detail ?? "", 0, 0) { Exception = exception, StatusType = WorkerStatus.WorkerStatusType.Error });
        }

        /// <summary>
        /// Drops the errors reported for the account (all of them, or only exceptions of the given type).
        /// </summary>
        public void HideErrors(IAccount account, Type errorType = null)
        {
            int count;
            lock (sync)
            {
                // IsInstanceOfType also matches subclasses of errorType, and entries without an
                // exception never match a given type. Entries added through AddAction have no
                // account, so they match only when account is null. Removed entries stay in the
                // log.
                int removed = errors.RemoveAll(e => e.Account == account && (errorType == null || (e.Exception != null && errorType.IsInstanceOfType(e.Exception))));
                if (removed == 0)
                    return;
                count = errors.Count;
            }
            // The count is read inside the lock, so the event reports the size right after this
            // removal.
            Post(() => ErrorsChanged?.Invoke(this, new ErrorsChangedEventArgs(count)));
        }

        public void SetActionInfo(object key, IAccount account, string caption, string detail, int progress, int progressMax)
        {
            var worker = key as WorkerStatus;
            // Only a WorkerStatus key supplies a status type and the infinite-progress flag; any
            // other key gives Unknown and determinate progress.
            SetActionInfo(key, account, caption, detail, progress, progressMax, worker?.StatusType ?? WorkerStatus.WorkerStatusType.Unknown, worker != null && worker.ProgressType == WorkerStatus.WorkerProgressType.Infinite);
        }

        public void SetActionInfo(object key, IAccount account, string caption, string detail, int progress, int progressMax, WorkerStatus.WorkerStatusType statusType, bool indeterminate)
        {
            int token = TokenOf(key);
            bool started = false, finished = false;
            lock (sync)
            {
                // Progress at or above the maximum ends the operation, so 0 of 0 counts as
                // finished. With tokens 5 and 7 active, 5 reaching 10/10 leaves a count of 1 and
                // nothing fires; when 7 finishes the count is 0 and finished is set.
                if (progress >= progressMax)
                {
                    finished = activeOperations.Remove(token) && activeOperations.Count == 0;
                }
                else if (activeOperations.Add(token))
                {
                    started = activeOperations.Count == 1;
                }
            }

            var update = new StatusUpdate(StatusUpdateType.Progress, DateTime.UtcNow, token, account, caption ?? "", detail ?? "", progress, progressMax)
            {
                StatusType = statusType,
                Indeterminate = indeterminate
            };
            // The start event is posted before the progress update and the finish after it, so
            // listeners see them in that order.
            if (started)
                Post(() => SendingReceiving?.Invoke(this, EventArgs.Empty));
            Raise(update);
            if (finished)
                Post(() =>
                {
                    SendingReceivingFinished?.Invoke(this, EventArgs.Empty);
                    // The window hides itself only when the setting is on and it is listing the
                    // whole log, not the errors.
                    if (HideOperations && form != null && !form.IsDisposed && !form.ShowingErrors)
                        form.Hide();
                });
        }

        public void SetActionProgress(object key, IAccount account, string caption, string detail, int progress, int progressMax)
        {
            SetActionInfo(key, account, caption, detail, progress, progressMax);
        }

        /// <summary>Shows the operations window with the whole log.</summary>
        public void ShowOperations()
        {
            ShowForm(false);
        }

        /// <summary>Shows the operations window with the errors only.</summary>
        public void ShowErrors()
        {
            ShowForm(true);
        }

        /// <summary>
        /// A window the user closed is disposed, so a new one is built; Reload fills it before it
        /// is shown.
        /// </summary>
        private void ShowForm(bool errorsOnly)
        {
            if (form == null || form.IsDisposed)
                form = new FormOperations(this);
            form.ShowingErrors = errorsOnly;
            form.Reload();
            if (!form.Visible)
                form.Show();
            form.Activate();
        }

        private int TokenOf(object key)
        {
            // An int key is used as the token itself, unchanged.
            if (key is int token)
                return token;
            if (key == null)
                return StatusUpdate.GetNextToken();
            // The factory runs only the first time a key is seen; later calls with the same object
            // return the same token.
            return (int)tokens.GetValue(key, _ => StatusUpdate.GetNextToken());
        }

        private void AddEntry(LogEntry entry)
        {
            // The error count is read inside the lock, but the event is posted after the lock is
            // released, so handlers that run inline never hold sync.
            int? errorCount = null;
            lock (sync)
            {
                log.Add(entry);
                // Drops the oldest line; an error dropped here stays in the error list.
                if (log.Count > MaxLogEntries)
                    log.RemoveAt(0);
                if (entry.IsError)
                {
                    errors.Add(entry);
                    errorCount = errors.Count;
                }
            }
            if (errorCount != null)
                Post(() => ErrorsChanged?.Invoke(this, new ErrorsChangedEventArgs(errorCount.Value)));
        }

        private static string AccountName(IAccount account)
        {
            return account?.Configuration?.AccountName ?? "";
        }

        private void Raise(StatusUpdate update)
        {
            // Each update also rebuilds the visible window's whole list on the UI thread.
            Post(() =>
            {
                StatusUpdated?.Invoke(this, update);
                if (form != null && !form.IsDisposed && form.Visible)
                    form.Reload();
            });
        }

        private void Post(Action action)
        {
            // Runs inline when no context was captured or the caller is already on it; otherwise
            // posts asynchronously, so the event arrives after the reporting call has returned.
            if (context != null && SynchronizationContext.Current != context)
                context.Post(_ => action(), null);
            else
                action();
        }

        /// <summary>
        /// The operations window: the log of actions and errors, newest first.
        /// </summary>
        private sealed class FormOperations : Form
        {
            private readonly GUIStatus owner;
            private readonly ListView list;

            public bool ShowingErrors { get; set; }

            public FormOperations(GUIStatus owner)
            {
                this.owner = owner;
                Text = "Operations";
                Size = new Size(640, 360);
                StartPosition = FormStartPosition.CenterScreen;
                list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
                list.Columns.Add("Time", 130);
                list.Columns.Add("Caption", 180);
                list.Columns.Add("Detail", 300);
                Controls.Add(list);
            }

            public void Reload()
            {
                // Reads a locked snapshot through the owner's properties; reversing it puts the
                // newest entry first, and UTC times are shown in local time.
                var entries = ShowingErrors ? owner.Errors : owner.Log;
                list.BeginUpdate();
                list.Items.Clear();
                foreach (var entry in entries.Reverse())
                {
                    var item = new ListViewItem(entry.Time.ToLocalTime().ToString());
                    item.SubItems.Add(entry.Caption ?? "");
                    item.SubItems.Add(entry.Detail ?? "");
                    if (entry.IsError)
                        item.ForeColor = Color.Red;
                    list.Items.Add(item);
                }
                list.EndUpdate();
            }
        }
    }
}
