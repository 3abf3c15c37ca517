/*
 * Renders a live preview of contextual reply buttons for a colour theme inside an embedded browser
 * page. The constructor loads static HTML with two iframes, a light row and a dark row, and the
 * page's own script fills each with sample text. SetTheme and the LoadEnd handler push theme
 * colours as CSS variables and evaluate button-injection script inside both iframes. The page then
 * measures itself after layout and reports its size through the previewSizeChanged callback, which
 * grows the control to fit.
 */
using System.Drawing;
using System.Text;

using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Themes;
using RenriVel.HtmlOperations;
using RenriVel.ThemeEditor.Resources;
using RenriVel.UI.AI;
using RenriVel.UI.Themes;
using RenriVel.Utils;

namespace RenriVel.ThemeEditor.UI.Controls;
using Visualizers = RenriVel.ThemeEditor.Resources.Visualizers;

public class ControlContextualRepliesPreview : UserControl
{
	/// <summary>
	/// Minimum width, in CSS pixels, that GenerateFrameHtml gives each iframe body.
	/// </summary>
	private const int MinPreviewWidth = 520;
	private const int MinPreviewHeight = 150;
	/// <summary>
	/// Unscaled width floor for the control itself, used at construction and on every size report.
	/// </summary>
	private const int PreviewFrameWidth = 520;
	private readonly CefWebBrowserEx browser;
	/// <summary>
	/// Last theme passed to SetTheme; it stays null until then, and Browser_LoadEnd does nothing
	/// while it is null.
	/// </summary>
	private SerializableColorTheme? currentTheme;

	public ControlContextualRepliesPreview()
	{
		browser = new CefWebBrowserEx
		{
			ContextMenuStrip = null,
			Dock = DockStyle.Fill,
		};
		// Theme and button script run again on each main-frame load, so a theme set before the
		// page finished loading still reaches it.
		browser.LoadEnd += Browser_LoadEnd;
		// Routes page-to-host calls to Browser_JsFunctionCallback; the name it matches is
		// registered in Browser_LoadEnd.
		browser.AddMessageReceiveDelegate("FunctionCallback", Browser_JsFunctionCallback);
		browser.SetDocumentHtml(GenerateHtml());

		Controls.Add(browser);
		// Starting size until the page reports its measured content.
		Size = new Size(ScaleUtils.Scale(this, PreviewFrameWidth), ScaleUtils.Scale(this, MinPreviewHeight));
	}

	/// <summary>
	/// Stores the theme so Browser_LoadEnd can apply it again after a load, then sets the container
	/// colours and injects the reply buttons into both rows.
	/// </summary>
	public void SetTheme(SerializableColorTheme theme)
	{
		currentTheme = theme;
		SetThemeForPreviewContainer(theme);
		browser.ExecuteJavaScript(GeneratePreviewInitializationJavaScript(currentTheme), "contextualRepliesPreview");
	}

	/// <summary>
	/// Sets CSS variables read by the styles in GenerateHtml. The edited theme feeds the row that
	/// matches its own darkness, and the other row shows the stock DefaultColorTheme or
	/// DarkColorTheme. A dark theme is therefore seen next to default light mail, and a light theme
	/// next to stock dark mail. --background, the page behind both rows, comes from the edited
	/// theme's MessagePanelBackground in both branches.
	/// </summary>
	private void SetThemeForPreviewContainer(SerializableColorTheme theme)
	{
		if (theme.IsDarkTheme)
		{
			browser.ExecuteJavaScript(
				$"document.body.style.setProperty('--preview-background', '{GetColor(DefaultColorTheme.Instance.MailBackground)}');\r\n" +
				$"document.body.style.setProperty('--preview-foreground', '{GetColor(DefaultColorTheme.Instance.MailForeground)}');\r\n" +
				$"document.body.style.setProperty('--preview-border', '{GetColor(DefaultColorTheme.Instance.MailHeaderConversationLine)}');\r\n" +
				$"document.body.style.setProperty('--dark-preview-background', '{GetColor(theme.MailBackground)}');\r\n" +
				$"document.body.style.setProperty('--dark-preview-foreground', '{GetColor(theme.MailForeground)}');\r\n" +
				$"document.body.style.setProperty('--dark-preview-border', '{GetColor(theme.MailHeaderConversationLine)}');\r\n" +
				$"document.body.style.setProperty('--background', '{GetColor(theme.MessagePanelBackground)}');");
			// Skips the light-theme assignments below, which would overwrite these variables.
			return;
		}

		browser.ExecuteJavaScript(
			$"document.body.style.setProperty('--preview-background', '{GetColor(theme.MailBackground)}');\r\n" +
			$"document.body.style.setProperty('--preview-foreground', '{GetColor(theme.MailForeground)}');\r\n" +
			$"document.body.style.setProperty('--preview-border', '{GetColor(theme.MailHeaderConversationLine)}');\r\n" +
			$"document.body.style.setProperty('--dark-preview-background', '{GetColor(DarkColorTheme.Instance.MailBackground)}');\r\n" +
			$"document.body.style.setProperty('--dark-preview-foreground', '{GetColor(DarkColorTheme.Instance.MailForeground)}');\r\n" +
			$"document.body.style.setProperty('--dark-preview-border', '{GetColor(DarkColorTheme.Instance.MailHeaderConversationLine)}');\r\n" +
			$"document.body.style.setProperty('--background', '{GetColor(theme.MessagePanelBackground)}');");
	}

	/// <summary>
	/// Builds the host page once, without a theme. Until variables are set, the var() fallbacks in
	/// the CSS give a white page, a white light row and a #232523 dark row.
	/// </summary>
	private static string GenerateHtml()
	{
		var sb = new StringBuilder();

		sb.AppendLine("<!DOCTYPE html>");
		sb.AppendLine("<html><head><meta charset=\"utf-8\"><style>");
		sb.AppendLine($@"html, body {{
	margin: 0;
	padding: 0;
	font-family: ""Segoe UI Variable"", ""Segoe UI"", sans-serif;
	background: var(--background, white);
	user-select: none;
}}

body {{
	padding: 12px;
	box-sizing: border-box;
	overflow: hidden;
}}

.preview-root {{
	display: flex;
	flex-direction: column;
	gap: 12px;
}}

.preview-line {{
	border: 1px solid var(--preview-border, #F0F0F0);
	background: var(--preview-background, white);
	color: var(--preview-foreground, black);
	border-radius: 6px;
	padding: 12px;
	box-sizing: border-box;
	display: flex;
	flex-direction: column;
}}

.preview-line.dark {{
	border-color: var(--dark-preview-border, #4C4C4C);
	background: var(--dark-preview-background, #232523);
	color: var(--dark-preview-foreground, #D2D2D2);
}}

.preview-line-label {{
	font-size: 12px;
	font-weight: 600;
	opacity: 0.8;
}}

.preview-frame {{
	display: block;
	border: 0;
	background: transparent;
}}");
		sb.AppendLine("</style></head><body>");
		sb.AppendLine("<div id=\"preview_root\" class=\"preview-root\">");
		// These iframe ids must match the ones used by the page script and by
		// GeneratePreviewInitializationJavaScript.
		AppendPreviewLine(sb, Visualizers.ContextualRepliesLight, "preview_frame_light");
		AppendPreviewLine(sb, Visualizers.ContextualRepliesDark, "preview_frame_dark", true);
		sb.AppendLine("</div></body><script>");
		// resizeFrame zeroes a frame's height before measuring, so the reading is not held up by
		// the frame's current height, then sizes the frame to its document. finalizeLayout waits
		// one animation frame to resize both iframes and another before notifySize, so the
		// reported size includes the resized frames. initializeFrame writes the sample document
		// and cancels clicks on aireply: links so the preview buttons do nothing. The frame HTML
		// is JavaScript-string encoded because it sits inside single quotes.
		sb.AppendLine($@"function getDocumentSize(doc) {{
	if (!doc || !doc.body)
		return {{ width: 0, height: 0 }};

	var width = Math.max(
		doc.documentElement ? doc.documentElement.scrollWidth : 0,
		doc.body.scrollWidth,
		doc.body.offsetWidth);
	var height = Math.max(
		doc.documentElement ? doc.documentElement.scrollHeight : 0,
		doc.body.scrollHeight,
		doc.body.offsetHeight);
	return {{ width: Math.ceil(width), height: Math.ceil(height) }};
}}

function resizeFrame(frame) {{
	frame.style.height = 0;
	var size = getDocumentSize(frame.contentDocument);
	frame.style.width = size.width + 'px';
	frame.style.height = size.height + 'px';
}}

function notifySize() {{
	var previewRoot = document.getElementById('preview_root');
	var width = Math.max(
		previewRoot.scrollWidth,
		document.body ? document.body.scrollWidth : 0,
		document.documentElement ? document.documentElement.scrollWidth : 0);
	var height = Math.max(
		previewRoot.scrollHeight,
		document.body ? document.body.scrollHeight : 0,
		document.documentElement ? document.documentElement.scrollHeight : 0);
	console.log(""previewSizeChanged"", Math.ceil(width), Math.ceil(height));
	previewSizeChanged(Math.ceil(width), Math.ceil(height));
}}

function finalizeLayout() {{
	requestAnimationFrame(function() {{
		resizeFrame(document.getElementById('preview_frame_light'));
		resizeFrame(document.getElementById('preview_frame_dark'));
		requestAnimationFrame(notifySize);
	}});
}}

function initializeFrame(frame, html, dark) {{
	if (!frame)
		return;
	
	var doc = frame.contentDocument;
	if (!doc)
		return;
	doc.open();
	doc.write(html);
	doc.close();
	if (dark)
		doc.body.setAttribute('dark','');
	doc.addEventListener('click', function(ev) {{
		var target = ev.target;
		var link = target && target.closest ? target.closest(""a[href^='aireply:']"") : null;
		if (link)
			ev.preventDefault();
	}});
}}

initializeFrame(document.getElementById('preview_frame_light'), '{
			JsUtils.JavaScriptStringEncodeNoXmlEmbed(GenerateFrameHtml(false))}', false);
initializeFrame(document.getElementById('preview_frame_dark'), '{
			JsUtils.JavaScriptStringEncodeNoXmlEmbed(GenerateFrameHtml(true))}', true);
finalizeLayout();");
		sb.AppendLine("</script></html>");
		return sb.ToString();
	}

	/// <summary>
	/// Acts only on the main frame. It registers the name that notifySize calls before running the
	/// injection script, whose finalizeLayout ends in a notifySize call.
	/// </summary>
	private void Browser_LoadEnd(object? sender, Xilium.CefGlue.WindowsForms.LoadEndEventArgs e)
	{
		if (!e.Frame.IsMain || currentTheme == null)
			return;
		
		browser.RegisterFunctionCallback("previewSizeChanged");
		e.Frame.ExecuteJavaScript(GeneratePreviewInitializationJavaScript(currentTheme), "contextualRepliesPreview", 0);
		SetThemeForPreviewContainer(currentTheme);
	}

	/// <summary>
	/// Handles size reports from notifySize: argument 0 is the function name, and arguments 1 and 2
	/// are the width and height. Reports with a zero or negative size are dropped. The resize is
	/// posted through SafeBeginInvoke to the control's thread. The scaled PreviewFrameWidth and
	/// MinPreviewHeight act as floors, so a report of 400 by 300 keeps the scaled 520 width and
	/// takes its height from 300.
	/// </summary>
	private void Browser_JsFunctionCallback(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefFrame frame)
	{

		using (var args = message.Arguments.EnsureNotNull())
		{
			if (args.GetString(0) != "previewSizeChanged")
				return;

			int width = args.GetInt(1);
			int height = args.GetInt(2);

			if (width <= 0 || height <= 0)
				return;
			
			this.SafeBeginInvoke(() =>
			{
				Size = new Size(
					Math.Max(ScaleUtils.Scale(this, PreviewFrameWidth), ScaleUtils.Scale(this, width)),
					Math.Max(ScaleUtils.Scale(this, MinPreviewHeight), ScaleUtils.Scale(this, height)));
			});
		}
	}

	/// <summary>
	/// Writes one labelled row; the dark flag adds the dark class, which switches the row to the
	/// --dark-preview-* variables. Title and id are HTML-encoded before insertion.
	/// </summary>
	private static void AppendPreviewLine(StringBuilder sb, string title, string iframeId, bool dark = false)
	{
		sb.Append("<section class=\"preview-line");
		
		if (dark)
			sb.Append(" dark");
		sb.AppendLine("\">");
		sb.Append("<div class=\"preview-line-label\">");
		sb.Append(System.Net.WebUtility.HtmlEncode(title));
		sb.AppendLine("</div>");
		sb.Append("<iframe id=\"");
		sb.Append(System.Net.WebUtility.HtmlEncode(iframeId));
		sb.AppendLine($"\" class=\"preview-frame\" scrolling=\"no\" style='overflow: hidden;'></iframe>");
		sb.AppendLine("</section>");
	}

	/// <summary>
	/// Builds a host-page script that evaluates reply-button injection code inside each iframe's
	/// window, then reruns finalizeLayout because the added buttons change each frame's content
	/// size. Both rows get the same light and dark button colours and corner setting; only the
	/// first argument differs. If preview_root is absent, the script returns without touching the
	/// frames.
	/// </summary>
	private static string GeneratePreviewInitializationJavaScript(SerializableColorTheme theme)
	{
		var suggestions = GetPreviewSuggestions();
		var previewHtml = ContextualReplies.GenerateInjectJavaScript(
			"preview-light",
			suggestions,
			// Contextual replies buttons colors
			RenriVel.UI.Themes.ThemeUtils.ToRepliesColors(theme.ContextualRepliesColors.ButtonColors),
			RenriVel.UI.Themes.ThemeUtils.ToRepliesColors(theme.ContextualRepliesColors.DarkButtonColors),
			theme.ContextualRepliesColors.RoundedCorners);
		var previewHtmlDark = ContextualReplies.GenerateInjectJavaScript(
			"preview-dark",
			suggestions,
			// Contextual replies buttons colors
			RenriVel.UI.Themes.ThemeUtils.ToRepliesColors(theme.ContextualRepliesColors.ButtonColors),
			RenriVel.UI.Themes.ThemeUtils.ToRepliesColors(theme.ContextualRepliesColors.DarkButtonColors),
			theme.ContextualRepliesColors.RoundedCorners);

		var sb = new StringBuilder();
		sb.AppendLine("(function () {");
		sb.AppendLine("var previewRoot = document.getElementById('preview_root');");
		sb.AppendLine("if (!previewRoot) return;");
		// Each injection script is JavaScript-string encoded and placed inside a template literal.
		// It is then evaluated in the frame's own window, so it acts on that frame's document.
		sb.AppendLine($@"var frame1 = document.getElementById('preview_frame_light');
var frame2 = document.getElementById('preview_frame_dark');
frame1.contentWindow.eval(`{JsUtils.JavaScriptStringEncodeNoXmlEmbed(previewHtml)}`);
frame2.contentWindow.eval(`{JsUtils.JavaScriptStringEncodeNoXmlEmbed(previewHtmlDark)}`);
finalizeLayout();");
		sb.AppendLine("})();");
		return sb.ToString();
	}

	/// <summary>
	/// Builds the sample mail shown in each iframe. The body is inline-block with a MinPreviewWidth
	/// floor, so its measured width follows the content but never drops below 520 pixels, and
	/// resizeFrame sizes the iframe to that width.
	/// </summary>
	private static string GenerateFrameHtml(bool dark)
	{
		var sb = new StringBuilder();
		sb.AppendLine("<!DOCTYPE html>");
		sb.AppendLine("<html><head><meta charset=\"utf-8\"><style>");
		sb.AppendLine($@"html, body {{
	margin: 0;
	padding: 0;
	font-family: ""Segoe UI Variable"", ""Segoe UI"", sans-serif;
	user-select: none;
}}

body {{
	box-sizing: border-box;
	display: inline-block;
	min-width: {MinPreviewWidth}px;
}}

p {{
	margin: 0 0 12px;
}}");
		sb.AppendLine("</style></head>");
		sb.Append("<body");
		if (dark)
			sb.Append(" dark");
		sb.AppendLine(">");
		sb.Append("<p>");
		sb.Append(System.Net.WebUtility.HtmlEncode(Visualizers.SampleText));
		sb.AppendLine("</p>");
		sb.AppendLine("</body></html>");
		return sb.ToString();
	}
	
	/// <summary>
	/// Returns a new array of the three sample suggestions on each call.
	/// </summary>
	private static string[] GetPreviewSuggestions()
	{
		return
		[
			Visualizers.ContextualRepliesSuggestion1,
			Visualizers.ContextualRepliesSuggestion2,
			Visualizers.ContextualRepliesSuggestion3
		];
	}
	
	/// <summary>
	/// An empty Color gives an empty string. setProperty with an empty value removes the variable,
	/// so the CSS var() fallback applies.
	/// </summary>
	private static string GetColor(Color color)
	{
		return color.IsEmpty ? string.Empty : color.ToHtml();
	}
}
