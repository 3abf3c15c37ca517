/*
 * Event data for painting one tab. The Graphics is fixed, while the panel and its tab rectangle
 * can be set, so a handler can replace them.
 */
using System;
using System.Drawing;

namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher;

public class PaintTabEventArgs : EventArgs
{
    private Graphics graphics;
    private SwitchPanel control;
    private Rectangle tabRectangle;

    public Graphics Graphics =>
        graphics;

    public Rectangle TabRectangle
    {
        get { return tabRectangle; }
        set { tabRectangle = value; }
    }

    public SwitchPanel Control
    {
        get { return control; }
        set { control = value; }
    }

    public PaintTabEventArgs(Graphics gr, SwitchPanel ctrl, Rectangle rect)
    {
        graphics = gr;
        control = ctrl;
        tabRectangle = rect;
    }
}
