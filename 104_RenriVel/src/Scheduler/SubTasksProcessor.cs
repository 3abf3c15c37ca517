/*
 * Runs a tree of subtasks and blocks until all of them finish or are cancelled. A CountdownEvent
 * counts outstanding subtasks, and each subtask signals it exactly once. A subtask's Finish may
 * return child subtasks, which are added to the count and started recursively. All bookkeeping
 * happens under a lock on the countdown event, so callbacks on other threads can't interleave with
 * setup.
 */
using RenriVel.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace RenriVel.Scheduler
{
    public class SubTasksProcessor
    {
        public static void Process(IReadOnlyList<ISubTask> subTasks, IProgressTracker progress, ReportProgress reportProgress, CancellationToken token)
        {
            // An empty list or an already-cancelled token returns at once without calling Init on
            // anything.
            if (subTasks.Count == 0 || token.IsCancellationRequested)
            {
                return;
            }

            var pendingTasks = new List<ISubTask>(subTasks.Count);
            using (var completedEvent = new CountdownEvent(subTasks.Count))
            {
                void ProcessSubTask(ISubTask task)
                {
                    // Guarded by the lock, this flag ensures the countdown is signalled only once,
                    // whether by cancellation or by the completion callback.
                    bool complete = false;
                    CancellationTokenRegistration? ctr = null;
                    if (!task.WaitOnCancel)
                    {
                        // A subtask that doesn't wait on cancel is counted as done as soon as the
                        // token is cancelled, so Process can return before that subtask's callback
                        // runs.
                        ctr = token.Register(() =>
                        {
                            lock (completedEvent)
                            {
                                if (!complete)
                                {
                                    complete = true;
                                    completedEvent.Signal();
                                }
                            }
                        });
                    }
                    task.Init(token, e =>
                    {
                        lock (completedEvent)
                        {
                            try
                            {
                                // After cancellation, Finish is not called and no children are
                                // started; the subtask is only signalled off.
                                if (!token.IsCancellationRequested && !complete)
                                {
                                    var subTasksResult = task.Finish().ToList();
                                    if (subTasksResult.Count > 0)
                                    {
                                        // Children are counted before the parent signals, so the
                                        // count can't reach zero in between. Example: with two
                                        // initial tasks, the first returning three children raises
                                        // the count from 2 to 5, and its own signal brings it to
                                        // 4.
                                        if (completedEvent.TryAddCount(subTasksResult.Count))
                                        {
                                            pendingTasks.AddRange(subTasksResult);
                                            foreach (var subTask in subTasksResult)
                                            {
                                                // This recursion runs while the lock is held;
                                                // Monitor locks are re-entrant, so children whose
                                                // Init completes synchronously don't deadlock.
                                                ProcessSubTask(subTask);
                                            }
                                        }
                                    }
                                    if (pendingTasks.Count > 0)
                                    {
                                        reportProgress?.Invoke(pendingTasks.Last().Name, progress.Progress);
                                    }
                                }
                            }
                            finally
                            {
                                ctr?.Dispose();
                                pendingTasks.Remove(task);
                                if (!complete)
                                {
                                    completedEvent.Signal();
                                    complete = true;
                                }
                            }
                        }
                    });
                }
                // The lock is held until all initial subtasks are registered, so a completion on
                // another thread can't remove or signal before the list is fully built.
                lock (completedEvent)
                {
                    foreach (var item in subTasks)
                    {
                        pendingTasks.Add(item);
                        ProcessSubTask(item);
                    }

                    if (pendingTasks.Count > 0)
                    {
                        reportProgress?.Invoke(pendingTasks.Last().Name, progress.Progress);
                    }
                }
                // Returns once every counted subtask, including spawned children, has signalled.
                completedEvent.Wait();
            }
        }
    }
}
