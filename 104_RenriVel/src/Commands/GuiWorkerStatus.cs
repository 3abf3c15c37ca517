/*
 * Forwards a worker's status changes to the shared GUIStatus display, tagging each update with
 * this worker and its account. Each progress and status hook calls the base handler first and then
 * pushes the current Caption, Detail and progress values to the GUI. Exceptions are written to
 * telemetry before being shown.
 */
using System;
using RenriVel.Accounts;
using RenriVel.UI;

namespace RenriVel.Commands
{
    /// <summary>
    /// Worker implementation used for the gui.
    /// </summary>
    internal class GuiWorkerStatus : WorkerStatus
    {
        /// <summary>
        /// Account passed with every GUI call, so the display can tell which account the work
        /// belongs to.
        /// </summary>
        private IAccount Account { get; set; }

        public GuiWorkerStatus(IAccount account)
        {
            Account = account;
        }

        protected override void OnDetailUpdated()
        {
            base.OnDetailUpdated();
            GUIStatus.Instance.SetActionInfo(this, Account, Caption, Detail, Progress, ProgressMaximum);
        }

        protected override void OnProgressMaximumChanged()
        {
            base.OnProgressMaximumChanged();
            // Progress is sent as 0 rather than the current value, so a new maximum shows as an
            // empty bar.
            GUIStatus.Instance.SetActionProgress(this, Account, Caption, Detail, 0, ProgressMaximum);
        }

        protected override void OnProgressChanged()
        {
            base.OnProgressChanged();
            GUIStatus.Instance.SetActionProgress(this, Account, Caption, Detail, Progress, ProgressMaximum);
        }

        public override void ReportException(System.Exception e)
        {
            // The telemetry line records the exception type, the account type, the account host,
            // the account manager's online flag and network availability, followed by the full
            // exception text.
            Program.Telemetry.AddTimedEntry(String.Format("WorkerStatus.ReportException {0}[{1},{2},{3},{4}] {5}", e.GetType().Name, Account.GetType().Name, Utils.Telemetry.GetAccountHost(Account.Configuration), Program.AccountManager.IsOnline, RenriVel.Net.NetworkAvailability.IsNetworkAvailable, e), false);            
            GUIStatus.Instance.ReportException(e, Account); 
        }

        public override void AddCustomLogEntry(String caption, String detail)
        {
            // Neither this worker nor Account is passed here, so the entry is not tied to this
            // worker's action.
            GUIStatus.Instance.AddAction(caption, detail, false);
        }

        protected override void OnStatusUpdated()
        {
            base.OnStatusUpdated();
            GUIStatus.Instance.SetActionInfo(this, Account, Caption, Detail, Progress, ProgressMaximum);
        }
    }
}
