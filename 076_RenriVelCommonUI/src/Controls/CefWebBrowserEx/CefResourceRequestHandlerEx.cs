/*
 * Resource request handler that passes each CEF resource callback on to CefWebBrowserEx: finding a
 * resource handler, deciding before a load, reporting completion and handling external protocols.
 */
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx;

internal class CefResourceRequestHandlerEx : CefResourceRequestHandler
{
    readonly CefWebBrowserEx _core;

    public CefResourceRequestHandlerEx(CefWebBrowserEx core)
    {
        _core = core;
    }

    protected override CefResourceHandler GetResourceHandler(CefBrowser browser, CefFrame frame, CefRequest request)
    {
        return _core.GetResourceHandler(browser.EnsureNotNull(), frame.EnsureNotNull(), request);
    }

    protected override CefReturnValue OnBeforeResourceLoad(CefBrowser browser, CefFrame frame, CefRequest request, CefCallback callback)
    {
        var args = new ResourceLoadEventArgs
        {
            Browser = browser,
            Request = request,
            Frame = frame,
            Callback = callback
        };

        _core.OnBeforeResourceLoad(args);

        // The Action chosen by the browser's OnBeforeResourceLoad tells CEF whether to continue
        // the load, cancel it, or wait for the callback.
        return args.Action;
    }

    protected override void OnResourceLoadComplete(CefBrowser browser, CefFrame frame, CefRequest request, CefResponse response, CefUrlRequestStatus status, long receivedContentLength)
    {
        var args = new ResourceLoadCompleteEventArgs
        {
            Frame = frame,
            Request = request,
            Response = response,
            Status = status,
            ReceivedContentLength = receivedContentLength
        };

        _core.OnResourceLoadComplete(args);
    }

    protected override void OnProtocolExecution(CefBrowser browser, CefFrame frame, CefRequest request, ref bool allowOsExecution)
    {
        // Defaults to denying OS handling of the URL. The browser's OnProtocolExecution can set it
        // back to true through the ref parameter.
        allowOsExecution = false;
        _core.OnProtocolExecution(browser, request.Url, ref allowOsExecution);
    }
}
