/*
 * Mouse event data for a click on a link: it copies the button, click count, position and wheel
 * delta from the original mouse event and adds the clicked Link.
 */
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
    public class ControlLinkClickedEventArgs : MouseEventArgs
    {
        private Link link;

        public Link Link
        {
            get { return link; }
        }

        public ControlLinkClickedEventArgs(MouseEventArgs mouse, Link mylink)
            : base(mouse.Button, mouse.Clicks, mouse.X, mouse.Y, mouse.Delta)
        {
            link = mylink;
        }
    }
}
