/*
 * Declares the read-only color and flag set that a calendar theme must supply, covering the
 * navigation bar, day headers, the hours bar, working and non-working time, grid lines, the month
 * view, event borders and scheduling headers. Every member carries a DescriptionAttribute with
 * readable text and a Group attribute set to ThemeGroup.Calendar, so System.ComponentModel
 * metadata places the whole interface in one calendar group. Members are get-only, so an
 * implementation fixes each value and callers cannot change it through this interface. Gradient
 * colors come in Start/End pairs that are read together.
 */
using System.ComponentModel;
using System.Drawing;

namespace RenriVel.Common.UI.Themes.CalendarColors
{
	/// <summary>
	/// Each member here follows the same pattern of a Description text plus
	/// Group(ThemeGroup.Calendar), and a new member should keep it.
	/// </summary>
	public interface ICalendarColors
	{
		[Description("Color of the background for all-day text in a calendar on the left-side bar in a week or day view")]
		[Group(ThemeGroup.Calendar)]
		Color AllDayBackground { get; }

		/// <summary>
		/// HeaderBackgroundStart and HeaderBackgroundEnd form one gradient, and the
		/// TodayHeaderBackground pair below forms a separate gradient for the current day, so
		/// changing one pair leaves the other untouched.
		/// </summary>
		[Description("Starting color of the gradient used as the background for header with days in a calendar")]
		[Group(ThemeGroup.Calendar)]
		Color HeaderBackgroundStart { get; }

		[Description("Ending color of the gradient used as the background for header with days in a calendar")]
		[Group(ThemeGroup.Calendar)]
		Color HeaderBackgroundEnd { get; }

		[Description("Starting color of the gradient used as the background for header for a current day")]
		[Group(ThemeGroup.Calendar)]
		Color TodayHeaderBackgroundStart { get; }

		[Description("Ending color of the gradient used as the background for header for a current day")]
		[Group(ThemeGroup.Calendar)]
		Color TodayHeaderBackgroundEnd { get; }

		[Description("Background color of a left-side bar with hours in a week or day view")]
		[Group(ThemeGroup.Calendar)]
		Color HoursBackground { get; }

		[Description("Background color of the topmost space of the calendar where date and navigation arrows are present")]
		[Group(ThemeGroup.Calendar)]
		Color MainNavigationBackground { get; }

		[Description("Font color of the topmost space of the calendar where date and navigation arrows are present")]
		[Group(ThemeGroup.Calendar)]
		Color MainNavigationForeground { get; }

		/// <summary>
		/// Header text has a general color and a separate today color, matching the two header
		/// background gradients above.
		/// </summary>
		[Description("Color of the text in a header with days in a calendar")]
		[Group(ThemeGroup.Calendar)]
		Color HeaderFontColor { get; }

		[Description("Color of the text for a current day in a header with days in a calendar")]
		[Group(ThemeGroup.Calendar)]
		Color TodayHeaderFontColor { get; }

		[Description("Background color of a space between the header with days and the main calendar view (week or day calendar view)")]
		[Group(ThemeGroup.Calendar)]
		Color SubheaderBackground { get; }

		[Description("Background color of a calendar")]
		[Group(ThemeGroup.Calendar)]
		Color Background { get; }

		/// <summary>
		/// These two backgrounds split the week or day grid by working time, while Background above
		/// is the general calendar fill.
		/// </summary>
		[Description("Background color of a calendar for the time which is inside the working time (week or day view)")]
		[Group(ThemeGroup.Calendar)]
		Color WorkingHoursBackground { get; }

		[Description("Background color of a calendar for the time which is outside the working time (week or day view)")]
		[Group(ThemeGroup.Calendar)]
		Color NonWorkingHoursBackground { get; }

		[Description("Color of the all-day text in a calendar on the left-side bar in a week or day view")]
		[Group(ThemeGroup.Calendar)]
		Color AllDayFontColor { get; }

		[Description("Color of the text a left-side bar with hours in a week or day view")]
		[Group(ThemeGroup.Calendar)]
		Color HoursFontColor { get; }

		[Description("Background color of an currently selected day in a calendar")]
		[Group(ThemeGroup.Calendar)]
		Color SelectedDayBackground { get; }

		/// <summary>
		/// There are four grid line strengths (Strong, Light, VeryLight, Dark), and each
		/// description ties one to a particular view, so the names alone do not say where each line
		/// is drawn.
		/// </summary>
		[Description("Color of vertical lines in a month view")]
		[Group(ThemeGroup.Calendar)]
		Color GridStrongLine { get; }

		[Description("Color of horizontal lines in a week view")]
		[Group(ThemeGroup.Calendar)]
		Color GridLightLine { get; }

		[Description("Color of a top line in a week view")]
		[Group(ThemeGroup.Calendar)]
		Color GridVeryLightLine { get; }

		[Description("Color of vertical lines and several horizontal lines in a week view")]
		[Group(ThemeGroup.Calendar)]
		Color GridDarkLine { get; }

		[Description("Color of week numbers in a month calendar view")]
		[Group(ThemeGroup.Calendar)]
		Color MonthViewHeaderWeekNumbersColor { get; }

		[Description("Color of a border arround current day in month calendar view")]
		[Group(ThemeGroup.Calendar)]
		Color MonthViewTodayBorder { get; }

		/// <summary>
		/// Day numbers in month view have two text colors, and the second one's description ties it
		/// to days outside the current month.
		/// </summary>
		[Description("Color of the text for each day (day number) in month calendar view")]
		[Group(ThemeGroup.Calendar)]
		Color MonthViewDayHeaderFontColor { get; }

		[Description("Color of the text for each day (day number, month name) in not current month calendar view")]
		[Group(ThemeGroup.Calendar)]
		Color MonthViewDayHeaderEvenFontColor { get; }

		[Description("Starting color of the gradient used as the background for header for each day in a month calendar view")]
		[Group(ThemeGroup.Calendar)]
		Color MonthViewDayHeaderStart { get; }

		[Description("Ending color of the gradient used as the background for header for each day in a month calendar view")]
		[Group(ThemeGroup.Calendar)]
		Color MonthViewDayHeaderEnd { get; }

		/// <summary>
		/// This color applies to even months in month view only and gives the alternating month
		/// shading.
		/// </summary>
		[Description("Alternating background color for even months in a calendar (month view)")]
		[Group(ThemeGroup.Calendar)]
		Color EvenMonthBackground { get; }

		[Description("Border line color around calendar header")]
		[Group(ThemeGroup.Calendar)]
		Color HeaderBorder { get; }

		[Description("Color of a line displaying current time in a week view")]
		[Group(ThemeGroup.Calendar)]
		Color CurrentTimeLine { get; }

		/// <summary>
		/// SelectedEventBorder and InvitationBorder are only colors, and whether borders are drawn
		/// at all is controlled separately by the two bool flags that follow.
		/// </summary>
		[Description("Color of a border line for selected events")]
		[Group(ThemeGroup.Calendar)]
		Color SelectedEventBorder { get; }

		[Description("Color of a border line for for invitations")]
		[Group(ThemeGroup.Calendar)]
		Color InvitationBorder { get; }

		/// <summary>
		/// These flags are bools, not colors: RenderEventInvitationsBorders goes with
		/// InvitationBorder, and RenderEventBorders goes with the event border settings.
		/// </summary>
		[Description("Specifies whether borders for event invitations are rendered or not")]
		[Group(ThemeGroup.Calendar)]
		bool RenderEventInvitationsBorders { get; }

		[Description("Specifies whether borders for events are rendered or not")]
		[Group(ThemeGroup.Calendar)]
		bool RenderEventBorders { get; }

		[Description("Color of the text inside ellipse around days")]
		[Group(ThemeGroup.Calendar)]
		Color HeaderTodayCircleFontColor { get; }

		[Description("Color of the ellipse around days")]
		[Group(ThemeGroup.Calendar)]
		Color HeaderTodayCircleColor { get; }

		[Description("Color of the today link")]
		[Group(ThemeGroup.Calendar)]
		Color TodayLinkColor { get; }

		[Description("Color of the more events link inside month calendar event")]
		[Group(ThemeGroup.Calendar)]
		Color MoreEventsLinkColor { get; }

		/// <summary>
		/// These are two more rendering switches, and as get-only bools they are fixed by the theme
		/// and cannot be toggled through this interface.
		/// </summary>
		[Description("Specifies whether unselected events in calendar are drawn transparent")]
		[Group(ThemeGroup.Calendar)]
		bool UseTransparencyForUnselectedEvents { get; }

		[Description("Specifies whether events' background is solid or a linear gradient is used")]
		[Group(ThemeGroup.Calendar)]
		bool UseLinearGradientsForEvents { get; }

	    /// <summary>
	    /// The last two members cover the All Attendees header in scheduling, and they are still
	    /// grouped under ThemeGroup.Calendar rather than a group of their own.
	    /// </summary>
	    [Description("Background for the All Attendees header in scheduling")]
	    [Group(ThemeGroup.Calendar)]
        Color AllAttendeesFreebusyBackground { get; }

        [Description("Color of the All Attendees header text in scheduling")]
        [Group(ThemeGroup.Calendar)]
        Color AllAttendeesFreebusyFontColor { get; }
	}
}
