/*
 * Paints the sidebar's overflow button on top of the normal additional-info button paint. It
 * strokes a circle centred in the control, sized from the DPI-scaled image size, in the hover
 * colour while the mouse is over the button and the normal fore colour otherwise. When the button
 * belongs to a tool strip, it writes into that circle a count of the strip's hidden items, using a
 * font two points smaller than the control's.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using WinFormsPaintEventArgs = System.Windows.Forms.PaintEventArgs;
using WinFormsTextRenderer = System.Windows.Forms.TextRenderer;
using WinFormsTextFormatFlags = System.Windows.Forms.TextFormatFlags;

namespace RenriVel.UI.Controls.ControlSidebar.ControlSidebarWithAdditionalInfo
{
    public class ControlSidebarAdditionalInfoMoreButton : ControlSidebarAdditionalInfoButton
    {
        protected override void OnPaint(WinFormsPaintEventArgs e)
        {
            base.OnPaint(e);

            Size imageSize = ScaleUtils.Scale(this, ImageSize);
            Rectangle moreRect = new Rectangle((this.Width - imageSize.Width) / 2, (this.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
            Color foreColor = (State & RenriVel.Common.UI.Controls.ControlToolStrip.ButtonState.MouseOver) != 0 ? HoverForeColor : ForeColor;
            float dotPenThickness = ScaleUtils.Scale(this, 1.5f);

            using (Pen dotPen = new Pen(foreColor, dotPenThickness))
            {
                RectangleF dotRect = new RectangleF(moreRect.X, moreRect.Y, moreRect.Width, moreRect.Height);
                dotRect.X += 1;
                dotRect.Y += 1;
                // The rectangle is shifted by 1 and shrunk by 1 plus the pen width so the stroked
                // outline stays inside the image area; with a 1.5 pen a 16x16 area gives a
                // 13.5x13.5 ellipse at (X+1, Y+1).
                dotRect.Width -= 1 + dotPenThickness;
                dotRect.Height -= 1 + dotPenThickness;

                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                e.Graphics.DrawEllipse(dotPen, dotRect);
                // Smoothing is set back to None after the circle, so the text below is drawn
                // without anti-aliased shapes.
                e.Graphics.SmoothingMode = SmoothingMode.None;
            }

            if (ToolStrip is not null)
            {
                Font controlFont = FontCache.CreateFont(Font.FontFamily, Font.SizeInPoints - 2);
                // Hidden items are the total minus the visible ones; e.g. 12 items with 9 visible
                // gives 3.
                int count = this.ToolStrip.Items.Count - this.ToolStrip.Items.Where(i => i.Visible).Count();
                // Counts up to 9 show as "3+" and so on, including "0+"; any larger count
                // collapses to a bare "+".
                string countText = count <= 9 ? $"{count}+" : "+";
                Rectangle countTextRect = moreRect;
                // The text box is nudged one pixel right and up from the circle's rectangle before
                // centred drawing.
                countTextRect.X += 1;
                countTextRect.Y -= 1;

                WinFormsTextRenderer.DrawText(e.Graphics, countText, controlFont, countTextRect, foreColor, WinFormsTextFormatFlags.NoPadding | WinFormsTextFormatFlags.VerticalCenter | WinFormsTextFormatFlags.HorizontalCenter);
            }
        }
    }
}
