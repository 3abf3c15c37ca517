using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;

namespace RenriVel.Common.UI.Controls.SplitterEx;

/// <summary>
/// Draws a dotted outline at design time so that a borderless splitter can still be seen and
/// grabbed.
/// </summary>
class SplitterExDesigner : ControlDesigner
{
    public SplitterExDesigner()
    {
        AutoResizeHandles = true;
    }

    private void DrawBorder(Graphics graphics)
    {
        var control = Control;

        var rectangle = control.ClientRectangle;

        Color color;

        // Brightness ranges from 0 to 1, and the outline colour is chosen to contrast with the
        // back colour.
        if (control.BackColor.GetBrightness() < 0.5)
        {
            /* Use white for dark back colors. */
            color = Color.White;
        }
        else
        {
            /* Use black for light back colors. */
            color = Color.Black;
        }

        using (var pen = new Pen(color))
        {
            pen.DashStyle = DashStyle.Dot;
            // DrawRectangle paints one pixel past width and height, so each is shrunk by one to
            // keep the outline inside the client area.
            rectangle.Width--;
            rectangle.Height--;
            graphics.DrawRectangle(pen, rectangle);
        }
    }

    protected override void OnPaintAdornments(PaintEventArgs pe)
    {
        var splitter = (SplitterEx)Component;

        base.OnPaintAdornments(pe);

        /* If there's no border then we have to draw an inset one here. */
        if (splitter.BorderStyle == BorderStyle.None)
        {
            DrawBorder(pe.Graphics);
        }
    }

    protected override void WndProc(ref Message m)
    {
        // The message is handled on top of the base handling rather than in place of it.
        if (m.Msg == 0x47)
        {
            /* Repaint by force. */
            Control.Invalidate();
        }

        base.WndProc(ref m);
    }
}
