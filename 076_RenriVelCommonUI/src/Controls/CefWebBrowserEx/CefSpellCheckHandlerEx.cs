/*
 * Spell-check handler that raises the browser's SpellCheckNeeded event with the browser's language
 * and the text, then returns the misspellings collected in the event args to CEF.
 */
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx;

public class CefSpellCheckHandlerEx : CefSpellCheckHandler
{
    CefWebBrowserEx browser;

    public CefSpellCheckHandlerEx(CefWebBrowserEx browser)
    {
        this.browser = browser;
    }

    protected override void OnRequestTextCheck(string text, CefSpellCheckCallback callback)
    {
        var e = new SpellCheckNeededEventArgs(browser.SpellCheckLanguage, text);

        browser.OnSpellCheckNeeded(e);
        callback.Continue(e.misspellings.ToArray());
    }
}
