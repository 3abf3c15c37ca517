/*
 * Wraps one exception in event arguments as a readonly field set by the constructor.
 */
using System;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    public class DataGridSetPropertyErrorHandlerEventArgs : EventArgs
    {
        public readonly Exception Exception;

        public DataGridSetPropertyErrorHandlerEventArgs(Exception exception)
        {
            Exception = exception;
        }
    }
}
