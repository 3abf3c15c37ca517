/*
 * Request context handler that holds a browser reference and an optional cookie manager. Close and
 * Dispose both dispose the manager and clear it; Close also drops the browser.
 */
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx;

public class CefRequestContextHandlerEx : CefRequestContextHandler
{
    CefCookieManager? manager;
    CefWebBrowserEx? browser;

    public CefRequestContextHandlerEx(CefWebBrowserEx browser)
    {
        this.browser = browser;
    }

    public void Close()
    {
        manager?.Dispose();
        manager = null;

        browser = null;
    }

    protected override void Dispose(bool disposing)
    {
        if (manager != null)
        {
            manager.Dispose();
            manager = null;
        }

        base.Dispose(disposing);
    }
}
