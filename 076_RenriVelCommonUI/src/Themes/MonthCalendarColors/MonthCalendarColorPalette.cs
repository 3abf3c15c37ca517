using System.Drawing;
using RenriVel.Common.UI.Controls.MonthCalendar;
using RenriVel.Common.UI.Themes;

namespace RenriVel.Common.UI.Themes.MonthCalendarColors;

/// <summary>
/// Represents a fully resolved color palette for a month calendar control.
/// </summary>
/// <remarks>
/// <para>
/// The palette combines the active theme colors, optional calendar color overrides,
/// and dedicated sidebar date selector colors when the calendar is displayed as a
/// date selector.
/// </para>
/// <para>
/// All colors are resolved eagerly when the control palette is refreshed. Painting
/// controls should store this value and use it as the single source of truth for
/// all drawing operations.
/// </para>
/// <para>
/// Empty optional colors automatically resolve fallback values based on the current theme.
/// </para>
/// </remarks>
public readonly struct MonthCalendarColorPalette
{
    /// <summary>
    /// Private so palettes come only from Create or CreateDateSelector, which resolve every color
    /// first.
    /// </summary>
    private MonthCalendarColorPalette(
        Color arrow,
        Color background,
        Color foreground,
        Color headerForeground,
        Color higherViewHeaderForeground,
        Color hoverBackground,
        Color inactiveForeground,
        Color selectionBackgroundStart,
        Color selectionBackgroundEnd,
        Color selectionBorder,
        Color selectionForeground,
        Color separator,
        Color todayBackground,
        Color todayForeground,
        Color todayLinkForeground,
        Color weekNumberForeground)
    {
        Arrow = arrow;
        Background = background;
        Foreground = foreground;
        HeaderForeground = headerForeground;
        HigherViewHeaderForeground = higherViewHeaderForeground;
        HoverBackground = hoverBackground;
        InactiveForeground = inactiveForeground;
        // SelectionBackground always equals the gradient start color, so solid painting and
        // gradient painting begin from the same color.
        SelectionBackground = selectionBackgroundStart;
        SelectionBackgroundStart = selectionBackgroundStart;
        SelectionBackgroundEnd = selectionBackgroundEnd;
        SelectionBorder = selectionBorder;
        SelectionForeground = selectionForeground;
        Separator = separator;
        TodayBackground = todayBackground;
        TodayForeground = todayForeground;
        TodayLinkForeground = todayLinkForeground;
        WeekNumberForeground = weekNumberForeground;
    }

    /// <summary>
    /// Gets the resolved arrow color used by navigation controls and arrows.
    /// </summary>
    public Color Arrow { get; }

    /// <summary>
    /// Gets the resolved background color of the calendar.
    /// </summary>
    public Color Background { get; }

    /// <summary>
    /// Gets the resolved default foreground color used for regular calendar dates.
    /// </summary>
    public Color Foreground { get; }

    /// <summary>
    /// Gets the resolved foreground color used for month and weekday headers.
    /// </summary>
    public Color HeaderForeground { get; }

    /// <summary>
    /// Gets the resolved foreground color used for header text at higher views.
    /// </summary>
    public Color HigherViewHeaderForeground { get; }

    /// <summary>
    /// Gets the resolved background color of hovered sections,
    /// columns, or calendar buttons.
    /// </summary>
    public Color HoverBackground { get; }

    /// <summary>
    /// Gets the resolved foreground color used for inactive calendar dates
    /// such as trailing or leading days from adjacent months.
    /// </summary>
    public Color InactiveForeground { get; }

    /// <summary>
    /// Gets the resolved selection background color.
    /// For gradient backgrounds,
    /// this represents the start color of the selection gradient.
    /// </summary>
    public Color SelectionBackground { get; }

    /// <summary>
    /// Gets the resolved start color of the selection background gradient.
    /// </summary>
    public Color SelectionBackgroundStart { get; }

    /// <summary>
    /// Gets the resolved end color of the selection background gradient.
    /// </summary>
    public Color SelectionBackgroundEnd { get; }

    /// <summary>
    /// Gets the resolved border color drawn around selected dates or sections.
    /// </summary>
    public Color SelectionBorder { get; }

    /// <summary>
    /// Gets the resolved foreground color used for text inside selected dates or sections.
    /// </summary>
    public Color SelectionForeground { get; }

    /// <summary>
    /// Gets the resolved color used for separators and grid lines.
    /// </summary>
    public Color Separator { get; }

    /// <summary>
    /// Gets the resolved background color used for today's date.
    /// </summary>
    public Color TodayBackground { get; }

    /// <summary>
    /// Gets the resolved foreground color used for today's date text.
    /// </summary>
    public Color TodayForeground { get; }

    /// <summary>
    /// Gets the resolved foreground color used for today's link.
    /// </summary>
    public Color TodayLinkForeground { get; }

    /// <summary>
    /// Gets the resolved foreground color used for week number cells.
    /// </summary>
    public Color WeekNumberForeground { get; }

    /// <summary>
    /// Creates a complete color palette for a month calendar control.
    /// </summary>
    /// <param name="theme">
    /// The active theme used as the fallback source for all automatically resolved colors.
    /// </param>
    /// <param name="colors">
    /// The calendar color overrides. Empty properties automatically
    /// use theme fallback colors.
    /// </param>
    /// <param name="sidebar">
    /// Indicates whether the calendar is displayed as a sidebar date selector.
    /// Sidebar mode switches the default background to the form background.
    /// </param>
    /// <returns>
    /// A fully resolved color palette ready for rendering.
    /// </returns>
    /// <remarks>
    /// <para>
    /// The background resolves to the form background for sidebar date selectors and the
    /// popup background for normal calendars.
    /// All colors are resolved immediately and stored inside the palette structure.
    /// </para>
    /// <para>
    /// For gradient selection backgrounds, both
    /// <see cref="SelectionBackgroundStart"/> and <see cref="SelectionBackgroundEnd"/>
    /// are populated. Solid backgrounds duplicate the resolved color into both properties.
    /// </para>
    /// </remarks>
    public static MonthCalendarColorPalette Create(IColorTheme theme, IMonthCalendarColors colors, bool sidebar)
    {
        // Sidebar calendars blend with the form, while popup calendars take the popup start color
        // forced opaque on Windows, presumably because a translucent fill would not render
        // correctly there.
        Color fallbackBackground = sidebar
            ? theme.FormBackground
            : CommonPaintUtils.EnsureOpaqueOnWindows(theme.PopupFormBackgroundStart);
        // Resolved once because the same color fills both gradient ends, giving a solid selection.
        Color selectionBackground = GetColor(colors.SelectionBackground, theme.DateSelectorSelectionBackgroundStart);

        // Every optional color falls back to a theme value when it is Color.Empty; the separator
        // and week number colors always come from the theme.
        return new MonthCalendarColorPalette(
            GetColor(colors.Arrow, theme.DateSelectorInactiveForeground),
            GetColor(colors.Background, fallbackBackground),
            GetColor(colors.Foreground, theme.DateSelectorForeground),
            GetColor(colors.HeaderForeground, sidebar ? theme.DateSelectorInactiveForeground : theme.DateSelectorForeground),
            GetColor(colors.HigherViewHeaderForeground, theme.CalendarColors.TodayLinkColor),
            GetColor(colors.HoverBackground, Color.FromArgb(32, theme.TextBoxHighlight)),
            GetColor(colors.InactiveForeground, theme.DateSelectorInactiveForeground),
            selectionBackground,
            selectionBackground,
            GetColor(colors.SelectionBorder, theme.DateSelectorSelectionBorder),
            GetColor(colors.SelectionForeground, theme.DateSelectorForeground),
            theme.DateSelectorVerticalDelimiterLineBetweenWeekNumbers,
            GetColor(colors.TodayBackground, theme.CalendarColors.HeaderTodayCircleColor),
            GetColor(colors.TodayForeground, theme.CalendarColors.HeaderTodayCircleFontColor),
            GetColor(colors.TodayLinkForeground, theme.CalendarColors.TodayLinkColor),
            theme.DateSelectorWeekNumbers);
    }

    /// <summary>
    /// Creates a palette for the sidebar date selector from the theme
    /// and its sidebar date selector colors.
    /// </summary>
    /// <param name="theme">
    /// The active theme used as the fallback source for all automatically resolved colors.
    /// </param>
    /// <returns>
    /// A fully resolved color palette for the sidebar date selector.
    /// </returns>
    /// <remarks>
    /// This method creates a dedicated color structure
    /// optimized for sidebar date selector calendars
    /// </remarks>
    public static MonthCalendarColorPalette CreateDateSelector(IColorTheme theme)
    {
        // A system color set is resolved through Create, so its non-empty system colors win over
        // the theme's date selector colors.
        if (theme.SidebarDateSelectorColors is SystemMonthCalendarColors)
        {
            return Create(theme, theme.SidebarDateSelectorColors, sidebar: true);
        }

        // For custom sets, foreground, inactive, selection and border colors always come from the
        // theme and ignore any override, and the selection gets a true two-color gradient.
        IMonthCalendarColors colors = theme.SidebarDateSelectorColors;

        return new MonthCalendarColorPalette(
            GetColor(colors.Arrow, theme.DateSelectorInactiveForeground),
            GetColor(colors.Background, theme.FormBackground),
            theme.DateSelectorForeground,
            GetColor(colors.HeaderForeground, theme.DateSelectorInactiveForeground),
            GetColor(colors.HigherViewHeaderForeground, theme.CalendarColors.TodayLinkColor),
            GetColor(colors.HoverBackground, Color.FromArgb(32, theme.TextBoxHighlight)),
            theme.DateSelectorInactiveForeground,
            theme.DateSelectorSelectionBackgroundStart,
            theme.DateSelectorSelectionBackgroundEnd,
            theme.DateSelectorSelectionBorder,
            theme.DateSelectorForeground,
            theme.DateSelectorVerticalDelimiterLineBetweenWeekNumbers,
            GetColor(colors.TodayBackground, theme.CalendarColors.HeaderTodayCircleColor),
            GetColor(colors.TodayForeground, theme.CalendarColors.HeaderTodayCircleFontColor),
            GetColor(colors.TodayLinkForeground, theme.CalendarColors.TodayLinkColor),
            theme.DateSelectorWeekNumbers);
    }

    /// <summary>
    /// Returns the specified color when it is explicitly defined.
    /// Otherwise, returns the provided fallback color.
    /// </summary>
    /// <param name="color">The preferred color value.</param>
    /// <param name="fallback">
    /// The fallback color used when <paramref name="color"/> is empty.
    /// </param>
    /// <returns>
    /// The resolved color value.
    /// </returns>
    private static Color GetColor(Color color, Color fallback)
    {
        // Only Color.Empty counts as unset; an explicit Color.Transparent or zero-alpha color is
        // kept and used.
        return color.IsEmpty ? fallback : color;
    }
}
