using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx;

/// <summary>
/// The application's HTML view: a Chromium browser control that talks to its page through process
/// messages (see CefRenderProcessHandlerEx): scripts are run (ExecJS) or evaluated with a reply
/// (EvalJSString, matched by a "__guid" argument), page functions are registered
/// (RegisterFunctionHandler) and report back (FunctionCallback) to the delegates added with
/// <see cref="AddMessageReceiveDelegate(string, Action{CefProcessMessage, CefFrame})"/>. Work asked
/// for before the browser exists waits until it is created.
/// </summary>
public class CefWebBrowserEx : CefWebBrowser, RenriVel.UI.Web.IWebBrowserEx
{
    /// <summary>
    /// What changed in the document, as reported by <see cref="DocumentChange"/>.
    /// </summary>
    public enum DocumentChangeType
    {
        LoadStart,
        LoadEnd,
        Loaded,
        Committed,
        Complete,
        Content,
        Body,
        Document,
        DocumentCreated,
        DocumentChanged,
        DocumentAvailableOnTopFrame,
        DocumentOnTopOnHigherFrames,
        NewDocument,
        MainFrame,
        InitializationDone,
        Insert,
        Write,
        TextChange,
        SpellcheckRequested,
    }

    public class DocumentChangeEventArgs : EventArgs
    {
        public DocumentChangeEventArgs(DocumentChangeType changeType, CefFrame frame)
        {
            ChangeType = changeType;
            Frame = frame;
        }

        public DocumentChangeType ChangeType { get; }

        public CefFrame Frame { get; }
    }

    /// <summary>
    /// Receives HTML read from the page.
    /// </summary>
    public delegate void HtmlCallback(string html);

    private readonly List<Action<CefFrame>> pendingFrameActions = new();
    private readonly Dictionary<string, Action<CefProcessMessage>> evaluationCallbacks = new();
    private readonly Dictionary<string, Action<CefProcessMessage, CefFrame>> messageDelegates = new();
    private readonly Dictionary<string, string[]> registeredFunctions = new();
    private Color defaultBackColor = SystemColors.Window;
    private string pendingHtml;
    private bool editable;

    public CefWebBrowserEx()
    {
        LoadEnd += (s, e) =>
        {
            // A new document starts out of design mode, so the editable state is applied again.
            if (editable && e.Frame != null && e.Frame.IsMain)
            {
                ExecuteJavaScript(editableScript(), e.Frame);
            }
            RaiseDocumentChange(DocumentChangeType.LoadEnd, e.Frame);
            // The main frame's new document is there (the chat composer adds its scripts to it).
            if (e.Frame != null && e.Frame.IsMain)
            {
                RaiseDocumentChange(DocumentChangeType.MainFrame, e.Frame);
            }
        };
        LoadStarted += (s, e) => RaiseDocumentChange(DocumentChangeType.LoadStart, e.Frame);
    }

    public event EventHandler<BrowseEventArgs> BeforeBrowse;

    public event EventHandler<ResourceLoadEventArgs> BeforeResourceLoad;

    public event EventHandler<ResourceLoadCompleteEventArgs> ResourceLoadComplete;

    public event EventHandler<ResourceHandlerEventArgs> ResourceHandler;

    public event EventHandler<GetAuthCredentialsEventArgs> GetAuthCredentials;

    public event EventHandler<ProtocolExecutionEventArgs> ProtocolExecution;

    public event EventHandler<SpellCheckNeededEventArgs> SpellCheckNeeded;

    public event EventHandler<BeforeContextMenuOpenEventArgs> BeforeContextMenuOpen;

    public event EventHandler<CopyNeededEventArgs> CopyNeeded;

    public event EventHandler<DocumentChangeEventArgs> DocumentChange;

    public event EventHandler<ZoomChangingEventArgs> ZoomChanging;

    public event EventHandler<EventArgs> ZoomChanged;

    /// <summary>Command keys pressed in the browser, offered to a listener first; a handled key stops there.</summary>
    public event EventHandler<KeyEventArgs> ProcessCommandKeys;

    /// <summary>
    /// Process messages that no registered delegate took.
    /// </summary>
    public event Action<CefProcessMessage> ProcessMessageReceived;

    /// <summary>
    /// The page background before the document sets its own.
    /// </summary>
    public new Color DefaultBackColor
    {
        get
        {
            return defaultBackColor;
        }
        set
        {
            defaultBackColor = value;
            BackColor = value;
        }
    }

    /// <summary>
    /// Whether the page's colours are adapted when the background is dark.
    /// </summary>
    [DefaultValue(false)]
    public bool ChangeColorsWhenDark { get; set; }

    [DefaultValue(true)]
    public virtual bool Scrollable { get; set; } = true;

    [DefaultValue(false)]
    public bool UseStyledScrollbars { get; set; }

    [DefaultValue(false)]
    public bool UseNarrowScrollbars { get; set; }

    /// <summary>Whether the page scrolls with animation (off in conversation mode).</summary>
    [DefaultValue(false)]
    public bool UseScrollbarAnimation { get; set; }

    [DefaultValue(null)]
    public string SpellCheckLanguage { get; set; }

    [DefaultValue(true)]
    public bool ContinuousSpellCheckingEnabled { get; set; } = true;

    [DefaultValue(false)]
    public bool IgnoreConsoleMessages { get; set; }

    [DefaultValue(false)]
    public bool IgnoreJSExceptions { get; set; }

    [DefaultValue(true)]
    public bool HandleZoom { get; set; } = true;

    [DefaultValue(300)]
    public int MaxZoom { get; set; } = 300;

    [DefaultValue(25)]
    public int MinZoom { get; set; } = 25;

    public Keys ZoomInKeys { get; set; } = Keys.Control | Keys.Oemplus;

    public Keys ZoomOutKeys { get; set; } = Keys.Control | Keys.OemMinus;

    public Keys ZoomOriginalKeys { get; set; } = Keys.Control | Keys.D0;

    private int zoom = 100;

    /// <summary>
    /// Zoom of the page in percent, kept within MinZoom and MaxZoom; a ZoomChanging handler that
    /// sets Handled keeps the zoom as it is.
    /// </summary>
    [DefaultValue(100)]
    public int Zoom
    {
        get { return zoom; }
        set
        {
            int newZoom = Math.Max(MinZoom, Math.Min(MaxZoom, value));
            if (newZoom == zoom)
                return;
            var e = new ZoomChangingEventArgs(newZoom);
            OnZoomChanging(e);
            if (e.Handled)
                return;
            zoom = newZoom;
            // CEF zoom levels are powers of 1.2: level 0 is 100 %, each level up 20 % more.
            Browser?.GetHost()?.SetZoomLevel(Math.Log(zoom / 100.0) / Math.Log(1.2));
            OnZoomChanged(EventArgs.Empty);
        }
    }

    /// <summary>Zooms in by 10 %; false when the zoom did not change.</summary>
    public bool ZoomIn()
    {
        int old = Zoom;
        Zoom = old + 10;
        return Zoom != old;
    }

    /// <summary>Zooms out by 10 %; false when the zoom did not change.</summary>
    public bool ZoomOut()
    {
        int old = Zoom;
        Zoom = old - 10;
        return Zoom != old;
    }

    /// <summary>Goes back to 100 %; false when the zoom did not change.</summary>
    public bool ZoomOriginal()
    {
        int old = Zoom;
        Zoom = 100;
        return Zoom != old;
    }

    /// <summary>
    /// Escapes text for use inside a double-quoted JavaScript string literal.
    /// </summary>
    public static string FormatStringForJS(string text)
    {
        return RenriVel.HtmlOperations.JsUtils.JavaScriptStringEncodeNoXmlEmbed(text, true);
    }

    /// <summary>
    /// Whether a drag that the page started (CEF's drag start, which runs the drag from this control)
    /// is in progress. The CEF host here starts no drags, so it stays false.
    /// </summary>
    [Browsable(false)]
    protected bool IsDragging { get; set; }

    /// <summary>
    /// The native window of the browser; zero while there is none.
    /// </summary>
    [Browsable(false)]
    public IntPtr NativeBrowserWindowHandle => Browser?.GetHost()?.GetWindowHandle() ?? IntPtr.Zero;

    public CefFrame GetMainFrame()
    {
        return Browser?.GetMainFrame();
    }

    /// <summary>
    /// Runs a script in the main frame (once the browser exists).
    /// </summary>
    public void ExecuteJavaScript(string javaScript)
    {
        WithMainFrame(frame => frame.ExecuteJavaScript(javaScript, frame.Url, 0));
    }

    /// <summary>
    /// Evaluates a script in the page; <paramref name="callback"/> gets the reply message, whose
    /// argument 0 holds the result.
    /// </summary>
    public void EvaluateJavaScript(string javaScript, Action<CefProcessMessage> callback)
    {
        string guid = CefMessagesConstants.Guid + Guid.NewGuid().ToString("N");

        lock (evaluationCallbacks)
        {
            evaluationCallbacks[guid] = callback;
        }

        WithMainFrame(frame =>
        {
            using var message = CefProcessMessage.Create(CefMessages.EvalJSString);
            // The id goes after the script, so the result is argument 0, as for several scripts.
            message.Arguments.SetString(0, javaScript);
            message.Arguments.SetString(1, guid);
            frame.SendProcessMessage(CefProcessId.Renderer, message);
        });
    }

    /// <summary>
    /// Evaluates several scripts in the page at once; <paramref name="callback"/> gets the reply
    /// message, whose argument i holds the result of script i.
    /// </summary>
    public void EvaluateJavaScript(string[] javaScripts, Action<CefProcessMessage> callback)
    {
        string guid = CefMessagesConstants.Guid + Guid.NewGuid().ToString("N");

        lock (evaluationCallbacks)
        {
            evaluationCallbacks[guid] = callback;
        }

        WithMainFrame(frame =>
        {
            using var message = CefProcessMessage.Create(CefMessages.EvalJSString);
            for (int i = 0; i < javaScripts.Length; i++)
            {
                message.Arguments.SetString(i, javaScripts[i]);
            }
            // The id goes after the scripts, so the results keep the scripts' indexes.
            message.Arguments.SetString(javaScripts.Length, guid);
            frame.SendProcessMessage(CefProcessId.Renderer, message);
        });
    }

    /// <summary>
    /// Makes a global function <paramref name="name"/> in every page; a call sends FunctionCallback
    /// with the listed properties (dotted paths) of the calling element.
    /// </summary>
    public void RegisterFunctionCallback(string name, params string[] arguments)
    {
        registeredFunctions[name] = arguments;
        WithMainFrame(frame => SendRegisterFunction(frame, name, arguments));
    }

    public void AddMessageReceiveDelegate(string name, Action<CefProcessMessage, CefFrame> handler)
    {
        // Each layer (the editor, its AI part, the chat) adds its own handler for a name; all of them get the message.
        messageDelegates[name] = messageDelegates.TryGetValue(name, out var added) ? added + handler : handler;
    }

    public void AddMessageReceiveDelegate(string name, Action<CefProcessMessage> handler)
    {
        AddMessageReceiveDelegate(name, (message, frame) => handler(message));
    }

    public void RemoveMessageReceiveDelegate(string name)
    {
        messageDelegates.Remove(name);
    }

    /// <summary>
    /// Shows <paramref name="html"/> as the whole document.
    /// </summary>
    public void SetDocumentHtml(string html)
    {
        string url = "data:text/html;charset=utf-8;base64," + Convert.ToBase64String(Encoding.UTF8.GetBytes(html ?? string.Empty));
        CefFrame frame = GetMainFrame();

        if (frame == null)
        {
            pendingHtml = html;
            StartUrl = url;
            return;
        }

        pendingHtml = null;
        frame.LoadUrl(url);
    }

    /// <summary>
    /// Runs a script in the main frame under the name <paramref name="scriptUrl"/>, which script
    /// errors report as their source.
    /// </summary>
    public void ExecuteJavaScript(string javaScript, string scriptUrl)
    {
        WithMainFrame(frame => frame.ExecuteJavaScript(javaScript, scriptUrl, 0));
    }

    /// <summary>
    /// Runs a script in <paramref name="frame"/> (a message frame, for example).
    /// </summary>
    public void ExecuteJavaScript(string javaScript, CefFrame frame)
    {
        frame?.ExecuteJavaScript(javaScript, frame.Url, 0);
    }

    /// <summary>
    /// Shows <paramref name="html"/> as the whole document with <paramref name="url"/> as its
    /// address for relative links and resources (through a base element, as the document itself
    /// is loaded from data).
    /// </summary>
    public void Load(string html, string url)
    {
        html ??= string.Empty;
        string baseElement = "<base href=\"" + System.Net.WebUtility.HtmlEncode(url ?? string.Empty) + "\">";
        int head = html.IndexOf("<head", StringComparison.OrdinalIgnoreCase);
        int headEnd = head >= 0 ? html.IndexOf('>', head) : -1;
        SetDocumentHtml(headEnd >= 0 ? html.Insert(headEnd + 1, baseElement) : baseElement + html);
    }

    /// <summary>
    /// Opens <paramref name="url"/> in the main frame.
    /// </summary>
    public void Load(string url)
    {
        CefFrame frame = GetMainFrame();
        if (frame == null)
        {
            StartUrl = url;
            return;
        }
        frame.LoadUrl(url);
    }

    /// <summary>
    /// Whether the document can be edited (design mode); kept across loads of new documents.
    /// </summary>
    [DefaultValue(false)]
    public bool Editable
    {
        get
        {
            return editable;
        }
        set
        {
            editable = value;
            ExecuteJavaScript(editableScript());
        }
    }

    private string editableScript()
    {
        return "document.designMode = " + (editable ? "'on'" : "'off'") + ";";
    }

    /// <summary>
    /// Ids of elements the page keeps for itself (markers, helpers), left out of the cleaned HTML.
    /// </summary>
    [Browsable(false)]
    public List<string> CustomCleanupIds { get; } = new List<string>();

    /// <summary>
    /// Class names of elements the page keeps for itself, left out of the cleaned HTML.
    /// </summary>
    [Browsable(false)]
    public List<string> CustomCleanupClassNames { get; } = new List<string>();

    /// <summary>
    /// Ids of style sheets the page keeps for itself, left out of the cleaned HTML.
    /// </summary>
    [Browsable(false)]
    public List<string> CustomCleanupCssIds { get; } = new List<string>();

    /// <summary>
    /// Ids of style sheets that <see cref="CleanupStyles"/> keeps.
    /// </summary>
    [Browsable(false)]
    public List<string> CustomNonCleanupCssIds { get; } = new List<string>();

    /// <summary>
    /// Removes the document's style sheets, except those whose id is in
    /// <see cref="CustomNonCleanupCssIds"/>.
    /// </summary>
    public void CleanupStyles()
    {
        var keep = new StringBuilder("[");
        foreach (string id in CustomNonCleanupCssIds)
        {
            keep.Append(keep.Length > 1 ? "," : "").Append(ToJavaScriptString(id));
        }
        keep.Append(']');
        ExecuteJavaScript("(function(){var keep=" + keep + ";Array.prototype.slice.call(document.querySelectorAll('style')).forEach(function(s){if(keep.indexOf(s.id)<0)s.parentNode.removeChild(s);});})();");
    }

    /// <summary>
    /// Adds a style sheet with <paramref name="css"/> to the document of <paramref name="frame"/>
    /// (the main frame when null).
    /// </summary>
    public void AppendStyle(string css, CefFrame frame)
    {
        AppendStyle(css, null, frame);
    }

    /// <summary>
    /// Adds a style sheet with <paramref name="css"/>, titled <paramref name="title"/> when one is
    /// given, to the document of <paramref name="frame"/> (the main frame when null).
    /// </summary>
    public void AppendStyle(string css, string? title, CefFrame? frame = null)
    {
        string js = "(function(){var s=document.createElement('style');"
            + (title != null ? "s.title=" + ToJavaScriptString(title) + ";" : "")
            + "s.appendChild(document.createTextNode(" + ToJavaScriptString(css) + "));"
            + "(document.head||document.documentElement).appendChild(s);})();";
        if (frame != null)
            ExecuteJavaScript(js, frame);
        else
            ExecuteJavaScript(js);
    }

    /// <summary>
    /// Removes the style sheets titled <paramref name="title"/> from the document of
    /// <paramref name="frame"/> (the main frame when null).
    /// </summary>
    public void RemoveStyleWithTitle(string title, CefFrame? frame = null)
    {
        string js = "(function(){Array.prototype.slice.call(document.querySelectorAll('style')).forEach(function(s){if(s.title==="
            + ToJavaScriptString(title) + ")s.parentNode.removeChild(s);});})();";
        if (frame != null)
            ExecuteJavaScript(js, frame);
        else
            ExecuteJavaScript(js);
    }

    /// <summary>
    /// Replaces the selection with <paramref name="html"/>.
    /// </summary>
    public void SetSelectedHtml(string html)
    {
        ExecuteJavaScript("document.execCommand('insertHTML', false, " + ToJavaScriptString(html) + ");");
    }

    /// <summary>
    /// Replaces the selection with plain <paramref name="text"/>.
    /// </summary>
    public void SetSelectedText(string text)
    {
        ExecuteJavaScript("document.execCommand('insertText', false, " + ToJavaScriptString(text) + ");");
    }

    /// <summary>
    /// Reads the selected text.
    /// </summary>
    public void GetSelectedText(HtmlCallback callback)
    {
        EvaluateJavaScript("window.getSelection ? window.getSelection().toString() : '';", message =>
            callback(message.Arguments?.GetString(0) ?? string.Empty));
    }

    /// <summary>
    /// Reads the selected text of <paramref name="frame"/> (a frame of the page, not only the main one).
    /// </summary>
    public void GetSelectedText(HtmlCallback callback, CefFrame frame)
    {
        string guid = CefMessagesConstants.Guid + Guid.NewGuid().ToString("N");

        lock (evaluationCallbacks)
        {
            evaluationCallbacks[guid] = message => callback(message.Arguments?.GetString(0) ?? string.Empty);
        }

        using var message = CefProcessMessage.Create(CefMessages.EvalJSString);
        message.Arguments.SetString(0, "window.getSelection ? window.getSelection().toString() : '';");
        message.Arguments.SetString(1, guid);
        frame.SendProcessMessage(CefProcessId.Renderer, message);
    }

    /// <summary>
    /// Reads the selection as HTML (without the page's own elements) and as text.
    /// </summary>
    public void GetSelectedHtmlAndText(Action<string, string> callback)
    {
        EvaluateJavaScript("(function(){var s=window.getSelection();var d=document.createElement('div');"
            + "if(s&&s.rangeCount>0){for(var i=0;i<s.rangeCount;i++){d.appendChild(s.getRangeAt(i).cloneContents());}}"
            + cleanupScript("d") + "return JSON.stringify([d.innerHTML, s?s.toString():'']);})();", message =>
        {
            string[] values = System.Text.Json.JsonSerializer.Deserialize<string[]>(message.Arguments?.GetString(0) ?? "[\"\",\"\"]") ?? new string[0];
            callback(SanitizeProducedHtml(values.Length > 0 ? values[0] : string.Empty) ?? string.Empty, values.Length > 1 ? values[1] : string.Empty);
        });
    }

    /// <summary>
    /// Reads the body's inner HTML without the page's own elements (<see cref="CustomCleanupIds"/>,
    /// <see cref="CustomCleanupClassNames"/>, <see cref="CustomCleanupCssIds"/>).
    /// </summary>
    public void GetCleanedInnerHtml(HtmlCallback callback)
    {
        EvaluateJavaScript("(function(){if(!document.body)return '';var d=document.body.cloneNode(true);"
            + cleanupScript("d") + "return d.innerHTML;})();", message =>
            callback(SanitizeProducedHtml(message.Arguments?.GetString(0) ?? string.Empty) ?? string.Empty));
    }

    /// <summary>
    /// What a cleaned read leaves out or changes besides the page's own elements.
    /// </summary>
    public enum HtmlCleanType
    {
        Detailed,
        Body,
        Inline,
        Styles,
        DropInvisibleStyles,
        CdataInStyleTags,
        HeadTag,
        Text
    }

    /// <summary>
    /// Script run on the clone <paramref name="root"/> for <paramref name="cleanType"/>, after the cleanup of the page's own elements.
    /// </summary>
    private static string cleanTypeScript(string root, HtmlCleanType cleanType)
    {
        switch (cleanType)
        {
            case HtmlCleanType.Detailed:
                return "var w=document.createTreeWalker(" + root + ",128,null,false),c=[];while(w.nextNode())c.push(w.currentNode);c.forEach(function(x){x.parentNode.removeChild(x);});";
            case HtmlCleanType.Inline:
                return "Array.prototype.forEach.call(" + root + ".querySelectorAll('[contenteditable],[spellcheck]'),function(x){x.removeAttribute('contenteditable');x.removeAttribute('spellcheck');});";
            case HtmlCleanType.Styles:
                return "Array.prototype.forEach.call(" + root + ".querySelectorAll('style,link[rel=stylesheet]'),function(x){x.parentNode.removeChild(x);});";
            case HtmlCleanType.DropInvisibleStyles:
                return "Array.prototype.forEach.call(" + root + ".querySelectorAll('style[disabled],style[media=\\'not all\\']'),function(x){x.parentNode.removeChild(x);});";
            case HtmlCleanType.CdataInStyleTags:
                return "Array.prototype.forEach.call(" + root + ".getElementsByTagName('style'),function(x){if(x.textContent.indexOf('<![CDATA[')<0)x.textContent='/*<![CDATA[*/'+x.textContent+'/*]]>*/';});";
            case HtmlCleanType.HeadTag:
                return "Array.prototype.forEach.call(" + root + ".getElementsByTagName('head'),function(x){x.parentNode.removeChild(x);});";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Reads the body's inner HTML like <see cref="GetCleanedInnerHtml(HtmlCallback)"/>, cleaned as <paramref name="cleanType"/> asks
    /// (<see cref="HtmlCleanType.Text"/> gives the text only).
    /// </summary>
    public void GetCleanedInnerHtml(HtmlCallback callback, HtmlCleanType cleanType)
    {
        EvaluateJavaScript("(function(){if(!document.body)return '';var d=document.body.cloneNode(true);"
            + cleanupScript("d") + cleanTypeScript("d", cleanType) + (cleanType == HtmlCleanType.Text ? "return d.textContent;})();" : "return d.innerHTML;})();"), message =>
            callback(SanitizeProducedHtml(message.Arguments?.GetString(0) ?? string.Empty) ?? string.Empty));
    }

    /// <summary>
    /// Reads the whole document's HTML like <see cref="GetCleanedDocumentHtml(HtmlCallback)"/>, cleaned as <paramref name="cleanType"/> asks
    /// (<see cref="HtmlCleanType.Body"/> gives the body element only, <see cref="HtmlCleanType.Text"/> the text only).
    /// </summary>
    public void GetCleanedDocumentHtml(HtmlCallback callback, HtmlCleanType cleanType)
    {
        string result = cleanType == HtmlCleanType.Text ? "d.textContent" : cleanType == HtmlCleanType.Body ? "(d.getElementsByTagName('body')[0]||d).outerHTML" : "d.outerHTML";
        EvaluateJavaScript("(function(){if(!document.documentElement)return '';var d=document.documentElement.cloneNode(true);"
            + cleanupScript("d") + cleanTypeScript("d", cleanType) + "return " + result + ";})();", message =>
            callback(SanitizeProducedHtml(message.Arguments?.GetString(0) ?? string.Empty) ?? string.Empty));
    }

    /// <summary>
    /// Reads the CSS text of the document's style sheets, without the page's own ones
    /// (<see cref="CustomCleanupCssIds"/> and the other cleanup ids).
    /// </summary>
    public void GetCleanedStyles(HtmlCallback callback)
    {
        EvaluateJavaScript("(function(){var d=document.documentElement?document.documentElement.cloneNode(true):document.createElement('html');"
            + cleanupScript("d") + "var r=[];var s=d.getElementsByTagName('style');for(var i=0;i<s.length;i++){r.push(s[i].textContent);}return r.join('\\n');})();", message =>
            callback(message.Arguments?.GetString(0) ?? string.Empty));
    }

    /// <summary>
    /// Reads the selection's HTML without the page's own elements.
    /// </summary>
    public void GetCleanedSelectedHtml(HtmlCallback callback)
    {
        GetSelectedHtmlAndText((html, text) => callback(html));
    }

    /// <summary>
    /// Script that removes the page's own elements from the element in the variable
    /// <paramref name="root"/>.
    /// </summary>
    private string cleanupScript(string root)
    {
        var sb = new StringBuilder();
        foreach (string id in CustomCleanupIds.Concat(CustomCleanupCssIds))
        {
            sb.Append("var e=" + root + ".querySelector('[id=\"'+" + ToJavaScriptString(id) + "+'\"]');if(e)e.parentNode.removeChild(e);");
        }
        foreach (string className in CustomCleanupClassNames)
        {
            sb.Append("Array.prototype.forEach.call(" + root + ".getElementsByClassName(" + ToJavaScriptString(className) + "),function(x){x.parentNode.removeChild(x);});");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Reads the body's inner HTML, as <see cref="SanitizeProducedHtml"/> leaves it.
    /// </summary>
    public void GetInnerHtml(HtmlCallback callback)
    {
        EvaluateJavaScript("document.body ? document.body.innerHTML : '';", message =>
            callback(SanitizeProducedHtml(message.Arguments?.GetString(0) ?? string.Empty) ?? string.Empty));
    }

    /// <summary>
    /// Reads the whole document's HTML without the page's own elements, as <see cref="SanitizeProducedHtml"/> leaves it.
    /// </summary>
    public void GetCleanedDocumentHtml(HtmlCallback callback)
    {
        EvaluateJavaScript("(function(){if(!document.documentElement)return '';var d=document.documentElement.cloneNode(true);"
            + cleanupScript("d") + "return d.outerHTML;})();", message =>
            callback(SanitizeProducedHtml(message.Arguments?.GetString(0) ?? string.Empty) ?? string.Empty));
    }

    /// <summary>
    /// Cleans HTML read from the page before callers get it; by default it is returned unchanged.
    /// </summary>
    protected virtual string? SanitizeProducedHtml(string html)
    {
        return html;
    }

    /// <summary>
    /// Appends a script array literal of <paramref name="items"/>, each already encoded for a
    /// double-quoted script string.
    /// </summary>
    public static void GenerateJSArray(System.Text.StringBuilder sb, IList<string> items)
    {
        sb.Append('[');
        for (int i = 0; i < items.Count; i++)
        {
            if (i > 0)
                sb.Append(',');
            sb.Append('"').Append(items[i]).Append('"');
        }
        sb.Append(']');
    }

    /// <summary>
    /// Replaces the content of the document body.
    /// </summary>
    public void SetInnerHtml(string html)
    {
        ExecuteJavaScript("document.body.innerHTML = " + ToJavaScriptString(html) + ";");
    }

    /// <summary>
    /// Adds a style sheet to the document head; with an id an earlier sheet of that id is replaced.
    /// </summary>
    public void InsertStyle(string css, string id = null, CefFrame frame = null)
    {
        string script = "(function(){var s=" + (id != null ? "document.getElementById(" + ToJavaScriptString(id) + ")" : "null") + ";"
            + "if(!s){s=document.createElement('style');" + (id != null ? "s.id=" + ToJavaScriptString(id) + ";" : string.Empty)
            + "(document.head||document.documentElement).appendChild(s);}"
            + "s.textContent=" + ToJavaScriptString(css) + ";})();";

        if (frame != null)
        {
            frame.ExecuteJavaScript(script, frame.Url, 0);
        }
        else
        {
            ExecuteJavaScript(script);
        }
    }

    public void Copy()
    {
        GetMainFrame()?.Copy();
    }

    public void ClearCookies()
    {
        CefCookieManager.GetGlobal(null)?.DeleteCookies(null, null, null);
    }

    protected override CefWebClient CreateWebClient()
    {
        return new CefWebClientEx(this);
    }

    protected override void OnBrowserAfterCreated(CefBrowser browser)
    {
        base.OnBrowserAfterCreated(browser);

        if (pendingHtml != null)
        {
            SetDocumentHtml(pendingHtml);
        }

        RunPendingFrameActions();
    }

    protected virtual void OnBeforeDocumentChanged(DocumentChangeType changeType, CefFrame frame)
    {
    }

    protected virtual void OnDocumentChange(DocumentChangeEventArgs e)
    {
        DocumentChange?.Invoke(this, e);
    }

    protected internal virtual void OnBeforeBrowse(BrowseEventArgs e)
    {
        BeforeBrowse?.Invoke(this, e);
    }

    protected internal virtual void OnBeforeResourceLoad(ResourceLoadEventArgs e)
    {
        BeforeResourceLoad?.Invoke(this, e);
    }

    protected internal virtual void OnResourceLoadComplete(ResourceLoadCompleteEventArgs e)
    {
        ResourceLoadComplete?.Invoke(this, e);
    }

    protected internal virtual void OnGetAuthCredentials(GetAuthCredentialsEventArgs e)
    {
        GetAuthCredentials?.Invoke(this, e);
    }

    protected internal virtual CefResourceHandler GetResourceHandler(CefBrowser browser, CefFrame frame, CefRequest request)
    {
        var e = new ResourceHandlerEventArgs(browser, frame, request);
        ResourceHandler?.Invoke(this, e);
        return e.Handler;
    }

    protected internal virtual void OnProtocolExecution(CefBrowser browser, string url, ref bool allowOsExecution)
    {
        var e = new ProtocolExecutionEventArgs(browser, url, allowOsExecution);
        ProtocolExecution?.Invoke(this, e);
        allowOsExecution = e.AllowOSExecution;
    }

    protected internal virtual void OnSpellCheckNeeded(SpellCheckNeededEventArgs e)
    {
        if (ContinuousSpellCheckingEnabled)
        {
            SpellCheckNeeded?.Invoke(this, e);
        }
    }

    protected internal virtual void OnBeforeContextMenuOpen(BeforeContextMenuOpenEventArgs e)
    {
        BeforeContextMenuOpen?.Invoke(this, e);
    }

    protected virtual void OnCopyNeeded(CopyNeededEventArgs e)
    {
        CopyNeeded?.Invoke(this, e);
    }

    protected virtual void OnZoomChanging(ZoomChangingEventArgs e)
    {
        ZoomChanging?.Invoke(this, e);
    }

    protected virtual void OnZoomChanged(EventArgs e)
    {
        ZoomChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Handles a message from the page (called by CefWebClientEx on the browser's thread); the
    /// work is done on this control's thread.
    /// </summary>
    protected internal virtual bool OnMessageReceived(CefFrame frame, CefProcessMessage message)
    {
        if (InvokeRequired)
        {
            CefProcessMessage copy = message.Copy();
            BeginInvoke(new Action(() => HandleMessage(frame, copy)));
            return true;
        }

        HandleMessage(frame, message);
        return true;
    }

    private void HandleMessage(CefFrame frame, CefProcessMessage message)
    {
        switch (message.Name)
        {
            case CefMessages.EvalJSString:
            {
                // The id is the first argument of a single script's reply and the last of several.
                string guid = message.Arguments.Count > 0 ? message.Arguments.GetString(0) : null;
                if (guid == null || !guid.StartsWith(CefMessagesConstants.Guid))
                {
                    guid = message.Arguments.Count > 0 && message.Arguments.GetValueType(message.Arguments.Count - 1) == CefValueType.String ? message.Arguments.GetString(message.Arguments.Count - 1) : null;
                }
                Action<CefProcessMessage> callback = null;

                lock (evaluationCallbacks)
                {
                    if (guid != null && evaluationCallbacks.TryGetValue(guid, out callback))
                    {
                        evaluationCallbacks.Remove(guid);
                    }
                }

                callback?.Invoke(message);
                return;
            }

            case CefMessages.ExecuteJavaScript:
                return;

            case CefMessages.FunctionCallback:
            {
                string name = message.Arguments.Count > 0 ? message.Arguments.GetString(0) : null;

                if (name != null && messageDelegates.TryGetValue(name, out var handler))
                {
                    handler(message, frame);
                    return;
                }

                break;
            }

            case "ContextCreated":
                foreach (KeyValuePair<string, string[]> function in registeredFunctions)
                {
                    SendRegisterFunction(frame, function.Key, function.Value);
                }

                OnBeforeDocumentChanged(DocumentChangeType.DocumentCreated, frame);
                RaiseDocumentChange(DocumentChangeType.DocumentCreated, frame);
                return;

            case "UncaughtJSException":
                if (!IgnoreJSExceptions)
                {
                    CefExceptions.OnExceptionOccurred(new JavaScriptException(
                        message.Arguments.GetString(0), message.Arguments.GetString(1), message.Arguments.GetString(4)));
                }

                return;
        }

        if (messageDelegates.TryGetValue(message.Name, out var namedHandler))
        {
            namedHandler(message, frame);
            return;
        }

        ProcessMessageReceived?.Invoke(message);
    }

    private void RaiseDocumentChange(DocumentChangeType changeType, CefFrame frame)
    {
        OnDocumentChange(new DocumentChangeEventArgs(changeType, frame));
    }

    private static void SendRegisterFunction(CefFrame frame, string name, string[] arguments)
    {
        using var message = CefProcessMessage.Create(CefMessages.RegisterFunctionHandler);
        message.Arguments.SetString(0, name);

        for (int i = 0; i < arguments.Length; i++)
        {
            message.Arguments.SetString(i + 1, arguments[i]);
        }

        frame.SendProcessMessage(CefProcessId.Renderer, message);
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        var e = new KeyEventArgs(keyData);
        ProcessCommandKeys?.Invoke(this, e);
        return e.Handled || base.ProcessCmdKey(ref msg, keyData);
    }

    private void WithMainFrame(Action<CefFrame> action)
    {
        CefFrame frame = GetMainFrame();

        if (frame == null)
        {
            lock (pendingFrameActions)
            {
                pendingFrameActions.Add(action);
            }

            return;
        }

        action(frame);
    }

    private void RunPendingFrameActions()
    {
        CefFrame frame = GetMainFrame();

        if (frame == null)
        {
            return;
        }

        List<Action<CefFrame>> actions;

        lock (pendingFrameActions)
        {
            actions = new List<Action<CefFrame>>(pendingFrameActions);
            pendingFrameActions.Clear();
        }

        foreach (Action<CefFrame> action in actions)
        {
            action(frame);
        }
    }

    private static string ToJavaScriptString(string value)
    {
        StringBuilder sb = new("\"");

        foreach (char c in value ?? string.Empty)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                case '\u2028': sb.Append("\\u2028"); break;
                case '\u2029': sb.Append("\\u2029"); break;
                default:
                    if (c < ' ' || c == '<')
                    {
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        sb.Append(c);
                    }

                    break;
            }
        }

        return sb.Append('"').ToString();
    }
}
