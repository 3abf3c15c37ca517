/*
 * Focus handler for a CefWebBrowserEx. It refuses focus changes caused by navigation. When the
 * browser gives up focus, it moves focus to the next or previous control in the outermost
 * container.
 */
using System.Windows.Forms;
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx;

public class CefFocusHandlerEx : CefFocusHandler
{
    CefWebBrowserEx core;

    public CefFocusHandlerEx(CefWebBrowserEx core)
    {
        this.core = core;
    }

    protected override void OnGotFocus(CefBrowser browser)
    {
        base.OnGotFocus(browser);
    }

    protected override bool OnSetFocus(CefBrowser browser, CefFocusSource source)
    {
        // Returning true cancels the focus change, so loading a page does not take focus.
        if (source == CefFocusSource.Navigation)
            return true;

        return base.OnSetFocus(browser, source);
    }

    protected override void OnTakeFocus(CefBrowser browser, bool next)
    {
        base.OnTakeFocus(browser, next);

        // Walks up to the outermost ancestor. Tab selection starts from the browser when moving
        // forward and from its parent when moving backward.
        Control? container = core.Parent;
        while (container?.Parent != null)
            container = container.Parent;
        if (container is PopupWindowHelper popup)
            popup.SelectNextControl(next ? core : core.Parent.EnsureNotNull(), next, true, true, true);
        else
            container?.SelectNextControl(next ? core : core.Parent.EnsureNotNull(), next, true, true, true);
    }
}
