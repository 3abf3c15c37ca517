using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
    /// <summary>
    /// Represents data used in link events.
    /// </summary>
    public class ControlLinkBeginDrag : EventArgs
    {
        /// <summary>
        /// Stored as given; nothing here rejects null.
        /// </summary>
        private object dragegdObj;

        /// <summary>
        /// Gets dragged object.
        /// </summary>
        public object DraggedObject
        {
            get { return dragegdObj; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlLinkBeginDrag"/> class.
        /// </summary>
        /// <param name="draggedObject">Dragged object.</param>
        public ControlLinkBeginDrag(object draggedObject)
            : base()
        {
            this.dragegdObj = draggedObject;
        }
    }

    /// <summary>
    /// Represents data used in link events.
    /// </summary>
    public class ControlLinkClickedEventArgs : MouseEventArgs
    {
        private Link link;

        /// <summary>
        /// Gets clicked link.
        /// </summary>
        public Link Link
        {
            get { return link; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlLinkClickedEventArgs"/> class.
        /// </summary>
        /// <param name="mouse">The mouse event data.</param>
        /// <param name="mylink">The link.</param>
        public ControlLinkClickedEventArgs(MouseEventArgs mouse, Link mylink)
            : base(mouse.Button, mouse.Clicks, mouse.X, mouse.Y, mouse.Delta)
        {
            // Button, click count, position and wheel delta were copied from mouse in the base
            // call, so mouse must not be null.
            this.link = mylink;
        }
    }

    /// <summary>
    /// Represents arguments used in link copy events.
    /// </summary>
    public class ControlLinkCopyEventArgs : EventArgs
    {
        private Link link;
        private string textToCopy;

        /// <summary>
        /// Gets copied link.
        /// </summary>
        public Link Link
        {
            get { return link; }
        }

        /// <summary>
        /// Gets or sets text to copy.
        /// </summary>
        /// <remarks>
        /// By default this field equals to link address. By setting new value this can be changed to
        /// another link, so that it overrides the copied address.
        /// </remarks>
        public string TextToCopy
        {
            // Settable so a handler can replace the text passed to the constructor. Link itself
            // stays read-only.
            get { return textToCopy; }
            set { this.textToCopy = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlLinkCopyEventArgs"/> class.
        /// </summary>
        /// <param name="mylink">The link.</param>
        /// <param name="textToCopy">Text to copy.</param>
        public ControlLinkCopyEventArgs(Link mylink, string textToCopy)
        {
            this.link = mylink;
            this.textToCopy = textToCopy;
        }
    }

    /// <summary>
    /// Represents data used in link events.
    /// </summary>
    public class ControlLinkHoveredEventArgs : MouseEventArgs
    {
        private Link link;
        private Rectangle linkRectangle;

        /// <summary>
        /// Gets hovered link.
        /// </summary>
        public Link Link
        {
            get { return link; }
        }

        /// <summary>
        /// Gets link rectangle.
        /// </summary>
        public Rectangle LinkRectangle
        {
            get { return linkRectangle; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlLinkHoveredEventArgs"/> class.
        /// </summary>
        /// <param name="mouse">The mouse event data.</param>
        /// <param name="mylink">The link.</param>
        /// <param name="linkRectangle">Link rectangle.</param>
        public ControlLinkHoveredEventArgs(MouseEventArgs mouse, Link mylink, Rectangle linkRectangle)
            : base(mouse.Button, mouse.Clicks, mouse.X, mouse.Y, mouse.Delta)
        {
            // Mouse data is copied in the base call as in ControlLinkClickedEventArgs. The
            // rectangle is kept as passed, in whatever coordinates the caller used.
            this.link = mylink;
            this.linkRectangle = linkRectangle;
        }
    }
}
