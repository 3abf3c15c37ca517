/*
 * Hosts an AI writing assistant inside the browser-based HTML editor, linking the .NET control to
 * an embedded script through string messages in both directions. When UseAI is on, the control
 * injects an embedded stylesheet, a theme stylesheet built from the active color theme, and an
 * embedded script followed by a configure call that carries labels, icon URLs and suggestion
 * trees. The script calls back through named function callbacks; webBrowser_AiJsFunctionCallback
 * routes each one. Text requests are streamed from the chat service on a worker task and sent back
 * chunk by chunk through executeWritingAssistantScript. A single CancellationTokenSource and
 * request id track the current request; a new request, disabling or disposal cancels it.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Themes;
using RenriVel.HtmlConversion;
using RenriVel.HtmlOperations;
using RenriVel.Licensing.Restrictions;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols.AI;
using RenriVel.UI.AI;
using RenriVel.UI.Shortcuts;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;
using static RenriVel.Resources.UI.Forms;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// HTML editor with AI writing assistant.
	/// </summary>
	public class ControlHtmlEditorWithAI : ControlHtmlEditor
	{
		#region Inner types

		/// <summary>
		/// Writing assistant suggestion shown in the dropdown.
		/// </summary>
		public sealed class WritingAssistantSuggestion
		{
			#region Properties

			/// <summary>
			/// Suggestion text.
			/// </summary>
			public string Label { get; }

			/// <summary>
			/// Prompt used for the action.
			/// </summary>
			public string Prompt { get; }

			/// <summary>
			/// Writing assistant action identifier.
			/// </summary>
			public string ActionId { get; }

			/// <summary>
			/// Nested suggestions.
			/// </summary>
			public IReadOnlyList<WritingAssistantSuggestion> Children { get; }

			#endregion

			#region Constructors

			/// <summary>
			/// Initializes a new instance of the <see cref="WritingAssistantSuggestion"/> class.
			/// </summary>
			/// <param name="label">Suggestion text.</param>
			/// <param name="prompt">Prompt used for the action.</param>
			/// <param name="actionId">Writing assistant action identifier.</param>
			/// <param name="children">Nested suggestions.</param>
			public WritingAssistantSuggestion(string label, string prompt = null, string actionId = null, IReadOnlyList<WritingAssistantSuggestion> children = null)
			{
				Label = label;
				Prompt = prompt;
				ActionId = actionId;
				// A null children list becomes an empty array, so Children is never null and the
				// serializer can check Count directly.
				Children = children ?? Array.Empty<WritingAssistantSuggestion>();
			}

			#endregion
		}

		/// <summary>
		/// Event arguments for the <see cref="ControlHtmlEditorWithAI.WritingAssistantSuggestionActionRequested"/> event.
		/// </summary>
		public sealed class WritingAssistantSuggestionActionEventArgs : EventArgs
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="WritingAssistantSuggestionActionEventArgs"/> class.
			/// </summary>
			/// <param name="actionId">Writing assistant action identifier.</param>
			public WritingAssistantSuggestionActionEventArgs(string actionId)
			{
				ActionId = actionId;
			}

			#region Properties

			/// <summary>
			/// Writing assistant action identifier.
			/// </summary>
			public string ActionId { get; }

			#endregion
		}

		#endregion

		#region Constants

		/// <summary>
		/// Name of AI style used by HTML editor.
		/// </summary>
		public const string AIStyleName = "controlHtmlEditorWithAIStyles";

		/// <summary>
		/// Name of AI theme color style block.
		/// </summary>
		public const string AIThemeStyleName = "controlHtmlEditorWithAIThemeStyles";
		/// <summary>
		/// Each icon key is registered with the image protocol in the constructor and turned back
		/// into a URL in the configuration script, so the two places must use the same key.
		/// </summary>
		private const string AIAcceptIconKey = "ai_accept";
		private const string AIInsertBelowIconKey = "ai_insertBelow";
		private const string AIRetryIconKey = "ai_retry";
		private const string AIDenyIconKey = "ai_deny";
		private const string AIExpandIconKey = "ai_expand";
		private const string AIExpandGrayIconKey = "ai_expandGray";
		private const string AIShortenIconKey = "ai_shorten";
		private const string AILengthenIconKey = "ai_lengthen";
		private const string AIProofreadIconKey = "ai_proofread";
		private const string AIRephraseIconKey = "ai_rephrase";
		private const string AIChangeToneIconKey = "ai_changeTone";
		private const string AIRewriteInMyVoiceIconKey = "ai_rewriteInMyVoice";
		private const string AIPreferencesIconKey = "ai_preferences";
		private const string AIWriteMessageIconKey = "ai_writeMessage";
		private const string AIAnnouncementIconKey = "ai_announcement";
		private const string AIRequestInformationIconKey = "ai_requestInformation";
		private const string AICreateNewsletterIconKey = "ai_createNewsletter";
		private const string WritingAssistantShortcutIdentifier = "WritingAssistant";
		/// <summary>
		/// These embedded SVG resources are inlined as data URIs rather than served through the
		/// image protocol; if a resource name is not found, the icon URL is an empty string.
		/// </summary>
		private const string WritingAssistantSendIconResourceName = "RenriVel.Resources.orange_arrow.svg";
		private const string WritingAssistantStopIconResourceName = "RenriVel.Resources.stop_button.svg";

		#endregion Constants

		#region Fields

		private bool writingAssistantEnabled = false;
		private bool writingAssistantIsReply = false;
		/// <summary>
		/// The suggestion lists start empty and their setters turn null into an empty array, so the
		/// serializer never meets a null list.
		/// </summary>
		private IReadOnlyList<WritingAssistantSuggestion> writingAssistantGenerateSuggestions = Array.Empty<WritingAssistantSuggestion>();
		private IReadOnlyList<WritingAssistantSuggestion> writingAssistantReplySuggestions = Array.Empty<WritingAssistantSuggestion>();
		/// <summary>
		/// The prompt context menu and its items are built once in the constructor, reused for
		/// every right-click on the prompt input, and disposed in Dispose.
		/// </summary>
		private readonly ContextMenuStripEx writingAssistantPromptContextMenu = new ContextMenuStripEx();
		private readonly ToolStripMenuItemEx writingAssistantPromptCutMenuItem = new ToolStripMenuItemEx();
		private readonly ToolStripMenuItemEx writingAssistantPromptCopyMenuItem = new ToolStripMenuItemEx();
		private readonly ToolStripMenuItemEx writingAssistantPromptPasteMenuItem = new ToolStripMenuItemEx();
		private readonly ToolStripMenuItemEx writingAssistantPromptSelectAllMenuItem = new ToolStripMenuItemEx();
		/// <summary>
		/// Tracks the popup state that the script reports through aiAssistantStateChange; a nonzero
		/// argument means active.
		/// </summary>
		private bool writingAssistantPopupActive = false;
		private bool useAI = false;
		/// <summary>
		/// Belongs to the request that is currently streaming; it is replaced by each new request
		/// and reset to null by clearWritingAssistantRequest only while it still refers to the same
		/// request.
		/// </summary>
		private CancellationTokenSource writingAssistantCancellationTokenSource;
		/// <summary>
		/// The script's id for the current streamed request; 0 means no request, and an incoming
		/// cancel id of 0 cancels whatever is current.
		/// </summary>
		private int writingAssistantRequestId;

		#endregion

		#region Events

		/// <summary>
		/// Occurs when a writing assistant suggestion action is requested by the client.
		/// </summary>
		[Browsable(false)]
		public event EventHandler<WritingAssistantSuggestionActionEventArgs> WritingAssistantSuggestionActionRequested;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets whether the HTML editor should use AI function.
		/// </summary>
		[DefaultValue(false)]
		public bool UseAI
		{
			get
			{
				return useAI;
			}
			set
			{
				// Returning early on an unchanged value keeps repeated sets from adding the
				// cleanup class names again or reinjecting the script.
				if (useAI == value)
					return;

				useAI = value;
				if (value)
				{
					// Registers the assistant's popup, hint and highlight-layer class names with
					// the browser's CustomCleanupClassNames collection.
					WebBrowser.CustomCleanupClassNames.Add("ai-popup");
					WebBrowser.CustomCleanupClassNames.Add("ai-hint");
					WebBrowser.CustomCleanupClassNames.Add("ai-selection-highlight-layer");

					// Injection is skipped in design mode, where the icons are never registered
					// and no browser content runs.
					if (!UIUtils.DesignMode)
						initializeWritingAssistant();
				}
				else
				{
					// Turning AI off stops any streaming request first, then removes both injected
					// style blocks if a browser exists; the injected script itself stays in the
					// page.
					cancelWritingAssistantRequest();

					if (WebBrowser.Browser != null)
					{
						WebBrowser.RemoveStyleWithTitle(AIStyleName);
						WebBrowser.RemoveStyleWithTitle(AIThemeStyleName);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the writing assistant integration is enabled for the type-message editor.
		/// </summary>
		[DefaultValue(false)]
		public bool WritingAssistantEnabled
		{
			get
			{
				return writingAssistantEnabled;
			}
			set
			{
				if (writingAssistantEnabled == value)
					return;

				writingAssistantEnabled = value;
				// Disabling cancels a running request without telling the script; in both
				// directions the new enabled flag is pushed to the page.
				if (!value)
					cancelWritingAssistantRequest();

				updateWritingAssistantState();
			}
		}

		/// <summary>
		/// Gets or sets whether the current message is a reply.
		/// </summary>
		[DefaultValue(false)]
		public bool WritingAssistantIsReply
		{
			get
			{
				return writingAssistantIsReply;
			}
			set
			{
				if (writingAssistantIsReply == value)
					return;

				writingAssistantIsReply = value;
				// The reply flag and the suggestion lists only reach the page while the assistant
				// is enabled; otherwise the next full configuration carries them.
				if (writingAssistantEnabled)
					updateWritingAssistantState();
			}
		}

		/// <summary>
		/// Gets or sets the suggestions for new messages.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IReadOnlyList<WritingAssistantSuggestion> WritingAssistantGenerateSuggestions
		{
			get
			{
				return writingAssistantGenerateSuggestions;
			}
			set
			{
				writingAssistantGenerateSuggestions = value ?? Array.Empty<WritingAssistantSuggestion>();
				if (writingAssistantEnabled)
					updateWritingAssistantState();
			}
		}

		/// <summary>
		/// Gets or sets the suggestions for reply messages.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IReadOnlyList<WritingAssistantSuggestion> WritingAssistantReplySuggestions
		{
			get
			{
				return writingAssistantReplySuggestions;
			}
			set
			{
				writingAssistantReplySuggestions = value ?? Array.Empty<WritingAssistantSuggestion>();
				if (writingAssistantEnabled)
					updateWritingAssistantState();
			}
		}

		/// <summary>
		/// Gets or sets the writing assistant personalization.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AIPersonalization WritingAssistantPersonalization { get; set; }

		/// <summary>
		/// Gets or sets the language used by AI transformations.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string WritingAssistantLanguage { get; set; }
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ControlHtmlEditorWithAI"/> class.
		/// </summary>
		public ControlHtmlEditorWithAI()
		{
			// These subscriptions are made in every mode, while the image registrations and the
			// subscriptions to global singletons below run only outside design mode.
			WebBrowser.DocumentChange += HtmlEditorBrowser_DocumentChange;
			WebBrowser.LoadStarted += HtmlEditorBrowser_LoadStartedWithAI;

			// One handler receives every "FunctionCallback" message and filters by command name;
			// it returns at once while UseAI is off.
			WebBrowser.AddMessageReceiveDelegate("FunctionCallback", webBrowser_AiJsFunctionCallback);
			initializeWritingAssistantPromptContextMenu();

			if (!UIUtils.DesignMode)
			{
				InternetProtocol.ImageProtocol.AddImageList(AIAcceptIconKey, MultiResImageResources.Tick);
				InternetProtocol.ImageProtocol.AddImageList(AIInsertBelowIconKey, MultiResImageResources.InsertBelow);
				InternetProtocol.ImageProtocol.AddImageList(AIRetryIconKey, MultiResImageResources.Refresh);
				InternetProtocol.ImageProtocol.AddImageList(AIDenyIconKey, Common.UI.ImageResources.Cross);
				InternetProtocol.ImageProtocol.AddImageList(AIExpandIconKey, Common.UI.ImageResources.ArrowRight);
				InternetProtocol.ImageProtocol.AddImageList(AIExpandGrayIconKey, Common.UI.ImageResources.ArrowRightGray);
				InternetProtocol.ImageProtocol.AddImageList(AIShortenIconKey, MultiResImageResources.Shorten);
				InternetProtocol.ImageProtocol.AddImageList(AILengthenIconKey, MultiResImageResources.Lengthen);
				InternetProtocol.ImageProtocol.AddImageList(AIProofreadIconKey, MultiResImageResources.Proofread);
				InternetProtocol.ImageProtocol.AddImageList(AIRephraseIconKey, MultiResImageResources.Rephrase);
				InternetProtocol.ImageProtocol.AddImageList(AIChangeToneIconKey, MultiResImageResources.Smile);
				InternetProtocol.ImageProtocol.AddImageList(AIRewriteInMyVoiceIconKey, MultiResImageResources.Rewrite);
				InternetProtocol.ImageProtocol.AddImageList(AIPreferencesIconKey, MultiResImageResources.Customize);
				InternetProtocol.ImageProtocol.AddImageList(AIWriteMessageIconKey, MultiResImageResources.Edit);
				InternetProtocol.ImageProtocol.AddImageList(AIAnnouncementIconKey, MultiResImageResources.Reminder);
				InternetProtocol.ImageProtocol.AddImageList(AIRequestInformationIconKey, MultiResImageResources.Info);
				InternetProtocol.ImageProtocol.AddImageList(AICreateNewsletterIconKey, MultiResImageResources.Mail);

				// The culture, theme and shortcut managers are long-lived singletons, so these
				// handlers must be removed in Dispose or they would keep this control reachable
				// after it is closed.
				CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
				ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
				ShortcutManager.ShortcutsChanged += ShortcutManager_ShortcutsChanged;
			}
		}
		#endregion

		#region Methods

		/// <inheritdoc />
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Cancelling before the handlers are removed stops the worker task; results it has
				// already marshalled pass through SafeBeginInvoke.
				cancelWritingAssistantRequest();

				WebBrowser.DocumentChange -= HtmlEditorBrowser_DocumentChange;
				WebBrowser.LoadStarted -= HtmlEditorBrowser_LoadStartedWithAI;

				CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
				ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
				ShortcutManager.ShortcutsChanged -= ShortcutManager_ShortcutsChanged;

				writingAssistantPromptContextMenu.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Pushes the full configuration to the page. If a frame is given, the script runs there;
		/// otherwise it runs in the main browser, and nothing happens before a browser exists or
		/// while UseAI is off.
		/// </summary>
		private void updateWritingAssistantState(CefFrame frame = null)
		{
			if (!useAI)
				return;

			string script = getWritingAssistantConfigurationScript();
			if (frame != null)
				WebBrowser.ExecuteJavaScript(script, frame);
			else if (WebBrowser.Browser != null)
				WebBrowser.ExecuteJavaScript(script);
		}

		private string getWritingAssistantConfigurationScript()
		{
			// isDarkTheme is read from the active theme for this control.
			bool isDarkTheme = ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme;

			// While the assistant is enabled the placeholder text sent to the script is empty;
			// when disabled the editor's normal PlaceholderText is sent instead.
			string baseTooltipText = this.WritingAssistantEnabled
				? string.Empty
				: PlaceholderText;

			string shortcutText = getWritingAssistantShortcutText();
			// The hint text is only built when a shortcut is assigned; for example, a shortcut
			// text "Ctrl+J" is inserted into the culture-formatted HtmlEditorWithAIEmptyHint
			// pattern, and no shortcut gives an empty hint.
			string shortcutHintText = string.IsNullOrEmpty(shortcutText)
				? string.Empty
				: string.Format(CultureInfo.CurrentCulture, HtmlEditorWithAIEmptyHint, shortcutText);
			// All text placed between single quotes in the generated script goes through this
			// encoder, so quotes and line breaks in labels or prompts cannot end the JavaScript
			// literal early.
			string Encode(string value) =>
				JsUtils.JavaScriptStringEncodeNoXmlEmbed(value, false);
			string sendIconUrl = getWritingAssistantSvgIconUrl(WritingAssistantSendIconResourceName);
			string stopIconUrl = getWritingAssistantSvgIconUrl(WritingAssistantStopIconResourceName);

			// Builds the suggestion array with a pooled StringBuilder and releases the builder
			// back to the cache when it returns the text.
			string GetSuggestionsScript(IEnumerable<WritingAssistantSuggestion> suggestions)
			{
				StringBuilder sb = StringBuilderCache.Acquire(16);
				AppendSuggestions(sb, suggestions);
				return StringBuilderCache.GetStringAndRelease(sb);
			}

			// Writes a JavaScript array literal, recursing into children. For label "A", prompt
			// "p" and one child "B", the output is
			// [{label:'A',prompt:'p',children:[{label:'B'}]}]. Items with a blank label are
			// skipped together with their children, and blank prompts, blank action ids and empty
			// child lists are left out.
			void AppendSuggestions(StringBuilder builder, IEnumerable<WritingAssistantSuggestion> items)
			{
				builder.Append('[');
				bool first = true;
				foreach (WritingAssistantSuggestion item in items)
				{
					if (string.IsNullOrWhiteSpace(item.Label))
						continue;

					// The comma is decided by the first flag rather than by index, so skipped
					// items never leave a leading or doubled comma.
					if (!first)
						builder.Append(',');

					builder.Append("{label:'").Append(Encode(item.Label)).Append('\'');
					if (!string.IsNullOrWhiteSpace(item.Prompt))
						builder.Append(",prompt:'").Append(Encode(item.Prompt)).Append('\'');
					if (!string.IsNullOrWhiteSpace(item.ActionId))
						builder.Append(",actionId:'").Append(Encode(item.ActionId)).Append('\'');
					if (item.Children.Count > 0)
					{
						builder.Append(",children:");
						AppendSuggestions(builder, item.Children);
					}
					builder.Append('}');
					first = false;
				}
				builder.Append(']');
			}

			string getSuggestionsScript() => GetSuggestionsScript(this.WritingAssistantReplySuggestions);
			string getNewMessageSuggestionsScript() => GetSuggestionsScript(this.WritingAssistantGenerateSuggestions);

			// The whole call is wrapped in a check that the script object and its configure
			// function exist, so running this before the embedded script has loaded does nothing
			// instead of throwing.
			return $@"
				if (window.ControlHtmlEditorWithAI && typeof window.ControlHtmlEditorWithAI.configure === 'function') {{
					window.ControlHtmlEditorWithAI.configure({{
						enabled: {(this.WritingAssistantEnabled ? "true" : "false")},
						icons: {{
							play: '{Encode(sendIconUrl)}',
							stop: '{Encode(stopIconUrl)}',
							accept: '{InternetProtocol.ImageProtocol.GetImageUrl(AIAcceptIconKey)}',
							insertBelow: '{InternetProtocol.ImageProtocol.GetImageUrl(AIInsertBelowIconKey)}',
							retry: '{InternetProtocol.ImageProtocol.GetImageUrl(AIRetryIconKey)}',
							deny: '{InternetProtocol.ImageProtocol.GetImageUrl(AIDenyIconKey)}',
							expand: '{InternetProtocol.ImageProtocol.GetImageUrl(AIExpandIconKey)}',
							expandGray: '{InternetProtocol.ImageProtocol.GetImageUrl(AIExpandGrayIconKey)}',
							shorten: '{InternetProtocol.ImageProtocol.GetImageUrl(AIShortenIconKey)}',
							lengthen: '{InternetProtocol.ImageProtocol.GetImageUrl(AILengthenIconKey)}',
							proofread: '{InternetProtocol.ImageProtocol.GetImageUrl(AIProofreadIconKey)}',
							rephrase: '{InternetProtocol.ImageProtocol.GetImageUrl(AIRephraseIconKey)}',
							changeTone: '{InternetProtocol.ImageProtocol.GetImageUrl(AIChangeToneIconKey)}',
							rewriteInMyVoice: '{InternetProtocol.ImageProtocol.GetImageUrl(AIRewriteInMyVoiceIconKey)}',
							preferences: '{InternetProtocol.ImageProtocol.GetImageUrl(AIPreferencesIconKey)}',
							writeMessage: '{InternetProtocol.ImageProtocol.GetImageUrl(AIWriteMessageIconKey)}',
							announcement: '{InternetProtocol.ImageProtocol.GetImageUrl(AIAnnouncementIconKey)}',
							requestInformation: '{InternetProtocol.ImageProtocol.GetImageUrl(AIRequestInformationIconKey)}',
							createNewsletter: '{InternetProtocol.ImageProtocol.GetImageUrl(AICreateNewsletterIconKey)}'
						}},
						placeholderText: '{Encode(HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(baseTooltipText))}',
						emptyHint: '{Encode(shortcutHintText)}',
						isReply: {(this.WritingAssistantIsReply ? "true" : "false")},
						promptPlaceholder: '{Encode(HtmlEditorWithAIPromptPlaceholder)}',
						rewritePlaceholder: '{Encode(HtmlEditorWithAIRewritePlaceholder)}',
						nextStepPlaceholder: '{Encode(HtmlEditorWithAINextStepPlaceholder)}',
						suggestionsTitle: '{Encode(HtmlEditorWithAISuggestionsTitle)}',
						preferencesLabel: '{Encode(HtmlEditorWithAIPreferences)}',
						generatingLabel: '{Encode(Resources.UI.Forms.Generating)}',
						stopLabel: '{Encode(HtmlEditorWithAIStop)}',
						nextStepLabel: '{Encode(HtmlEditorWithAINextStepLabel)}',
						modifyContentLabel: '{Encode(HtmlEditorWithAIModifyContentLabel)}',
						versionLabelFormat: '{Encode(HtmlEditorWithAIVersionFormat)}',
						previousVersionLabel: '{Encode(HtmlEditorWithAIPreviousVersion)}',
						nextVersionLabel: '{Encode(HtmlEditorWithAINextVersion)}',
						acceptLabel: '{Encode(HtmlEditorWithAIAccept)}',
						keepItLabel: '{Encode(HtmlEditorWithAIKeepIt)}',
						replaceLabel: '{Encode(HtmlEditorWithAIReplace)}',
						insertBelowLabel: '{Encode(HtmlEditorWithAIInsertBelow)}',
						retryLabel: '{Encode(HtmlEditorWithAIRetry)}',
						denyLabel: '{Encode(HtmlEditorWithAIDeny)}',
						discardLabel: '{Encode(HtmlEditorWithAIDiscard)}',
						discardPromptTitle: '{Encode(HtmlEditorWithAIDiscardPromptTitle)}',
						discardPromptText: '{Encode(HtmlEditorWithAIDiscardPromptText)}',
						changeTonePrompt: '{Encode(HtmlEditorWithAIChangeTonePrompt)}',
						selectedTextLabel: '{Encode(HtmlEditorWithAISelectedTextLabel)}',
						tones: {{
							friendly: '{Encode(HtmlEditorWithAIToneFriendly)}',
							formal: '{Encode(HtmlEditorWithAIToneFormal)}',
							strict: '{Encode(HtmlEditorWithAIToneStrict)}'
						}},
						actions: {{
							shorten: '{Encode(HtmlEditorWithAIShorten)}',
							lengthen: '{Encode(HtmlEditorWithAILengthen)}',
							proofread: '{Encode(HtmlEditorWithAIProofread)}',
							rephrase: '{Encode(HtmlEditorWithAIRephrase)}',
							changeTone: '{Encode(HtmlEditorWithAIChangeTone)}',
							rewriteInMyVoice: '{Encode(HtmlEditorWithAIRewriteInMyVoice)}',
						}},
						suggestions: {getSuggestionsScript()},
						newMessageSuggestions: {getNewMessageSuggestionsScript()}
					}});
				}};";
		}

		/// <summary>
		/// Streams the text returned by the chat service, translating the language code into an
		/// English culture name first. The enumerator is driven by hand so that the finally block
		/// always disposes it, including when the caller stops early or the token cancels.
		/// </summary>
		internal static async IAsyncEnumerable<string> TransformTextAsync(
			IChatAIService chatService,
			AIInstruction instructionType,
			TextLength length,
			Tone tone,
			string instruction,
			string language,
			AIPersonalization personalization,
			[EnumeratorCancellation] CancellationToken cancellationToken)
		{
			IAsyncEnumerator<string> enumerator = chatService.TextTransformAsync(
				instructionType,
				length,
				tone,
				instruction,
				GetLanguageName(language),
				personalization,
				cancellationToken).GetAsyncEnumerator();

			try
			{
				while (await enumerator.MoveNextAsync())
					yield return enumerator.Current;
			}
			finally
			{
				if (enumerator != null)
					await enumerator.DisposeAsync();
			}
		}

		/// <summary>
		/// Returns null for a missing configuration and also when the AI user summary and writing
		/// style make an empty personalization, so callers only need to handle null.
		/// </summary>
		internal static AIPersonalization GetPersonalization(Accounts.Mail.MailAccountConfiguration configuration)
		{
			if (configuration == null)
				return null;

			AIPersonalization personalization = new AIPersonalization()
			{
				UserSummary = configuration.AIUserSummary,
				WritingStyle = configuration.AIWritingStyle
			};
			return !personalization.IsEmpty ? personalization : null;
		}

		/// <summary>
		/// A blank language falls back to the current UI culture's two-letter code; for example
		/// "de" becomes "German". An unrecognized code makes the CultureInfo constructor throw, and
		/// the catch returns the current UI culture's English name instead.
		/// </summary>
		internal static string GetLanguageName(string language)
		{
			if (string.IsNullOrWhiteSpace(language))
				language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

			try
			{
				return new CultureInfo(language).EnglishName;
			}
			catch
			{
				return Thread.CurrentThread.CurrentUICulture.EnglishName;
			}
		}

		/// <summary>
		/// A culture change rebuilds the configuration because every label in it comes from
		/// localized resources.
		/// </summary>
		private void CultureChanger_CultureChanged(object sender, EventArgs e)
		{
			updateWritingAssistantState();
		}

		private void ThemeManager_ThemeChanged(object sender, EventArgs e)
		{
			updateWritingAssistantThemeStyle();
		}

		/// <summary>
		/// The shortcut can be reassigned at run time, which changes the empty-editor hint text.
		/// </summary>
		private void ShortcutManager_ShortcutsChanged(object sender, ShortcutsChangedEventArgs e)
		{
			updateWritingAssistantState();
		}

		/// <inheritdoc />
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			// The theme CSS holds font family and size variables, so a font change must regenerate
			// it.
			updateWritingAssistantThemeStyle();
		}

		/// <inheritdoc />
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			// Becoming visible reinjects the assistant, since it may have been skipped while the
			// browser did not yet exist.
			if (Visible && useAI && !UIUtils.DesignMode)
				initializeWritingAssistant();
		}

		private void HtmlEditorBrowser_DocumentChange(object sender, CefWebBrowserEx.DocumentChangeEventArgs e)
		{
			// Only body document changes reinject the assistant; other change types leave the
			// existing script in place.
			if (!useAI || e.ChangeType != CefWebBrowserEx.DocumentChangeType.Body)
				return;

			initializeWritingAssistant();
		}

		private void initializeWritingAssistant()
		{
			// Without a browser there is no frame to inject into; injection happens later through
			// the visibility or document-change paths.
			if (!useAI || WebBrowser.Browser == null)
				return;

			CefFrame frame = WebBrowser.Browser.GetMainFrame()
				.EnsureNotNull();

			initializeWritingAssistantForFrame(frame);
		}

		/// <summary>
		/// Injection runs in a fixed order: the base stylesheet, then the theme variables, then the
		/// script followed by its configuration. The theme step passes false because the script
		/// does not exist yet when it runs.
		/// </summary>
		private void initializeWritingAssistantForFrame(CefFrame frame)
		{
			if (!useAI)
				return;

			const string js = "RenriVel.UI.Controls.ControlHtmlEditorWithAI.js";
			const string css = "RenriVel.UI.Controls.ControlHtmlEditorWithAI.css";

			using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(js))
			using (Stream styleStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(css))
			{
				// The old style block is removed before appending, so repeated injections do not
				// stack duplicate stylesheets.
				WebBrowser.RemoveStyleWithTitle(AIStyleName, frame);
				using (StreamReader sr = new StreamReader(styleStream))
					WebBrowser.AppendStyle(sr.ReadToEnd(), AIStyleName, frame);
				updateWritingAssistantThemeStyle(false);

				StringBuilder sb = StringBuilderCache.Acquire(16);
				using (StreamReader sr = new StreamReader(stream))
				{
					sb.AppendReaderContent(sr);

					// The configuration is appended to the script text and both run as one
					// execution, so configure is called right after the script defines it.
					sb.Append(getWritingAssistantConfigurationScript());

					frame.ExecuteJavaScript(StringBuilderCache.GetStringAndRelease(sb), "htmleditor_ai", 0);
				}
			}
		}

		private void HtmlEditorBrowser_LoadStartedWithAI(object sender, LoadStartEventArgs e)
		{
			if (!useAI)
				return;

			// Callback names are registered on each load start, so each newly loaded document can
			// call back into this control under these command names.
			WebBrowser.RegisterFunctionCallback("aiAssistantRequest");
			WebBrowser.RegisterFunctionCallback("aiAssistantCancel");
			WebBrowser.RegisterFunctionCallback("aiAssistantCloseRequest");
			WebBrowser.RegisterFunctionCallback("aiAssistantOpenPreferences");
			WebBrowser.RegisterFunctionCallback("aiAssistantSuggestionAction");
			WebBrowser.RegisterFunctionCallback("aiAssistantStateChange");
			WebBrowser.RegisterFunctionCallback("aiAssistantPromptFocusChange");
			WebBrowser.RegisterFunctionCallback("aiAssistantPromptContextMenu");
		}

		/// <summary>
		/// Replaces the theme style block in the main frame with freshly built CSS variables, then
		/// by default calls configure with an empty object so the script sees the change.
		/// </summary>
		private void updateWritingAssistantThemeStyle(bool refreshConfiguration = true)
		{
			if (!useAI || WebBrowser.Browser == null)
				return;

			CefFrame frame = WebBrowser.Browser.GetMainFrame().EnsureNotNull();

			WebBrowser.RemoveStyleWithTitle(AIThemeStyleName, frame);
			WebBrowser.AppendStyle(getWritingAssistantThemeCss(), AIThemeStyleName, frame);

			if (refreshConfiguration)
				executeWritingAssistantScript("window.ControlHtmlEditorWithAI.configure({});");
		}

		private string getWritingAssistantThemeCss()
		{
			IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
			RenriVel.Common.UI.Themes.ContextMenuStripColors.MenuColors menuColors = theme.MenuColors;

			string popupShadow = toCssColor(menuColors.MenuBorder, 0.5f);
			string subtleBackground = toCssColor(theme.ButtonColors.ButtonHoverBackColor, 0.5f);
			string subtleHoverBackground = toCssColor(theme.ButtonColors.ButtonHoverBackColor, 1f);
			// The selected background is more opaque in dark themes, 0.32 against 0.22, and the
			// selected foreground overlay 0.45 against 0.32.
			string selectedBackground = toCssColor(theme.ChatSelectedMessageBackColor, theme.IsDarkTheme ? 0.32f : 0.22f);
			string selectedForegroundOverlay = toCssColor(menuColors.MenuItemSelectedBackColor, theme.IsDarkTheme ? 0.45f : 0.32f);
			// Corner radius follows the menu style: Small gives 2px, Disabled gives 0px, and any
			// other value gives 4px.
			string itemCornerRadius = menuColors.RoundedCorners switch
			{
				RoundedCorners.Small => "2px",
				RoundedCorners.Disabled => "0px",
				_ => "4px"
			};

			// The stylesheet is a single :root rule of custom properties, and all four font-size
			// variables share one computed size.
			return $@":root {{
	--ai-font-family: {getCssFontFamily(Font)};
	--ai-font-size: {getScaledFontSizeCss()};
	--ai-title-font-size: {getScaledFontSizeCss()};
	--ai-secondary-font-size: {getScaledFontSizeCss()};
	--ai-caption-font-size: {getScaledFontSizeCss()};
	--ai-popup-shadow: 0 4px 12px {popupShadow};
	--ai-popup-background: {menuColors.MenuBackColor.ToHtml()};
	--ai-popup-foreground: {menuColors.MenuItemTextColor.ToHtml()};
	--ai-section-title-background: {theme.GroupHeaderBackground.ToHtml()};
	--ai-section-title-foreground: {theme.GroupHeaderForeground.ToHtml()};
	--ai-input-background: {theme.TextBoxBackground.ToHtml()};
	--ai-input-foreground: {theme.TextBoxForeground.ToHtml()};
	--ai-border-color: {menuColors.MenuBorder.ToHtml()};
	--ai-placeholder-foreground: {theme.PlaceholderText.ToHtml()};
	--ai-muted-foreground: {menuColors.MenuItemDisabledTextColor.ToHtml()};
	--ai-send-background: {theme.HighlightedButtonColors.ButtonBackColor.ToHtml()};
	--ai-send-foreground: {theme.HighlightedButtonColors.ButtonTextColor.ToHtml()};
	--ai-send-hover-background: {theme.HighlightedButtonColors.ButtonHoverBackColor.ToHtml()};
	--ai-send-pressed-background: {theme.HighlightedButtonColors.ButtonPressedBackColor.ToHtml()};
	--ai-selected-background: {menuColors.MenuItemSelectedBackColor.ToHtml()};
	--ai-selected-foreground: {menuColors.MenuItemSelectedTextColor.ToHtml()};
	--ai-subtle-background: {subtleBackground};
	--ai-subtle-hover-background: {subtleHoverBackground};
	--ai-error-foreground: {theme.ConversationSummaryErrorColor.ToHtml()};
	--ai-separator-color: {menuColors.SeparatorColor.ToHtml()};
	--ai-hint-foreground: {theme.PlaceholderText.ToHtml()};
	--ai-item-corner-radius: {itemCornerRadius};
	--ai-item-icon-filter: {getCssImageFilter(menuColors.MenuItemInvertImage)};
	--ai-item-icon-selected-filter: {getCssImageFilter(menuColors.MenuItemSelectedInvertImage)};
	--ai-expand-icon-filter: {getCssImageFilter(menuColors.MenuItemInvertExpandArrow)};
	--ai-expand-icon-selected-filter: {getCssImageFilter(menuColors.MenuItemSelectedInvertExpandArrow)};
	--ai-selection-highlight: rgba(92, 146, 255, 0.28);
	--ai-selection-highlight-active: rgba(92, 146, 255, 0.35);
}}";
		}

		/// <summary>
		/// The font size is divided by the control's relative scale factor width before rounding.
		/// For example, 12pt at a factor of 1.5 gives 8pt. The unit follows the font: pixel fonts
		/// stay in px, others use points, written with invariant formatting.
		/// </summary>
		private string getScaledFontSizeCss()
		{
			bool pixels = Font.Unit == System.Drawing.GraphicsUnit.Pixel;
			float fontSize = FontCache.RoundSize((pixels ? Font.Size : Font.SizeInPoints) /
				ScaleUtils.GetScaleFactorRelative(this).Width);

			return fontSize.ToString(CultureInfo.InvariantCulture) + (pixels ? "px" : "pt");
		}

		private static string getWritingAssistantShortcutText()
		{
			Keys shortcut = getWritingAssistantShortcutKeys();
			int modifiers = (int)shortcut;

			bool shouldClip = false;
			// A key value of -1 yields empty text without asking the shortcut manager.
			string shortcutText = modifiers == -1 ? string.Empty :
				ShortcutManager.GetSequenceString(modifiers, out shouldClip);

			// Text is returned only when GetSequenceString reports shouldClip as true and the text
			// is not blank; in every other case the hint gets an empty string.
			if (shouldClip && !string.IsNullOrWhiteSpace(shortcutText))
				return shortcutText;

			return string.Empty;
		}

		private static Keys getWritingAssistantShortcutKeys()
		{
			// The shortcut is looked up under the send-mail form's type with the WritingAssistant
			// identifier, so this key and ProcessCmdKey must agree.
			return ShortcutManager.GetCustomShortcut(
				typeof(UI.Forms.formSendMail),
				WritingAssistantShortcutIdentifier);
		}

		/// <summary>
		/// Reads an embedded SVG and returns it as a percent-encoded utf8 data URI; a resource that
		/// is not found gives an empty string.
		/// </summary>
		private static string getWritingAssistantSvgIconUrl(string resourceName)
		{
			using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
			{
				if (stream == null)
					return string.Empty;

				using (StreamReader reader = new StreamReader(stream))
					return "data:image/svg+xml;utf8," + Uri.EscapeDataString(reader.ReadToEnd());
			}
		}

		private static string getCssFontFamily(Font font)
		{
			// Quotes the family name for CSS and escapes backslashes before quotes, so the escapes
			// added for quotes are not escaped a second time; for example My"Font becomes
			// "My\"Font".
			return "\"" + font.FontFamily.Name
				.Replace("\\", "\\\\")
				.Replace("\"", "\\\"") + "\"";
		}

		private static string getCssImageFilter(bool invert)
		{
			return invert
				? "invert(1)"
				: "none";
		}

		private static string toCssColor(Color color, float alpha)
		{
			// Invariant formatting keeps a period as the decimal separator in every culture; for
			// example an orange color with alpha 0.5 gives rgba(255, 128, 0, 0.5).
			return $"rgba({color.R.ToString(CultureInfo.InvariantCulture)}, {color.G.ToString(CultureInfo.InvariantCulture)}, {color.B.ToString(CultureInfo.InvariantCulture)}, {alpha.ToString(CultureInfo.InvariantCulture)})";
		}

		/// <summary>
		/// Argument 0 of each message is the command name and the meaning of the later indexes
		/// depends on it. Integer flags count as true when nonzero, and missing strings are
		/// replaced with empty strings before use.
		/// </summary>
		private void webBrowser_AiJsFunctionCallback(CefProcessMessage message, CefFrame frame)
		{
			if (!useAI)
				return;

			using (CefListValue messageArgs = message.Arguments.EnsureNotNull())
			{
				string command = messageArgs.GetString(0);

				if (command == "aiAssistantRequest")
				{
					startWritingAssistantRequest(
						messageArgs.GetInt(1),
						messageArgs.GetString(2) ?? string.Empty,
						messageArgs.GetString(3) ?? string.Empty,
						messageArgs.GetString(4) ?? string.Empty,
						messageArgs.GetString(5) ?? string.Empty);
				}
				else if (command == "aiAssistantCancel")
				{
					int requestId = messageArgs.GetInt(1);
					// A cancel for an older request id is ignored, so a late cancel cannot stop a
					// newer request; an id of 0 cancels whatever is current and reports
					// onCancelled(0).
					if (requestId == 0 || requestId == writingAssistantRequestId)
						cancelWritingAssistantRequest(true, requestId);
				}
				else if (command == "aiAssistantCloseRequest")
				{
					handleWritingAssistantCloseRequest(
						messageArgs.GetInt(1),
						messageArgs.GetInt(2) != 0,
						messageArgs.GetInt(3) != 0,
						messageArgs.GetInt(4),
						messageArgs.GetInt(5) != 0);
				}
				else if (command == "aiAssistantOpenPreferences")
				{
					// Opening settings is queued on the UI thread instead of running inside the
					// browser message handler.
					this.SafeBeginInvoke(() => UISettingsManager.ShowSettings("AIPersonalization"));
				}
				else if (command == "aiAssistantSuggestionAction")
				{
					handleWritingAssistantSuggestionAction(messageArgs.GetString(1));
				}
				else if (command == "aiAssistantStateChange")
				{
					writingAssistantPopupActive = messageArgs.GetInt(1) != 0;
				}
				else if (command == "aiAssistantPromptFocusChange")
				{
					// The script reports prompt focus so that clipboard commands apply only to the
					// focused prompt element while it has focus.
					WebBrowser.ClipboardForFocusedElementOnly = messageArgs.GetInt(1) != 0;
				}
				else if (command == "aiAssistantPromptContextMenu")
				{
					WebBrowser.ClipboardForFocusedElementOnly = true;
					showWritingAssistantPromptContextMenu(
						messageArgs.GetInt(1),
						messageArgs.GetInt(2),
						messageArgs.GetInt(3),
						messageArgs.GetInt(4) != 0);
				}
			}
		}

		/// <summary>
		/// Only the Click handlers and the item order are set here; the texts are copied from the
		/// editor's own context menu each time the menu opens, so they follow culture changes.
		/// </summary>
		private void initializeWritingAssistantPromptContextMenu()
		{
			writingAssistantPromptCutMenuItem.Click += writingAssistantPromptCutMenuItem_Click;
			writingAssistantPromptCopyMenuItem.Click += writingAssistantPromptCopyMenuItem_Click;
			writingAssistantPromptPasteMenuItem.Click += writingAssistantPromptPasteMenuItem_Click;
			writingAssistantPromptSelectAllMenuItem.Click += writingAssistantPromptSelectAllMenuItem_Click;

			writingAssistantPromptContextMenu.Items.AddRange(new ToolStripItem[]
			{
				writingAssistantPromptCutMenuItem,
				writingAssistantPromptCopyMenuItem,
				writingAssistantPromptPasteMenuItem,
				new ToolStripSeparator(),
				writingAssistantPromptSelectAllMenuItem
			});
		}

		private void showWritingAssistantPromptContextMenu(int selectionStart, int selectionEnd, int valueLength, bool readOnly)
		{
			// The cursor position is captured before the call is queued, so the menu opens where
			// the right-click happened even if the mouse moves in the meantime.
			Point screenPosition = Cursor.Position;

			this.SafeBeginInvoke(() =>
			{
				// The queued call can run after the control is closed, so a disposed control or
				// menu aborts it.
				if (IsDisposed || writingAssistantPromptContextMenu.IsDisposed)
					return;

				writingAssistantPromptCutMenuItem.Text = menuItem_Context_Cut.Text;
				writingAssistantPromptCopyMenuItem.Text = menuItem_Context_Copy.Text;
				writingAssistantPromptPasteMenuItem.Text = menuItem_Context_Paste.Text;
				writingAssistantPromptSelectAllMenuItem.Text = menuItem_Context_SelectAll.Text;

				bool hasSelection = selectionEnd > selectionStart;
				writingAssistantPromptCutMenuItem.Enabled = hasSelection && !readOnly;
				writingAssistantPromptCopyMenuItem.Enabled = hasSelection;
				writingAssistantPromptPasteMenuItem.Enabled = !readOnly && containsClipboardText();
				// Select All is offered only when there is text and not all of it is selected:
				// with 10 characters, a selection of 0 to 10 disables it, while 2 to 10 enables
				// it.
				writingAssistantPromptSelectAllMenuItem.Enabled = valueLength > 0 &&
					(selectionStart > 0 || selectionEnd < valueLength);

				// The renderer and font are copied from the editor's main context menu so both
				// menus look the same under the current theme.
				writingAssistantPromptContextMenu.Renderer = ContextMenu.Renderer;
				writingAssistantPromptContextMenu.Font = ContextMenu.Font;
				writingAssistantPromptContextMenu.Show(WebBrowser, WebBrowser.PointToClient(screenPosition));
			});
		}

		/// <summary>
		/// Clipboard access throws ExternalException when the clipboard cannot be opened; in that
		/// case Paste is simply disabled.
		/// </summary>
		private static bool containsClipboardText()
		{
			try
			{
				return Clipboard.ContainsText();
			}
			catch (ExternalException)
			{
				return false;
			}
		}

		private void writingAssistantPromptCutMenuItem_Click(object sender, EventArgs e)
		{
			WebBrowser.Cut();
		}

		private void writingAssistantPromptCopyMenuItem_Click(object sender, EventArgs e)
		{
			WebBrowser.Copy();
		}

		private void writingAssistantPromptPasteMenuItem_Click(object sender, EventArgs e)
		{
			WebBrowser.Paste();
		}

		private void writingAssistantPromptSelectAllMenuItem_Click(object sender, EventArgs e)
		{
			// Select All runs in the page rather than through the browser command, so only the
			// prompt input is selected and not the whole message body.
			WebBrowser.ExecuteJavaScript("window.ControlHtmlEditorWithAI.selectPromptInput();");
		}

		private void handleWritingAssistantSuggestionAction(string actionId)
		{
			// Blank action ids are dropped; others raise the event on the UI thread for the host
			// to handle.
			if (string.IsNullOrWhiteSpace(actionId))
				return;

			this.SafeBeginInvoke(() =>
			{
				WritingAssistantSuggestionActionRequested?.Invoke(this, new WritingAssistantSuggestionActionEventArgs(actionId));
			});
		}
		/// <summary>
		/// Checks run before any state changes: the feature must be on, the message must not be
		/// blank, the AI feature must not be restricted, and a chat service must be available. The
		/// two failure checks report onFailed to the script with the same unavailable message.
		/// </summary>
		private void startWritingAssistantRequest(int requestId, string instructionValue, string toneValue, string lengthValue, string message)
		{
			if (!useAI || !WritingAssistantEnabled || string.IsNullOrWhiteSpace(message))
				return;

			if (Program.LicensingManager.IsFeatureRestricted(this, FeatureRestriction.RestrictedFeature.AI))
			{
				RenriVel.Licensing.zaltaVikLicenseSource.ShowAIFeatureRestrictedDialog(this);
				notifyWritingAssistantFailed(requestId, HtmlEditorWithAIUnavailable);
				return;
			}

			if (!AISettingsUtils.TryGetChatService(Program.AIServiceManager, this, out IChatAIService chatService))
			{
				notifyWritingAssistantFailed(requestId, HtmlEditorWithAIUnavailable);

				return;
			}

			// The previous request is cancelled only once the new one is known to be able to
			// start, so a failed check leaves a running request alone.
			cancelWritingAssistantRequest();

			AIInstruction instruction = parseWritingAssistantInstruction(instructionValue);
			Tone tone = parseWritingAssistantTone(toneValue);
			TextLength length = parseWritingAssistantLength(lengthValue);

			// The local token source is captured by the task so that its finally block disposes
			// exactly this source, even after a newer request has replaced the field.
			CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
			writingAssistantCancellationTokenSource = cancellationTokenSource;
			writingAssistantRequestId = requestId;

			_ = Task.Run(async () =>
			{
				try
				{
					await foreach (string chunk in TransformTextAsync(
						chatService,
						instruction,
						length,
						tone,
						message,
						WritingAssistantLanguage,
						WritingAssistantPersonalization,
						cancellationTokenSource.Token))
					{
						// Each chunk is marshalled to the UI thread separately and tagged with its
						// request id, so the script can drop chunks from a request it no longer
						// shows.
						this.SafeBeginInvoke(() => notifyWritingAssistantChunk(requestId, chunk));
					}
					this.SafeBeginInvoke(() => notifyWritingAssistantCompleted(requestId));
				}
				catch (OperationCanceledException)
				{
				}
				catch (AIException aiException)
				{
					this.SafeBeginInvoke(() =>
					{
						// AI service errors show the licensing source's error dialog and also send
						// its error message to the popup; any other exception is traced and its
						// message sent as the failure text.
						Program.LicensingManager.Source.ShowAIError(this, aiException);
						notifyWritingAssistantFailed(requestId, Program.LicensingManager.Source.GetAIErrorMessage(aiException));
					});
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.TraceError(ex.ToString());
					this.SafeBeginInvoke(() => notifyWritingAssistantFailed(requestId, ex.Message));
				}
				finally
				{
					this.SafeBeginInvoke(() => clearWritingAssistantRequest(cancellationTokenSource));
				}
			});
		}

		private void cancelWritingAssistantRequest(bool notifyClient = false, int? requestId = null)
		{
			try
			{
				// Only a source that exists and is not yet cancelled is cancelled; exceptions from
				// cancelling one that is already disposed are ignored.
				if (writingAssistantCancellationTokenSource?.IsCancellationRequested == false)
					writingAssistantCancellationTokenSource.Cancel();
			}
			catch
			{
			}

			if (notifyClient)
				notifyWritingAssistantCancelled(requestId ?? writingAssistantRequestId);
		}

		private void clearWritingAssistantRequest(CancellationTokenSource cancellationTokenSource)
		{
			// Identity is checked before disposing, so a finishing older request disposes its own
			// source but does not clear the fields of a newer request.
			bool isCurrentRequest = ReferenceEquals(writingAssistantCancellationTokenSource, cancellationTokenSource);

			cancellationTokenSource.Dispose();

			if (!isCurrentRequest)
				return;

			writingAssistantCancellationTokenSource = null;
			writingAssistantRequestId = 0;
		}

		private void notifyWritingAssistantChunk(int requestId, string chunk)
		{
			// Chunk and failure text are encoded as JavaScript string literals before being
			// embedded in the call.
			executeWritingAssistantScript($"window.ControlHtmlEditorWithAI.onChunk({requestId}, '{JsUtils.JavaScriptStringEncodeNoXmlEmbed(chunk)}');");
		}

		private void notifyWritingAssistantCompleted(int requestId)
		{
			executeWritingAssistantScript($"window.ControlHtmlEditorWithAI.onCompleted({requestId});");
		}

		private void notifyWritingAssistantCancelled(int requestId)
		{
			executeWritingAssistantScript($"window.ControlHtmlEditorWithAI.onCancelled({requestId});");
		}

		private void notifyWritingAssistantFailed(int requestId, string message)
		{
			executeWritingAssistantScript($"window.ControlHtmlEditorWithAI.onFailed({requestId}, '{JsUtils.JavaScriptStringEncodeNoXmlEmbed(message)}');");
		}

		/// <summary>
		/// A close with no generation running and at most one version closes at once, keeping the
		/// changes. Otherwise the user is asked, with No as the default button: Yes discards and No
		/// cancels the close. Each answer is sent back with the script's close request id.
		/// </summary>
		private void handleWritingAssistantCloseRequest(int closeRequestId, bool generating, bool decisionPending, int versionCount, bool inputHasText)
		{
			if (!generating && versionCount <= 1)
			{
				notifyWritingAssistantCloseKeepingChanges(closeRequestId);
				return;
			}

			DialogResult result = Common.UI.MessageBox.Show(
				this,
				HtmlEditorWithAIDiscardPromptText,
				HtmlEditorWithAIDiscardPromptTitle,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2);

			if (result == DialogResult.Yes)
				notifyWritingAssistantCloseDiscardingChanges(closeRequestId);
			else
				notifyWritingAssistantCloseCancelled(closeRequestId);
		}

		private void notifyWritingAssistantCloseKeepingChanges(int closeRequestId)
		{
			executeWritingAssistantScript($"window.ControlHtmlEditorWithAI.onCloseKeepingChanges({closeRequestId});");
		}

		private void notifyWritingAssistantCloseDiscardingChanges(int closeRequestId)
		{
			executeWritingAssistantScript($"window.ControlHtmlEditorWithAI.onCloseDiscardingChanges({closeRequestId});");
		}

		private void notifyWritingAssistantCloseCancelled(int closeRequestId)
		{
			executeWritingAssistantScript($"window.ControlHtmlEditorWithAI.onCloseCancelled({closeRequestId});");
		}

		/// <summary>
		/// Every call is wrapped in a check that the script object exists, and nothing runs without
		/// a browser or while UseAI is off, so notifications sent before injection or after
		/// disabling are harmless.
		/// </summary>
		private void executeWritingAssistantScript(string script)
		{
			if (!useAI || WebBrowser.Browser == null)
				return;

			WebBrowser.ExecuteJavaScript(
"if (window.ControlHtmlEditorWithAI) { " + script + " }");
		}

		/// <summary>
		/// Opens AI assistant function.
		/// </summary>
		public void ActivateWritingAssistant(string instruction, string tone = "friendly", string prompt = null)
		{
			// Each argument is encoded before it is quoted, and a null prompt is sent as an empty
			// string.
			string Encode(string value) =>
				JsUtils.JavaScriptStringEncodeNoXmlEmbed(value);

			executeWritingAssistantScript(
				$"window.ControlHtmlEditorWithAI.openWithInstruction('{Encode(instruction)}', '{Encode(tone)}', '{Encode(prompt ?? string.Empty)}');");
		}

		/// <inheritdoc />
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// While the assistant is active, its shortcut is handled here and not passed to the
			// base editor or the form, so it only opens the assistant.
			if (useAI && writingAssistantEnabled && keyData == getWritingAssistantShortcutKeys())
			{
				executeWritingAssistantScript("window.ControlHtmlEditorWithAI.activateForKeyboardShortcut();");
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		private static AIInstruction parseWritingAssistantInstruction(string instruction)
		{
			// Matching ignores case: "Shorten" and "SHORTEN" both give Shorten, while null or any
			// unknown value gives TransformedText.
			AIInstruction result = instruction?.ToLowerInvariant() switch
			{
				"shorten" => AIInstruction.Shorten,
				"lengthen" => AIInstruction.Lengthen,
				"proofread" => AIInstruction.Proofread,
				"rephrase" => AIInstruction.Rephrase,
				"rewriteinmyvoice" => AIInstruction.RewriteInMyVoice,
				"translate" => AIInstruction.Translate,
				_ => AIInstruction.TransformedText,
			};
			return result;
		}

		private static Tone parseWritingAssistantTone(string tone)
		{
			// Only "formal" and "strict" are matched; null or any other value falls back to
			// Friendly, the same default ActivateWritingAssistant uses.
			Tone result = tone?.ToLowerInvariant() switch
			{
				"formal" => RenriVel.Protocols.AI.Tone.Formal,
				"strict" => RenriVel.Protocols.AI.Tone.Strict,
				_ => RenriVel.Protocols.AI.Tone.Friendly,
			};
			return result;
		}

		private static TextLength parseWritingAssistantLength(string length)
		{
			// Null or any value other than "short" or "long" gives TextLength.Default.
			TextLength result = length?.ToLowerInvariant() switch
			{
				"short" => TextLength.Short,
				"long" => TextLength.Long,
				_ => TextLength.Default,
			};
			return result;
		}
		#endregion
	}
}
