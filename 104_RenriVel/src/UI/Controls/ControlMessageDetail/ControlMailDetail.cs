/*
 * Shows either a single mail or a whole conversation in the inherited browser view, together with
 * a subject header, a tag cloud and an AI summarize button. Refresh(IMail) sends a mail that
 * belongs to a conversation on to Refresh(ConversationItem, ...) when conversations are on. Both
 * paths subscribe to folder item events, build MailDisplayInfo objects, pass them to SetMessages
 * and then call RefreshEnvelope. Folder, settings, network and certificate events are moved to the
 * UI thread with SafeBeginInvoke, where they either inject JavaScript into the loaded page or
 * force a full refresh. State shared across these paths is currentConversation, CurrentMailInfo,
 * the two folder fields and the summarize cancellation source, and detachFolderCallbacks must run
 * before any new folder subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Versioning;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;
using RenriVel.HtmlOperations;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Net;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.AI.zaltaVikService;
using RenriVel.Security;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.UI.AI;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.UI.Security;
using RenriVel.UI.MailDetail;
using RenriVel.UI.Themes;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using CefGlue = Xilium.CefGlue;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Controls.ControlMessageDetail
{
	public class ControlMailDetail : ControlMessageDetail
	{
		/// <summary>
		/// Upper limit on how many loaded messages one TranslateDisplayed call starts translating.
		/// With five messages waiting, only the first three are sent.
		/// </summary>
		private const int MAX_AUTO_TRANSLATE = 3;
		/// <summary>
		/// Filtered folder holding the displayed conversation's mails. Only the conversation
		/// Refresh sets it, detachFolderCallbacks clears it, and getConversationMails reads from
		/// it.
		/// </summary>
		private Folder? conversationFolder = null;
		/// <summary>
		/// Folder whose MailItems events are subscribed. It is either the single mail's own folder
		/// or the same object as conversationFolder.
		/// </summary>
		private Folder? mailFolder = null;
		/// <summary>
		/// Non-null while a conversation is displayed and null in single-mail mode. Several
		/// branches choose between the conversation and the mail by testing this field.
		/// </summary>
		protected ConversationItem? currentConversation = null;
		/// <summary>
		/// Source of the summary run in progress, kept so a second click or HideSummarizeMessage
		/// can cancel it. The run's finally block clears it only if it still points to that run.
		/// </summary>
		private CancellationTokenSource? summarizeCancellationTokenSource;
		private string? headerName;

		/// <summary>
		/// When false, a change to the latest-on-top setting still updates LatestOnTop but does not
		/// re-render the current content.
		/// </summary>
		[DefaultValue(true)]
		public bool RefreshOnSettingsChange { get; set; } = true;
		/// <summary>
		/// When false, CanSummarizeCurrentMessageInternal returns false before any other check, so
		/// the summarize button stays hidden.
		/// </summary>
		[DefaultValue(true)]
		public bool AllowSummarize { get; set; } = true;
		/// <summary>
		/// Derived from CurrentMailInfo, so it is null whenever no mail is selected, including an
		/// empty conversation.
		/// </summary>
		[Category("Mail")]
		public IMail? CurrentMail { get { return CurrentMailInfo?.OriginalMail; } }
		/// <summary>Raised when the mail shown changes (the bound lists follow it).</summary>
		public event EventHandler? CurrentMailChanged;
		/// <summary>
		/// Raised at the end of every Refresh call that gets past its early returns, including a
		/// refresh deferred because the control is hidden.
		/// </summary>
		protected void OnCurrentMailChanged(object sender, EventArgs e) => CurrentMailChanged?.Invoke(sender, e);
		[DefaultValue(false)]
		/// <summary>Whether the header names the folder of the mail (the balloon detail).</summary>
		public bool ShowFolderInHeader { get; set; }

		/// <summary>
		/// When a conversation is refreshed without a chosen mail, a draft is preferred as the
		/// current mail instead of the first unread one.
		/// </summary>
		public bool ExpandDraft { get; set; } = false;
		/// <summary>
		/// Like ExpandDraft, but mails in a Sent folder also count as candidates.
		/// </summary>
		[DefaultValue(false)]
		public bool ExpandSent { get; set; } = false;
		/// <summary>
		/// False while a search found no address or subject hit in the conversation: the hosting
		/// view then expands the matching mails itself.
		/// </summary>
		[DefaultValue(true)]
		public bool ExpandAutomatically { get; set; } = true;
		[DefaultValue(true)]
		public bool ShowTagBar
		{
			get
			{
				return tagBarVisible;
			}
			// The setter acts only on a real change: it updates the cloud's visibility and then
			// raises TagBarVisibilityChanged.
			set
			{
				if (tagBarVisible != value)
				{
					tagBarVisible = value;
					SetTagsVisibility();

					TagBarVisibilityChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}
		public event EventHandler? TagBarVisibilityChanged;
		/// <summary>
		/// Backing field for ShowTagBar. Its initial true matches the DefaultValue attribute.
		/// </summary>
		bool tagBarVisible = true;

		public override Control? DialogOwner
		{
			get
			{
				return base.DialogOwner;
			}
			// The owner is passed on to the tag cloud so that dialogs opened from there get the
			// same owner.
			set
			{
				base.DialogOwner = value;
				controlCategoryClouds.DialogOwner = value;
			}
		}
		/// <summary>
		/// Set only outside design mode and passed to each MailDisplayInfo this control creates.
		/// </summary>
		readonly SecurityManager securityManager;
		readonly RenriVel.UI.Security.PassphraseSource passphraseSource;
		public ConversationItem? CurrentConversation { get { return currentConversation; }  }
		/// <summary>
		/// Wraps the base field currentMessageInfo. The getter returns null if that field holds
		/// display info of any other type.
		/// </summary>
		protected MailDisplayInfo? CurrentMailInfo 
		{
			get { return currentMessageInfo as MailDisplayInfo; }
			set { currentMessageInfo = value; }
		}
		ControlCategoryClouds controlCategoryClouds;
		ControlCategoryContainer controlCategoryContainer;
		ControlButtonSummarize controlButtonSummarize;

		public override int LeftPadding
		{
			get
			{
				return base.LeftPadding;
			}
			set
			{
				base.LeftPadding = value;
			}
		}

		/// <summary>
		/// Builds the hidden summarize button, puts header, button and tag cloud into the category
		/// container, and docks that container in the header table. Outside the designer it
		/// subscribes to global events, and Dispose removes those subscriptions again.
		/// </summary>
		public ControlMailDetail()
		{
			InitializeComponent();

			controlButtonSummarize = new ControlButtonSummarize(Container)
			{
				Text = Resources.UI.Forms.SummarizeButtonReadyText,
				SummarizeState = ControlButtonSummarize.SummarizeStateType.Ready,
				Padding = new Padding(8, 4, 8, 4),
				Margin = new Padding(3, 0, 3, 0),
				Visible = false,
				CanUseNativeControl = false
			};
			controlButtonSummarize.Click += controlButtonSummarize_Click;

			header.AutoSize = false;

			controlCategoryContainer.Controls.Add(header);
			controlCategoryContainer.Controls.Add(controlButtonSummarize);
			controlCategoryContainer.Controls.Add(controlCategoryClouds);

			// The container is told which child is the header and which is the tag cloud.
			// ButtonControl is set later by EnableSummarizeButton and DisableSummarizeButton.
			controlCategoryContainer.OtherControl = header;
			controlCategoryContainer.CategoryControl = controlCategoryClouds;

			tableLayout_Header.Controls.Add(controlCategoryContainer);

			if (!UIUtils.DesignMode)
			{
				securityManager = Program.SecurityManager;
				passphraseSource = Program.PassphraseSource;

				header.SubjectChanged += header_SubjectChanged;
				securityManager.CertificatesUpdated += SecurityManager_CertificatesUpdated;

				// Read from the setting before subscribing, so the first value does not depend on
				// a change event arriving.
				ShowTagBar = CommonSettings.ShowMailTagBar;
				CommonSettings.ShowMailTagBarChanged += CommonSettings_ShowMailTagBarChanged;

				LatestOnTop = Program.Settings.ConversationsOrderLatestOnTop;
				Program.Settings.ValueStored += Settings_ValueStored;

				Program.AccountManager.OnlineChanged += AccountManager_OnlineChanged;
				NetworkAvailability.NetworkAvailabilityChanged += NetworkAvailability_NetworkAvailabilityChanged;

				// After the browser is recreated, the LoadEnd handler has to be attached to the
				// new instance. ControlMailDetail_BrowserHasBeenRecreated does that.
				BrowserHasBeenRecreated += ControlMailDetail_BrowserHasBeenRecreated;
				webBrowser.LoadEnd += WebBrowser_LoadEnd;
			}
		}

		/// <summary>
		/// An async void event handler. ConfigureAwait(true) keeps the continuation on the UI
		/// thread, and SummarizeSelectedMessage catches its own errors.
		/// </summary>
		private async void controlButtonSummarize_Click(object? sender, EventArgs e)
		{
			await SummarizeSelectedMessage().ConfigureAwait(true);
		}

		/// <summary>
		/// Works as a three-state toggle. A click while Generating cancels and returns to Ready. A
		/// click when Done closes the old box and generates again. A click when Ready shows a
		/// cached summary, or else streams a new one. In each successful case the button hides two
		/// seconds later unless the state has changed in the meantime.
		/// </summary>
		public async Task SummarizeSelectedMessage()
		{
			if (!CanSummarizeCurrentMessage())
				return;

			// A second click during generation acts as a stop: the run is cancelled and the button
			// goes back to Ready.
			if (controlButtonSummarize.SummarizeState == ControlButtonSummarize.SummarizeStateType.Generating)
			{
				summarizeCancellationTokenSource?.Cancel();
				summarizeCancellationTokenSource = null;
				controlButtonSummarize.SummarizeState = ControlButtonSummarize.SummarizeStateType.Ready;
				return;
			}

			// If no chat service can be obtained, the method returns and the button keeps its
			// current state.
			if (!AISettingsUtils.TryGetChatService(
					Program.AIServiceManager,
					this,
					out var chatService,
					true))
			{
				return;
			}

			if (controlButtonSummarize.SummarizeState == ControlButtonSummarize.SummarizeStateType.Done)
			{
				// the results might not be outdated, but at least the button will be visible with the generated summary
				EnableSummarizeButton();
				HideSummarizeMessage();
			}

			controlButtonSummarize.SummarizeState = ControlButtonSummarize.SummarizeStateType.Generating;			

			// In conversation mode these are the conversation's mails in display order. Otherwise
			// it is the current mail alone, or an empty list when none is set.
			IReadOnlyList<IMail> mailsForSummary;
			if (UseConversations)
			{
				mailsForSummary = GetConversationMailsForSummary().ToArray();
			}
			else
			{
				var mailInfo = CurrentMailInfo;
				mailsForSummary = mailInfo != null ? [mailInfo.OriginalMail] : Array.Empty<IMail>();
			}

			// Disposed when the method ends. The field holding a reference to it is cleared in
			// finally, but only if it still belongs to this run.
			using var cancellationTokenSource = new CancellationTokenSource();
			var cancellationToken = cancellationTokenSource.Token;
			summarizeCancellationTokenSource = cancellationTokenSource;

			try
			{
				if (AIService.TryGetCachedSummary(mailsForSummary, out var cachedSummary))
				{
					ShowSummarizeMessage(cachedSummary, CurrentConversation?.Subject, false);
					controlButtonSummarize.SummarizeState = ControlButtonSummarize.SummarizeStateType.Done;
					// The delay uses the run's token. A cancel during these two seconds throws
					// OperationCanceledException, which is swallowed below, and the button stays
					// visible.
					await Task.Delay(2000, cancellationToken);

					// This re-check matters because during the delay the user may have closed the
					// box or started another run. In that case the state is no longer Done and the
					// button is left as it is.
					if (controlButtonSummarize.SummarizeState == ControlButtonSummarize.SummarizeStateType.Done)
						DisableSummarizeButton();

					return;
				}

				ShowSummarizeMessage(
					Resources.UI.Forms.SummarizeButtonGeneratingMessageText,
					CurrentConversation?.Subject,
					true);

				var summaryStream = AIService.GenerateSummaryAsync(
					chatService,
					mailsForSummary,
					CultureChanger.Instance.CurrentCulture.EnglishName,
					cancellationToken);
				StringBuilder summaryBuilder = new();

				// Each chunk is appended inside a UI-thread callback that drops it once the run is
				// cancelled. The box is then redrawn with the whole text received so far.
				await foreach (var message in summaryStream)
				{
					// Stops pulling further chunks from the stream as soon as the run is
					// cancelled.
					cancellationToken.ThrowIfCancellationRequested();
					this.SafeBeginInvoke(() =>
					{
						if (cancellationToken.IsCancellationRequested)
							return;

						summaryBuilder.Append(message);
						ShowSummarizeMessage(summaryBuilder.ToString(), CurrentConversation?.Subject, false);
						controlButtonSummarize.SummarizeState = ControlButtonSummarize.SummarizeStateType.Done;
					});
				}

				await Task.Delay(2000, cancellationToken);

				if (controlButtonSummarize.SummarizeState == ControlButtonSummarize.SummarizeStateType.Done)
					DisableSummarizeButton();
			}
			catch (AIException aiException)
			{
				// A terms-of-use error goes to the background AI error handler. Any other
				// AIException is shown through the licensing source's error display.
				this.SafeBeginInvoke(() =>
				{
					if (cancellationToken.IsCancellationRequested)
						return;

					controlButtonSummarize.SummarizeState = ControlButtonSummarize.SummarizeStateType.Done;
					ShowSummarizeMessage(Resources.UI.Forms.SummarizeMessageFailedText, CurrentConversation?.Subject, true);

					if (aiException.AIError == AIError.TermsOfUseNotAccepted)
					{
						BackgroundAIErrorHandler.Handle(aiException);
					}
					else
					{
						Program.LicensingManager.Source.ShowAIError(
							this,
							aiException);
					}
				});
			}
			catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
			{
			}
			catch (AIServiceConfigurationException ex)
			{
				this.SafeBeginInvoke(() =>
				{
					if (cancellationToken.IsCancellationRequested)
						return;

					controlButtonSummarize.SummarizeState = ControlButtonSummarize.SummarizeStateType.Done;
					ShowSummarizeMessage(ex.Message, CurrentConversation?.Subject, true);
				});
			}
			catch (Exception)
			{
				this.SafeBeginInvoke(() =>
				{
					if (cancellationToken.IsCancellationRequested)
						return;

					controlButtonSummarize.SummarizeState = ControlButtonSummarize.SummarizeStateType.Done;
					ShowSummarizeMessage(Resources.UI.Forms.SummarizeMessageFailedText, CurrentConversation?.Subject, true);
				});
			}
			finally
			{
				// A newer run may already have replaced the field, so it is cleared only when it
				// still holds this run's source.
				if (ReferenceEquals(summarizeCancellationTokenSource, cancellationTokenSource))
					summarizeCancellationTokenSource = null;
			}
		}

		/// <summary>
		/// Detaches the button from the container and hides it. Invalidate repaints the container
		/// without it.
		/// </summary>
		private void DisableSummarizeButton()
		{
			controlCategoryContainer.ButtonControl = null;
			controlButtonSummarize.Visible = false;
			controlCategoryContainer.Invalidate();
		}

		/// <summary>
		/// Checks CanSummarizeCurrentMessage again, so the button is never shown for mail that
		/// cannot be summarized.
		/// </summary>
		private void EnableSummarizeButton()
		{
			if (CanSummarizeCurrentMessage())
			{
				controlCategoryContainer.ButtonControl = controlButtonSummarize;
				controlButtonSummarize.Visible = true;
				controlCategoryContainer.Invalidate();
			}
		}

		/// <summary>
		/// The JavaScript box was closed. The state is set to Ready at once, and the button itself
		/// is restored on the UI thread.
		/// </summary>
		protected override void OnSummarizeMessageBoxClose(CefGlue.CefProcessMessage message, CefGlue.CefListValue messageArguments)
		{
			controlButtonSummarize.SummarizeState = ControlButtonSummarize.SummarizeStateType.Ready;
			this.SafeBeginInvoke(() =>
			{
				// re-enable summarize button
				EnableSummarizeButton();
				HideSummarizeMessage();
			});
		}

		/// <summary>
		/// The body text and the resource subject are JavaScript-encoded before being put inside
		/// quotes. isError selects the CSS class.
		/// </summary>
		private void ShowSummarizeMessage(string message, string? subject, bool isError = false)
		{
			string messageSubject = Resources.UI.Forms.SummarizeMessageSubjectText;
			string messageClass = isError ? "summary-message-error" : "summarize-message-text";
			
			string script = $"showSummarizeMessageBox('{JsUtils.JavaScriptStringEncode(message)}', '{JsUtils.JavaScriptStringEncode(messageSubject)}', '{messageClass}');";

			// The script is only returned if the state is still Generating or Done when the
			// deferred callback runs. A message queued before the user closed the box is therefore
			// not shown.
			ExecuteJavaScriptAfterLoad(() =>
			{
				if (controlButtonSummarize.SummarizeState is ControlButtonSummarize.SummarizeStateType.Generating
					or ControlButtonSummarize.SummarizeStateType.Done)
				{
					return new[] { script };
				}

				return Array.Empty<string>();
			});
		}

		/// <summary>
		/// Also cancels any run in progress. It does not null the field; the run's own finally
		/// block does that.
		/// </summary>
		private void HideSummarizeMessage()
		{
			ExecuteJavaScriptWithTest("hideSummarizeMessageBox()");
			controlButtonSummarize.SummarizeState = ControlButtonSummarize.SummarizeStateType.Ready;
			controlButtonSummarize.Text = Resources.UI.Forms.SummarizeButtonReadyText;
			summarizeCancellationTokenSource?.Cancel();
		}

		/// <summary>
		/// If the account manager is offline, contextual replies are hidden. If online with enabled
		/// suggestions, they are injected into the message frame. Otherwise any existing replies
		/// block is removed. After that, the task and event badges are shown or hidden.
		/// </summary>
		protected override void UpdateEmailAnalysisUI(string messageId, MailDisplayInfo info, AnalyzeEmailResponse? analysis)
		{
			// Counts as detected at Medium or High confidence, unless the mail is also cold with
			// Medium or High cold confidence. High confidence with High cold confidence gives
			// false; High confidence with Low cold confidence gives true.
			static bool IsDetected(
				DetectionConfidence confidence,
				bool isColdEmail,
				ColdEmailConfidence coldEmailConfidence)
			{
				bool detected = confidence is DetectionConfidence.Medium or DetectionConfidence.High;
				if (detected && isColdEmail)
					detected = coldEmailConfidence is not ColdEmailConfidence.Medium and not ColdEmailConfidence.High;
				return detected;
			}

			MailAccount? account = info.MailItem?.GetMailAccount();

			CefGlue.CefFrame? frame = getFrameByMessageId(messageId);
			if (!Program.AccountManager.IsOnline)
			{
				SetContextualRepliesVisibility(messageId, false);
			}
			else if (AISettingsUtils.IsContextualRepliesEnabled(account)
				&& analysis?.Suggestions is { Length: > 0 } suggestions)
			{
				// Injection is skipped when the frame is gone or the message's load has been
				// cancelled.
				if (frame != null
					&& !GetMessageCancellationToken(messageId).IsCancellationRequested)
				{
					IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
					
					webBrowser.ExecuteJavaScript(
						ContextualReplies.GenerateInjectJavaScript(
							messageId,
							suggestions,
							theme.ContextualRepliesColors.ButtonColors.ToRepliesColors(),
							theme.ContextualRepliesColors.DarkButtonColors.ToRepliesColors(),
							theme.ContextualRepliesColors.RoundedCorners),
						frame);
					ExecuteJavaScriptWithTest("resize(true);");
					bool isDark;
					// The contrast check runs only when frameIsDark returns true for this message.
					if (frameIsDark(messageId, out isDark))
						ExecuteJavaScriptWithTest("checkContrastOfTextAndBackground()", frame);
					ExecuteJavaScriptWithTest("setDescriptionElementsVisibility();", frame);
					ExecuteJavaScriptWithTest($"restoreOpacity('{messageId}');");
					HighlightTextAfterLoad(frame);
				}
			}
			else if (frame != null)
			{
				webBrowser.ExecuteJavaScript(
					"document.getElementById('contextual_replies')?.remove();",
					frame);
			}

			TaskDetection? taskDetection = analysis?.TaskDetection;
			EventDetection? eventDetection = analysis?.EventDetection;
			bool eventDetected = AISettingsUtils.IsEventDetectionEnabled(account)
				&& eventDetection is { } eventDetectionValue
				&& IsDetected(
					eventDetectionValue.Confidence,
					eventDetectionValue.IsColdEmail,
					eventDetectionValue.ColdEmailConfidence);

			// Task detection is tested only when no event was detected, so the event badge wins.
			// If both are detected, the event is shown and the task is hidden.
			bool taskDetected = !eventDetected
				&& AISettingsUtils.IsTaskDetectionEnabled(account)
				&& taskDetection is { } taskDetectionValue
				&& IsDetected(
					taskDetectionValue.Confidence,
					taskDetectionValue.IsColdEmail,
					taskDetectionValue.ColdEmailConfidence);

			if (taskDetected)
			{
				ExecuteJavaScriptWithTest($"showAdditionalInfo('{messageId}', 'ai_task_detected');");
			}
			else
			{
				ExecuteJavaScriptWithTest($"hideAdditionalInfo('{messageId}', 'ai_task_detected');");
			}

			if (eventDetected)
			{
				ExecuteJavaScriptWithTest($"showAdditionalInfo('{messageId}', 'ai_event_detected');");
			}
			else
			{
				ExecuteJavaScriptWithTest($"hideAdditionalInfo('{messageId}', 'ai_event_detected');");
			}

			base.UpdateEmailAnalysisUI(messageId, info, analysis);
		}

		/// <summary>
		/// Handles navigation to URLs of the form aireply:&lt;messageId&gt;/&lt;index&gt;. For
		/// example, aireply:abc/2 gives message id "abc" and index 2. Any aireply URL returns true
		/// with navigation cancelled, even if it is malformed.
		/// </summary>
		protected override bool HandleCustomScheme(Uri uri, Common.UI.Controls.CefWebBrowserEx.BrowseEventArgs e)
		{
			if (uri.Scheme != "aireply")
				return false;

			e.Cancel = true;

			string suffix = uri.OriginalString;
			const string prefix = "aireply:";
			if (suffix.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
				suffix = suffix.Substring(prefix.Length);
			int lastSlashIndex = suffix.LastIndexOf('/');
			// A value of 0 or less rejects both a missing slash and an empty message id.
			if (lastSlashIndex <= 0)
				return true;
			if (!int.TryParse(suffix[(lastSlashIndex + 1)..], out int suggestionIndex))
				return true;

			string messageId = suffix[..lastSlashIndex];
			if (!tryGetMail(messageId, out var mailInfo) || mailInfo == null)
				return true;

			// The index is checked against the cached analysis. If the message has no cached
			// analysis, the click is ignored.
			if (!AICache.TryGetEmailAnalysis(GetAnalysisCacheKey(messageId, mailInfo), out var analysis)
				|| suggestionIndex < 0
				|| suggestionIndex >= analysis.Suggestions.Length)
			{
				return true;
			}

			string? suggestion = analysis.Suggestions[suggestionIndex];
			if (suggestion == null)
				return true;

			// Opens a reply-all carrying the chosen suggestion text, on the UI thread.
			this.SafeBeginInvoke(() =>
			{
				PerformMailAction(
					mailInfo.OriginalMail,
					CommonOperations.MailActionType.ReplyAllWithContextualSuggestion,
					[suggestion]);
			});

			return true;
		}

		/// <summary>
		/// The key combines the account's analysis configuration with the envelope Message-ID. When
		/// the header has none, the display message id is used instead.
		/// </summary>
		private static string GetAnalysisCacheKey(string messageId, MailDisplayInfo mailInfo)
			=> AISettingsUtils.GetEmailAnalysisConfiguration(mailInfo.MailItem?.GetMailAccount())
				.BuildCacheKey(mailInfo.MailEnvelope.MessageId.Id ?? messageId);

		private void SetContextualRepliesVisibility(string messageId, bool visible)
		{
			CefGlue.CefFrame? frame = getFrameByMessageId(messageId);
			if (frame == null)
				return;

			// Shows or hides the replies block through its display style, then calls resize so the
			// layout follows.
			string script = visible
				? "document.getElementById('contextual_replies')?.style.removeProperty('display');"
				: "document.getElementById('contextual_replies')?.style.setProperty('display', 'none');";
			webBrowser.ExecuteJavaScript(script, frame);
			ExecuteJavaScriptWithTest("resize(true);");
		}

		/// <summary>
		/// Code in designer style. MemberNotNull tells the compiler that both fields are set. The
		/// tag cloud starts hidden and limited to one line.
		/// </summary>
		[MemberNotNull(nameof(controlCategoryClouds))]
		[MemberNotNull(nameof(controlCategoryContainer))]
		private void InitializeComponent()
		{
			controlCategoryClouds = new ControlCategoryClouds();
			controlCategoryContainer = new ControlCategoryContainer();
			SuspendLayout();
			// 
			// progressBar
			// 
			progressBar.Location = new System.Drawing.Point(0, 21);
			// 
			// controlCategoryClouds
			// 
			controlCategoryClouds.AllowHide = true;
			controlCategoryClouds.AllowLineBreak = false;
			controlCategoryClouds.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			controlCategoryClouds.ItemType = RenriVel.Storage.Application.ItemType.Mail;
			controlCategoryClouds.ShowMoreItems = true;
			controlCategoryClouds.Location = new System.Drawing.Point(322, 3);
			controlCategoryClouds.Margin = new Padding(0);
			controlCategoryClouds.MaxVisibleLines = 1;
			controlCategoryClouds.Name = "controlCategoryClouds";
			controlCategoryClouds.Padding = new Padding(0, 0, 10, 0);
			controlCategoryClouds.Size = new System.Drawing.Size(75, 0);
			controlCategoryClouds.TabIndex = 5;
			controlCategoryClouds.Visible = false;
			controlCategoryClouds.HideNeeded += controlCategoryClouds_HideNeeded;
			// 
			// controlCategoryContainer
			// 
			controlCategoryContainer.Dock = DockStyle.Top;
			controlCategoryContainer.AutoSize = true;
			controlCategoryContainer.Margin = Padding.Empty;
			// 
			// ControlMailDetail
			// 
			Name = "ControlMailDetail";
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Shows one mail, or its conversation when conversations are on. Rendering happens now if
		/// the control is visible and deferred until it is shown otherwise.
		/// </summary>
		public void Refresh(IMail mail, MessageFormatType? messageFormat = null)
		{
			if (UIUtils.DesignMode)
				return;

			using (refreshLock.EnterScope())
			{
				var mailInfo = (MailDisplayInfo?)CreateDisplayInfo(mail);

				// The equality short-circuit applies only with conversations on or no conversation
				// displayed. In single-mail mode with a conversation on screen, the same mail
				// still refreshes so the view leaves the conversation.
				if (UseConversations || this.currentConversation == null)
				{
					//If a mail is displayed in a window, the mail instance may be the same, but other properties might have changed - quite sure
					if (CurrentMailInfo != null && CurrentMailInfo.Equals(mailInfo) || (CurrentMailInfo == null && mailInfo == null))
						return;
				}

				// Old folder subscriptions are removed before any of the following early returns.
				detachFolderCallbacks();

				if (IsDisposed || Disposing)
					return;

				// For a ghost mail the method returns without changing what is displayed.
				if (mailInfo?.MailItem?.IsGhost == true)
					return;

				this.desiredMessageFormat = messageFormat;

				initLoad();

				this.currentConversation = null;
				this.CurrentMailInfo = mailInfo;

				// A mail with a conversation id is redirected to the conversation Refresh, with
				// mailInfo passed along as the mail to make current.
				if (UseConversations && CurrentMailInfo?.MailItem != null && CurrentMailInfo.MailItem.Folder != null && CurrentMailInfo.MailItem.Folder.Account.IsSet() && CurrentMailInfo.MailItem.DataObject.ConversationId != null)
				{
					var conversation = BaseCommonOperations.GetConversation(CurrentMailInfo.MailItem);
					if (conversation != null)
					{
						Refresh(conversation, mailInfo);
						return;
					}
				}

				// The page is rendered now if the control is visible or there is nothing to show.
				// Otherwise refreshWhenShown makes OnVisibleChanged force a refresh later.
				if (this.Visible || CurrentMailInfo == null)
				{
					// The browser stays hidden until WebBrowser_LoadEnd sees the main frame finish
					// loading.
					this.webBrowser.Visible = false;
					List<RenriVel.UI.MailDetail.CommonMessageDisplayInfo> messagesInfo = new List<RenriVel.UI.MailDetail.CommonMessageDisplayInfo>();
					if (this.CurrentMailInfo != null)
					{
						messagesInfo.Add(this.CurrentMailInfo);

						if (CurrentMailInfo.MailItem != null && CurrentMailInfo.MailItem.Folder != null)
						{
							mailFolder = CurrentMailInfo.MailItem.Folder;

							mailFolder.MailItems.RemoveItems += MailItems_RemoveItems;
							mailFolder.MailItems.RefreshItems += MailItems_RefreshItems;
							// This Activate is matched by Deactivate in detachFolderCallbacks.
							mailFolder.MailItems.Activate();
						}
					}

					SetMessages(messagesInfo);

					if (this.CurrentMailInfo != null)
						this.headerName = this.CurrentMailInfo.OriginalMail.Envelope.Subject;

					this.RefreshEnvelope();

					RefreshCategories();
				}
				else if (!this.Visible) //Avoiding a flicker
				{
					refreshWhenShown = true;
				}

				OnCurrentMailChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Builds one script, guarded by a check on isLoaded, that re-renders the header of each
		/// removed mail still displayed. The script runs on the UI thread.
		/// </summary>
		private void MailItems_RemoveItems(object? sender, ItemEventArgs<MailItem> e)
		{
			this.SafeBeginInvoke(() =>
			{
				StringBuilder sb = StringBuilderCache.Acquire(16);
				sb.Append("if (typeof(isLoaded) !== 'undefined') {");
				foreach (var item in e.Items)
				{
					string messageMainId = FindMessageIdByInfo(CreateDisplayInfo(item));
					if (!string.IsNullOrEmpty(messageMainId) && tryGetMail(messageMainId, out var main))
						getBehaviorHandler(main)?.GetHtmlForMessageHeader(main, null, messageMainId, TextWriter.Null, sb);
				}
				sb.Append("}");
				ExecuteJavaScriptWithTestAssert(StringBuilderCache.GetStringAndRelease(sb));
			});

		}

		public void Refresh(ConversationItem conversation, MessageFormatType? messageFormat = null)
		{
			Refresh(conversation, null, messageFormat);
		}

		/// <summary>
		/// A null mailInfo lets the method pick which mail becomes current.
		/// </summary>
		public void Refresh(ConversationItem conversation, MailDisplayInfo? mailInfo, MessageFormatType? messageFormat = null)
		{
			if (UIUtils.DesignMode)
				return;

			using (refreshLock.EnterScope())
			{
				// Refreshing the same conversation does nothing. ForceRefresh sets
				// currentConversation to null first so this check does not stop it.
				if (currentConversation != null && currentConversation.Equals(conversation) || (currentConversation == null && conversation == null))
					return;

				detachFolderCallbacks();

				if (IsDisposed || Disposing)
					return;

				desiredMessageFormat = messageFormat;

				initLoad();

				this.currentConversation = conversation;

				// CurrentMailInfo is tested here before it is reset on the next lines.
				if (this.Visible || CurrentMailInfo == null)
				{
					this.webBrowser.Visible = false;
					this.CurrentMailInfo = null;
					List<MailDisplayInfo> items = new List<MailDisplayInfo>();
					if (conversation != null && conversation.Folder != null && conversation.Folder.Account.IsSet() && conversation.Folder.Account.FolderCache != null)
					{
						// Filters the account's all-items folder to non-deleted mails with this
						// conversation id. The same object becomes mailFolder, so both sets of
						// events attach to it.
						conversationFolder = conversation.Folder.Account.FolderCache.AllItemFolder.CreateFilteredFolder(BooleanQuery.MatchAll(new NotDeletedQuery(), new ConversationIdQuery(conversation.ConversationId)), false);

						conversationFolder.ConversationItems.RefreshItems += ConversationItems_RefreshItems;
						conversationFolder.ConversationItems.Activate();

						mailFolder = conversationFolder;

						mailFolder.MailItems.RemoveItems += MailItems_RemoveItems;
						mailFolder.MailItems.RefreshItems += MailItems_RefreshItems;
						mailFolder.MailItems.Activate();

						foreach (MailItem item in getConversationMails())
						{
							var displayInfo = (MailDisplayInfo)CreateDisplayInfo(item)!;
							items.Add(displayInfo);
						}
					}

					if (mailInfo == null)
					{
						// Picks the last draft (or sent mail, with ExpandSent) in display order,
						// otherwise the newest mail. For example, with LatestOnTop false and items
						// [A read, B draft, C read], ExpandDraft picks B; with no draft it picks
						// C.
						if (ExpandDraft || ExpandSent)
						{
							MailDisplayInfo? last = LatestOnTop ? items.FirstOrDefault(m => (m.MailItem?.IsDraft ?? false) || (ExpandSent && m.MailItem?.Folder?.SpecialType == SpecialFolderType.Sent)) : items.LastOrDefault(m => (m.MailItem?.IsDraft ?? false) || (ExpandSent && m.MailItem?.Folder?.SpecialType == SpecialFolderType.Sent));
							if (last != null)
								CurrentMailInfo = last;
							else
								CurrentMailInfo = items.Count > 0 ? (LatestOnTop ? items.First() : items.Last()) : null;
						}
						else if (items.Count > 0)
						{
							//expand first unread
							MailDisplayInfo? first = items.FirstOrDefault(m => m.MailItem != null && (m.MailItem.Flags & MailFlags.HasBeenRead) == 0);
							// Takes the first unread mail in display order. If none is unread, it
							// takes the newest: the first item with LatestOnTop, otherwise the
							// last.
							if (first != null)
								CurrentMailInfo = first;
							else if (LatestOnTop)
								CurrentMailInfo = items.First();
							else
								CurrentMailInfo = items.Last();
						}
						else
						{
							CurrentMailInfo = null;
						}
					}
					else
					{
						CurrentMailInfo = mailInfo;
					}

					SetMessages(items.Cast<RenriVel.UI.MailDetail.CommonMessageDisplayInfo>());
					RefreshEnvelope();

					RefreshCategories();
				}
				else if (!this.Visible) //Avoiding a flicker
				{
					refreshWhenShown = true;
				}

				OnCurrentMailChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Header and progress bar are shown only when a mail is current. The subject comes from
		/// the conversation if one is shown. A summary that is running or finished is closed,
		/// because it belonged to the previous content.
		/// </summary>
		public void RefreshEnvelope()
		{
			if (header != null && !header.IsDisposed && !header.Disposing)
			{
				this.header.Visible = progressBar.Visible = CurrentMailInfo != null;

				if (CurrentMailInfo == null)
				{
					this.webBrowser.Visible = false;
				}

				SetTagsVisibility();

				if (CurrentMailInfo == null)
				{
					header.Subject = null;
					progressBar.StopInfiniteProgress();
				}
				else
				{
					header.Subject = currentConversation == null ? CurrentMailInfo.OriginalMail.Envelope.Subject : currentConversation.Subject;
					header.ReadOnly = CurrentMailInfo.ReadOnly;
				}

				if (controlButtonSummarize.SummarizeState is ControlButtonSummarize.SummarizeStateType.Generating
					or ControlButtonSummarize.SummarizeStateType.Done)
				{
					HideSummarizeMessage();
				}

				UpdateSummarizeButtonAvailability();

				// Layout is recomputed after the subject changes so the header, button and cloud
				// share the row again.
				controlCategoryContainer.PerformLayout(header, nameof(header.Subject));
			}
		}

		private void UpdateSummarizeButtonAvailability()
		{
			if (CanSummarizeCurrentMessage())
				EnableSummarizeButton();
			else
				DisableSummarizeButton();
		}

		/// <summary>
		/// Returns false if an object was already disposed, so checks made during teardown do not
		/// throw.
		/// </summary>
		public bool CanSummarizeCurrentMessage()
		{
			try
			{
				return CanSummarizeCurrentMessageInternal();
			}
			catch (ObjectDisposedException)
			{
				return false;
			}
		}

		private bool CanSummarizeCurrentMessageInternal()
		{
			if (!AllowSummarize)
				return false;

			// A hidden conversation view uses the first mail's account and folder. Otherwise the
			// current mail decides. In both cases a single encrypted mail blocks summarizing.
			if (UseConversations && currentConversation != null && !Visible)
			{
				var mailsInConversation = GetConversationMailsForSummary().ToArray();
				var firstMail = mailsInConversation.FirstOrDefault();
				if (firstMail == null || mailsInConversation.Any(IsEncrypted))
					return false;

				var account = firstMail.GetMailAccount();
				return AISettingsUtils.CanSummarizeMessage(
					account,
					true,
					firstMail.Folder.IsSpamOrTrashFolder());
			}

			var mailInfo = CurrentMailInfo;
			if (mailInfo == null)
				return false;

			bool messageEncrypted = IsEncrypted(mailInfo)
				|| (UseConversations && GetConversationMailsForSummary().Any(IsEncrypted));
			bool isSpamOrTrash = mailInfo.MailItem?.Folder?.IsSpamOrTrashFolder() == true;
			return !messageEncrypted
				&& AISettingsUtils.CanSummarizeMessage(
					getAccount(),
					true,
					isSpamOrTrash);
		}

		/// <summary>
		/// A mail counts as encrypted if its flag says so, or if any MIME part at any depth is
		/// PGP/MIME, S/MIME or PGP EML.
		/// </summary>
		private static bool IsEncrypted(IMail mail)
		{
			return mail is MailItem mailItem && mailItem.Flags.HasFlag(MailFlags.IsEncrypted)
				|| ContainsEncryptedPart(mail.MimeStructure);
		}

		private static bool ContainsEncryptedPart(IMimePart part)
		{
			return SigningEncryptionInfo.IsPgpMimeEncrypted(part)
				|| SigningEncryptionInfo.IsSMimeEncrypted(part)
				|| SigningEncryptionInfo.IsPgpEml(part)
				|| part.Subparts.Any(ContainsEncryptedPart);
		}

		/// <summary>
		/// At the display level, inline PGP also counts, as does the decoder's result once the info
		/// is initialized.
		/// </summary>
		private static bool IsEncrypted(MailDisplayInfo mailInfo)
		{
			if (IsEncrypted(mailInfo.OriginalMail) || mailInfo.ContainsInlinePgp)
				return true;

			return mailInfo.Initialized && mailInfo.Decoder?.Info?.IsEncrypted == true;
		}

		/// <summary>
		/// Read-only comes from the control and is forced on for a read-only folder or mail. A
		/// conversation takes precedence over the current mail as the tagged item.
		/// </summary>
		private void RefreshCategories()
		{
			controlCategoryClouds.ReadOnly = this.ReadOnly;
			if (currentConversation != null)
			{
				if (currentConversation?.Folder.IsReadOnly == true)
					controlCategoryClouds.ReadOnly = true;
				controlCategoryClouds.CategorizableItem = currentConversation;
			}
			else if (CurrentMailInfo != null && CurrentMailInfo?.MailItem != null)
			{
				if (CurrentMailInfo?.MailItem?.IsReadOnly == true)
					controlCategoryClouds.ReadOnly = true;
				controlCategoryClouds.CategorizableItem = CurrentMailInfo.MailItem;
			}
			else
				controlCategoryClouds.CategorizableItem = null;
		}

		public void ForceRefresh()
		{
			ForceRefreshWithPreferredMessageFormat(desiredMessageFormat);
		}

		/// <summary>
		/// Clears the current conversation or mail before refreshing, so the equality guards in
		/// Refresh do not skip the call.
		/// </summary>
		public override void ForceRefreshWithPreferredMessageFormat(MessageFormatType? messageFormat)
		{
			desiredMessageFormat = messageFormat;

			if (currentConversation != null)
			{
				var tmpCurrentConversation = this.currentConversation;
				currentConversation = null;
				Refresh(tmpCurrentConversation, messageFormat);
			}
			else if (CurrentMailInfo != null)
			{
				var tmpCurrentMail = this.CurrentMailInfo.OriginalMail;
				CurrentMailInfo = null;
				Refresh(tmpCurrentMail, messageFormat);
			}
		}

		public IMail? GetFocusedMail()
		{
			if (GetFocusedMessage() is CommonMailDisplayInfo commonInfo)
				return commonInfo.OriginalMail;

			return null;
		}

		/// <summary>
		/// The mail keys are looked up inside the callback rather than now, and mails that are not
		/// displayed are skipped.
		/// </summary>
		public void ExpandMails(IEnumerable<IMail> mails)
		{
			ExecuteJavaScriptAfterLoad(() =>
			{
				StringBuilder sb = StringBuilderCache.Acquire(16);
				foreach (var mail in mails)
				{
					string mailKey = FindMessageIdByInfo(CreateDisplayInfo(mail));
					if (!string.IsNullOrEmpty(mailKey))
						sb.Append(CommonMailDetailUtils.GetJavaScript("expandMessage", mailKey, false));
				}

				return Enumerable.Repeat(StringBuilderCache.GetStringAndRelease(sb), 1);
			});
		}

		/// <summary>
		/// Yields an empty script when the mail is not among the displayed messages.
		/// </summary>
		public void ScrollToMail(IMail? mail)
		{
			if (mail == null)
				return;

			ExecuteJavaScriptAfterLoad(() =>
			{
				var mailKey = FindMessageIdByInfo(CreateDisplayInfo(mail));
				if (!string.IsNullOrEmpty(mailKey))
					return Enumerable.Repeat($"scrollToMail('{mailKey}'); ", 1);
				return Enumerable.Repeat("", 1);
			});
		}

		protected override MailAccount? getAccount()
		{
			if (CurrentMailInfo?.OriginalMail is MailItem mailItem)
				return mailItem.GetMailAccount();
			else
				return base.getAccount();
		}

		/// <summary>
		/// Sorts the conversation's mails by ReceivedDate, newest first when LatestOnTop is set.
		/// Without a conversation folder the result is empty.
		/// </summary>
		private IEnumerable<MailItem> getConversationMails()
		{
			if (conversationFolder == null)
				return Array.Empty<MailItem>();

			return LatestOnTop ? conversationFolder.MailItems.OrderByDescending(item => item.ReceivedDate) : conversationFolder.MailItems.OrderBy(item => item.ReceivedDate);
		}

		/// <summary>
		/// When no conversation folder is subscribed, for example because rendering was deferred, a
		/// fresh filtered folder is built. That folder is neither subscribed nor activated.
		/// </summary>
		private IEnumerable<MailItem> GetConversationMailsForSummary()
		{
			if (conversationFolder is not null)
				return getConversationMails();

			Folder? sourceFolder = currentConversation?.Folder;
			if (sourceFolder?.Account.IsSet() != true || sourceFolder.Account.FolderCache is not AccountFolderCache accountFolderCache)
				return Array.Empty<MailItem>();

			var summaryQuery = BooleanQuery.MatchAll(
				new NotDeletedQuery(),
				new ConversationIdQuery(currentConversation!.ConversationId!));
			MailItemCollection summaryMails = accountFolderCache.AllItemFolder.CreateFilteredFolder(summaryQuery, false).MailItems;

			return LatestOnTop
				? summaryMails.OrderByDescending(item => item.ReceivedDate)
				: summaryMails.OrderBy(item => item.ReceivedDate);
		}

		/// <summary>
		/// Unsubscribes, deactivates and nulls both folders. A second call finds both fields null
		/// and does nothing.
		/// </summary>
		private void detachFolderCallbacks()
		{
			if (conversationFolder != null)
			{
				conversationFolder.ConversationItems.RefreshItems -= ConversationItems_RefreshItems;
				conversationFolder.ConversationItems.Deactivate();
				conversationFolder = null;
			}
			if (mailFolder != null)
			{
				mailFolder.MailItems.RemoveItems -= MailItems_RemoveItems;
				mailFolder.MailItems.RefreshItems -= MailItems_RefreshItems;
				mailFolder.MailItems.Deactivate();
				mailFolder = null;
			}
		}

		/// <summary>
		/// Returns a new object on every call. Other code compares these objects with Equals and
		/// FindMessageIdByInfo, not by reference.
		/// </summary>
		public override RenriVel.UI.MailDetail.CommonMailDisplayInfo? CreateDisplayInfo(IMail mail)
		{
			if (mail == null)
				return null;
			else
				return new MailDisplayInfo(this, mail, securityManager, passphraseSource);
		}

		private void ConversationItems_RefreshItems(object? sender, ItemPropertyChangedEventArgs<ConversationItem> e)
		{
			// Reacts only when the single changed item is the current conversation. A change in
			// messageCount reloads the mail list; a change in categoryNames reloads the tags.
			if (e.Items.Count == 1 && e.Items[0].Equals(currentConversation))
			{
				if (e.PropertyNames.Contains("messageCount"))
				{
					this.SafeBeginInvoke(() => 
					{
						using (refreshLock.EnterScope())
						{
							var changes = new List<MailItem>(getConversationMails());
							CommonMailDetailUtils.ConversationItems_RefreshItems(this, changes);
						}
					});
				}
				if (e.PropertyNames.Contains("categoryNames"))
				{
					this.SafeBeginInvoke(() => 
					{
						RefreshCategories();
					});
				}
			}
		}

		private void MailItems_RefreshItems(object? sender, ItemPropertyChangedEventArgs<MailItem> e)
		{
			// For these property changes, a single script updates the unread, attachment, flag,
			// note, menu and sync-state indicators of each changed mail that is displayed.
			if (e.PropertyNames.Contains("flags") || e.PropertyNames.Contains("notes") || e.PropertyNames.Contains("uniqueId") || e.PropertyNames.Contains("syncFolder") || e.PropertyNames.Contains("folder"))
			{
				this.SafeBeginInvoke(() =>
				{
					StringBuilder sb = StringBuilderCache.Acquire(16);
					sb.Append("if (typeof(isLoaded) !== 'undefined') {");

					// Need to parse menu items here to handle forced ReplyAll
					var menuItems = MessageDetailMenuItemsLoader.ParseMenuItems();
					// When the toolbar flag entry exists and is visible (Item2), the header flag
					// icon is hidden, because the button already shows that state.
					var flagItem = menuItems.FirstOrDefault(mi => mi.Item1 == "stripButton_Flag");

					foreach (var item in e.Items)
					{
						string messageMainId = FindMessageIdByInfo(CreateDisplayInfo(item));
						if (string.IsNullOrEmpty(messageMainId))
							continue;

						//Primarily setting unread, attachments, and flags
						if (item.IsUnread)
							sb.AppendLine($"showAdditionalInfo('{messageMainId}', 'action_unread', null)");
						else
							sb.AppendLine($"hideAdditionalInfo('{messageMainId}', 'action_unread', null)");

						if (item.HasAttachments)
							sb.AppendLine($"showAdditionalInfo('{messageMainId}', 'action_attachment', null)");
						else
							sb.AppendLine($"hideAdditionalInfo('{messageMainId}', 'action_attachment', null)");

						if (item.Flagged && (flagItem.Item1 == null || !flagItem.Item2))
							sb.AppendLine($"showAdditionalInfo('{messageMainId}', 'action_flag', null)");
						else
							sb.AppendLine($"hideAdditionalInfo('{messageMainId}', 'action_flag', null)");

						//Get updated notes
						if (tryGetMail(messageMainId, out var mailInfo))
						{
							sb.AppendLine($"hideAdditionalInfo('{messageMainId}', 'message_note', null)");
							sb.AppendLine($"hideAdditionalInfo('{messageMainId}', 'message_note_content', null)");

							getBehaviorHandler(mailInfo)?
								.GetHtmlForMessageHeader(
									mailInfo,
									null,
									messageMainId,
									TextWriter.Null,
									sb);
							UpdateMailMenuItems(mailInfo, menuItems); //This needs to be done here as the header is loaded asynchronously
						}

						//Finally the Sync State
						if (item.SyncState > 0)
							sb.AppendLine($"showAdditionalInfoAttr('{messageMainId}', 'action_sync_state', 'state', '{item.SyncState.ToString()}')");
						else
							sb.AppendLine($"hideAdditionalInfo('{messageMainId}', 'action_sync_state', null)");
					}

					sb.Append("}");
					ExecuteJavaScriptWithTestAssert(StringBuilderCache.GetStringAndRelease(sb));
				});
			}
			// The tag cloud reloads only if a changed mail is displayed. Mails wrapped in an
			// S/MIME decoder are compared by their original mail.
			if (e.PropertyNames.Contains("categoryNames"))
			{
				this.SafeBeginInvoke(() =>
				{
					if (GetCurrentMessages().Select(i => ((i.Mail as SMimeDecoder)?.OriginalMail) ?? i.Mail).Intersect(e.Items).Any())
					{
						controlCategoryClouds.Reload();
					}
				});
			}
		}

		/// <summary>
		/// For each toolbar entry mapped to a header action, visibility is the configured value
		/// combined with the action's own test. Reply-all is exempt from that test when it is
		/// forced visible. Each entry runs its own script.
		/// </summary>
		private void UpdateMailMenuItems(CommonMailDisplayInfo mailInfo, List<(string?, bool)> menuItems)
		{
			string messageMainId = FindMessageIdByInfo(mailInfo);
			bool forcedReplyAllShown = MessageDetailMenuItemsLoader.IsReplyAllForcedVisible(
				menuItems,
				"action_replyall_arrow");

			foreach (var (buttonId, isVisible) in menuItems)
			{
				if (!MessageDetailMenuItemsLoader.ButtonToActionMapping.TryGetValue(buttonId!, out string? action))
					continue;

				bool visible = isVisible;

				// Extra logic to determine visibility
				if (MessageDetailMenuItemsLoader.ActionShowMapping.TryGetValue(action, out var specialFunc))
				{
					if (!forcedReplyAllShown || action != "action_replyall_arrow") // do not exclude ReplyAll with ReplyAll forced
						visible &= specialFunc(mailInfo);
				}

				// Custom handling
				// Special case for text
				if (action == "action_flag_arrow")
				{
					if (mailInfo.MailItem?.Flagged == true)
						ExecuteJavaScriptWithTest($"unsetFlag('{messageMainId}', 'action_flag_arrow');");
					else
						ExecuteJavaScriptWithTest($"setFlag('{messageMainId}', 'action_flag_arrow');");
				}

				ExecuteJavaScriptWithTest($@"
	if ({visible.ToJS()})
		showAdditionalInfo('{messageMainId}', '{action}', null);
	else
		hideAdditionalInfo('{messageMainId}', '{action}', null);");
			}
		}

		/// <summary>
		/// In a conversation with several mails, each mail keeps its own prefix and suffix around
		/// the new base subject. A single mail is renamed outright, and the returned MailItem is
		/// displayed in its place.
		/// </summary>
		private void header_SubjectChanged(object? sender, SubjectChangedEventArgs e)
		{
			if (currentConversation == null && this.CurrentMailInfo == null)
				return;

			if (this.ReadOnly)
				return;

			var exOriginalMail = CurrentMailInfo;

			// If the user declines the edit, RefreshEnvelope puts the stored subject back into the
			// header.
			if (!AskMailEdit())
			{
				RefreshEnvelope();
				return;
			}
			try
			{
				bool isConversation = false;
				List<MailDisplayInfo> mailsToRename = new List<MailDisplayInfo>();

				if (currentConversation != null)
				{
					isConversation = true;
					mailsToRename = GetCurrentMessages().Cast<MailDisplayInfo>().ToList();
				}
				else
				{
					mailsToRename.Add(exOriginalMail!);
				}

				if (mailsToRename.Count > 0)
				{
					FormLongOperation.InitOperation(Resources.UI.Forms.ChangingSubject, cancellationToken =>
					{
						if (isConversation && mailsToRename.Count > 1)
						{
							foreach (MailDisplayInfo mailInfo in mailsToRename)
							{
								StructuredSubject exStructure = new StructuredSubject(mailInfo.MailEnvelope.Subject);
								StructuredSubject newStructure = new StructuredSubject(e.Subject);

								BaseCommonOperations.ChangeSubjectAsync(mailInfo.MailItem, exStructure.Prefix + newStructure.BaseSubject + exStructure.Suffix, cancellationToken);
							}
							this.SafeBeginInvoke(() =>
							{
								this.RefreshEnvelope();
							});
						}
						else
						{
							MailItem exMailItem = mailsToRename[0].MailItem;
							MailItem newMail = BaseCommonOperations.ChangeSubjectAsync(exMailItem, e.Subject, cancellationToken);

							this.SafeBeginInvoke(() =>
							{
								this.Refresh(newMail);
							});
						}
					});
				}
			}
			catch (TargetInvocationException tie)
			{
				if (tie.InnerException is OperationException oe)
				{
					MessageBox.Show(this.GetDialogOwner(), oe.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else if (tie.InnerException is NotDownloadedException nde)
				{
					MessageBox.Show(this.GetDialogOwner(), nde.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Tells the user how to turn the tag bar back on, then saves the setting as off and hides
		/// the bar.
		/// </summary>
		private void controlCategoryClouds_HideNeeded(object? sender, EventArgs e)
		{
			MessageBox.Show(this, OperatingSystem.IsMacOS() ? Resources.UI.Controls_base.YouCanEnableTagBarMailMac : Resources.UI.Controls_base.YouCanEnableTagBarMail, Resources.UI.Controls_base.TagBar, MessageBoxButtons.OK, MessageBoxIcon.Information);

			CommonSettings.ShowMailTagBar = false;
			ShowTagBar = false;
		}

		private void SetTagsVisibility()
		{
			// The cloud is visible only when the tag bar is enabled and a mail is current.
			this.controlCategoryClouds.Visible = ShowTagBar && this.CurrentMailInfo != null;
		}

		/// <summary>
		/// Starts translation, through an action URL, for loaded messages that already have a
		/// target language, stopping after MAX_AUTO_TRANSLATE of them.
		/// </summary>
		public void TranslateDisplayed()
		{
			int remaining = MAX_AUTO_TRANSLATE;
			foreach (var kv in DisplayedMessages.Where(kv => kv.Value.IsLoaded && !string.IsNullOrWhiteSpace(kv.Value.TranslationTargetLanguage)))
			{
				if (remaining == 0)
					return;

				webBrowser.Load($"action:translate_now/{kv.Key}");
				remaining--;
			}
		}

		private void ControlMailDetail_BrowserHasBeenRecreated(object? sender, EventArgs e)
		{
			webBrowser.LoadEnd += WebBrowser_LoadEnd;
		}

		/// <summary>
		/// When the main frame finishes, the browser is shown if a mail is current. When a message
		/// subframe finishes with status 200, its id is taken from the URL and used to offer
		/// translation and load attachments.
		/// </summary>
		private void WebBrowser_LoadEnd(object? sender, CefGlue.WindowsForms.LoadEndEventArgs e)
		{
			if (e.Frame.IsMain)
				this.SafeBeginInvoke(() =>
				{
					if (CurrentMailInfo != null)
						webBrowser.Visible = true;
				});
			else if (e.HttpStatusCode == 200)
			{
				offerTranslation(MailDetail.CommonMailDetailUtils.GetMessageIdFromUrl(e.Frame.Url));
				loadAttachments(MailDetail.CommonMailDetailUtils.GetMessageIdFromUrl(e.Frame.Url));
			}
		}

		/// <summary>
		/// A message's frame has loaded: the message counts as loaded, and when its language is not the one
		/// translations go to (the language's default action's target, else the program's language) and the
		/// language is not set to be never translated, the message offers its translation (TranslateDisplayed).
		/// </summary>
		private void offerTranslation(string? messageId)
		{
			if (!tryGetMail(messageId, out MailDisplayInfo? info))
				return;

			// IsLoaded is set even when no translation is offered, because TranslateDisplayed
			// filters on it.
			info!.IsLoaded = true;
			if (info.IsTranslated || !Program.Settings.EnableMessageTranslating || !Program.LicensingManager.CanOfferTranslate()
				|| !((InternetProtocol.IDisplayInformationSource)info).TryGetDisplayInformation(out IDisplayInformation display))
				return;

			// Language detection runs on a background task using the first 4096 characters of the
			// plain text. For example, with "de" detected, no rule for it and an English UI, the
			// target is "en" and the badge is shown. With a German UI, source and target match and
			// nothing is shown.
			_ = Task.Run(() =>
			{
				string text;
				using (var reader = new StreamReader(display.ContentStream))
					text = reader.ReadToEnd();
				if (!display.IsPlain)
					text = RenriVel.HtmlConversion.HtmlConversion.MakePlainText(text);

				string? language = Program.TranslateHelper.DetectLanguage(text.Substring(0, Math.Min(text.Length, 4096)));
				if (string.IsNullOrEmpty(language))
					return;

				var action = TranslateDefaultActions.GetTranslateActions().FirstOrDefault(a => a.LanguageCode == language);
				string target = string.IsNullOrEmpty(action?.TargetLanguageCode) ? TranslateHelper.GetUICulture().TwoLetterISOLanguageName : action!.TargetLanguageCode;
				if (action?.Action == TranslateDefaultActions.TranslateActionType.Never || string.Equals(language, target, StringComparison.OrdinalIgnoreCase))
					return;

				info.DetectedLanguage = language!;
				info.TranslationTargetLanguage = target;
				string encodedMessageId = JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId!, false);
				this.SafeBeginInvoke(() => ExecuteJavaScriptWithTest($"showAdditionalInfo('{encodedMessageId}', 'info_translate');"));
			});
		}

		private void Settings_ValueStored(object? sender, RenriVel.Storage.Data.KeyValueStore.ValueStoredEventArgs e)
		{
			// A change in ordering re-renders the view if RefreshOnSettingsChange allows it. An AI
			// setting change only updates the summarize button.
			this.SafeBeginInvoke(() =>
			{
				if (e.Key == "ConversationsOrderLatestOnTop")
				{
					LatestOnTop = Program.Settings.ConversationsOrderLatestOnTop;

					if (RefreshOnSettingsChange)
						ForceRefresh();
				}
				else if (e.Key == "EnableArtificialIntelligence")
				{
					UpdateSummarizeButtonAvailability();
				}
			});
		}

		private void NetworkAvailability_NetworkAvailabilityChanged(object? sender, OnlineStatusEventArgs e)
		{
			this.SafeBeginInvoke(UpdateSummarizeButtonAvailability);
		}

		private void AccountManager_OnlineChanged(object? sender, OnlineStatusEventArgs e)
		{
			// Going online re-applies any cached analysis to each displayed mail. Either direction
			// then shows or hides its contextual replies.
			this.SafeBeginInvoke(() =>
			{
				UpdateSummarizeButtonAvailability();

				bool isOnline = Program.AccountManager.IsOnline;
				foreach (var (messageId, mailInfo) in DisplayedMessages)
				{
					if (mailInfo is MailDisplayInfo webMailInfo)
					{
						if (isOnline
							&& AICache.TryGetEmailAnalysis(GetAnalysisCacheKey(messageId, webMailInfo), out var analysis))
						{
							UpdateEmailAnalysisUI(messageId, webMailInfo, analysis);
						}

						SetContextualRepliesVisibility(messageId, isOnline);
					}
				}
			});
		}

		private void CommonSettings_ShowMailTagBarChanged(object? sender, EventArgs e)
		{
			ShowTagBar = CommonSettings.ShowMailTagBar;
		}

		private void SecurityManager_CertificatesUpdated(object? sender, EventArgs e)
		{
			// The handle is checked again inside the callback, because the control may have been
			// disposed before the callback runs.
			if (IsHandleCreated && !IsDisposed)
			{
				BeginInvoke(() =>
				{
					if (IsHandleCreated && !IsDisposed)
					{
						Program.InMemoryTranslationCache.Clear();
						ForceRefresh();
					}
				});
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			// Performs the refresh that Refresh deferred while the control was hidden.
			if (this.Visible && refreshWhenShown)
			{
				refreshWhenShown = false;
				ForceRefresh();
			}

			base.OnVisibleChanged(e);
		}

		protected override void Dispose(bool disposing)
		{
			// securityManager is unset in design mode, hence the null-conditional. Every handler
			// added in the constructor is removed here, and the folder subscriptions are released.
			securityManager?.CertificatesUpdated -= SecurityManager_CertificatesUpdated;
			CommonSettings.ShowMailTagBarChanged -= CommonSettings_ShowMailTagBarChanged;
			Program.Settings.ValueStored -= Settings_ValueStored;

			Program.AccountManager.OnlineChanged -= AccountManager_OnlineChanged;
			RenriVel.Net.NetworkAvailability.NetworkAvailabilityChanged -= NetworkAvailability_NetworkAvailabilityChanged;

			if (webBrowser != null)
				webBrowser.LoadEnd -= WebBrowser_LoadEnd;

			BrowserHasBeenRecreated -= ControlMailDetail_BrowserHasBeenRecreated;

			currentConversation = null;

			detachFolderCallbacks();

			base.Dispose(disposing);
		}
	}
}
