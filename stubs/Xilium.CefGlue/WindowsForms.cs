// Stand-in for Xilium.CefGlue.WindowsForms, the Windows Forms host control of the Chromium
// Embedded Framework, which no package registry serves and which cannot run here. The control
// creates a stand-in browser (CefGlue.cs) when its window is created, raises the browser events
// from its frames' loads, and paints the text of the document it holds; while the document is in
// design mode, typed keys go into it and are reported to the page's textModified callback. Only the
// members the code calls are declared.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Xilium.CefGlue.WindowsForms
{
    public sealed class CefBrowserSettings
    {
        public string DefaultEncoding { get; set; }

        public CefState JavaScript { get; set; }

        public CefState JavaScriptAccessClipboard { get; set; }

        public CefState JavaScriptDomPaste { get; set; }

        public CefState WebGL { get; set; }

        public CefState ImageLoading { get; set; }

        public CefState LocalStorage { get; set; }

        public CefState Databases { get; set; }

        public CefColor BackgroundColor { get; set; }
    }

    public class CefWebBrowser : Control
    {
        private int scrollTop;

        public CefWebBrowser()
        {
            SetStyle(ControlStyles.ContainerControl | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.Selectable, true);
        }

        [DefaultValue(null)]
        public string StartUrl { get; set; }

        [Browsable(false)]
        public CefBrowserSettings BrowserSettings { get; set; } = new();

        /// <summary>
        /// The browser; null until the control's window is created. A control kept hidden (the
        /// views hide the page until it has loaded, the composer its editor until the recipients
        /// are given) gets its window when its browser is first asked for, once its parent has one.
        /// </summary>
        [Browsable(false)]
        public CefBrowser Browser
        {
            get
            {
                if (browser == null && !IsHandleCreated && !Visible && !DesignMode && Parent != null && Parent.IsHandleCreated)
                {
                    CreateHandle();
                }

                return browser;
            }
            private set => browser = value;
        }

        private CefBrowser browser;

        public event EventHandler BrowserCreated;

        public event EventHandler<LoadStartEventArgs> LoadStarted;

        public event EventHandler<LoadEndEventArgs> LoadEnd;

        public event EventHandler<LoadErrorEventArgs> LoadError;

        public event EventHandler<TitleChangedEventArgs> TitleChanged;

        public event EventHandler<AddressChangedEventArgs> AddressChanged;

        public event EventHandler<ConsoleMessageEventArgs> ConsoleMessage;

        protected virtual CefWebClient CreateWebClient()
        {
            return new CefWebClient(this);
        }

        protected virtual void OnBrowserAfterCreated(CefBrowser browser)
        {
            Browser = browser;
            BrowserCreated?.Invoke(this, EventArgs.Empty);
        }

        protected internal virtual void OnLoadStart(LoadStartEventArgs e) => LoadStarted?.Invoke(this, e);

        protected internal virtual void OnLoadEnd(LoadEndEventArgs e) => LoadEnd?.Invoke(this, e);

        protected internal virtual void OnLoadError(LoadErrorEventArgs e) => LoadError?.Invoke(this, e);

        protected internal virtual void OnTitleChanged(TitleChangedEventArgs e) => TitleChanged?.Invoke(this, e);

        protected internal virtual void OnAddressChanged(AddressChangedEventArgs e) => AddressChanged?.Invoke(this, e);

        protected internal virtual void OnConsoleMessage(ConsoleMessageEventArgs e) => ConsoleMessage?.Invoke(this, e);

        /// <summary>
        /// Creates the browser with its main frame loading StartUrl (about:blank without one);
        /// the browser is handed on once the control's message loop runs, as CEF does.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (Browser != null || DesignMode)
            {
                return;
            }

            var browser = new CefBrowser(this, CreateWebClient());
            browser.MainFrame.LoadUrl(string.IsNullOrEmpty(StartUrl) ? "about:blank" : StartUrl);
            browser.Post(() => OnBrowserAfterCreated(browser));
        }

        /// <summary>
        /// A control kept hidden until its page has loaded still gets its window (and so its
        /// browser, which loads the page) once its parent has one, as the browser window CEF makes.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null)
            {
                Parent.HandleCreated += (sender, args) =>
                {
                    if (!IsHandleCreated && !IsDisposed && !DesignMode && sender == Parent)
                    {
                        CreateHandle();
                    }
                };
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Browser != null)
            {
                Browser.Closed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Paints the page's text from the top, scrolled by the wheel.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            string text = Browser?.MainFrame.Document?.GetText();
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            Rectangle bounds = new Rectangle(4, 4 - scrollTop, Math.Max(1, ClientSize.Width - 8), scrollTop + ClientSize.Height);
            TextRenderer.DrawText(e.Graphics, text, Font, bounds, ForeColor, TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix | TextFormatFlags.ExpandTabs);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            string text = Browser?.MainFrame.Document?.GetText() ?? string.Empty;
            int height = TextRenderer.MeasureText(text, Font, new Size(Math.Max(1, ClientSize.Width - 8), 100000), TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix | TextFormatFlags.ExpandTabs).Height;
            scrollTop = Math.Max(0, Math.Min(height - ClientSize.Height / 2, scrollTop - e.Delta / 2));
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            Keys key = keyData & Keys.KeyCode;
            return (Browser?.MainFrame.Document?.DesignMode == true && (key == Keys.Enter || key == Keys.Back || key == Keys.Tab)) || base.IsInputKey(keyData);
        }

        /// <summary>
        /// Types the character into the page while it is in design mode.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            HeldDocument document = Browser?.MainFrame.Document;
            if (e.Handled || document == null || !document.DesignMode || (e.KeyChar < ' ' && e.KeyChar != '\b' && e.KeyChar != '\r' && e.KeyChar != '\t'))
            {
                return;
            }

            document.Type(e.KeyChar == '\t' ? ' ' : e.KeyChar);
            // The page's editing script reports the edit through the callback the code registers.
            Browser.MainFrame.ExecuteJavaScript("if (typeof textModified === 'function') textModified();", null, 0);
            e.Handled = true;
            Invalidate();
        }
    }

    public class CefWebClient : CefBaseRefCounted
    {
        public CefWebClient(CefWebBrowser core)
        {
            Core = core;
        }

        protected CefWebBrowser Core { get; }

        protected virtual CefFocusHandler GetFocusHandler() => null;

        protected virtual CefRequestHandler GetRequestHandler() => null;

        protected virtual CefContextMenuHandler GetContextMenuHandler() => null;

        protected virtual CefSpellCheckHandler GetSpellCheckHandler() => null;

        protected virtual CefTouchActionHandler GetTouchActionHandler() => null;

        protected virtual bool OnProcessMessageReceived(CefBrowser browser, CefFrame frame, CefProcessId sourceProcess, CefProcessMessage message) => false;

        internal CefRequestHandler RequestHandler => GetRequestHandler();

        internal bool ProcessMessageReceived(CefBrowser browser, CefFrame frame, CefProcessId sourceProcess, CefProcessMessage message) => OnProcessMessageReceived(browser, frame, sourceProcess, message);
    }

    public sealed class LoadStartEventArgs : EventArgs
    {
        public LoadStartEventArgs(CefFrame frame, CefTransitionType transitionType)
        {
            Frame = frame;
            TransitionType = transitionType;
        }

        public CefFrame Frame { get; }

        public CefTransitionType TransitionType { get; }
    }

    public sealed class LoadEndEventArgs : EventArgs
    {
        public LoadEndEventArgs(CefFrame frame, int httpStatusCode)
        {
            Frame = frame;
            HttpStatusCode = httpStatusCode;
        }

        public CefFrame Frame { get; }

        public int HttpStatusCode { get; }
    }

    public sealed class LoadErrorEventArgs : EventArgs
    {
        public LoadErrorEventArgs(CefFrame frame, CefErrorCode errorCode, string errorText, string failedUrl)
        {
            Frame = frame;
            ErrorCode = errorCode;
            ErrorText = errorText;
            FailedUrl = failedUrl;
        }

        public CefFrame Frame { get; }

        public CefErrorCode ErrorCode { get; }

        public string ErrorText { get; }

        public string FailedUrl { get; }
    }

    public sealed class TitleChangedEventArgs : EventArgs
    {
        public TitleChangedEventArgs(string title)
        {
            Title = title;
        }

        public string Title { get; }
    }

    public sealed class AddressChangedEventArgs : EventArgs
    {
        public AddressChangedEventArgs(CefFrame frame, string address)
        {
            Frame = frame;
            Address = address;
        }

        public CefFrame Frame { get; }

        public string Address { get; }
    }

    public sealed class ConsoleMessageEventArgs : EventArgs
    {
        public ConsoleMessageEventArgs(string message, string source, int line)
        {
            Message = message;
            Source = source;
            Line = line;
        }

        public string Message { get; }

        public string Source { get; }

        public int Line { get; }

        public bool Handled { get; set; }
    }
}
