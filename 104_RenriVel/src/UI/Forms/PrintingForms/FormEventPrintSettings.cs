/*
 * Builds a fixed dialog of calendar print choices from a CalendarPaintOptions object, with each
 * control starting at the option's current value. The controls sit in a three-column table of
 * label, first control and second control, with bold section headings for day, week and month.
 * Checking a "use the calendar's hours" box disables that section's two time pickers. All thirteen
 * values are written back into the same options object only when the dialog closes with OK and the
 * close isn't cancelled; Cancel leaves the object untouched.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Controls.Calendar;

namespace RenriVel.UI.Forms.PrintingForms;

/// <summary>
/// The calendar print settings: for the day and the week printout the granularity and the printed
/// hours (or the calendar's own range), the week and month on work days only, the month in landscape
/// and one month a page, and grayscale. OK writes the choices into the given paint options.
/// </summary>
public class FormEventPrintSettings : BorderlessBaseForm
{
	/// <summary>
	/// This is the caller's object, changed in place on OK.
	/// </summary>
	private readonly CalendarPaintOptions paintOptions;
	private readonly ComboBox comboDayGranularity, comboWeekGranularity;
	private readonly DateTimePickerEx pickerDayFrom, pickerDayTo, pickerWeekFrom, pickerWeekTo;
	private readonly CheckBox checkDayUseCalendarRange, checkWeekUseCalendarRange, checkWeekOnlyWorkdays,
		checkMonthOnlyWorkdays, checkMonthLandscape, checkOneMonthPerPage, checkGrayscale;

	public FormEventPrintSettings(CalendarPaintOptions paintOptions)
	{
		this.paintOptions = paintOptions;

		Text = "Print settings";
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = MinimizeBox = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		// AutoSize with GrowAndShrink lets the form take the size of its table instead of a fixed
		// size.
		AutoSize = true;
		AutoSizeMode = AutoSizeMode.GrowAndShrink;

		comboDayGranularity = CreateGranularityCombo(paintOptions.DayGranularity);
		comboWeekGranularity = CreateGranularityCombo(paintOptions.WeekGranularity);
		pickerDayFrom = CreateTimePicker(paintOptions.DayPaintFrom);
		pickerDayTo = CreateTimePicker(paintOptions.DayPaintTo);
		pickerWeekFrom = CreateTimePicker(paintOptions.WeekPaintFrom);
		pickerWeekTo = CreateTimePicker(paintOptions.WeekPaintTo);
		checkDayUseCalendarRange = CreateCheck("Use the calendar's hours", paintOptions.DayUseCalendarRange);
		checkWeekUseCalendarRange = CreateCheck("Use the calendar's hours", paintOptions.WeekUseCalendarRange);
		checkWeekOnlyWorkdays = CreateCheck("Work days only", paintOptions.WeekOnlyWorkdays);
		checkMonthOnlyWorkdays = CreateCheck("Work days only", paintOptions.MonthOnlyWorkdays);
		checkMonthLandscape = CreateCheck("Landscape", paintOptions.MonthPrintLandscape);
		checkOneMonthPerPage = CreateCheck("Exactly one month a page", paintOptions.OneMonthPerPage);
		checkGrayscale = CreateCheck("Print in grayscale", paintOptions.PrintInGrayscale);
		// Each box turns its section's pickers off while the calendar's own hours are used.
		checkDayUseCalendarRange.CheckedChanged += (s, e) => pickerDayFrom.Enabled = pickerDayTo.Enabled = !checkDayUseCalendarRange.Checked;
		checkWeekUseCalendarRange.CheckedChanged += (s, e) => pickerWeekFrom.Enabled = pickerWeekTo.Enabled = !checkWeekUseCalendarRange.Checked;
		// The handlers were attached after the boxes got their start values, so the pickers' start
		// state is set here by hand.
		pickerDayFrom.Enabled = pickerDayTo.Enabled = !checkDayUseCalendarRange.Checked;
		pickerWeekFrom.Enabled = pickerWeekTo.Enabled = !checkWeekUseCalendarRange.Checked;

		var buttonOk = new ControlButton { Text = Resources.UI.Controls_base.Ok, DialogResult = DialogResult.OK, AutoSize = true };
		var buttonCancel = new ControlButton { Text = Resources.UI.Controls_base.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true };
		var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
		buttons.Controls.Add(buttonCancel);
		buttons.Controls.Add(buttonOk);

		// Column 0 holds a row's label, and columns 1 and 2 hold its controls.
		var table = new TableLayoutPanel { ColumnCount = 3, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(10) };
		AddRow(table, "Day", null, null);
		AddRow(table, "Granularity (minutes)", comboDayGranularity, null);
		AddRow(table, "Hours", pickerDayFrom, pickerDayTo);
		AddRow(table, string.Empty, checkDayUseCalendarRange, null);
		AddRow(table, "Week", null, null);
		AddRow(table, "Granularity (minutes)", comboWeekGranularity, null);
		AddRow(table, "Hours", pickerWeekFrom, pickerWeekTo);
		AddRow(table, string.Empty, checkWeekUseCalendarRange, null);
		AddRow(table, string.Empty, checkWeekOnlyWorkdays, null);
		AddRow(table, "Month", null, null);
		AddRow(table, string.Empty, checkMonthOnlyWorkdays, null);
		AddRow(table, string.Empty, checkMonthLandscape, null);
		AddRow(table, string.Empty, checkOneMonthPerPage, null);
		AddRow(table, string.Empty, checkGrayscale, null);
		// After the fourteen AddRow calls RowCount is 14, so the buttons take the next free row
		// and span all three columns.
		table.Controls.Add(buttons, 0, table.RowCount);
		table.SetColumnSpan(buttons, 3);
		Controls.Add(table);

		// Enter and Escape press OK and Cancel, and the buttons' DialogResult closes the form.
		AcceptButton = buttonOk;
		CancelButton = buttonCancel;
	}

	protected override void OnFormClosing(FormClosingEventArgs e)
	{
		base.OnFormClosing(e);
		// base.OnFormClosing runs first so that any FormClosing handler can still cancel; a
		// cancelled or non-OK close writes nothing.
		if (DialogResult != DialogResult.OK || e.Cancel)
			return;

		// The items are boxed ints and CreateGranularityCombo always selects one, so the casts get
		// a value.
		paintOptions.DayGranularity = (int)comboDayGranularity.SelectedItem;
		paintOptions.WeekGranularity = (int)comboWeekGranularity.SelectedItem;
		// Only the time of day is kept, pinned to the first day of year 1: a picker showing 08:30
		// stores 0001-01-01 08:30.
		paintOptions.DayPaintFrom = DateTime.MinValue + pickerDayFrom.Value.TimeOfDay;
		paintOptions.DayPaintTo = DateTime.MinValue + pickerDayTo.Value.TimeOfDay;
		paintOptions.WeekPaintFrom = DateTime.MinValue + pickerWeekFrom.Value.TimeOfDay;
		paintOptions.WeekPaintTo = DateTime.MinValue + pickerWeekTo.Value.TimeOfDay;
		paintOptions.DayUseCalendarRange = checkDayUseCalendarRange.Checked;
		paintOptions.WeekUseCalendarRange = checkWeekUseCalendarRange.Checked;
		paintOptions.WeekOnlyWorkdays = checkWeekOnlyWorkdays.Checked;
		paintOptions.MonthOnlyWorkdays = checkMonthOnlyWorkdays.Checked;
		paintOptions.MonthPrintLandscape = checkMonthLandscape.Checked;
		paintOptions.OneMonthPerPage = checkOneMonthPerPage.Checked;
		paintOptions.PrintInGrayscale = checkGrayscale.Checked;
	}

	/// <summary>The calendar's granularities; a stored value not among them is offered too.</summary>
	private static ComboBox CreateGranularityCombo(int value)
	{
		var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 100 };
		// The stored value joins the calendar's values, duplicates drop out, values of zero or
		// less are left out and the rest are sorted; if the calendar offered 15 and 30 and 20 was
		// stored, the list reads 15, 20, 30.
		foreach (int granularity in controlCalendar.CalendarGranularityValues.Union(new[] { value }).Where(g => g > 0).OrderBy(g => g))
			combo.Items.Add(granularity);
		// A stored value of zero or less selects the calendar's first granularity instead.
		combo.SelectedItem = value > 0 ? value : controlCalendar.CalendarGranularityValues[0];
		return combo;
	}

	private static DateTimePickerEx CreateTimePicker(DateTime value)
	{
		// The picker needs a full date, so the stored time of day is put on today's date; the date
		// part is dropped again on OK.
		return new DateTimePickerEx { Format = DateTimePickerFormat.Time, ShowUpDown = true, Width = 100, Value = DateTime.Today + value.TimeOfDay };
	}

	private static CheckBox CreateCheck(string text, bool value)
	{
		return new CheckBox { Text = text, AutoSize = true, Checked = value };
	}

	private static void AddRow(TableLayoutPanel table, string label, Control first, Control second)
	{
		// The post-increment gives the old RowCount as this row's index and reserves a new row.
		int row = table.RowCount++;
		// A row with no control gets a bold label, which makes it a section heading; rows with an
		// empty label put a check box under the heading.
		table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left, Font = first == null ? new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold) : null }, 0, row);
		if (first != null)
			table.Controls.Add(first, 1, row);
		if (second != null)
			table.Controls.Add(second, 2, row);
	}
}
