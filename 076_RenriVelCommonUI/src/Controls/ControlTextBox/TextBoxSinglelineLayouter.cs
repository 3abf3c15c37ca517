/*
 * Lays out a single-line text box in one row. Each text block's displayed text is measured first.
 * Blocks are then placed left to right, starting after the left padding and border width. Each
 * block is as wide as its measured text plus its padding, and is followed by its right margin.
 * Unless NoScrollUpdate is passed, the vertical scroll info is hidden.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Drawing;
using System.Linq;

namespace RenriVel.Common.UI.Controls.ControlTextBox
{
    internal class TextBoxSinglelineLayouter : TextBoxLayouter
    {
        private ControlTextBox textBox;

        private TextBlockRenderer textBlockRenderer;
        
        public TextBoxSinglelineLayouter(ControlTextBox textBox, TextBlockRenderer textBlockRenderer)
        {
            this.textBox = textBox;
            this.textBlockRenderer = textBlockRenderer;
        }

        public override void LayoutTextBlocks(LayoutMode mode = LayoutMode.Normal)
        {
            Graphics g = null;
            foreach (var runningTextBlock in textBox.TextBlocks)
            {
                // Measuring runs over every block before any is placed, so the second loop reads
                // only cached widths.
                var teo = CommonTextUtils.GetTextExtents(IntPtr.Zero, textBox.Font, TextBoxUtils.GetDisplayedText(textBox, runningTextBlock.Text));
                runningTextBlock.CachedObject = new TextBlockCachedExtents(new List<int>() { }, teo.Item2, teo.Item1);
            }

            float currentMoveX = textBox.Padding.Left + CommonPaintUtils.GetBorderWidth(textBox.BorderStyle);
            var yPos = textBox.getSinglelineY();
            var lh = textBox.GetLineHeightInternal();


            foreach (var textBlock in textBox.TextBlocks)
            {
                // The width is rounded up, so 40.2 of text plus 6 of padding gives 47.
                textBlock.Bounds = Rectangle.Round(new RectangleF(currentMoveX, yPos, (float)Math.Ceiling(textBlock.CachedObject.TextWidth + textBlockRenderer.GetTextBlockPadding(textBlock, LineType.Single).Total), lh));
                currentMoveX += textBlock.Bounds.Width + textBlockRenderer.GetTextBlockMargin(textBlock).Right;
                // The inset comes after advancing X and uses zero horizontal amounts, so only the
                // height shrinks.
                textBlock.Bounds = CommonUIUtils.Inset(textBlock.Bounds, 0, textBox.Padding.Top, 0, textBox.Padding.Bottom);
            }

            if (mode != TextBoxLayouter.LayoutMode.NoScrollUpdate)
                textBox.ApplyVScrollInfo(new RenriVel.Common.UI.ScrollInfo() { Visible = false }, true);

            g?.Dispose();
        }
        


        public override int GetLinesCount(Size proposedSize)
        {
            // The proposed size is ignored, because this layout never wraps.
            return 1;
        }

        public override void Notify(string change)
        {
        }

    }
}
