/*
 * Runs periodic mail archiving and plans its next run. The account list picks eligible
 * IMAP-capable mail accounts, and DoWork may ask the user first through a dialog on the UI thread
 * while the worker thread blocks. It then hands off to the base ArchivingTask.DoWork and queues
 * Reschedule back on the UI thread. Reschedule cancels any queued instances of this task and
 * schedules one new run, based on the last completion time plus the configured interval.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Extensions.Logging;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;

namespace RenriVel.Scheduler.Tasks
{
    public class AutomaticArchivingTask : ArchivingTask
    {
        protected override IList<ArchivingTask.AccountScopePair> AccountScopePairs
        {
            get
            {
                // An account qualifies only if it is a MailAccount with at least one IImapAccount,
                // can receive, and has a configuration with an archiving scope. Limited sync must
                // also be off, and a configuration without limited-sync support counts as off.
                // Only accounts that also implement IAccountWithFolder reach the result.
                return (from account in Program.AccountManager.Accounts.OfType<MailAccount>()
                        where account.Accounts.OfType<IImapAccount>().Any() && account.CanReceive &&
                        (account.Configuration is IAccountConfigurationWithArchivingScope) &&
                        !((account.Configuration as IAccountConfigurationWithLimitedSync)?.LimitedSyncEnabled ?? false)
                        select account).OfType<IAccountWithFolder>()
                        .Select(account => new AccountScopePair(account, ((IAccountConfigurationWithArchivingScope)((IAccount)account).Configuration).ArchivingScope)).ToList();
            }
        }

        protected override TimeSpan ArchiveAfter
        {
            // ArchiveOlderThan is taken as a number of days.
            get { return new TimeSpan(RenriVel.UI.CommonSettings.ArchiveOlderThan, 0, 0, 0); }
        }

        /// <summary>
        /// Being protected, instances come from Reschedule, which passes the computed UTC start
        /// time.
        /// </summary>
        protected AutomaticArchivingTask(DateTime startUtc)
            : base(startUtc, null)
        {
        }

        public override string Name
        {
            get { return RenriVel.Resources.Scheduler_base.AutomaticArchiving; }
        }

        public override void DoWork(IWin32Window owner, CancellationToken token, IScheduler scheduler, ReportProgress progressReporter)
        {
            logger.LogInformation("Starting automatic archiving");
            // Also returns when the list is empty, not only when every scope is None.
            if (!AccountScopePairs.Any(p => p.Scope != ArchivingScope.None))
            {
                logger.LogInformation("No account for automatic archiving found.");
                return;
            }

            if (RenriVel.UI.CommonSettings.AskBeforeArchiving)
            {
                DialogResult result = DialogResult.None;
                bool doNotAskAgain = false;
                // The dialog is posted with BeginInvoke, so this event is the only signal that the
                // user has answered.
                AutoResetEvent uiCompleted = new AutoResetEvent(false);
                Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, new Action(() =>
                {
                    RenriVel.Common.UI.TaskDialog.TaskDialog taskDialog = new RenriVel.Common.UI.TaskDialog.TaskDialog();
                    taskDialog.WindowTitle = RenriVel.Resources.Scheduler_base.AutomaticArchiving;
                    taskDialog.MainIcon = MessageBoxIcon.Question;
                    taskDialog.Content = RenriVel.Resources.Scheduler_base.AskExecuteAutomaticArchiving;
                    taskDialog.MainInstruction = RenriVel.Resources.Scheduler_base.AskPerformArchivingNow;
                    taskDialog.VerificationText = RenriVel.Resources.Scheduler_base.DoNotAskAgain;
                    taskDialog.VerificationFlagChangeEnabled = true;
                    taskDialog.CommonButtons = RenriVel.Common.UI.TaskDialog.TaskDialogCommonButtons.Yes | RenriVel.Common.UI.TaskDialog.TaskDialogCommonButtons.No;
                    taskDialog.DefaultButton = (int)DialogResult.Yes;
                    result = (DialogResult)taskDialog.Show(owner);
                    if (taskDialog.VerificationFlagChecked)
                        doNotAskAgain = true;
                    uiCompleted.Set();
                }));
                // Wakes on whichever comes first. After cancellation the method returns even if
                // the dialog is still open.
                WaitHandle.WaitAny(new WaitHandle[] {
                    uiCompleted, token.WaitHandle
                });
                if (token.IsCancellationRequested)
                {
                    logger.LogInformation("Archiving cancelled by cancellation token");
                    return;
                }

                // Any result other than Yes, such as a dismissed dialog, skips archiving. Only an
                // explicit No with the box checked disables automatic archiving.
                if (result == DialogResult.Yes)
                {
                    // Yes with "do not ask again" only stops future prompts.
                    if (doNotAskAgain)
                        RenriVel.UI.CommonSettings.AskBeforeArchiving = false;
                }
                else
                {
                    logger.LogInformation("Archiving cancelled by user");
                    if (result == DialogResult.No && doNotAskAgain)
                        RenriVel.UI.CommonSettings.AutomaticArchivingEnabled = false;
                    return;
                }
            }

            base.DoWork(owner, token, scheduler, progressReporter);
            // A cancelled run is not rescheduled.
            if (token.IsCancellationRequested)
                return;

            Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, new Action(() =>
            {
                Reschedule(scheduler);
            }));
        }

        public static void Reschedule(IScheduler scheduler)
        {
            Cancel(scheduler);
            // Pulls a future completion time back to now, so a clock that was set back cannot
            // delay the next run by the time difference.
            if(RenriVel.UI.CommonSettings.LastArchivingCompleted > DateTime.UtcNow)
            {
                RenriVel.UI.CommonSettings.LastArchivingCompleted = DateTime.UtcNow;
            }
            if (RenriVel.UI.CommonSettings.AutomaticArchivingEnabled)
            {
                // With the last completion 10 days ago and an interval of 7, runAtUtc falls 3 days
                // in the past and becomes now plus 5 minutes. Overdue runs therefore always start
                // at least five minutes out.
                DateTime runAtUtc = RenriVel.UI.CommonSettings.LastArchivingCompleted.AddDays(RenriVel.UI.CommonSettings.ArchivingInterval);
                if (runAtUtc < DateTime.UtcNow.AddMinutes(5))
                    runAtUtc = DateTime.UtcNow.AddMinutes(5);
                scheduler.ScheduleTask(new AutomaticArchivingTask(runAtUtc));
            }
        }

        public static void Cancel(IScheduler scheduler)
        {
            // Called first by Reschedule, so only the newly scheduled instance remains queued.
            scheduler.BeginCancellingType<AutomaticArchivingTask>();
        }
    }
}
