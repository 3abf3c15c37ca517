/*
 * Event data that lets a handler supply a CefResourceHandler for a request. Browser, frame and
 * request are read-only, and Handler stays null unless a handler sets it.
 */
using System;
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx
{
    public class ResourceHandlerEventArgs : EventArgs
    {
        public CefBrowser Browser { get; }
        public CefFrame Frame { get; }
        public CefRequest Request { get; }
        public CefResourceHandler Handler { get; set; }

        public ResourceHandlerEventArgs(CefBrowser browser, CefFrame frame, CefRequest request)
        {
            Browser = browser;
            Frame = frame;
            Request = request;
        }
    }
}
