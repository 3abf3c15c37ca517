/*
 * Event data carrying only the name of the changed property, set once at construction.
 */
using System;

namespace RenriVel.UI.Controls.ControlSidebar.ControlSidebarWithAdditionalInfo
{
    public class PropertyChangedEventArgs : EventArgs
    {
        public string PropertyName { get; }

        public PropertyChangedEventArgs(string property)
        {
            PropertyName = property;
        }
    }
}
