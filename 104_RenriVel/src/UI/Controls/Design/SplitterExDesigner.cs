/*
 * Supports SplitterEx at design time: when its border style is None, a dashed outline of the
 * client area is drawn over it so it stays visible, in a color contrasting with the back color.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using RenriVel.Common.UI.Controls.SplitterEx;

namespace RenriVel.UI.Controls.Design
{
    internal class SplitterExDesigner : ControlDesigner
    {
        public SplitterExDesigner()
        {
            AutoResizeHandles = true;
        }

        private void DrawBorder(Graphics graphics)
        {
            Control control = Control;
            Rectangle clientRectangle = control.ClientRectangle;
            Color borderColor;

            // Brightness below 0.5 counts as dark, so a back color of brightness 0.2 gets a white
            // outline and one of 0.5 gets black.
            if (control.BackColor.GetBrightness() < 0.5)
            {
                borderColor = Color.White;
            }
            else
            {
                borderColor = Color.Black;
            }

            using (Pen pen = new Pen(borderColor))
            {
                pen.DashStyle = DashStyle.Dash;
                // DrawRectangle covers Width+1 by Height+1 pixels, so shrinking by one keeps the
                // right and bottom edges inside the client area.
                clientRectangle.Width--;
                clientRectangle.Height--;
                graphics.DrawRectangle(pen, clientRectangle);
            }
        }

        protected override void OnPaintAdornments(PaintEventArgs pe)
        {
            SplitterEx splitterEx = (SplitterEx) Component;
            base.OnPaintAdornments(pe);

            if (splitterEx.BorderStyle == BorderStyle.None)
            {
                DrawBorder(pe.Graphics);
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x47)
            {
                // The control is repainted on this message before the base designer handles it.
                Control.Invalidate();
            }

            base.WndProc(ref m);
        }
    }
}
