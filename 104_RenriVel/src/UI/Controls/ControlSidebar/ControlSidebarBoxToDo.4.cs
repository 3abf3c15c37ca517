/*
 * Builds the event views and the selected-item sequences the to-do sidebar box works from.
 * AllEvents turns a FilterRepresentation into one storage query and yields one sorted event view
 * per calendar account. The selection properties read the data grid's state each time they are
 * enumerated, so they always reflect the grid at that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Task;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.Storage.Schedule;
using RenriVel.Storage.Schedule.Query;
using RenriVel.Storage.Views;
using RenriVel.UI.Categories;
using RenriVel.Resources;
using RenriVel.UI.Controls.RightSpine;

namespace RenriVel.UI.Controls.ControlSidebar
{
    public partial class ControlSidebarBoxToDo : ControlSidebarBox, IUIDispatcher, ICategoryGroupEditable,
        ISidebarDatagridContainer
    {
        #region Operations

        /// <summary>
        /// Lazily yields one event view per calendar account, so views are created only as the
        /// caller enumerates. Cancellation is checked after each yield, once the consumer resumes,
        /// and surfaces as OperationCanceledException.
        /// </summary>
        private IEnumerable<ICollectionView<EventItem>> AllEvents(FilterRepresentation filterRepresentation, IUIDispatcher dispatcher, CancellationToken cancellationToken)
        {
            // The base condition excludes virtual folders; each optional condition below is ANDed
            // onto it by wrapping the query so far.
            var query = BooleanQuery.MatchAll(
                new NotQuery(new FolderFlagsQuery(FolderFlags.Virtual))
                );

            // Int32.MaxValue means an unbounded window, so no upper time limit is added to the
            // query.
            if (filterRepresentation.EventWindowLength != Int32.MaxValue)
                query = BooleanQuery.MatchAll(
                    query,
                    new TimeRangeQuery(DateTime.MinValue, filterRepresentation.Today.AddDays(filterRepresentation.EventWindowLength))
                );

            // The filter text is tokenized and matched against the "text" condition of event
            // items.
            if (!String.IsNullOrEmpty(filterRepresentation.Filter))
                query = BooleanQuery.MatchAll(
                    query,
                    QueryTextConverter.TokensToSubQuery(
                        QueryTextConverter.GetComposedConditionByKey(new[] { "text" }, ItemType.Event),
                        QueryTextConverter.TokenizeText(filterRepresentation.Filter))
                    );

            // Only accounts whose AccountType includes the Calendar flag contribute a view.
            foreach (var a in Program.AccountManager.AccountsWithFolders
                .Where(a => (a.AccountType & AccountType.Calendar) != 0))
            {
                // The view spans Today through Today plus the window, minus one tick, and is
                // sorted by start and then by summary. For a 7-day window the view ends one tick
                // before Today plus 7 days.
                yield return a.FolderCache.AllItemFolder.CreateFilteredFolder(new QueryDefinition(query))
                    .CreateEventView(dispatcher, cancellationToken, new[] { new TimeInterval(filterRepresentation.Today,
                        filterRepresentation.EventWindowLength != Int32.MaxValue
                            ? filterRepresentation.Today.AddDays(filterRepresentation.EventWindowLength).AddTicks(-1)
                            : DateTime.MaxValue) }
                    , RenriVel.Storage.Schedule.Query.ScheduleSort.Start, RenriVel.Storage.Schedule.Query.ScheduleSort.Summary);

                if (cancellationToken.IsCancellationRequested)
                    throw new OperationCanceledException();
            }
        }

        /// <summary>
        /// Keeps only items of type TItem, in their original order. Items of other types, and null
        /// items, are skipped because the `as` cast yields null for them.
        /// </summary>
        private IEnumerable<TItem> VisibleItemsOfType<TItem>(IEnumerable<ITodoItem> items) where TItem : class, ITodoItem
        {
            foreach (var item in items)
            {
                var castedItem = item as TItem;
                if (castedItem == null)
                    continue;

                yield return castedItem;
            }
        }

        private IEnumerable<ICategorizableItem> SelectedCategorizableItems
        {
            get
            {
                // A focused row that is not selected takes precedence: only that item is yielded,
                // and the selection is ignored.
                if (!controlDataGrid.IsFocusedItemSelected && controlDataGrid.FocusedItem != null)
                {
                    yield return (ITodoItem) controlDataGrid.FocusedItem;
                    yield break;
                }

                // Each selected row must be an ITodoItem, or the explicit cast throws.
                foreach (ITodoItem t in controlDataGrid.SelectedItems)
                    yield return t;
            }
        }

        private IEnumerable<ICategorizableItem> AllSelectedCategorizableItems
        {
            get
            {
                // Unlike SelectedCategorizableItems, this ignores the focused row and yields only
                // the selected rows.
                foreach (var item in controlDataGrid.SelectedItems)
                    yield return (ITodoItem)item;
            }
        }

        #endregion
    }
}
