/*
 * Offers reminder lead times as a drop-down list with an editable text field and converts between
 * the selected row and a TimeSpan. RefreshAdvances builds the rows, optionally headed by a
 * no-reminder row and an at-startup row. SelectedAdvance shifts the selected index past whichever
 * of those two rows are hidden, so one canonical table of positions 0 to 27 serves every layout. A
 * value outside that table becomes a custom row appended at the end, and text typed in the edit
 * box is parsed into customTime when SelectedAdvance is next read. Typing a partial unit word
 * after a space auto-completes it, and the preferred width is cached from the measured text and
 * cleared whenever text, selection or font change.
 */
using RenriVel.Resources.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls;

public class ComboBoxReminderAdvance : ComboBoxWithDataGrid
{
	#region Fields
	/// <summary>
	/// When true, a no-reminder row is listed first; it maps to a TimeSpan of -1 ticks.
	/// </summary>
	protected bool showNoAdvance;
	/// <summary>
	/// When true, an at-startup row follows; it maps to a zero TimeSpan.
	/// </summary>
	protected bool showAtStartup;
	/// <summary>
	/// Last custom value; zero ticks means no custom row is listed, and the setter matches a zero
	/// value to the at-startup position, so zero never lands here.
	/// </summary>
	protected TimeSpan customTime;
	/// <summary>
	/// Flag to indicate whether the text in the edit box is being changed internally by the unit completion.
	/// </summary>
	private bool suggesting;
	/// <summary>
	/// Flag to indicate whether the text in the edit box is changed.
	/// </summary>
	private bool textChanged;
	/// <summary>
	/// Calculated and cached the text size when the text or font is changed.
	/// </summary>
	private Size cachedTextSize;
	/// <summary>
	/// Unit words offered for completion while typing; they are tried in this order and the first
	/// that starts with the typed prefix wins.
	/// </summary>
	private List<string> autoCompleteSource = [];
	#endregion

	#region Constructor
	public ComboBoxReminderAdvance()
	{
		// Rows are only built at run time; in design mode the list stays empty.
		if (!UIUtils.DesignMode)
			RefreshAdvances();

		autoCompleteSource.Add(Controls_base.Seconds);
		autoCompleteSource.Add(Controls_base.Minutes5);
		autoCompleteSource.Add(Controls_base.Hours4);
		autoCompleteSource.Add(Controls_base.Days2);

		DataGrid.MaxAutoHeightRows = 10;
	} 
	#endregion

	#region Properties
	[DefaultValue(false)]
	public bool ShowNoAdvance
	{
		get => showNoAdvance;
		set 
		{ 
			showNoAdvance = value;
			// Rebuilding keeps the rows in step with the index shift that SelectedAdvance applies
			// for this option.
			if (!UIUtils.DesignMode)
				RefreshAdvances();
		}
	}
	[DefaultValue(false)]
	public bool ShowAtStartup
	{
		get => showAtStartup;
		set
		{
			showAtStartup = value;
			// Same rebuild as for ShowNoAdvance, since hiding or showing this row shifts every
			// later index by one.
			if (!UIUtils.DesignMode)
				RefreshAdvances();
		}
	}
	#endregion

	#region Methods
	/// <summary>
	/// Refreshes the items displayed according to current options.
	/// </summary>
	protected void RefreshAdvances()
	{
		// Everything is rebuilt, including the custom row, in the order SelectedAdvance maps
		// positions: no reminder, at startup, the listed options, then custom.
		Items.Clear();

		if (showNoAdvance)
			Items.Add(Controls_base.NoReminder);

		if (showAtStartup)
			Items.Add(Controls_base.Minutes0);

		foreach ((string, TimeSpan) option in UIUtils.EnumReminderOptions(true))
			Items.Add(option.Item1);
		// The custom row is appended only while customTime is non-zero.
		if (customTime.Ticks != 0)
			Items.Add(CreateCustomItem(customTime));
	}

	/// <summary>
	/// Gets or sets the selected advance.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public TimeSpan SelectedAdvance
	{
		get
		{
			// Convert the visible index to a canonical one: with both optional rows hidden,
			// visible 0 becomes 1 and then 2, the five-minute position. An index of -1 is left as
			// is and falls through to the custom case.
			int selected = SelectedIndex;
			if (!showNoAdvance && selected >= 0)
				selected++;
			if (!showAtStartup && selected > 0)
				selected++;
			return selected switch
			{
				0 => new TimeSpan(-1),
				1 => new TimeSpan(0),
				2 => new TimeSpan(0, 5, 0),
				3 => new TimeSpan(0, 10, 0),
				4 => new TimeSpan(0, 15, 0),
				5 => new TimeSpan(0, 20, 0),
				6 => new TimeSpan(0, 30, 0),
				7 => new TimeSpan(0, 45, 0),
				8 => new TimeSpan(1, 0, 0),
				9 => new TimeSpan(1, 30, 0),
				10 => new TimeSpan(2, 0, 0),
				11 => new TimeSpan(3, 0, 0),
				12 => new TimeSpan(4, 0, 0),
				13 => new TimeSpan(5, 0, 0),
				14 => new TimeSpan(6, 0, 0),
				15 => new TimeSpan(7, 0, 0),
				16 => new TimeSpan(8, 0, 0),
				17 => new TimeSpan(9, 0, 0),
				18 => new TimeSpan(10, 0, 0),
				19 => new TimeSpan(11, 0, 0),
				20 => new TimeSpan(12, 0, 0),
				21 => new TimeSpan(18, 0, 0),
				22 => new TimeSpan(1, 0, 0, 0),
				23 => new TimeSpan(2, 0, 0, 0),
				24 => new TimeSpan(3, 0, 0, 0),
				25 => new TimeSpan(4, 0, 0, 0),
				26 => new TimeSpan(7, 0, 0, 0),
				27 => new TimeSpan(14, 0, 0, 0),
				_ => UpdateCustomTime(),
			};

			// The edit text is re-parsed only when a key press has marked it changed, and the flag
			// is then cleared; unparsable text yields -1 ticks, the same value as no reminder.
			TimeSpan UpdateCustomTime()
			{
				if (textChanged)
				{
					customTime = CreateCustomTime(Text);
					textChanged = false;
				}
				return customTime;
			}
		}
		set
		{
			int selected;

			int totalMinutes = -1;
			// Spans with seconds or milliseconds keep totalMinutes at -1, so they never match a
			// fixed position and become custom.
			if (value.Seconds == 0 && value.Milliseconds == 0)
			{
				// Using total minutes to compare the value would get a rounding error.
				TimeSpan span = new TimeSpan(value.Days, value.Hours, value.Minutes, 0);
				totalMinutes = (int)span.TotalMinutes;
			}
			if (value.Ticks == -1)
				selected = 0;
			else if (totalMinutes == 0)
				selected = 1;
			else if (totalMinutes == 5)
				selected = 2;
			else if (totalMinutes == 10)
				selected = 3;
			else if (totalMinutes == 15)
				selected = 4;
			else if (totalMinutes == 20)
				selected = 5;
			else if (totalMinutes == 30)
				selected = 6;
			else if (totalMinutes == 45)
				selected = 7;
			else if (totalMinutes == 60)
				selected = 8;
			else if (totalMinutes == 90)
				selected = 9;
			else if (totalMinutes == 120)
				selected = 10;
			else if (totalMinutes == 180)
				selected = 11;
			else if (totalMinutes == 240)
				selected = 12;
			else if (totalMinutes == 300)
				selected = 13;
			else if (totalMinutes == 360)
				selected = 14;
			else if (totalMinutes == 420)
				selected = 15;
			else if (totalMinutes == 480)
				selected = 16;
			else if (totalMinutes == 540)
				selected = 17;
			else if (totalMinutes == 600)
				selected = 18;
			else if (totalMinutes == 660)
				selected = 19;
			else if (totalMinutes == 720)
				selected = 20;
			else if (totalMinutes == 1080)
				selected = 21;
			else if (totalMinutes == 1440)
				selected = 22;
			else if (totalMinutes == 2880)
				selected = 23;
			else if (totalMinutes == 4320)
				selected = 24;
			else if (totalMinutes == 5760)
				selected = 25;
			else if (totalMinutes == 10080)
				selected = 26;
			else if (totalMinutes == 20160)
				selected = 27;
			else
				selected = 28;

			// Map the canonical position back to a visible index, the reverse of the getter: for 5
			// minutes with both optional rows hidden, 2 becomes 1 and then 0. A -1-tick value with
			// the no-reminder row hidden ends at -1, which clears the selection.
			int orgSelected = selected;
			if (!showAtStartup && selected > 1)
				selected--;
			if (!showNoAdvance)
				selected--;

			// The shifted index of position 28 is exactly where the custom row sits after all
			// fixed rows, so an existing custom row there is removed before the new one is
			// appended.
			if (orgSelected == 28)
			{
				// Custom time.
				if (customTime.Ticks != 0)
					Items.RemoveAt(selected);

				customTime = value;
				Items.Add(CreateCustomItem(value));
			}

			SelectedIndex = selected;
		}
	}
	private string CreateCustomItem(TimeSpan span)
	{
		return RenriVel.Utils.DateTimeUtils.TimeSpanToString(span);
	}
	/// <summary>
	/// Parses a number, a space and a unit word, comparing the unit case-insensitively against the
	/// localized unit strings, with the days and weeks words taken from their format strings minus
	/// the placeholder; weeks are multiplied by 7 days. A number with no space is read as hours, so
	/// "2.5" gives 2 hours 30 minutes. A bad number or unknown unit gives -1 ticks, and an
	/// overflowing result is clamped to MaxValue or MinValue by sign.
	/// </summary>
	private TimeSpan CreateCustomTime(string timeString)
	{
		int i = timeString.IndexOf(' ');
		
		// E.g. 3 days
		if (i > 0 && i < Text.Length - 1)
		{
			// The number is parsed with the current culture's float rules.
			if (!float.TryParse(timeString.AsSpan(0, i).Trim(), out float value))
				return new TimeSpan(-1);

			ReadOnlySpan<char> unit = timeString.AsSpan(i + 1);
			try
			{
				if (unit.Equals(Controls_base.Seconds.AsSpan(), StringComparison.InvariantCultureIgnoreCase))
					return TimeSpan.FromSeconds(value);
				else if (unit.Equals(Controls_base.Minute.AsSpan(), StringComparison.InvariantCultureIgnoreCase) ||
						 unit.Equals(Controls_base.Minutes5.AsSpan(), StringComparison.InvariantCultureIgnoreCase))
					return TimeSpan.FromMinutes(value);
				else if (unit.Equals(Controls_base.OneHour.AsSpan(), StringComparison.InvariantCultureIgnoreCase) ||
						 unit.Equals(Controls_base.Hours4.AsSpan(), StringComparison.InvariantCultureIgnoreCase))
					return TimeSpan.FromHours(value);
				else if (unit.Equals(Controls_base.OneDay.AsSpan(), StringComparison.InvariantCultureIgnoreCase) ||
						 unit.Equals(Controls_base.NumberDays.Replace("{0}", string.Empty).Trim().AsSpan(), StringComparison.InvariantCultureIgnoreCase))
					return TimeSpan.FromDays(value);
				else if (unit.Equals(Controls_base.OneWeek.AsSpan(), StringComparison.InvariantCultureIgnoreCase) ||
						 unit.Equals(Controls_base.NumberWeeks.Replace("{0}", string.Empty).Trim().AsSpan(), StringComparison.InvariantCultureIgnoreCase))
					return TimeSpan.FromDays(value * 7);
			}
			catch (OverflowException)
			{
				if (value >= 0)
					return TimeSpan.MaxValue;
				else
					return TimeSpan.MinValue;
			}
		} 
		// Non-standard
		else if (timeString.Length > 0 && float.TryParse(timeString, out float hours))
		{
			// A number without any unit, interpret as hours.
			try
			{
				return TimeSpan.FromHours(hours);
			}
			catch (OverflowException)
			{
				if (hours >= 0)
					return TimeSpan.MaxValue;
				else
					return TimeSpan.MinValue;
			}
		}

		return new TimeSpan(-1);
	}

	protected override void OnLostFocus(EventArgs e)
	{
		base.OnLostFocus(e);
	}
	/// <summary>
	/// On leaving with no row selected, reading SelectedAdvance parses any pending edit text as a
	/// side effect; if that gives -1 ticks, the first row is selected rather than leaving the field
	/// empty.
	/// </summary>
	protected override void OnLeave(EventArgs e)
	{
		base.OnLeave(e);

		int selected = SelectedIndex;
		if (!showNoAdvance && selected >= 0)
			selected++;
		if (!showAtStartup && selected > 0)
			selected++;

		// Restore the text when there is not custom entry and the selected index is reset.
		if (selected == -1)
		{
			// only reset when it's unset.
			if (SelectedAdvance.Ticks == -1)
			{
				SelectedIndex = 0;
			}
		}
	}
	protected override void OnEnteredEditMode()
	{
		base.OnEnteredEditMode();
		// Selecting all edit text on entering edit mode lets the first key press replace it.
		editTextBox?.SelectAll();
	}

	protected override void OnEditedTextChanged(object? sender, RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs e)
	{
		base.OnEditedTextChanged(sender, e);

		// Any edit invalidates the measured width used by GetPreferredSizeInternal.
		cachedTextSize = Size.Empty;

		int selected = SelectedIndex;
		if (!showNoAdvance && selected >= 0)
			selected++;
		if (!showAtStartup && selected > 0)
			selected++;

		// Not a key press.
		if (e.KeyPressChar == '\0')
			return;

		// Completion runs only for typed characters, not during its own text replacement, and only
		// when no row is selected or the canonical position is 26; otherwise textChanged stays
		// unset and the getter does not re-parse.
		if (suggesting || (SelectedIndex >= 0 && selected != 26))
			return;

		// Tag for the custom entry modifed.
		textChanged = true;

		// Don't expose the internal text box to the children.
		RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox tb = (RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox)sender!;
		// The cursor must lie inside the text; a cursor at 0 has no prefix to complete.
		int cursor = tb.SelectionStart;
		if (cursor <= 0 || cursor > Text.Length)
			return;

		// Find the word being typed: for "5 mi" with the cursor at 4, the last space is at 1 and
		// unitText is "mi", two characters. A cursor right after a space, or no space at all,
		// leaves nothing to complete.
		int lastSeparatorPos = tb.Text.AsSpan(0, cursor).LastIndexOf(' ');
		
		if (lastSeparatorPos >= cursor - 1 || lastSeparatorPos < 0)
			return;

		ReadOnlySpan<char> unitText = tb.Text.AsSpan(lastSeparatorPos + 1, cursor - lastSeparatorPos - 1);
		for (int i = 0; i < autoCompleteSource.Count; i++)
		{
			string completeText = autoCompleteSource[i];
			if (completeText.AsSpan().StartsWith(unitText, StringComparison.InvariantCultureIgnoreCase))
			{
				// Identify it as internal modification.
				suggesting = true;

				// The completed word replaces the typed prefix and the rest of that word up to the
				// next space, keeping the text before the prefix and from that space on.
				int nextSeparatorPos = tb.Text.IndexOf(' ', cursor);
				if (nextSeparatorPos > 0)
				{
					tb.Text = string.Concat(
						Text.Substring(0, lastSeparatorPos + 1), 
						completeText, 
						Text.Substring(nextSeparatorPos));
				}
				else
				{
					tb.Text = string.Concat(
						Text.Substring(0, lastSeparatorPos + 1), 
						completeText);
				}
				// The selection of text box doesn't trigger the text changed event.
				tb.SetSelection(cursor, tb.Text.Length);

				// Restore it to the notmal (manual) state.
				suggesting = false;

				// Only the first matching unit word is applied.
				break;
			}
		}
	}

	protected override void OnSelectedIndexChanged(EventArgs e)
	{
		base.OnSelectedIndexChanged(e);
		// After each change that can alter the shown text, the cached width is cleared and the
		// layout asked to recompute it.
		cachedTextSize = Size.Empty;
		ResetPreferredSize();
	}
	protected override void OnTextChanged(EventArgs e)
	{
		base.OnTextChanged(e);
		cachedTextSize = Size.Empty;
		ResetPreferredSize();
	}
	protected override void OnFontChanged(EventArgs e)
	{
		base.OnFontChanged(e);
		cachedTextSize = Size.Empty;
		ResetPreferredSize();
	}
	/// <summary>
	/// Width fits the measured text plus the drop-down arrow, measured once until a change clears
	/// the cache; height comes from the base control.
	/// </summary>
	protected override Size GetPreferredSizeInternal(Size proposedSize)
	{
		if (cachedTextSize == Size.Empty)
			cachedTextSize = TextRenderer.MeasureText(Text, Font);
		return new Size(cachedTextSize.Width + DropDownArrowRectangle.Width, base.GetPreferredSizeInternal(proposedSize).Height);
	}  
	#endregion
}
