/*
 * Mouse event data for hovering over a link. It copies the original event's button, clicks,
 * position and delta, and adds the hovered Link and its rectangle, both read-only after
 * construction.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlLinkLabel;

public class ControlLinkHoveredEventArgs :MouseEventArgs
{
    private Link link;
    private Rectangle linkRectangle;

    public Link Link { get { return link; } }

    public Rectangle LinkRectangle { get { return linkRectangle; } }

    public ControlLinkHoveredEventArgs(MouseEventArgs mouse, Link mylink, Rectangle linkRectangle)
        : base(mouse.Button, mouse.Clicks, mouse.X, mouse.Y, mouse.Delta)
    {
        link = mylink;
        this.linkRectangle = linkRectangle;
    }
}
