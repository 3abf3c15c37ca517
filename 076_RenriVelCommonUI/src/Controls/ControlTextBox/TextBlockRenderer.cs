using System.Drawing;

namespace RenriVel.Common.UI.Controls.ControlTextBox
{
    /// <summary>
    /// Tells the layouters how much room a text block takes around its text. The default follows
    /// ControlTextBox's own layout: a selectable block in bubble style gets 3 px before its text
    /// (plus the block's TextOffset on its first line), 17 px after its last line (padding, right
    /// padding and the close glyph) and a 3 px gap to the next block; other blocks get only their
    /// TextOffset. Text boxes with their own block look derive from it.
    /// </summary>
    public class TextBlockRenderer
    {
        private const int BubblePadding = 3;
        private const int BubblePaddingAfter = 3 + 5 + 9;

        private readonly ControlTextBox textBox;

        public TextBlockRenderer(ControlTextBox textBox)
        {
            this.textBox = textBox;
        }

        public virtual TextBlockPadding GetTextBlockPadding(TextBlock block, LineType lineType)
        {
            bool starts = lineType == LineType.First || lineType == LineType.Single;
            bool ends = lineType == LineType.Last || lineType == LineType.Single;

            if (isBubble(block))
            {
                return new TextBlockPadding((starts ? block.TextOffset : 0) + BubblePadding, ends ? BubblePaddingAfter : 0);
            }

            return new TextBlockPadding(starts ? block.TextOffset : 0, 0);
        }

        public virtual TextBlockPadding GetTextBlockMargin(TextBlock block)
        {
            return isBubble(block) ? new TextBlockPadding(0, BubblePadding) : TextBlockPadding.Empty;
        }

        /// <summary>
        /// Draws what lies over a block's text: the close glyph of a bubble.
        /// </summary>
        public virtual void DrawTextBlock(Graphics gr, TextBlock block)
        {
            if (isBubble(block))
            {
                textBox.drawTextBlockCloseButton(gr, block);
            }
        }

        /// <summary>
        /// Draws what lies under a block's text on one of its lines: the rounded background of a bubble.
        /// </summary>
        public virtual void DrawTextBlockBackground(Graphics gr, TextBlock block, Rectangle lineBounds)
        {
            if (isBubble(block))
            {
                textBox.drawBackgroundForTextBlock(gr, block, lineBounds);
            }
        }

        /// <summary>
        /// Tells whether the selection highlight is drawn over this block: not over a bubble that is not being edited,
        /// which shows its selection by its own background.
        /// </summary>
        public virtual bool ShouldDrawDefaultSelection(TextBlock block)
        {
            return !isBubble(block) || isBlockBeingEdited(block);
        }

        public virtual Color GetBlockForeColor(TextBlock block)
        {
            return textBox.getBlockForeColor(block);
        }

        public virtual FontStyle GetBlockFontStyle(TextBlock block)
        {
            return ((block is SelectableTextBlock) && textBox.SelectableTextBlockStyle == TextBlockStyle.Underline) ||
                (block is StyledTextBlock && ((StyledTextBlock)block).Underlined) ? FontStyle.Underline : FontStyle.Regular;
        }

        protected bool isBlockBeingEdited(TextBlock block)
        {
            return textBox.isBlockBeingEdited(block);
        }

        protected bool isBlockSelected(TextBlock block)
        {
            return textBox.isTextBlockSelected(block);
        }

        /// <summary>
        /// Gets the block's bounds in client coordinates, after scrolling.
        /// </summary>
        protected RectangleF getRelativeBlockBounds(TextBlock block)
        {
            return textBox.getRelativeBlockBounds(block);
        }

        private bool isBubble(TextBlock block)
        {
            return block is SelectableTextBlock && textBox.SelectableTextBlockStyle == TextBlockStyle.Bubble;
        }
    }
}
