/*
 * Draws a toolbar panel with a one-pixel theme-coloured line along its bottom edge and, unless
 * DrawTopLine is off, along its top edge. The pen is rebuilt from the active theme's LightLine
 * colour on every theme change and released with the control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Themes;

namespace RenriVel.UI.Controls.RightSpine;

public class ControlToolbar : DoubleBufferPanel
{
    private Pen pen;

    [DefaultValue(null)]
    public ControlTextBox SearchTextBox { get; set; }

    [DefaultValue(true)]
    public bool DrawTopLine { get; set; } = true;

    public ControlToolbar() : base()
    {
        AutoSize = true;
        Height = 18;

        ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
        pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Unhooking first keeps the singleton's event from recreating the pen after it is
            // disposed here.
            ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
            pen.Dispose();
        }

        base.Dispose(disposing);
    }
    private void ThemeManager_ThemeChanged(object sender, System.EventArgs e)
    {
        pen.Dispose();
        pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

        if (DrawTopLine)
        {
            e.Graphics.DrawLine(pen, 0, 0, Width, 0);
        }
        // Height - 1 is the last visible pixel row; a line at Height would fall outside the client
        // area.
        e.Graphics.DrawLine(pen, 0, Height - 1, Width, Height - 1);
    }
}
