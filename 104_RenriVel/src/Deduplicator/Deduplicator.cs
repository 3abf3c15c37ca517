/*
 * Provides the shared driver for duplicate searches and the records that describe their results.
 * DeduplicatePrepareWorker runs on a BackgroundWorker and keeps that worker for progress and
 * cancellation. Depending on FolderSearchMode, it calls the subclass's
 * DeduplicatePrepareWorkerInternal once with all folders or once per folder. Subclasses call
 * ReportProgressForFolder to map their own 0 to 100 progress into the overall range.
 * DuplicatesMoveWorker then acts on the results, which are read through the typed Get methods.
 */
using RenriVel.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Task;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace RenriVel.Deduplicator
{
    public abstract class Deduplicator
    {
        #region Properties

        /// <summary>
        /// Set by subclasses during preparation; ContactDeduplicator adds to it on each internal
        /// call.
        /// </summary>
        public int DuplicatedItemsCount
        {
            get;
            protected set;
        }

        private FolderSearchMode folderSearchMode;

        public FolderSearchMode FolderSearchMode
        {
            get
            {
                return folderSearchMode;
            }
            set
            {
                folderSearchMode = value;
            }
        }

        public DuplicatedItemOptions DuplicatedOption
        {
            get;
            set;
        }

        public Folder? DuplicateItemsCustomFolder
        {
            get;
            set;
        }

        /// <summary>
        /// False until DeduplicatePrepareWorker has stored a worker.
        /// </summary>
        protected bool CancellationPending
        {
            get
            {
                return worker is not null && worker.CancellationPending;
            }
        }

        private BackgroundWorker? worker;
        /// <summary>
        /// The percentage already used by finished folders, which is the base of each
        /// ReportProgressForFolder value.
        /// </summary>
        private int totalWorkerProgress;
        /// <summary>
        /// The share of the 100 percent given to one internal call: all of it in AllFolders mode,
        /// otherwise 100 divided by the folder count.
        /// </summary>
        private int folderMaxProgress;

        protected List<Folder> folders = [];

        #endregion

        #region Constructors

        protected Deduplicator()
        {
        }

        protected Deduplicator(IEnumerable<Folder> folders)
        {
            // Copies the folders into a new list, so later changes to the source sequence do not
            // affect it.
            this.folders = [.. folders];
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resets progress, then takes one of two paths. It either reserves the first 10 percent
        /// and runs one search over all folders, or splits 100 percent evenly and searches each
        /// folder alone. On the second path, duplicates are found only within a single folder.
        /// Cancellation is checked before each internal call and sets e.Cancel.
        /// </summary>
        public void DeduplicatePrepareWorker(
            IWin32Window owner,
            BackgroundWorker worker,
            DoWorkEventArgs e,
            CancellationToken cancellationToken)
        {
            this.worker = worker;
            totalWorkerProgress = 0;

            worker.ReportProgress(0, Deduplicator_base.FindingDuplicatesInSelectedFolders);

            if (folderSearchMode == FolderSearchMode.AllFolders)
            {
                folderMaxProgress = 100;

                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                totalWorkerProgress = 10;

                worker.ReportProgress(totalWorkerProgress, Deduplicator_base.FindingDuplicatesInSelectedFolders);

                DeduplicatePrepareWorkerInternal(folders, e);
            }
            else
            {
                // This is integer division: three folders get 33 each, so the last folder ends at
                // 99 rather than 100.
                folderMaxProgress = 100 / folders.Count;

                foreach (Folder folder in folders)
                {
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    ReportProgressForFolder(folder, 0);

                    // A folder whose search throws NotSupportedException is skipped, and its share
                    // of progress is still added.
                    try
                    {
                        DeduplicatePrepareWorkerInternal(
                            [folder],
                            e);
                    }
                    catch (NotSupportedException)
                    {
                    }

                    totalWorkerProgress += folderMaxProgress;
                }
            }
        }

        /// <summary>
        /// Maps a subclass progress of 0 to 100 onto the current folder's share and clamps the
        /// result to 0 to 100. Example: in AllFolders mode, 80 gives 10 + 100*80/100 = 90, and 100
        /// gives 110, clamped to 100. With three folders, the second folder at 80 gives 33 +
        /// 33*80/100 = 59. The folder is read only in per-folder mode, for its display name.
        /// </summary>
        protected void ReportProgressForFolder(Folder folder, int progress)
        {
            if (worker is not null)
            {
                string text = folderSearchMode == FolderSearchMode.AllFolders
                    ? Deduplicator_base.FindingDuplicatesInSelectedFolders
                    : string.Format(Deduplicator_base.FindingDuplicatesIn, folder.DisplayName);

                int percentProgress = totalWorkerProgress + folderMaxProgress * progress / 100;
                percentProgress = Math.Min(100, Math.Max(0, percentProgress));

                worker.ReportProgress(percentProgress, text);
            }
        }

        protected abstract void DeduplicatePrepareWorkerInternal(
            IEnumerable<Folder> folders,
            DoWorkEventArgs e);

        public abstract void DuplicatesMoveWorker(
            IWin32Window owner,
            BackgroundWorker worker,
            DoWorkEventArgs e,
            CancellationToken cancellationToken);

        /// <summary>
        /// These defaults return empty results, so a subclass overrides only the getter for its own
        /// item kind.
        /// </summary>
        public virtual IEnumerable<DuplicatedItemGroup<MailItem>> GetDuplicatedMailItems()
        {
            return [];
        }

        public virtual IEnumerable<DuplicatedItemGroup<EventItem>> GetDuplicatedEventItems()
        {
            return [];
        }

        public virtual IEnumerable<DuplicatedItemGroup<TaskItem>> GetDuplicatedTaskItems()
        {
            return [];
        }

        public virtual IEnumerable<DuplicatedItemGroup<ContactItem>> GetDuplicatedContactItems()
        {
            return [];
        }

        #endregion
    }

    public class DuplicatedItem
    {
        #region Properties

        public DuplicatedItemAction Action
        {
            get;
            internal set;
        }

        public object? Item
        {
            get;
            internal set;
        }

        #endregion
    }

    public class DuplicatedItem<T> : DuplicatedItem
    {
        #region Properties

        public T? ItemGeneric
        {
            get;
            internal set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The typed and untyped views are both set from the same item.
        /// </summary>
        public DuplicatedItem(T? item, DuplicatedItemAction action)
        {
            Action = action;
            ItemGeneric = item;
            Item = item;
        }

        #endregion
    }

    public class DuplicatedItemGroup
    {
        #region Properties

        public object? MainItem
        {
            get;
            internal set;
        }

        public IEnumerable<DuplicatedItem> DuplicatedItems
        {
            get;
            internal set;
        }

        #endregion

        #region Constructors

        public DuplicatedItemGroup(object? item, IEnumerable<DuplicatedItem> duplicatedItems)
        {
            MainItem = item;
            DuplicatedItems = duplicatedItems;
        }

        #endregion
    }

    public class DuplicatedItemGroup<T> : DuplicatedItemGroup
    {
        #region Properties

        public T? MainItemGeneric
        {
            get;
            internal set;
        }

        public IEnumerable<DuplicatedItem<T>> DuplicatedItemsGeneric
        {
            get;
            internal set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The base receives a cast view of the same sequence, not a copy.
        /// </summary>
        public DuplicatedItemGroup(T? item, IEnumerable<DuplicatedItem<T>> duplicatedItems)
            : base(item, duplicatedItems.Cast<DuplicatedItem>())
        {
            MainItemGeneric = item;
            DuplicatedItemsGeneric = duplicatedItems;
        }

        #endregion
    }
}
