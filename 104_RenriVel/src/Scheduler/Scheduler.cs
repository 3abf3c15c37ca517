/*
 * Runs tasks at their start times. ScheduleTask runs a task whose start time has already passed at
 * once; otherwise it inserts the task into a queue sorted by start time. A Windows Forms timer and
 * system clock-change events call PerformAutoStart to run the due tasks. Foreground tasks run
 * synchronously on the calling thread, while background tasks go to the thread pool and are
 * tracked in runningTasks, each with its own CancellationTokenSource. runningLock guards
 * runningTasks and is the monitor that finishing tasks pulse, so WaitUntilCancelled (after
 * BeginCancellingType) or Dispose can block until those tasks end.
 */
using Microsoft.Win32;
using RenriVel.Common.UI;
using RenriVel.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace RenriVel.Scheduler
{
    /// <summary>
    /// Scheduler of <see cref="SchedulerTask"/> tasks
    /// </summary>
    public class Scheduler : IScheduler, IDisposable
    {
        /// <summary>
        /// One day in milliseconds (86,400,000), which fits in the int timer interval; a task due
        /// later is reached through repeated day-long waits.
        /// </summary>
        private static readonly double TIMER_MAX_INTERVAL = new TimeSpan(1, 0, 0, 0).TotalMilliseconds;

        /// <summary>
        /// Guards runningTasks and serves as the Wait/Pulse monitor; the queue list is not
        /// protected by it.
        /// </summary>
        private object runningLock = new object();

        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// Kept in ascending StartUtc order, so index 0 is always the next task due.
        /// </summary>
        private List<ISchedulerTask> queue;
        private Dictionary<ISchedulerTask, CancellationTokenSource> runningTasks;
        /// <summary>
        /// Set only by Dispose; afterwards no background task is started and
        /// GetCurrentlyRunningTasks returns an empty array.
        /// </summary>
        private bool cancel;
        private readonly IExceptionReporter exceptionReporter;

        /// <summary>
        /// Instantiates a new instance of the <see cref="Scheduler"/> class.
        /// </summary>
        /// <param name="exceptionReporter">The exception reporter.</param>
        public Scheduler(IExceptionReporter exceptionReporter)
        {
            this.exceptionReporter = exceptionReporter;
            queue = new List<ISchedulerTask>();
            runningTasks = new Dictionary<ISchedulerTask, CancellationTokenSource>();
            timer = new System.Windows.Forms.Timer();
            timer.Tick += timer_Tick;
            // A static system event that holds a reference to this scheduler until Dispose
            // unsubscribes.
            Microsoft.Win32.SystemEvents.TimeChanged += SystemEvents_TimeChanged;
        }

        private void SystemEvents_TimeChanged(object sender, EventArgs e)
        {
            // A clock change can make queued tasks due or alter how long the timer should wait, so
            // both are recomputed.
            PerformAutoStart();
        }

        public void ScheduleTask(ISchedulerTask task)
        {
            // A task already past its start is run immediately and never enters the queue.
            if (task.StartUtc < DateTime.UtcNow)
            {
                RunTask(task);
                return;
            }

            // find position to insert while keeping ascending order
            int insertionIndex = queue.BinarySearch(task);
            if (insertionIndex < 0)
            {
                // A negative BinarySearch result is the complement of the insertion point.
                // Example: with tasks at 10:00 and 12:00, a task at 11:00 gives ~1 = -2, and ~(-2)
                // = 1 inserts it between them.
                insertionIndex = ~insertionIndex;
            }

            queue.Insert(insertionIndex, task);

            // update timer to wake up at earlier time
            PerformAutoStart();
        }

        /// <summary>
        /// Returns <see langword="true"/> if scheduler is currently running a task of requested type.
        /// </summary>
        public bool IsTaskTypeRunning<TSchedulerTask>()
        {
            lock (runningLock)
            {
                foreach (var task in runningTasks.Keys)
                {
                    if (task is TSchedulerTask) return true;
                }
                return false;
            }
        }

        private void PerformAutoStart()
        {
            // The timer is stopped first so it can't tick while tasks are drained and the interval
            // is recomputed.
            timer.Enabled = false;
            while(queue.Count > 0 && queue[0].StartUtc < DateTime.UtcNow)
            {
                // The task runs before it is removed; foreground task exceptions are caught in
                // RunTask, so the loop keeps going.
                RunTask(queue[0]);
                queue.RemoveAt(0);
            }
            ResetTimer();
        }

        private void ResetTimer()
        {
            if (queue.Count > 0)
            {
                // Wait time is clamped to between 1 ms and one day, because a timer interval must
                // be positive. Example: a task due in 90 s gives 90000, and one due in three days
                // gives 86,400,000, after which the next tick recomputes.
                double interval = Math.Min(TIMER_MAX_INTERVAL, Math.Max(1, (queue[0].StartUtc - DateTime.UtcNow).TotalMilliseconds));

                timer.Interval = (int)interval;
                timer.Enabled = true;
            }
            else
            {
                timer.Enabled = false;
            }
        }

        private void RunTask(ISchedulerTask task)
        {
            if (task.ExecuteBackground)
            {
                ExecuteBackgroundTask(task);
            }
            else
            {
                try
                {
                    // Foreground tasks get no cancellation and no progress reporter, and they
                    // block the caller until they finish.
                    task.DoWork(UIUtils.FindTopLevelForm(), CancellationToken.None, this, null);
                }
                catch (Exception ex)
                {
                    // A failure is reported both to the silent error reporter and to the injected
                    // reporter.
                    Program.ErrorReporterFactory.Create().ReportException(ex, ErrorReporter.ReporterMode.Silent);
                    exceptionReporter.ReportException(ex);
                }
            }
        }

        private void ExecuteBackgroundTask(ISchedulerTask task)
        {
            if (!cancel)
            {
                var cts = new CancellationTokenSource();
                lock (runningLock)
                {
                    // The task is registered before it is queued to the pool, so IsTaskTypeRunning
                    // and the cancel methods see it at once. Add throws if the same task object is
                    // already running.
                    runningTasks.Add(task, cts);
                }
                ThreadPool.QueueUserWorkItem(state =>
                {
                    string lastStatus = null;
                    int lastPercent = -1;
                    ReportProgress reportProgress = null;
                    bool exception = false;
                    try
                    {
                        if (task.ReportProgress)
                        {
                            // Updates the GUI status only when the status text or the percentage
                            // differs from the last value sent, so repeated identical reports are
                            // dropped.
                            reportProgress = (status, percentDone) =>
                            {
                                if (!Equals(lastStatus, status))
                                {
                                    GUIStatus.Instance.SetActionInfo(task.ProcessToken, null, task.Name, status, percentDone, 100, Commands.WorkerStatus.WorkerStatusType.Unknown, false);
                                    lastStatus = status;
                                }
                                if (lastPercent != percentDone)
                                {
                                    GUIStatus.Instance.SetActionInfo(task.ProcessToken, null, task.Name, status, percentDone, 100, Commands.WorkerStatus.WorkerStatusType.Unknown, false);
                                    lastPercent = percentDone;
                                }
                            };
                        }
                        reportProgress?.Invoke(Resources.Scheduler_base.Started, 0);
                        task.DoWork(UIUtils.FindTopLevelForm(), cts.Token, this, reportProgress);
                    }
                    catch (Exception ex)
                    {
                        exception = true;
                        // The error is reported asynchronously on the UI form's thread;
                        // SchedulerException skips the silent error report but still reaches the
                        // injected reporter.
                        Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
                        {
                            if (!(ex is SchedulerException))
                            {
                                Program.ErrorReporterFactory.Create().ReportException(ex, ErrorReporter.ReporterMode.Silent);
                            }
                            exceptionReporter.ReportException(ex);
                        });
                    }
                    finally
                    {
                        lock (runningLock)
                        {
                            runningTasks.Remove(task);
                            // Wakes a thread blocked in WaitUntilCancelled or Dispose so it
                            // rechecks runningTasks.
                            Monitor.Pulse(runningLock);
                        }
                        string finalStatus;
                        // Failure takes precedence over cancellation, and cancellation over
                        // completion; the final status is always reported at 100 percent.
                        if (exception)
                        {
                            finalStatus = Resources.Scheduler_base.Failed;
                        }
                        else if (cts.IsCancellationRequested)
                        {
                            finalStatus = Resources.Scheduler_base.Cancelled;
                        }
                        else
                        {
                            finalStatus = Resources.Scheduler_base.Completed;
                        }
                        reportProgress?.Invoke(finalStatus, 100);
                        // Runs on the pool thread, after the task has already been removed from
                        // runningTasks.
                        task.Completed?.Invoke();
                    }
                });
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // The timer is disabled so it fires once per computed interval; PerformAutoStart
            // re-enables it only if tasks remain.
            timer.Enabled = false;
            PerformAutoStart();
        }

        /// <summary>
        /// Removes tasks from queue and performs cooperative cancellation of currently running tasks.
        /// You must <see cref="Monitor.Wait(object)"/> for all cancelled tasks or use
        /// <see cref="AskUserForCancellation"/> to let the user wait for tasks.
        /// </summary>
        /// <typeparam name="TSchedulerTask">The type of the scheduler task.</typeparam>
        /// <returns>Number of cancelled tasks.</returns>
        public int BeginCancellingType<TSchedulerTask>() where TSchedulerTask : ISchedulerTask
        {
            // Queued tasks of the type are dropped and never run, while running ones are only
            // signalled. Example: two queued and one running gives 3.
            int countCancelled = queue.RemoveAll(task => task is TSchedulerTask);
            lock (runningLock)
            {
                foreach (var t in runningTasks)
                {
                    if (t.Key is TSchedulerTask)
                    {
                        ++countCancelled;
                        t.Value.Cancel();
                    }
                }
            }
            return countCancelled;
        }

        /// <summary>
        /// Waits for cancellation of tasks.
        /// </summary>
        /// <typeparam name="TSchedulerTask">The type of the scheduler task.</typeparam>
        /// <exception cref="InvalidOperationException">Tasks must be cancelled first</exception>
        public void WaitUntilCancelled<TSchedulerTask>() where TSchedulerTask : ISchedulerTask
        {
            lock(runningLock)
            {
                // Precondition: every running task of the type must already have had cancellation
                // requested, normally through BeginCancellingType.
                if (runningTasks.Any(pair => pair.Key is TSchedulerTask && !pair.Value.IsCancellationRequested))
                {
                    throw new InvalidOperationException("Tasks must be cancelled first");
                }
                while (runningTasks.Keys.Count(t => t is TSchedulerTask) > 0)
                {
                    // Releases runningLock while waiting and re-acquires it after a finishing task
                    // pulses, then counts again.
                    Monitor.Wait(runningLock);
                }
            }
        }

        /// <summary>
        /// Shuts down this scheduler and waits until all currently executing tasks are finished/cancelled.
        /// </summary>
        public void Dispose()
        {
            this.cancel = true;
            // Once unsubscribed, the static event no longer keeps this scheduler reachable.
            Microsoft.Win32.SystemEvents.TimeChanged -= SystemEvents_TimeChanged;
            lock(runningLock)
            {
                foreach(var cts in runningTasks.Values)
                {
                    cts.Cancel();
                }
                // Blocks the caller until every background task has left runningTasks, which
                // depends on those tasks observing their tokens.
                while (runningTasks.Count > 0)
                {
                    Monitor.Wait(runningLock);
                }
            }
        }

        public ISchedulerTask[] GetCurrentlyRunningTasks()
        {
            ISchedulerTask[] tasks;
            lock (runningLock)
            {
                if (cancel)
                {
                    return new ISchedulerTask[0];
                }
                tasks = new ISchedulerTask[runningTasks.Keys.Count];
                // Returns a snapshot copy, so callers can iterate it outside the lock while tasks
                // finish.
                runningTasks.Keys.CopyTo(tasks, 0);
            }
            return tasks;
        }

        public bool AskUserForCancellation()
        {
            var tasks = GetCurrentlyRunningTasks();
            bool result = true;
            foreach (var task in tasks)
            {
                // Because the operator is &= rather than a short-circuit operator, every task is
                // asked even after one refuses. The result is true only if all tasks agree, and
                // true when no tasks are running.
                result &= task.AskUserForCancellation(UIUtils.FindTopLevelForm());
            }
            return result;
        }
    }
}
