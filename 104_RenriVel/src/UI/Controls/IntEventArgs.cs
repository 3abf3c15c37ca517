using System;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Event data carrying one whole number, such as the page count or the current page of a PDF view.
    /// </summary>
    public class IntEventArgs : EventArgs
    {
        public int Value { get; protected set; }

        public IntEventArgs()
        {
        }

        public IntEventArgs(int value)
        {
            Value = value;
        }
    }
}
