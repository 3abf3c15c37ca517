using InternetProtocol;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Themes;
using RenriVel.HtmlConversion;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using static RenriVel.Program;
using RenriVel.Settings;
using RenriVel.Streams;
using RenriVel.UI.Mail;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Threading;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace RenriVel.UI.Controls
{
    public class controlMessageEditor : ControlHtmlEditorWithAI
    {
        /// <summary>
        /// Selects which MailCssType ResetCss appends after a load. None matches no branch there,
        /// so nothing is appended, and Shared_CacheUpdated also does nothing while it is None.
        /// </summary>
        public enum CssAppendType
        {
            None,
            All,
            Internal,
            AllWithColor,
            InternalWithColor,
            Composer,
            /// <summary>
            /// For a document with style sheets of its own: the full mail style sheet is appended
            /// after them, so that its rules win.
            /// </summary>
            CssOverrideHTMLStyles,
            /// <summary>
            /// For a document without style sheets of its own: the internal mail style sheet is
            /// added to give it the editor's look.
            /// </summary>
            AddCssIfMissing
        }

        /// <summary>
        /// Raised when the zoom of the editor's browser changes.
        /// </summary>
        public event EventHandler<EventArgs> ZoomChanged
        {
            add { WebBrowser.ZoomChanged += value; }
            remove { WebBrowser.ZoomChanged -= value; }
        }

        /// <summary>
        /// Whether images from local files (file: addresses) are shown; off, they are not loaded.
        /// </summary>
        [DefaultValue(false)]
        public bool AllowLocalImages { get; set; }

        /// <summary>
        /// When true, OnEmoticonInsert inserts the emoticon as image HTML; when false, it inserts
        /// its HTML-escaped text.
        /// </summary>
        [DefaultValue(true)]
        public bool UseImageEmoticons
        {
            get { return useImageEmoticons; }
            set { useImageEmoticons = value; }
        }

        /// <summary>
        /// The id of the currently registered message; null before any load and after the base-URL
        /// overload of LoadDocument.
        /// </summary>
        [Browsable(false)]
        public string MessageId
        {
            get { return GetResourceLoadState().MessageId; }
        }

        /// <summary>
        /// Read only in OnLoad, where it decides whether MailCss.SendCssId joins the cleanup set or
        /// the non-cleanup set, so changing it later has no effect on that choice.
        /// </summary>
        [DefaultValue(false)]
        public bool CleanupAllStyles
        {
            get { return cleanupAllStyles; }
            set { cleanupAllStyles = value; }
        }

        [DefaultValue(false)]
        public bool TextBoxMode
        {
            get { return textBoxMode; }
            set
            {
                // Colors are only reapplied when the value actually changes.
                if (textBoxMode != value)
                {
                    textBoxMode = value;
                    UpdateBackgound(value);
                }
            }
        }

        /// <summary>
        /// Holds what resource loading needs for one loaded document: an immutable message id plus
        /// frame URLs learned while loading. The mutable parts use a ConcurrentDictionary and
        /// Volatile reads and writes, so the state can be read and updated from different threads.
        /// </summary>
        internal sealed class ResourceLoadState
        {
            /// <summary>
            /// Has no id and no URL. ResolveResourceBaseUrl calls RememberFrameUrl only when an id
            /// is present, so resolving never writes into this shared instance.
            /// </summary>
            public static readonly ResourceLoadState Empty = new(null, null);
            /// <summary>
            /// Maps a frame identifier to the last compose URL remembered for that frame.
            /// </summary>
            private readonly ConcurrentDictionary<string, string> loadingFrameUrlMap = new();
            /// <summary>
            /// The most recently remembered URL of any frame, starting as the URL the document was
            /// loaded with.
            /// </summary>
            private string? loadingFrameUrl;

            private ResourceLoadState(string? messageId, string? loadingFrameUrl)
            {
                MessageId = messageId;
                this.loadingFrameUrl = loadingFrameUrl;
            }

            public string? MessageId { get; }

            public string? LoadingFrameUrl => Volatile.Read(ref loadingFrameUrl);

            public static ResourceLoadState FromCompose(string messageId, string loadingFrameUrl)
            {
                return new ResourceLoadState(messageId, loadingFrameUrl);
            }

            public static ResourceLoadState FromBaseUrl(string baseUrl)
            {
                return new ResourceLoadState(null, baseUrl);
            }

            /// <summary>
            /// A later call for the same frame overwrites its entry. A null or empty identifier
            /// only updates the fallback loadingFrameUrl, which every call updates.
            /// </summary>
            public void RememberFrameUrl(string? frameIdentifier, string frameUrl)
            {
                if (!string.IsNullOrEmpty(frameIdentifier))
                {
                    loadingFrameUrlMap[frameIdentifier!] = frameUrl;
                }

                Volatile.Write(ref loadingFrameUrl, frameUrl);
            }

            /// <summary>
            /// Also returns false when an entry exists but holds an empty URL.
            /// </summary>
            public bool TryGetFrameUrl(string? frameIdentifier, [NotNullWhen(true)] out string? frameUrl)
            {
                if (!string.IsNullOrEmpty(frameIdentifier)
                    && loadingFrameUrlMap.TryGetValue(frameIdentifier!, out var mappedFrameUrl)
                    && !string.IsNullOrEmpty(mappedFrameUrl))
                {
                    frameUrl = mappedFrameUrl;
                    return true;
                }

                frameUrl = null;
                return false;
            }

            internal string? ResolveResourceBaseUrl(string frameUrl, string? frameIdentifier, string firstPartyForCookies,
                string requestUrl)
            {
                var messageId = MessageId;

                // Base-URL mode: prefer a real frame URL, then the first-party-for-cookies URL,
                // then the load URL. Failing all three, the frame URL is returned as given, even
                // if empty or about:blank.
                if (messageId is null)
                {
                    if (!string.IsNullOrEmpty(frameUrl) && frameUrl != "about:blank")
                    {
                        return frameUrl;
                    }

                    if (!string.IsNullOrEmpty(firstPartyForCookies))
                    {
                        return firstPartyForCookies;
                    }

                    var fallbackFrameUrl = LoadingFrameUrl;

                    if (!string.IsNullOrEmpty(fallbackFrameUrl))
                    {
                        return fallbackFrameUrl;
                    }

                    return frameUrl;
                }

                // Compose mode: a URL under the current message's prefix wins first. The frame's
                // remembered URL comes next, then the last loading URL, and only then the generic
                // frame or cookie URLs.
                if (IsCurrentComposeUrl(frameUrl, messageId))
                {
                    return frameUrl;
                }

                if (IsCurrentComposeUrl(requestUrl, messageId))
                {
                    RememberFrameUrl(frameIdentifier, requestUrl);
                    return requestUrl;
                }

                if (IsCurrentComposeUrl(firstPartyForCookies, messageId))
                {
                    return firstPartyForCookies;
                }

                if (TryGetFrameUrl(frameIdentifier, out var childFrameUrl))
                {
                    return childFrameUrl;
                }

                var loadingUrl = LoadingFrameUrl;

                if (!string.IsNullOrEmpty(loadingUrl))
                {
                    return loadingUrl;
                }

                if (!string.IsNullOrEmpty(frameUrl) && frameUrl != "about:blank")
                {
                    return frameUrl;
                }

                if (!string.IsNullOrEmpty(firstPartyForCookies))
                {
                    return firstPartyForCookies;
                }

                return frameUrl;
            }

            /// <summary>
            /// Case-insensitive prefix test; a null or empty URL or id never matches.
            /// </summary>
            private static bool IsCurrentComposeUrl(string? url, string messageId)
            {
                return !string.IsNullOrEmpty(url)
                    && !string.IsNullOrEmpty(messageId)
                    && url.StartsWith("msg://dummy_compose/" + messageId, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Makes cid: image references absolute against the given base URL. Used when copying, so
        /// the copied HTML no longer holds bare cid: references.
        /// </summary>
        private class HtmlImageCidRewriterHandler : HtmlImageRewriterHandler
        {
            private string baseUrl;

            public HtmlImageCidRewriterHandler(string baseUrl)
            {
                this.baseUrl = baseUrl;
            }

            protected override bool OnProcessImage(string url, Size size, out string newUrl)
            {
                if (url.StartsWith("cid:") && !MsgProtocol.IsActiveContent(url))
                {
                    // A null result from CreateAbsoluteUrl becomes an empty string, and the image
                    // is still reported as rewritten.
                    newUrl = MsgProtocol.CreateAbsoluteUrl(baseUrl, url) ?? string.Empty;
                    return true;
                }

                // Other URLs, including cid: URLs that MsgProtocol.IsActiveContent flags, are left
                // as they are.
                newUrl = url;
                return false;
            }
        }

        private RenriVel.Mail.IMail currentMail;
        private IContainer components;
        /// <summary>
        /// The CSS kind appended after each load and re-appended on color cache updates.
        /// </summary>
        private CssAppendType resetCssType = CssAppendType.None;
        /// <summary>
        /// Set once CSS has been appended for the current load; cleared by LoadStarted and by every
        /// LoadDocument overload.
        /// </summary>
        private bool cssApplied;
        private bool useImageEmoticons = true;
        /// <summary>
        /// Style ids that belong to the editor itself; stays empty until OnLoad fills it.
        /// </summary>
        private string[] internalCssStyles = Array.Empty<string>();
        private bool cleanupAllStyles = false;
        private bool textBoxMode = false;
        /// <summary>
        /// Replaced only through ReplaceResourceLoadState and read through GetResourceLoadState.
        /// </summary>
        private ResourceLoadState resourceLoadState = ResourceLoadState.Empty;

        public controlMessageEditor()
        {
            InitializeComponent();
            WebBrowser.DocumentChange += WebBrowser_DocumentChange;
            WebBrowser.LoadStarted += WebBrowser_LoadStarted;
            WebBrowser.CopyNeeded += WebBrowser_CopyNeeded;
            WebBrowser.BeforeResourceLoad += WebBrowser_BeforeResourceLoad;
            WebBrowser.ResourceHandler += WebBrowser_ResourceHandler;

            // The shared static events are only subscribed at run time. Dispose unsubscribes them
            // whether or not disposing is true.
            if (!UIUtils.DesignMode)
            {
                ColorCache.Shared.CacheUpdated += Shared_CacheUpdated;
                ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;

                WebBrowser.DefaultBackColor = ThemeManager.Instance.GetActiveTheme(this).MailBackground;
            }
        }

        [MemberNotNull(nameof(components))]
        private void InitializeComponent()
        {
            components = new Container();

            SuspendLayout();
            Name = "controlMessageEditor";
            ResumeLayout(false);
            PerformLayout();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The list depends on UseAI at load time; the AI style ids are only included when it
            // is on.
            internalCssStyles =
                UseAI
                ? new string?[]
                {
                    MailCss.InternalCssId, WebBrowser.TableDesignStyleName, WebBrowser.TransparentSelectionStyleName,
                    AIStyleName, AIThemeStyleName
                }
                : new string?[]
                {
                    MailCss.InternalCssId, WebBrowser.TableDesignStyleName, WebBrowser.TransparentSelectionStyleName
                };

            // These ids are marked for cleanup. During text-change cleanup in
            // WebBrowser_DocumentChange they are briefly placed in the non-cleanup set as well.
            foreach (var internalCssStyle in internalCssStyles)
            {
                WebBrowser.CustomCleanupCssIds.Add(internalCssStyle);
            }

            if (cleanupAllStyles)
            {
                WebBrowser.CustomCleanupCssIds.Add(MailCss.SendCssId);
            }
            else
            {
                WebBrowser.CustomNonCleanupCssIds.Add(MailCss.SendCssId);
            }
        }

        protected override void Dispose(bool disposing)
        {
            ColorCache.Shared.CacheUpdated -= Shared_CacheUpdated;
            ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;

            if (disposing && components != null)
            {
                WebBrowser.DocumentChange -= WebBrowser_DocumentChange;
                WebBrowser.LoadStarted -= WebBrowser_LoadStarted;
                WebBrowser.CopyNeeded -= WebBrowser_CopyNeeded;
                WebBrowser.BeforeResourceLoad -= WebBrowser_BeforeResourceLoad;
                WebBrowser.ResourceHandler -= WebBrowser_ResourceHandler;
                components.Dispose();
            }

            // Swaps in Empty and drops the last registered message from MsgProtocol, so no
            // registration outlives the control.
            RemoveMessage(ReplaceResourceLoadState(ResourceLoadState.Empty));
            base.Dispose(disposing);
        }

        protected override void OnEmoticonInsert(object sender, EmoticonInsertEventArgs e)
        {
            if (useImageEmoticons)
            {
                // Only the first string representation of the emoticon is used, so at least one
                // must exist.
                e.InsertText =
                    Program.EmoticonManager.ReplaceStringEmoticonsWithImages(e.Emoticon.StringRepresentations[0],
                        this.GetScaleFactor(), WebBrowser.InsertImagesAsBase64Encoded);
            }
            else
            {
                e.InsertText = HtmlConversion.HtmlConversion.HtmlEscape(e.Emoticon.StringRepresentations[0]);
            }

            base.OnEmoticonInsert(sender, e);
        }

        public void LoadDocument(RenriVel.Mail.IMail mail)
        {
            LoadDocument(mail, CssAppendType.None);
        }

        public void LoadDocument(RenriVel.Mail.IMail mail, CssAppendType resetCssType)
        {
            currentMail = mail;

            // The mail is registered before the URL is built, because the URL embeds the returned
            // id.
            var id = MsgProtocol.AddMessage(currentMail);
            string url;

            // The setting chooses the plain-text view or the HTML view; both URLs carry the -nocss
            // suffix.
            if (Program.Settings.ReadInPlaintext)
            {
                url = "msg://dummy_compose/" + id + "/viewable-plain-nocss";
            }
            else
            {
                url = "msg://dummy_compose/" + id + "/viewable-nocss";
            }

            // The new state is swapped in before WebBrowser.Load. Resource callbacks for the new
            // URL then already see the new id, and the previous state's message is removed.
            var newState = ResourceLoadState.FromCompose(id, url);
            RemoveMessage(ReplaceResourceLoadState(newState));
            cssApplied = false;
            this.resetCssType = resetCssType;
            WebBrowser.Load(url);
        }

        public void LoadDocument(string html, bool sandbox = true)
        {
            LoadDocument(html, CssAppendType.None, sandbox);
        }

        public void LoadDocument(string html, CssAppendType resetCssType, bool sandbox = true)
        {
            var stream = new ScatteredMemoryStream();

            // UTF-8 without a byte-order mark; leaveOpen keeps the stream usable after writing,
            // and Flush pushes the buffered text into it.
            var writer = new StreamWriter(stream, new System.Text.UTF8Encoding(false), 1024, true);
            writer.Write(html);
            writer.Flush();

            // Rewound so that the stream is at the start of the HTML when it is handed on.
            stream.Position = 0;

            LoadDocument(stream, resetCssType, sandbox);
        }

        public void LoadDocument(ScatteredMemoryStream html, CssAppendType resetCssType, bool sandbox = true)
        {
            cssApplied = false;
            this.resetCssType = resetCssType;

            // Registers the stream with MsgProtocol, passing sandbox through; the URL always uses
            // the HTML viewable-nocss form.
            var id = MsgProtocol.AddMessage(html, sandbox);
            var url = "msg://dummy_compose/" + id + "/viewable-nocss";
            var newState = ResourceLoadState.FromCompose(id, url);

            RemoveMessage(ReplaceResourceLoadState(newState));
            WebBrowser.Load(url);
        }

        /// <summary>
        /// No message is registered here; the HTML is loaded directly with baseUrl. The internal
        /// CSS is applied, and resource URLs resolve through the base-URL branch of
        /// ResourceLoadState.
        /// </summary>
        public void LoadDocument(string html, string baseUrl)
        {
            cssApplied = false;
            resetCssType = CssAppendType.Internal;
            var newState = ResourceLoadState.FromBaseUrl(baseUrl);
            // Any message from an earlier load is still removed from MsgProtocol.
            RemoveMessage(ReplaceResourceLoadState(newState));
            WebBrowser.Load(html, baseUrl);
        }

        public void ResetCss()
        {
            ResetCss(CssAppendType.All);
        }

        /// <summary>
        /// CssOverrideHTMLStyles appends the same sheet as All, and AddCssIfMissing the same as
        /// Internal. None, or any other value, appends nothing.
        /// </summary>
        public void ResetCss(CssAppendType type)
        {
            if (type == CssAppendType.All)
            {
                MailCss.AppendCss(WebBrowser, MailCssType.All);
            }
            else if (type == CssAppendType.Composer)
            {
                MailCss.AppendCss(WebBrowser, MailCssType.Compose);
            }
            else if (type == CssAppendType.AllWithColor)
            {
                MailCss.AppendCss(WebBrowser, MailCssType.AllWithColor);
            }
            else if (type == CssAppendType.Internal)
            {
                MailCss.AppendCss(WebBrowser, MailCssType.Internal);
            }
            else if (type == CssAppendType.InternalWithColor)
            {
                MailCss.AppendCss(WebBrowser, MailCssType.InternalWithColor);
            }
            else if (type == CssAppendType.CssOverrideHTMLStyles)
            {
                MailCss.AppendCss(WebBrowser, MailCssType.All);
            }
            else if (type == CssAppendType.AddCssIfMissing)
            {
                MailCss.AppendCss(WebBrowser, MailCssType.Internal);
            }
        }

        protected override RenriVel.UI.Mail.ImageHandlers.IImageHandler? GetImageHandler(string uri)
        {
            var url = uri;

            // Local file images are refused by returning no handler; this test ignores case.
            if (!AllowLocalImages && uri.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            if (uri.StartsWith("cid:"))
            {
                // cid: references are resolved against the main frame's current URL, the
                // registered message's address.
                url = InternetProtocol.MsgProtocol.CreateAbsoluteUrl(
                    WebBrowser.Browser.GetMainFrame().EnsureNotNull().Url, uri);
            }

            return base.GetImageHandler(url);
        }

        /// <summary>
        /// Rewrites cid: images in the copied HTML to absolute URLs. When the copy names a single
        /// image source, it also loads that image into e.Image.
        /// </summary>
        private void WebBrowser_CopyNeeded(object? sender, CopyNeededEventArgs e)
        {
            using (var htmlRewriter = new HtmlRewriter(e.Html))
            {
                htmlRewriter.Rewrite(new HtmlImageCidRewriterHandler(
                    WebBrowser.Browser.GetMainFrame().EnsureNotNull().Url));

                e.Html = htmlRewriter.GetRewrittenHtml();

                if (!e.ImageSrc.IsNullOrEmpty())
                {
                    var handler = GetImageHandler(e.ImageSrc);

                    if (handler != null)
                    {
                        try
                        {
                            var stream = handler.GetDataStream();

                            if (stream != null)
                            {
                                try
                                {
                                    var image = Image.FromStream(stream);

                                    // Any failure to open or decode the image is swallowed,
                                    // leaving e.Image unset.
                                    e.Image = image;
                                }
                                catch
                                {
                                }
                                finally
                                {
                                    // The stream is handed back to the handler that produced it,
                                    // whether or not decoding succeeded.
                                    handler.CloseDataStream(stream);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        private void WebBrowser_LoadStarted(object? sender, LoadStartEventArgs e)
        {
            // A new page starts without the mail CSS, so the next non-insert document change must
            // append it again.
            cssApplied = false;
        }

        internal ResourceLoadState GetResourceLoadState()
        {
            return Volatile.Read(ref resourceLoadState);
        }

        private ResourceLoadState ReplaceResourceLoadState(ResourceLoadState newState)
        {
            // Returns the previous state so that the caller can remove that state's message.
            return Interlocked.Exchange(ref resourceLoadState, newState);
        }

        private static void RemoveMessage(ResourceLoadState state)
        {
            // Empty and base-URL states carry no id, so nothing is removed for them.
            var messageId = state.MessageId;

            if (messageId != null)
            {
                MsgProtocol.RemoveMessage(messageId);
            }
        }

        private void WebBrowser_DocumentChange(object sender, CefWebBrowserEx.DocumentChangeEventArgs e)
        {
            // The first change of any kind other than Insert appends the CSS for this load. The
            // call sits between SuspendModifyEvents and ResumeModifyEvents on the frame that
            // changed.
            if (e.ChangeType != CefWebBrowserEx.DocumentChangeType.Insert)
            {
                if (!cssApplied)
                {
                    WebBrowser.SuspendModifyEvents(e.Frame);
                    ResetCss(resetCssType);
                    WebBrowser.ResumeModifyEvents(e.Frame);
                    cssApplied = true;
                }
            }

            // On text changes, CleanupStyles runs while the editor's own style ids are protected.
            // The protection is removed afterwards, so they stay in the cleanup set for other
            // cleanups.
            if (e.ChangeType == CefWebBrowserEx.DocumentChangeType.TextChange)
            {
                WebBrowser.SuspendModifyEvents(e.Frame);

                foreach (var internalCssStyle in internalCssStyles)
                {
                    WebBrowser.CustomNonCleanupCssIds.Add(internalCssStyle);
                }

                WebBrowser.CleanupStyles();

                foreach (var internalCssStyle in internalCssStyles)
                {
                    WebBrowser.CustomNonCleanupCssIds.Remove(internalCssStyle);
                }

                WebBrowser.ResumeModifyEvents(e.Frame);
            }
        }

        /// <summary>
        /// Serves the editor's page (msg://dummy_compose/ID/viewable-...), as LoadDocument registered it with
        /// MsgProtocol: the HTML document, or the message's body (its best part, plain when asked).
        /// </summary>
        private void WebBrowser_ResourceHandler(object? sender, ResourceHandlerEventArgs e)
        {
            var id = GetResourceLoadState().MessageId;
            // Only the current message's viewable URLs are handled; any other request leaves
            // e.Handler unset.
            if (id is null || !e.Request.Url.StartsWith("msg://dummy_compose/" + id + "/viewable", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // A registered HTML document takes precedence; otherwise the registered mail is shown
            // through its best display part.
            if (MsgProtocol.GetDocument(id) is { } html)
            {
                e.Handler = new ControlMessageDetail.ControlMessageDetail.MessageBodyHandler(html, "text/html", null);
            }
            else if (MsgProtocol.GetMessageInfo(id) is { } info)
            {
                // The plain variant is chosen when the requested URL contains viewable-plain, as
                // LoadDocument builds it when plain-text reading is set.
                var display = BaseCommonOperations.GetBestDisplayInformationWithoutStyles(info.View, e.Request.Url.Contains("viewable-plain"));
                using var content = display.ContentStream;
                e.Handler = new ControlMessageDetail.ControlMessageDetail.MessageBodyHandler(content, display.MediaType, display.CharSet);
            }
        }

        private void WebBrowser_BeforeResourceLoad(object? sender, ResourceLoadEventArgs e)
        {
            // The frame identifier is passed as a string so ResourceLoadState can key its
            // per-frame map on it.
            var baseUrl = GetResourceLoadState().ResolveResourceBaseUrl(
                e.Frame.Url,
                e.Frame.Identifier.ToString(),
                e.Request.FirstPartyForCookies,
                e.Request.Url);

            if (!string.IsNullOrEmpty(baseUrl))
            {
                var absolute = InternetProtocol.MsgProtocol.CreateAbsoluteUrl(baseUrl, e.Request.Url);

                // The request is only changed when resolving produced a different, non-null URL.
                if (absolute != null && absolute != e.Request.Url)
                {
                    e.Request.SetUrl(absolute);
                }
            }
        }

        /// <summary>
        /// When the shared colors change, both mail style sheets are removed and the current CSS
        /// kind is appended again. This is skipped when no CSS kind is set or there is no browser
        /// main frame.
        /// </summary>
        private void Shared_CacheUpdated(object sender, EventArgs e)
        {
            if (resetCssType == CssAppendType.None)
            {
                return;
            }

            var mainFrame = WebBrowser.Browser?.GetMainFrame();

            if (mainFrame is null)
            {
                return;
            }

            WebBrowser.SuspendModifyEvents(mainFrame);
            WebBrowser.RemoveStyleWithTitle(MailCss.InternalCssId);
            WebBrowser.RemoveStyleWithTitle(MailCss.SendCssId);
            ResetCss(resetCssType);
            WebBrowser.ResumeModifyEvents(mainFrame);
        }

        private void ThemeManager_ThemeChanged(object? sender, EventArgs e)
        {
            // Only text box mode is refreshed here.
            if (TextBoxMode)
            {
                UpdateBackgound(TextBoxMode);
            }
        }

        private void UpdateBackgound(bool textBoxMode)
        {
            var theme = ThemeManager.Instance.GetActiveTheme(this);
            // Text box mode uses the theme's text box colors; otherwise the mail colors. The
            // browser's default background is kept in step with the control.
            var back = textBoxMode ? theme.TextBoxBackground : theme.MailBackground;
            var fore = textBoxMode ? theme.TextBoxForeground : theme.MailForeground;

            BackColor = back;
            ForeColor = fore;
            WebBrowser.DefaultBackColor = back;
        }
    }
}
