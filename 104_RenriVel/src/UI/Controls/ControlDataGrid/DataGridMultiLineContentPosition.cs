/*
 * Holds a fixed description of where one piece of multi-line cell content is drawn: its row,
 * horizontal offset, width, margin, color and text flags. Every field is readonly and set once by
 * the constructor, so a new layout needs a new instance.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    public class DataGridMultiLineContentPosition
    {
        public readonly TextFormatFlags TextFlags;
        public readonly int RowIndex;
        public readonly int XPosition;
        public readonly bool AutoSize;
        public readonly Padding Margin;
        public readonly int Width;
        /// <summary>
        /// When no color is passed it stays default(Color), which is Color.Empty.
        /// </summary>
        public readonly Color Color;

        public DataGridMultiLineContentPosition(
            int rowIndex,
            int xPosition,
            int width,
            Padding margin,
            bool autoSize = false,
            Color color = default(Color),
            TextFormatFlags textFlags = TextFormatFlags.Default)
        {
            TextFlags = textFlags;
            RowIndex = rowIndex;
            Margin = margin;
            XPosition = xPosition;
            AutoSize = autoSize;
            Width = width;
            Color = color;
        }
    }
}
