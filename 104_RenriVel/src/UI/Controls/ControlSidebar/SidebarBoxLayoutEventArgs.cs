/*
 * Event data holding a sidebar box's header rectangle and header text rectangle; handlers can
 * replace both through their setters.
 */
using System.Drawing;

namespace RenriVel.UI.Controls.ControlSidebar
{
    public class SidebarBoxLayoutEventArgs : EventArgs
    {
        private Rectangle headerTextRect;
        private Rectangle headerRect;

        public Rectangle HeaderTextRect
        {
            get => this.headerTextRect;
            set => this.headerTextRect = value;
        }

        public Rectangle HeaderRect
        {
            get => this.headerRect;
            set => this.headerRect = value;
        }

        public SidebarBoxLayoutEventArgs(Rectangle headerRect, Rectangle headerTextRect)
        {
            this.headerTextRect = headerTextRect;
            this.headerRect = headerRect;
        }
    }
}
