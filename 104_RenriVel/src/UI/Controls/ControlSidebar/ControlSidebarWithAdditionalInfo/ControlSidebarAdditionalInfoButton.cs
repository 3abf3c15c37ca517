/*
 * A sidebar tool-strip button bound to one additional-info object. After the base paint, it
 * overlays a small rounded "recent" dot on the button's image when that object's Decoration is
 * HasRecent. The dot's fill, optional outline and corner radius come from the active theme for
 * this control, and its size and place come from the image rectangle recorded by the last base
 * paint.
 */
using System.ComponentModel;
using System.Drawing.Drawing2D;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.Utils;
using WinFormsPaintEventArgs = System.Windows.Forms.PaintEventArgs;

namespace RenriVel.UI.Controls.ControlSidebar.ControlSidebarWithAdditionalInfo
{
    public class ControlSidebarAdditionalInfoButton : ControlSidebarToolStripButtonBase
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SidebarAdditionalInfoWithImage SidebarAdditionalInfo { get; set; }

        protected override void OnPaint(WinFormsPaintEventArgs e)
        {
            base.OnPaint(e);

            // Both conditions must hold: the decoration is HasRecent and lastPaintImageRect is no
            // longer at its default value; otherwise only the base button is drawn.
            if (this.SidebarAdditionalInfo?.Decoration is SidebarAdditionalInfoWithImage.ImageDecoration.HasRecent)
                if (this.lastPaintImageRect != default)
                {
                    SmoothingMode smoothingMode = e.Graphics.SmoothingMode;
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    IColorTheme currentTheme = ThemeManager.Instance.GetActiveTheme(this);
                    // The dot is a third of the image's shorter side and sits in its top-right
                    // corner; e.g. a 24x18 image at (X, Y) gives a 6x6 dot at (X+18, Y).
                    float dotDiameter = Math.Min(this.lastPaintImageRect.Width, this.lastPaintImageRect.Height) / 3f;
                    RectangleF recentDotRect = new RectangleF(this.lastPaintImageRect.X + this.lastPaintImageRect.Width - dotDiameter, this.lastPaintImageRect.Y, dotDiameter, dotDiameter);
                    int cornerRadius = currentTheme.RecentDotCornerRadius;

                    using (SolidBrush backgroundBrush = new SolidBrush(currentTheme.RecentDotBackground))
                        ExtendedGraphics.FillRoundRectangle(e.Graphics, backgroundBrush, recentDotRect, cornerRadius);

                    // The outline is drawn only for a non-transparent theme colour, so themes can
                    // show a fill-only dot.
                    if (!currentTheme.RecentDotOutline.IsTransparent())
                        using (Pen outlinePen = new Pen(currentTheme.RecentDotOutline))
                            ExtendedGraphics.DrawRoundRectangle(e.Graphics, outlinePen, recentDotRect, cornerRadius);

                    // Restores the smoothing mode saved before anti-aliasing so later painting on
                    // this Graphics keeps its earlier mode.
                    e.Graphics.SmoothingMode = smoothingMode;
                }
        }
    }
}
