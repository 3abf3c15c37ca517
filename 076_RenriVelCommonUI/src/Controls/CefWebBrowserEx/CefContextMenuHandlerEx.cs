using System.Drawing;
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx;

/// <summary>
/// Replaces Chromium's own context menu: the native menu is emptied and the browser control is
/// asked (BeforeContextMenuOpen) to show the application's menu at the clicked point.
/// </summary>
internal class CefContextMenuHandlerEx : CefContextMenuHandler
{
    private readonly CefWebBrowserEx core;

    public CefContextMenuHandlerEx(CefWebBrowserEx core)
    {
        this.core = core;
    }

    protected override void OnBeforeContextMenu(CefBrowser browser, CefFrame frame, CefContextMenuParams state, CefMenuModel model)
    {
        model.Clear();

        var e = new BeforeContextMenuOpenEventArgs(ContextMenuParams.Create(state), new Point(state.X, state.Y));
        core.OnBeforeContextMenuOpen(e);
    }
}
