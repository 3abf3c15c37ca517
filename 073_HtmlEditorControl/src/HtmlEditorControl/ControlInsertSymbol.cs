/*
 * Maps a flat cell index onto character codes from 0x20 up, skipping the surrogate block in
 * Unicode, and lays the cells out row by row in a grid whose top row is the value of the vertical
 * scroll bar. The mouse, the keyboard and SelectSymbol all move a single shared focusedIndex
 * through focusIndex, which clamps it, scrolls it into view and raises SymbolFocused; OnPaint and
 * SelectedSymbol read it back. The scroll range depends on the width, so updateScrollBar runs on
 * resize and when the charset changes.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace HtmlEditorControl
{
    /// <summary>
    /// The symbol grid of the insert-symbol dialog: shows the characters of the chosen charset in
    /// the chosen font, one per cell. A click focuses a symbol (SymbolFocused), a double click or
    /// Enter picks it (SymbolSelected).
    /// </summary>
    public class ControlInsertSymbol : UserControl
    {
        public enum Charset
        {
            Unicode,
            ASCII
        }

        /// <summary>
        /// Width and height of a cell in pixels; the column count, the row count and hit testing
        /// all divide by it.
        /// </summary>
        private const int CellSize = 28;
        /// <summary>
        /// Codes below 0x20 are control characters and get no cell, so index 0 is always this code.
        /// </summary>
        private const int FirstCode = 0x20;
        private const int LastAsciiCode = 0xFF;
        private const int LastUnicodeCode = 0xFFFF;

        /// <summary>
        /// Its Value is the index of the top visible row, not a pixel offset.
        /// </summary>
        private readonly VScrollBar scrollBar = new VScrollBar();
        private FontFamily fontFamily = FontFamily.GenericSansSerif;
        private Charset selectedCharset = Charset.Unicode;
        /// <summary>
        /// -1 means that no symbol is focused.
        /// </summary>
        private int focusedIndex = -1;

        public ControlInsertSymbol()
        {
            // Selectable lets the grid take keyboard focus, double buffering avoids flicker on
            // repaint, and ResizeRedraw repaints when the column count changes.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            scrollBar.Dock = DockStyle.Right;
            // Painting reads the scroll value as the top row, so every scroll needs a repaint.
            scrollBar.ValueChanged += (s, e) => Invalidate();
            Controls.Add(scrollBar);
        }

        public event EventHandler SymbolSelected;

        public event EventHandler SymbolFocused;

        public FontFamily FontFamily
        {
            get { return fontFamily; }
            set
            {
                // Null falls back to the generic sans-serif family, so OnPaint always has a family
                // to build its font from.
                fontFamily = value ?? FontFamily.GenericSansSerif;
                Invalidate();
            }
        }

        public Charset SelectedCharset
        {
            get { return selectedCharset; }
            set
            {
                // Setting the same charset keeps the focus and the scroll position.
                if (selectedCharset == value)
                {
                    return;
                }
                selectedCharset = value;
                // An index means a different code in each charset, so the focus and scroll
                // position are reset, and SymbolFocused tells listeners that SelectedSymbol is now
                // empty.
                focusedIndex = -1;
                scrollBar.Value = 0;
                updateScrollBar();
                Invalidate();
                SymbolFocused?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The focused symbol, or an empty string when none is focused.
        /// </summary>
        public string SelectedSymbol
        {
            // codeAt never yields a surrogate code, which char.ConvertFromUtf32 would reject.
            get { return focusedIndex < 0 ? string.Empty : char.ConvertFromUtf32(codeAt(focusedIndex)); }
        }

        /// <summary>
        /// Focuses the symbol whose code <paramref name="code"/> gives: hexadecimal for Unicode,
        /// decimal for ASCII. A code outside the charset leaves the focus as it is.
        /// </summary>
        public void SelectSymbol(string code)
        {
            int value;
            // For example "20AC" in Unicode gives 0x20AC, index 8332, and "65" in ASCII gives
            // index 33; text that does not parse leaves the focus unchanged.
            bool parsed = selectedCharset == Charset.Unicode
                ? int.TryParse(code, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value)
                : int.TryParse(code, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            if (!parsed)
            {
                return;
            }
            int index = indexOf(value);
            if (index >= 0)
            {
                focusIndex(index);
            }
        }

        /// <summary>
        /// ASCII has 0xFF - 0x20 + 1 = 224 symbols; Unicode has 0xFFFF - 0x20 + 1 = 65504 codes
        /// less the 2048 surrogates, which is 63456.
        /// </summary>
        private int symbolCount
        {
            get
            {
                // Surrogate code units are no symbols of their own, so Unicode skips them.
                return selectedCharset == Charset.ASCII
                    ? LastAsciiCode - FirstCode + 1
                    : LastUnicodeCode - FirstCode + 1 - (0xDFFF - 0xD800 + 1);
            }
        }

        private int columns
        {
            // The scroll bar's width is taken off before dividing, and at least one column is
            // kept; a 300-pixel client with a 17-pixel bar gives 283 / 28 = 10 columns.
            get { return Math.Max(1, (ClientSize.Width - scrollBar.Width) / CellSize); }
        }

        private int visibleRows
        {
            get { return Math.Max(1, ClientSize.Height / CellSize); }
        }

        /// <summary>
        /// Inverse of indexOf: indexes from 0xD800 - 0x20 = 55264 on are shifted past the 0x800
        /// surrogate codes, so 55264 maps to 0xE000 and the last index, 63455, to 0xFFFF.
        /// </summary>
        private int codeAt(int index)
        {
            int code = FirstCode + index;
            return selectedCharset == Charset.Unicode && code >= 0xD800 ? code + (0xDFFF - 0xD800 + 1) : code;
        }

        /// <summary>
        /// Returns -1 for codes outside the charset and for surrogates, which have no cell.
        /// </summary>
        private int indexOf(int code)
        {
            if (code < FirstCode || code > (selectedCharset == Charset.ASCII ? LastAsciiCode : LastUnicodeCode))
            {
                return -1;
            }
            if (selectedCharset == Charset.Unicode)
            {
                if (code >= 0xD800 && code <= 0xDFFF)
                {
                    return -1;
                }
                if (code > 0xDFFF)
                {
                    code -= 0xDFFF - 0xD800 + 1;
                }
            }
            return code - FirstCode;
        }

        private void updateScrollBar()
        {
            // Rows round up: 224 ASCII symbols in 10 columns need 23 rows. Maximum is the last row
            // index and LargeChange a page of rows, so the highest value dragging reaches is
            // Maximum - LargeChange + 1, the one that puts the last row at the bottom.
            int rows = (symbolCount + columns - 1) / columns;
            scrollBar.Minimum = 0;
            scrollBar.LargeChange = visibleRows;
            scrollBar.SmallChange = 1;
            scrollBar.Maximum = Math.Max(0, rows - 1);
            // With every row visible the bar is disabled.
            scrollBar.Enabled = rows > visibleRows;
        }

        private void focusIndex(int index)
        {
            // Clamping lets callers pass targets out of range, such as moving left from index 0 or
            // paging past the end.
            focusedIndex = Math.Max(0, Math.Min(symbolCount - 1, index));
            int row = focusedIndex / columns;
            // The focused symbol is scrolled into view.
            if (row < scrollBar.Value)
            {
                scrollBar.Value = row;
            }
            else if (row >= scrollBar.Value + visibleRows)
            {
                // Scrolling down puts the focused row at the bottom of the view.
                scrollBar.Value = Math.Min(scrollBar.Maximum, row - visibleRows + 1);
            }
            Invalidate();
            SymbolFocused?.Invoke(this, EventArgs.Empty);
        }

        private int hitTest(Point location)
        {
            // The free strip right of the last full column is no cell.
            int column = location.X / CellSize;
            if (column >= columns)
            {
                return -1;
            }
            int index = (scrollBar.Value + location.Y / CellSize) * columns + column;
            // The empty cells after the last symbol in the final row also give -1.
            return index < symbolCount ? index : -1;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            updateScrollBar();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int cols = columns;
            // Some font families lack a regular style, and creating a Font in a style the family
            // lacks fails, so bold is used then.
            using var font = new Font(fontFamily, 12f, fontFamily.IsStyleAvailable(FontStyle.Regular) ? FontStyle.Regular : FontStyle.Bold);
            using var gridPen = new Pen(SystemColors.ControlLight);
            // The <= paints one extra row for the partly visible strip at the bottom.
            for (int row = 0; row <= visibleRows; row++)
            {
                for (int column = 0; column < cols; column++)
                {
                    int index = (scrollBar.Value + row) * cols + column;
                    if (index >= symbolCount)
                    {
                        // Indexes only grow from here on, so painting can stop at the first one
                        // past the end.
                        return;
                    }
                    var cell = new Rectangle(column * CellSize, row * CellSize, CellSize, CellSize);
                    bool focused = index == focusedIndex;
                    if (focused)
                    {
                        e.Graphics.FillRectangle(SystemBrushes.Highlight, cell);
                    }
                    e.Graphics.DrawRectangle(gridPen, cell);
                    TextRenderer.DrawText(e.Graphics, char.ConvertFromUtf32(codeAt(index)), font, cell,
                        focused ? SystemColors.HighlightText : ForeColor,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Taking focus on a click lets the arrow keys and Enter work right after.
            Focus();
            int index = hitTest(e.Location);
            if (index >= 0)
            {
                focusIndex(index);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // The first click of the double click has already focused the cell through
            // OnMouseDown; a double click on empty space picks nothing.
            if (hitTest(e.Location) >= 0 && focusedIndex >= 0)
            {
                SymbolSelected?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Each wheel notch scrolls three rows, upward for a positive delta.
            int value = scrollBar.Value - Math.Sign(e.Delta) * 3;
            // Clamped to the highest value a user can drag to; Maximum 22 with 10 visible rows
            // allows at most 13.
            scrollBar.Value = Math.Max(scrollBar.Minimum, Math.Min(Math.Max(0, scrollBar.Maximum - scrollBar.LargeChange + 1), value));
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Arrow keys would otherwise be taken for dialog navigation and never reach OnKeyDown.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // With nothing focused, moves start from index 0: Right and Down then focus index 0
            // itself, and Left and Up clamp to it.
            int start = focusedIndex < 0 ? 0 : focusedIndex;
            switch (e.KeyCode)
            {
                case Keys.Left: focusIndex(start - 1); break;
                case Keys.Right: focusIndex(focusedIndex < 0 ? 0 : start + 1); break;
                case Keys.Up: focusIndex(start - columns); break;
                case Keys.Down: focusIndex(focusedIndex < 0 ? 0 : start + columns); break;
                case Keys.PageUp: focusIndex(start - columns * visibleRows); break;
                case Keys.PageDown: focusIndex(start + columns * visibleRows); break;
                case Keys.Enter:
                    if (focusedIndex >= 0)
                    {
                        SymbolSelected?.Invoke(this, EventArgs.Empty);
                    }
                    break;
                default:
                    // Other keys are left unhandled for the form to process.
                    return;
            }
            e.Handled = true;
        }
    }
}
