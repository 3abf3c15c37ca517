/*
 * Builds the to-do list's data source away from the UI thread and hands it to the grid.
 * setDataSourceAsync takes a snapshot of the filter, returns early when the snapshot is unchanged
 * and the reload is not forced, and cancels the previous load. It then runs a thread-pool task
 * that collects child views: events through AllEvents, and for each account its tasks, flagged
 * mails and contacts with a birthday in the window. Every query leaves out folders flagged
 * ExcludeFromToDo and is narrowed by the search text through textQuery. The merged view is swapped
 * into the grid on the UI thread. setDataSourceAsyncCounter, guarded by setDataSourceAsyncLock,
 * counts the loads in flight, and each finished load pulses waiters on that lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;

namespace RenriVel.UI.Controls.ControlSidebar
{
    // The to-do list's data source: one aggregated view of events, tasks, flagged mails and
    // birthdays, rebuilt in the background whenever what the list shows changes.
    public partial class ControlSidebarBoxToDo
    {
        /// <summary>
        /// What the list shows; a reload that is not forced is skipped while it stays the same.
        /// </summary>
        private sealed class FilterRepresentation
        {
            public bool ShowMails;
            public bool ShowTasks;
            public int BirthdayWindowLength;
            public int EventWindowLength;
            public string Filter;
            /// <summary>
            /// Today is part of the snapshot, so an unforced reload on a new day still rebuilds the
            /// list, and the birthday window starts from the new date.
            /// </summary>
            public DateTime Today;

            public override bool Equals(object obj)
            {
                // Filter is compared with string ==, which compares values; null matches only
                // null.
                return obj is FilterRepresentation other && ShowMails == other.ShowMails && ShowTasks == other.ShowTasks &&
                    BirthdayWindowLength == other.BirthdayWindowLength && EventWindowLength == other.EventWindowLength &&
                    Filter == other.Filter && Today == other.Today;
            }

            public override int GetHashCode()
            {
                // Every field used by Equals feeds the hash, so equal snapshots hash alike. The
                // shifts keep the two lengths in separate bits: an event length of 7 gives 0x700
                // and a birthday length of 7 gives 0x70000. A null Filter hashes like the empty
                // string.
                return (Filter ?? "").GetHashCode() ^ Today.GetHashCode() ^ (EventWindowLength << 8) ^ (BirthdayWindowLength << 16) ^ (ShowMails ? 1 : 0) ^ (ShowTasks ? 2 : 0);
            }
        }

        private void setDataSourceAsync(bool force)
        {
            // The values are captured on the calling thread, so the background task works from
            // fixed values rather than fields that may change while it runs.
            var filter = new FilterRepresentation
            {
                ShowMails = this.showMails,
                ShowTasks = this.showTasks,
                BirthdayWindowLength = this.birthdayWindowLength,
                EventWindowLength = this.eventWindowLength,
                Filter = this.Filter,
                Today = DateTime.Today
            };

            // On the first call currentFilter is null, Equals returns false, and the load goes
            // ahead.
            if (!force && filter.Equals(this.currentFilter))
                return;
            this.currentFilter = filter;
            this.currentToday = filter.Today;

            // A newer load supersedes one still running.
            this.setDataSourceAsyncTokenSource.Cancel();
            // Each load gets its own source, and the token below belongs only to this load, so the
            // next call's Cancel reaches exactly this load.
            this.setDataSourceAsyncTokenSource = new CancellationTokenSource();
            var cancellationToken = this.setDataSourceAsyncTokenSource.Token;

            // The counter is raised before Task.Run, so it cannot read zero while this load is
            // still queued. The finally block lowers it again.
            lock (this.setDataSourceAsyncLock)
                this.setDataSourceAsyncCounter++;

            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    var views = new List<ICollectionView<ITodoItem>>();

                    // An event window of 0 adds no event views.
                    if (filter.EventWindowLength > 0)
                        foreach (var view in AllEvents(filter, this, cancellationToken))
                            views.Add(new CollectionViewAdapter<EventItem, ITodoItem>(view));

                    foreach (var a in Program.AccountManager.AccountsWithFolders)
                    {
                        // Cancellation is checked once per account, so a superseded load stops
                        // between accounts.
                        cancellationToken.ThrowIfCancellationRequested();

                        // One NotQuery is shared by the task, mail and contact queries of this
                        // account.
                        var notExcluded = new NotQuery(new FolderFlagsQuery(FolderFlags.ExcludeFromToDo));

                        // AccountType is tested bit by bit, so one account can add several kinds.
                        // Tasks use an interval from MinValue to MaxValue, so tasks with any due
                        // date are included.
                        if (filter.ShowTasks && (a.AccountType & AccountType.Calendar) != 0)
                            views.Add(new CollectionViewAdapter<TaskItem, ITodoItem>(a.FolderCache.AllItemFolder.CreateFilteredFolder(
                                new QueryDefinition(textQuery(notExcluded, filter, ItemType.Task))).CreateTaskView(this, cancellationToken,
                                new[] { new RenriVel.Schedule.Recurrence.TimeInterval(DateTime.MinValue, DateTime.MaxValue) })));

                        // Mails must both lie outside excluded folders and carry the Flagged flag.
                        if (filter.ShowMails && (a.AccountType & AccountType.Mail) != 0)
                            views.Add(new CollectionViewAdapter<MailItem, ITodoItem>(a.FolderCache.AllItemFolder.CreateFilteredFolder(
                                new QueryDefinition(textQuery(BooleanQuery.MatchAll(notExcluded, new FlagsQuery((ulong)MailFlags.Flagged)), filter, ItemType.Mail)))
                                .CreateMailView(this, cancellationToken, ViewModifiers.Default)));

                        // Example: a window of 7 on day D asks for birthdays between D and D plus
                        // 7 days.
                        if (filter.BirthdayWindowLength > 0 && (a.AccountType & AccountType.Contact) != 0)
                            views.Add(new CollectionViewAdapter<ContactItem, ITodoItem>(a.FolderCache.AllItemFolder.CreateFilteredFolder(
                                new QueryDefinition(textQuery(BooleanQuery.MatchAll(notExcluded,
                                    new RenriVel.Storage.Contact.Query.BirthdayQuery(filter.Today, filter.Today.AddDays(filter.BirthdayWindowLength))), filter, ItemType.Contact)))
                                .CreateContactView(this, cancellationToken)));
                    }

                    // This is the last cancellation check before the views are merged.
                    cancellationToken.ThrowIfCancellationRequested();

                    // Items sort by their due date; the first sort value of every child view is its date.
                    var result = new AggregatedCollectionView<ITodoItem>(this,
                        (x, y) => Comparer<IComparable>.Default.Compare(x.SortKey.Keys?.FirstOrDefault(), y.SortKey.Keys?.FirstOrDefault()),
                        new TaskItem(), true, views);

                    // The result is handed to the grid on the control's thread.
                    RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this, new MethodInvoker(() =>
                    {
                        // A load that was superseded after building, or a control already
                        // disposed, disposes its own result instead of showing it.
                        if (cancellationToken.IsCancellationRequested || this.IsDisposed)
                        {
                            result.Dispose();
                            return;
                        }

                        // The grid is bound to the new view before the old one is disposed, so it
                        // is never left bound to a disposed view.
                        var old = this.todoItems;
                        this.todoItems = result;
                        this.controlDataGrid.SetDataSource<ITodoItem>(result);
                        old?.Dispose();

                        // Listeners hear about the new count only after the grid shows the new
                        // items.
                        this.OnItemsCountChanged(EventArgs.Empty);
                    }));
                }
                catch (OperationCanceledException)
                {
                }
                finally
                {
                    // The counter drops in finally, so it falls on success, on cancellation and on
                    // error alike, and waiters are always woken.
                    lock (this.setDataSourceAsyncLock)
                    {
                        this.setDataSourceAsyncCounter--;
                        Monitor.PulseAll(this.setDataSourceAsyncLock);
                    }
                }
            });
        }

        // A mail shows the read or unread envelope, cached per state and size.
        private System.Drawing.Bitmap getMailIcon(MailItem mail, System.Drawing.Size size)
        {
            // The key combines state and size, for example "unread_16x16", so read and unread
            // icons at the same size are cached separately.
            string key = string.Format("{0}_{1}x{2}", mail.IsUnread ? "unread" : "read", size.Width, size.Height);
            if (!this.mailColorIconCache.TryGetValue(key, out var result))
            {
                // The image found for the size is cast to Bitmap and cached. Later calls return
                // that same instance.
                result = (System.Drawing.Bitmap)(mail.IsUnread ? MultiResImageResources.Unread : MultiResImageResources.Read).GetSuitableImageForSize(size);
                this.mailColorIconCache.Add(key, result);
            }
            return result;
        }

        // A task shows the task icon, cached per size.
        private System.Drawing.Bitmap getTaskIcon(TaskItem task, System.Drawing.Size size)
        {
            // The key is the size alone, for example "16x16".
            string key = string.Format("{0}x{1}", size.Width, size.Height);
            if (!this.taskIconCache.TryGetValue(key, out var result))
            {
                result = (System.Drawing.Bitmap)MultiResImageResources.Task.GetSuitableImageForSize(size);
                this.taskIconCache.Add(key, result);
            }
            return result;
        }

        // The calendar icon takes its colour from the event's first category when lists show category colours.
        private static bool shoudUseCategoryColors()
        {
            return Program.Settings.UseCategoryColorsForLists;
        }

        // Adds the search box text, if any, to a query of one item type.
        private static QueryCondition textQuery(QueryCondition query, FilterRepresentation filter, ItemType itemType)
        {
            // An empty search box returns the query unchanged.
            if (String.IsNullOrEmpty(filter.Filter))
                return query;

            // The search text is split into tokens, matched against the "text" conditions of this
            // item type, and combined with the incoming query so that both must match.
            return BooleanQuery.MatchAll(query,
                RenriVel.Storage.Query.TextConversion.QueryTextConverter.TokensToSubQuery(
                    RenriVel.Storage.Query.TextConversion.QueryTextConverter.GetComposedConditionByKey(new[] { "text" }, itemType),
                    RenriVel.Storage.Query.TextConversion.QueryTextConverter.TokenizeText(filter.Filter)));
        }
    }
}
