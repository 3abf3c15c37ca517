/*
 * Mouse event data for hover changes over links: it copies the original mouse event and adds the
 * hovered Link and the rectangle of its fragment. The label sends a null link when the hover ends
 * or when a drag begins.
 */
using System.Windows.Forms;
using System.Drawing;

namespace RenriVel.UI.Controls
{
    public class ControlLinkHoveredEventArgs : MouseEventArgs
    {
        private Link link;
        private Rectangle linkRectangle;

        public Link Link
        {
            get { return link; }
        }

        public Rectangle LinkRectangle
        {
            get { return linkRectangle; }
        }

        public ControlLinkHoveredEventArgs(MouseEventArgs mouse, Link mylink, Rectangle linkRectangle)
            : base(mouse.Button, mouse.Clicks, mouse.X, mouse.Y, mouse.Delta)
        {
            link = mylink;
            this.linkRectangle = linkRectangle;
        }
    }
}
