using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx;

/// <summary>
/// The application as CEF sees it: its pages' render-process side is CefRenderProcessHandlerEx,
/// which answers the scripts and function registrations the browser controls send.
/// </summary>
public class CefAppEx : CefApp
{
    private readonly CefRenderProcessHandler renderProcessHandler = new CefRenderProcessHandlerEx();

    protected override CefRenderProcessHandler GetRenderProcessHandler()
    {
        return renderProcessHandler;
    }
}
