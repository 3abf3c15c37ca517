/*
 * A schedulable unit of work with a start time, background and progress flags, and a completion
 * callback.
 */
using RenriVel.Commands;
using RenriVel.Logging;
using System;
using System.Threading;
using System.Windows.Forms;

namespace RenriVel.Scheduler
{
    /// <summary>
    /// Tasks compare with each other, so a scheduler can order them.
    /// </summary>
    public interface ISchedulerTask : IComparable<ISchedulerTask>
    {
        int ProcessToken { get; }
        DateTime StartUtc { get; }
        bool ExecuteBackground { get; }
        bool ReportProgress { get; }
        bool AskUserForCancellation(IWin32Window owner);
        string Name { get; }
        /// <summary>
        /// DoWork gets the scheduler itself and a callback taking status text and a percentage.
        /// </summary>
        void DoWork(IWin32Window owner, CancellationToken token, IScheduler scheduler, ReportProgress progressReporter);
        Action Completed { get; set; }
    }
}
