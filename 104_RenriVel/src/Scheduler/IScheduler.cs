/*
 * Accepts tasks for scheduling and begins cancelling all tasks of one type, returning an int; the
 * ScheduleTask delegate mirrors the method signature.
 */
using System;

namespace RenriVel.Scheduler
{

    public interface IScheduler : IDisposable
    {
        void ScheduleTask(ISchedulerTask task);
        int BeginCancellingType<TSchedulerTask>() where TSchedulerTask : ISchedulerTask;
    }

    public delegate void ScheduleTask(ISchedulerTask task);
    public delegate void ReportProgress(string status, int percentDone);
}
