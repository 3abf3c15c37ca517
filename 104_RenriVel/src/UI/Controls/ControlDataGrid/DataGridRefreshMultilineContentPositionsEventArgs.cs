/*
 * Bundles the measures a handler needs to recompute multi-line content positions: content width,
 * horizontal and vertical margins, the maximum number of lines and the line height. All are
 * readonly ints, set by the constructor in the same order as its parameters.
 */
using System;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    public class DataGridRefreshMultilineContentPositionsEventArgs : EventArgs
    {
        public readonly int ContentWidth;
        public readonly int HorizontalMargin;
        public readonly int VerticalMargin;
        public readonly int MaxNumOfLines;
        public readonly int LineHeight;

        public DataGridRefreshMultilineContentPositionsEventArgs(
            int contentWidth,
            int horizontalMargin,
            int verticalMargin,
            int maxNumOfLines,
            int lineHeight)
        {
            ContentWidth = contentWidth;
            HorizontalMargin = horizontalMargin;
            VerticalMargin = verticalMargin;
            MaxNumOfLines = maxNumOfLines;
            LineHeight = lineHeight;
        }
    }
}
