/*
 * Event data for a URL with an external protocol. Browser and Url are fixed at construction, while
 * a handler may change AllowOSExecution from its initial value.
 */
using System;
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx
{
    public class ProtocolExecutionEventArgs : EventArgs
    {
        public CefBrowser Browser { get; }
        public string Url { get; }
        public bool AllowOSExecution { get; set; }

        public ProtocolExecutionEventArgs(CefBrowser browser, string url, bool allowOSExecution)
        {
            Browser = browser;
            Url = url;
            AllowOSExecution = allowOSExecution;
        }
    }
}
