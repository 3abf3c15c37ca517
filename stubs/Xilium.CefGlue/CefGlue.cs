// Stand-in for Xilium.CefGlue, the .NET binding of the Chromium Embedded Framework (an HTML
// renderer), which no package registry serves and which cannot run here. It declares the types and
// members the code calls. The value containers (lists, dictionaries, process messages) hold their
// values in memory. No rendering engine is written: a browser holds, for each frame, the document
// it loaded (a URL through the client's resource handlers, or data: HTML) as a DOM with a
// JavaScript engine over it (HeldDocument), answers the frame, host, script and process-message
// calls from that document, writes its text as a PDF, and the control paints its text.
using System;
using System.Collections.Generic;
using System.Linq;
using Jint;

namespace Xilium.CefGlue
{
    public enum CefProcessId { Browser, Renderer }

    public enum CefValueType { Invalid, Null, Bool, Int, Double, String, Binary, Dictionary, List }

    public enum CefReturnValue { Cancel, Continue, ContinueAsync }

    public enum CefFocusSource { Navigation, System }

    public enum CefState { Default, Enabled, Disabled }

    public enum CefErrorCode { None = 0, Failed = -2, Aborted = -3 }

    public enum CefUrlRequestStatus { Unknown, Success, IOPending, Canceled, Failed }

    public enum CefPdfPrintMarginType { Default, None, Minimum, Custom }

    public enum CefDOMVisibility { Unknown, Visible, Hidden }

    public enum CefResourceType { MainFrame, SubFrame, Stylesheet, Script, Image, FontResource, SubResource, Object, Media, Worker, SharedWorker, Prefetch, Favicon, Xhr, Ping, ServiceWorker, CspReport, PluginResource }

    [Flags]
    public enum CefTransitionType { Link = 0, Explicit = 1, AutoSubframe = 3, ManualSubframe = 4, FormSubmit = 7, Reload = 8, LinkClicked = Link }

    [Flags]
    public enum CefV8PropertyAttribute { None = 0, ReadOnly = 1, DontEnum = 2, DontDelete = 4 }

    [Flags]
    public enum CefContextMenuTypeFlags { None = 0, Page = 1, Frame = 2, Link = 4, Media = 8, Selection = 16, Editable = 32 }

    public enum CefContextMenuMediaType { None, Image, Video, Audio, Canvas, File, Plugin }

    [Flags]
    public enum CefContextMenuMediaStateFlags { None = 0, Error = 1, Paused = 2, Muted = 4, Loop = 8, CanSave = 16, HasAudio = 32, CanToggleControls = 64, Controls = 128, CanPrint = 256, CanRotate = 512 }

    [Flags]
    public enum CefContextMenuEditStateFlags { None = 0, CanUndo = 1, CanRedo = 2, CanCut = 4, CanCopy = 8, CanPaste = 16, CanDelete = 32, CanSelectAll = 64, CanTranslate = 128 }

    public struct CefRange
    {
        public CefRange(int from, int to)
        {
            From = from;
            To = to;
        }

        public int From { get; set; }

        public int To { get; set; }
    }

    public struct CefColor
    {
        public CefColor(byte alpha, byte red, byte green, byte blue)
        {
            A = alpha;
            R = red;
            G = green;
            B = blue;
        }

        public CefColor(uint argb)
            : this((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb)
        {
        }

        public byte A { get; }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }
    }

    public struct CefMouseEvent
    {
        public CefMouseEvent(int x, int y, int modifiers)
        {
            X = x;
            Y = y;
            Modifiers = modifiers;
        }

        public int X { get; set; }

        public int Y { get; set; }

        public int Modifiers { get; set; }
    }

    /// <summary>
    /// An ordered list of values (in memory).
    /// </summary>
    public sealed class CefListValue : IDisposable
    {
        private readonly List<object> values = new();

        public static CefListValue Create() => new();

        public bool IsValid => true;

        public int Count => values.Count;

        public bool SetSize(int size)
        {
            while (values.Count < size)
            {
                values.Add(null);
            }

            if (values.Count > size)
            {
                values.RemoveRange(size, values.Count - size);
            }

            return true;
        }

        public CefValueType GetValueType(int index) => CefValues.TypeOf(index < values.Count ? values[index] : null, index < values.Count);

        public bool GetBool(int index) => values[index] is bool b && b;

        public int GetInt(int index) => values[index] is int i ? i : 0;

        public double GetDouble(int index) => values[index] switch { double d => d, int i => i, _ => 0 };

        public string GetString(int index) => values[index] as string;

        public CefDictionaryValue GetDictionary(int index) => values[index] as CefDictionaryValue;

        public CefListValue GetList(int index) => values[index] as CefListValue;

        public bool SetBool(int index, bool value) => Set(index, value);

        public bool SetInt(int index, int value) => Set(index, value);

        public bool SetDouble(int index, double value) => Set(index, value);

        public bool SetString(int index, string value) => Set(index, value);

        public bool SetDictionary(int index, CefDictionaryValue value) => Set(index, value);

        public bool SetList(int index, CefListValue value) => Set(index, value);

        public bool SetNull(int index) => Set(index, null);

        public bool Remove(int index)
        {
            if (index < 0 || index >= values.Count)
            {
                return false;
            }

            values.RemoveAt(index);
            return true;
        }

        public bool Clear()
        {
            values.Clear();
            return true;
        }

        /// <summary>
        /// This copies only the top level: nested lists and dictionaries stay shared with the
        /// source, whereas CEF's copy is independent of it.
        /// </summary>
        public CefListValue Copy()
        {
            CefListValue copy = new();
            copy.values.AddRange(values);
            return copy;
        }

        public void Dispose()
        {
        }

        private bool Set(int index, object value)
        {
            if (index >= values.Count)
            {
                SetSize(index + 1);
            }

            values[index] = value;
            return true;
        }
    }

    /// <summary>
    /// A string-keyed set of values (in memory).
    /// </summary>
    public sealed class CefDictionaryValue : IDisposable
    {
        private readonly Dictionary<string, object> values = new();

        public static CefDictionaryValue Create() => new();

        public bool IsValid => true;

        public int Count => values.Count;

        public bool HasKey(string key) => values.ContainsKey(key);

        public string[] GetKeys() => values.Keys.ToArray();

        public CefValueType GetValueType(string key) => CefValues.TypeOf(values.TryGetValue(key, out object v) ? v : null, values.ContainsKey(key));

        public bool GetBool(string key) => values.TryGetValue(key, out object v) && v is bool b && b;

        public int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;

        public double GetDouble(string key) => values.TryGetValue(key, out object v) ? v switch { double d => d, int i => i, _ => 0 } : 0;

        public string GetString(string key) => values.TryGetValue(key, out object v) ? v as string : null;

        public CefDictionaryValue GetDictionary(string key) => values.TryGetValue(key, out object v) ? v as CefDictionaryValue : null;

        public CefListValue GetList(string key) => values.TryGetValue(key, out object v) ? v as CefListValue : null;

        public bool SetBool(string key, bool value) => Set(key, value);

        public bool SetInt(string key, int value) => Set(key, value);

        public bool SetDouble(string key, double value) => Set(key, value);

        public bool SetString(string key, string value) => Set(key, value);

        public bool SetDictionary(string key, CefDictionaryValue value) => Set(key, value);

        public bool SetList(string key, CefListValue value) => Set(key, value);

        public bool SetNull(string key) => Set(key, null);

        public bool Remove(string key) => values.Remove(key);

        public bool Clear()
        {
            values.Clear();
            return true;
        }

        public void Dispose()
        {
        }

        private bool Set(string key, object value)
        {
            values[key] = value;
            return true;
        }
    }

    internal static class CefValues
    {
        public static CefValueType TypeOf(object value, bool exists)
        {
            if (!exists)
            {
                return CefValueType.Invalid;
            }

            return value switch
            {
                null => CefValueType.Null,
                bool => CefValueType.Bool,
                int => CefValueType.Int,
                double => CefValueType.Double,
                string => CefValueType.String,
                CefDictionaryValue => CefValueType.Dictionary,
                CefListValue => CefValueType.List,
                _ => CefValueType.Binary,
            };
        }
    }

    /// <summary>
    /// A named message with arguments, passed between the browser and renderer processes.
    /// </summary>
    public sealed class CefProcessMessage : IDisposable
    {
        private CefProcessMessage(string name)
        {
            Name = name;
        }

        public static CefProcessMessage Create(string name) => new(name);

        public string Name { get; }

        public CefListValue Arguments { get; private set; } = CefListValue.Create();

        public bool IsValid => true;

        /// <summary>
        /// The arguments are copied the same shallow way, so a receiver that changes a nested list
        /// or dictionary also changes the sender's. Across CEF's processes that cannot happen.
        /// </summary>
        public CefProcessMessage Copy()
        {
            return new CefProcessMessage(Name) { Arguments = Arguments.Copy() };
        }

        public void Dispose()
        {
        }
    }

    public abstract class CefBaseRefCounted : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// A browser instance; never created here (Chromium cannot run).
    /// </summary>
    /// <summary>
    /// Where the render-process side of the application is found: the handler that answers the
    /// process messages sent to the renderer and hears of new script contexts.
    /// </summary>
    public abstract class CefApp : CefBaseRefCounted
    {
        protected virtual CefRenderProcessHandler GetRenderProcessHandler() => null;

        internal CefRenderProcessHandler RenderProcessHandler => GetRenderProcessHandler();
    }

    public sealed class CefMainArgs
    {
        public CefMainArgs(string[] args)
        {
            Args = args;
        }

        public string[] Args { get; }
    }

    public sealed class CefSettings
    {
        public bool MultiThreadedMessageLoop { get; set; }

        public string Locale { get; set; }
    }

    /// <summary>
    /// Keeps the application (its render-process handler); browsers created before Initialize
    /// run their pages without one, so no process message reaches a renderer.
    /// </summary>
    public static class CefRuntime
    {
        internal static CefRenderProcessHandler RenderProcessHandler { get; private set; }

        /// <summary>
        /// No native library is loaded here, unlike CefGlue, whose Load finds and loads the CEF
        /// binaries.
        /// </summary>
        public static void Load()
        {
        }

        /// <summary>
        /// Only the render-process handler is kept. The args, settings and sandbox info are ignored
        /// and no runtime or process is started, whereas CEF starts its runtime here.
        /// </summary>
        public static void Initialize(CefMainArgs args, CefSettings settings, CefApp application, IntPtr windowsSandboxInfo)
        {
            RenderProcessHandler = application?.RenderProcessHandler;
        }

        public static void Shutdown()
        {
        }
    }

    /// <summary>
    /// A browser: its frames (the main one and those of the page's iframes), created by the
    /// WindowsForms control when its window is created. Work a renderer would do later (events,
    /// process messages) is posted to the control's thread.
    /// </summary>
    public sealed class CefBrowser : IDisposable
    {
        private static int lastIdentifier;
        private static long lastFrameIdentifier;
        private readonly List<CefFrame> frames = new();

        internal CefBrowser(WindowsForms.CefWebBrowser control, WindowsForms.CefWebClient client)
        {
            Control = control;
            Client = client;
            Identifier = System.Threading.Interlocked.Increment(ref lastIdentifier);
            Host = new CefBrowserHost(this);
            MainFrame = AddFrame(null, string.Empty);
        }

        internal WindowsForms.CefWebBrowser Control { get; }

        internal WindowsForms.CefWebClient Client { get; }

        internal CefBrowserHost Host { get; }

        internal CefFrame MainFrame { get; }

        internal bool Closed { get; set; }

        public int Identifier { get; }

        public bool IsLoading => frames.Any(f => f.Loading);

        /// <summary>
        /// CanGoBack and CanGoForward are always false, and GoBack and GoForward below do nothing,
        /// because no history is kept. CEF navigates its session history.
        /// </summary>
        public bool CanGoBack => false;

        public bool CanGoForward => false;

        public CefBrowserHost GetHost() => Host;

        public CefFrame GetMainFrame() => MainFrame;

        /// <summary>
        /// This is always the main frame, whichever frame CEF would report as focused.
        /// </summary>
        public CefFrame GetFocusedFrame() => MainFrame;

        public CefFrame GetFrame(string name) => frames.FirstOrDefault(f => f.Name == name);

        public CefFrame GetFrame(long identifier) => frames.FirstOrDefault(f => f.Identifier == identifier);

        public long[] GetFrameIdentifiers() => frames.Select(f => f.Identifier).ToArray();

        public bool IsSame(CefBrowser other) => ReferenceEquals(this, other);

        public void GoBack()
        {
        }

        public void GoForward()
        {
        }

        public void Reload() => MainFrame.LoadUrl(MainFrame.Url);

        /// <summary>
        /// Nothing is stopped here: a load already under way still completes and raises its events,
        /// while CEF cancels it.
        /// </summary>
        public void StopLoad()
        {
        }

        public void Dispose()
        {
        }

        internal CefFrame AddFrame(CefFrame parent, string name)
        {
            var frame = new CefFrame(this, parent, name, System.Threading.Interlocked.Increment(ref lastFrameIdentifier));
            frames.Add(frame);
            return frame;
        }

        internal void RemoveFrame(CefFrame frame)
        {
            frames.Remove(frame);
            frame.Detached = true;
            if (frame.Document != null)
            {
                foreach (CefFrame child in frame.Document.ChildFrames.Values.ToList())
                {
                    RemoveFrame(child);
                }

                CefRuntime.RenderProcessHandler?.ContextReleased(this, frame, new CefV8Context(frame));
            }
        }

        internal void Post(Action action)
        {
            if (Control.IsHandleCreated && !Control.IsDisposed)
            {
                Control.BeginInvoke(action);
            }
        }

        /// <summary>
        /// Loads <paramref name="url"/> into <paramref name="frame"/> as CEF does: the request
        /// handler may cancel the navigation; data: and about: documents are read at once, other
        /// URLs through the resource handler the client gives for them (on a worker thread, as
        /// CEF's IO thread does), file: URLs from the disk.
        /// </summary>
        private static readonly System.Net.Http.HttpClient httpClient = new(new System.Net.Http.HttpClientHandler { AllowAutoRedirect = false });

        /// <summary>
        /// Fetches an HTTP address; a redirect is loaded anew, so the request handler is asked again before it is
        /// followed (the sign-in form cancels at its redirect address).
        /// </summary>
        private async void LoadHttp(CefFrame frame, int generation, Uri uri)
        {
            try
            {
                using var response = await httpClient.GetAsync(uri).ConfigureAwait(false);
                int status = (int)response.StatusCode;
                if (status >= 300 && status < 400 && response.Headers.Location != null)
                {
                    // The redirect target goes through Load as a fresh navigation, so BeforeBrowse
                    // sees it with isRedirect false. CEF passes true for a server redirect.
                    Post(() => Load(frame, new Uri(uri, response.Headers.Location).AbsoluteUri));
                    return;
                }

                byte[] data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                Post(() => Loaded(frame, generation, uri.AbsoluteUri, data, response.Content.Headers.ContentType?.MediaType ?? "text/html", status));
            }
            catch (System.Net.Http.HttpRequestException)
            {
                Post(() => Failed(frame, generation, uri.AbsoluteUri, CefErrorCode.Failed));
            }
        }

        internal void Load(CefFrame frame, string url)
        {
            url ??= "about:blank";
            var request = new CefRequest { Url = url };
            CefRequestHandler requestHandler = Client?.RequestHandler;
            if (requestHandler != null && requestHandler.BeforeBrowse(this, frame, request))
            {
                return;
            }

            int generation = ++frame.LoadGeneration;
            frame.Loading = true;
            Post(() => Control.OnLoadStart(new WindowsForms.LoadStartEventArgs(frame, CefTransitionType.Explicit)));

            // data: and about: pages are turned into a document and script context before Load
            // returns, while CEF loads every URL asynchronously after LoadUrl returns.
            if (url.StartsWith("about:", StringComparison.OrdinalIgnoreCase) || url.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
            {
                Loaded(frame, generation, request.Url, ReadDataUrl(url, out string mimeType), mimeType, 200);
                return;
            }

            bool disableDefault = false;
            // The handler's disableDefaultHandling answer has no effect here, and the request
            // initiator is always null. CEF honours the first and fills in the second.
            CefResourceRequestHandler resourceRequestHandler = requestHandler?.ResourceRequestHandler(this, frame, request, true, false, null, ref disableDefault);
            if (resourceRequestHandler != null && resourceRequestHandler.BeforeResourceLoad(this, frame, request, new CefCallback()) == CefReturnValue.Cancel)
            {
                Failed(frame, generation, request.Url, CefErrorCode.Aborted);
                return;
            }

            CefResourceHandler resourceHandler = resourceRequestHandler?.ResourceHandler(this, frame, request);
            if (resourceHandler == null)
            {
                if (Uri.TryCreate(request.Url, UriKind.Absolute, out Uri uri) && uri.IsFile && System.IO.File.Exists(uri.LocalPath))
                {
                    // A local file is always read as text/html, whatever its extension, while CEF
                    // picks the MIME type from the file.
                    Loaded(frame, generation, request.Url, System.IO.File.ReadAllBytes(uri.LocalPath), "text/html", 200);
                }
                else if (uri != null && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    LoadHttp(frame, generation, uri);
                }
                else
                {
                    Failed(frame, generation, request.Url, CefErrorCode.Failed);
                }

                return;
            }

            System.Threading.Tasks.Task.Run(() =>
            {
                var response = new CefResponse { Status = 200, MimeType = "text/html" };
                byte[] data = resourceHandler.Fetch(request, response, out CefUrlRequestStatus status);
                resourceRequestHandler.ResourceLoadComplete(this, frame, request, response, status, data?.Length ?? 0);
                Post(() =>
                {
                    if (data == null)
                    {
                        Failed(frame, generation, request.Url, CefErrorCode.Failed);
                    }
                    else
                    {
                        Loaded(frame, generation, request.Url, data, response.MimeType, response.Status);
                    }
                });
            });
        }

        private static byte[] ReadDataUrl(string url, out string mimeType)
        {
            mimeType = "text/html";
            int comma = url.IndexOf(',');
            if (!url.StartsWith("data:", StringComparison.OrdinalIgnoreCase) || comma < 0)
            {
                return new byte[0];
            }

            string[] header = url.Substring(5, comma - 5).Split(';');
            if (header[0].Length > 0)
            {
                mimeType = header[0];
            }

            string payload = url.Substring(comma + 1);
            return header.Contains("base64", StringComparer.OrdinalIgnoreCase)
                ? Convert.FromBase64String(payload)
                : System.Text.Encoding.UTF8.GetBytes(Uri.UnescapeDataString(payload));
        }

        private void Loaded(CefFrame frame, int generation, string url, byte[] data, string mimeType, int status)
        {
            if (generation != frame.LoadGeneration || frame.Detached || Closed)
            {
                return;
            }

            if (mimeType != null && mimeType.StartsWith("text/plain", StringComparison.OrdinalIgnoreCase))
            {
                data = System.Text.Encoding.UTF8.GetBytes("<html><body><pre>" + System.Net.WebUtility.HtmlEncode(System.Text.Encoding.UTF8.GetString(data)) + "</pre></body></html>");
            }

            if (frame.Document != null)
            {
                foreach (CefFrame child in frame.Document.ChildFrames.Values.ToList())
                {
                    RemoveFrame(child);
                }

                CefRuntime.RenderProcessHandler?.ContextReleased(this, frame, new CefV8Context(frame));
            }

            frame.Url = url;
            frame.Document = HeldDocument.Load(new System.IO.MemoryStream(data), url, message =>
                Post(() => Control.OnConsoleMessage(new WindowsForms.ConsoleMessageEventArgs(message, url, 0))));
            CefRuntime.RenderProcessHandler?.ContextCreated(this, frame, new CefV8Context(frame));
            SyncChildFrames(frame);
            frame.Loading = false;
            Post(() =>
            {
                if (frame.IsMain)
                {
                    Control.OnAddressChanged(new WindowsForms.AddressChangedEventArgs(frame, url));
                    Control.OnTitleChanged(new WindowsForms.TitleChangedEventArgs(frame.Document?.Document.Title ?? string.Empty));
                }

                Control.OnLoadEnd(new WindowsForms.LoadEndEventArgs(frame, status));
            });
            Control.Invalidate();
        }

        private void Failed(CefFrame frame, int generation, string url, CefErrorCode error)
        {
            if (generation != frame.LoadGeneration)
            {
                return;
            }

            frame.Loading = false;
            Post(() => Control.OnLoadError(new WindowsForms.LoadErrorEventArgs(frame, error, error.ToString(), url)));
        }

        /// <summary>
        /// Gives each iframe of the frame's page a child frame loading its source, and lets go of
        /// the child frames whose iframe left the page.
        /// </summary>
        internal void SyncChildFrames(CefFrame frame)
        {
            HeldDocument document = frame.Document;
            if (document == null || Closed)
            {
                return;
            }

            foreach (KeyValuePair<AngleSharp.Dom.IElement, CefFrame> child in document.ChildFrames.ToList())
            {
                if (!document.Document.Contains(child.Key))
                {
                    document.ChildFrames.Remove(child.Key);
                    RemoveFrame(child.Value);
                }
            }

            foreach (AngleSharp.Dom.IElement element in document.Document.QuerySelectorAll("iframe, frame"))
            {
                string source = element.GetAttribute("src");
                if (string.IsNullOrEmpty(source))
                {
                    source = "about:blank";
                }
                else if (!Uri.TryCreate(source, UriKind.Absolute, out _) && Uri.TryCreate(frame.Url, UriKind.Absolute, out Uri baseUri) && Uri.TryCreate(baseUri, source, out Uri absolute))
                {
                    source = absolute.ToString();
                }

                if (document.ChildFrames.TryGetValue(element, out CefFrame existing))
                {
                    if (existing.RequestedUrl == source)
                    {
                        continue;
                    }
                }
                else
                {
                    existing = AddFrame(frame, element.GetAttribute("name") ?? string.Empty);
                    document.ChildFrames[element] = existing;
                }

                existing.RequestedUrl = source;
                existing.LoadUrl(source);
            }
        }
    }

    public sealed class CefBrowserHost : IDisposable
    {
        private double zoomLevel;

        internal CefBrowserHost(CefBrowser browser)
        {
            Browser = browser;
        }

        private CefBrowser Browser { get; }

        public CefBrowser GetBrowser() => Browser;

        public IntPtr GetWindowHandle() => Browser.Control.IsHandleCreated ? Browser.Control.Handle : IntPtr.Zero;

        /// <summary>
        /// This only marks the browser closed, so later loads and iframe syncs are dropped. No
        /// window closes and no lifespan callbacks run, unlike CEF.
        /// </summary>
        public void CloseBrowser(bool forceClose = false)
        {
            Browser.Closed = true;
        }

        public void SetFocus(bool focus)
        {
            if (focus && Browser.Control.CanFocus)
            {
                Browser.Control.Focus();
            }
        }

        public double GetZoomLevel() => zoomLevel;

        public void SetZoomLevel(double level)
        {
            zoomLevel = level;
            Browser.Control.Invalidate();
        }

        /// <summary>
        /// Prints the page's text on the default printer.
        /// </summary>
        public void Print()
        {
            string text = Browser.MainFrame.Document?.GetText() ?? string.Empty;
            using var document = new System.Drawing.Printing.PrintDocument();
            int position = 0;
            document.PrintPage += (sender, e) =>
            {
                using var font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10);
                e.Graphics.MeasureString(text.Substring(position), font, e.MarginBounds.Size, System.Drawing.StringFormat.GenericTypographic, out int fitted, out _);
                e.Graphics.DrawString(text.Substring(position, fitted), font, System.Drawing.Brushes.Black, e.MarginBounds, System.Drawing.StringFormat.GenericTypographic);
                position += Math.Max(1, fitted);
                e.HasMorePages = position < text.Length;
            };
            document.Print();
        }

        /// <summary>
        /// Writes the page's text as a PDF file at <paramref name="path"/>; the callback hears
        /// whether it was written.
        /// </summary>
        public void PrintToPdf(string path, CefPdfPrintSettings settings, CefPdfPrintCallback callback)
        {
            bool ok;
            try
            {
                PlainPdf.Write(path, Browser.MainFrame.Document?.GetText() ?? string.Empty, settings?.Landscape == true);
                ok = true;
            }
            catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException)
            {
                ok = false;
            }

            Browser.Post(() => callback?.Finished(path, ok));
        }

        public void PrintWithSettings(CefDictionaryValue settings, CefPrintCallback callback)
        {
            Print();
            Browser.Post(() => callback?.Finished(true));
        }

        /// <summary>
        /// Find and StopFinding do nothing here: no match is searched for or highlighted, unlike
        /// CEF.
        /// </summary>
        public void Find(string searchText, bool forward, bool matchCase, bool findNext)
        {
        }

        public void StopFinding(bool clearSelection)
        {
        }

        public void AddVisitedUrl(string url)
        {
        }

        public void ReplaceMisspelling(string word)
        {
        }

        public void AddWordToDictionary(string word)
        {
        }

        /// <summary>
        /// Mouse click and wheel events are dropped here, while CEF delivers them to the page.
        /// </summary>
        public void SendMouseClickEvent(CefMouseEvent mouseEvent, int type, bool mouseUp, int clickCount)
        {
        }

        public void SendMouseWheelEvent(CefMouseEvent mouseEvent, int deltaX, int deltaY)
        {
        }

        public void NotifyMoveOrResizeStarted()
        {
        }

        public void WasResized()
        {
            Browser.Control.Invalidate();
        }

        public void Invalidate(int type)
        {
            Browser.Control.Invalidate();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A frame: the document it loaded (see HeldDocument), its scripts and its messages to and from
    /// the render-process handler.
    /// </summary>
    public sealed class CefFrame : IDisposable
    {
        internal CefFrame(CefBrowser browser, CefFrame parent, string name, long identifier)
        {
            Browser = browser;
            Parent = parent;
            Name = name;
            Identifier = identifier;
        }

        internal HeldDocument Document { get; set; }

        internal bool Loading { get; set; }

        internal int LoadGeneration { get; set; }

        internal bool Detached { get; set; }

        internal string RequestedUrl { get; set; }

        public bool IsValid => !Detached && !Browser.Closed;

        public bool IsMain => Parent == null;

        public bool IsFocused => IsMain;

        public string Name { get; }

        public string Url { get; internal set; } = string.Empty;

        public long Identifier { get; }

        public CefBrowser Browser { get; }

        public CefFrame Parent { get; }

        public CefV8Context V8Context => new(this);

        public CefV8Context GetV8Context() => new(this);

        /// <summary>
        /// Runs the script in the page; an error it throws goes to the render-process handler as
        /// an uncaught exception.
        /// </summary>
        public void ExecuteJavaScript(string code, string url, int line)
        {
            var context = new CefV8Context(this);
            if (!context.TryEval(code, url, line, out _, out CefV8Exception exception) && exception != null)
            {
                CefRuntime.RenderProcessHandler?.UncaughtException(Browser, this, context, exception, new CefV8StackTrace());
            }
        }

        public void LoadUrl(string url) => Browser.Load(this, url);

        /// <summary>
        /// Hands a copy of the message to the other side: to the render-process handler or to the
        /// browser's client, later on the control's thread, as the other process would get it.
        /// </summary>
        public void SendProcessMessage(CefProcessId target, CefProcessMessage message)
        {
            CefProcessMessage copy = message.Copy();
            if (target == CefProcessId.Renderer)
            {
                Browser.Post(() => CefRuntime.RenderProcessHandler?.ProcessMessageReceived(Browser, this, CefProcessId.Browser, copy));
            }
            else
            {
                Browser.Post(() => Browser.Client?.ProcessMessageReceived(Browser, this, CefProcessId.Renderer, copy));
            }
        }

        /// <summary>
        /// Undo, Redo, Cut, Copy, Delete and SelectAll do nothing here, while CEF applies them to
        /// the focused element.
        /// </summary>
        public void Undo()
        {
        }

        public void Redo()
        {
        }

        public void Cut()
        {
        }

        public void Copy()
        {
        }

        /// <summary>
        /// Text is pasted only into a document in design mode, typing the clipboard text one
        /// character at a time. Elsewhere nothing happens, while CEF pastes into any focused
        /// editable element.
        /// </summary>
        public void Paste()
        {
            if (Document != null && Document.DesignMode && System.Windows.Forms.Clipboard.ContainsText())
            {
                foreach (char c in System.Windows.Forms.Clipboard.GetText())
                {
                    Document.Type(c);
                }

                Browser.Control.Invalidate();
            }
        }

        public void Delete()
        {
        }

        public void SelectAll()
        {
        }

        public void Dispose()
        {
        }
    }

    public sealed class CefRequest : IDisposable
    {
        private readonly Dictionary<string, string> headers = new();

        public static CefRequest Create() => new();

        public string Url { get; set; } = string.Empty;

        public string Method { get; set; } = "GET";

        public string FirstPartyForCookies { get; set; } = string.Empty;

        public void SetUrl(string url) => Url = url;

        /// <summary>
        /// ReferrerURL, ResourceType and TransitionType are fixed values here rather than read from
        /// the request as in CEF.
        /// </summary>
        public string ReferrerURL => string.Empty;

        public CefResourceType ResourceType => CefResourceType.MainFrame;

        public CefTransitionType TransitionType => CefTransitionType.Link;

        public string GetHeaderByName(string name) => headers.TryGetValue(name, out string value) ? value : null;

        public void SetHeaderByName(string name, string value, bool overwrite)
        {
            if (overwrite || !headers.ContainsKey(name))
            {
                headers[name] = value;
            }
        }

        public void Dispose()
        {
        }
    }

    public sealed class CefResponse : IDisposable
    {
        public static CefResponse Create() => new();

        public int Status { get; set; }

        public string StatusText { get; set; }

        public string MimeType { get; set; }

        public void SetStatus(int status) => Status = status;

        public void SetStatusText(string text) => StatusText = text;

        public void SetMimeType(string mimeType) => MimeType = mimeType;

        public void Dispose()
        {
        }
    }

    public sealed class CefPdfPrintSettings
    {
        public bool Landscape { get; set; }

        public bool DisplayHeaderFooter { get; set; }

        public bool PrintBackground { get; set; }

        public bool SelectionOnly { get; set; }

        public string PageRanges { get; set; }

        public CefPdfPrintMarginType MarginType { get; set; }

        public double MarginLeft { get; set; }

        public double MarginTop { get; set; }

        public double MarginRight { get; set; }

        public double MarginBottom { get; set; }

        public double PaperWidth { get; set; }

        public double PaperHeight { get; set; }
    }

    /// <summary>
    /// Tells a waiting request that it may go on (Continue) or must stop (Cancel).
    /// </summary>
    public class CefCallback : CefBaseRefCounted
    {
        internal System.Threading.ManualResetEventSlim Signal { get; } = new(false);

        internal bool Cancelled { get; private set; }

        public void Continue()
        {
            Signal.Set();
        }

        public void Cancel()
        {
            Cancelled = true;
            Signal.Set();
        }
    }

    /// <summary>
    /// Continue and Cancel do nothing, while in CEF they answer a credentials request.
    /// </summary>
    public class CefAuthCallback : CefBaseRefCounted
    {
        public void Continue(string username, string password)
        {
        }

        public void Cancel()
        {
        }
    }

    /// <summary>
    /// Continue and Cancel do nothing, while in CEF they answer the pending request.
    /// </summary>
    public class CefRequestCallback : CefBaseRefCounted
    {
        public void Continue(bool allow)
        {
        }

        public void Cancel()
        {
        }
    }

    public class CefSpellCheckCallback : CefBaseRefCounted
    {
        public void Continue(CefRange[] misspellings)
        {
        }
    }

    /// <summary>
    /// Tells a waiting read how many bytes it got (negative: the read failed).
    /// </summary>
    public class CefResourceReadCallback : CefBaseRefCounted
    {
        internal System.Threading.ManualResetEventSlim Signal { get; } = new(false);

        internal int BytesRead { get; private set; }

        public void Continue(int bytesRead)
        {
            BytesRead = bytesRead;
            Signal.Set();
        }
    }

    public abstract class CefPdfPrintCallback
    {
        protected abstract void OnPdfPrintFinished(string path, bool ok);

        internal void Finished(string path, bool ok) => OnPdfPrintFinished(path, ok);
    }

    public abstract class CefPrintCallback
    {
        protected abstract void OnPrintFinished(bool ok);

        internal void Finished(bool ok) => OnPrintFinished(ok);
    }

    public sealed class CefCookieManager : IDisposable
    {
        private CefCookieManager()
        {
        }

        /// <summary>
        /// This always gives null, so no cookie manager is available, while CEF returns the global
        /// one. DeleteCookies below always gives false and deletes nothing.
        /// </summary>
        public static CefCookieManager GetGlobal(object callback) => null;

        public bool DeleteCookies(string url, string cookieName, object callback) => false;

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Every member is a fixed empty value, and with only a private constructor no instance can be
    /// made.
    /// </summary>
    public sealed class CefContextMenuParams : IDisposable
    {
        private CefContextMenuParams()
        {
        }

        public int X => 0;

        public int Y => 0;

        public CefContextMenuTypeFlags ContextMenuType => CefContextMenuTypeFlags.None;

        public string LinkUrl => string.Empty;

        public string UnfilteredLinkUrl => string.Empty;

        public string SourceUrl => string.Empty;

        public bool HasImageContents => false;

        public string PageUrl => string.Empty;

        public string FrameUrl => string.Empty;

        public string FrameCharset => string.Empty;

        public CefContextMenuMediaType MediaType => CefContextMenuMediaType.None;

        public CefContextMenuMediaStateFlags MediaState => CefContextMenuMediaStateFlags.None;

        public string SelectionText => string.Empty;

        public string MisspelledWord => string.Empty;

        public string[] GetDictionarySuggestions() => Array.Empty<string>();

        public bool IsEditable => false;

        public bool IsSpellCheckEnabled => false;

        public CefContextMenuEditStateFlags EditState => CefContextMenuEditStateFlags.None;

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The model holds no items: Count is always 0, and Clear only returns true.
    /// </summary>
    public sealed class CefMenuModel
    {
        private CefMenuModel()
        {
        }

        public int Count => 0;

        public bool Clear() => true;
    }

    /// <summary>
    /// Serves one resource request; the renderer would call these members, so here they are never called.
    /// </summary>
    /// <summary>
    /// Serves one resource request: asked to process it, then for its headers, then read until
    /// it has no more data, as CEF asks.
    /// </summary>
    public class CefResourceHandler : CefBaseRefCounted
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

        protected virtual bool ProcessRequest(CefRequest request, CefCallback callback) => false;

        protected virtual void GetResponseHeaders(CefResponse response, ref long responseLength, ref string redirectUrl)
        {
        }

        protected virtual bool Read(System.IO.Stream response, int bytesToRead, out int bytesRead, CefResourceReadCallback callback)
        {
            bytesRead = 0;
            return false;
        }

        /// <summary>
        /// Fetch never calls Cancel, even when a wait times out or the load is dropped. CEF calls
        /// it when a request is cancelled.
        /// </summary>
        protected virtual void Cancel()
        {
        }

        /// <summary>
        /// The whole response body; null when the request was refused or cancelled.
        /// </summary>
        internal byte[] Fetch(CefRequest request, CefResponse response, out CefUrlRequestStatus status)
        {
            status = CefUrlRequestStatus.Failed;
            try
            {
                var processed = new CefCallback();
                if (!ProcessRequest(request, processed) || !processed.Signal.Wait(Wait) || processed.Cancelled)
                {
                    return null;
                }

                long length = -1;
                string redirectUrl = null;
                // The length and redirect URL the handler sets are not used by Fetch. CEF follows
                // redirectUrl and uses the length.
                GetResponseHeaders(response, ref length, ref redirectUrl);
                using var body = new System.IO.MemoryStream();
                while (true)
                {
                    var chunk = new System.IO.MemoryStream();
                    var readCallback = new CefResourceReadCallback();
                    if (!Read(chunk, 65536, out int bytesRead, readCallback))
                    {
                        break;
                    }

                    if (bytesRead == 0)
                    {
                        if (!readCallback.Signal.Wait(Wait) || readCallback.BytesRead <= 0)
                        {
                            break;
                        }
                    }

                    byte[] data = chunk.ToArray();
                    body.Write(data, 0, data.Length);
                }

                status = CefUrlRequestStatus.Success;
                return body.ToArray();
            }
            finally
            {
                Dispose();
            }
        }
    }

    /// <summary>
    /// A JavaScript value of a page (a value of its engine).
    /// </summary>
    public sealed class CefV8Value : IDisposable
    {
        internal CefV8Value(Jint.Native.JsValue value)
        {
            Value = value ?? Jint.Native.JsValue.Undefined;
        }

        internal Jint.Native.JsValue Value { get; }

        private static Jint.Engine CurrentEngine => CefV8Context.GetCurrentContext()?.Frame.Document?.Engine;

        /// <summary>
        /// A function of the current context that hands its calls to <paramref name="handler"/>.
        /// </summary>
        public static CefV8Value CreateFunction(string name, CefV8Handler handler)
        {
            Jint.Engine engine = CurrentEngine;
            if (engine == null)
            {
                return null;
            }

            return new CefV8Value(new Jint.Runtime.Interop.ClrFunction(engine, name, (thisObject, arguments) =>
            {
                if (!handler.Run(name, new CefV8Value(thisObject), arguments.Select(a => new CefV8Value(a)).ToArray(), out CefV8Value returnValue, out string exception))
                {
                    return Jint.Native.JsValue.Undefined;
                }

                if (exception != null)
                {
                    throw new Jint.Runtime.JavaScriptException(engine.Intrinsics.Error, exception);
                }

                return returnValue?.Value ?? Jint.Native.JsValue.Undefined;
            }));
        }

        public static CefV8Value CreateBool(bool value) => new(value ? Jint.Native.JsBoolean.True : Jint.Native.JsBoolean.False);

        public static CefV8Value CreateInt(int value) => new(Jint.Native.JsNumber.Create(value));

        public static CefV8Value CreateDouble(double value) => new(Jint.Native.JsNumber.Create(value));

        public static CefV8Value CreateString(string value) => new(new Jint.Native.JsString(value ?? string.Empty));

        public static CefV8Value CreateNull() => new(Jint.Native.JsValue.Null);

        public static CefV8Value CreateUndefined() => new(Jint.Native.JsValue.Undefined);

        public static CefV8Value CreateObject() => CurrentEngine is Jint.Engine engine ? new(new Jint.Native.JsObject(engine)) : null;

        public static CefV8Value CreateArray(int length) => CurrentEngine is Jint.Engine engine ? new(new Jint.Native.JsArray(engine, (uint)length, (uint)length)) : null;

        public bool IsValid => true;

        public bool IsUndefined => Value.IsUndefined();

        public bool IsNull => Value.IsNull();

        public bool IsBool => Value.IsBoolean();

        public bool IsInt => Value.IsNumber() && Value.AsNumber() is double d && d == Math.Floor(d) && d >= int.MinValue && d <= int.MaxValue;

        public bool IsUInt => Value.IsNumber() && Value.AsNumber() is double d && d == Math.Floor(d) && d >= 0 && d <= uint.MaxValue;

        public bool IsDouble => Value.IsNumber();

        public bool IsString => Value.IsString();

        public bool IsArray => Value.IsArray();

        public bool IsObject => Value.IsObject();

        public bool IsFunction => Value is Jint.Native.Function.Function;

        public bool GetBoolValue() => Value.IsBoolean() && Value.AsBoolean();

        public int GetIntValue() => Value.IsNumber() ? (int)Value.AsNumber() : 0;

        public uint GetUIntValue() => Value.IsNumber() ? (uint)Value.AsNumber() : 0;

        public double GetDoubleValue() => Value.IsNumber() ? Value.AsNumber() : 0;

        public string GetStringValue() => Value.IsString() ? Value.AsString() : string.Empty;

        public int GetArrayLength() => Value.IsArray() ? (int)Value.AsArray().Length : 0;

        public CefV8Value GetValue(string key) => Value.IsObject() ? new CefV8Value(Value.AsObject().Get(key)) : null;

        public CefV8Value GetValue(int index) => Value.IsObject() ? new CefV8Value(Value.AsObject().Get(index.ToString(System.Globalization.CultureInfo.InvariantCulture))) : null;

        /// <summary>
        /// The attribute is ignored, so ReadOnly, DontEnum and DontDelete have no effect. CEF
        /// applies them to the property.
        /// </summary>
        public bool SetValue(string key, CefV8Value value, CefV8PropertyAttribute attribute) => Value.IsObject() && Value.AsObject().Set(key, value?.Value ?? Jint.Native.JsValue.Undefined);

        public bool SetValue(int index, CefV8Value value) => Value.IsObject() && Value.AsObject().Set(index.ToString(System.Globalization.CultureInfo.InvariantCulture), value?.Value ?? Jint.Native.JsValue.Undefined);

        public bool HasValue(string key) => Value.IsObject() && Value.AsObject().HasProperty(key);

        public CefV8Value ExecuteFunction(CefV8Value obj, CefV8Value[] arguments)
        {
            Jint.Engine engine = CurrentEngine;
            if (engine == null || !IsFunction)
            {
                return null;
            }

            try
            {
                return new CefV8Value(engine.Call(Value, obj?.Value ?? Jint.Native.JsValue.Undefined, arguments.Select(a => a.Value).ToArray()));
            }
            catch (Jint.Runtime.JavaScriptException)
            {
                return null;
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The script context of a frame's page.
    /// </summary>
    public sealed class CefV8Context : IDisposable
    {
        [ThreadStatic]
        private static CefV8Context current;

        private CefV8Context previous;

        internal CefV8Context(CefFrame frame)
        {
            Frame = frame;
        }

        internal CefFrame Frame { get; }

        public static CefV8Context GetCurrentContext() => current;

        public bool IsValid => Frame.IsValid && Frame.Document != null;

        public bool Enter()
        {
            if (!IsValid)
            {
                return false;
            }

            previous = current;
            current = this;
            return true;
        }

        public bool Exit()
        {
            if (current != this)
            {
                return false;
            }

            current = previous;
            return true;
        }

        public CefV8Value GetGlobal() => IsValid ? new CefV8Value(Frame.Document.Engine.Global) : null;

        public CefFrame GetFrame() => Frame;

        public CefBrowser GetBrowser() => Frame.Browser;

        /// <summary>
        /// Evaluates <paramref name="code"/> in the page; false with the exception when it threw.
        /// The page's iframes are loaded afterwards, as the script may have added some.
        /// </summary>
        public bool TryEval(string code, string scriptUrl, int startLine, out CefV8Value returnValue, out CefV8Exception exception)
        {
            returnValue = null;
            exception = null;
            if (!IsValid)
            {
                return false;
            }

            CefV8Context outer = current;
            current = this;
            try
            {
                returnValue = new CefV8Value(Frame.Document.Engine.Evaluate(code ?? string.Empty, string.IsNullOrEmpty(scriptUrl) ? "script" : scriptUrl));
                return true;
            }
            catch (Jint.Runtime.JavaScriptException e)
            {
                exception = new CefV8Exception(e.Message, scriptUrl, e.Location.Start.Line + startLine);
                return false;
            }
            catch (Exception e)
            {
                // A page's script never throws into the host: whatever failed is the script's error.
                exception = new CefV8Exception(e.Message, scriptUrl, startLine);
                return false;
            }
            finally
            {
                current = outer;
                Frame.Browser.SyncChildFrames(Frame);
                Frame.Browser.Control.Invalidate();
            }
        }

        public void Dispose()
        {
        }
    }

    public sealed class CefV8Exception
    {
        internal CefV8Exception(string message, string scriptResourceName, int lineNumber)
        {
            Message = message ?? string.Empty;
            ScriptResourceName = scriptResourceName ?? string.Empty;
            LineNumber = lineNumber;
        }

        public string Message { get; }

        /// <summary>
        /// SourceLine is always empty and the columns are always 0, while CEF reports the failing
        /// line's text and position.
        /// </summary>
        public string SourceLine => string.Empty;

        public string ScriptResourceName { get; }

        public int LineNumber { get; }

        public int StartColumn => 0;

        public int EndColumn => 0;
    }

    public sealed class CefV8StackFrame : IDisposable
    {
        private CefV8StackFrame()
        {
        }

        public string ScriptName => string.Empty;

        public string FunctionName => string.Empty;

        public int LineNumber => 0;

        public int Column => 0;

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The stack of a script error; the engine here keeps none, so it has no frames.
    /// </summary>
    public sealed class CefV8StackTrace : IDisposable
    {
        internal CefV8StackTrace()
        {
        }

        public static CefV8StackTrace GetCurrent(int frameLimit) => new();

        public int FrameCount => 0;

        public CefV8StackFrame GetFrame(int index) => null;

        public void Dispose()
        {
        }
    }

    public abstract class CefV8Handler : CefBaseRefCounted
    {
        protected abstract bool Execute(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception);

        internal bool Run(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception) => Execute(name, obj, arguments, out returnValue, out exception);
    }

    /// <summary>
    /// Nothing in this file calls these methods, while CEF calls them as focus moves.
    /// </summary>
    public abstract class CefFocusHandler : CefBaseRefCounted
    {
        protected virtual void OnTakeFocus(CefBrowser browser, bool next)
        {
        }

        protected virtual bool OnSetFocus(CefBrowser browser, CefFocusSource source) => false;

        protected virtual void OnGotFocus(CefBrowser browser)
        {
        }
    }

    public abstract class CefRenderProcessHandler : CefBaseRefCounted
    {
        /// <summary>
        /// Nothing in this file calls OnBrowserCreated, while CEF calls it in the renderer for each
        /// new browser.
        /// </summary>
        protected virtual void OnBrowserCreated(CefBrowser browser, CefDictionaryValue extraInfo)
        {
        }

        protected virtual void OnContextCreated(CefBrowser browser, CefFrame frame, CefV8Context context)
        {
        }

        protected virtual void OnContextReleased(CefBrowser browser, CefFrame frame, CefV8Context context)
        {
        }

        protected virtual void OnUncaughtException(CefBrowser browser, CefFrame frame, CefV8Context context, CefV8Exception exception, CefV8StackTrace stackTrace)
        {
        }

        protected virtual bool OnProcessMessageReceived(CefBrowser browser, CefFrame frame, CefProcessId sourceProcess, CefProcessMessage message) => false;

        internal void ContextCreated(CefBrowser browser, CefFrame frame, CefV8Context context) => OnContextCreated(browser, frame, context);

        internal void ContextReleased(CefBrowser browser, CefFrame frame, CefV8Context context) => OnContextReleased(browser, frame, context);

        internal void UncaughtException(CefBrowser browser, CefFrame frame, CefV8Context context, CefV8Exception exception, CefV8StackTrace stackTrace) => OnUncaughtException(browser, frame, context, exception, stackTrace);

        internal bool ProcessMessageReceived(CefBrowser browser, CefFrame frame, CefProcessId sourceProcess, CefProcessMessage message) => OnProcessMessageReceived(browser, frame, sourceProcess, message);
    }

    public abstract class CefRequestContextHandler : CefBaseRefCounted
    {
    }

    public abstract class CefResourceRequestHandler : CefBaseRefCounted
    {
        protected virtual CefResourceHandler GetResourceHandler(CefBrowser browser, CefFrame frame, CefRequest request) => null;

        protected virtual CefReturnValue OnBeforeResourceLoad(CefBrowser browser, CefFrame frame, CefRequest request, CefCallback callback) => CefReturnValue.Continue;

        protected virtual void OnResourceLoadComplete(CefBrowser browser, CefFrame frame, CefRequest request, CefResponse response, CefUrlRequestStatus status, long receivedContentLength)
        {
        }

        protected virtual void OnProtocolExecution(CefBrowser browser, CefFrame frame, CefRequest request, ref bool allowOsExecution)
        {
        }

        internal CefResourceHandler ResourceHandler(CefBrowser browser, CefFrame frame, CefRequest request) => GetResourceHandler(browser, frame, request);

        internal CefReturnValue BeforeResourceLoad(CefBrowser browser, CefFrame frame, CefRequest request, CefCallback callback) => OnBeforeResourceLoad(browser, frame, request, callback);

        internal void ResourceLoadComplete(CefBrowser browser, CefFrame frame, CefRequest request, CefResponse response, CefUrlRequestStatus status, long receivedContentLength) => OnResourceLoadComplete(browser, frame, request, response, status, receivedContentLength);
    }

    public abstract class CefRequestHandler : CefBaseRefCounted
    {
        protected virtual bool OnBeforeBrowse(CefBrowser browser, CefFrame frame, CefRequest request, bool userGesture, bool isRedirect) => false;

        protected virtual CefResourceRequestHandler GetResourceRequestHandler(CefBrowser browser, CefFrame frame, CefRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling) => null;

        /// <summary>
        /// Nothing in this file calls GetAuthCredentials or OnProtocolExecution. A server's
        /// authentication challenge never reaches the handler here, while CEF asks it.
        /// </summary>
        protected virtual bool GetAuthCredentials(CefBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, CefAuthCallback callback) => false;

        internal bool BeforeBrowse(CefBrowser browser, CefFrame frame, CefRequest request) => OnBeforeBrowse(browser, frame, request, false, false);

        internal CefResourceRequestHandler ResourceRequestHandler(CefBrowser browser, CefFrame frame, CefRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling) => GetResourceRequestHandler(browser, frame, request, isNavigation, isDownload, requestInitiator, ref disableDefaultHandling);
    }

    /// <summary>
    /// Nothing in this file calls these methods, while CEF calls them before showing a page's
    /// context menu.
    /// </summary>
    public abstract class CefContextMenuHandler : CefBaseRefCounted
    {
        protected virtual void OnBeforeContextMenu(CefBrowser browser, CefFrame frame, CefContextMenuParams state, CefMenuModel model)
        {
        }

        protected virtual bool RunContextMenu(CefBrowser browser, CefFrame frame, CefContextMenuParams parameters, CefMenuModel model, object callback) => false;
    }

    /// <summary>
    /// Asks the host to check the spelling of a text (a handler of the CEF build the code uses).
    /// </summary>
    public abstract class CefSpellCheckHandler : CefBaseRefCounted
    {
        protected virtual void OnRequestTextCheck(string text, CefSpellCheckCallback callback)
        {
        }
    }

    /// <summary>
    /// Receives touch actions from the page (a handler of the CEF build the code uses).
    /// </summary>
    public abstract class CefTouchActionHandler : CefBaseRefCounted
    {
        protected virtual void HandleAction(string action)
        {
        }
    }
}
