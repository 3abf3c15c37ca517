/*
 * Static relay that raises one process-wide ConsoleMessage event with a null sender for every
 * forwarded message.
 */
using System;
using Xilium.CefGlue.WindowsForms;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx;

public static class CefConsoleMessages
{
    internal static void OnConsoleMessage(ConsoleMessageEventArgs e)
    {
        ConsoleMessage?.Invoke(null, e);
    }

    public static event EventHandler<ConsoleMessageEventArgs>? ConsoleMessage;
}
