/*
 * Builds the task grid's columns and supplies the per-cell behaviour that plain property binding
 * cannot give. CreateDataGridColumn turns a column name into a configured DataGridColumn: header
 * text, width, edit mode, a getter/setter pair on TaskItem, and grouping rules. Later, the grid's
 * painting, sorting and grouping go through GetCellText, GetCellImage, GetSortField and
 * NeedGroupTitle, which use the same column names to choose their result. The shared state read
 * here comes from parentControl: its grid's MultiLine flag, its ActiveFilterType, and its Open
 * method.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.HtmlConversion;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.Schedule;
using RenriVel.Storage;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Query;
using RenriVel.Storage.Task.Query;
using RenriVel.UI.Schedule;
using RenriVel.Utils;
using GroupInterval = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridGroupInterval;

namespace RenriVel.UI.Controls.Tasks;

public partial class controlTasks : controlTasksNonGenericParent,
    RenriVel.UI.Categories.ICategoryGroupEditable, IControlWithPopup
{
    protected new partial class TaskItemBehaviour :
        controlItemListGeneric<RenriVel.Storage.Application.Task.TaskItem>.ItemBehaviour
    {
        /// <summary>
        /// Maps one column name to a new column, or throws for a name it does not know, so callers
        /// may pass only the names handled below. "Flag" gets no column at all and returns null.
        /// Explicit ContextMenuOrder values across the cases run from 1 (Due) to 8 (Recurring), and
        /// most other columns use int.MaxValue; Icon and Status set none.
        /// </summary>
        public override DataGridColumn CreateDataGridColumn(string name)
        {
            DataGridColumn column;

            switch (name)
            {
                // A fixed 22-pixel, read-only column that shows only an image. It sets no binding,
                // and its cells can't be selected or grouped.
                case IconColumnName:
                    column = new DataGridColumn(name, UI_base.Icon,
                        22)
                    {
                        DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
                        HorizontalAlign = HorizontalAlignment.Center,
                        ContentHorizontalAlign = HorizontalAlignment.Center,
                        UseFixedWidth = true,
                        EditMode = EditModeType.ReadOnly,
                        AllowSelection = false,
                        UseGroups = false,
                    };
                    break;

                // Summary is editable and uses a custom binding. Its setter turns a null edit
                // value into an empty string, so Summary is never assigned null from the grid.
                case SummaryColumnName:
                    column = new DataGridColumn(name, UI_base.Title, 260)
                    {
                        EditMode = EditModeType.Editable,
                        UseGroups = false,
                        UseCustomBinding = true,
                        ContextMenuOrder = 4
                    };
                    column.SetBinding<RenriVel.Storage.Application.Task.TaskItem>(
                        item => item.Summary, (item, value) => { item.Summary = (string)value ?? string.Empty; });
                    break;

                // Described as notes in the header, this column edits the raw Description. The
                // text it shows is flattened HTML from GetCellText, so the displayed value and the
                // edited value can differ.
                case DescriptionColumnName:
                    column = new DataGridColumn(name, RenriVel.Resources.UI.Forms.Notes, 260)
                    {
                        EditMode = EditModeType.Editable,
                        UseGroups = false,
                        UseCustomBinding = true,
                        ContextMenuOrder = int.MaxValue
                    };
                    column.SetBinding<RenriVel.Storage.Application.Task.TaskItem>(
                        item => item.Description,
                        (item, value) => { item.Description = (string)value ?? string.Empty; });
                    break;

                // Location keeps the same null-to-empty rule as Summary. It sets no UseGroups
                // value, so it keeps the column's default grouping.
                case LocationColumnName:
                    column = new DataGridColumn(name, UI_base.Location, 260)
                    {
                        EditMode = EditModeType.Editable,
                        ContextMenuOrder = int.MaxValue
                    };
                    column.SetBinding<RenriVel.Storage.Application.Task.TaskItem>(
                        item => item.Location, (item, value) => { item.Location = (string)value ?? string.Empty; });
                    break;

                // The setter uses Convert.ToInt32, so a null edit value stores 0. A numeric string
                // such as "40" stores 40, and a non-numeric string throws FormatException.
                case "Percent":
                    column = new DataGridColumn(name, UI_base.Percent, 70)
                    {
                        EditMode = EditModeType.Editable,
                        UseLetterLookup = false,
                        ContextMenuOrder = int.MaxValue,
                    };
                    column.SetBinding<RenriVel.Storage.Application.Task.TaskItem>(
                        item => item.PercentComplete, (item, value) => item.PercentComplete = Convert.ToInt32(value));

                    // The bounds rise as 1, 51, 86 and 100, each with its own caption. A last
                    // entry with a null bound is labelled Completed, and Intervals mode takes the
                    // group caption from this list.
                    var percentIntervals = new List<GroupInterval>
                    {
                        new(1, Controls_base.NoProgress),
                        new(51, Controls_base.PartiallyCompleted),
                        new(86, Controls_base.MoreThanHalfCompleted),
                        new(100, Controls_base.AlmostCompleted),
                        new(null, Controls_base.Completed)
                    };
                    column.GroupIntervals = percentIntervals;
                    column.GroupTextType = DataGridGroupTextType.Intervals;
                    break;

                // Start is shown with the short date pattern "d". Its group ranges come from a
                // generator over local dates rather than from a fixed list.
                case "Start":
                    column = new DataGridColumn(name, UI_base.Start, 70)
                    {
                        DateTimeFormat = "d",
                        EditMode = EditModeType.Editable,
                        UseLetterLookup = false,
                        ContextMenuOrder = int.MaxValue,
                        GroupIntervalsGenerator =
                            new DataGridColumn.GroupIntervalsGeneratorDelegate(
                                DataGridGroup.GetGroupIntervalsForLocalDate),
                        GroupTextType = DataGridGroupTextType.Intervals,
                    };
                    // The setter unboxes to DateTime after EnsureNotNull, so the edit value must
                    // be a boxed DateTime. Any other type fails the cast.
                    column.SetBinding<RenriVel.Storage.Application.Task.TaskItem>(
                        item => item.StartLocal, (item, value) => item.StartLocal = (DateTime)value.EnsureNotNull());
                    break;

                // Although the column is called Due, it is bound to EndLocal. Its grouping list is
                // picked from the parent's filter once, when the column is built: All uses
                // future-oriented universal-date intervals, and Upcoming and every other filter
                // use the plain universal-date intervals.
                case DueColumnName:
                    column = new DataGridColumn(name, UI_base.Due, 70)
                    {
                        DateTimeFormat = "d",
                        EditMode = EditModeType.Editable,
                        UseLetterLookup = false,
                        ContextMenuOrder = 1,
                        GroupIntervals = parentControl.ActiveFilterType switch
                        {
                            RenriVel.UI.Tasks.FilterType.All => DataGridGroup.GetGroupIntervalsForFutureUniversalDate(),
                            RenriVel.UI.Tasks.FilterType.Upcoming =>
                                DataGridGroup.GetGroupIntervalsForUniversalDate(),
                            _ => DataGridGroup.GetGroupIntervalsForUniversalDate(),
                        },
                        GroupTextType = DataGridGroupTextType.Intervals,
                        UseCustomBinding = true
                    };
                    column.SetBinding<RenriVel.Storage.Application.Task.TaskItem>(
                        item => item.EndLocal, (item, value) => item.EndLocal = (DateTime)value.EnsureNotNull());

                    break;

                // Completed binds the completion DateTime, while the Status column binds the
                // IsCompleted flag. Its groups come from the universal-date generator.
                case CompletedColumnName:
                    column = new DataGridColumn(name, UI_base.Completed, 70)
                    {
                        DateTimeFormat = "d",
                        EditMode = EditModeType.Editable,
                        UseLetterLookup = false,
                        ContextMenuOrder = int.MaxValue,
                        GroupIntervalsGenerator =
                            new DataGridColumn.GroupIntervalsGeneratorDelegate(DataGridGroup
                                .GetGroupIntervalsForUniversalDate),
                        GroupTextType = DataGridGroupTextType.Intervals,
                    };
                    column.SetBinding<RenriVel.Storage.Application.Task.TaskItem>(
                        item => item.Completed, (item, value) => item.Completed = (DateTime)value.EnsureNotNull());
                    break;

                // Created sets no EditMode. Its binding has a getter and a null setter, so the
                // value is never written back from the grid, and GetCellText formats the displayed
                // text.
                case CreatedColumnName:
                    column = new DataGridColumn(name, UI_base.Created, 70)
                    {
                        UseCustomBinding = true,
                        UseLetterLookup = false,
                        ContextMenuOrder = 3,
                        GroupIntervalsGenerator =
                            new DataGridColumn.GroupIntervalsGeneratorDelegate(DataGridGroup
                                .GetGroupIntervalsForUniversalDate),
                        GroupTextType = DataGridGroupTextType.Intervals,
                    };
                    // A null setter means the binding is read only.
                    column.SetBinding<RenriVel.Storage.Application.Task.TaskItem>(item => item.Created, null);
                    break;

                // This column sets no binding. Both its cell text and its group title come from
                // AccountUtils.GetAccountName, through GetCellText and NeedGroupTitle.
                case "AccountName":
                    column = new DataGridColumn(name, UI_base.AccountName, 90)
                    {
                        EditMode = EditModeType.ReadOnly,
                        GroupTextType = DataGridGroupTextType.FromToString,
                        ContextMenuOrder = int.MaxValue,
                    };
                    break;

                // This is a fixed 24-pixel image-only column with no binding of its own.
                // GetCellImage supplies its picture, the account avatar, and its group title and
                // sort match the AccountName column.
                case AccountColumnName:
                    column = new DataGridColumn(name, UI_base.AccountIcon, 24)
                    {
                        GroupTextType = DataGridGroupTextType.FromToString,
                        EditMode = EditModeType.ReadOnly,
                        UseFixedWidth = true,
                        DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
                        UseBindingImages = true,
                        ContentVerticalAlign = VerticalAlignment.Center,
                        ContextMenuOrder = int.MaxValue,
                    };
                    break;

                // Status is the completion checkbox, a fixed-width column that can't be selected
                // and is centred both ways.
                case StatusColumnName:
                    column = new DataGridColumn(name, UI_base.CompletedCheckbox, 24)
                    {
                        EditMode = EditModeType.Editable,
                        DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
                        HorizontalAlign = HorizontalAlignment.Center,
                        ContentHorizontalAlign = HorizontalAlignment.Center,
                        ContentVerticalAlign = VerticalAlignment.Center,
                        UseLetterLookup = false,
                    };
                    // The setter compares the incoming value with a boxed true. A boxed true marks
                    // the task completed, while false, null, or any non-bool value such as the
                    // string "true" clears it.
                    column.SetBindingCheckBox<RenriVel.Storage.Application.Task.TaskItem>(
                        item => item.IsCompleted, null,
                        (item, value) => { item.IsCompleted = Equals(value, true); });
                    column.AllowSelection = false;
                    column.UseFixedWidth = true;
                    // ExactValues grouping pairs the value 0L with the Not Completed caption. The
                    // entry with a null value carries the Completed caption.
                    var statusIntervals = new List<GroupInterval>
                    {
                        new(0L, Controls_base.NotCompleted),
                        new(null, Controls_base.Completed)
                    };
                    column.GroupIntervals = statusIntervals;
                    column.GroupTextType = DataGridGroupTextType.ExactValues;
                    break;

                // Recurring, Attachment and Reminder share one shape: read-only, image-only, fixed
                // at 24 pixels, not selectable, and grouped by exact value, with 0L for the
                // "without" caption and null for the "with" caption. Only their headers,
                // ContextMenuOrder values (8, 6, 7) and captions differ.
                case RecurringColumnName:
                    column = new DataGridColumn(name, UI_base.Recurring, 24)
                    {
                        EditMode = EditModeType.ReadOnly,
                        DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
                        HorizontalAlign = HorizontalAlignment.Center,
                        ContentHorizontalAlign = HorizontalAlignment.Center,
                        ContentVerticalAlign = VerticalAlignment.Center,
                        AllowSelection = false,
                        UseFixedWidth = true,
                        ContextMenuOrder = 8,
                    };
                    var recurringIntervals = new List<GroupInterval>
                    {
                        new(0L, Controls_base.NotRecurring),
                        new(null, Controls_base.Reccurring)
                    };
                    column.GroupIntervals = recurringIntervals;
                    column.GroupTextType = DataGridGroupTextType.ExactValues;
                    break;

                case AttachmentColumnName:
                    column = new DataGridColumn(name, UI_base.HasAttachment, 24)
                    {
                        EditMode = EditModeType.ReadOnly,
                        DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
                        HorizontalAlign = HorizontalAlignment.Center,
                        ContentHorizontalAlign = HorizontalAlignment.Center,
                        ContentVerticalAlign = VerticalAlignment.Center,
                        AllowSelection = false,
                        UseFixedWidth = true,
                        ContextMenuOrder = 6,
                    };
                    var attachmentIntervals = new List<GroupInterval>
                    {
                        new(0L, Controls_base.NoAttachments),
                        new(null, Controls_base.WithAtachments)
                    };
                    column.GroupIntervals = attachmentIntervals;
                    column.GroupTextType = DataGridGroupTextType.ExactValues;
                    break;

                case ReminderColumnName:
                    column = new DataGridColumn(name, UI_base.Reminder, 24)
                    {
                        EditMode = EditModeType.ReadOnly,
                        DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
                        HorizontalAlign = HorizontalAlignment.Center,
                        ContentHorizontalAlign = HorizontalAlignment.Center,
                        ContentVerticalAlign = VerticalAlignment.Center,
                        AllowSelection = false,
                        UseFixedWidth = true,
                        ContextMenuOrder = 7,
                    };
                    var reminderIntervals = new List<GroupInterval>
                    {
                        new(0L, Controls_base.NoReminder),
                        new(null, Controls_base.HasReminder)
                    };
                    column.GroupIntervals = reminderIntervals;
                    column.GroupTextType = DataGridGroupTextType.ExactValues;
                    break;

                // Returning here skips setColumnImages, and the caller receives null in place of a
                // column.
                case "Flag":
                    return null;

                // Categories edit at once in a custom edit control and have no binding set here.
                // Sorting goes through LocalizeCategories, group titles come from NeedGroupTitle,
                // and the padding of 2 horizontal and 1 vertical spaces the cell content.
                case CATEGORY_COLUMN_NAME:
                    column = new DataGridColumn(name, UI_base.Tag, 90)
                    {
                        EditMode = EditModeType.Editable,
                        EditStyle = EditStyleType.Immediately,
                        GroupTextType = DataGridGroupTextType.FromToString,
                        SortFieldCallback = RenriVel.UI.Categories.CommonOperations.LocalizeCategories,
                        UseGroups = true,
                        UseCustomEditControl = true,
                        CellSpacing = new Padding(2, 1, 2, 1),
                        ContextMenuOrder = 5,
                        UseCustomBinding = true,
                    };
                    break;

                // The cell shows Folder?.DisplayName, so a task without a folder shows null.
                // NeedGroupTitle, by contrast, titles folder groups with Folder.DisplayPath.
                case "Folder":
                    column = new DataGridColumn(name, UI_base.Folder, 150)
                    {
                        EditMode = EditModeType.ReadOnly,
                        GroupTextType = DataGridGroupTextType.FromToString,
                        ContextMenuOrder = int.MaxValue,
                    };
                    column.SetBinding<RenriVel.Storage.Application.Task.TaskItem>(item => item.Folder?.DisplayName,
                        null);
                    break;

                // Updated is the only column that uses the general pattern "g" (date plus time)
                // and the UserDefined edit mode. Its groups come from local dates, and its binding
                // only reads LastModified.
                case "Updated":
                    column = new DataGridColumn(name, UI_base.Updated, 120)
                    {
                        DateTimeFormat = "g",
                        EditMode = EditModeType.UserDefined,
                        GroupIntervalsGenerator =
                            new DataGridColumn.GroupIntervalsGeneratorDelegate(
                                DataGridGroup.GetGroupIntervalsForLocalDate),
                        GroupTextType = DataGridGroupTextType.Intervals,
                        UseLetterLookup = false,
                        ContextMenuOrder = int.MaxValue,
                    };
                    column.SetBinding<RenriVel.Storage.Application.Task.TaskItem>(item => item.LastModified, null);
                    break;

                // The detail list holds one 200-pixel column, named StatusColumnName.
                // SetMasterDetailMode later receives this list to lay out the drop-down rows.
                case UserStatusColumnName:
                    var cols = new List<DataGridColumn>();
                    var colStatus = new DataGridColumn(StatusColumnName, 200);
                    colStatus.SetBinding<UIScheduleStatus>(item => item.Caption, null);
                    cols.Add(colStatus);

                    column = new DataGridColumn(name, UI_base.Status, 120)
                    {
                        UseCustomBinding = true,
                        EditMode = EditModeType.Editable,
                        GroupTextType = DataGridGroupTextType.FromToString,
                        UseGroups = true,
                        ContextMenuOrder = 2
                    };
                    // The edit value is cast to ScheduleStatus after EnsureNotNull, so the
                    // drop-down must supply a boxed ScheduleStatus. Display text does not come
                    // from this getter: GetCellText maps UserStatus through
                    // MapScheduleStatusToTaskStatus.
                    column.SetBinding<RenriVel.Storage.Application.Task.TaskItem>(
                        item => item.UserStatus, (item, value) => item.UserStatus = (ScheduleStatus)value.EnsureNotNull());
                    // The status editor is a master-detail drop-down. Its rows are
                    // UIScheduleStatus values, which show Caption, and a chosen row writes its
                    // Status back to the task.
                    column.SetMasterDetailMode(cols, "Status");
                    break;

                default:
                    // Reached for any name without a case, so column lists fed to this method may
                    // contain only known names.
                    throw new ArgumentOutOfRangeException(nameof(name));
            }

            // Runs for every column built above. The Flag return and the throwing default never
            // reach it.
            setColumnImages(column);

            return column;
        }

        /// <summary>
        /// In single-line mode the grid is given the IsCompleted property name to drive font
        /// selection per row. In multi-line mode it gets an empty string.
        /// </summary>
        public override string GetFontSelectionBindingProperty()
        {
            return !parentControl.DataGrid.MultiLine ? nameof(RenriVel.Storage.Application.Task.TaskItem.IsCompleted) : string.Empty;
        }

        /// <summary>
        /// Only the account icon column gets an image here: the task's account avatar, a 16 by 16
        /// size scaled against parentControl. Every other column gets null from this method.
        /// </summary>
        public override Image GetCellImage(int rowIndex, DataGridColumn column,
            RenriVel.Storage.Application.Task.TaskItem task)
        {
            if (column.Name == AccountColumnName)
                return DesktopAccountUtils.GetAccountAvatar(task,
                    ScaleUtils.Scale(parentControl, new Size(16, 16)));

            return null;
        }

        /// <summary>
        /// Handles the columns whose shown text is not the bound value. Any other column falls
        /// through to the base implementation.
        /// </summary>
        public override string GetCellText(int rowIndex, DataGridColumn column,
            RenriVel.Storage.Application.Task.TaskItem task)
        {
            switch (column.Name)
            {
                case DescriptionColumnName:
                    // The HTML description becomes plain text, and then line breaks become spaces
                    // so the cell shows one line. Replacing "\r\n" before "\n" makes "a\r\nb"
                    // become "a b". Replacing "\n" first would leave "a\r b", and a lone "\r" is
                    // not replaced.
                    var text = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(task.Description, false);
                    return text.Replace("\r\n", " ").Replace("\n", " ");

                case CreatedColumnName:
                    return DateTimeUtils.DateTimeToString2(task.Created, true);

                case "AccountName":
                    return AccountUtils.GetAccountName(task);

                case UserStatusColumnName:
                    return CommonOperations.MapScheduleStatusToTaskStatus(task.UserStatus);

                default:
                    return base.GetCellText(rowIndex, column, task);
            }
        }

        /// <summary>
        /// Gives the storage-side sort for a column. Several columns share sort fields, and an
        /// unknown name falls back to Start instead of throwing as CreateDataGridColumn does.
        /// </summary>
        public override SortField GetSortField(string columnName)
        {
            switch (columnName)
            {
                case "Start":
                    return ScheduleSort.Start;
                case DueColumnName:
                    return TaskSort.TodoSort;
                case CompletedColumnName:
                    return TaskSort.Completed;
                case RecurringColumnName:
                    return ScheduleSort.Type;
                case DescriptionColumnName:
                    return ScheduleSort.Description;
                // Both account columns sort by the same Account field, so they order rows the same
                // way.
                case "AccountName":
                case AccountColumnName:
                    return ScheduleSort.Account;
                case LocationColumnName:
                    return ScheduleSort.Location;
                case CATEGORY_COLUMN_NAME:
                    // The category sort is built with the localized-name function, so categories
                    // are ordered through their localized names.
                    return TaskSort.GetCategorySort(RenriVel.UI.Categories.CommonOperations
                        .LocalizeCategoryName);
                case ReminderColumnName:
                    return TaskSort.HasReminder;
                case AttachmentColumnName:
                    return TaskSort.HasAttachments;
                case SummaryColumnName:
                    return ScheduleSort.Summary;
                case "Percent":
                    return TaskSort.PercentComplete;
                case CreatedColumnName:
                    return ScheduleSort.Created;
                case "Updated":
                    return ScheduleSort.Updated;
                case "Folder":
                    return ScheduleSort.Folder;
                // The checkbox column sorts by the IsCompleted flag. The Completed date column
                // sorts by its own Completed field.
                case StatusColumnName:
                    return TaskSort.IsCompleted;
                case UserStatusColumnName:
                    return TaskSort.Status;
                default:
                    return ScheduleSort.Start;
            }
        }

        /// <summary>
        /// Titles a group from its first row alone, so all rows in the group are taken to share the
        /// grouped value. The cast expects that row to be a TaskItem.
        /// </summary>
        public override void NeedGroupTitle(object sender, DataGridNeedGroupTitleEventArgs e)
        {
            var item = (RenriVel.Storage.Application.Task.TaskItem)e.Group[0].EnsureNotNull();
            switch (e.Column.Name)
            {
                // Category groups are titled with every category display name of the first task.
                // The second argument is null.
                case CATEGORY_COLUMN_NAME:
                    e.Text = RenriVel.UI.Categories.CommonOperations.GetCategoryDisplayNames(item, null);
                    break;
                case "Folder":
                    // Folder groups use the folder's full DisplayPath, while the folder cells show
                    // DisplayName.
                    e.Text = item.Folder.DisplayPath;
                    break;
                case AccountColumnName:
                case "AccountName":
                    e.Text = AccountUtils.GetAccountName(item);
                    break;
                // Status groups use the same mapped text as the status cells, so group titles and
                // cells agree.
                case UserStatusColumnName:
                    e.Text = CommonOperations.MapScheduleStatusToTaskStatus(item.UserStatus);
                    break;
                // Columns not listed here leave e.Text untouched.
                default:
                    return;
            }
        }

        /// <summary>
        /// Opening an item is handed to the parent control, which is called with false.
        /// </summary>
        public override void OnOpen(object sender, EventArgs e)
        {
            parentControl.Open(false);
        }
    }
}
