using System.Drawing;

namespace RenriVel.Common.UI.Controls.ControlTextBox
{
    /// <summary>
    /// Base of the text box layout engines (single-line and multi-line): places the text box's
    /// blocks, counts the lines a proposed size takes and hears of text changes.
    /// </summary>
    internal abstract class TextBoxLayouter : INotifyChange
    {
        /// <summary>
        /// How much a layout pass may change.
        /// </summary>
        public enum LayoutMode
        {
            /// <summary>Lays out the blocks and updates the vertical scroll bar.</summary>
            Normal,
            /// <summary>Only counts lines; block lines, bounds and the scroll bar stay untouched.</summary>
            OnlyMeasure,
            /// <summary>Lays out the blocks but leaves the scroll bar as it is.</summary>
            NoScrollUpdate
        }

        public abstract void LayoutTextBlocks(LayoutMode mode = LayoutMode.Normal);

        public abstract int GetLinesCount(Size proposedSize);

        public abstract void Notify(string change);
    }
}
