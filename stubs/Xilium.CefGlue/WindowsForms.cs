// Stand-in for Xilium.CefGlue.WindowsForms, the Windows Forms host control of the Chromium
// Embedded Framework, which no package registry serves and which cannot run here. The control is
// a plain Windows Forms control that never creates a browser: Browser stays null and the browser
// events are never raised. An address given as StartUrl is only followed: each address (and each
// HTTP redirect) is offered to the web client's request handler (OnBeforeBrowse, which may cancel
// it), and the page it ends on is shown as plain text. Only the members the code calls are declared.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net.Http;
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
        public CefWebBrowser()
        {
            SetStyle(ControlStyles.ContainerControl | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);
        }

        private static readonly HttpClient pageClient = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        private CefWebClient webClient;
        private string startUrl;

        /// <summary>
        /// The address to open; once the control has its window, setting it follows the address.
        /// </summary>
        [DefaultValue(null)]
        public string StartUrl
        {
            get => startUrl;
            set
            {
                startUrl = value;
                if (IsHandleCreated && value != null)
                    Navigate(value);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (startUrl != null)
                Navigate(startUrl);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);
        }

        /// <summary>
        /// Follows the address and its HTTP redirects, asking the request handler before each one;
        /// an address the handler cancels, or one of another scheme than HTTP, ends the navigation.
        /// </summary>
        private async void Navigate(string url)
        {
            var requestHandler = (webClient ??= CreateWebClient())?.RequestHandler;
            bool isRedirect = false;
            for (int hop = 0; hop < 20; hop++)
            {
                var request = CefRequest.Create();
                request.Url = url;
                if (requestHandler != null && requestHandler.BeforeBrowse(null, null, request, true, isRedirect))
                    return;
                if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                    return;

                try
                {
                    using var response = await pageClient.GetAsync(uri);
                    int status = (int)response.StatusCode;
                    if (status >= 300 && status < 400 && response.Headers.Location != null)
                    {
                        url = new Uri(uri, response.Headers.Location).AbsoluteUri;
                        isRedirect = true;
                        continue;
                    }
                    Text = await response.Content.ReadAsStringAsync();
                }
                catch (HttpRequestException ex)
                {
                    Text = url + Environment.NewLine + ex.Message;
                }
                Invalidate();
                return;
            }
        }

        [Browsable(false)]
        public CefBrowserSettings BrowserSettings { get; set; } = new();

        /// <summary>
        /// The browser; always null here, as no browser is created.
        /// </summary>
        [Browsable(false)]
        public CefBrowser Browser { get; private set; }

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
    }

    public class CefWebClient : CefBaseRefCounted
    {
        public CefWebClient(CefWebBrowser core)
        {
            Core = core;
        }

        protected CefWebBrowser Core { get; }

        internal CefRequestHandler RequestHandler => GetRequestHandler();

        protected virtual CefFocusHandler GetFocusHandler() => null;

        protected virtual CefRequestHandler GetRequestHandler() => null;

        protected virtual CefContextMenuHandler GetContextMenuHandler() => null;

        protected virtual CefSpellCheckHandler GetSpellCheckHandler() => null;

        protected virtual CefTouchActionHandler GetTouchActionHandler() => null;

        protected virtual bool OnProcessMessageReceived(CefBrowser browser, CefFrame frame, CefProcessId sourceProcess, CefProcessMessage message) => false;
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
