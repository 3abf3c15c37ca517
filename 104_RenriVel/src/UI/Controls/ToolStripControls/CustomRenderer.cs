/*
 * Paints ToolStripExpandableButton items as themed rounded panels with a vertical gradient header,
 * and draws every item's text twice. The strip background is left unpainted, and colors are read
 * from the active theme at each paint, so a theme switch shows on the next repaint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RenriVel.UI.Themes;
using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI;

namespace RenriVel.UI.Controls.ToolStripControls
{
    public class CustomRenderer : ToolStripRenderer
    {
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
        }

        protected override void OnRenderItemBackground(ToolStripItemRenderEventArgs e)
        {
            // Only expandable buttons get custom painting; any other item goes straight to the
            // base call at the end.
            var item = e.Item as ToolStripExpandableButton;
            if(item != null)
            {
                var graphics = e.Graphics;
                var borderSize = SystemInformation.BorderSize;

                var borderWidth = borderSize.Width;
                var borderHeight = borderSize.Height;

                // Header area is inset by the system border on each side: with a 1x1 border, a
                // 100-wide item and HeaderHeight 24, it sits at (1,1) and is 98x22.
                var headerRec = new Rectangle(new Point(SystemInformation.BorderSize), 
                    new Size(item.Size.Width - borderWidth * 2, item.HeaderHeight - borderHeight * 2));
                // The gradient reaches its midpoint color at 65% of the header height, so the
                // upper part stays nearer the start color.
                var blend = new Blend {
                    Positions = new float[] { 0, 0.65f, 1},
                    Factors = new float[] { 0, 0.5f, 1}
                };

                // Collapsed: the whole item is one rounded shape, filled, then given a light
                // outline one pixel inside and a dark outline on the fill path itself.
                if (!item.Expanded)
                {
                    var gfx = new ExtendedGraphics(graphics);

                    var colrPath = gfx.GetRoundedRect(new RectangleF(0, 0, item.Width - 1, item.Height - 1), 3f);
                    var colrBrush = new LinearGradientBrush(headerRec, ThemeManager.Instance.ActiveTheme.LeftSpineHeaderStart, 
                        ThemeManager.Instance.ActiveTheme.LeftSpineHeaderEnd, LinearGradientMode.Vertical) {
                            Blend = blend
                        };
                    graphics.FillPath(colrBrush, colrPath);

                    var path = gfx.GetRoundedRect(new RectangleF(1, 1, item.Width - 2, item.Height - 2), 3f);
                    using (var pen = new Pen(ThemeManager.Instance.ActiveTheme.LeftSpineBorderLight)) {
                        graphics.DrawPath(pen, path);
                    }

                    using (var pen = new Pen(ThemeManager.Instance.ActiveTheme.LeftSpineBorder)) {
                        graphics.DrawPath(pen, colrPath);
                    }
                }
                else
                {
                    // Expanded: only the header is filled, while the dark border spans the full
                    // item height and a line at HeaderHeight - 1 separates header from body.
                    var gfx = new ExtendedGraphics(graphics);

                    var brush = new LinearGradientBrush(headerRec, ThemeManager.Instance.ActiveTheme.LeftSpineHeaderStart, 
                        ThemeManager.Instance.ActiveTheme.LeftSpineHeaderEnd, LinearGradientMode.Vertical) {
                            Blend = blend
                        };

                    gfx.FillRoundRectangle(brush, 0, 0, item.Width - 1, item.HeaderHeight, 5, true, false);

                    var path = gfx.GetRoundedRect(new RectangleF(1, 1, item.Width - 2, item.HeaderHeight - 2), 3f, true, false);
                    using (var pen = new Pen(ThemeManager.Instance.ActiveTheme.LeftSpineBorderLight)) {
                        graphics.DrawPath(pen, path);
                    }

                    using(var pen = new Pen(ThemeManager.Instance.ActiveTheme.LeftSpineBorder)) {
                        gfx.DrawRoundRectangle(pen, 0, 0, item.Width - 1, item.Height - 1, 5, true, false);
                        graphics.DrawLine(pen, new Point(0, item.HeaderHeight - 1), new Point(item.Width, item.HeaderHeight - 1));
                    }
                }
            }

            base.OnRenderItemBackground(e);
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            var rect = e.TextRectangle;
            // Copy of the text rectangle shifted one pixel right and down, drawn first in the
            // theme's light header color so the real text drawn over it looks embossed.
            var textRect = new Rectangle(new Point(rect.Left + 1, e.TextRectangle.Top + 1), e.TextRectangle.Size);
            var evt = new ToolStripItemTextRenderEventArgs(e.Graphics, e.Item, e.Text, textRect, ThemeManager.Instance.ActiveTheme.LeftSpineHeaderFontLight,
               e.TextFont, e.TextFormat);

            base.OnRenderItemText(evt);
            base.OnRenderItemText(e);
        }
    }
}
