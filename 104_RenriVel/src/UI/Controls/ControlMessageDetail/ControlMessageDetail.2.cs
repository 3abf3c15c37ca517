/*
 * Builds the static HTML for the banners shown above a message in the embedded browser, and reacts
 * to page loads there. getAdditionalInfoHtml writes one div per banner kind, in a compact or a
 * full layout, and ends with the attachments area; ShouldUseNarrowScrollBars decides on macOS
 * whether that area gets narrow scrollbars. When the browser reports a changed document,
 * WebBrowser_DocumentChange takes the message id from the frame URL. For the main frame it clears
 * the body through SetNoneBody. For a message frame it passes the id to page scripts, adds the
 * highlight style, marks the mail read and, unless it is a calendar or certificate-store message,
 * calls restoreOpacity.
 */
using RenriVel.Attachments;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.HtmlConversion;
using RenriVel.Interop;
using RenriVel.Mail;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Views;
using RenriVel.UI.Categories;
using RenriVel.UI.Forms;
using RenriVel.UI.MailDetail;
using RenriVel.Utils.Threading;
using RenriVel.Widget;
using Microsoft.Extensions.Logging;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Channels;
using static RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx;
using static RenriVel.UI.Controls.ControlMessageDetail.ControlMessageDetail.Submodel;
using static RenriVel.UI.Controls.ControlMessageDetail.ControlMessageDetailSecurity;
using static RenriVel.UI.MailDetail.CommonMailDetailUtils;
using static System.Windows.Forms.SystemInformation;
using Channel = System.Threading.Channels.Channel;
using Font = System.Drawing.Font;
using Point = System.Drawing.Point;
using Stringling = RenriVel.HtmlConversion.HtmlConversion;
using Timer = System.Windows.Forms.Timer;

namespace RenriVel.UI.Controls.ControlMessageDetail;


public partial class ControlMessageDetail : AutomationViewUserControl, IUIDispatcher, ICategoryGroupEditable,
	IMailDetailView
{
	/// <summary>
	/// Returns the markup for every banner at once, all driven by fixed resource text and settings
	/// rather than by a particular message; compact picks short labels joined by bullets, while the
	/// full layout writes whole sentences around the links.
	/// </summary>
	private static string getAdditionalInfoHtml(bool compact)
	{
		// Opens the outer banner div, a closed icon div and an open info_content div, so each call
		// must be matched by AppendInfoEnd, which closes the two divs still open.
		void AppendInfoStart(StringBuilder html, string infoClass, string imageClass)
		{
			html.Append("<div class='additional_info ").Append(infoClass).Append("'><div class='").Append(imageClass)
				.Append("'></div><div class='info_content'>");
		}

		void AppendInfoEnd(StringBuilder html)
		{
			html.Append("</div></div>");
		}

		void AppendLabel(StringBuilder html, string text)
		{
			// The label text is HTML-escaped, so resource strings containing markup characters
			// show as text.
			html.Append("<span class='additional_info_label'>");
			Stringling.AppendAsHtmlEscapedString(html, text);
			html.Append("</span>");
		}

		// The builder comes from a cache and is handed back by GetStringAndRelease at the end; no
		// path returns early, so it is always released.
		var html = RenriVel.Utils.Text.StringBuilderCache.Acquire(16);
		// The signed, encrypted, key-import and general banners are written with no content here,
		// only their classes and icons.
		AppendInfoStart(html, "info_signed", "image_sign");
		AppendInfoEnd(html);

		AppendInfoStart(html, "info_encrypted", "image_encrypt");
		AppendInfoEnd(html);

		AppendInfoStart(html, "info_publickeyimport", "image_key");
		AppendInfoEnd(html);

		AppendInfoStart(html, "info_additional", "image_info");
		AppendInfoEnd(html);

		AppendInfoStart(html, "info_receipt", "image_info");
		if (compact)
		{
			AppendLabel(html, Resources.UI.Controls_base.AdditionalInfo_ReadReceiptRequested);
			html.Append(' ');
			// Every action is a link whose href uses the info: scheme with an action name and
			// trailing slash, such as info:receipt_send/ or info:receipt_dismiss/.
			appendLink(html, compact, "info:receipt_send/",
				Resources.UI.Controls_base.AdditionalInfo_SendReceipt);
			html.Append(" &bull; ");
			appendLink(html, compact, "info:receipt_dismiss/",
				Resources.UI.Notifications.Dismiss);
		}
		else
		{
			Stringling.AppendAsHtmlEscapedString(html, Resources.UI.Controls_base.TheSenderRequestedReadReceipt);
			html.Append(' ');
			appendLink(html, compact, "info:receipt_send/",
				Resources.UI.Controls_base.SendReadReceipt);
			// AppendAsHtmlEscapedString returns the builder, so the spaces on both sides of the
			// escaped word chain around it.
			Stringling.AppendAsHtmlEscapedString(html.Append(' '), Resources.UI.Controls_base.Or).Append(' ');
			appendLink(html, compact, "info:receipt_dismiss/",
				Resources.UI.Controls_base.DoNotShowItAgain);
			html.Append('.');
		}

		AppendInfoEnd(html);

		AppendInfoStart(html, "info_translate", "image_translate");
		if (compact)
		{
			// The language names are left as empty spans with the classes info_language and
			// info_translation_target_language; only their markup is produced here.
			html.Append(
				"<span class='additional_info_label'><span class='info_language'></span> &rarr; <span class='info_translation_target_language'></span></span> ");
			appendLink(html, compact, "info:translate_now/", Resources.UI.Controls_base.TranslateCaption);
			html.Append(" &bull; ");
			appendLink(html, compact, "info:translate_never/", Resources.UI.Controls_base.TranslateNever2);
		}
		else
		{
			// The full layout hands a sentence, the markup for the language span and two href/text
			// pairs to writeHtmlStringWithLink instead of building the links one by one.
			writeHtmlStringWithLink(html, compact, Resources.UI.Controls_base.TranslateMessageQuestion,
				"<span class='info_language'></span>",
				("info:translate_now/", Resources.UI.Controls_base.TranslateNow),
				("info:translate_never/", Resources.UI.Controls_base.TranslateNever));
		}

		AppendInfoEnd(html);
		AppendInfoStart(html, "info_translating", "image_translate");
		if (compact)
		{
			AppendLabel(html, Resources.UI.Forms.TranslatingOperationCaption);
		}
		else
		{
			Stringling.AppendAsHtmlEscapedString(html, Resources.UI.Controls_base.TranslatingMessage);
		}

		AppendInfoEnd(html);

		AppendInfoStart(html, "info_translated", "image_translate");
		if (compact)
		{
			AppendLabel(html, Resources.UI.Controls_base.AdditionalInfo_Translated);
			html.Append(' ');
			appendLink(html, compact, "info:translate_original/", Resources.UI.Controls_base.ShowOriginal);
		}
		else
		{
			writeHtmlStringWithLink(html, compact, Resources.UI.Controls_base.TranslatedMessage,
				("info:translate_original/", Resources.UI.Controls_base.ShowOriginal));
		}

		AppendInfoEnd(html);

		// A separate banner covers messages too large to translate; it has no action link in
		// either layout.
		AppendInfoStart(html, "info_translate_large", "image_translate");
		if (compact)
		{
			html.Append("<span class='additional_info_label'><span class='info_language_large'></span> ");
			Stringling.AppendAsHtmlEscapedString(html,
				Resources.UI.Controls_base.AdditionalInfo_TooLargeToTranslate);
			html.Append("</span>");
		}
		else
		{
			writeHtmlStringWithLink(html, compact, Resources.UI.Controls_base.TranslateMessageTooLarge,
				"<span class='info_language_large'></span>");
		}

		AppendInfoEnd(html);

		AppendInfoStart(html, "info_unsubscribe", "image_info");
		if (compact)
		{
			AppendLabel(html, Resources.UI.Controls_base.AdditionalInfo_MailingList);
			html.Append(' ');
			appendLink(html, compact, "info:unsubscribe/", Resources.UI.Controls_base.Unsubscribe);
		}
		else
		{
			appendLink(html, compact, "info:unsubscribe/", Resources.UI.Controls_base.Unsubscribe);
			Stringling.AppendAsHtmlEscapedString(html.Append(' '),
				Resources.UI.Controls_base.FromReceivingTheseMessages).Append('.');
		}

		AppendInfoEnd(html);

		// The Google group banner uses the same info:unsubscribe/ action as the mailing-list
		// banner and differs only in its wording.
		AppendInfoStart(html, "info_leave_google_group", "image_info");
		if (compact)
		{
			AppendLabel(html, Resources.UI.Controls_base.AdditionalInfo_GoogleGroup);
			html.Append(' ');
			appendLink(html, compact, "info:unsubscribe/",
				Resources.UI.Controls_base.AdditionalInfo_LeaveGroup);
		}
		else
		{
			appendLink(html, compact, "info:unsubscribe/", Resources.UI.Controls_base.Leave);
			Stringling.AppendAsHtmlEscapedString(html.Append(' '),
				Resources.UI.Controls_base.GoogleGroupAndStopGettingMails).Append('.');
		}

		AppendInfoEnd(html);

		AppendInfoStart(html, "info_signature_warning", "image_warning");
		// In compact mode the whole problem description is the link; in full mode only the word
		// for signature is a link and the escaped problem text follows it.
		appendLink(html, compact, "info:signature_warning/",
			compact ? Resources.UI.Controls_base.AdditionalInfo_SignatureProblem : Resources.UI.Controls_base.Signature);
		if (!compact) Stringling.AppendAsHtmlEscapedString(html.Append(' '), Resources.UI.Controls_base.HasProblem);
		AppendInfoEnd(html);

		AppendInfoStart(html, "info_encryption_warning", "image_warning");
		appendLink(html, compact, "info:encryption_warning/",
			compact
				? Resources.UI.Controls_base.AdditionalInfo_EncryptionProblem
				: Resources.UI.Controls_base.Encryption);
		if (!compact) Stringling.AppendAsHtmlEscapedString(html.Append(' '), Resources.UI.Controls_base.HasProblem);
		AppendInfoEnd(html);

		AppendInfoStart(html, "info_encryption_password", "image_key");
		if (compact)
		{
			appendLink(html, compact, "info:encryption_password/", Resources.UI.Forms.PasswordRequiredTitle);
		}
		else
		{
			writeHtmlStringWithLink(html, compact, Resources.UI.Controls_base.ToDecryptTheMessage,
				("info:encryption_password/", Resources.UI.Controls_base.PasswordIsRequired));
		}

		AppendInfoEnd(html);

		AppendInfoStart(html, "info_unsafe_content", "image_warning");
		if (compact)
		{
			AppendLabel(html, Resources.UI.Controls_base.AdditionalInfo_ImagesBlocked);
			html.Append(' ');
			appendLink(html, compact, "info:unsafe/", Resources.UI.Controls_base.AdditionalInfo_LoadImages);
			html.Append(" &bull; ");
			appendLink(html, compact, "info:unsafe_always/", Resources.UI.Controls_base.AdditionalInfo_AlwaysLoad);
		}
		else
		{
			appendLink(html, compact, "info:unsafe/",
				Resources.UI.Controls_base.DownloadPictures);
			// The always-load link appears unless external images are blocked with no gravatar
			// exception. Example: option BlockExternalImages with the AllowOnlyDefaultGravatarIcon
			// flag unset gives only the download link, then the privacy sentence.
			if (Program.Settings.PrivacyExternalContentOption !=
			    PrivacyExternalContentOption.BlockExternalImages
			    || Program.Settings.PrivacyExternalContentBlockExceptionsOptions.HasFlag(
					PrivacyExternalContentBlockExceptionsOptions.AllowOnlyDefaultGravatarIcon))
			{
				Stringling.AppendAsHtmlEscapedString(html.Append(' '), Resources.UI.Controls_base.Or).Append(' ');
				appendLink(html, compact, "info:unsafe_always/",
					Resources.UI.Controls_base.AlwaysDownloadPictures);
			}

			Stringling.AppendAsHtmlEscapedString(html.Append(". "), Resources.UI.Controls_base.ToPreservePrivacy);
		}

		AppendInfoEnd(html);


		// The tracking-pixel banner holds an empty info_tracking_pixel_provider span in both
		// layouts, placed before the allow link in compact mode and after it in full mode.
		AppendInfoStart(html, "info_tracking_pixel", "image_tracking_pixel");
		if (compact)
		{
			AppendLabel(html, Resources.UI.Controls_base.AdditionalInfo_TrackingBlocked);
			html.Append(" <span class='info_tracking_pixel_provider'></span> ");
			appendLink(html, compact, "info:tracking_pixel/", Resources.UI.Forms.Allow);
		}
		else
		{
			appendLink(html, compact, "info:tracking_pixel/",
				Resources.UI.Controls_base.AllowTrackingPixel);
			html.Append(". <span class='info_tracking_pixel_provider'></span> ");
			Stringling.AppendAsHtmlEscapedString(html, Resources.UI.Controls_base.TrackingPixelDescription);
		}

		AppendInfoEnd(html);

		AppendInfoStart(html, "info_tracking_pixel_can_block", "image_tracking_pixel");
		if (compact)
		{
			AppendLabel(html, Resources.UI.Controls_base.AdditionalInfo_TrackingDetected);
		}
		else
		{
			Stringling.AppendAsHtmlEscapedString(html,
				Resources.UI.Controls_base.TrackingPixelCanBeBlockedDescription);
		}

		AppendInfoEnd(html);


		// The note banner is the same in both layouts: an empty message_note_content span followed
		// by an edit link.
		AppendInfoStart(html, "message_note", "image_note");
		html.Append("<span class='message_note_content'></span> ");
		appendLink(html, compact, "info:edit_note/", Resources.UI.Controls_base.Edit);
		AppendInfoEnd(html);

		// The AI task and event banners are written only in the full layout; compact output has no
		// elements with these classes.
		if (!compact)
		{
			AppendInfoStart(html, "ai_task_detected", "image_create_task");
			Stringling.AppendAsHtmlEscapedString(html, Resources.UI.Controls_base.AiTaskDetectedInfo).Append(' ');
			appendLink(html, false, "info:ai_task_detected/",
				Resources.UI.Controls_base.AiTaskDetectedAction);
			AppendInfoEnd(html);

			AppendInfoStart(html, "ai_event_detected", "image_create_event");
			Stringling.AppendAsHtmlEscapedString(html, Resources.UI.Controls_base.AiEventDetectedInfo).Append(' ');
			appendLink(html, false, "info:ai_event_detected/",
				Resources.UI.Controls_base.AiEventDetectedAction);
			AppendInfoEnd(html);
		}

		// The activation banner exists only when the branding features include the
		// EmActivateNotification bit.
		if ((BrandingUtils.Features & ApplicationFeatures.EmActivateNotification) != 0)
		{
			AppendInfoStart(html, "info_activate", "image_info");
			if (compact)
			{
				AppendLabel(html, Resources.UI.Controls_base.AdditionalInfo_ActivationKey);
			}
			else
			{
				// The placeholder pair has an empty href and the short brand name as its text.
				writeHtmlStringWithLink(html, compact, Resources.UI.Controls_base.MessageIncludesActivationKey,
					("", BrandingUtils.ShortBrandName));
			}

			html.Append(' ');
			appendLink(html, compact, "info:activate/", global::RenriVel.Resources.UI.Forms.Activate);
			AppendInfoEnd(html);
		}

		AppendInfoStart(html, "info_download_message", "image_warning");
		if (compact)
		{
			AppendLabel(html, Resources.UI.Controls_base.AdditionalInfo_MessageNotDownloaded);
			html.Append(' ');
			appendLink(html, true, "info:download/", Resources.UI.Controls_base.AdditionalInfo_Download);
		}
		else
		{
			appendLink(html, false, "info:download/", Resources.UI.Controls_base.DownloadMessage);
			Stringling.AppendAsHtmlEscapedString(html.Append(". "),
				Resources.UI.Controls_base.MessageWasNotDownloaded);
		}

		AppendInfoEnd(html);

		if (compact)
		{
			AppendInfoStart(html, "info_download_next_time", "image_info");

			AppendLabel(html, Resources.UI.Controls_base.AdditionalInfo_DownloadWhenOnline);

			AppendInfoEnd(html);
		}
		else
		{
			// In the full layout this banner is a plain div with text, with no icon or
			// info_content wrapper, so it closes its single div itself instead of calling
			// AppendInfoEnd.
			html.Append("<div class='additional_info info_download_next_time'>");
			Stringling.AppendAsHtmlEscapedString(html, Resources.UI.Controls_base.MessageWillBeDownloaded);
			html.Append("</div>");
		}

		AppendInfoStart(html, "info_disable_fade_in", "image_warning");
		if (compact)
		{
			AppendLabel(html, Resources.UI.Controls_base.AdditionalInfo_PerformanceIssue);
			html.Append(' ');
			appendLink(html, true, "info:disable_fade_in/",
				Resources.UI.Controls_base.DisableFadeInWhenOpeningMessages_Start);
		}
		else
		{
			Stringling.AppendAsHtmlEscapedString(html,
				Resources.UI.Controls_base.PerformanceIssueDetectedInFadeInAnimation).Append(' ');
			writeHtmlStringWithLink(html, compact, Resources.UI.Controls_base.DisableFadeInWhenOpeningMessages_End,
				("info:disable_fade_in/",
					Resources.UI.Controls_base.DisableFadeInWhenOpeningMessages_Start));
		}

		AppendInfoEnd(html);

		// Both layouts write the loading notice by hand; only the compact one wraps the text in
		// info_content.
		if (compact)
		{
			html.Append(
				"<div class='additional_info attachments_loading'><div class='info_content'>");
			Stringling.AppendAsHtmlEscapedString(html, Resources.UI.Controls_base.LoadingAttachments);
			html.Append("</div></div>");
		}
		else
		{
			html.Append("<div class='additional_info attachments_loading'>");
			Stringling.AppendAsHtmlEscapedString(html, Resources.UI.Controls_base.LoadingAttachments);
			html.Append("</div>");
		}

		// The class attribute is left open so an extra scroller class can be added before it is
		// closed.
		html.Append("<div class='additional_info attachments");

		// Passing null makes ShouldUseNarrowScrollBars check the active theme.
		if (OperatingSystem.IsMacOS() && ShouldUseNarrowScrollBars(null))
		{
			html.Append(" mac_narrow_scroller");
		}

		// The attachments container is written empty.
		html.Append("'><div class='attachments_container'></div></div>");
		return RenriVel.Utils.Text.StringBuilderCache.GetStringAndRelease(html);
	}

	/// <summary>
	/// Whether the browser draws narrow scrollbars: when the setting asks for them, or when it
	/// follows the theme (the active one when none is given) and the theme has no system scrollbars.
	/// </summary>
	private static bool ShouldUseNarrowScrollBars(RenriVel.Common.UI.Themes.IColorTheme? theme)
	{
		// A null theme falls back to the active theme, so callers can pass null to mean the
		// current look.
		theme ??= RenriVel.Common.UI.Themes.ThemeManager.Instance.ActiveTheme;
		// When TrySettings is null both comparisons against a null option are false, so the result
		// is false and normal scrollbars are used.
		return Program.TrySettings?.ScrollbarsStyleOptions == ScrollbarsStyleOptions.UseNarrowScrollbars ||
			(Program.TrySettings?.ScrollbarsStyleOptions == ScrollbarsStyleOptions.UseThemeColors && !theme.UseSystemScrollbar);
	}

	/// <summary>
	/// Empties the body of the main page, keeping only the container the messages are put in.
	/// </summary>
	private void SetNoneBody(Xilium.CefGlue.CefFrame frame, string? messageId)
	{
		// Replaces everything in the given frame's body with a single empty div whose id is
		// messages.
		webBrowser.ExecuteJavaScript("document.body.innerHTML = \"<div id='messages'></div>\";", frame);
	}

	/// <summary>
	/// Styles a message frame: every frame is its own document, so the style of the highlighted
	/// search words is put into each; its id is registered once for the cleanup.
	/// </summary>
	private void applyFrameJS(Xilium.CefGlue.CefFrame frame)
	{
		// The style is given the id highlightor, the same id later added to the cleanup list.
		webBrowser.InsertStyle(" .highlite { background-color: #ff6 } ", "highlightor", frame);
		// This method runs for every message frame that loads, so the check keeps the id from
		// being added more than once.
		if (!webBrowser.CustomCleanupCssIds.Contains("highlightor"))
		{
			webBrowser.CustomCleanupCssIds.Add("highlightor");
		}
	}

	private void WebBrowser_DocumentChange(object sender,
		DocumentChangeEventArgs e)
	{
		// The id may be null when the URL carries none; each script call below turns null into an
		// empty string.
		var messageId = GetMessageIdFromUrl(e.Frame.Url);
		// A changed main-frame document only gets its body reset; the per-message steps below run
		// only for child frames.
		if (e.ChangeType == DocumentChangeType.DocumentChanged && e.Frame.IsMain)
		{
			SetNoneBody(e.Frame, messageId);
		}
		else if (e.ChangeType == DocumentChangeType.DocumentChanged && !e.Frame.IsMain)
		{
			// JsonSerializer.Serialize turns the id into a quoted, escaped JavaScript string
			// literal, so quotes in the id cannot break the script call.
			ExecuteJavaScriptWithTest(
				$"setMyAddressesForFrame({JsonSerializer.Serialize(messageId ?? "")})");

			applyFrameJS(e.Frame);

			// All further steps need a mail found for this id; with none, the frame keeps only the
			// address setup and the highlight style.
			if (tryGetMail(messageId, out var mail))
			{
				// Loading the frame marks the mail read, before the calendar and certificate
				// checks.
				markMailAsRead(mail);
				// Mails identified as iMIP by their headers never get restoreOpacity here.
				if (!RenriVel.Schedule.Imip.ImipProcessor.IsImipByHeader(mail.Mail))
				{
					// The && binds tighter than ||: restoreOpacity runs when there is no mail
					// item, or when both certificate-store checks return null.
					if (mail.MailItem == null ||
					    IsCertificateStoreVerification(mail.MailItem) == null &&
					    IsCertificateStoreDeleteVerification(mail.MailItem) == null)
					{
						ExecuteJavaScriptWithTest($"restoreOpacity({JsonSerializer.Serialize(messageId ?? "")});");
					}
				}
			}
		}
	}
}
