using System;
using System.Windows.Forms;
using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI.Themes.MonthCalendarColors;

namespace RenriVel.UI.Controls.Calendar
{
	/// <summary>
	/// A month calendar for drop-downs and menus, drawn in the date picker colours of the active
	/// theme and recoloured when the theme changes. One date is picked at a time; the "today" link
	/// is shown when asked for.
	/// </summary>
	public class ThemedMonthCalendar : MonthCalendar
	{
		public ThemedMonthCalendar(bool showGoToToday)
		{
			ShowToday = showGoToToday;
			ShowTodayCircle = showGoToToday;
			MaxSelectionCount = 1;

			if (!UIUtils.DesignMode)
			{
				ApplyThemeColors();
				ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
			}
		}

		private void ThemeManager_ThemeChanged(object? sender, EventArgs e)
		{
			ApplyThemeColors();
		}

		private void ApplyThemeColors()
		{
			IMonthCalendarColors colors = ThemeManager.Instance.GetActiveTheme(this).DateTimePickerCalendarColors;
			BackColor = colors.Background;
			ForeColor = colors.Foreground;
			TitleBackColor = colors.SelectionBackground;
			TitleForeColor = colors.HeaderForeground;
			TrailingForeColor = colors.InactiveForeground;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && !UIUtils.DesignMode)
				ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
			base.Dispose(disposing);
		}
	}
}
