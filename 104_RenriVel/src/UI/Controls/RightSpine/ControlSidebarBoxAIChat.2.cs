/*
 * Drives the AI assistant chat sidebar: the constructor wires balloon, contact, avatar and
 * configuration services, restores display toggles and builds the toolbar, menus, browsers and
 * agent. RunStartedPromptAsync adds application context to the user's message before handing it to
 * the chat engine: attached files, and the conversations mode, mail formats or visible email when
 * these have changed. Engine results, streamed content, errors, citations and tool approval
 * requests are turned into JavaScript calls on the chat browser. The reported* and
 * currentVisibleMessage fields remember what the model was last told, so each change is sent only
 * once. The contextNearlyFullNoticeShown flag and the chatOnlyNoticeModels set keep notices from
 * repeating.
 */
using Microsoft.Extensions.AI;
using Microsoft.Extensions.DependencyInjection;
using RenriVel.AI;
using RenriVel.AI.Chat;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.AppLinks;
using RenriVel.Avatar;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using InternetProtocol;
using RenriVel.Protocols.AI;
using RenriVel.Resources;
using AIAssistant = RenriVel.Resources.UI.AIAssistant;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using RenriVel.Utils.Text;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.RightSpine
{
	#region ControlSidebarBoxAIChat

	public partial class ControlSidebarBoxAIChat : ControlSidebarBox, IAIChatContextSource
	{
		/// <summary>
		/// Always false, so this sidebar box offers no settings of its own.
		/// </summary>
		public override bool ShowSettings => false;

		/// <summary>
		/// The logger is created before InitializeComponent. In design mode every service field is
		/// set to null and the constructor returns before any event subscription or service lookup,
		/// so the designer never touches Program.ServiceProvider or the avatar manager.
		/// </summary>
		public ControlSidebarBoxAIChat()
		{
			logger = aiChatLoggerFactory.CreateLogger(nameof(ControlSidebarBoxAIChat));

			InitializeComponent();

			InnerPadding = new Padding(16, 12, 16, 16);

			if (UIUtils.DesignMode)
			{
				engine = null;
				balloonManager = null;
				contactsCache = null;
				avatarsTracker = null;
				aIServiceConfigurationProvider = null;
				return;
			}

			balloonManager = new BalloonManager(this);
			// Balloon show and hide events, the pointer timer and mouse-leave on both the browser
			// and the box itself feed the same pointer handlers, so leaving either surface is
			// handled alike.
			balloonManager.BalloonShown += BalloonManager_BalloonShown;
			balloonManager.BalloonHidden += BalloonManager_BalloonHidden;
			balloonPointerTimer.Tick += BalloonPointerTimer_Tick;
			webBrowser.MouseLeave += BalloonPointer_MouseLeave;
			MouseLeave += BalloonPointer_MouseLeave;

			contactsCache = new ContactsCache(this);
			avatarsTracker = new AvatarsTracker(this);
			// GetRequiredService throws if no IAIServiceConfigurationProvider is registered, so
			// construction fails rather than leaving the provider null.
			aIServiceConfigurationProvider = Program.ServiceProvider.GetRequiredService<IAIServiceConfigurationProvider>();

			// The placeholder gives each drop-down a non-empty item list, because WinForms does
			// not open the drop-down of an item that has no items.
			stripButton_StoredPrompts.DropDownItems.Add("dummy");
			menuItem_AIOptions_Model.DropDownItems.Add("dummy");

			stripButton_Attachment.ImageList = MultiResImageResources.Attachment;
			pictureBox_PlanMode.ImageList = MultiResImageResources.AIPlan;
			// The plan-mode icon is inverted on a dark background so it stays visible.
			pictureBox_PlanMode.Invert = BackColor.IsDarkColor();
			ConfigurePlanModeStatus();
			// The plan-mode status panel starts visible only if the plan-mode menu item is already
			// checked.
			tableLayoutPanel_PlanMode.Visible = menuItem_PlanMode.Checked;
			stripButton_AIOptions.ImageList = MultiResImageResources.Customize;
			stripButton_StoredPrompts.ImageList = MultiResImageResources.Quicktext;
			stripButton_Send.ImageList = MultiResImageResources.Send;
			menuItem_AIOptions_Settings.ImageList = MultiResImageResources.Customize;
			menuItem_AIOptions_Settings.Visible = false;
			toolStripSeparator_AIOptions_AfterResetSession.Visible = false;

			// Each key reads one saved display toggle into the matching menu check state.
			menuItem_AIOptions_Show_Sources.Checked = GetDisplaySettings("ShowSources");
			menuItem_AIOptions_Show_ToolCalls.Checked = GetDisplaySettings("ShowToolCalls");
			menuItem_AIOptions_Show_Reasoning.Checked = GetDisplaySettings("ShowReasoning");
			menuItem_AIOptions_Show_CodeInterpreter.Checked = GetDisplaySettings("ShowCode");
			menuItem_AIOptions_Show_Usage.Checked = GetDisplaySettings("ShowUsage");
			menuItem_AIOptions_Show_WebSearches.Checked = GetDisplaySettings("ShowWebSearches");

			ConfigureEditorToolbar();
			ConfigureAIOptionsMenu();
			ConfigureBrowser();
			ConfigureComposerBrowser();

			// Image insertion and edit items are turned off in the prompt editor's context menu.
			editorPrompt.AllowImageInsertion = editorPrompt.ShowEditItemsInContextMenu = false;
			menuItem_AIOptions_ResetSession.Visible = toolStripSeparator_AIOptions_BeforeResetSession.Visible = false;
			menuItem_AIOptions_CompactSession.Visible = false;

			ConfigureAgent();

			// These subscriptions come after every Configure* call, so no culture, avatar or
			// configuration event can reach the box while it is only partly set up.
			CultureChanger.Instance.CultureChanged += CultureChanged;
			Program.AvatarManager.CacheCleared += AvatarManager_CacheCleared;
			Program.AvatarManager.AvatarUpdated += AvatarManager_AvatarUpdated;
			aIServiceConfigurationProvider.ConfigurationChanged += AISettingsProvider_ConfigurationChanged;

			// Models are loaded last, once the configuration provider and the menus exist.
			LoadAvailableModels();
		}

		/// <summary>
		/// Runs one user prompt. Context text is added to the message, and then the engine runs it
		/// with a PromptObserver bound to messageId. Notices and end-of-prompt script are written
		/// only when the result still belongs to the current session. scale sizes the attachment
		/// icons.
		/// </summary>
		async Task RunStartedPromptAsync(AIChatEngine engine, ChatMessage message, string messageId, Size scale, CancellationToken cancellationToken)
		{
			// Insert attachments before user message (to give more context in the latest message)
			if (controlAttachments.HasItems)
			{
				// The attachment panel is hidden while its items are sent, then cleared below.
				controlAttachments.Visible = false;

				StringBuilder promptAttachments = new StringBuilder();
				promptAttachments.AppendLine("[APPLICATION CONTEXT - USER ATTACHMENTS]");
				promptAttachments.AppendLine("For detailed attachment-handling guidance, use the `attachments` skill.");

				// Handle attached files
				foreach (var item in controlAttachments.Attachments
					.OfType<AttachmentComposer>()
					.Where(ac => ac.Source is not null && File.Exists(ac.Source)))
				{
					// The file is registered with the engine, and the returned value becomes the
					// attachmentId the model is told to use.
					string attachmentId = ItemIdUtils.GetAttachmentId(engine.ValidationUtils.AddFileAttachment(item.Source));

					promptAttachments.AppendLine($"attachmentId: {attachmentId}");
					promptAttachments.AppendLine($"name: \"{item.Filename}\"");
					promptAttachments.AppendLine($"content-type: {item.ContentType}");
					promptAttachments.AppendLine($"size: {item.Size}");
					promptAttachments.AppendLine();

					string size = BaseTextHelpers.SizeToString(item.Size);

					// The icon key comes from the lower-cased extension, so "Report.PDF" gives
					// "attachment_pdf". A name with no extension gives "attachment_". Invalid path
					// characters are replaced first so that Path.GetExtension does not throw.
					string iconKey = "attachment_" + Path.GetExtension(PathUtils.ReplaceInvalidPathCharsWithUnderscore(item.Filename)).ToLowerInvariant().TrimStart('.');
					string iconUrl = ImageProtocol.GetImageUrl(iconKey, scale);

					if (!ImageProtocol.ContainsKey(iconKey))
					{
						// The icon is created on the control's thread and stored once per key, so
						// later files with the same extension reuse it.
						this.SafeInvoke(() =>
						{
							var icon = UIUtils.GetItemIcon(UIUtils.GetItemType(item.Filename), item.Filename, IconReader.IconSize.Small);
							ImageProtocol.AddImage(iconKey, icon);
						});
					}

					// Shows the attachment beside the sent message in the chat page.
					webBrowser.ExecuteJavaScript(AddPromptAttachmentJS(messageId, attachmentId, item.Filename, iconUrl, size));
				}

				promptAttachments.AppendLine("[END APPLICATION CONTEXT]");
				// Index 0 puts the attachment block ahead of the user's own text inside the same
				// message.
				message.Contents.Insert(0, new TextContent(promptAttachments.ToString()));

				// Clearing here keeps the next prompt from sending the same files again.
				controlAttachments.ClearAttachments();
			}

			// The cached value is updated before the notice is added, so each mode change is
			// reported to the model once.
			if (reportedConversationsMode != CommonSettings.ConversationsMode)
			{
				reportedConversationsMode = CommonSettings.ConversationsMode;
				message.Contents.Add(new TextContent($"[APPLICATION CONTEXT - UI STATE] Conversations mode changed: {AIChatInstructions.GetConversationsInstructions(reportedConversationsMode)}"));
			}

			// The setting is stored as an int and is compared to the cached enum through a cast.
			if ((int)reportedNewMailFormat != Program.Settings.NewMailFormat)
			{
				reportedNewMailFormat = (MessageFormatType)Program.Settings.NewMailFormat;
				message.Contents.Add(new TextContent($"[APPLICATION CONTEXT - UI STATE] New mail preferred format changed: {AIChatInstructions.GetNewMailFormatInstructions(reportedNewMailFormat)}"));
			}

			if (reportedReplyMailFormat != Program.Settings.ReplyMailFormat)
			{
				reportedReplyMailFormat = Program.Settings.ReplyMailFormat;
				message.Contents.Add(new TextContent($"[APPLICATION CONTEXT - UI STATE] Reply mail preferred format changed: {AIChatInstructions.GetReplyMailFormatInstructions(reportedReplyMailFormat)}"));
			}

			// The null-conditional gives null when the box is not inside formMain, and then the
			// default "sees no email" branch is used.
			var currentMessage = UIUtils.GetParent<formMain>(this)?.CurrentMessage;
			// ReferenceEquals reports a change whenever a different item object is shown, even for
			// the same mail. Showing the same object again adds nothing.
			if (!ReferenceEquals(currentVisibleMessage, currentMessage))
			{
				currentVisibleMessage = currentMessage;
				message.Contents.Add(new TextContent(currentVisibleMessage switch
				{
					MailItem mail => $"[APPLICATION CONTEXT - UI STATE] User now sees email with emailId: {mail.GetEmailId()} and accountId: {ItemIdUtils.GetAccountId(mail.Folder.Account)} next to the AI assistant chat",
					ConversationItem conversation => $"[APPLICATION CONTEXT - UI STATE] User now sees conversation with conversationId: {ItemIdUtils.GetConversationId(ItemIdUtils.GetAccountId(conversation.Folder.Account), conversation.ConversationId.ToString())} and accountId: {ItemIdUtils.GetAccountId(conversation.Folder.Account)} next to the AI assistant chat. User may refer to it simply as \"email\" unless more specific email was referenced.",
					_ => "[APPLICATION CONTEXT - UI STATE] User now sees no email or conversation next to the AI assistant chat"
				}));
			}

			// Run prompt with standard observer
			AIChatPromptResult result = await engine.RunPromptAsync(message, menuItem_PlanMode.Checked, new PromptObserver(this, messageId), cancellationToken);

			// A non-null Mode from the engine sets the plan-mode check, which is true only for
			// "plan". It is posted through SafeBeginInvoke so the menu item changes on the
			// control's thread.
			if (result.Mode is string mode)
			{
				this.SafeBeginInvoke<bool>(() => menuItem_PlanMode.Checked = mode == "plan");
			}

			// Restart and compaction notices go only to the current session's page, so a reply
			// from a replaced session does not write into the visible chat.
			if (result.ConversationRestarted && result.IsCurrentSession)
				webBrowser.ExecuteJavaScript($$$"""{ addTerminalErrorResponse("{{{messageId}}}", "", "conversation-restarted"); }""");

			if (result.ContextCompacted && result.IsCurrentSession)
				webBrowser.ExecuteJavaScript($$$"""{ addTerminalErrorResponse("{{{messageId}}}", "", "context-compacted"); }""");

			// Context usage, the chat-only notice and the end-of-prompt script are all skipped
			// when the result no longer belongs to the current session.
			if (result.IsCurrentSession)
			{
				ShowContextUsage(messageId, engine);
				ShowChatOnlyNotice(messageId, engine);
				webBrowser.ExecuteJavaScript(EndPromptJS(messageId));
			}
		}

		/// <summary>
		/// Model ids that have already shown the chat-only notice, compared by ordinal. HashSet.Add
		/// returns false for a duplicate, so each model is warned once for the life of the box.
		/// </summary>
		HashSet<string> chatOnlyNoticeModels = new HashSet<string>(StringComparer.Ordinal);

		/// <summary>
		/// Does nothing when the engine reports no usage ratio. The ratio is clamped to 1 and shown
		/// as a whole percent: 0.874 gives 87 and 1.3 gives 100. The nearly-full notice shows once,
		/// until a compaction clears the flag.
		/// </summary>
		void ShowContextUsage(string messageId, AIChatEngine engine)
		{
			if (engine.ContextUsage?.Ratio is not double ratio)
				return;

			int percent = (int)Math.Round(Math.Min(ratio, 1.0) * 100.0);
			webBrowser.ExecuteJavaScript($$$"""{ setContextUsage("{{{messageId}}}", {{{percent}}}); }""");

			if (ratio >= ContextNearlyFullRatio && !contextNearlyFullNoticeShown)
			{
				contextNearlyFullNoticeShown = true;
				webBrowser.ExecuteJavaScript($$$"""{ addTerminalErrorResponse("{{{messageId}}}", "", "context-nearly-full"); }""");
			}
		}

		void ShowChatOnlyNotice(string messageId, AIChatEngine engine)
		{
			// No notice for a profile with tools or one not yet confirmed. In the unconfirmed case
			// the model is not added to the set, so the notice can still appear once it is
			// confirmed.
			if (engine.Profile.Tools || !engine.IsProfileConfirmed || !chatOnlyNoticeModels.Add(engine.Model))
				return;

			webBrowser.ExecuteJavaScript($$$"""{ addTerminalErrorResponse("{{{messageId}}}", "", "chat-only-model"); }""");
		}

		/// <summary>
		/// Compacts the session as a prompt of its own. The engine is captured first so the whole
		/// run uses one instance. StartPrompt and StopPrompt are paired through finally, so the
		/// prompt state ends even if compaction throws.
		/// </summary>
		async Task CompactSessionAsync()
		{
			AIChatEngine engine = this.engine;
			string messageId = Guid.NewGuid().ToString();
			StartPrompt(out CancellationToken cancellationToken);
			try
			{
				webBrowser.ExecuteJavaScript(StartPromptJS(messageId, AIAssistant.AIChatCompactSessionTitle));
				// The "compacting-session" status stays shown until compaction returns, and is
				// then cleared with an empty status.
				webBrowser.ExecuteJavaScript(UpdatePromptTransientErrorStatusJS(messageId, "compacting-session", 0));

				AIChatSessionCompaction result = await engine.CompactSessionAsync(text =>
				{
					// Streamed summary text is appended with no responseId.
					AppendResponseTextContent(messageId, null, new TextContent(text));
				}, cancellationToken);

				webBrowser.ExecuteJavaScript(UpdatePromptTransientErrorStatusJS(messageId, string.Empty, 0));

				switch (result.Status)
				{
					case AIChatSessionCompactionStatus.Compacted:
						if (result.Usage is UsageDetails usage)
							AppendResponseUsageContent(messageId, null, new UsageContent(usage));
						webBrowser.ExecuteJavaScript($$$"""{ addTerminalErrorResponse("{{{messageId}}}", "", "session-compacted"); }""");
						// Resetting the flag lets the nearly-full notice appear again once the
						// compacted context fills up.
						contextNearlyFullNoticeShown = false;
						break;

					case AIChatSessionCompactionStatus.Failed:
						webBrowser.ExecuteJavaScript($$$"""{ addErrorResponse("{{{messageId}}}", "", "{{{JsUtils.JavaScriptStringEncode(string.Format(AIAssistant.AIChatCompactSessionFailed, result.Error))}}}"); }""");
						break;

					case AIChatSessionCompactionStatus.Cancelled:
						webBrowser.ExecuteJavaScript(CancelPromptJS(messageId));
						break;
				}

				// Runs for every status. If compaction throws, this line is skipped and only
				// StopPrompt runs.
				webBrowser.ExecuteJavaScript(EndPromptJS(messageId));
			}
			finally
			{
				StopPrompt();
			}
		}

		// hands the activity report after a service error to the zaltaVik service, when it is the chat service
		Task LogUserActivityAsync() =>
			(Program.AIServiceManager.GetChatService() as RenriVel.Protocols.AI.zaltaVikService.zaltaVikService)?.LogUserActivityAsync(CancellationToken.None) ?? Task.CompletedTask;

		// maps engine error to browser command
		void ReportEngineError(string messageId, AIChatEngineError error)
		{
			// Most kinds write to the browser only for the current session. Unauthorized reports a
			// status whatever the session, and ModelUnavailable or ModelUnsupported reload the
			// model list in every case.
			switch (error.Kind)
			{
				case AIChatEngineErrorKind.EndpointUnresolvable:
					if (error.IsCurrentSession)
						ReportCustomAIEndpointInvalidErrorStatus();
					break;

				// The when clause needs a ServiceException. A ServiceError without one falls
				// through to the default case and shows its raw Message.
				case AIChatEngineErrorKind.ServiceError when error.ServiceException is { } serviceException:
					if (error.IsCurrentSession)
					{
						webBrowser.ExecuteJavaScript($$$"""{ addErrorResponse("{{{messageId}}}", "", "{{{JsUtils.JavaScriptStringEncode(Program.LicensingManager.Source.GetAIErrorMessage(serviceException))}}}"); }""");
						// The activity log runs on the thread pool and is not awaited.
						Task.Run(this.LogUserActivityAsync);
					}
					break;

				case AIChatEngineErrorKind.ModelUnavailable or AIChatEngineErrorKind.ModelUnsupported:
					if (error.IsCurrentSession)
					{
						// The name shown is the matching model's DisplayName, then the raw model
						// id, then an empty string.
						string modelDisplayName = availableModels.FirstOrDefault(m => string.Equals(m.Id, error.Model, StringComparison.Ordinal))?.DisplayName ?? error.Model ?? string.Empty;
						bool modelUnsupported = error.Kind == AIChatEngineErrorKind.ModelUnsupported;

						// Built-in and custom endpoints each have their own unavailable and
						// unsupported messages.
						if (!useCustomEndpoint)
						{
							if (!modelUnsupported)
								ReportModelUnavailableError(messageId, modelDisplayName);
							else
								ReportModelUnsupportedError(messageId, modelDisplayName);
						}
						else
						{
							if (!modelUnsupported)
								ReportCustomAIModelUnavailableError(messageId, modelDisplayName);
							else
								ReportCustomAIModelUnsupportedError(messageId, modelDisplayName);
						}
					}

					LoadAvailableModels();
					break;

				case AIChatEngineErrorKind.Unauthorized:
					// An empty or whitespace-only apiKey is reported as missing, and any other key
					// as invalid.
					if (string.IsNullOrWhiteSpace(apiKey))
						ReportCustomAIApiKeyMissingErrorStatus();
					else
						ReportCustomAIApiKeyInvalidErrorStatus();
					break;

				case AIChatEngineErrorKind.RequestPayloadTooLarge:
					if (error.IsCurrentSession)
						webBrowser.ExecuteJavaScript($$$"""{ addErrorResponse("{{{messageId}}}", "", "{{{JsUtils.JavaScriptStringEncode(AIAssistant.AIChatErrorRequestPayloadTooLarge)}}}"); }""");
					break;

				case AIChatEngineErrorKind.UnsupportedAttachmentFormat:
					if (error.IsCurrentSession)
						webBrowser.ExecuteJavaScript($$$"""{ addErrorResponse("{{{messageId}}}", "", "{{{JsUtils.JavaScriptStringEncode(AIAssistant.AIChatErrorUnsupportedAttachmentFormat)}}}"); }""");
					break;

				case AIChatEngineErrorKind.ProviderLimit:
					if (error.IsCurrentSession)
						webBrowser.ExecuteJavaScript($$$"""{ addErrorResponse("{{{messageId}}}", "", "{{{JsUtils.JavaScriptStringEncode(string.Format(AIAssistant.AIChatErrorCustomAIProviderLimit, error.Message))}}}"); }""");
					break;

				case AIChatEngineErrorKind.ContextLengthExceeded:
					if (error.IsCurrentSession)
						webBrowser.ExecuteJavaScript($$$"""{ addErrorResponse("{{{messageId}}}", "", "{{{JsUtils.JavaScriptStringEncode(AIAssistant.AIChatContextLengthExceeded)}}}"); }""");
					break;

				case AIChatEngineErrorKind.UntrustedCertificate:
					if (error.IsCurrentSession)
						webBrowser.ExecuteJavaScript($$$"""{ addErrorResponse("{{{messageId}}}", "", "{{{JsUtils.JavaScriptStringEncode(string.Format(AIAssistant.AIChatUntrustedCertificate, error.Message))}}}"); }""");
					break;

				case AIChatEngineErrorKind.Unexpected:
					if (error.IsCurrentSession)
						webBrowser.ExecuteJavaScript($$$"""{ addErrorResponse("{{{messageId}}}", "", "Unexpected internal error: {{{JsUtils.JavaScriptStringEncode(error.Message)}}}"); }""");
					break;

				default:
					if (error.IsCurrentSession)
						webBrowser.ExecuteJavaScript($$$"""{ addErrorResponse("{{{messageId}}}", "", "{{{JsUtils.JavaScriptStringEncode(error.Message)}}}"); }""");
					break;
			}
		}

		// maps assistant content to browser command
		void RenderContent(string messageId, string responseId, AIContent content)
		{
			// Each content type maps to one Append* call. Some types are logged first. Web search
			// results are only logged when they have outputs and are not shown.
			switch (content)
			{
				case TextContent textContent:
					AppendResponseTextContent(messageId, responseId, textContent);
					break;

				case UsageContent usageContent:
					AppendResponseUsageContent(messageId, responseId, usageContent);
					break;

				case FunctionCallContent functionCallContent:
					AIChatLog.FunctionCallReceived(logger, functionCallContent.Name);
					AppendResponseFunctionCallContent(messageId, responseId, functionCallContent);
					break;

				case FunctionResultContent functionResultContent:
					AIChatLog.FunctionResultReceived(logger);
					AppendResponseFunctionResultContent(messageId, responseId, functionResultContent);
					break;

				case WebSearchToolCallContent webSearchToolCallContent:
					AIChatLog.WebSearchCallReceived(logger);
					AppendResponseWebSearchToolCallContent(messageId, responseId, webSearchToolCallContent);
					break;

				case WebSearchToolResultContent webSearchToolResultContent:
					if (webSearchToolResultContent.Outputs is { Count: > 0 })
						AIChatLog.UnhandledWebSearchResult(logger);
					break;

				case TextReasoningContent textReasoningContent:
					AppendResponseReasoningContent(messageId, responseId, textReasoningContent);
					break;

				case ErrorContent errorContent:
					AIChatLog.ErrorContentReceived(logger);
					AppendResponseErrorContent(messageId, responseId, errorContent);
					break;

				case CodeInterpreterToolCallContent codeInterpreterToolCallContent:
					AIChatLog.CodeInterpreterCallReceived(logger);
					AppendResponseCodeInterpreterToolCallContent(messageId, responseId, codeInterpreterToolCallContent);
					break;

				case CodeInterpreterToolResultContent codeInterpreterToolResultContent:
					AIChatLog.CodeInterpreterResultReceived(logger);
					AppendResponseCodeInterpreterToolResultContent(messageId, responseId, codeInterpreterToolResultContent);
					break;

				// Only an exact base AIContent is ignored. Any other unknown derived type hits
				// Debug.Fail, which stops debug builds and does nothing in release builds.
				case AIContent when content.GetType() == typeof(AIContent): // explicitly ignored
					break;

				default:
					Debug.Fail($"Unhandled content type: {content.GetType()}");
					break;
			}

			// Citations are checked for every content, including ignored ones, because annotations
			// can sit on any AIContent.
			ProcessCitations(messageId, content);
		}

		/// <summary>
		/// Shows an approval request and waits on toolApprovalTCS until it completes or the token
		/// is cancelled. Cancellation makes WaitAsync throw. RunContinuationsAsynchronously keeps
		/// the code that completes the task from running this continuation inline.
		/// </summary>
		async Task<AIChatToolApprovalResult> RequestToolApprovalAsync(string messageId, string? responseId, ToolApprovalRequestContent request, string? description, CancellationToken cancellationToken)
		{
			this.toolApprovalTCS = new TaskCompletionSource<AIChatToolApprovalResult>(TaskCreationOptions.RunContinuationsAsynchronously);
			try
			{
				// show browser approval request
				AppendResponseToolApprovalRequestContent(messageId, responseId, request, description);

				// wait for approval (or cancellation)
				return await toolApprovalTCS.Task.WaitAsync(cancellationToken);
			}
			finally
			{
				// In every outcome the field is cleared and the request is removed from the page,
				// so no stale prompt stays clickable.
				toolApprovalTCS = null;
				RemoveResponseToolApprovalRequestContent(messageId, responseId, request);
			}
		}

		void ProcessCitations(string messageId, AIContent content)
		{
			if (content.Annotations is { Count: > 0 } && content.Annotations.OfType<CitationAnnotation>().Any())
			{
				foreach (CitationAnnotation citation in content.Annotations.OfType<CitationAnnotation>())
				{
					// Each citation adds one source entry. A URL is normalized before it is sent,
					// and a citation without one passes null.
					string? url = citation.Url is not null ? NormalizeSupportKnowledgebaseUrl(citation.Url.ToString()) : null;
					webBrowser.ExecuteJavaScript($$$"""
					{
						addSourceResponse("{{{messageId}}}", "{{{JsUtils.JavaScriptStringEncode(url)}}}", "{{{JsUtils.JavaScriptStringEncode(citation.Title)}}}");
					}
					""");
				}
			}
		}

		void AvatarManager_AvatarUpdated(object sender, AvatarUpdatedEventArgs e)
		{
			// Only emails that avatarsTracker knows are updated, each paired with its
			// downloaded-avatar cache key. If none match, the avatar image is never fetched.
			var emailsAndKeys = e.Emails.Where(avatarsTracker.Contains).Select(email => (Email: email, CacheKey: AvatarHelper.GetDownloadedAvatarImageCacheKey(email))).ToList();
			if (emailsAndKeys.Count == 0)
				return;

			// The image is fetched on the calling thread, and the page update is posted to the
			// control's thread.
			var avatar = Program.AvatarManager.GetImage(e);
			this.SafeBeginInvoke(() =>
			{
				// The box may have been disposed by the time the posted delegate runs.
				if (IsDisposed || Disposing)
					return;

				foreach (var (email, cacheKey) in emailsAndKeys)
				{
					// The image is stored only if nothing is cached under the key yet.
					if (!ImageProtocol.ContainsKey(cacheKey))
						ImageProtocol.AddImage(cacheKey, avatar);

					// The 16×16 avatar size is scaled to the control's DPI.
					var size = ScaleUtils.Scale(this, new Size(16, 16));
					var avatarUrl = ImageProtocol.GetImageUrl(cacheKey, size) ?? "";

					webBrowser.ExecuteJavaScript($$$"""
					{
						for (const img of document.querySelectorAll("img.avatar[avatar-email='{{{JsUtils.JavaScriptStringEncode(email)}}}' i]")) {
							img.src = "{{{JsUtils.JavaScriptStringEncode(avatarUrl)}}}";
						}
					}
					""");
				}
			});
		}

		void AvatarManager_CacheCleared(object sender, EventArgs e)
		{
		}
	}

	#endregion
}
