/*
 * Base class for scheduled tasks. It fixes the start time at construction, orders tasks by that
 * time for the scheduler's sorted queue, and gives each instance its own status token. Subclasses
 * supply how the task runs and how it reports.
 */
using RenriVel.UI;
using System;

namespace RenriVel.Scheduler
{
    /// <summary>
    /// Task that should be scheduled for execution in <see cref="Scheduler"/>.
    /// </summary>
    public abstract class SchedulerTask : ISchedulerTask, IComparable<ISchedulerTask>
    {
        /// <summary>
        /// Never changes after construction, so a task's position in the sorted queue stays valid.
        /// </summary>
        private DateTime startUtc;

        protected SchedulerTask(DateTime startUtc, Action completed = null)
        {
            this.startUtc = startUtc;
            this.Completed = completed;
        }

        /// <inheritDoc />
        public DateTime StartUtc
        {
            get { return startUtc; }
        }

        /// <inheritDoc />
        public int CompareTo(ISchedulerTask other)
        {
            // A null task sorts before any real task.
            if (other == null)
            {
                return 1;
            }
            return StartUtc.CompareTo(other.StartUtc);
        }

        /// <inheritDoc/>
        public int ProcessToken { get; } = StatusUpdate.GetNextToken();

        /// <inheritDoc />
        public abstract bool ExecuteBackground { get; }

        /// <inheritDoc />
        public abstract bool ReportProgress { get; }

        /// <inheritDoc/>
        public abstract string Name { get; }

        /// <inheritDoc />
        public abstract bool AskUserForCancellation(System.Windows.Forms.IWin32Window owner);

        /// <inheritDoc />
        public abstract void DoWork(System.Windows.Forms.IWin32Window owner, System.Threading.CancellationToken token, IScheduler scheduler, ReportProgress progressReporter);

        /// <inheritDoc/>
        public Action Completed { get; set; }
    }
}
