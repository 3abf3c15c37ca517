/*
 * Request handler that passes CEF navigation and authentication callbacks to CefWebBrowserEx as
 * event-args objects. Every resource request goes to one CefResourceRequestHandlerEx, created in
 * the constructor and reused.
 */
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx;

internal class CefRequestHandlerEx : CefRequestHandler
{
    readonly CefWebBrowserEx _core;
    readonly CefResourceRequestHandlerEx _resourceRequestHandlerEx;

    public CefRequestHandlerEx(CefWebBrowserEx core)
    {
        _core = core;
        _resourceRequestHandlerEx = new CefResourceRequestHandlerEx(core);
    }

    protected override bool OnBeforeBrowse(CefBrowser browser, CefFrame frame, CefRequest request, bool userGesture, bool isRedirect)
    {
        var e = new BrowseEventArgs
        {
            Browser = browser,
            Request = request,
            Frame = frame
        };

        _core.OnBeforeBrowse(e);
        // A Cancel value of true, returned to CEF, cancels the navigation.
        return e.Cancel;
    }

    protected override CefResourceRequestHandler GetResourceRequestHandler(CefBrowser browser, CefFrame frame, CefRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
    {
        return _resourceRequestHandlerEx;
    }

    protected override bool GetAuthCredentials(CefBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, CefAuthCallback callback)
    {
        // Frame is always null here. A null realm or scheme becomes an empty string.
        var e = new GetAuthCredentialsEventArgs
        {
            Frame = null,
            IsProxy = isProxy,
            Host = host,
            Port = port,
            Realm = realm ?? string.Empty,
            Scheme = scheme ?? string.Empty,
            Callback = callback
        };

        _core.OnGetAuthCredentials(e);

        // Returning false makes CEF cancel the authentication request, and the callback is left
        // unused.
        if (e.Cancel)
            return false;

        // Credentials are passed on only while the control is not disposed, but true is returned
        // in either case.
        if (!_core.IsDisposed)
            callback.Continue(e.Username, e.Password);
        return true;
    }
}
