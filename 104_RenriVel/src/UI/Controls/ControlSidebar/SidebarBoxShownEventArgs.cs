/*
 * Carries the sidebar box that was just shown, so handlers of the event can read or replace it.
 */
using System;

namespace RenriVel.UI.Controls.ControlSidebar
{
    public class SidebarBoxShownEventArgs : EventArgs
    {
        ControlSidebarBox sidebarBox;

        public ControlSidebarBox SidebarBox
        {
            get { return sidebarBox; }
            set { sidebarBox = value; }
        }

        public SidebarBoxShownEventArgs(ControlSidebarBox box)
        {
            sidebarBox = box;
        }

    }
}
