/*
 * Event data with one flag reporting success, fixed once by the constructor.
 */
using System;

namespace RenriVel.UI.Forms {
    public class PageCompletedEventArgs : EventArgs
    {
        public readonly bool  Success;
        public PageCompletedEventArgs(bool success)
        {
            Success = success;
        }
    }
}
