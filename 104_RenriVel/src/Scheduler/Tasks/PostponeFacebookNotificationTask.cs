namespace RenriVel.Scheduler.Tasks
{
    using System;
    using System.Threading;
    using System.Windows.Forms;

    using RenriVel.Accounts;
    using RenriVel.Facebook;

    /// <summary>
    /// Represents the scheduled task that is used to postpone the display of the notification about
    /// a missing Facebook account.
    /// <remarks>At application startup we cannot install the notification immediately because at that time
    /// nothing is loaded.</remarks>
    /// </summary>
    public class PostponeFacebookNotificationTask : PostponeNotificationTask
    {
        private string mailAddress;

        /// <summary>
        /// Initializes a new instance of the <see cref="PostponeFacebookNotificationTask"/> class.
        /// </summary>
        /// <param name="start">The start time.</param>
        /// <param name="address">Name of the mail account that has the Facebook account attached.</param>
        protected PostponeFacebookNotificationTask(DateTime start, string address)
            : base(start)
        {
            this.mailAddress = address;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public override string Name
        {
            get { return "Facebook"; }
        }

        /// <summary>
        /// Does the work scheduled to be executed.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="token">The cancellation token.</param>
        /// <param name="scheduler">The scheduler.</param>
        /// <param name="reportProgress">The progress reporting delegate.</param>
        public override void DoWork(IWin32Window owner, CancellationToken token, IScheduler scheduler, ReportProgress reportProgress)
        {
            bool isFacebookAvailable = false;

            // Any FacebookChatAccount among the local IM accounts counts, whatever mail address it
            // belongs to; only when none exists is the notice raised.
            foreach (IStandaloneAccount account in Program.AccountManager.LocalIMAccounts)
            {
                if (account is FacebookChatAccount)
                {
                    isFacebookAvailable = true;
                    break;
                }
            }

            if (!isFacebookAvailable)
            {
                Utils.CheckFacebookAccountAvailability(this.mailAddress);
            }

            // Cleared whether or not a notice was shown, so a later Reschedule at startup finds no
            // pending flag and does not queue the task again.
            Program.Settings.SetValue("PostponeFacebookNotification", false);
        }

        /// <summary>
        /// Reschedules the current task if it is needed.
        /// </summary>
        /// <param name="scheduler">The scheduler.</param>
        public static void Reschedule(IScheduler scheduler)
        {
            // Removing every queued instance first means Reschedule and Schedule never leave two
            // of these tasks pending.
            Cancel(scheduler);

            // Restores a check that was pending when the application last closed, using the flag
            // and address saved by Schedule.
            bool showNotification = Program.Settings.GetValue("PostponeFacebookNotification", false);
            if (showNotification)
            {
                string mailAddress = Program.Settings.GetValue("PostponeFacebookNotificationMailAddress", string.Empty);
                // An empty saved address leaves nothing scheduled even if the flag is still set.
                if (!string.IsNullOrEmpty(mailAddress))
                {
                    // Five minutes from now in UTC, giving startup time to load the accounts
                    // before they are inspected.
                    scheduler.ScheduleTask(new PostponeFacebookNotificationTask(DateTime.UtcNow.AddMinutes(5), mailAddress));
                }
            }
        }

        /// <summary>
        /// Schedules the specified scheduler.
        /// </summary>
        /// <param name="scheduler">The scheduler.</param>
        /// <param name="address">The mail account address.</param>
        public static void Schedule(IScheduler scheduler, string address)
        {
            Cancel(scheduler);

            // Persisted before queuing so that, if the application exits within the five minutes,
            // the next Reschedule can queue the check again.
            Program.Settings.SetValue("PostponeFacebookNotification", true);
            Program.Settings.SetValue("PostponeFacebookNotificationMailAddress", address);

            scheduler.ScheduleTask(new PostponeFacebookNotificationTask(DateTime.UtcNow.AddMinutes(5), address));
        }

        /// <summary>
        /// Cancels the specified scheduler.
        /// </summary>
        /// <param name="scheduler">The scheduler.</param>
        public static void Cancel(IScheduler scheduler)
        {
            scheduler.CancelType<PostponeFacebookNotificationTask>();
        }
    }
}
