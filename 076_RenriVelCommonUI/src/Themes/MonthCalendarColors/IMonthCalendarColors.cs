/*
 * Get-only colors for a month calendar control covering arrows, headers, hover, inactive days,
 * selection and today; unlike most theme interfaces here, its members carry no Description or
 * Group attributes.
 */
using System.Drawing;

namespace RenriVel.Common.UI.Themes.MonthCalendarColors
{
    public interface IMonthCalendarColors
    {
        Color Arrow { get; }

        Color Background { get; }

        Color Foreground { get; }

        Color HeaderForeground { get; }

        Color HigherViewHeaderForeground { get; }

        Color HoverBackground { get; }

        Color InactiveForeground { get; }

        Color SelectionBackground { get; }

        Color SelectionBorder { get; }

        Color SelectionForeground { get; }

        Color TodayBackground { get; }

        Color TodayForeground { get; }

        Color TodayLinkForeground { get; }
	}
}
