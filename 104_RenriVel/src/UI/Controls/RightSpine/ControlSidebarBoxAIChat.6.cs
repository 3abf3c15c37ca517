/*
 * Builds the JavaScript that the chat page in the embedded browser runs, and sends error reports
 * to that page. BuildChatBrowserDynamicStylesJS turns the active theme's colors, the AIOptions
 * show/hide menu checks and the localized resource strings into CSS custom properties and window
 * globals on document.body. It then appends blocks that relabel elements already rendered under
 * .responses, and those blocks read the globals, so they must run after the style block. Each of
 * the other JS builders wraps a single call to a named page function. The error-reporting methods
 * log the status, map it to a string code and run the script on webBrowser, returning early once
 * the control is disposing or disposed.
 */
using System;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text.Json;
using System.Web;
using System.Windows.Forms;
using RenriVel.AI.Chat;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.HtmlOperations;
using RenriVel.Utils;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.Widget;
using RenriVel.Resources.UI;
using RenriVel.UI.Controls.ControlSidebar;
using Microsoft.Extensions.Logging;
using RenriVel.Attachments;
using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;
using RenriVel.IM;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Settings;
using RenriVel.Resources.Settings;
using static RenriVel.Resources.UI.AIAssistant;

namespace RenriVel.UI.Controls.RightSpine
{
	/// <summary>
	/// AI chat widget surfaced in the right sidebar.
	/// </summary>
	public partial class ControlSidebarBoxAIChat : ControlSidebarBox, IAIChatContextSource
	{
		/// <summary>
		/// Returns one script made of up to four brace-wrapped blocks, so that each block's const
		/// declarations stay scoped. The style block comes first because the importance and flag
		/// blocks read window globals that it assigns. If it ran later, marker titles would be set
		/// to undefined.
		/// </summary>
		private string BuildChatBrowserDynamicStylesJS()
		{
			// Called before any theme lookup or resource string read in this method.
			CheckCulture();

			// The theme is resolved for this control, and every color below comes from it through
			// ToHtml, except the background.
			IColorTheme theme = ThemeManager.Instance.GetActiveTheme( this );
			string lineColorHtml = theme.LightLine.ToHtml();
			string linkColorHtml = theme.Link.ToHtml();
			string colorHtml = theme.FormForeground.ToHtml();
			// The caption color is a darker shade of the form foreground, made by
			// ControlPaint.Dark, so it follows the theme without needing its own theme entry.
			string captionColorHtml = ControlPaint.Dark( theme.FormForeground ).ToHtml();
			string actionColorHtml = theme.ToolStripColors.ButtonColors.ButtonTextColor.ToHtml();
			// The action border reuses LightLine, the same source as lineColorHtml, and it also
			// feeds --prompt-border-color.
			string actionBorderColorHtml = theme.LightLine.ToHtml();
			string actionBackgroundColorHtml = theme.AIChatSuggestionBackground.ToHtml();
			string actionHoverTextColorHtml = theme.ToolStripColors.ButtonColors.ButtonHoverTextColor.ToHtml();
			string actionHoverBackgroundColorHtml = theme.AIChatSuggestionHoverBackground.ToHtml();
			string actionHoverBorderColorHtml = theme.ToolStripColors.ButtonColors.ButtonBorderHoverColor.ToHtml();
			string approvalButtonTextColorHtml = theme.HighlightedButtonColors.ButtonTextColor.ToHtml();
			string approvalButtonBackgroundColorHtml = theme.HighlightedButtonColors.ButtonBackColor.ToHtml();
			string approvalButtonBorderColorHtml = theme.HighlightedButtonColors.ButtonBorderColor.ToHtml();
			string approvalButtonHoverTextColorHtml = theme.HighlightedButtonColors.ButtonHoverTextColor.ToHtml();
			string approvalButtonHoverBackgroundColorHtml = theme.HighlightedButtonColors.ButtonHoverBackColor.ToHtml();
			string approvalButtonHoverBorderColorHtml = theme.HighlightedButtonColors.ButtonBorderHoverColor.ToHtml();
			// The background comes from the control's own BackColor and not from the theme. The
			// same value feeds both --background-color and --prompt-background-color.
			string backgroundColorHtml = this.BackColor.ToHtml();
			string unfocusedInputBorderColorHtml = theme.UnfocusedInputControlBorder.ToHtml();
			string inputBorderColorHtml = theme.FocusedInputControlBorder.ToHtml();
			string inputBackgroundColorHtml = theme.TextBoxBackground.ToHtml();
			// The radius is written as a CSS length. A radius of 4 gives "4px" here and "1" on the
			// next line, and a radius of 0 gives "0px" and "0".
			string roundedCornersRadiusHtml = $"{theme.RoundedCornersRadius}px";
			string useRoundedCornersHtml = theme.RoundedCornersRadius > 0 ? "1" : "0";
			string selectPickerColorHtml = theme.DataGridColors.FontColor.ToHtml();
			string selectPickerBackgroundColorHtml = theme.DataGridColors.Background.ToHtml();
			string selectOptionHoverColorHtml = theme.DataGridColors.SelectedItemFontColor.ToHtml();
			string selectOptionHoverBackgroundColorHtml = theme.DataGridColors.FocusedItemBackgroundStart.ToHtml();
			string attachmentBorderColorHtml = theme.AttachmentBorder.ToHtml();
			// Splits a localized template at its first "{0}" and trims the whitespace next to the
			// placeholder. The 3 is the length of "{0}". For example, "Model {0} is unavailable."
			// gives ("Model", "is unavailable."). With no placeholder, the whole message becomes
			// the prefix and the suffix is empty. A second "{0}" is left inside the suffix.
			static (string prefix, string suffix) SplitMessageAroundPlaceholder( string message )
			{
				int placeholderIndex = message.IndexOf( "{0}", StringComparison.Ordinal );
				if( placeholderIndex < 0 )
					return (message, string.Empty);

				return (
					message[..placeholderIndex].TrimEnd(),
					message[(placeholderIndex + 3)..].TrimStart()
				);
			}

			// Each error template is sent to the page as two separate CSS variables, a prefix and
			// a suffix, and neither half keeps the placeholder.
			var modelUnavailable = SplitMessageAroundPlaceholder( AIChatErrorModelUnavailable );
			string responseErrorModelUnavailablePrefixHtml = modelUnavailable.prefix;
			string responseErrorModelUnavailableSuffixHtml = modelUnavailable.suffix;

			var modelUnsupported = SplitMessageAroundPlaceholder( AIChatErrorModelUnsupported );
			string responseErrorModelUnsupportedPrefixHtml = modelUnsupported.prefix;
			string responseErrorModelUnsupportedSuffixHtml = modelUnsupported.suffix;

			var customModelUnavailable = SplitMessageAroundPlaceholder( AIChatErrorCustomAIModelUnavailable );
			string responseErrorCustomModelUnavailablePrefixHtml = customModelUnavailable.prefix;
			string responseErrorCustomModelUnavailableSuffixHtml = customModelUnavailable.suffix;

			var customModelUnsupported = SplitMessageAroundPlaceholder( AIChatErrorCustomAIModelUnsupported );
			string responseErrorCustomModelUnsupportedPrefixHtml = customModelUnsupported.prefix;
			string responseErrorCustomModelUnsupportedSuffixHtml = customModelUnsupported.suffix;

			// The fix-it template uses the same split, but its prefix is changed again on the next
			// lines.
			var fixIt = SplitMessageAroundPlaceholder( AIChatErrorCustomAIFixIt );
			string responseErrorFixItPrefixHtml = fixIt.prefix;
			string responseErrorFixItSuffixHtml = fixIt.suffix;
			// After trimming, the fix-it prefix gets one space on each side, so "Please {0}" ends
			// up as " Please ".
			responseErrorFixItPrefixHtml = $" {responseErrorFixItPrefixHtml} ";

			// Split with a count of 2 gives at most two parts. Unlike the local helper, this split
			// does not trim. The prefix also gets ", " placed in front of it.
			var tokenSuffix = RenriVel.Resources.UI.AIAssistant.AIChatContextUsage.Split( "{0}", 2, StringSplitOptions.None );
			string contextUsagePrefixHtml = $", {tokenSuffix[0]}";
			// Example: "{0} tokens" splits into ["", " tokens"], which gives the prefix ", " and
			// the suffix " tokens". A template without "{0}" gives a single part, so the suffix
			// falls back to empty.
			string contextUsageSuffixHtml = tokenSuffix.Length == 2 ? tokenSuffix[1] : string.Empty;

			// In this verbatim interpolated string, {{ and }} produce literal braces, so
			// `${{...}}` becomes a JS template expression. Colors are inserted raw inside single
			// quotes. Text values go through JavaScriptStringEncode and then CSS.escape in the
			// page, and are wrapped in quotes so that each variable holds a quoted CSS string. A
			// show-flag is "" when its menu item is checked and "none" otherwise. For the hero
			// text, line feeds are replaced with \A and carriage returns are removed before
			// encoding. The importance and flagged titles are stored on window first, and both the
			// CSS variables here and the later marker blocks read them from there.
			string bodyStylesJS =
$@"{{
	document.body.style.setProperty('--background-color', '{backgroundColorHtml}');
	document.body.style.setProperty('--input-border-color', '{unfocusedInputBorderColorHtml}');
	document.body.style.setProperty('--link-color', '{linkColorHtml}');
	document.body.style.setProperty('--input-background-color', '{inputBackgroundColorHtml}');
	document.body.style.setProperty('--focused-input-border-color', '{inputBorderColorHtml}');
	document.body.style.setProperty('--rounded-corners-radius', '{roundedCornersRadiusHtml}');
	document.body.style.setProperty('--use-rounded-corners', '{useRoundedCornersHtml}');
	document.body.style.setProperty('--select-picker-color', '{selectPickerColorHtml}');
	document.body.style.setProperty('--select-picker-background-color', '{selectPickerBackgroundColorHtml}');
	document.body.style.setProperty('--select-option-hover-color', '{selectOptionHoverColorHtml}');
	document.body.style.setProperty('--select-option-hover-background-color', '{selectOptionHoverBackgroundColorHtml}');
	document.body.style.setProperty('--color', '{colorHtml}');
	document.body.style.setProperty('--caption-color', '{captionColorHtml}');

	document.body.style.setProperty('--action-color', '{actionColorHtml}');
	document.body.style.setProperty('--action-border-color', '{actionBorderColorHtml}');
	document.body.style.setProperty('--action-background-color', '{actionBackgroundColorHtml}');
	document.body.style.setProperty('--action-hover-color', '{actionHoverTextColorHtml}');
	document.body.style.setProperty('--action-hover-background-color', '{actionHoverBackgroundColorHtml}');
	document.body.style.setProperty('--action-hover-border-color', '{actionHoverBorderColorHtml}');

	document.body.style.setProperty('--prompt-background-color', '{backgroundColorHtml}');
	document.body.style.setProperty('--prompt-border-color', '{actionBorderColorHtml}');
	document.body.style.setProperty('--attachment-border-color', '{attachmentBorderColorHtml}');
	document.body.style.setProperty('--response-other-color', 'gray');
	document.body.style.setProperty('--response-error-color', 'red');
	document.body.style.setProperty('--web-search-color', 'gray');

	document.body.style.setProperty('--tools-color', 'gray');
	document.body.style.setProperty('--tools-collapsed-hover-background-color', '#808080');
	document.body.style.setProperty('--tools-collapsed-hover-background-opacity', '12%');
	document.body.style.setProperty('--approval-button-color', '{approvalButtonTextColorHtml}');
	document.body.style.setProperty('--approval-button-background-color', '{approvalButtonBackgroundColorHtml}');
	document.body.style.setProperty('--approval-button-border-color', '{approvalButtonBorderColorHtml}');
	document.body.style.setProperty('--approval-button-hover-color', '{approvalButtonHoverTextColorHtml}');
	document.body.style.setProperty('--approval-button-hover-background-color', '{approvalButtonHoverBackgroundColorHtml}');
	document.body.style.setProperty('--approval-button-hover-border-color', '{approvalButtonHoverBorderColorHtml}');
	document.body.style.setProperty('--sources-color', 'gray');
	document.body.style.setProperty('--source-color', 'gray');
	document.body.style.setProperty('--usage-color', 'gray');
	document.body.style.setProperty('--thinking-color', 'gray');

	document.body.style.setProperty('--show-tools', '{(menuItem_AIOptions_Show_ToolCalls.Checked ? "" : "none")}');
	document.body.style.setProperty('--show-reasoning', '{(menuItem_AIOptions_Show_Reasoning.Checked ? "" : "none")}');
	document.body.style.setProperty('--show-code', '{(menuItem_AIOptions_Show_CodeInterpreter.Checked ? "" : "none")}');
	document.body.style.setProperty('--show-sources', '{(menuItem_AIOptions_Show_Sources.Checked ? "" : "none")}');
	document.body.style.setProperty('--show-usage', '{(menuItem_AIOptions_Show_Usage.Checked ? "" : "none")}');
	document.body.style.setProperty('--show-web-searches', '{(menuItem_AIOptions_Show_WebSearches.Checked ? "" : "none")}');

	document.body.style.setProperty('--thinking-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatThinking)}')}}'`);
	document.body.style.setProperty('--waiting-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatWaiting)}')}}'`);
	document.body.style.setProperty('--cancelling-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatCancelling)}')}}'`);
	document.body.style.setProperty('--usage-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatUsage)}')}}'`);
	document.body.style.setProperty('--tokens-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatTokens)}')}}'`);
	document.body.style.setProperty('--context-usage-prefix-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(contextUsagePrefixHtml!)}')}}'`);
	document.body.style.setProperty('--context-usage-suffix-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(contextUsageSuffixHtml)}')}}'`);
	document.body.style.setProperty('--sources-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatSources)}')}}'`);
	document.body.style.setProperty('--tools-call-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatToolCall)}')}}'`);
	document.body.style.setProperty('--tools-result-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatToolResult)}')}}'`);
	document.body.style.setProperty('--code-output-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatCodeOutput)}')}}'`);
	document.body.style.setProperty('--web-search-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatWebSearch)}')}}'`);
	document.body.style.setProperty('--web-search-for-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatWebSearchFor)}')}}'`);
	document.body.style.setProperty('--approval-required-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatApprovalRequired)}')}}'`);
	document.body.style.setProperty('--approval-description-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatApprovalDescription)}')}}'`);
	document.body.style.setProperty('--status-retrying-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatRetrying)}')}}'`);
	document.body.style.setProperty('--status-retry-attempt-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatRetryAttempt)}')}}'`);
	document.body.style.setProperty('--status-connection-lost-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatConnectionLost)}')}}'`);
	document.body.style.setProperty('--status-service-busy-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatServiceBusy)}')}}'`);
	document.body.style.setProperty('--status-detecting-provider-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatDetectingProvider)}')}}'`);
	document.body.style.setProperty('--status-temporarily-unavailable-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatTemporarilyUnavailable)}')}}'`);
	document.body.style.setProperty('--response-error-interrupted-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatResponseInterrupted)}')}}'`);
	document.body.style.setProperty('--response-error-truncated-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatResponseTruncated)}')}}'`);
	document.body.style.setProperty('--response-error-restricted-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatContentRestricted)}')}}'`);
	document.body.style.setProperty('--response-error-try-later-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatTryAgainLater)}')}}'`);
	document.body.style.setProperty('--response-error-incomplete-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatResponseIncomplete)}')}}'`);
	document.body.style.setProperty('--response-context-compacted-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatContextCompacted)}')}}'`);
	document.body.style.setProperty('--response-conversation-restarted-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatConversationRestarted)}')}}'`);
	document.body.style.setProperty('--response-context-nearly-full-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatContextNearlyFull)}')}}'`);
	document.body.style.setProperty('--response-session-compacted-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatSessionCompacted)}')}}'`);
	document.body.style.setProperty('--response-chat-only-model-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatChatOnlyModel)}')}}'`);
	document.body.style.setProperty('--status-compacting-session-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatCompactingSession)}')}}'`);
	document.body.style.setProperty('--response-error-model-unavailable-prefix-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(responseErrorModelUnavailablePrefixHtml)}')}}'`);
	document.body.style.setProperty('--response-error-model-unavailable-suffix-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(responseErrorModelUnavailableSuffixHtml)}')}}'`);
	document.body.style.setProperty('--response-error-model-unsupported-prefix-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(responseErrorModelUnsupportedPrefixHtml)}')}}'`);
	document.body.style.setProperty('--response-error-model-unsupported-suffix-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(responseErrorModelUnsupportedSuffixHtml)}')}}'`);
	document.body.style.setProperty('--response-error-custom-ai-endpoint-missing-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatErrorCustomAIEndpointMissing)}')}}'`);
	document.body.style.setProperty('--response-error-custom-ai-endpoint-invalid-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatErrorCustomAIEndpointInvalid)}')}}'`);
	document.body.style.setProperty('--response-error-custom-ai-apikey-missing-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatErrorCustomAIApiKeyMissing)}')}}'`);
	document.body.style.setProperty('--response-error-custom-ai-apikey-invalid-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatErrorCustomAIApiKeyInvalid)}')}}'`);
	document.body.style.setProperty('--response-error-custom-ai-models-missing-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatErrorCustomAIModelsMissing)}')}}'`);
	document.body.style.setProperty('--response-error-custom-ai-model-unavailable-prefix-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(responseErrorCustomModelUnavailablePrefixHtml)}')}}'`);
	document.body.style.setProperty('--response-error-custom-ai-model-unsupported-prefix-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(responseErrorCustomModelUnsupportedPrefixHtml)}')}}'`);
	document.body.style.setProperty('--response-error-custom-ai-model-unavailable-suffix-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(responseErrorCustomModelUnavailableSuffixHtml)}')}}'`);
	document.body.style.setProperty('--response-error-custom-ai-model-unsupported-suffix-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(responseErrorCustomModelUnsupportedSuffixHtml)}')}}'`);
	document.body.style.setProperty('--response-error-custom-ai-fix-it-prefix-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(responseErrorFixItPrefixHtml)}')}}'`);
	document.body.style.setProperty('--response-error-custom-ai-fix-it-suffix-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(responseErrorFixItSuffixHtml)}')}}'`);
	document.body.style.setProperty('--response-error-custom-ai-fix-it-in-settings-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatErrorCustomAIFixItInSettings)}')}}'`);
	window.aiChatImportanceHighTitle = '{JsUtils.JavaScriptStringEncode(RenriVel.Mail.Resources.Mail_base.HighImportance)}';
	window.aiChatImportanceLowTitle = '{JsUtils.JavaScriptStringEncode(RenriVel.Mail.Resources.Mail_base.LowImportance)}';
	window.aiChatFlaggedTitle = '{JsUtils.JavaScriptStringEncode(Controls_base.Flagged)}';
	window.aiChatUsageBreakdownText = '{JsUtils.JavaScriptStringEncode(AIChatUsageBreakdown)}';
	window.aiChatUsageDetailsText = '{JsUtils.JavaScriptStringEncode(AIChatUsageDetails)}';
	document.body.style.setProperty('--importance-high-title', `'${{CSS.escape(window.aiChatImportanceHighTitle)}}'`);
	document.body.style.setProperty('--importance-low-title', `'${{CSS.escape(window.aiChatImportanceLowTitle)}}'`);
	document.body.style.setProperty('--flagged-title', `'${{CSS.escape(window.aiChatFlaggedTitle)}}'`);

	document.body.style.setProperty('--action1-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatGenericAction1)}')}}'`);
	document.body.style.setProperty('--action2-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatGenericAction2)}')}}'`);
	document.body.style.setProperty('--action3-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatGenericAction3)}')}}'`);
	document.body.style.setProperty('--action4-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatGenericAction4)}')}}'`);
	document.body.style.setProperty('--footer-link-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatFooterLink)}')}}'`);
	document.body.style.setProperty('--hero-text', `'${{CSS.escape('{JsUtils.JavaScriptStringEncode(AIChatGenericGreeting.Replace( "\n", "\\A" ).Replace( "\r", "" ))}')}}'`);
}}";

			// Approval option labels are added only while toolApprovalTCS is non-null. Otherwise
			// this part is empty and adds nothing to the script.
			string toolApprovalStringsJS = toolApprovalTCS != null ?
				BuildToolApprovalStringsJS() :
				string.Empty;

			// The order matters: the style block defines window.aiChatImportanceHighTitle,
			// window.aiChatImportanceLowTitle and window.aiChatFlaggedTitle, and the two marker
			// blocks read them.
			return
				bodyStylesJS +
				toolApprovalStringsJS +
				BuildImportanceMarkerTitlesJS() +
				BuildFlaggedMarkerStringsJS();
		}

		/// <summary>
		/// Sets the tooltip of every importance marker already under .responses, using the high or
		/// low title according to the marker's class. Markers with neither class are left
		/// untouched.
		/// </summary>
		private static string BuildImportanceMarkerTitlesJS()
		{
			return
$@"{{
	for (const marker of document.querySelectorAll("".responses .importance-marker.importance-high""))
		marker.title = window.aiChatImportanceHighTitle;
	for (const marker of document.querySelectorAll("".responses .importance-marker.importance-low""))
		marker.title = window.aiChatImportanceLowTitle;
}}";
		}

		/// <summary>
		/// Gives each flag image under .responses the same localized label as its title, alt text
		/// and aria-label, so hover text and accessible text stay the same.
		/// </summary>
		private static string BuildFlaggedMarkerStringsJS()
		{
			return
$@"{{
	const label = window.aiChatFlaggedTitle;
	for (const marker of document.querySelectorAll("".responses img.flag-marker"")) {{
		marker.title = label;
		marker.alt = label;
		marker.setAttribute(""aria-label"", label);
	}}
}}";
		}

		/// <summary>
		/// For each .approval element under .responses, fills in the labels of the four options
		/// (approve, approve-session, reject, reject-steer) and the steering textarea placeholder.
		/// Each element is expected to contain the select, all four options and the textarea. If
		/// one is missing, querySelector returns null and the block throws when it reaches that
		/// element.
		/// </summary>
		private string BuildToolApprovalStringsJS()
		{
			return
$@"{{
	for (const approvalEl of document.querySelectorAll("".responses .approval"")) {{
		const selectEl = approvalEl.querySelector(""select"");
		approvalEl.querySelector(""option[value='approve']"").textContent = ""{JsUtils.JavaScriptStringEncode(AIChatApprove)}"";
		approvalEl.querySelector(""option[value='approve-session']"").textContent = ""{JsUtils.JavaScriptStringEncode(AIChatApproveForSession)}"";
		approvalEl.querySelector(""option[value='reject']"").textContent = ""{JsUtils.JavaScriptStringEncode(AIChatReject)}"";
		approvalEl.querySelector(""option[value='reject-steer']"").textContent = ""{JsUtils.JavaScriptStringEncode(AIChatRejectAndSteer)}"";
		selectEl.value = selectEl.value; // hack to force refresh

		approvalEl.querySelector(""textarea"").placeholder = ""{JsUtils.JavaScriptStringEncode(AIChatSteeringPlaceholder)}"";
	}}
}}";
		}

		/// <summary>
		/// Only the prompt text is encoded and single-quoted. messageId is written as is between
		/// double quotes.
		/// </summary>
		private string StartPromptJS( string messageId, string prompt )
		{
			return
$@"{{
	startPrompt(""{messageId}"", '{JsUtils.JavaScriptStringEncode( prompt )}');
}}";
		}

		/// <summary>
		/// The file name, icon URL and size text are encoded. Both ids are inserted unencoded, and
		/// all five arguments are double-quoted strings.
		/// </summary>
		private string AddPromptAttachmentJS( string messageId, string attachmentId, string filename, string iconUrl, string fileSize )
		{
			return
$@"{{
	addPromptAttachment(""{messageId}"", ""{attachmentId}"", ""{JsUtils.JavaScriptStringEncode( filename )}"", ""{JsUtils.JavaScriptStringEncode( iconUrl )}"", ""{JsUtils.JavaScriptStringEncode( fileSize )}"");
}}";
		}

		/// <summary>
		/// Calls endPrompt with the same raw message id that was passed to startPrompt.
		/// </summary>
		private string EndPromptJS( string messageId )
		{
			return
$@"{{
	endPrompt(""{messageId}"");
}}";
		}

		/// <summary>
		/// Calls cancelPrompt with the raw message id, just as endPrompt is called.
		/// </summary>
		private string CancelPromptJS( string messageId )
		{
			return
$@"{{
	cancelPrompt(""{messageId}"");
}}";
		}

		/// <summary>
		/// The status code is encoded, and retryAttempt is written as a bare JS number literal.
		/// </summary>
		private string UpdatePromptTransientErrorStatusJS( string messageId, string status, int retryAttempt )
		{
			return
$@"{{
	updatePromptTransientErrorStatus(""{messageId}"", ""{JsUtils.JavaScriptStringEncode( status )}"", {retryAttempt});
}}";
		}

		/// <summary>
		/// Logs the transient error, maps its kind to a page status code and forwards the retry
		/// attempt. For example, ServiceBusy on attempt 2 becomes
		/// updatePromptTransientErrorStatus("&lt;id&gt;", "service-busy", 2).
		/// </summary>
		private void UpdateChatTransientErrorStatus( string messageId, AIChatTransientErrorStatus status )
		{
			// Once the control is disposing or disposed, nothing is logged and no script runs.
			if( this.Disposing || this.IsDisposed )
				return;

			AIChatLog.TransientError( logger, status.Kind, status.RetryAttempt );
			// Any kind outside the three listed maps to an empty status code, which is still sent
			// to the page together with the retry attempt.
			string statusCode = status.Kind switch
			{
				AIChatTransientErrorStatusKind.ConnectionLost => "connection-lost",
				AIChatTransientErrorStatusKind.ServiceBusy => "service-busy",
				AIChatTransientErrorStatusKind.TemporarilyUnavailable => "temporarily-unavailable",
				_ => string.Empty,
			};
			webBrowser.ExecuteJavaScript(
				UpdatePromptTransientErrorStatusJS(
					messageId,
					statusCode,
					status.RetryAttempt ) );
		}

		/// <summary>
		/// Logs the terminal error, maps its kind to an error-type string and adds a terminal error
		/// response to the message with an empty second argument.
		/// </summary>
		private void ReportChatTerminalErrorStatus( string messageId, AIChatTerminalErrorStatusKind status )
		{
			if( this.Disposing || this.IsDisposed )
				return;

			AIChatLog.TerminalError( logger, status );
			// Every kind not listed here, including any added later, falls back to
			// "response-incomplete".
			string errorType = status switch
			{
				AIChatTerminalErrorStatusKind.ResponseInterrupted => "response-interrupted",
				AIChatTerminalErrorStatusKind.ResponseTruncated => "response-truncated",
				AIChatTerminalErrorStatusKind.ContentRestricted => "content-restricted",
				AIChatTerminalErrorStatusKind.TryAgainLater => "try-again-later",
				_ => "response-incomplete",
			};
			webBrowser.ExecuteJavaScript(
$@"{{ addTerminalErrorResponse(""{messageId}"", """", ""{JsUtils.JavaScriptStringEncode( errorType )}""); }}" );
		}

		/// <summary>
		/// Shows a custom-AI error as a standalone exchange. It makes a new message id, starts a
		/// prompt with empty text, adds the error response of the given type and ends the prompt,
		/// all in one script. The errorLog text goes only to the logger and is never sent to the
		/// page.
		/// </summary>
		private void ReportCustomAIErrorStatus( string type, string errorLog )
		{
			if( this.Disposing || this.IsDisposed )
				return;

			AIChatLog.TerminalErrorMessage( logger, errorLog );
			// Guid.ToString() gives the hyphenated hexadecimal form, which contains no quotes or
			// backslashes and so is written unencoded below.
			string msgId = System.Guid.NewGuid().ToString();
			webBrowser.ExecuteJavaScript(
$@"{{
	startPrompt(""{msgId}"", '');
	addCustomAIErrorResponse(""{msgId}"", """", ""{JsUtils.JavaScriptStringEncode( type )}"");
	endPrompt(""{msgId}"");
}}" );
		}

		/// <summary>
		/// Sends the endpoint-missing type code, which matches the page's
		/// --response-error-custom-ai-endpoint-missing-text variable, together with a fixed log
		/// message.
		/// </summary>
		private void ReportCustomAIEndpointMissingErrorStatus()
		{
			ReportCustomAIErrorStatus( "custom-ai-endpoint-missing", "custom AI endpoint is missing" );
		}
	}
}
