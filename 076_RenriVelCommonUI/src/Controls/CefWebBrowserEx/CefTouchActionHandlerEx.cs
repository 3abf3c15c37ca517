/*
 * Passes CefGlue touch actions to the owning browser: only "copy" triggers its Copy method, and
 * any other action string does nothing.
 */
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx
{
    public class CefTouchActionHandlerEx : CefTouchActionHandler
    {
        private readonly CefWebBrowserEx browser;
        public CefTouchActionHandlerEx(CefWebBrowserEx browser)
        {
            this.browser = browser;
        }

        protected override void HandleAction(string action)
        {
            switch (action)
            {
                case "copy":
                    browser.Copy();
                    break;
            }
        }
    }
}
