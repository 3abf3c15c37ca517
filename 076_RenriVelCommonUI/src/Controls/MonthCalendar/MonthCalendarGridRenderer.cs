using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.MonthCalendar
{
    /// <summary>
    /// Shared drawing for the calendar controls: the weekday header row
    /// (<see cref="DrawDayNames"/>) and the day-number cells (<see cref="DrawDays"/>), each laid
    /// out over a <see cref="MonthCalendarGrid"/>, with the caller supplying the per-cell colors,
    /// fonts and background.
    /// </summary>
    public static class MonthCalendarGridRenderer
    {
        /// <summary>Draws the weekday header row over <paramref name="bounds"/>.</summary>
        /// <param name="graphics">The destination graphics.</param>
        /// <param name="bounds">The header area.</param>
        /// <param name="firstDayOfWeek">The column zero day of week.</param>
        /// <param name="shortestDayNames">The culture's shortest day names by <see cref="System.DayOfWeek"/>.</param>
        /// <param name="font">The header font.</param>
        /// <param name="color">The header text color.</param>
        /// <param name="flags">The formatting flags.</param>
        /// <param name="transform">An optional caption-text normalizer (e.g. uppercase).</param>
        public static void DrawDayNames(Graphics graphics, Rectangle bounds, DayOfWeek firstDayOfWeek,
            IReadOnlyList<string> shortestDayNames, Font font, Color color, TextFormatFlags flags,
            Func<string, string>? transform = null)
        {
            for (int index = 0; index < MonthCalendarGrid.ColumnCount; index++)
            {
                // Wraps past Saturday back to Sunday, so with Monday first the last column is
                // Sunday.
                var dayOfWeek = (DayOfWeek)(((int)firstDayOfWeek + index) % MonthCalendarGrid.ColumnCount);
                // The names list is indexed by DayOfWeek value, not by column, so it must hold
                // seven entries starting at Sunday.
                string text = shortestDayNames[(int)dayOfWeek];
                if (transform is not null)
                    text = transform(text);

                // A single-row subdivision gives header cells the same column edges as the day
                // grid below, keeping names aligned with their dates.
                TextRendererEx.DrawText(graphics, text, font,
                    MonthCalendarGrid.GetCellBounds(bounds, index, 0, MonthCalendarGrid.ColumnCount, 1), color, flags);
            }
        }

        /// <summary>
        /// Draws the day numbers over <paramref name="grid"/>. For each <see cref="MonthCalendarDayCell"/>
        /// the background is painted first, then the day number with the cell's font and color.
        /// Drawing stops at the first cell whose date cannot be resolved.
        /// </summary>
        /// <param name="graphics">The destination graphics.</param>
        /// <param name="grid">The calendar grid.</param>
        /// <param name="defaultFont">The day-number font used when <paramref name="getFont"/> is null or returns null.</param>
        /// <param name="getTextColor">Resolves a cell's text color.</param>
        /// <param name="getFont">Resolves a cell's font, or null for <paramref name="defaultFont"/>.</param>
        /// <param name="drawBackground">Paints a cell's background, or null for no background.</param>
        /// <param name="textOffset">An offset applied to each day number's draw rectangle.</param>
        /// <param name="flags">The formatting flags.</param>
        public static void DrawDays(Graphics graphics, MonthCalendarGrid grid, Font defaultFont,
            Func<MonthCalendarDayCell, Color> getTextColor,
            Func<MonthCalendarDayCell, Font>? getFont = null,
            Action<Graphics, MonthCalendarDayCell>? drawBackground = null,
            Point textOffset = default, TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter)
        {
            for (int cell = 0; cell < grid.CellCount; cell++)
            {
                // Once one date overflows the DateTime range every later cell does too, so the
                // loop ends instead of skipping.
                if (!grid.TryGetDate(cell, out var date))
                    break;

                var cellInfo = new MonthCalendarDayCell(cell, date, grid.GetCellBounds(cell));

                // The background is painted before the text so it never covers the day number.
                drawBackground?.Invoke(graphics, cellInfo);

                // Rectangle is a struct, so offsetting this copy leaves the cell bounds passed to
                // the callbacks unchanged.
                Rectangle textBounds = cellInfo.Bounds;
                textBounds.Offset(textOffset);
                // Only the day of the month is drawn; dates from the adjacent months show their
                // own day numbers, told apart only by the caller's colors or fonts.
                TextRendererEx.DrawText(graphics, cellInfo.Date.Day.ToString(System.Globalization.CultureInfo.CurrentCulture),
                    getFont?.Invoke(cellInfo) ?? defaultFont, textBounds, getTextColor(cellInfo), flags);
            }
        }
    }
}
