using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Mail;
using Xilium.CefGlue;
using RenriVel.HtmlOperations;
using RenriVel.UI.MailDetail;

namespace RenriVel.UI.Controls.ControlMessageDetail
{
    /// <summary>
    /// The page of the detail: the messages it was given, and the page showing them. Each shown
    /// message gets a block with its header and a frame loaded from msg://&lt;messageId&gt;/, and is
    /// registered under that id. With dynamic loading only the latest MAX_MESSAGES_COUNT are put in
    /// first; the page asks for the others when scrolled to them (OnNeedLoadMessages).
    /// </summary>
    public partial class ControlMessageDetail
    {
        /// <summary>Every message the detail was given, in their order.</summary>
        private List<CommonMessageDisplayInfo> allMessages = new List<CommonMessageDisplayInfo>();

        /// <summary>Raised when the page's browser was created again (not at its first creation).</summary>
        public event EventHandler? BrowserHasBeenRecreated;

        /// <summary>How many times the page's browser was created.</summary>
        private int browserCreatedCount;

        /// <summary>
        /// The detail with its browser filling it, the header handlers of mails, history mails and
        /// chat messages, and the timer that marks shown messages as read.
        /// </summary>
        public ControlMessageDetail()
        {
            avatarManager = Program.AvatarManager;
            avatarCache = new MessageAvatarCache(new System.Drawing.Size(48, 48));
            mailHandler = new MailBehaviorHandler(this, avatarManager, avatarCache);
            historyMailHandler = new CommunicationHistoryMailBehaviorHandler(this, avatarManager, avatarCache);
            imHandler = new IMMessageBehaviorHandler(this, avatarManager, avatarCache);
            balloonManager = new RenriVel.UI.BalloonDetail.BalloonManager(this);
            timerMarkRead = new System.Windows.Forms.Timer();
            timerMarkRead.Tick += (sender, e) => proceedMarkAsRead();

            webBrowser = new CefWebBrowserEx { Dock = DockStyle.Fill };
            webBrowser.BrowserCreated += (sender, e) =>
            {
                if (++browserCreatedCount > 1)
                {
                    BrowserHasBeenRecreated?.Invoke(this, EventArgs.Empty);
                }
            };
            webBrowser.ResourceHandler += webBrowser_ResourceHandler;
            webBrowser.BeforeBrowse += webBrowser_BeforeBrowse;
            Controls.Add(webBrowser);
            // The header row above the page (derived views put their header controls in it) and the
            // progress bar shown over the page while a message loads.
            header = new controlHeader();
            tableLayout_Header = new RenriVel.Common.UI.Controls.TableLayoutPanelEx { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1 };
            progressBar = new ControlProgressBar();
            Controls.Add(tableLayout_Header);
            Controls.Add(progressBar);
            progressBar.BringToFront();
            UpdateMarkInterval();
        }

        /// <summary>
        /// Serves the frame of a shown message (msg://&lt;messageId&gt;/): the best body of the mail
        /// registered under that id.
        /// </summary>
        private void webBrowser_ResourceHandler(object? sender, ResourceHandlerEventArgs e)
        {
            string? messageId = CommonMailDetailUtils.GetMessageIdFromUrl(e.Request.Url);
            if (tryGetMail(messageId, out MailDisplayInfo? info) && ((InternetProtocol.IDisplayInformationSource)info!).TryGetDisplayInformation(out IDisplayInformation display))
            {
                using var content = display.ContentStream;
                e.Handler = new MessageBodyHandler(content, display.MediaType, display.CharSet);
            }
        }

        /// <summary>A message body or page as the browser reads it: its text in UTF-8, as its media type (the message
        /// detail's bodies, the editor's page).</summary>
        internal sealed class MessageBodyHandler : BaseProtocol
        {
            private readonly string mediaType;

            public MessageBodyHandler(Stream content, string mediaType, string? charSet)
            {
                this.mediaType = mediaType;
                var reader = new StreamReader(content, charSet is null ? Encoding.UTF8 : RenriVel.Mail.CharsetEncoding.GetEncoding(charSet));
                stream = new MemoryStream(Encoding.UTF8.GetBytes(reader.ReadToEnd()));
            }

            protected override bool ProcessRequest(Xilium.CefGlue.CefRequest request, Xilium.CefGlue.CefCallback callback)
            {
                callback.Continue();
                return true;
            }

            protected override void GetResponseHeaders(Xilium.CefGlue.CefResponse response, ref long responseLength, ref string redirectUrl)
            {
                responseLength = stream.Length;
                response.SetMimeType(mediaType);
                response.SetStatus(200);
                response.SetStatusText("OK");
            }
        }

        /// <summary>Whether the unread messages of a conversation are shown expanded.</summary>
        public bool ExpandUnread
        {
            get => expandUnread;
            set => expandUnread = value;
        }

        /// <summary>Whether only the latest messages are put in the page first, the others when scrolled to.</summary>
        public bool DynamicMessagesLoading
        {
            get => dynamicMessagesLoading;
            set => dynamicMessagesLoading = value;
        }

        /// <summary>Whether each message is shown with its header.</summary>
        public bool ShowHeader { get; set; } = true;

        /// <summary>Space in pixels right of each message header.</summary>
        public int HeaderRightPadding { get; set; }

        /// <summary>Whether the detail shows a contact's communication history.</summary>
        public bool ISCommunicationHistory { get; set; }

        /// <summary>Cancelled when the message shown under the id is replaced (initLoad, refresh).</summary>
        private readonly Dictionary<string, CancellationTokenSource> messageCancellations = new Dictionary<string, CancellationTokenSource>();

        /// <summary>Numbers the message ids of the page, so each shown message has its own.</summary>
        private int lastMessageNumber;

        /// <summary>The handler that renders the header of <paramref name="info"/> and handles its actions.</summary>
        internal IMessageBehaviorHandler? getBehaviorHandler(CommonMessageDisplayInfo info)
        {
            return info switch
            {
                IMMessageDisplayInfo => imHandler,
                CommunicationHistoryMailDisplayInfo => historyMailHandler,
                MailDisplayInfo => mailHandler,
                _ => null,
            };
        }

        /// <summary>The message the user works with in the detail (the current one); null when none.</summary>
        public CommonMessageDisplayInfo? GetFocusedMessage()
        {
            return currentMessageInfo;
        }

        /// <summary>Shows <paramref name="messages"/> in place of the messages shown so far.</summary>
        public void SetMessages(IEnumerable<CommonMessageDisplayInfo> messages)
        {
            allMessages = messages.ToList();
            refresh(true);
        }

        /// <summary>The first contact with <paramref name="address"/>; null when none.</summary>
        private ContactItem? findContact(MailAddress address)
        {
            return Program.AccountManager.FindContactByEmail(address.Address).FirstOrDefault();
        }

        /// <summary>
        /// The token that is cancelled when the message shown under <paramref name="messageId"/> is
        /// replaced; an already cancelled one when no message is shown under it.
        /// </summary>
        protected CancellationToken GetMessageCancellationToken(string messageId)
        {
            lock (refreshLock)
            {
                return messageCancellations.TryGetValue(messageId, out CancellationTokenSource? source) ? source.Token : new CancellationToken(true);
            }
        }

        /// <summary>Starts loading new content: the loads of the shown messages are cancelled.</summary>
        protected void initLoad()
        {
            lock (refreshLock)
            {
                foreach (CancellationTokenSource source in messageCancellations.Values)
                {
                    source.Cancel();
                }
                messageCancellations.Clear();
            }
            htmlLoaded = false;
        }

        /// <summary>
        /// Shows the messages again, each with the formatting chosen for it (its theme switch and
        /// translation are kept by message).
        /// </summary>
        public void ReloadMessageWithSavedFormatting() => refresh();

        /// <summary>Builds the page again from the messages given by <see cref="SetMessages"/>.</summary>
        protected void refresh(bool scrollToTop = false)
        {
            initLoad();
            lock (refreshLock)
            {
                displayedMessages.Clear();
            }

            int count = allMessages.Count;
            int shownCount = dynamicMessagesLoading ? Math.Min(count, MAX_MESSAGES_COUNT) : count;
            // The latest messages are shown first: at the top of the list when LatestOnTop, else at
            // its end; the rest wait on the other side.
            int first = LatestOnTop ? 0 : count - shownCount;
            dynamicLoadingExtraOldestCount = LatestOnTop ? 0 : first;
            dynamicLoadingExtraLatestCount = LatestOnTop ? count - shownCount : 0;

            StringBuilder sb = new StringBuilder();
            sb.Append("document.body.innerHTML = \"<div id='messages'></div>\"; var isLoaded = true; ");
            InsertMessagesInternal(allMessages.Skip(first).Take(shownCount), first, false, scrollToTop, sb);
            sb.AppendLine(ChangeDynamicMessageLoadingCount(0, 0));
            // The page is loaded anew as a blank page (the view shows the browser once its main frame has loaded; its
            // links and actions go through webBrowser_BeforeBrowse, which lets only msg: and top-level about: pages
            // load), then filled.
            string script = sb.ToString();
            webBrowser.Load("about:blank");
            ExecuteJavaScriptAfterLoad(() => webBrowser.ExecuteJavaScript(script));
        }

        /// <summary>
        /// Appends to <paramref name="sb"/> the script that puts <paramref name="messages"/> into the
        /// page, the first at <paramref name="position"/> of the list of all messages, and registers
        /// each under its new message id.
        /// </summary>
        protected void InsertMessagesInternal(IEnumerable<CommonMessageDisplayInfo> messages, int position, bool dynamicallyLoaded, bool scrollToTop, StringBuilder sb)
        {
            // The page holds the messages from dynamicLoadingExtraOldestCount on, so the index
            // among the page's blocks is the position less those not in the page; older ones go
            // to the top, in their order.
            int index = Math.Max(0, position - dynamicLoadingExtraOldestCount);
            foreach (CommonMessageDisplayInfo info in messages)
            {
                string messageId = "m" + (++lastMessageNumber).ToString(System.Globalization.CultureInfo.InvariantCulture);
                lock (refreshLock)
                {
                    displayedMessages[messageId] = info;
                    messageCancellations[messageId] = new CancellationTokenSource();
                }

                StringBuilder header = new StringBuilder();
                StringBuilder headerScript = new StringBuilder();
                if (ShowHeader)
                {
                    getBehaviorHandler(info)?.GetHtmlForMessageHeader(info, null, messageId, header, headerScript);
                }

                string html = (ShowHeader ? "<div class='message_header' style='padding-right: " + HeaderRightPadding.ToJS() + "px;'>" + header + "</div>" : string.Empty) + "<iframe class='message_frame' name='" + messageId
                    + "' src='msg://" + messageId + "/' style='width: 100%; border: 0;'></iframe>";
                sb.Append("(function(){var c=document.getElementById('messages')||document.body;var d=document.createElement('div');d.className='message';d.id='")
                    .Append(messageId).Append("';d.innerHTML='").Append(JsUtils.JavaScriptStringEncode(html))
                    .Append("';c.insertBefore(d,c.children[").Append(index).Append("]||null);})();");
                sb.AppendLine(headerScript.ToString());
                index++;
            }

            if (scrollToTop)
            {
                sb.AppendLine("window.scrollTo(0, 0);");
            }
        }

        /// <summary>
        /// Changes the counts of the messages not yet in the page by the given amounts, and gives
        /// the script that hands the new counts to the page.
        /// </summary>
        public string ChangeDynamicMessageLoadingCount(int oldestChange, int latestChange)
        {
            dynamicLoadingExtraOldestCount = Math.Max(0, dynamicLoadingExtraOldestCount + oldestChange);
            dynamicLoadingExtraLatestCount = Math.Max(0, dynamicLoadingExtraLatestCount + latestChange);
            return "window.dynamicLoadingExtraOldestCount = " + dynamicLoadingExtraOldestCount.ToJS()
                + "; window.dynamicLoadingExtraLatestCount = " + dynamicLoadingExtraLatestCount.ToJS() + ";";
        }

        /// <summary>
        /// Starts translating the mail shown in <paramref name="frame"/> from
        /// <paramref name="sourceLanguage"/> to <paramref name="targetLanguage"/>; false when the
        /// message has no body to translate. When the translation is done it is cached, shown in
        /// the frame in place of the body, and the page switches from "translating" to "translated".
        /// </summary>
        internal bool translateFrameContent(CefFrame frame, string sourceLanguage, string targetLanguage, string messageId)
        {
            if (!tryGetMail(messageId, out MailDisplayInfo? info) || !info!.TryGetDisplayInformation(out IDisplayInformation display))
            {
                return false;
            }

            info.DetectedLanguage = sourceLanguage;
            info.TranslationTargetLanguage = targetLanguage;
            _ = translateAsync(frame, info, display, messageId);
            return true;
        }

        private async Task translateAsync(CefFrame frame, MailDisplayInfo info, IDisplayInformation display, string messageId)
        {
            string encodedMessageId = JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId, false);
            Stream translatedStream;
            try
            {
                translatedStream = await Program.TranslateHelper.TranslateAsync(() => display.ContentStream, info.DetectedLanguage, info.TranslationTargetLanguage, CancellationToken.None).ConfigureAwait(false);
                info.Translation = MailTranslationsCache.Set(info.Mail.Envelope.MessageId!, display.IsPlain, info.DetectedLanguage, info.TranslationTargetLanguage, (RenriVel.Streams.ScatteredMemoryStream)translatedStream);
                info.Translation.Show = true;
            }
            catch (Exception ex)
            {
                Marshalling.SafeBeginInvoke(this, () =>
                {
                    ExecuteJavaScriptWithTest($"hideAdditionalInfo('{encodedMessageId}', 'info_translating'); showAdditionalInfo('{encodedMessageId}', 'info_translate');");
                    RenriVel.Common.UI.MessageBox.Show(this.GetDialogOwner(), ex.Message, Resources.UI.Controls_base.MessageTranslationFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                });
                return;
            }

            // The frame is loaded again so it shows the translation (TryGetDisplayInformation).
            Marshalling.SafeBeginInvoke(this, () =>
            {
                info.IsTranslated = true;
                frame.LoadUrl(frame.Url);
                ExecuteJavaScriptWithTest($"hideAdditionalInfo('{encodedMessageId}', 'info_translating'); showAdditionalInfo('{encodedMessageId}', 'info_translated');");
            });
        }

        /// <summary>Number of messages loaded per step when more are fetched.</summary>
        public int ChunkSize => MAX_MESSAGES_COUNT;

        /// <summary>The most unread messages the page holds at once.</summary>
        public int MaxUnreadMessagesCount => MAX_MESSAGES_COUNT;

        /// <summary>Puts <paramref name="info"/> at <paramref name="index"/> of the messages; gives the script that shows it.</summary>
        public Task<string> InsertMessage(CommonMessageDisplayInfo info, int index)
        {
            index = Math.Max(0, Math.Min(index, allMessages.Count));
            allMessages.Insert(index, info);
            StringBuilder sb = new StringBuilder();
            InsertMessagesInternal(new[] { info }, index, true, false, sb);
            return Task.FromResult(sb.ToString());
        }

        /// <summary>Takes <paramref name="message"/> out of the messages; gives the script that removes it from the page.</summary>
        public Task<string> RemoveMessage(CommonMessageDisplayInfo message)
        {
            allMessages.Remove(message);
            string messageId = FindMessageIdByInfo(message);
            if (messageId == null)
            {
                return Task.FromResult(string.Empty);
            }

            lock (refreshLock)
            {
                displayedMessages.Remove(messageId);
                if (messageCancellations.TryGetValue(messageId, out CancellationTokenSource? source))
                {
                    source.Cancel();
                    messageCancellations.Remove(messageId);
                }
            }

            return Task.FromResult("(function(){var d=document.getElementById('" + JsUtils.JavaScriptStringEncode(messageId) + "');if(d)d.parentNode.removeChild(d);})();");
        }

        /// <summary>Adds <paramref name="info"/> as the latest message; gives the script that shows it.</summary>
        public Task<string> AddMessage(CommonMessageDisplayInfo info, bool showPopup)
        {
            return InsertMessage(info, LatestOnTop ? 0 : allMessages.Count);
        }

        /// <summary>Loads the body of a shown message again (e.g. after its display choice changed).</summary>
        public void RefreshMessage(CommonMessageDisplayInfo info)
        {
            string messageId = FindMessageIdByInfo(info);
            CefFrame? frame = messageId != null ? getFrameByMessageId(messageId) : null;
            frame?.LoadUrl(frame.Url);
        }

        /// <summary>
        /// Whether the messages are shown as plain text: the format asked for the shown message
        /// when one was, else the setting.
        /// </summary>
        internal bool ShouldReadInPlainText()
        {
            return desiredMessageFormat.HasValue ? desiredMessageFormat.Value == MessageFormatType.PlainText : Program.Settings.ReadInPlaintext;
        }

        /// <summary>
        /// The rectangle of a page element (a DOMRect of the page script: left, top, width, height
        /// in page pixels) in the browser's client coordinates, scaled by the zoom.
        /// </summary>
        private System.Drawing.Rectangle getRectFromJSRect(CefDictionaryValue dict)
        {
            double scale = webBrowser.Zoom / 100.0;
            return System.Drawing.Rectangle.Round(new System.Drawing.RectangleF(
                (float)(dict.GetDouble("left") * scale), (float)(dict.GetDouble("top") * scale),
                (float)(dict.GetDouble("width") * scale), (float)(dict.GetDouble("height") * scale)));
        }

        /// <summary>The theme chosen with a message's header switch (true: dark), by message id.</summary>
        private readonly Dictionary<string, bool> darkThemeMessages = new Dictionary<string, bool>();

        /// <summary>
        /// Whether the frame of the message is shown dark: the choice of its header switch, which
        /// starts on (dark) until the user turns it off.
        /// </summary>
        protected bool frameIsDark(string messageId, out bool isDark)
        {
            if (!darkThemeMessages.TryGetValue(messageId, out isDark))
            {
                isDark = true;
            }
            return isDark;
        }

        /// <summary>The script that sets the header switch and block of the message to the chosen theme.</summary>
        private string getSwitchThemeForMessageJs(string messageId, bool isDarkTheme)
        {
            return "(function(){var d=document.getElementById('" + JsUtils.JavaScriptStringEncode(messageId) + "');if(!d)return;"
                + "var c=d.querySelector('.switch input');if(c)c.checked=" + isDarkTheme.ToJS() + ";"
                + "d.classList.toggle('dark_message'," + isDarkTheme.ToJS() + ");})();";
        }

        /// <summary>Highlights in <paramref name="frame"/> the words of the search kept for after the load (HighlightText).</summary>
        protected void HighlightTextAfterLoad(CefFrame frame)
        {
            if (afterLoadSearchTextAction == null)
            {
                return;
            }

            StringBuilder sb = new StringBuilder();
            CefWebBrowserEx.GenerateJSArray(sb, afterLoadSearchTextAction().Select(a => JsUtils.JavaScriptStringEncodeNoXmlEmbed(a, true)).ToList());
            ExecuteJavaScriptWithTest($"if (window.getHighlightor) window.getHighlightor([], true).apply(null, {sb}, {(afterLoadSearchExact ? "true" : "false")})", frame);
        }

        /// <summary>Runs the scripts <paramref name="scripts"/> gives once the page has loaded (now when it has).</summary>
        protected void ExecuteJavaScriptAfterLoad(ScriptActionDelegate scripts)
        {
            ExecuteJavaScriptAfterLoad(() =>
            {
                foreach (string js in scripts())
                {
                    if (!string.IsNullOrEmpty(js))
                        webBrowser.ExecuteJavaScript(js);
                }
            });
        }

        /// <summary>The id the translation caches keep a mail under (its message id); empty for no mail.</summary>
        private static string GetMailId(IMail? mail)
        {
            return mail?.Envelope.MessageId ?? string.Empty;
        }
    }
}
