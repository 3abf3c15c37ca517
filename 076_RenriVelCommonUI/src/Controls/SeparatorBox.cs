/*
 * Draws a section box: a caption from Text across the top, then, depending on the style, a
 * one-pixel frame, a line after the caption, or a line along the top or bottom edge. Styles that
 * none of the branches match draw only the caption. The caption height and the frame are taken out
 * of DisplayRectangle, so docked and laid-out children sit below the caption and inside the frame.
 * Changes to the style, text or font call PerformLayout and Invalidate, which keeps layout and
 * painting in step. For header-like styles the caption font is a bold font made on each use.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
    /// <summary>
    /// A titled section of a form or options page: a panel that draws its <see cref="Control.Text"/>
    /// as a caption and, by <see cref="BoxStyle"/>, a line beside/under it or a frame around its
    /// content. The caption's room is kept out of <see cref="DisplayRectangle"/>, so docked
    /// children sit below it.
    /// </summary>
    public class SeparatorBox : Panel
    {
        /// <summary>
        /// How the section is drawn.
        /// </summary>
        public enum Style
        {
            Header,
            DarkHeader,
            Title,
            Large,
            Caption,
            Content,
            Line,
            LinePlusText,
            HorizontalLine,
            DoubleLine,
            Separator,
            Single,
            Singular,
            MultiBar,
            Top,
            Bottom,
            Margin,
            Centered,
            ControlBeginning,
            TitleLineContent,
            LabelThenHorizontalLineThenBox,
            WithoutTitle,
            Commands,
            Attention,
            Security,
            Plugin,
            Gray,
            Flat,
            Firefox,
            Group,
            GroupBox,
            Groupbox,
            GroupBoxStyle,
            DialogGroup,
            Box,
            WholeBox,
            Rectangle,
            BorderOnly,
            Inset,
            Etched,
        }

        /// <summary>
        /// Header gives a bold caption followed by a line.
        /// </summary>
        private Style boxStyle = Style.Header;

        public SeparatorBox()
        {
            // ResizeRedraw is needed because the frame and the lines span the whole width and
            // height.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        [DefaultValue(Style.Header)]
        public Style BoxStyle
        {
            get
            {
                return boxStyle;
            }
            set
            {
                // Setting the same value skips the relayout and the repaint.
                if (boxStyle != value)
                {
                    boxStyle = value;
                    PerformLayout();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Panel normally hides Text from the designer; these attributes show it there and save it.
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// A framed style insets DisplayRectangle by one pixel and makes OnPaint draw a rectangle.
        /// </summary>
        private bool IsFramed
        {
            get
            {
                return boxStyle is Style.Group or Style.GroupBox or Style.Groupbox or Style.GroupBoxStyle or Style.DialogGroup
                    or Style.Box or Style.WholeBox or Style.Rectangle or Style.BorderOnly or Style.Inset or Style.Etched
                    or Style.LabelThenHorizontalLineThenBox;
            }
        }

        private bool HasCaption
        {
            get
            {
                // With empty text the caption height is 0, so any line is drawn at the top edge.
                return boxStyle != Style.WithoutTitle && boxStyle != Style.BorderOnly && !string.IsNullOrEmpty(Text);
            }
        }

        private Font CaptionFont
        {
            get
            {
                // Bold styles get a new Font that the caller must dispose. CaptionHeight does this
                // by comparing the result with Font; OnPaint works on a clone inside a using.
                return boxStyle is Style.Header or Style.DarkHeader or Style.Title or Style.Large or Style.Caption
                    ? new Font(Font, FontStyle.Bold)
                    : Font;
            }
        }

        private int CaptionHeight
        {
            get
            {
                if (!HasCaption)
                {
                    return 0;
                }

                Font font = CaptionFont;

                try
                {
                    // Four pixels more than the font: a font height of 13 gives a caption height
                    // of 17.
                    return font.Height + 4;
                }
                finally
                {
                    if (!ReferenceEquals(font, Font))
                    {
                        font.Dispose();
                    }
                }
            }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle rect = base.DisplayRectangle;
                int top = CaptionHeight;
                int frame = IsFramed ? 1 : 0;

                // Example: base (0,0,200,100), caption 17, framed gives (1,18,198,81). Math.Max
                // keeps sizes at 0 when the box is smaller than its caption.
                return new Rectangle(rect.X + frame, rect.Y + top + frame,
                    Math.Max(0, rect.Width - 2 * frame), Math.Max(0, rect.Height - top - 2 * frame));
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // The caption height depends on whether Text is empty.
            PerformLayout();
            Invalidate();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // The caption height depends on the font height.
            PerformLayout();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            int captionHeight = CaptionHeight;
            Color lineColor = boxStyle == Style.Attention ? Color.FromArgb(220, 120, 0) : SystemColors.ControlDark;
            // Stays 0 without a caption, so lines then start at the left edge.
            int textRight = 0;

            if (captionHeight > 0)
            {
                using Font font = (Font)CaptionFont.Clone();
                TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
                // The text box spans the width less the horizontal padding, with the caption
                // height; Padding.Top does not move it.
                Rectangle textRect = new(Padding.Left, 0, Math.Max(0, Width - Padding.Horizontal), captionHeight);

                if (boxStyle == Style.Centered)
                {
                    flags |= TextFormatFlags.HorizontalCenter;
                }

                if (RightToLeft == RightToLeft.Yes)
                {
                    flags |= TextFormatFlags.Right | TextFormatFlags.RightToLeft;
                }

                TextRenderer.DrawText(e.Graphics, Text, font, textRect, Enabled ? ForeColor : SystemColors.GrayText, flags);
                // Measured with the same flags and bounds, plus a 4-pixel gap: Padding.Left 0 and
                // a text width of 60 start the line at x 64.
                textRight = Padding.Left + TextRenderer.MeasureText(e.Graphics, Text, font, textRect.Size, flags).Width + 4;
            }

            using Pen pen = new(lineColor);

            if (IsFramed)
            {
                // The frame starts below the caption, so the caption stands above its top edge;
                // the minus one keeps the right and bottom edges inside the control.
                e.Graphics.DrawRectangle(pen, 0, captionHeight, Width - 1, Height - captionHeight - 1);
            }
            else if (boxStyle is Style.Line or Style.LinePlusText or Style.HorizontalLine or Style.DoubleLine or Style.Separator
                     or Style.Single or Style.Singular or Style.TitleLineContent or Style.Header or Style.Title)
            {
                // The line runs after the caption, centred on it; without a caption across the top.
                int y = captionHeight > 0 ? captionHeight / 2 : 0;
                e.Graphics.DrawLine(pen, textRight, y, Width - 1, y);

                if (boxStyle == Style.DoubleLine)
                {
                    // The second line of DoubleLine lies 2 pixels below the first.
                    e.Graphics.DrawLine(pen, textRight, y + 2, Width - 1, y + 2);
                }
            }
            else if (boxStyle == Style.Bottom)
            {
                // Drawn along the last pixel row, with no caption offset.
                e.Graphics.DrawLine(pen, 0, Height - 1, Width - 1, Height - 1);
            }
            else if (boxStyle == Style.Top)
            {
                e.Graphics.DrawLine(pen, 0, 0, Width - 1, 0);
            }
        }
    }
}
