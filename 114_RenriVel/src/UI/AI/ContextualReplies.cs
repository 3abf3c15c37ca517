/*
 * Builds a JavaScript snippet that adds a row of suggested-reply links to a rendered message body.
 * GenerateInjectJavaScript first emits the stylesheet, which GetStylesheet loads once from an
 * embedded resource. It then emits an immediately invoked function that creates the container,
 * sets optional light and dark color variables, adds one link per suggestion and places the
 * container in the page. Running the snippet again replaces an existing container with the same id
 * instead of adding a second one.
 */
using RenriVel.HtmlOperations;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using System.IO;

namespace RenriVel.UI.AI;

public class ContextualReplies
{
	private const string CssResourceName = "RenriVel.UI.AI.ContextualReplies.css";
	private const string CssId = "contextual_replies_style";

	/// <summary>
	/// Holds the embedded stylesheet and stays null until GetStylesheet first reads the resource.
	/// </summary>
	private static string contextualRepliesCss = null!;

	public static string GenerateInjectJavaScript(string messageId, string[] suggestions, IContextualRepliesColors? colors, IContextualRepliesColors? darkColors, bool roundedCorners = true)
	{
		// A list with at least one non-blank entry gets a button for every entry, blank ones
		// included.
		if (suggestions.Length == 0 || suggestions.All(s => string.IsNullOrWhiteSpace(s))) //Do not inject for failed/empty reply lists
			return string.Empty;

		// Dark colors fall back to the light set, so darkColors cannot be null inside the colors
		// block below; when colors is null, no color variables are set at all.
		darkColors ??= colors;

		var sb = StringBuilderCache.Acquire(16);

		sb.AppendLine(WebBrowserJsUtils.GenerateInsertOrAppendStyleJS(GetStylesheet(), CssId));

		sb.AppendLine("""
(function (){
if (!document.body)
	return;
var contextualReplies = document.createElement('div');
contextualReplies.id = 'contextual_replies';
contextualReplies.setAttribute('translatable', 'false');
""");

		//Styles

		if (colors != null)
		{
			// Each color becomes a CSS custom property only when it is set, so empty ones keep the
			// stylesheet's default.
			if (!colors.ButtonBackground.IsEmpty)
				sb.AppendLine($"contextualReplies.style.setProperty('--contextual-reply-button-background', '{colors.ButtonBackground.ToHtml()}');");
			if (!colors.ButtonForeground.IsEmpty)
				sb.AppendLine($"contextualReplies.style.setProperty('--contextual-reply-button-color', '{colors.ButtonForeground.ToHtml()}');");
			if (!colors.ButtonBorder.IsEmpty)
				sb.AppendLine($"contextualReplies.style.setProperty('--contextual-reply-button-border', '{colors.ButtonBorder.ToHtml()}');");

			if (!colors.ButtonHoverBackground.IsEmpty)
				sb.AppendLine($"contextualReplies.style.setProperty('--contextual-reply-button-hover-background', '{colors.ButtonHoverBackground.ToHtml()}');");
			if (!colors.ButtonHoverForeground.IsEmpty)
				sb.AppendLine($"contextualReplies.style.setProperty('--contextual-reply-button-hover-color', '{colors.ButtonHoverForeground.ToHtml()}');");
			if (!colors.ButtonHoverBorder.IsEmpty)
				sb.AppendLine($"contextualReplies.style.setProperty('--contextual-reply-button-hover-border', '{colors.ButtonHoverBorder.ToHtml()}');");

			if (!darkColors!.ButtonBackground.IsEmpty)
				sb.AppendLine($"contextualReplies.style.setProperty('--dark-contextual-reply-button-background', '{darkColors.ButtonBackground.ToHtml()}');");
			if (!darkColors.ButtonForeground.IsEmpty)
				sb.AppendLine($"contextualReplies.style.setProperty('--dark-contextual-reply-button-color', '{darkColors.ButtonForeground.ToHtml()}');");
			if (!darkColors.ButtonBorder.IsEmpty)
				sb.AppendLine($"contextualReplies.style.setProperty('--dark-contextual-reply-button-border', '{darkColors.ButtonBorder.ToHtml()}');");

			if (!darkColors.ButtonHoverBackground.IsEmpty)
				sb.AppendLine($"contextualReplies.style.setProperty('--dark-contextual-reply-button-hover-background', '{darkColors.ButtonHoverBackground.ToHtml()}');");
			if (!darkColors.ButtonHoverForeground.IsEmpty)
				sb.AppendLine($"contextualReplies.style.setProperty('--dark-contextual-reply-button-hover-color', '{darkColors.ButtonHoverForeground.ToHtml()}');");
			if (!darkColors.ButtonHoverBorder.IsEmpty)
				sb.AppendLine($"contextualReplies.style.setProperty('--dark-contextual-reply-button-hover-border', '{darkColors.ButtonHoverBorder.ToHtml()}');");
		}

		if (!roundedCorners)
			sb.AppendLine("contextualReplies.style.setProperty('--contextual-reply-button-border-radius', '0');");

		//Buttons
		for (int i = 0; i < suggestions.Length; i++)
		{
			sb.AppendLine("var replyLink = document.createElement('a');");
			sb.Append("replyLink.href = '");
			// The target carries the message ID and the suggestion's index; for example, the third
			// suggestion for message m1 becomes aireply:m1/2. Both values are
			// JavaScript-string-encoded, so quotes in them cannot end the surrounding literal.
			sb.AppendJavaScriptStringEncode($"aireply:{messageId}/{i}");
			sb.AppendLine("';");
			sb.AppendLine("replyLink.className = 'contextual_reply_btn';");
			// Cancelling dragstart keeps the reply link from being dragged out of the view.
			sb.AppendLine("""
replyLink.addEventListener('dragstart', (e) => {
	e.preventDefault();
	e.stopPropagation();
	return false;
});
""");
			sb.Append("replyLink.textContent = '");
			// The suggestion is assigned through textContent, so markup in it shows as plain text
			// and is not parsed as HTML.
			sb.AppendJavaScriptStringEncode(suggestions[i]);
			sb.AppendLine("';");
			sb.AppendLine("contextualReplies.appendChild(replyLink);");
		}

		// Placement checks, in order: an existing container to replace, then the first match among
		// the reply-header, quote and signature markers, then the end of the body. A matched
		// marker gets the container inserted before it.
		sb.AppendLine("""
var existing = document.getElementById('contextual_replies');
if (existing && existing.parentElement) {
	existing.parentElement.replaceChild(contextualReplies, existing);
}
else {
	var dividerEl = document.body.querySelector('[x-em-replyforwardheader]');
	if (!dividerEl)
		dividerEl = document.body.querySelector('#previousmessagehr');
	if (!dividerEl)
		dividerEl = document.body.querySelector('.gmail_quote,.iw-reply-block,.hs_reply');
	if (!dividerEl) 
		dividerEl = document.body.querySelector('hr:has(+ #divRplyFwdMsg)');
	if (!dividerEl) 
		dividerEl = document.body.querySelector('#divRplyFwdMsg');
	if (!dividerEl) 
		dividerEl = document.body.querySelector('#signature_old:not(:empty) + *');
	if (!dividerEl) 
		dividerEl = document.body.querySelector('#lineBreakAtBeginningOfSignature + *');
	if (!dividerEl) 
		dividerEl = document.body.querySelector('.moz-signature + *');
	if (!dividerEl && document.body.firstElementChild) {
		dividerEl = document.body.firstElementChild.querySelector('#signature_old + *');
	}

	if (dividerEl && dividerEl.parentElement)
		dividerEl.parentElement.insertBefore(contextualReplies, dividerEl);
	else
		document.body.appendChild(contextualReplies);
}
})();
""");
		return StringBuilderCache.GetStringAndRelease(sb);
	}

	private static string GetStylesheet()
	{
		// The resource is read only on the first call; later calls return the cached text.
		if (contextualRepliesCss != null)
			return contextualRepliesCss;

		// A missing resource throws InvalidOperationException instead of producing a snippet
		// without styles.
		using var stream = typeof(ContextualReplies).Assembly.GetManifestResourceStream(CssResourceName) ?? throw new InvalidOperationException($"Missing resource {CssResourceName}");
		using var reader = new StreamReader(stream);
		return contextualRepliesCss = reader.ReadToEnd();
	}
}
