/*
 * Paint event data for a sidebar box. It reuses the source PaintEventArgs' Graphics and clip
 * rectangle, and adds the header and header text rectangles, the inner and outer outline paths,
 * the border pen and the header brush.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ControlSidebar
{
    public class SidebarBoxPaintEventArgs : PaintEventArgs
    {
        Rectangle headerRect;
        Rectangle headerTextRect;
        GraphicsPath innerPath;
        GraphicsPath outerPath;
        Pen borderPen;
        Brush headerBrush;

        public Rectangle HeaderRect => this.headerRect;

        public Rectangle HeaderTextRect => this.headerTextRect;

        /// <summary>
        /// Only the two paths can be replaced by a handler; the rectangles, pen and brush stay as
        /// given to the constructor.
        /// </summary>
        public GraphicsPath InnerPath
        {
            get => this.innerPath;
            set => this.innerPath = value;
        }

        public GraphicsPath OuterPath
        {
            get => this.outerPath;
            set => this.outerPath = value;
        }

        public Pen BorderPen => this.borderPen;

        public Brush HeaderBrush => this.headerBrush;

        public SidebarBoxPaintEventArgs(PaintEventArgs e, Rectangle headerRect, Rectangle headerTextRect, GraphicsPath innerPath, GraphicsPath outerPath, Pen border, Brush headerBrush)
            : base(e.Graphics, e.ClipRectangle)
        {
            this.headerRect = headerRect;
            this.headerTextRect = headerTextRect;
            this.innerPath = innerPath;
            this.outerPath = outerPath;
            this.headerBrush = headerBrush;
            this.borderPen = border;
        }
    }
}
