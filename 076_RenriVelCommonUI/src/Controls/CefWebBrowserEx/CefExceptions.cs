/*
 * Static hub that publishes exceptions through one process-wide event with a null sender, wrapping
 * each exception in a CefExceptionEventArgs.
 */
using System;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx;

public static class CefExceptions
{
    internal static void OnExceptionOccurred(Exception exception)
    {
        ExceptionOccurred?.Invoke(null, new CefExceptionEventArgs(exception));
    }

    public static event EventHandler<CefExceptionEventArgs>? ExceptionOccurred;
}

public class CefExceptionEventArgs : EventArgs
{
    Exception exception;

    public Exception ExceptionObject => exception;

    public CefExceptionEventArgs(Exception exception)
    {
        this.exception = exception;
    }
}
