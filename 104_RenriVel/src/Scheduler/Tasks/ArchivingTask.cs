using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Scheduler.Tasks
{
    /// <summary>
    /// A task that synchronizes and prefetches the mail items older than <see cref="ArchiveAfter"/>
    /// in the folders each account's archiving scope names, then moves them to the archive.
    /// </summary>
    public abstract class ArchivingTask : SchedulerTask
    {
        /// <summary>
        /// An account together with the part of it that is archived.
        /// </summary>
        public class AccountScopePair
        {
            public AccountScopePair(IAccountWithFolder account, ArchivingScope scope)
            {
                Account = account;
                Scope = scope;
            }

            public IAccountWithFolder Account { get; }

            public ArchivingScope Scope { get; }
        }

        protected readonly ILogger logger = new RenriVel.Logging.TraceBasedLogger<ArchivingTask>(RenriVel.Logging.TraceSwitches.AutomaticArchivingTrace);

        protected ArchivingTask(DateTime startUtc, Action completed)
            : base(startUtc, completed)
        {
        }

        /// <summary>
        /// The accounts to archive and what of each.
        /// </summary>
        protected abstract IList<AccountScopePair> AccountScopePairs { get; }

        /// <summary>
        /// Messages older than this are archived.
        /// </summary>
        protected abstract TimeSpan ArchiveAfter { get; }

        public override bool ExecuteBackground => true;

        public override bool ReportProgress => true;

        /// <summary>
        /// The run stops cooperatively: a move that has started is finished first (see
        /// <see cref="ArchiveFolderTask.WaitOnCancel"/>), so no mail is left half moved and the
        /// user need not be asked.
        /// </summary>
        public override bool AskUserForCancellation(IWin32Window owner) => true;

        public override void DoWork(IWin32Window owner, CancellationToken token, IScheduler scheduler, ReportProgress progressReporter)
        {
            // Both values are taken before any work starts: the date limit is the start time less
            // ArchiveAfter, and the stored completion time is this start time.
            DateTime completionTime = DateTime.UtcNow;
            DateTime dateLimit = completionTime - ArchiveAfter;

            // One Progress instance is shared by every subtask, so the counters add up across all
            // accounts and folders.
            var progress = new Progress();
            var subtasks = new List<ISubTask>();
            foreach (AccountScopePair pair in AccountScopePairs)
            {
                // Each pair yields one InitAccountTask; further subtasks come from each task's
                // Finish.
                subtasks.Add(new InitAccountTask(progress, pair.Account, pair.Scope, dateLimit));
            }

            SubTasksProcessor.Process(subtasks, progress, progressReporter, token);

            // A cancelled run leaves the stored time as it was, and an earlier-started run cannot
            // move it back.
            if (!token.IsCancellationRequested && completionTime > RenriVel.UI.CommonSettings.LastArchivingCompleted)
            {
                RenriVel.UI.CommonSettings.LastArchivingCompleted = completionTime;
            }
            logger.LogInformation("Archiving finished{0}", token.IsCancellationRequested ? " (cancelled)" : string.Empty);
        }

        /// <summary>
        /// Tracks the four stages; later stages are estimated from the earlier ones and weighted
        /// (prefetching counts most).
        /// </summary>
        private class Progress : IProgressTracker
        {
            private const int P_INIT = 1;
            private const int P_SYNC = 2;
            private const int P_PREFETCH = 4;
            private const int P_MOVE = 2;
            private const int P_SUM = P_INIT + P_SYNC + P_PREFETCH + P_MOVE;

            public long InitCount;
            public long InitDone;
            public long SyncCount;
            public long SyncDone;
            public long PrefetchCount;
            public long PrefetchDone;
            public long MoveCount;
            public long MoveDone;

            private static long SafeDiv(long x, long div) => div == 0 ? 0 : x / div;

            int IProgressTracker.Progress
            {
                get
                {
                    long syncEstimate = SafeDiv(SyncCount * InitDone, InitCount);
                    long prefetchEstimate = SafeDiv(PrefetchCount * syncEstimate, SyncCount);
                    long moveEstimate = SafeDiv(MoveCount * prefetchEstimate, PrefetchCount);

                    return (int)(100L * (
                        P_INIT * SafeDiv(InitDone, InitCount) +
                        P_SYNC * SafeDiv(SyncDone, syncEstimate) +
                        P_PREFETCH * SafeDiv(PrefetchDone, prefetchEstimate) +
                        P_MOVE * SafeDiv(MoveDone, moveEstimate)) / P_SUM);
                }
            }
        }

        /// <summary>
        /// Finds the folders of one account that its scope names and makes a synchronize subtask
        /// for the old mail of each.
        /// </summary>
        private class InitAccountTask : ISubTask
        {
            private readonly Progress progress;
            private readonly IAccountWithFolder account;
            private readonly ArchivingScope scope;
            private readonly DateTime dateLimit;

            public InitAccountTask(Progress progress, IAccountWithFolder account, ArchivingScope scope, DateTime dateLimit)
            {
                this.progress = progress;
                this.account = account;
                this.scope = scope;
                this.dateLimit = dateLimit;
            }

            public string Name => string.Format(Resources.Scheduler_base.SynchronizingAccount, account.Configuration.AccountName);

            public bool WaitOnCancel => false;

            public void Init(CancellationToken token, Action<CompletionEventArgs> completed)
            {
                progress.InitCount++;
                completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
            }

            public IEnumerable<ISubTask> Finish()
            {
                progress.InitDone++;

                foreach (Folder folder in GetFoldersToArchive())
                {
                    // Only mail folders are archived; the others are walked for their subfolders.
                    if ((folder.Type & FolderType.Mail) != 0)
                    {
                        yield return new SynchronizeFolderTask(progress, GetFilteredMailFolder(folder));
                    }
                }
            }

            /// <summary>
            /// The folders of the scope, breadth first, parents before their subfolders.
            /// </summary>
            private IEnumerable<Folder> GetFoldersToArchive()
            {
                var queue = new Queue<Folder>();
                bool recursive;

                switch (scope)
                {
                    case ArchivingScope.None:
                        yield break;

                    case ArchivingScope.AllFolders:
                        foreach (Folder folder in account.GetHomeSet(FolderType.Mail))
                        {
                            queue.Enqueue(folder);
                        }
                        recursive = true;
                        break;

                    case ArchivingScope.Inbox:
                    case ArchivingScope.InboxAndSubfolders:
                        Folder inbox = account.GetSpecialFolder(SpecialFolderType.Inbox, false);
                        if (inbox != null)
                        {
                            queue.Enqueue(inbox);
                        }
                        recursive = scope == ArchivingScope.InboxAndSubfolders;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(scope));
                }

                while (queue.Count > 0)
                {
                    Folder current = queue.Dequeue();
                    yield return current;
                    if (recursive)
                    {
                        foreach (Folder folder in current.Subfolders)
                        {
                            queue.Enqueue(folder);
                        }
                    }
                }
            }

            /// <summary>
            /// The folder restricted to items before the date limit: outgoing folders by the date
            /// the item was stored, the others by the mail's date.
            /// </summary>
            private Folder GetFilteredMailFolder(Folder folder)
            {
                switch (folder.SpecialType)
                {
                    case SpecialFolderType.Outbox:
                    case SpecialFolderType.Sent:
                    case SpecialFolderType.Draft:
                        return folder.CreateFilteredFolder(new QueryDefinition(new DateQuery("receivedDate", DateTime.MinValue, dateLimit)));
                    default:
                        return folder.CreateFilteredFolder(new QueryDefinition(new DateQuery("date", DateTime.MinValue, dateLimit)));
                }
            }
        }

        /// <summary>
        /// Synchronizes the items of a folder, then hands it to prefetching.
        /// </summary>
        private class SynchronizeFolderTask : ISubTask
        {
            private readonly Progress progress;
            private readonly Folder folder;

            public SynchronizeFolderTask(Progress progress, Folder folder)
            {
                this.progress = progress;
                this.folder = folder;
            }

            public string Name => string.Format(Resources.Scheduler_base.SynchronizingFolder, folder.DisplayName);

            public bool WaitOnCancel => false;

            public void Init(CancellationToken token, Action<CompletionEventArgs> completed)
            {
                progress.SyncCount++;
                folder.MailItems.Synchronize(SynchronizationPriority.Background, completed);
            }

            public IEnumerable<ISubTask> Finish()
            {
                progress.SyncDone++;
                yield return new PrefetchFolderTask(progress, folder);
            }
        }

        /// <summary>
        /// Downloads the bodies and attachments of a folder's items, so the archive holds them
        /// whole, then hands them to the move.
        /// </summary>
        private class PrefetchFolderTask : ISubTask
        {
            private readonly Progress progress;
            private readonly Folder folder;
            private List<MailItem> mailItems;

            public PrefetchFolderTask(Progress progress, Folder folder)
            {
                this.progress = progress;
                this.folder = folder;
            }

            public string Name => string.Format(Resources.Scheduler_base.PrefetchingFolder, folder.DisplayName);

            public bool WaitOnCancel => false;

            public void Init(CancellationToken token, Action<CompletionEventArgs> completed)
            {
                // The items are taken once here: the same ones are prefetched and moved, so mail
                // that arrives later is not archived in this run.
                mailItems = new List<MailItem>(folder.MailItems);
                // The extra 1 makes an empty folder count as one unit; Finish adds the same.
                progress.PrefetchCount += mailItems.Count + 1;
                folder.MailItems.Prefetch(mailItems, PrefetchType.BodyAndAttachments, SynchronizationPriority.Background, completed);
            }

            public IEnumerable<ISubTask> Finish()
            {
                progress.PrefetchDone += mailItems.Count + 1;
                yield return new ArchiveFolderTask(progress, folder, mailItems);
            }
        }

        /// <summary>
        /// Moves the items of a folder to the folder's archive folder.
        /// </summary>
        private class ArchiveFolderTask : ISubTask
        {
            private readonly Progress progress;
            private readonly Folder folder;
            private readonly List<MailItem> mailItems;

            public ArchiveFolderTask(Progress progress, Folder folder, List<MailItem> mailItems)
            {
                this.progress = progress;
                this.folder = folder;
                this.mailItems = mailItems;
            }

            public string Name => string.Format(Resources.Scheduler_base.ArchivingFolder, folder.DisplayName);

            /// <summary>
            /// A move that has started is finished even when the run is cancelled.
            /// </summary>
            public bool WaitOnCancel => true;

            public void Init(CancellationToken token, Action<CompletionEventArgs> completed)
            {
                progress.MoveCount++;
                // Nothing is moved for an empty folder, so no empty move reaches the server.
                if (mailItems.Count > 0)
                {
                    folder.MailItems.MoveRange(mailItems, Program.AccountManager.GetArchivingFolder(folder.FilterParent ?? folder, true));
                }
                progress.MoveDone++;
                completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
            }

            public IEnumerable<ISubTask> Finish()
            {
                yield break;
            }
        }
    }
}
