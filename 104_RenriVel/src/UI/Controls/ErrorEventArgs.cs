using System;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Event data carrying the exception a control ran into, e.g. while loading a PDF.
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        public Exception Error { get; }

        public ErrorEventArgs(Exception error)
        {
            Error = error;
        }
    }
}
