// Stand-in for Xilium.CefGlue, the .NET binding of the Chromium Embedded Framework (an HTML
// renderer), which no package registry serves and which cannot run here. It declares the types and
// members the code calls. The value containers (lists, dictionaries, process messages) hold their
// values in memory; everything that needs Chromium (browsers, frames, V8) is a plain stand-in:
// no browser is ever created, so no renderer calls the handlers below (the stand-in control in
// WindowsForms.cs only asks the request handler before each address it follows).
using System;
using System.Collections.Generic;
using System.Linq;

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
    public sealed class CefBrowser : IDisposable
    {
        private CefBrowser()
        {
        }

        public int Identifier => 0;

        public bool IsLoading => false;

        public bool CanGoBack => false;

        public bool CanGoForward => false;

        public CefBrowserHost GetHost() => null;

        public CefFrame GetMainFrame() => null;

        public CefFrame GetFocusedFrame() => null;

        public CefFrame GetFrame(string name) => null;

        public CefFrame GetFrame(long identifier) => null;

        public long[] GetFrameIdentifiers() => new long[0];

        public bool IsSame(CefBrowser other) => ReferenceEquals(this, other);

        public void GoBack()
        {
        }

        public void GoForward()
        {
        }

        public void Reload()
        {
        }

        public void StopLoad()
        {
        }

        public void Dispose()
        {
        }
    }

    public sealed class CefBrowserHost : IDisposable
    {
        private CefBrowserHost()
        {
        }

        public CefBrowser GetBrowser() => null;

        public IntPtr GetWindowHandle() => IntPtr.Zero;

        public void CloseBrowser(bool forceClose = false)
        {
        }

        public void SetFocus(bool focus)
        {
        }

        public double GetZoomLevel() => 0;

        public void SetZoomLevel(double level)
        {
        }

        public void Print()
        {
        }

        public void PrintToPdf(string path, CefPdfPrintSettings settings, CefPdfPrintCallback callback)
        {
        }

        public void PrintWithSettings(CefDictionaryValue settings, CefPrintCallback callback)
        {
        }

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
        }

        public void Invalidate(int type)
        {
        }

        public void Dispose()
        {
        }
    }

    public sealed class CefFrame : IDisposable
    {
        private CefFrame()
        {
        }

        public bool IsValid => false;

        public bool IsMain => false;

        public bool IsFocused => false;

        public string Name => string.Empty;

        public string Url => string.Empty;

        public long Identifier => 0;

        public CefBrowser Browser => null;

        public CefFrame Parent => null;

        public CefV8Context V8Context => null;

        public CefV8Context GetV8Context() => null;

        public void ExecuteJavaScript(string code, string url, int line)
        {
        }

        public void LoadUrl(string url)
        {
        }

        public void SendProcessMessage(CefProcessId target, CefProcessMessage message)
        {
        }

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

        public void Paste()
        {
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

    public class CefCallback : CefBaseRefCounted
    {
        public void Continue()
        {
        }

        public void Cancel()
        {
        }
    }

    public class CefAuthCallback : CefBaseRefCounted
    {
        public void Continue(string username, string password)
        {
        }

        public void Cancel()
        {
        }
    }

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

    public class CefResourceReadCallback : CefBaseRefCounted
    {
        public void Continue(int bytesRead)
        {
        }
    }

    public abstract class CefPdfPrintCallback
    {
        protected abstract void OnPdfPrintFinished(string path, bool ok);
    }

    public abstract class CefPrintCallback
    {
        protected abstract void OnPrintFinished(bool ok);
    }

    public sealed class CefCookieManager : IDisposable
    {
        private CefCookieManager()
        {
        }

        public static CefCookieManager GetGlobal(object callback) => null;

        public bool DeleteCookies(string url, string cookieName, object callback) => false;

        public void Dispose()
        {
        }
    }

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
    public class CefResourceHandler : CefBaseRefCounted
    {
        protected virtual bool ProcessRequest(CefRequest request, CefCallback callback) => false;

        protected virtual void GetResponseHeaders(CefResponse response, ref long responseLength, ref string redirectUrl)
        {
        }

        protected virtual bool Read(System.IO.Stream response, int bytesToRead, out int bytesRead, CefResourceReadCallback callback)
        {
            bytesRead = 0;
            return false;
        }

        protected virtual void Cancel()
        {
        }
    }

    /// <summary>
    /// A V8 (JavaScript) value in the renderer process; never created here.
    /// </summary>
    public sealed class CefV8Value : IDisposable
    {
        private CefV8Value()
        {
        }

        public static CefV8Value CreateFunction(string name, CefV8Handler handler) => new();

        public static CefV8Value CreateBool(bool value) => new();

        public static CefV8Value CreateInt(int value) => new();

        public static CefV8Value CreateDouble(double value) => new();

        public static CefV8Value CreateString(string value) => new();

        public static CefV8Value CreateNull() => new();

        public static CefV8Value CreateUndefined() => new();

        public static CefV8Value CreateObject() => new();

        public static CefV8Value CreateArray(int length) => new();

        public bool IsValid => false;

        public bool IsUndefined => true;

        public bool IsNull => false;

        public bool IsBool => false;

        public bool IsInt => false;

        public bool IsUInt => false;

        public bool IsDouble => false;

        public bool IsString => false;

        public bool IsArray => false;

        public bool IsObject => false;

        public bool IsFunction => false;

        public bool GetBoolValue() => false;

        public int GetIntValue() => 0;

        public uint GetUIntValue() => 0;

        public double GetDoubleValue() => 0;

        public string GetStringValue() => string.Empty;

        public int GetArrayLength() => 0;

        public CefV8Value GetValue(string key) => null;

        public CefV8Value GetValue(int index) => null;

        public bool SetValue(string key, CefV8Value value, CefV8PropertyAttribute attribute) => false;

        public bool SetValue(int index, CefV8Value value) => false;

        public bool HasValue(string key) => false;

        public CefV8Value ExecuteFunction(CefV8Value obj, CefV8Value[] arguments) => null;

        public void Dispose()
        {
        }
    }

    public sealed class CefV8Context : IDisposable
    {
        private CefV8Context()
        {
        }

        public static CefV8Context GetCurrentContext() => null;

        public bool IsValid => false;

        public bool Enter() => false;

        public bool Exit() => false;

        public CefV8Value GetGlobal() => null;

        public CefFrame GetFrame() => null;

        public CefBrowser GetBrowser() => null;

        public bool TryEval(string code, string scriptUrl, int startLine, out CefV8Value returnValue, out CefV8Exception exception)
        {
            returnValue = null;
            exception = null;
            return false;
        }

        public void Dispose()
        {
        }
    }

    public sealed class CefV8Exception
    {
        private CefV8Exception()
        {
        }

        public string Message => string.Empty;

        public string SourceLine => string.Empty;

        public string ScriptResourceName => string.Empty;

        public int LineNumber => 0;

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

    public sealed class CefV8StackTrace : IDisposable
    {
        private CefV8StackTrace()
        {
        }

        public static CefV8StackTrace GetCurrent(int frameLimit) => null;

        public int FrameCount => 0;

        public CefV8StackFrame GetFrame(int index) => null;

        public void Dispose()
        {
        }
    }

    public abstract class CefV8Handler : CefBaseRefCounted
    {
        protected abstract bool Execute(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception);
    }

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
    }

    public abstract class CefRequestHandler : CefBaseRefCounted
    {
        protected virtual bool OnBeforeBrowse(CefBrowser browser, CefFrame frame, CefRequest request, bool userGesture, bool isRedirect) => false;

        internal bool BeforeBrowse(CefBrowser browser, CefFrame frame, CefRequest request, bool userGesture, bool isRedirect) => OnBeforeBrowse(browser, frame, request, userGesture, isRedirect);

        protected virtual CefResourceRequestHandler GetResourceRequestHandler(CefBrowser browser, CefFrame frame, CefRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling) => null;

        protected virtual bool GetAuthCredentials(CefBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, CefAuthCallback callback) => false;
    }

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
