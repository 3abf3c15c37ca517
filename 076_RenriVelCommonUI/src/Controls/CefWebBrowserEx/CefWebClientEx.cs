/*
 * Supplies CEF with a fixed set of extended focus, request, context-menu and spell-check handlers
 * bound to one CefWebBrowserEx. It also routes messages from other processes back to that browser.
 * Each handler is built once in the constructor, and the same instance is returned every time CEF
 * asks for it.
 */
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx
{
    public class CefWebClientEx : CefWebClient
    {
        private readonly CefWebBrowserEx core;
        private readonly CefFocusHandler focusHandler;
        private readonly CefRequestHandler requestHandler;
        private readonly CefContextMenuHandler contextMenuHandler;
        private readonly CefSpellCheckHandler spellCheckHandler;

        public CefWebClientEx(CefWebBrowserEx core) : base(core)
        {
            this.core = core;
            focusHandler = new CefFocusHandlerEx(core);
            requestHandler = new CefRequestHandlerEx(core);
            contextMenuHandler = new CefContextMenuHandlerEx(core);
            spellCheckHandler = new CefSpellCheckHandlerEx(core);
        }

        protected override CefFocusHandler GetFocusHandler()
        {
            return focusHandler;
        }

        protected override CefRequestHandler GetRequestHandler()
        {
            return requestHandler;
        }

        protected override CefContextMenuHandler GetContextMenuHandler()
        {
            return contextMenuHandler;
        }

        /// <summary>
        /// The browser's result is passed back to CEF as whether the message was handled.
        /// </summary>
        protected override bool OnProcessMessageReceived(CefBrowser browser, CefFrame frame, CefProcessId sourceProcess, CefProcessMessage message)
        {
            return core.OnMessageReceived(frame, message);
        }

        protected override CefSpellCheckHandler GetSpellCheckHandler()
        {
            return spellCheckHandler;
        }
    }
}
