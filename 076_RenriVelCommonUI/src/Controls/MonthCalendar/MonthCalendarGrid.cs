using System;
using System.Drawing;

namespace RenriVel.Common.UI.Controls.MonthCalendar
{
    /// <summary>
    /// Calendar-grid geometry: the row-major date sequence, the proportional cell bounds and
    /// the hit testing. It holds no control state.
    /// </summary>
    /// <remarks>
    /// The grid is always <see cref="ColumnCount"/> columns wide, with
    /// <see cref="RowCount"/> rows.
    /// </remarks>
    public readonly struct MonthCalendarGrid
    {
        /// <summary>Seven columns in a month grid, one per day of the week.</summary>
        public const int ColumnCount = 7;
        /// <summary>The default number of visible rows.</summary>
        public const int DefaultRowCount = 6;

        /// <param name="monthStart">Any date in the displayed month.</param>
        /// <param name="firstDayOfWeek">The column zero day of week.</param>
        /// <param name="bounds">The cells area.</param>
        /// <param name="rowCount">The number of rows.</param>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="rowCount"/> is not positive.</exception>
        public MonthCalendarGrid(DateTime monthStart, DayOfWeek firstDayOfWeek, Rectangle bounds,
            int rowCount = DefaultRowCount)
        {
            if (rowCount <= 0)
                throw new ArgumentOutOfRangeException(nameof(rowCount));

            // Normalizing to the first of the month lets callers pass any date in it; the time of
            // day is dropped.
            MonthStart = new(monthStart.Year, monthStart.Month, 1);
            FirstDayOfWeek = firstDayOfWeek;
            Bounds = bounds;
            RowCount = rowCount;

            // Days from the first visible date back to the month's first day, in [0, 6]
            int offset = ((int)MonthStart.DayOfWeek - (int)firstDayOfWeek + 7) % 7;
            // Example: a month starting on a Wednesday with Sunday as the first day gives offset
            // 3, so the grid opens three days before the 1st.
            FirstVisibleDate = MonthStart.AddDays(-offset);
        }

        public Rectangle Bounds { get; }
        /// <summary>The top-left (row 0, column 0) date of the grid.</summary>
        public DateTime FirstVisibleDate { get; }
        public DayOfWeek FirstDayOfWeek { get; }
        public DateTime MonthStart { get; }
        public int RowCount { get; }

        /// <summary>The number of rendered cells.</summary>
        public int CellCount => ColumnCount * RowCount;

        /// <summary>The date of the cell at row-major <paramref name="index"/>.</summary>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> is not a valid cell index.</exception>
        public DateTime GetDate(int index)
        {
            // The unsigned cast rejects negative indexes and indexes past the last cell in a
            // single comparison.
            if ((uint)index >= (uint)CellCount)
                throw new ArgumentOutOfRangeException(nameof(index));

            return FirstVisibleDate.AddDays(index);
        }

        /// <summary>
        /// Returns the date of the cell at <paramref name="index"/>, or false on an invalid index
        /// or a date outside the supported range.
        /// </summary>
        public bool TryGetDate(int index, out DateTime date)
        {
            if ((uint)index >= (uint)CellCount)
            {
                date = default;
                return false;
            }

            // AddDays throws when the result passes DateTime.MinValue or MaxValue, which can
            // happen in grids at either end of the calendar.
            try
            {
                date = FirstVisibleDate.AddDays(index);
                return true;
            }
            catch (ArgumentOutOfRangeException)
            {
                date = default;
                return false;
            }
        }

        /// <summary>The bounds of the cell at <paramref name="index"/>.</summary>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> is not a valid cell index.</exception>
        public Rectangle GetCellBounds(int index)
        {
            if ((uint)index >= (uint)CellCount)
                throw new ArgumentOutOfRangeException(nameof(index));

            // Row-major order: index 9 in a seven-column grid is column 2 of row 1.
            return GetCellBounds(Bounds, index % ColumnCount, index / ColumnCount, ColumnCount, RowCount);
        }

        /// <summary>
        /// The row-major index of the cell containing <paramref name="location"/>, or -1 when it
        /// is outside the grid bounds. The column and row are clamped to the last cell.
        /// </summary>
        public int HitTest(Point location)
        {
            // The zero-size checks guard the divisions below; Contains already excludes the right
            // and bottom edges.
            if (!Bounds.Contains(location) || Bounds.Width <= 0 || Bounds.Height <= 0)
                return -1;

            // Integer division maps the point proportionally; the clamp keeps rounding from
            // yielding column 7. Example: width 140, x offset 139 gives 139 * 7 / 140 = 6.
            int column = Math.Min(ColumnCount - 1, (location.X - Bounds.Left) * ColumnCount / Bounds.Width);
            int row = Math.Min(RowCount - 1, (location.Y - Bounds.Top) * RowCount / Bounds.Height);
            return row * ColumnCount + column;
        }

        /// <summary>
        /// Outputs the date of the cell containing <paramref name="location"/> when the location
        /// is inside the grid bounds; see <see cref="HitTest"/>.
        /// </summary>
        public bool TryGetDate(Point location, out DateTime date)
        {
            int index = HitTest(location);
            if (index < 0)
            {
                date = default;
                return false;
            }

            // A hit inside the bounds can still fail when its date falls outside the supported
            // DateTime range.
            return TryGetDate(index, out date);
        }

        /// <summary>
        /// The bounds of the cell at (<paramref name="column"/>, <paramref name="row"/>) when
        /// <paramref name="bounds"/> is subdivided into <paramref name="columnCount"/> columns and
        /// <paramref name="rowCount"/> rows. The edges are proportional
        /// (<c>floor(bounds.Width * column / columnCount)</c> and so on) so the cells exactly
        /// partition the bounds.
        /// </summary>
        public static Rectangle GetCellBounds(Rectangle bounds, int column, int row, int columnCount, int rowCount)
        {
            // Each edge is computed from the bounds rather than from a fixed cell size, so one
            // cell's right equals the next cell's left and leftover pixels spread across cells.
            // Example: width 100 over 7 columns gives edges 0, 14, 28, 42, 57, 71, 85, 100.
            int left = bounds.Left + bounds.Width * column / columnCount;
            int top = bounds.Top + bounds.Height * row / rowCount;
            int right = bounds.Left + bounds.Width * (column + 1) / columnCount;
            int bottom = bounds.Top + bounds.Height * (row + 1) / rowCount;
            return Rectangle.FromLTRB(left, top, right, bottom);
        }
    }
}
