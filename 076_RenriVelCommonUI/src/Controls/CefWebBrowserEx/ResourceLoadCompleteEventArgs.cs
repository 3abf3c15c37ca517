/*
 * Settable bag describing a finished resource load: frame, request, response, URL request status
 * and received content length.
 */
using System;
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx
{
    public class ResourceLoadCompleteEventArgs : EventArgs
    {
        public CefFrame Frame { get; set; }
        public CefRequest Request { get; set; }
        public CefResponse Response { get; set; }
        public CefUrlRequestStatus Status { get; set; }
        public long ReceivedContentLength { get; set; }
    }
}
