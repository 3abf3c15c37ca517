using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenriVel.UI.MailDetail;
using Xilium.CefGlue;
using Stringling = RenriVel.HtmlConversion.HtmlConversion;

namespace RenriVel.UI.Controls.ControlMessageDetail
{
    /// <summary>
    /// The messages the detail shows: each is registered under the message id its frame is
    /// loaded from (msg://&lt;messageId&gt;/...).
    /// </summary>
    public partial class ControlMessageDetail
    {
        /// <summary>The shown messages by their message id.</summary>
        private readonly Dictionary<string, CommonMessageDisplayInfo> displayedMessages = new Dictionary<string, CommonMessageDisplayInfo>();

        protected IReadOnlyDictionary<string, CommonMessageDisplayInfo> DisplayedMessages => displayedMessages;

        /// <summary>Whether the detail shows whole conversations rather than single messages.</summary>
        public bool UseConversations { get; set; }

        /// <summary>Whether the detail stands in its own window (not in the main window's preview).</summary>
        public bool IsSeparateWindow { get; set; }

        private bool autoMarkAsRead = true;

        /// <summary>Whether a shown message is marked as read (when the settings ask for it).</summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool AutoMarkAsRead
        {
            get => autoMarkAsRead;
            set => autoMarkAsRead = value;
        }

        /// <summary>Whether the host lets the detail mark messages as read just now.</summary>
        public bool AllowAutoMarkAsRead { get; set; } = true;

        /// <summary>Raised after the zoom of the shown page changed.</summary>
        public event EventHandler? ZoomChanged;

        /// <summary>Zoom of the shown page in percent.</summary>
        public int Zoom
        {
            get => webBrowser.Zoom;
            set => webBrowser.Zoom = value;
        }

        private int defaultZoom = 100;

        /// <summary>Zoom in percent the page is shown at and that ZoomReset goes back to.</summary>
        [System.ComponentModel.DefaultValue(100)]
        public int DefaultZoom
        {
            get => defaultZoom;
            set
            {
                defaultZoom = value;
                webBrowser.Zoom = value;
            }
        }

        /// <summary>Where the message header is shown.</summary>
        public MessageHeaderLocation HeaderLocation
        {
            get => messageHeaderLocation;
            set => messageHeaderLocation = value;
        }

        /// <summary>Guards the list of shown messages while it is rebuilt.</summary>
        protected readonly System.Threading.Lock refreshLock = new System.Threading.Lock();

        /// <summary>The ids of the attachments selected in the page.</summary>
        private string[] selectedAttachmentIDs = new string[0];

        /// <summary>The shown mails waiting to be marked as read, with the time they were shown.</summary>
        private readonly Dictionary<CommonMessageDisplayInfo, DateTime> mailsToMarkAsRead = new Dictionary<CommonMessageDisplayInfo, DateTime>();

        /// <summary>The link whose phishing warning is pending; empty when none.</summary>
        private string antiphishingShowWarningUrl = string.Empty;

        /// <summary>The address each frame is loading, by frame id, while a load is redirected.</summary>
        private readonly Dictionary<long, string> loadingFrameUrlMap = new Dictionary<long, string>();

        /// <summary>Whether the shown messages are read-only (no changes from the detail).</summary>
        public bool ReadOnly { get; set; }

        /// <summary>Whether the newest message of a conversation stands on top.</summary>
        public bool LatestOnTop { get; set; }

        public CommonMessageDisplayInfo CurrentMessageInfo => currentMessageInfo;

        public List<CommonMessageDisplayInfo> GetCurrentMessages()
        {
            return displayedMessages.Values.ToList();
        }

        /// <summary>The message id a shown message is registered under; null when it is not shown.</summary>
        public string FindMessageIdByInfo(CommonMessageDisplayInfo messageInfo)
        {
            return displayedMessages.FirstOrDefault(kv => kv.Value.Equals(messageInfo)).Key;
        }

        public (int oldest, int latest) GetDynamicMessageLoadingCounts()
        {
            return (dynamicLoadingExtraOldestCount, dynamicLoadingExtraLatestCount);
        }

        /// <summary>The shown mail registered under <paramref name="messageId"/>.</summary>
        protected bool tryGetMail(string? messageId, out MailDisplayInfo? mail)
        {
            mail = messageId != null && displayedMessages.TryGetValue(messageId, out var info) ? info as MailDisplayInfo : null;
            return mail != null;
        }

        /// <summary>The frame showing the message registered under <paramref name="messageId"/>.</summary>
        internal CefFrame? getFrameByMessageId(string messageId)
        {
            foreach (long id in webBrowser.Browser.GetFrameIdentifiers())
            {
                CefFrame frame = webBrowser.Browser.GetFrame(id);
                if (frame != null && CommonMailDetailUtils.GetMessageIdFromUrl(frame.Url) == messageId)
                    return frame;
            }
            return null;
        }

        /// <summary>Runs script in the page; the call returns at once.</summary>
        public Task ExecuteJS(string js)
        {
            webBrowser.ExecuteJavaScript(js);
            return Task.CompletedTask;
        }

        /// <summary>Runs script in the page once its own script has loaded (else not at all).</summary>
        protected void ExecuteJavaScriptWithTest(string js)
        {
            webBrowser.ExecuteJavaScript("if (typeof(isLoaded) !== 'undefined') {" + js + "}");
        }

        /// <summary>Runs script in <paramref name="frame"/> once the page's own script has loaded (else not at all).</summary>
        protected void ExecuteJavaScriptWithTest(string js, CefFrame frame)
        {
            webBrowser.ExecuteJavaScript("if (typeof(isLoaded) !== 'undefined') {" + js + "}", frame);
        }

        /// <summary>
        /// Runs script in the page, which must have loaded its own script by now; when it has not,
        /// the script is skipped and the page's console reports the failed assertion.
        /// </summary>
        protected void ExecuteJavaScriptWithTestAssert(string js)
        {
            webBrowser.ExecuteJavaScript("if (typeof(isLoaded) !== 'undefined') {" + js + "} else { console.assert(false, 'ExecuteJavaScriptWithTestAssert: page not loaded'); }");
        }

        /// <summary>
        /// Runs <paramref name="action"/> now when the page is loaded, else once its main frame has
        /// finished loading (on the UI thread).
        /// </summary>
        protected void ExecuteJavaScriptAfterLoad(Action action)
        {
            if (webBrowser.Browser == null || !webBrowser.Browser.IsLoading)
            {
                action();
                return;
            }

            EventHandler<Xilium.CefGlue.WindowsForms.LoadEndEventArgs>? handler = null;
            handler = (sender, e) =>
            {
                if (e.Frame == null || !e.Frame.IsMain)
                    return;
                webBrowser.LoadEnd -= handler;
                RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this, action);
            };
            webBrowser.LoadEnd += handler;
        }

        /// <summary>The pieces of the notice banners' markup.</summary>
        internal static class Submodel
        {
            /// <summary>A link of a banner to an "info:" target; the text is HTML-escaped.</summary>
            public static void appendLink(StringBuilder html, bool compact, string href, string text)
            {
                html.Append("<a class='").Append(compact ? "info_link info_link_compact" : "info_link")
                    .Append("' href='").Append(href).Append("'>");
                Stringling.AppendAsHtmlEscapedString(html, text);
                html.Append("</a>");
            }

            /// <summary>
            /// A banner sentence: the format's text HTML-escaped, its {0}, {1}... replaced by the
            /// arguments in turn: a string is markup put in as it is, an (href, text) pair a link.
            /// </summary>
            public static void writeHtmlStringWithLink(StringBuilder html, bool compact, string format, params object[] arguments)
            {
                int position = 0;
                while (position < format.Length)
                {
                    int open = format.IndexOf('{', position);
                    int close = open < 0 ? -1 : format.IndexOf('}', open);
                    if (open < 0 || close < 0 || !int.TryParse(format.Substring(open + 1, close - open - 1), out int index)
                        || index < 0 || index >= arguments.Length)
                    {
                        Stringling.AppendAsHtmlEscapedString(html, format.Substring(position));
                        break;
                    }

                    Stringling.AppendAsHtmlEscapedString(html, format.Substring(position, open - position));
                    if (arguments[index] is ValueTuple<string, string> link)
                        appendLink(html, compact, link.Item1, link.Item2);
                    else
                        html.Append(arguments[index]);
                    position = close + 1;
                }
            }
        }
    }
}
