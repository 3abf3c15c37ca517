/*
 * Event data announcing a new zoom value, fixed at construction, with a Handled flag that a
 * handler can set and that starts false.
 */
using System;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx
{
    public class ZoomChangingEventArgs : EventArgs
    {
        private int newValue;
        public int NewValue
        {
            get { return newValue; }
        }

        private bool handled;
        public bool Handled
        {
            get { return handled; }
            set { handled = value; }
        }

        public ZoomChangingEventArgs(int newValue)
        {
            this.newValue = newValue;
        }
    }
}
