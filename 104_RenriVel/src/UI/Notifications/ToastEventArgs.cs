/*
 * Event data naming a toast by the group and tag it was shown or hidden with.
 */
using System;


namespace RenriVel.UI.Notifications
{
    public class ToastEventArgs : EventArgs
    {
        public string Tag { get; private set; }
        public string Group { get; private set; }

        public ToastEventArgs(string group, string tag)
        {
            this.Tag = tag;
            this.Group = group;
        }
    }
}
