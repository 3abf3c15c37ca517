/*
 * Declares a handler delegate and the event data it receives when a browser navigation fails: the
 * URL, the frame, an integer status code and a cancel flag. All four values come in through the
 * constructor and each stays writable through its property. Because the data is one shared object,
 * a handler can set Cancel and the code that raised the event reads the changed value afterward.
 */
using System;
using System.Web;
using System.Security.Permissions;
using System.Windows.Forms;

namespace RenriVel.UI.Forms {
    /// <summary>
    /// With several handlers attached, each gets the same argument object and sees changes made by
    /// the handlers before it.
    /// </summary>
    public delegate void WebBrowserNavigateErrorEventHandler(object sender, WebBrowserNavigateErrorEventArgs e);

    public class WebBrowserNavigateErrorEventArgs : EventArgs {

        //--------------------------------------------------------------------
        public WebBrowserNavigateErrorEventArgs(string url, string frame, int statusCode, bool cancel) {
            urlValue = url;
            frameValue = frame;
            statusCodeValue = statusCode;
            cancelValue = cancel;
        }

        //--------------------------------------------------------------------
        public string Url
        {
            get
            {
                return urlValue;
            }
            set
            {
                urlValue = value;
            }
        }

        //--------------------------------------------------------------------
        public string Frame
        {
            get
            {
                return frameValue;
            }
            set
            {
                frameValue = value;
            }
        }

        //--------------------------------------------------------------------
        public int StatusCode
        {
            get
            {
                return statusCodeValue;
            }
            set
            {
                statusCodeValue = value;
            }
        }

        //--------------------------------------------------------------------
        public bool Cancel
        {
            get
            {
                return cancelValue;
            }
            set
            {
                cancelValue = value;
            }
        }

        //--------------------------------------------------------------------

        #region Private variables
        private string urlValue;
        private string frameValue;
        /// <summary>
        /// Kept as a plain int; the class checks no range on it.
        /// </summary>
        private int statusCodeValue;
        private bool cancelValue;
        #endregion

    }
}
