/*
 * Draws a contact text box's blocks and sizes them. In the bubble style, each selectable block
 * gets a rounded background, a close cross and padding that leaves room for an expand glyph or an
 * online-status icon. In the underline style, blocks are underlined. The padding computed here and
 * the rectangles returned by getGlyphRect, getOnlineStatusRect and getTextBlockCloseButtonRect
 * must stay in step, because ContactTextBlockActionHandler hit-tests clicks against those same
 * rectangles. The close cross's colour depends on hover state that the handler keeps.
 */
using RenriVel.Common.UI.Controls.ControlTextBox;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using RenriVel.Logging;
using RenriVel.Storage.Application.Contact;
using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI;
using RenriVel.Utils;
using RenriVel.UI.IM;
using RenriVel.IM;
using RenriVel.Contact;

namespace RenriVel.UI.Controls.TextBox
{
    /// <summary>
    /// Contact specific TextBlockRenderer.
    /// </summary>
    internal class ContactTextBlockRenderer : TextBlockRenderer
    {
        /// <summary>
        /// Left inner padding of a bubble, also used as the margin after it.
        /// </summary>
        private const int SELECTABLETEXTBLOCK_PADDING = 3;
        /// <summary>
        /// Right inner padding of a bubble. The close cross is placed this far from the bubble's
        /// right edge.
        /// </summary>
        private const int SELECTABLETEXTBLOCK_PADDING_RIGHT = 5;
        private readonly ControlContactTextBox textBox;

        /// <summary>
        /// Null when visual styles are not available, in which case the glyph is drawn by hand and
        /// keeps its default size.
        /// </summary>
        private readonly VisualStyleRenderer? glyphRenderer;
        private const int GLYPH_PADDING = 3;
        /// <summary>
        /// glyphSize is measured once per scale factor. This flag and glyphLastScaleFactor tell
        /// getGlyphSize when to measure again.
        /// </summary>
        private bool glyphSizeObtained = false;
        /// <summary>
        /// Size used for the hand-drawn glyph, and the starting value before the themed glyph is
        /// measured.
        /// </summary>
        private Size glyphSize = new Size(8, 8);
        private SizeF glyphLastScaleFactor;
        /// <summary>
        /// Unscaled size of the status icon. Each use scales it for the control's DPI.
        /// </summary>
        internal Size onlineStatusSize = new Size(12, 12);
        private const int ONLINE_STATUS_PADDING = 3;
        /// <summary>
        /// Unscaled side length of the close cross.
        /// </summary>
        private readonly int selectableTextBlockCloseSize = 10;

        public ContactTextBlockRenderer(ControlContactTextBox textBox) : base(textBox)
        {
            this.textBox = textBox;

            // The themed tree-view closed glyph is used only if styles are active and the element
            // is defined. Otherwise glyphRenderer stays null.
            if (Application.RenderWithVisualStyles && VisualStyleRenderer.IsElementDefined(VisualStyleElement.TreeView.Glyph.Closed) &&
                VisualStyleRenderer.IsSupported)
            {
                this.glyphRenderer = new VisualStyleRenderer(VisualStyleElement.TreeView.Glyph.Closed);
            }
        }

        /// <summary>
        /// Draws the base text first, then the decorations on top. A distribution list with at
        /// least one member gets the expand glyph when expansion is enabled. Any other contact with
        /// an IM entry and a nonzero status gets a status icon. Every bubble gets its close cross.
        /// </summary>
        public override void DrawTextBlock(Graphics gr, TextBlock block)
        {
            base.DrawTextBlock(gr, block);

            if (block is ContactTextBlock token)
            {
                ContactItem contact = token.Contact;

                if (contact.Type == ContactType.DistributionList)
                {
                    if (this.textBox.ShowExpandableDistributionLists && contact.Members.Any())
                    {
                        drawDistributionListGlyph(gr, block);
                    }
                }
                else if (this.textBox.ShowOnlineStatuses && contact.InstantMessengers.Count > 0 && token.status != 0)
                {
                    drawOnlineStatus(gr, block, token.status);
                }
            }

            if (block is SelectableTextBlock &&
                textBox.SelectableTextBlockStyle == TextBlockStyle.Bubble)
            {
                drawTextBlockCloseButton(gr, block);
            }
        }

        /// <summary>
        /// The bubble background is drawn after the base background, so it covers it within the
        /// block bounds.
        /// </summary>
        public override void DrawTextBlockBackground(Graphics gr, TextBlock block,
            Rectangle lineBounds)
        {
            base.DrawTextBlockBackground(gr, block, lineBounds);

            if (block is SelectableTextBlock &&
                textBox.SelectableTextBlockStyle == TextBlockStyle.Bubble)
            {
                drawBackgroundForTextBlock(gr, block, lineBounds);
            }
        }

        /// <summary>
        /// Bubbles that are not being edited show selection through their own colours, so the
        /// default selection highlight is suppressed. It returns for blocks being edited.
        /// </summary>
        public override bool ShouldDrawDefaultSelection(TextBlock block)
        {
            if ((block is SelectableTextBlock) && (textBox.SelectableTextBlockStyle == TextBlockStyle.Bubble) &&
                !isBlockBeingEdited(block))
            {
                return false;
            }

            return base.ShouldDrawDefaultSelection(block);
        }

        /// <summary>
        /// Reserves space inside a bubble. On the first or only line it adds room for the glyph or
        /// status icon, and on the last or only line it adds room for the close cross. For example,
        /// on a single line with status shown and scaling leaving sizes unchanged, left = 3 + 12 +
        /// 3 = 18 and right = 5 + 3 + 10 = 18. Middle lines of a wrapped bubble keep just 3 and 5.
        /// </summary>
        public override TextBlockPadding GetTextBlockPadding(TextBlock block, LineType lineType)
        {
            if (block is SelectableTextBlock && textBox.SelectableTextBlockStyle == TextBlockStyle.Bubble)
            {
                int paddingLeft = SELECTABLETEXTBLOCK_PADDING;
                int paddingRight = SELECTABLETEXTBLOCK_PADDING_RIGHT;

                if (block is ContactTextBlock contactBlock)
                {
                    if (lineType == LineType.First || lineType == LineType.Single)
                    {
                        ContactItem contact = contactBlock.Contact;
                        if (contact.Type == ContactType.DistributionList)
                        {
                            if (this.textBox.ShowExpandableDistributionLists && contact.Members.Any())
                            {
                                paddingLeft += getGlyphSize(block).Width + GLYPH_PADDING;
                            }
                        }
                        else
                        {
                            // Status space is reserved only when the status is not Unknown,
                            // matching what DrawTextBlock draws for the icon.
                            Size scaledSize = ScaleUtils.Scale(this.textBox, onlineStatusSize);
                            if (this.textBox.ShowOnlineStatuses && contact.InstantMessengers.Count > 0 &&
                                contactBlock.status != OnlineStatus.Unknown)
                            {
                                paddingLeft += scaledSize.Width + ONLINE_STATUS_PADDING;
                            }
                        }
                    }
                }

                if (lineType == LineType.Last || lineType == LineType.Single)
                {
                    paddingRight += ONLINE_STATUS_PADDING + ScaleUtils.Scale(this.textBox, selectableTextBlockCloseSize);
                }
                return new TextBlockPadding(paddingLeft, paddingRight);
            }

            return base.GetTextBlockPadding(block, lineType);
        }

        public override TextBlockPadding GetTextBlockMargin(TextBlock block)
        {
            if (block is SelectableTextBlock && this.textBox.SelectableTextBlockStyle == TextBlockStyle.Bubble)
            {
                // Bubbles get a margin of 0 and SELECTABLETEXTBLOCK_PADDING, so adjacent bubbles
                // do not touch.
                return new TextBlockPadding(0, SELECTABLETEXTBLOCK_PADDING);
            }
            return base.GetTextBlockMargin(block);
        }

        public override Color GetBlockForeColor(TextBlock block)
        {
            if (block is SelectableTextBlock && textBox.SelectableTextBlockStyle == TextBlockStyle.Bubble)
            {
                // Selected and edited bubbles share the selected foreground, matching the
                // background chosen in drawBackgroundForTextBlock.
                if (!(isBlockSelected(block) || isBlockBeingEdited(block)))
                {
                    return ThemeManager.Instance.GetActiveTheme(textBox).TextBoxContactForeground;
                }
                else
                {
                    return ThemeManager.Instance.GetActiveTheme(textBox).TextBoxSelectedContactForeground;
                }
            }

            return base.GetBlockForeColor(block);
        }

        public override FontStyle GetBlockFontStyle(TextBlock block)
        {
            if (block is SelectableTextBlock && this.textBox.SelectableTextBlockStyle == TextBlockStyle.Underline)
            {
                return FontStyle.Underline;
            }
            else
            {
                return base.GetBlockFontStyle(block);
            }
        }

        /// <summary>
        /// With a themed renderer it draws the tree-view glyph. Otherwise it draws a
        /// window-coloured box with a plus sign made of two lines through the centre of the box
        /// inset by 2.
        /// </summary>
        private void drawDistributionListGlyph(Graphics gr, TextBlock block)
        {
            Rectangle glyphRect = getGlyphRect(block);

            if (this.glyphRenderer != null && VisualStyleRenderer.IsSupported)
            {
                glyphRenderer.DrawBackground(gr, glyphRect);
            }
            else
            {
                using Pen pen = new Pen(ThemeManager.Instance.GetActiveTheme(textBox).TextBoxContactForeground);
                gr.FillRectangle(SystemBrushes.Window, glyphRect);
                gr.DrawRectangle(pen, glyphRect);

                Rectangle innerRect = glyphRect.Inset(2, 2);
                Point middle = new Point((innerRect.Left + innerRect.Right) / 2, (innerRect.Top + innerRect.Bottom) / 2);

                gr.DrawLine(pen, innerRect.Left, middle.Y, innerRect.Right, middle.Y);
                gr.DrawLine(pen, middle.X, innerRect.Top, middle.X, innerRect.Bottom);
            }
        }

        private void drawOnlineStatus(Graphics gr, TextBlock block, OnlineStatus status)
        {
            // High-quality smoothing is used only while drawing the icon and is set back to None
            // afterwards.
            gr.SmoothingMode = SmoothingMode.HighQuality;
            Rectangle rect = getOnlineStatusRect(block);
            Image statusImage = OnlineStatusManager.GetOnlineStatusBitmap(status, rect.Size);
            gr.DrawImage(statusImage, rect);
            gr.SmoothingMode = SmoothingMode.None;
        }

        /// <summary>
        /// Builds a rounded outline from four corner arcs in 4-pixel boxes. Right and bottom are
        /// pulled in by one pixel so the border stroke stays inside blockRect.
        /// </summary>
        private void drawBackgroundForTextBlock(Graphics gr, TextBlock block, Rectangle blockRect)
        {
            int roundRadius = 4;
            int top = blockRect.Top;
            int height = blockRect.Height - 1;
            int right = blockRect.Right - 1;
            bool isSelected = isBlockSelected(block) || isBlockBeingEdited(block);
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddArc(blockRect.Left, top, roundRadius, roundRadius, 180, 90);
                path.AddArc(right - roundRadius, top, roundRadius, roundRadius, 270, 90);
                path.AddArc(right - roundRadius, top + height - roundRadius, roundRadius, roundRadius, 0, 90);
                path.AddArc(blockRect.Left, top + height - roundRadius, roundRadius, roundRadius, 90, 90);
                path.CloseAllFigures();

                IColorTheme themeProvider = ThemeManager.Instance.GetActiveTheme(textBox);
                using (SolidBrush bgBrush = new SolidBrush(isSelected ? themeProvider.TextBoxSelectedContactBackground
                    : themeProvider.TextBoxContactBackground))
                {
                    using (Pen borderPen = new Pen(isSelected ? themeProvider.TextBoxSelectedContactBorder
                        : themeProvider.TextBoxContactBorder))
                    {
                        gr.FillPath(bgBrush, path);
                        gr.DrawPath(borderPen, path);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the cross as two diagonals. Its colour is the bubble background pushed away from
        /// its own lightness: lighter on dark backgrounds and darker on light ones. The shift grows
        /// from 0.5 to 0.7 when the handler reports this block's cross as hovered.
        /// </summary>
        private void drawTextBlockCloseButton(Graphics gr, TextBlock block)
        {
            Rectangle rect = getTextBlockCloseButtonRect(block);

            Color color;
            IColorTheme themeProvider = ThemeManager.Instance.GetActiveTheme(textBox);

            Color bgColor = (isBlockSelected(block) || isBlockBeingEdited(block)) ? themeProvider.TextBoxSelectedContactBackground : themeProvider.TextBoxContactBackground;

            ContactTextBlockActionHandler action = textBox.TextBlockActionHandler as ContactTextBlockActionHandler;
            bool customHover = action != null && action.MouseOverTextBlock == block && action.MouseOverClose;

            if (bgColor.IsDarkColor())
            {
                color = RenriVel.Common.UI.ColorMixer.ChangeLightnessNonLinear(bgColor, customHover ? 0.7f : 0.5f);
            }
            else
            {
                color = RenriVel.Common.UI.ColorMixer.ChangeLightnessNonLinear(bgColor, customHover ? -0.7f : -0.5f);
            }

            using (Pen closePen = new Pen(color, ScaleUtils.Scale(textBox, 2)))
            {
                gr.DrawLine(closePen, rect.Left, rect.Top, rect.Right - 1, rect.Bottom - 1);
                gr.DrawLine(closePen, rect.Right - 1, rect.Top, rect.Left, rect.Bottom - 1);
            }
        }

        /// <summary>
        /// On a single line, the cross sits SELECTABLETEXTBLOCK_PADDING_RIGHT from the bubble's
        /// right edge and is centred vertically. In a wrapped bubble, it sits at the end of the
        /// last line. A multiline bubble with no lines gets an empty rectangle, which no point can
        /// hit.
        /// </summary>
        internal Rectangle getTextBlockCloseButtonRect(TextBlock block)
        {
            int closeSize = ScaleUtils.Scale(textBox, selectableTextBlockCloseSize);
            RectangleF blockRect = getRelativeBlockBounds(block);

            if (!textBox.Multiline ||
                block.MultilineLines.Count == 1)
            {
                return new RectangleF(blockRect.Right - closeSize - SELECTABLETEXTBLOCK_PADDING_RIGHT,
                    blockRect.Top + (block.Bounds.Height - closeSize) / 2f, closeSize,
                    closeSize).ToRectangle();
            }
            else if (block.MultilineLines.Count > 0)
            {
                RectangleF endingLine = textBox.getLineRectangle(block, block.MultilineLines.Count - 1);
                return new RectangleF(endingLine.Right - closeSize - SELECTABLETEXTBLOCK_PADDING_RIGHT,
                    endingLine.Top + (endingLine.Height - closeSize) / 2, closeSize, closeSize).ToRectangle();
            }

            return Rectangle.Empty;
        }

        /// <summary>
        /// Places the glyph GLYPH_PADDING right of the first line's left edge and centres it
        /// vertically. For example, a 20-pixel line and an 8-pixel glyph give a top of line top +
        /// 6. Shifting X moves the left edge while the line width stays unchanged.
        /// </summary>
        internal Rectangle getGlyphRect(TextBlock block)
        {
            Size glyphSiz = getGlyphSize(block);
            RectangleF beginningLine = textBox.getLineRectangle(block, 0);
            beginningLine.X += GLYPH_PADDING;
            float glyphY = beginningLine.Top + (beginningLine.Height - glyphSiz.Height) / 2;
            return new RectangleF(beginningLine.Left, glyphY, glyphSiz.Width, glyphSiz.Height).ToRectangle();
        }

        /// <summary>
        /// Measures the themed glyph with a temporary Graphics and scales it, caching the result
        /// until the scale factor changes. Without a themed renderer, it returns the fixed 8 by 8
        /// size.
        /// </summary>
        internal Size getGlyphSize(TextBlock block)
        {
            SizeF scaleFactor = this.textBox.GetScaleFactor();
            if (this.glyphRenderer != null)
            {
                if (!this.glyphSizeObtained || scaleFactor != this.glyphLastScaleFactor)
                {
                    using (Graphics gr = textBox.CreateGraphics())
                    {
                        glyphSize = scaleFactor.Scale(this.glyphRenderer.GetPartSize(gr, ThemeSizeType.Draw));
                    }
                    this.glyphSizeObtained = true;
                    this.glyphLastScaleFactor = scaleFactor;
                }
            }
            return this.glyphSize;
        }

        /// <summary>
        /// Same placement rule as getGlyphRect, using the scaled status size and
        /// ONLINE_STATUS_PADDING. The double-click handler tests clicks against this rectangle.
        /// </summary>
        internal Rectangle getOnlineStatusRect(TextBlock block)
        {
            var onlineStatusSigScaled = ScaleUtils.Scale(this.textBox, onlineStatusSize);
            RectangleF beginningLine = textBox.getLineRectangle(block, 0);
            beginningLine.X += ONLINE_STATUS_PADDING;
            float glyphY = beginningLine.Top + (beginningLine.Height - onlineStatusSigScaled.Height) / 2;
            return new RectangleF(beginningLine.Left, glyphY,
                onlineStatusSigScaled.Width, onlineStatusSigScaled.Height).ToRectangle();
        }
    }
}
