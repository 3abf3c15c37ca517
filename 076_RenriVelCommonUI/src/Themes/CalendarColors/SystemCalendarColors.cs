using System.Drawing;

namespace RenriVel.Common.UI.Themes.CalendarColors
{
	/// <summary>
	/// Represents calendar colors of system color scheme.
	/// </summary>
	public class SystemCalendarColors : CustomCalendarColors
	{
		/// <summary>
		/// Gets the color of the header main navigation background.
		/// </summary>
		public override Color MainNavigationBackground
		{
			// These colours are fixed RGB values, not read from SystemColors, so they do not
			// follow changes to the Windows colour scheme. The backing fields are set by field
			// initializers, and those run before the base constructor, so this getter already
			// returns its value if it is called during base construction.
			get { return calendarMainNavigationBackground; }
		}

		/// <summary>
		/// Gets the color of the all day background.
		/// </summary>
		public override Color AllDayBackground
		{
			get { return calendarAllDayBackground; }
		}

		/// <summary>
		/// Gets the color of the header background.
		/// </summary>
		public override Color HeaderBackgroundStart
		{
			// The header gradient runs from 221 to 191 per channel, getting 30 darker from start
			// to end.
			get { return calendarHeaderBackgroundStart; }
		}

		/// <summary>
		/// Gets the color of the header background.
		/// </summary>
		public override Color HeaderBackgroundEnd
		{
			get { return calendarHeaderBackgroundEnd; }
		}

		/// <summary>
		/// Gets the color of the header today background.
		/// </summary>
		public override Color TodayHeaderBackgroundStart
		{
			// The today header gradient runs from 160 to 140, darker than the ordinary header's
			// 221 to 191, so today's header stands out from the other day headers.
			get { return calendarTodayBackgroundStart; }
		}

		/// <summary>
		/// Gets the color of the header today background.
		/// </summary>
		public override Color TodayHeaderBackgroundEnd
		{
			get { return calendarTodayBackgroundEnd; }
		}

		/// <summary>
		/// Gets the color of the hours background.
		/// </summary>
		public override Color HoursBackground
		{
			get { return calendarHoursBackground; }
		}

		/// <summary>
		/// Gets the color of the header main navigation foreground.
		/// </summary>
		public override Color MainNavigationForeground
		{
			get { return calendarMainNavigationForeground; }
		}

		/// <summary>
		/// Gets the color of the header font.
		/// </summary>
		public override Color HeaderFontColor
		{
			// Hard-coded here rather than kept in a field, like the other Color.Black getters in
			// this class.
			get { return Color.Black; }
		}

		/// <summary>
		/// Gets the color of the header week numbers font.
		/// </summary>
		public override Color MonthViewHeaderWeekNumbersColor
		{
			// Week numbers use the same grey (194, 194, 194) as GridStrongLine, but through a
			// separate field.
			get { return calendarHeaderWeekNumbersFontColor; }
		}

		/// <summary>
		/// Gets the color of the header today font.
		/// </summary>
		public override Color TodayHeaderFontColor
		{
			get { return Color.Black; }
		}

		/// <summary>
		/// Gets the color of the background.
		/// </summary>
		public override Color Background
		{
			get { return calendarBackground; }
		}

		/// <summary>
		/// Gets the color of the background of the working hours.
		/// </summary>
		public override Color WorkingHoursBackground
		{
			// Shares calendarBackground with Background (247, 247, 247), so changing that field
			// recolours both the general background and working hours together.
			get { return calendarBackground; }
		}

		/// <summary>
		/// Gets the color of the background of the non-working hours.
		/// </summary>
		public override Color NonWorkingHoursBackground
		{
			// Non-working hours (254, 254, 254) are slightly lighter than working hours (247, 247,
			// 247). The two differ by only 7 per channel, so the contrast between them is faint.
			get { return calendarNonWorkingHoursBackground; }
		}

		/// <summary>
		/// Gets the color of the all day font.
		/// </summary>
		public override Color AllDayFontColor
		{
			get { return calendarAllDayFontColor; }
		}

		/// <summary>
		/// Gets the color of the hours font.
		/// </summary>
		public override Color HoursFontColor
		{
			get { return calendarHoursFontColor; }
		}

		/// <summary>
		/// Gets the color background of the selected day.
		/// </summary>
		public override Color SelectedDayBackground
		{
			get { return calendarActiveDayBackground; }
		}

		/// <summary>
		/// Gets the color of the strong lines.
		/// </summary>
		public override Color GridStrongLine
		{
			// The grid greys go from light to dark: very light 227, light 214, strong 194. The
			// dark line (166, 163, 157) is the only grid colour that is not a pure grey.
			get { return calendarGridStrongLine; }
		}

		/// <summary>
		/// Gets the color of the light lines.
		/// </summary>
		public override Color GridLightLine
		{
			get { return calendarGridLightLine; }
		}

		/// <summary>
		/// Gets the color of the very light lines.
		/// </summary>
		public override Color GridVeryLightLine
		{
			get { return calendarGridVeryLightLine; }
		}

		/// <summary>
		/// Gets the color of the dark lines.
		/// </summary>
		public override Color GridDarkLine
		{
			get { return calendarGridDarkLine; }
		}

		/// <summary>
		/// Gets the color of the day header font.
		/// </summary>
		public override Color MonthViewDayHeaderFontColor
		{
			get { return Color.Black; }
		}

		/// <summary>
		/// Gets the color of the day header font for even months.
		/// </summary>
		public override Color MonthViewDayHeaderEvenFontColor
		{
			// Uses the colour defined for day headers of days outside the current month (181, 181,
			// 181), which is lighter than the black used by MonthViewDayHeaderFontColor.
			get { return calendarMonthViewDayNotActualMonthHeaderFontColor; }
		}

		/// <summary>
		/// Gets the color of the month view day headers background start.
		/// </summary>
		public override Color MonthViewDayHeaderStart
		{
			// The month view day header gradient runs from 254 down to 238 per channel, a much
			// gentler fade than the main header's.
			get { return calendarMonthViewDayHeaderStart; }
		}

		/// <summary>
		/// Gets the color of the month view day headers background end.
		/// </summary>
		public override Color MonthViewDayHeaderEnd
		{
			get { return calendarMonthViewDayHeaderEnd; }
		}

		/// <summary>
		/// Gets the color of subheader background.
		/// </summary>
		public override Color SubheaderBackground
		{
			get { return Color.White; }
		}

		/// <summary>
		/// Gets the color of the header borders.
		/// </summary>
		public override Color HeaderBorder
		{
			// Header borders (155, 155, 155) are darker than both header gradient stops, so the
			// border stays visible against the header.
			get { return calendarHeaderBorder; }
		}

		/// <summary>
		/// Gets the color of the current time line.
		/// </summary>
		public override Color CurrentTimeLine
		{
			// Hard-coded OrangeRed, so the current time line stands apart from the grey palette.
			get { return Color.OrangeRed; }
		}

		/// <summary>
		/// Gets the color of the background of events in the even months in month view.
		/// </summary>
		public override Color EvenMonthBackground
		{
			get { return Color.White; }
		}

		/// <summary>
		/// Gets the color of selected event border.
		/// </summary>
		public override Color SelectedEventBorder
		{
			get { return Color.Black; }
		}

		/// <summary>
		/// Gets the color of the invitation status border.
		/// </summary>
		public override Color InvitationBorder
		{
			get { return Color.Black; }
		}

		/// <summary>
		/// Gets whether to draw borders for event invitations.
		/// </summary>
		public override bool RenderEventInvitationsBorders
		{
			get { return true; }
		}

		/// <summary>
		/// Gets whether to draw borders for events.
		/// </summary>
		public override bool RenderEventBorders
		{
			// Event borders, invitation borders, gradients and transparency are all switched on
			// unconditionally for this scheme.
			get { return true; }
		}

		/// <summary>
		/// Gets the color of the header today's ellipse font.
		/// </summary>
		public override Color HeaderTodayCircleFontColor
		{
			// White text drawn on the blue ellipse (26, 115, 232) that HeaderTodayCircleColor
			// returns. Changing either colour can affect how readable the other is.
			get { return dayBackgroundEllipseTextCalendarColor; }
		}

		/// <summary>
		/// Gets the color of the header today's ellipse background.
		/// </summary>
		public override Color HeaderTodayCircleColor
		{
			get { return dayBackgroundEllipseCalendarColor; }
		}

		/// <summary>
		/// Gets the color of the today link inside busyness view.
		/// </summary>
		public override Color TodayLinkColor
		{
			// TodayLinkColor and MoreEventsLinkColor currently hold the same blue (0, 118, 247)
			// but come from separate fields, so one can change without the other.
			get { return calendarTodayLinkColor; }
		}

		/// <summary>
		/// Gets the color of the more events link inside busyness view.
		/// </summary>
		public override Color MoreEventsLinkColor
		{
			get { return calendarMoreEventsLinkColor; }
		}

		/// <summary>
		/// Gets whether to use transparency for events that are not selected.
		/// </summary>
		public override bool UseTransparencyForUnselectedEvents
		{
			get { return true; }
		}

		/// <summary>
		/// Gets whether to use linear gradients for event backgrounds.
		/// </summary>
		public override bool UseLinearGradientsForEvents
		{
			get { return true; }
		}

		/// <summary>
		/// Gets the color of the all attendees freebusy font inside busyness view.
		/// </summary>
		public override Color AllAttendeesFreebusyFontColor
		{
			get { return Color.Black; }
		}

		/// <summary>
		/// Defines the color of the header main navigation background.
		/// </summary>
		private Color calendarMainNavigationBackground = Color.FromArgb(247, 247, 247);

		/// <summary>
		/// Defines the color of the header main navigation foreground.
		/// </summary>
		private Color calendarMainNavigationForeground = Color.FromArgb(90, 90, 90);

		/// <summary>
		/// Defines the color of strong lines in the calendar.
		/// </summary>
		private Color calendarGridStrongLine = Color.FromArgb(194, 194, 194);
		
		/// <summary>
		/// Defines the background color of the calendar.
		/// </summary>
		private Color calendarBackground = Color.FromArgb(247, 247, 247);

		/// <summary>
		/// Defines the background color of the hours panel.
		/// </summary>
		private Color calendarHoursBackground = Color.FromArgb(220, 220, 220);

		/// <summary>
		/// Defines the background of a calendar header start.
		/// </summary>
		private Color calendarHeaderBackgroundStart = Color.FromArgb(221, 221, 221);

		/// <summary>
		/// Defines the background of a calendar header end.
		/// </summary>
		private Color calendarHeaderBackgroundEnd = Color.FromArgb(191, 191, 191);
		
		/// <summary>
		/// Defines the background of a calendar subheader.
		/// </summary>
		private Color calendarAllDayBackground = Color.FromArgb(255, 255, 255);

		/// <summary>
		/// Defines the background of a calendar header start for today.
		/// </summary>
		private Color calendarTodayBackgroundStart = Color.FromArgb(160, 160, 160);

		/// <summary>
		/// Defines the background of a calendar header end for today.
		/// </summary>
		private Color calendarTodayBackgroundEnd = Color.FromArgb(140, 140, 140);

		/// <summary>
		/// Defines the color of today's header ellipse's text.
		/// </summary>
		private Color dayBackgroundEllipseTextCalendarColor = Color.White;

		/// <summary>
		/// Defines the color of calendars header's week numbers.
		/// </summary>
		private Color calendarHeaderWeekNumbersFontColor = Color.FromArgb(194, 194, 194);

		/// <summary>
		/// Defines the color of calendars header's week numbers when the day it represents is selected.
		/// </summary>
		private Color calendarHeaderWeekNumbersSelectedFontColor = Color.FromArgb(194, 194, 194);

		/// <summary>
		/// Defines the background color for active days.
		/// </summary>
		private Color calendarActiveDayBackground = Color.FromArgb(235, 242, 247);

		/// <summary>
		/// Defines the color of the header borders.
		/// </summary>
		private Color calendarHeaderBorder = Color.FromArgb(155, 155, 155);

		/// <summary>
		/// Defines the color of light calendar lines.
		/// </summary>
		private Color calendarGridLightLine = Color.FromArgb(214, 214, 214);

		/// <summary>
		/// Defines the color of very light calendar lines.
		/// </summary>
		private Color calendarGridVeryLightLine = Color.FromArgb(227, 227, 227);
		
		/// <summary>
		/// Defines the color of dark calendar lines.
		/// </summary>
		private Color calendarGridDarkLine = Color.FromArgb(166, 163, 157);

		/// <summary>
		/// Defines the color of hours font inside a calendar.
		/// </summary>
		private Color calendarHoursFontColor = Color.FromArgb(102, 102, 102);

		/// <summary>
		/// Defines the color of calendar day headers for days that aren't included in the current month.
		/// </summary>
		private Color calendarMonthViewDayNotActualMonthHeaderFontColor = Color.FromArgb(181, 181, 181);

		/// <summary>
		/// Defines the color of the all day font.
		/// </summary>
		private Color calendarAllDayFontColor = Color.FromArgb(102, 102, 102);
		
		/// <summary>
		/// Defines the color of the background of non-working hours inside a calendar.
		/// </summary>
		private Color calendarNonWorkingHoursBackground = Color.FromArgb(254, 254, 254);

		/// <summary>
		/// Defines the color of calendar day headers in month view start.
		/// </summary>
		private Color calendarMonthViewDayHeaderStart = Color.FromArgb(254, 254, 254);
		
		/// <summary>
		/// Defines the color of calendar day headers in month view end.
		/// </summary>
		private Color calendarMonthViewDayHeaderEnd = Color.FromArgb(238, 238, 238);

		/// <summary>
		/// Defines the color of the today link inside busyness view.
		/// </summary>
		private Color calendarTodayLinkColor = Color.FromArgb(0, 118, 247);

		/// <summary>
		/// Defines the color of the more events link inside busyness view.
		/// </summary>
		private Color calendarMoreEventsLinkColor = Color.FromArgb(0, 118, 247);

		/// <summary>
		/// Defines the color of today's header element's ellipse.
		/// </summary>
		private Color dayBackgroundEllipseCalendarColor = Color.FromArgb(26, 115, 232);
	}
}
