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
}
