/*
 * Event data for page and resource loads. LoadEventArgs carries the request, frame and browser.
 * ResourceLoadEventArgs adds an action and a callback that a handler can set, and BrowseEventArgs
 * adds a Cancel flag.
 */
using System;
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx
{
    public class LoadEventArgs : EventArgs
    {
        private CefRequest request;
        public CefRequest Request
        {
            get { return request; }
            set { request = value; }
        }

        private CefFrame frame;
        public CefFrame Frame
        {
            get { return frame; }
            set { frame = value; }
        }

        private CefBrowser browser;
        public CefBrowser Browser
        {
            get { return browser; }
            set { browser = value; }
        }
    }

    public class ResourceLoadEventArgs : LoadEventArgs
    {
        /// <summary>
        /// Starts as Continue unless a handler sets another value.
        /// </summary>
        private CefReturnValue action = CefReturnValue.Continue;
        
        public CefReturnValue Action
        {
            get { return action; }
            set { action = value; }
        }

        private CefCallback callback;
        public CefCallback Callback
        {
            get { return callback; }
            set { callback = value; }
        }
    }

    public class BrowseEventArgs : LoadEventArgs
    {
        /// <summary>
        /// Stays false, so nothing is cancelled, unless a handler sets it.
        /// </summary>
        private bool cancel = false;
        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }
    }
}
