using System.Collections.Generic;

namespace RenriVel.Common.UI.Controls.ControlTextBox
{
    /// <summary>
    /// Measurements of a block's displayed text that the layouters keep on the block between
    /// passes: where the line breaks stand, the right edge of each character and the total width.
    /// </summary>
    internal class TextBlockCachedExtents
    {
        public TextBlockCachedExtents(List<int> separatorIndexes, float[] extents, float textWidth)
        {
            SeparatorIndexes = separatorIndexes;
            Extents = extents;
            TextWidth = textWidth;
        }

        public List<int> SeparatorIndexes { get; }

        public float[] Extents { get; }

        public float TextWidth { get; }
    }
}
