using System;
using System.Collections.Generic;
using RenriVel.Resources;

namespace RenriVel.Scheduler.Tasks
{
    /// <summary>
    /// Represents a task which archives the given accounts on demand.
    /// </summary>
    public class ManualArchivingTask : ArchivingTask
    {
        /// <summary>
        /// Archives messages which are older than this.
        /// </summary>
        private TimeSpan archiveAfter;

        /// <summary>
        /// Accounts and scopes this run is limited to; held by reference as passed in, so changes
        /// the caller makes to the list later are seen here.
        /// </summary>
        private IList<AccountScopePair> configurationScopePairs;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManualArchivingTask"/> class.
        /// </summary>
        /// <param name="archiveAfter">Specifies a filter for retirement so that messages can be filter out.</param>
        /// <param name="configurationScopePairs">Specifies a filter as to what account it should run on.</param>
        /// <param name="completed">Called when the task has finished.</param>
        protected ManualArchivingTask(TimeSpan archiveAfter, IList<AccountScopePair> configurationScopePairs, Action completed)
            : base(DateTime.MinValue, completed)
        {
            // Kept so that every run of this task uses the same age threshold, whatever the other
            // archiving tasks are set to.
            this.archiveAfter = archiveAfter;
            this.configurationScopePairs = configurationScopePairs;
        }

        /// <summary>
        /// Replaces the base task's account selection, so only the pairs the user chose are
        /// archived.
        /// </summary>
        protected override IList<AccountScopePair> AccountScopePairs => configurationScopePairs;

        /// <summary>
        /// Messages older than this are archived.
        /// </summary>
        protected override TimeSpan ArchiveAfter => archiveAfter;

        /// <summary>
        /// This is the name that is shown in the interface.
        /// </summary>
        public override string Name => Scheduler_base.ManualArchiving;

        /// <summary>
        /// Cancels any ongoing manual archiving tasks and schedules a new one.
        /// </summary>
        /// <param name="scheduler">The scheduler to use.</param>
        /// <param name="archiveAfter">Specifies a filter for retirement so that messages can be filter out.</param>
        /// <param name="configurationScopePairs">Specifies a filter as to what account it should run on.</param>
        /// <param name="completed">Called when the task has finished.</param>
        public static void ScheduleTask(IScheduler scheduler, TimeSpan archiveAfter, IList<AccountScopePair> configurationScopePairs, Action completed)
        {
            // It does not make sense running those at the same time
            scheduler.BeginCancellingType<ManualArchivingTask>();

            // Schedule
            scheduler.ScheduleTask(new ManualArchivingTask(archiveAfter, configurationScopePairs, completed));
        }
    }
}
