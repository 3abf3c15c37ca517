using System;

using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx
{
    /// <summary>
    /// Load request event arguments.
    /// </summary>
    public class RequestLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Defaults to false, so the load proceeds unless a handler sets Cancel to true.
        /// </summary>
        private bool cancel;
        private CefRequest request;
        private CefFrame frame;
        private CefRequestCallback callback;

        /// <summary>
        /// If set to true the request will be cancelled.
        /// </summary>
        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }

        /// <summary>
        /// The navigation request being executed.
        /// </summary>
        public CefRequest Request
        {
            get { return request; }
            set { request = value; }
        }

        /// <summary>
        /// The frame that this request was invoked on.
        /// </summary>
        public CefFrame Frame
        {
            get { return frame; }
            set { frame = value; }
        }

        /// <summary>
        /// Unlike the other properties this has no summary; it is a plain settable holder, so the
        /// handler receives whatever callback object the raiser assigned, and null is possible if
        /// none was set.
        /// </summary>
        public CefRequestCallback Callback
        {
            get { return callback; }
            set { callback = value; }
        }
    }
}
