/*
 * Lists fixed task reminder lead times, from no reminder through three months, and exposes the
 * selection as a TaskReminderAdvance by casting between the enum and the row index, so enum values
 * must follow the row order built by RefreshAdvances. The preferred width is cached from the
 * measured text and cleared on font or selection change.
 */
using RenriVel.Resources.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Storage.Task;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls;

public class ComboBoxTaskReminderAdvance : ComboBoxWithDataGrid
{
    #region Fields
    protected TimeSpan customTime;
    /// <summary>
    /// Calculated and cached the text size when the text or font is changed.
    /// </summary>
    private Size cachedTextSize;
    #endregion

    #region Constructor
    public ComboBoxTaskReminderAdvance()
	{
		if (!UIUtils.DesignMode)
			RefreshAdvances();

		DataGrid.MaxAutoHeightRows = 10;
	}
	#endregion

	#region Methods
	/// <summary>
	/// Refreshes the items displayed according to current options.
	/// </summary>
	protected void RefreshAdvances()
	{
		Items.Clear();

		Items.Add(Controls_base.NoReminder);
		Items.Add(string.Format(Controls_base.NumberMinutes, 30));
		Items.Add(Controls_base.Hour);
		Items.Add(string.Format(Controls_base.NumberHours, 3));
		Items.Add(Controls_base.IntervalToday);
		Items.Add(Controls_base.IntervalTomorrow);
		Items.Add(string.Format(Controls_base.NumberDays, 3));
		Items.Add(Controls_base.Week1);
		Items.Add(Controls_base.Month);
		Items.Add(string.Format(Controls_base.NumberMonths, 3));
	}

	/// <summary>
	/// Gets or sets the selected advance.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TaskReminderAdvance SelectedAdvance
    {
		get
        {
            int selected = SelectedIndex;

			// An unselected or out-of-range index reads as None.
			if (selected < 0 || selected > 10)
                return TaskReminderAdvance.None;
			else
				return (TaskReminderAdvance)selected;
        }
        set
        {
			// The enum's numeric value becomes the row index directly, with no range check here.
			SelectedIndex = (int)value;
        }
	}
	/// <summary>
	/// Picks a unit from the first non-zero component in the order seconds, minutes, hours, days
	/// and writes the total in that unit: 1 h 30 min has Minutes 30, so it reads as 90 with the
	/// plural minutes word. Whole days become weeks when divisible by 7, so 14 days gives two
	/// weeks; a zero span gives an empty string.
	/// </summary>
	private string CreateCustomItem(TimeSpan span)
	{
		if (span.Seconds != 0)
		{
			return span.TotalSeconds.ToString() + " " + Controls_base.Seconds;
		} 
		else if (span.Minutes != 0) 
		{
			// A total within 0.1 of one picks the singular word.
			return span.TotalMinutes.ToString() + " " + (Math.Abs(span.TotalMinutes - 1) < 0.1 ? Controls_base.Minute : Controls_base.Minutes5);
		} 
		else if (span.Hours != 0) 
		{
			return span.TotalHours.ToString() + " " + (Math.Abs(span.TotalHours - 1) < 0.1 ? Controls_base.OneHour : Controls_base.Hours4);
		} 
		else if (span.Days != 0) 
		{
			if (span.Days == 7)
				return Controls_base.Week1;
			else if (span.Days % 7 == 0)
				return string.Format(Controls_base.NumberWeeks, span.Days / 7);
			else if (span.Days == 1)
				return Controls_base.Day;
			else
				return string.Format(Controls_base.NumberDays, span.Days);
		} 
		else
			return "";
	}

	protected override void OnFontChanged(EventArgs e)
	{
		// The cache is cleared before the base handler runs, so a re-measure during it sees the
		// new font.
		cachedTextSize = Size.Empty;
		base.OnFontChanged(e);
	}
	protected override void OnSelectedIndexChanged(EventArgs e)
	{
		base.OnSelectedIndexChanged(e);
		cachedTextSize = Size.Empty;
		ResetPreferredSize();
	}
	protected override Size GetPreferredSizeInternal(Size proposedSize)
	{
		// Empty text is not measured, leaving the width at just the arrow and the cache empty, so
		// measuring is retried on the next call.
		if (cachedTextSize == Size.Empty && !string.IsNullOrEmpty(Text))
			cachedTextSize = TextRenderer.MeasureText(Text, Font);
		return new Size(cachedTextSize.Width + DropDownArrowRectangle.Width, base.GetPreferredSizeInternal(proposedSize).Height);
	}
	#endregion
}
