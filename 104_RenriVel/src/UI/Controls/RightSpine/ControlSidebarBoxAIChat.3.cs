/*
 * Hosts the AI chat sidebar's two embedded browsers: a chat view and a plain-text prompt composer.
 * Configuration methods wire browser events, and each new chat page load injects HTML, CSS,
 * scripts and named page callbacks that Chat_JsFunctionCallback later dispatches through
 * jsHandlers. Main-frame navigation in the chat view is intercepted and routed to in-app actions,
 * app links, the external browser or a mail compose window. StartPrompt and StopPrompt bracket a
 * running request around promptCancellationTokenSource and toggle the send button and option
 * menus. DisposeInternal releases owned resources and unsubscribes from long-lived event sources.
 */
using RenriVel.AI;
using RenriVel.AI.Chat;
using RenriVel.AppLinks;
using RenriVel.Attachments;
using RenriVel.Avatar;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.Protocols.AI;
using RenriVel.Resources.UI;
using RenriVel.Settings;
using RenriVel.Storage.Application.Prompt;
using RenriVel.Storage.Mail;
using RenriVel.UI.Attachments;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.Chat;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;
using static RenriVel.UI.Controls.RightSpine.ControlSidebarBoxAIChat;

namespace RenriVel.UI.Controls.RightSpine
{
    public partial class ControlSidebarBoxAIChat : ControlSidebarBox, IAIChatContextSource
    {
        private void DisposeInternal()
        {
            // Browser icons are cleared first, then owned helpers are disposed. Unsubscribing from
            // the application-wide avatar, culture and configuration events keeps those publishers
            // from holding this control reachable or calling into it after disposal.
            // chatHttpClient may never have been created, hence the null-conditional call.
            ClearBrowserIcons();
            contactsCache.Dispose();
            balloonPointerTimer.Dispose();
            balloonManager.Dispose();
            engine.Dispose();
            chatHttpClient?.Dispose();
            jsHandlers.Clear();
            aIServiceConfigurationProvider.ConfigurationChanged -= AISettingsProvider_ConfigurationChanged;
            Program.AvatarManager.AvatarUpdated -= AvatarManager_AvatarUpdated;
            Program.AvatarManager.CacheCleared -= AvatarManager_CacheCleared;
            CultureChanger.Instance.CultureChanged -= CultureChanged;
        }

        public override void OpenSettings()
        {
            UISettingsManager.ShowSettings("AI");
        }

        #region Configuration

        /// <summary>
        /// The page background uses the sidebar's maximized background, falls back to the main form
        /// background when that is transparent, and is forced opaque. It is applied to both the
        /// WinForms back color and the CEF setting so the area painted before the page renders
        /// matches the theme.
        /// </summary>
        private void ConfigureBrowser()
        {
            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
            Color baseColor = CommonPaintUtils.EnsureOpaque(CommonPaintUtils.ReplaceWhenTransparent(theme.SidebarMaximizedBackgroundStart, theme.MainFormBackgroundStart));
            webBrowser.DefaultBackColor = baseColor;
            // ToArgb packs the color as AARRGGBB in an int; the cast to uint keeps the bits for
            // CefColor.
            webBrowser.BrowserSettings.BackgroundColor = new CefColor((uint)baseColor.ToArgb());
            InitializeBrowserIcons();
            webBrowser.LoadStarted += webBrowser_LoadStarted;
            webBrowser.BeforeBrowse += webBrowser_BeforeBrowse;
            webBrowser.ProcessCommandKeys += WebBrowser_ProcessCommandKeys;
            // Every "FunctionCallback" message from the chat page goes through
            // Chat_JsFunctionCallback, which dispatches on its first argument.
            webBrowser.AddMessageReceiveDelegate("FunctionCallback", Chat_JsFunctionCallback);
        }

        private void ConfigureComposerBrowser()
        {
            SetComposerBrowserBackground();

            // The composer accepts only plain text, takes no dropped files and disables auto
            // links, automatic lists and formatting shortcuts.
            editorPrompt.PlainTextOnly = true;
            editorPrompt.AllowFileDrop = false;
            editorPrompt.WebBrowser.AllowDrop = false;
            editorPrompt.WebBrowser.AutoDetectURL = false;
            editorPrompt.WebBrowser.AutomaticLists = false;
            editorPrompt.WebBrowser.ShortcutsFormattingEnabled = false;
            // An empty document at about:blank is loaded so the DocumentChange handler below can
            // run its setup on a real document.
            editorPrompt.WebBrowser.Load("<html><body></body></html>", "about:blank");
            editorPrompt.WebBrowser.DocumentChange += delegate (object? s, CefWebBrowserEx.DocumentChangeEventArgs e)
            {
                // && binds tighter than ||, so setup runs on any Document change, or on a
                // NewDocument whose frame is not about:blank.
                if (e.ChangeType == CefWebBrowserEx.DocumentChangeType.Document || e.ChangeType == CefWebBrowserEx.DocumentChangeType.NewDocument && e.Frame.Url != "about:blank")
                {
                    ExecuteScriptFile("RenriVel.UI.Controls.RightSpine.ControlSidebarBoxAIChat.ComposerScripts.js", "text_composer", editorPrompt.WebBrowser);
                    editorPrompt.WebBrowser.ExecuteJavaScript("clearContent();");
                    editorPrompt.WebBrowser.InsertStyle("body {\r\n\tmargin-left: 4px;\r\n\tmargin-right: 4px;\r\n}", "composer_body_margin");
                    MailCss.AppendCss(editorPrompt.WebBrowser, MailCssType.ChatEditor);
                    // Lets the page report its content height, which Composer_JsFunctionCallback
                    // turns into the editor height.
                    editorPrompt.WebBrowser.RegisterFunctionCallback("composerHeightChanged");
                    // The current send-on-Enter setting is pushed into the page each time the
                    // composer document is set up.
                    editorPrompt.WebBrowser.ExecuteJavaScript("sendOnEnter = " + JsUtils.ToJS(SendMessageOnEnter) + ";");
                }
            };
            editorPrompt.WebBrowser.AddMessageReceiveDelegate("FunctionCallback", Composer_JsFunctionCallback);
        }

        private void SetComposerBrowserBackground()
        {
            Color baseColor = CommonPaintUtils.EnsureOpaque(ThemeManager.Instance.GetActiveTheme(this).TextBoxBackground);

            editorPrompt.BackColor = baseColor;
            editorPrompt.WebBrowser.DefaultBackColor = baseColor;
            editorPrompt.WebBrowser.BrowserSettings.BackgroundColor = new CefColor((uint)baseColor.ToArgb());
        }

        private void ConfigureEditorToolbar()
        {
            // Every stock formatting item is hidden; only the chat-specific buttons added below
            // stay visible.
            foreach (RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItem item in editorPrompt.Toolbar.Items.OfType<RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItem>())
            {
                item.Visibility = ToolStripItemVisibility.Hide;
            }
            editorPrompt.Toolbar.MoreButtonKind = MoreButtonVisibility.AlwaysShow;
            editorPrompt.ToolbarButtons.MoreButtonKind = MoreButtonVisibility.AlwaysShow;

            // Each item is inserted at index 0, so the final order is Attachment, StoredPrompts,
            // AIOptions: the reverse of these calls.
            editorPrompt.Toolbar.Items.Insert(0, stripButton_AIOptions);
            editorPrompt.Toolbar.Items.Insert(0, stripButton_StoredPrompts);
            editorPrompt.Toolbar.Items.Insert(0, stripButton_Attachment);

            // The secondary toolbar is emptied so Send is its only item.
            editorPrompt.ToolbarButtons.Items.Clear();
            editorPrompt.ToolbarButtons.Items.Add(stripButton_Send);

            editorPrompt.Toolbar.RefreshGroups();
            editorPrompt.ToolbarButtons.RefreshGroups();
        }

        private void ConfigurePlanModeStatus()
        {
            string disableText = AIAssistant.AIChatPlanModeDisable;
            string statusFormat = AIAssistant.AIChatPlanModeStatus;
            // The position of "{0}" in the format is used as the link start in the formatted text.
            // This matches only while nothing before "{0}" changes length when formatted, such as
            // another placeholder or an escaped brace. Example: format "Plan mode on. {0}" with
            // disable text "Disable" gives LinkArea(14, 7).
            int disableIndex = statusFormat.IndexOf("{0}", StringComparison.Ordinal);
            string text = string.Format(statusFormat, disableText);

            linkLabel_PlanMode.Text = text;
            if (disableIndex >= 0)
            {
                linkLabel_PlanMode.LinkArea = new LinkArea(disableIndex, disableText.Length);
            }
            else
            {
                // Without a placeholder the disable text is not in the label, so all links are
                // removed.
                linkLabel_PlanMode.Links.Clear();
            }
        }

        private void ConfigureAIOptionsMenu()
        {
            stripButton_AIOptions.DropDownArrowVisible = true;
            stripButton_AIOptions.DropDownSplit = false;

            // Each effort menu item carries its ReasoningEffort in Tag;
            // UpdateSelectedEffortMenuItem then sets the check marks.
            menuItem_Effort_None.Tag = ReasoningEffort.None;
            menuItem_Effort_Low.Tag = ReasoningEffort.Low;
            menuItem_Effort_Medium.Tag = ReasoningEffort.Medium;
            menuItem_Effort_High.Tag = ReasoningEffort.High;
            menuItem_Effort_ExtraHigh.Tag = ReasoningEffort.ExtraHigh;

            UpdateSelectedEffortMenuItem();
        }

        #endregion

        #region Browser Events

        private void webBrowser_LoadStarted(object? sender, Xilium.CefGlue.WindowsForms.LoadStartEventArgs e)
        {
            // A new page starts, so callbacks registered for the previous page are dropped.
            // browserInitialized is set before RefreshBrowserContent, which does nothing until it
            // is true.
            jsHandlers.Clear();
            browserInitialized = true;
            webBrowser.SetDocumentHtml(BuildBrowserHtml());
            RefreshBrowserContent();
            using (Stream? stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("RenriVel.UI.Controls.RightSpine.ControlSidebarBoxAIChat.css"))
                using (var streamReader = new StreamReader(stream.EnsureNotNull()))
                {
                    string css = streamReader.ReadToEnd();
                    using (Stream? streamCef = Assembly.GetExecutingAssembly().GetManifestResourceStream("RenriVel.UI.Controls.RightSpine.ControlSidebarBoxAIChat.CEF.css"))
                        using (var streamReaderCef = new StreamReader(streamCef.EnsureNotNull()))
                        {
                            // The shared stylesheet and the CEF-specific one are concatenated and
                            // inserted together under the "chat_theme" id.
                            css += streamReaderCef.ReadToEnd();

                            webBrowser.InsertStyle(css, "chat_theme");
                            webBrowser.ExecuteJavaScript("var isMac = false;");
                            // The marked and morphdom libraries run before the chat script.
                            ExecuteScriptFile("RenriVel.UI.Controls.RightSpine.ControlSidebarBoxAIChat.marked.js", "marked", webBrowser);
                            ExecuteScriptFile("RenriVel.UI.Controls.RightSpine.ControlSidebarBoxAIChat.morphdom.js", "morphdom", webBrowser);
                            ExecuteScriptFile("RenriVel.UI.Controls.RightSpine.ControlSidebarBoxAIChat.js", "chat_script", webBrowser);

                            // Each registration names the page function, the C# handler and the
                            // argument names it passes, in order.
                            RegisterHandler(OnToolApprovalResult, e.Frame, "toolApprovalResult", "approval", "steer");
                            RegisterHandler(OnItemImageAdded, e.Frame, "onItemImageAdded", "itemId", "outgoing");
                            RegisterHandler(OnItemMarkerAdded, e.Frame, "onItemMarkerAdded", "itemId");
                            RegisterHandler(OnItemMouseEnter, e.Frame, "onItemMouseEnter", "itemId", "left", "top", "width", "height", "scaleFactor");
                            RegisterHandler(OnItemMouseLeave, e.Frame, "onItemMouseLeave", "itemId");
                            RegisterHandler(OnContactMouseEnter, e.Frame, "onContactMouseEnter", "itemId", "text", "left", "top", "width", "height", "scaleFactor");
                            RegisterHandler(OnContactMouseLeave, e.Frame, "onContactMouseLeave", "itemId");
                        }
                }
        }

        private void webBrowser_BeforeBrowse(object? sender, BrowseEventArgs e)
        {
            // Only main-frame navigation is routed; subframe loads are left alone.
            if (e.Frame?.IsMain != true)
            {
                return;
            }

            // about:blank is let through because ResetSession and the initial load use it to clear
            // the page.
            if (e.Request?.Url == "about:blank")
            {
                return;
            }

            // Cancel is set before any further checks, so even empty or unparseable URLs never
            // replace the chat page.
            e.Cancel = true;

            string? url = e.Request?.Url;
            if (string.IsNullOrWhiteSpace(url))
            {
                return;
            }

            url = NormalizeSupportKnowledgebaseUrl(url);

            if (url.StartsWith("www", StringComparison.OrdinalIgnoreCase))
            {
                url = "http://" + url;
            }

            Uri uri;
            try
            {
                uri = new Uri(url);
            }
            catch
            {
                return;
            }

            // In-page actions use the aichat: scheme; for "aichat:action1" PathAndQuery is
            // "action1", which HandleBrowserAction matches.
            if (url.StartsWith("aichat:", StringComparison.OrdinalIgnoreCase))
            {
                HandleBrowserAction(uri.PathAndQuery);
                return;
            }

            if (AppLinkUtils.IsAppLink(uri))
            {
                // When the app link is not executed but yields a LocalAttachmentId that resolves
                // to a file path, that file is opened as a local attachment instead.
                if (!AppLinkUtils.TryExecuteAppLink(this, uri, out object? result)
                    && result is LocalAttachmentId id && validationUtils.TryGetAttachmentPath(id, out string copyPath))
                {
                    global::RenriVel.UI.Attachments.CommonOperations.OpenAttachment(this, null, new AttachmentComposer(AttachmentType.Local, Path.GetFileName(copyPath), null, copyPath, null, null), null);
                }
            }
            else
            {
                // Uri.Scheme is lowercase, so these ordinal comparisons also match mixed-case
                // schemes. Any other scheme is silently ignored.
                if (uri.Scheme == "http" || uri.Scheme == "https" || uri.Scheme == "ftp")
                {
                    UIUtils.OpenUrl(url);
                }
                else if (uri.Scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase))
                {
                    // The compose window is opened later on the UI thread. An
                    // InvalidOperationException from building the address or the window is
                    // swallowed, so nothing opens.
                    this.SafeBeginInvoke(() =>
                    {
                        string address = uri.OriginalString.Substring("mailto:".Length);
                        try
                        {
                            formSendMail.CreateNew(MailAddress.Create(address), null, null).Show();
                        }
                        catch (InvalidOperationException)
                        {
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Only URLs with the knowledge-base prefix change. Encoded slashes (%2F in any case) are
        /// decoded, and if the remainder starts with '/' and ends with '=', the trailing '=' is
        /// removed. Example: prefix + "%2Fa%2F42=" becomes prefix + "/a/42".
        /// </summary>
        internal static string NormalizeSupportKnowledgebaseUrl(string url)
        {
            if (!url.StartsWith(SupportKnowledgebaseUrlPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return url;
            }

            string query = url.Substring(SupportKnowledgebaseUrlPrefix.Length)
                .Replace("%2F", "/", StringComparison.OrdinalIgnoreCase);

            if (query.StartsWith('/') && query.EndsWith('='))
            {
                query = query[..^1];
            }

            return SupportKnowledgebaseUrlPrefix + query;
        }

        private void Chat_JsFunctionCallback(CefProcessMessage message, CefFrame frame)
        {
            using (CefListValue arguments = message.Arguments.EnsureNotNull())
            {
                // Argument 0 is the command name; the handler receives the full message and
                // argument list, which is disposed as soon as the handler returns.
                string command = arguments.GetString(0).EnsureNotNull();
                try
                {
                    if (jsHandlers.TryGetValue(command, out var handler))
                    {
                        handler(message, arguments);
                    }
                    else
                    {
                        // Commands with no registered handler are logged, not thrown.
                        AIChatLog.PageCallbackWithoutHandler(logger, command);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Exception in webBrowser_JsFunctionCallback:{ex}");
                    // A failing handler is logged here so the exception does not escape into the
                    // browser's message dispatch.
                    AIChatLog.PageCallbackFailed(logger, ex, command);
                }
            }

        }

        private void Composer_JsFunctionCallback(CefProcessMessage message, CefFrame frame)
        {
            using (CefListValue arguments = message.Arguments.EnsureNotNull())
            {
                string command = arguments.GetString(0).EnsureNotNull();
                if (command == "composerHeightChanged")
                {
                    // Argument 1 is the page's content height. It is scaled by zoom and DPI, then
                    // toolbar height and vertical padding are added. Example: 40 at 125% zoom and
                    // a 1.5 scale gives ceil(75) = 75, plus a 30 toolbar and 4 padding = 109. In a
                    // 180-high control this is capped at 90 and scrollbars turn on. The result
                    // never goes below the editor's MinimumSize height.
                    float zoom = editorPrompt.WebBrowser.Zoom / 100f;
                    SizeF factor = ScaleUtils.GetScaleFactor(this);
                    int height = arguments.GetInt(1);
                    if (height == 0)
                    {
                        // A zero height is ignored, which avoids collapsing the editor.
                        return;
                    }
                    int toolbarHeight = editorPrompt.Toolbar.Height;
                    int newHeight = (int)Math.Ceiling(height * zoom * factor.Height) + toolbarHeight + editorPrompt.Padding.Vertical;
                    int verticalMargin = Size.Height / 2;
                    bool showScrollbars = newHeight > verticalMargin;
                    newHeight = Math.Min(newHeight, verticalMargin);
                    newHeight = Math.Max(newHeight, editorPrompt.MinimumSize.Height);

                    editorPrompt.WebBrowser.ExecuteJavaScript("setComposerScrollbarsVisible(" + JsUtils.ToJS(showScrollbars) + ");");
                    // Height is assigned only when it changes, which avoids needless relayout.
                    if (editorPrompt.Height != newHeight)
                    {
                        editorPrompt.Height = newHeight;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Creates the token for the request about to run, swaps the send button to a stop icon and
        /// locks model and effort choices until StopPrompt.
        /// </summary>
        private void StartPrompt(out CancellationToken cancellationToken)
        {
            promptCancellationTokenSource = new CancellationTokenSource();
            cancellationToken = promptCancellationTokenSource.Token;

            stripButton_Send.ImageList = MultiResImageResources.Stop;

            menuItem_AIOptions_Model.Enabled = menuItem_AIOptions_Effort.Enabled = false;
        }

        private void StopPrompt()
        {
            // Disposes and clears the source so the next StartPrompt gets a fresh one, then
            // restores the send button and menus.
            promptCancellationTokenSource?.Dispose();
            promptCancellationTokenSource = null;

            stripButton_Send.ImageList = MultiResImageResources.Send;
            stripButton_Send.Enabled = true;

            menuItem_AIOptions_Model.Enabled = menuItem_AIOptions_Effort.Enabled = true;
        }

        private void ResetSession()
        {
            AIChatLog.SessionReset(logger);

            // Any running prompt is cancelled before the engine session is reset. The chat page is
            // then blanked through about:blank, which BeforeBrowse lets through.
            promptCancellationTokenSource?.CancelSafelyAndDispose();
            engine.ResetSession();
            webBrowser.Load("about:blank");

            // Session-only options are hidden and notice flags cleared, so the reset session shows
            // them again only when needed.
            menuItem_AIOptions_ResetSession.Visible =
                toolStripSeparator_AIOptions_BeforeResetSession.Visible =
                menuItem_AIOptions_CompactSession.Visible = false;
            
            contextNearlyFullNoticeShown = false;
            chatOnlyNoticeModels.Clear();

            currentVisibleMessage = null;
        }

        private void HandleBrowserAction(string actionKey)
        {
            // The culture is checked first so the inserted prompt text uses the current UI
            // language. Unknown action keys do nothing.
            CheckCulture();

            if (actionKey == "action1")
            {
                InsertPrompt(AIAssistant.AIChatGenericAction1);
            }
            else if (actionKey == "action2")
            {
                InsertPrompt(AIAssistant.AIChatGenericAction2);
            }
            else if (actionKey == "action3")
            {
                InsertPrompt(AIAssistant.AIChatGenericAction3);
            }
            else if (actionKey == "action4")
            {
                InsertPrompt(AIAssistant.AIChatGenericAction4);
            }
            else if (actionKey == "help")
            {
                UIUtils.OpenUrl(BrandingUtils.AIChatWhatElseCanIAskUrl);
            }
            else if (actionKey == "open-custom-ai-settings")
            {
                UISettingsManager.ShowSettings("AIGeneral");
            }

        }

        private void InsertPrompt(string prompt)
        {
            // Whitespace-only prompts are ignored. Otherwise the composer content is replaced, not
            // appended to, with the HTML-encoded prompt, and the caret moves to the end.
            if (string.IsNullOrWhiteSpace(prompt))
            {
                return;
            }

            FocusPromptEditor();
            editorPrompt.WebBrowser.SetInnerHtml("<div>" + EncodeHtmlMultiline(prompt) + "</div>");
            editorPrompt.WebBrowser.ExecuteJavaScript("{ setCaretToEnd(); }");
        }

        private void UpdateSelectedEffortMenuItem()
        {
            // Before the engine exists, the locally held effort is shown; after that, the engine's
            // effective effort. At most one item is checked.
            ReasoningEffort selectedEffort = engine == null ? effort : engine.EffectiveEffort;

            menuItem_Effort_None.Checked = selectedEffort == ReasoningEffort.None;
            menuItem_Effort_Low.Checked = selectedEffort == ReasoningEffort.Low;
            menuItem_Effort_Medium.Checked = selectedEffort == ReasoningEffort.Medium;
            menuItem_Effort_High.Checked = selectedEffort == ReasoningEffort.High;
            menuItem_Effort_ExtraHigh.Checked = selectedEffort == ReasoningEffort.ExtraHigh;
        }

        private void InsertStoredPrompt(StoredPrompt storedPrompt)
        {
            if (string.IsNullOrWhiteSpace(storedPrompt.Body))
            {
                return;
            }

            InsertPrompt(storedPrompt.Body);
        }

        private void FocusPromptEditor()
        {
            editorPrompt.Focus();
            editorPrompt.WebBrowser.Focus();
        }

        private void RefreshBrowserContent()
        {
            // Nothing runs before the first page load sets browserInitialized, or while the
            // control is being disposed.
            if (!browserInitialized || Disposing || IsDisposed)
            {
                return;
            }

            // Uses the control's current BackColor, not the theme lookup in ConfigureBrowser, then
            // reapplies the page's dynamic styles.
            Color baseColor = BackColor;
            webBrowser.DefaultBackColor = baseColor;
            webBrowser.BrowserSettings.BackgroundColor = new CefColor((uint)baseColor.ToArgb());
            webBrowser.ExecuteJavaScript(BuildChatBrowserDynamicStylesJS());
        }

        /// <summary>
        /// Both properties read the settings on each access, so changes take effect without a
        /// restart.
        /// </summary>
        private bool SendMessageOnEnter => Program.Settings.SendMessageOnEnter;

        private bool UseConversations => CommonSettings.ConversationsMode == ConversationsModeOptions.Everywhere;

        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only on explicit disposal, not from a finalizer.
            if (disposing)
            {
                DisposeInternal();
            }
            base.Dispose(disposing);
        }
    }
}
