using RenriVel.Common.UI.Controls.ControlDataGrid;
using Xunit;

namespace RenriVel.Tests;

// The main window's lists: a date column in the "[smart2]" form (the message list's received date) shows today's
// date as its time and an older one as a date, as DateTimeUtils writes them (the grid printed the format itself).
public class MainWindowListTests
{
    [Fact]
    public void SmartDateColumnShowsTodayAsTimeAndAnOlderYearAsDate()
    {
        DateTimeUtils.Implementation ??= new RenriVel.Utils.DateTimeUtilsPlatformSpecificImplementation();
        using var form = new System.Windows.Forms.Form();
        _ = form.Handle; // the X display that the grid's scale factors are read from
        RenriVel.Common.UI.DisplaySettingsManager.Initialize();
        using var grid = new ControlDataGrid();
        var column = new DataGridColumn("Received", "Received", 100) { DateTimeFormat = "[smart2]" };

        var today = DateTime.Today.AddHours(9).ToUniversalTime();
        var old = new DateTime(2001, 2, 3, 12, 0, 0, DateTimeKind.Utc);

        Assert.Equal(DateTimeUtils.ToSafeString(today.ToLocalTime(), "t"), grid.GetDateTimeCellText(column, today));
        Assert.Equal(DateTimeUtils.ToSafeString(old.ToLocalTime(), "d"), grid.GetDateTimeCellText(column, old));
        Assert.Equal(string.Empty, grid.GetDateTimeCellText(column, DateTime.MinValue));
    }

    public class DatedRow { public DateTime Date { get; set; } }

    // A grouped list (the message list by date): a selected message that goes away, with its group, leaves the
    // selection (it stayed selected as a row past the end, and the list's selection count then failed).
    [Fact]
    public void RemovedRowOfAGroupedListLeavesTheSelection()
    {
        DateTimeUtils.Implementation ??= new RenriVel.Utils.DateTimeUtilsPlatformSpecificImplementation();
        using var form = new System.Windows.Forms.Form();
        _ = form.Handle;
        RenriVel.Common.UI.DisplaySettingsManager.Initialize();
        using var grid = new ControlDataGrid();
        var column = new DataGridColumn("Date", "Date", 100)
        {
            Binding = "Date", UseGroups = true, GroupTextType = DataGridGroupTextType.Intervals,
            GroupIntervals = DataGridGroup.GetGroupIntervalsForLocalDate(),
        };
        grid.Columns.Add(column);
        grid.UseGroups = true;
        grid.SetSort(column, System.Windows.Forms.SortOrder.Ascending);
        var rows = new RenriVel.Collections.BindableList<DatedRow> { new() { Date = DateTime.Now.AddYears(-2) }, new() { Date = DateTime.Now } };
        grid.SetDataSource(rows);
        Assert.Equal(4, grid.RowCount); // two groups, each a header and a row

        grid.SelectedRows.Add(3);
        rows.RemoveAt(1);

        Assert.Equal((2, 0, 0), (grid.RowCount, grid.SelectedRows.Count, grid.SelectedItemsCount));
    }

    // The message list while the first sync of a big inbox fills it: older mail comes in above the newest message,
    // which stays in view (the list stayed at its top, with the newest messages out of sight).
    [Fact]
    public void FocusedRowStaysInViewWhenOlderRowsComeInAbove()
    {
        DateTimeUtils.Implementation ??= new RenriVel.Utils.DateTimeUtilsPlatformSpecificImplementation();
        using var form = new System.Windows.Forms.Form();
        _ = form.Handle;
        RenriVel.Common.UI.DisplaySettingsManager.Initialize();
        using var grid = new ControlDataGrid { Size = new System.Drawing.Size(300, 200) };
        var column = new DataGridColumn("Date", "Date", 100)
        {
            Binding = "Date", UseGroups = true, GroupTextType = DataGridGroupTextType.Intervals,
            GroupIntervals = DataGridGroup.GetGroupIntervalsForLocalDate(),
        };
        grid.Columns.Add(column);
        grid.UseGroups = true;
        grid.SetSort(column, System.Windows.Forms.SortOrder.Ascending);
        var rows = new RenriVel.Collections.BindableList<DatedRow> { new() { Date = DateTime.Now } };
        grid.SetDataSource(rows);
        grid.SelectLast();

        for (int i = 1; i <= 40; i++)
            rows.Insert(0, new DatedRow { Date = DateTime.Now.AddMinutes(-i) });

        Assert.Equal(grid.LastRow, grid.FocusedRow);
        Assert.True(grid.IsRowVisible(grid.FocusedRow));
    }

    [Fact]
    public void ClickedToolbarButtonIsTheSenderItsHandlersTakeItsCommandFrom()
    {
        // The main toolbar runs a clicked button's command and the views' tab strips check the clicked tab:
        // both take the clicked button as the sender (it was the strip, so no command or tab ever ran).
        RenriVel.Common.UI.DisplaySettingsManager.Initialize();
        using var strip = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip();
        var reply = new RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton { Command = RenriVel.UI.FormMainCommand.Reply, DropDownSplit = true };
        strip.Items.Add(reply);
        object? clicked = null;
        strip.ItemClicked += (sender, e) => clicked = sender;

        reply.PerformClick();

        Assert.Same(reply, clicked);
    }

    public class CheckRow { public bool Done { get; set; } }

    private sealed class PressableGrid : ControlDataGrid
    {
        public void Press(System.Drawing.Point p) => OnMouseDown(new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, p.X, p.Y, 0));
    }

    // The tasks list's completion column: a click on a row's bound check box ticks the item through the
    // column's setter (the grid drew the box but a click changed nothing).
    [Fact]
    public void ClickOnABoundCheckBoxTicksItsItem()
    {
        using var form = new System.Windows.Forms.Form();
        _ = form.Handle;
        RenriVel.Common.UI.DisplaySettingsManager.Initialize();
        using var grid = new PressableGrid { Size = new System.Drawing.Size(300, 200) };
        var column = new DataGridColumn("Done", "Done", 24) { EditMode = EditModeType.Editable };
        column.SetBindingCheckBox<CheckRow>(r => r.Done, null, (r, value) => r.Done = Equals(value, true));
        grid.Columns.Add(column);
        var rows = new RenriVel.Collections.BindableList<CheckRow> { new() };
        grid.SetDataSource(rows);

        var cell = grid.GetCellBounds(column, 0, false);
        grid.Press(new System.Drawing.Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2));

        Assert.True(rows[0].Done);
    }

    private sealed class KeyGrid : ControlDataGrid
    {
        public void Press(System.Windows.Forms.Keys key) => OnKeyDown(new System.Windows.Forms.KeyEventArgs(key));
    }

    // The message list's keys: Down selects the next message, End the last (the grid took them as input keys but moved
    // nothing, so no other message could be reached from the keyboard).
    [Fact]
    public void DownAndEndKeysSelectTheNextAndLastRow()
    {
        using var form = new System.Windows.Forms.Form();
        _ = form.Handle;
        RenriVel.Common.UI.DisplaySettingsManager.Initialize();
        using var grid = new KeyGrid { Size = new System.Drawing.Size(300, 200) };
        grid.Columns.Add(new DataGridColumn("Done", "Done", 24));
        grid.SetDataSource(new RenriVel.Collections.BindableList<CheckRow> { new(), new(), new() });
        grid.SelectFirst();

        grid.Press(System.Windows.Forms.Keys.Down);
        Assert.Equal((1, 1), (grid.FocusedRow, grid.SelectedRows.Count));
        grid.Press(System.Windows.Forms.Keys.End);
        Assert.Equal(2, grid.FocusedRow);
    }
}
