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

        private bool isBubble(TextBlock block)
        {
            return block is SelectableTextBlock && textBox.SelectableTextBlockStyle == TextBlockStyle.Bubble;
        }
    }
}
