/*
 * Supplies the task list's per-row behaviour for the parent control's data grid. The constructor
 * subscribes to the grid's foreground colour, tooltip, hover and cell text events, builds the
 * status choices and caches a themed checkbox renderer. CreateView reads an optional due-before
 * bound from the view provider's query and asks for a task view limited to that bound.
 * GetColumnConfig returns column layouts and sort settings for the calendar, widget, mini and
 * task-module view kinds, and null for any other kind.
 */
using RenriVel.UI;
using RenriVel.UI.Commands;
using RenriVel.UI.Controls.Calendar;
using RenriVel.Attachments;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI.Controls;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Query;
using RenriVel.Storage.Task;
using RenriVel.Storage.Task.Query;
using RenriVel.Storage.Views;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Threading.Tasks;
using RenriVel.Mail;
using RenriVel.Common.UI.Controls.Renderer;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Settings;
using RenriVel.UI.Mail;
using System.ComponentModel;
using RenriVel.Collections;
using RenriVel.Resources;

namespace RenriVel.UI.Controls.Tasks
{
    /// <summary>
    /// Task list manager control.
    /// </summary>
    public partial class controlTasks : controlTasksNonGenericParent, RenriVel.UI.Categories.ICategoryGroupEditable, IControlWithPopup
    {
        #region TaskItemBehaviour

        protected partial class TaskItemBehaviour : controlItemListGeneric<TaskItem>.ItemBehaviour
        {
            /// <summary>
            /// Column keys used when building ColumnItem layouts in GetColumnConfig; the three
            /// marked internal can also be referenced elsewhere in the assembly.
            /// </summary>
            private const string StatusColumnName = "Status";
            private const string AccountColumnName = "Account";
            internal const string RecurringColumnName = "Recurring";
            internal const string AttachmentColumnName = "Attachment";
            internal const string ReminderColumnName = "Reminder";
            private const string SummaryColumnName = "Summary";
            private const string DescriptionColumnName = "Description";
            private const string CompletedColumnName = "Completed";
            private const string UserStatusColumnName = "UserStatus";
            private const string IconColumnName = "Icon";
            private const string CreatedColumnName = "Created";
            private const string LocationColumnName = "Location";
            private const string DueColumnName = "Due";

            private DataGridColumn firstTextColumn;
            private DataGridColumn secondTextColumn;
            private DataGridColumn categoryColumn;
            private DataGridColumn imageColumn;
            private DataGridColumn createdColumn;
            private DataGridColumn accountColumn;
            private Pen circlePen;
            private CachedCheckBoxRenderer cachedCheckBoxRenderer;
            /// <summary>
            /// A status of the status drop-down, shown by its name.
            /// </summary>
            class UIScheduleStatus
            {
                public UIScheduleStatus(ScheduleStatus status)
                {
                    Status = status;
                }

                public ScheduleStatus Status { get; private set; }

                /// <summary>
                /// Caption is recomputed from Status through the schedule-to-task status mapping on
                /// every read, so the shown text always follows that mapping.
                /// </summary>
                public string Caption => RenriVel.UI.Schedule.CommonOperations.MapScheduleStatusToTaskStatus(Status);
            }

            /// <summary>
            /// Kept so the behaviour can reach the owning control's DataGrid after construction.
            /// </summary>
            private controlTasks parentControl;
            private BindableList<UIScheduleStatus> listScheduleStatus;

            public TaskItemBehaviour(controlTasks parentControl) : base(parentControl)
            {
                this.parentControl = parentControl;

                // The handlers for these four grid events supply per-cell colour, tooltip and
                // text, and react when the hovered row changes.
                parentControl.DataGrid.CellNeedForegroundColor += DataGrid_CellNeedForegroundColor;
                parentControl.DataGrid.CellNeedToolTip += DataGrid_CellNeedToolTip;
                parentControl.DataGrid.HoveredRowChanged += DataGrid_HoveredRowChanged;
                parentControl.DataGrid.CellNeedText += DataGrid_CellNeedText;

                // The five statuses are kept in this order, from NoStatus through Completed, each
                // wrapped so it exposes a display Caption.
                listScheduleStatus = new BindableList<UIScheduleStatus> {
                    new UIScheduleStatus(ScheduleStatus.NoStatus),
                    new UIScheduleStatus(ScheduleStatus.WaitingOnOthers),
                    new UIScheduleStatus(ScheduleStatus.InProcess),
                    new UIScheduleStatus(ScheduleStatus.Deferred),
                    new UIScheduleStatus(ScheduleStatus.Completed)
                };

                // The checkbox colours are taken from the theme active for parentItemList when the
                // behaviour is constructed.
                cachedCheckBoxRenderer = new CachedCheckBoxRenderer(ThemeManager.Instance.GetActiveTheme(
                    parentItemList).CheckBoxColors);
            }

            #region Views

            public override ICollectionView<TaskItem> CreateView(IViewProvider viewProvider,
                IUIDispatcher dispatcher, CancellationToken cancellationToken, params SortField[] sortFields)
            {
                // MaxValue stands for no upper bound, so without a due-before condition the
                // interval covers every due date.
                DateTime dueBeforeDate = DateTime.MaxValue;
                // The next line reads Query straight from the cast result, so this method relies
                // on the provider being an AggregatedViewProvider.
                var aggregatedViewProvider = viewProvider as AggregatedViewProvider;
                if (aggregatedViewProvider.Query != null) {
                    var boolQuery = aggregatedViewProvider.Query as BooleanQuery;
                    if (boolQuery != null) {
                        // Collects the local end value of every DueBeforeQuery condition found in
                        // the boolean query.
                        var dueBeforeLocalCollection = boolQuery.GetValueFromSearchCondition((DueBeforeQuery dq) => {
                            return dq.EndLocal;
                        });

                        // Only the first collected bound is used; with two DueBeforeQuery
                        // conditions the second is ignored, and with none dueBeforeDate stays
                        // MaxValue.
                        if (dueBeforeLocalCollection.Any()) {
                            dueBeforeDate = dueBeforeLocalCollection.First();
                        }
                    }
                }

                // A single interval from MinValue to the bound is passed, and the caller's sort
                // fields are forwarded unchanged.
                return viewProvider.CreateTaskView(dispatcher, cancellationToken, new TimeInterval[] {
                    new TimeInterval(DateTime.MinValue, dueBeforeDate)}, sortFields);
            }

            #endregion

            #region Output View Configs

            /// <summary>
            /// multiline picks the compact layout and all adds optional columns; both layouts end
            /// with the same sort settings built below.
            /// </summary>
            public override ColumnConfig GetColumnConfig(ColumnConfigKind kind, bool multiline, bool all)
            {
                if (kind == ColumnConfigKind.Mini || kind == ColumnConfigKind.CalendarAgenda ||
                    kind == ColumnConfigKind.CalendarTaskPreview || kind == ColumnConfigKind.CalendarAgendaRightSplitter ||
                    kind == ColumnConfigKind.CalendarAgendaLeftSplitter || kind == ColumnConfigKind.Widget ||
                    // The task module's own views (ColumnDefaultConfigPair.Tasks*) list the same columns.
                    kind is ColumnConfigKind.TasksAll or ColumnConfigKind.TasksAllWithFolder or ColumnConfigKind.TasksUpcoming
                        or ColumnConfigKind.TasksUpcomingWithFolder or ColumnConfigKind.TasksCompleted or ColumnConfigKind.TasksCompletedWithFolder)
                {
                    // Columns appear in the order they are added, each name paired with its size
                    // value.
                    var columnConfig = new List<ColumnItem>();

                    // The multiline layout starts with an Icon column and never includes Location,
                    // Start, Percent, Description, Updated, Folder or AccountName, even when all
                    // is true; for Widget it yields twelve columns, Icon through Account.
                    if (multiline) {
                        columnConfig.Add(new ColumnItem(IconColumnName, 22));
                        columnConfig.Add(new ColumnItem(StatusColumnName, 22));
                        columnConfig.Add(new ColumnItem(AttachmentColumnName, 22));
                        columnConfig.Add(new ColumnItem(RecurringColumnName, 22));
                        columnConfig.Add(new ColumnItem(SummaryColumnName, 220));
                        columnConfig.Add(new ColumnItem(ReminderColumnName, 22));
                        columnConfig.Add(new ColumnItem(DueColumnName, 120));
                        columnConfig.Add(new ColumnItem(UserStatusColumnName, 70));

                        // Completed is shown for the left agenda splitter and the widget, whose
                        // rows are sorted by completion, or whenever all is requested.
                        if (kind == ColumnConfigKind.CalendarAgendaLeftSplitter || kind == ColumnConfigKind.Widget || all)
                        {
                            columnConfig.Add(new ColumnItem(CompletedColumnName, 120));
                        }

                        columnConfig.Add(new ColumnItem(CreatedColumnName, 120));
                        columnConfig.Add(new ColumnItem(CATEGORY_COLUMN_NAME, 60));

                        // The narrow Account column is added for the agenda, right splitter and
                        // widget kinds, or when all is set.
                        if (kind == ColumnConfigKind.CalendarAgenda || kind == ColumnConfigKind.CalendarAgendaRightSplitter || kind == ColumnConfigKind.Widget || all)
                        {
                            columnConfig.Add(new ColumnItem(AccountColumnName, 24));
                        }
                    }
                    else {
                        // The single-line layout has no Icon column; for Mini with all false it
                        // yields eight columns: Status, Attachment, Recurring, Summary, Due,
                        // UserStatus, Created and the category column.
                        columnConfig.Add(new ColumnItem(StatusColumnName, 22));
                        columnConfig.Add(new ColumnItem(AttachmentColumnName, 22));
                        columnConfig.Add(new ColumnItem(RecurringColumnName, 22));
                        columnConfig.Add(new ColumnItem(SummaryColumnName, 220));

                        if (all) columnConfig.Add(new ColumnItem(LocationColumnName, 160));
                        if (all) columnConfig.Add(new ColumnItem(ReminderColumnName, 22));
                        // Start, Percent, Updated, Folder and AccountName are written as literal
                        // names rather than constants.
                        if (all) columnConfig.Add(new ColumnItem("Start", 120));

                        columnConfig.Add(new ColumnItem(DueColumnName, 120));
                        columnConfig.Add(new ColumnItem(UserStatusColumnName, 70));

                        if (kind == ColumnConfigKind.CalendarAgendaLeftSplitter || kind == ColumnConfigKind.Widget || all)
                        {
                            columnConfig.Add(new ColumnItem(CompletedColumnName, 120));
                        }

                        // With all true the single-line layout holds eighteen columns, ending with
                        // Updated, the category column, Folder, AccountName and Account.
                        if (all) columnConfig.Add(new ColumnItem("Percent", 70));
                        if (all) columnConfig.Add(new ColumnItem(DescriptionColumnName, 260));
                        columnConfig.Add(new ColumnItem(CreatedColumnName, 120));
                        if (all) columnConfig.Add(new ColumnItem("Updated", 120));
                        columnConfig.Add(new ColumnItem(CATEGORY_COLUMN_NAME, 60));

                        if (kind == ColumnConfigKind.CalendarAgenda || kind == ColumnConfigKind.CalendarAgendaRightSplitter || kind == ColumnConfigKind.Widget || all)
                        {
                            columnConfig.Add(new ColumnItem("Folder", 150));
                        }

                        if (all) columnConfig.Add(new ColumnItem("AccountName", 120));

                        if (kind == ColumnConfigKind.CalendarAgenda || kind == ColumnConfigKind.CalendarAgendaRightSplitter || kind == ColumnConfigKind.Widget || all)
                        {
                            columnConfig.Add(new ColumnItem(AccountColumnName, 24));
                        }
                    }

                    // The primary sort column is Completed for Widget and the left splitter and
                    // Due for every other kind; the right-splitter arm gives the same result as
                    // the default.
                    var sortField = kind switch
                    {
                        ColumnConfigKind.Widget => CompletedColumnName,
                        ColumnConfigKind.CalendarAgendaLeftSplitter => CompletedColumnName,
                        ColumnConfigKind.CalendarAgendaRightSplitter => DueColumnName,
                        _ => DueColumnName
                    };

                    // Each array pairs with the two sort fields: Widget and the left splitter list
                    // the most recently completed first, with newer creations first on ties, while
                    // other kinds list the earliest due first and break ties by newest creation.
                    var sortOrders = kind switch
                    {
                        ColumnConfigKind.Widget => new SortOrder[] { SortOrder.Descending, SortOrder.Descending },
                        ColumnConfigKind.CalendarAgendaLeftSplitter => new SortOrder[] { SortOrder.Descending, SortOrder.Descending },
                        _ => new SortOrder[] { SortOrder.Ascending, SortOrder.Descending }
                    };

                    // Created is always the secondary sort field, so rows with equal primary
                    // values still get a fixed order.
                    return new ColumnConfig(kind, columnConfig.ToArray(), new string[] { sortField, CreatedColumnName }, sortOrders, multiline);
                }

                // Kinds outside the handled set get no configuration, so callers must handle a
                // null result.
                return null;
            }

            #endregion
        }

        #endregion
    }
}
