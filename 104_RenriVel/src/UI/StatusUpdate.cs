using System;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Commands;

namespace RenriVel.UI
{
    /// <summary>
    /// One status notification sent by <see cref="GUIStatus"/>: progress of an operation (keyed by its
    /// process token), a log line, an exception or an online state change.
    /// </summary>
    public class StatusUpdate : EventArgs
    {
        private static int lastToken;

        /// <summary>
        /// Hands out a new process token that identifies one operation across its updates.
        /// </summary>
        public static int GetNextToken() => Interlocked.Increment(ref lastToken);

        public StatusUpdate(StatusUpdateType updateType, DateTime time, int processToken, IAccount account, string caption, string detail, int progress, int progressMax)
        {
            UpdateType = updateType;
            Time = time;
            ProcessToken = processToken;
            Account = account;
            Caption = caption;
            Detail = detail;
            Progress = progress;
            ProgressMax = progressMax;
        }

        public StatusUpdateType UpdateType { get; }
        public DateTime Time { get; }
        public int ProcessToken { get; }
        public IAccount Account { get; }
        public string Caption { get; }
        public string Detail { get; }
        public int Progress { get; }
        public int ProgressMax { get; }
        public Exception Exception { get; set; }
        public WorkerStatus.WorkerStatusType StatusType { get; set; }
        public bool Indeterminate { get; set; }
    }
}
