using System.Drawing;

namespace RenriVel.Common.UI.Themes.MonthCalendarColors;

/// <summary>
/// Defines system colors for a <see cref="RenriVel.Common.UI.Controls.MonthCalendar.MonthCalendarEx"/>.
/// </summary>
public sealed class SystemMonthCalendarColors : CustomMonthCalendarColors
{
    /// <summary>
    /// Gets the color of the arrow in navigation buttons.
    /// </summary>
    public override Color Arrow => SystemColors.ControlText;

    /// <summary>
    /// Gets the color of the calendar background.
    /// </summary>
    public override Color Background => SystemColors.Window;

    /// <summary>
    /// Gets the color of standard text within the month days.
    /// </summary>
    public override Color Foreground => SystemColors.WindowText;

    /// <summary>
    /// Gets the color of text within the header area of the control.
    /// </summary>
    public override Color HeaderForeground => SystemColors.WindowText;

    /// <summary>
    /// Gets the color of header text at higher views.
    /// </summary>
    public override Color HigherViewHeaderForeground => SystemColors.HotTrack;

    /// <summary>
    /// Gets the background color of mouse hover.
    /// </summary>
    public override Color HoverBackground => Color.FromArgb(32, SystemColors.Highlight);

    /// <summary>
    /// Gets the color of inactive text.
    /// </summary>
    public override Color InactiveForeground => SystemColors.GrayText;

    /// <summary>
    /// Gets the first background color of selected dates.
    /// </summary>
    public override Color SelectionBackground => SystemColors.Highlight;

    /// <summary>
    /// Gets the border color of selected dates.
    /// </summary>
    public override Color SelectionBorder => SystemColors.Highlight;

    /// <summary>
    /// Gets the text color of selected dates.
    /// </summary>
    public override Color SelectionForeground => SystemColors.HighlightText;

    /// <summary>
    /// Gets the background color of today's date.
    /// </summary>
    public override Color TodayBackground => SystemColors.Highlight;

    /// <summary>
    /// Gets the text color of today's date.
    /// </summary>
    public override Color TodayForeground => SystemColors.HighlightText;

    /// <summary>
    /// Gets the text color of today's link.
    /// </summary>
    public override Color TodayLinkForeground => SystemColors.HotTrack;
}
