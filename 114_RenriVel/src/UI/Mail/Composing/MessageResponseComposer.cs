/*
 * Builds the HTML body of a reply, forward or external response to an existing mail and returns it
 * as a stream. For the attach and no-original styles it renders only the template and the
 * signature. For the included styles and for External responses it streams the original's best
 * display content, decrypting inline PGP first, through HtmlComposer. Around that content it
 * writes the doctype, one set of head styles, the template wrapper, the signature, a reply/forward
 * header and a wrapper div with scoped styles. Plain-text format then turns the result into plain
 * HTML, and CreateDummyHtmlMail wraps such a stream as a mail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using ExCSS;
using RenriVel.Abstractions.UI.Security;
using RenriVel.Accounts.Mail;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Streams;
using RenriVel.UI.Security;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using HtmlFragmentType = RenriVel.Utils.HtmlFragmentType;

#nullable enable

namespace RenriVel.UI.Mail.Composing;

public class MessageResponseComposer
{
	/// <summary>
	/// Written as the first line of every included-original body, before the composer writes any
	/// markup.
	/// </summary>
	public const string SEND_DOCTYPE = "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">";
	private readonly SendResponseType responseType;
	private readonly IMail originalMail;
	private readonly Template? template;
	private readonly Snippet? signature;
	private readonly SignaturePosition signaturePosition;
	private readonly MessageFormatType messageFormat;
	private readonly ReplyForwardStyle style;
	private readonly MailCssProvider mailCss;
	private readonly bool appendEmSignature;
	private const string SIGNATURE_STYLE_ID = "signatureStyle";
	/// <summary>
	/// Id written on the new signature div; in non-draft responses, copied original elements with
	/// this id lose it, so only the newly written signature carries it.
	/// </summary>
	private const string SIGNATURE_TAG_ID = "signature";

	public MessageResponseComposer(SendResponseType responseType, IMail originalMail, ReplyForwardStyle replyStyle, MessageFormatType messageFormat, Template? template, Snippet? signature, SignaturePosition signaturePosition, bool appendSignature, MailCssProvider mailCss)
	{
		this.responseType = responseType;
		this.originalMail = originalMail;
		this.template = template;
		this.signature = signature;
		this.signaturePosition = signaturePosition;
		this.messageFormat = messageFormat;
		style = replyStyle;
		appendEmSignature = appendSignature;
		this.mailCss = mailCss;
	}

	/// <summary>
	/// Returns null when the style is none of Attach, DoNotIncludeOriginal, IncludeOriginal or
	/// IncludeOriginalAndIndent and the response is not External. anyMessageDecrypted is true only
	/// when an inline PGP message decoded without encryption errors and, if it was signed, with a
	/// verified signature.
	/// </summary>
	public Stream? ComposeReplyForwardOrMapi(RenriVel.Settings.Settings settings, IPassphraseSourceUIInteraction uiInteraction, SecurityManager securityManager, PassphraseSource passphraseSource, IDefaultFontStyleProvider fontStyleProvider, out bool anyMessageDecrypted, MailCssType? plainCssType = null)
	{
		anyMessageDecrypted = false;
		// Lambdas cannot capture out parameters, so the decryption callback updates this local,
		// and its value is copied back at the end.
		bool anyPgpMessageDecrypted = anyMessageDecrypted;
		var mailView = new MailView(originalMail);
		Stream? stream = null;
		// Attach and DoNotIncludeOriginal leave the original out of the body and produce only the template
		// and signature.
		if (style == ReplyForwardStyle.Attach)
		{
			stream = Utils.GetDocumentWithTemplateAndSignature(template, signature, string.Empty, mailCss, appendEmSignature);
		}
		else if (style == ReplyForwardStyle.DoNotIncludeOriginal)
		{
			stream = Utils.GetDocumentWithTemplateAndSignature(template, signature, string.Empty, mailCss, appendEmSignature);
		}
		else if (style == ReplyForwardStyle.IncludeOriginal || style == ReplyForwardStyle.IncludeOriginalAndIndent || responseType == SendResponseType.External)
		{
			HtmlComposer composer;
			// Random id of the wrapper div around the original content; wrapStyles rewrites the
			// original's CSS rules against it.
			var divId = HtmlUtils.GetRandomTagId();
			string styles = mailCss.GetCssText(MailCssType.SendBase);
			if (template != null && !string.IsNullOrEmpty(template.Styles))
				styles += Environment.NewLine + template.Styles;

			string signatureDivId = string.Empty, signatureStyles = string.Empty;
			// Signature CSS is scoped to its own random id, which writeSignature passes on to
			// TryGetSignatureCode.
			if (signature != null && !string.IsNullOrEmpty(signature.Styles))
			{
				signatureDivId = HtmlUtils.GetRandomTagId();
				signatureStyles = wrapStyles(signature.Styles, signatureDivId);
			}
			// stylesWritten makes sure the common head styles are emitted once, by whichever of
			// BodyStart, Style or AdditionalInfo comes first; headerWritten marks a body element
			// that this code opened itself and must close.
			var stylesWritten = false;
			var headerWritten = false;
			// Style, text colour and class of the original body; they are moved onto the wrapper
			// div because the copied body element is written without its attributes.
			string divAttributes = string.Empty;
			var dispInfo = BaseCommonOperations.GetBestDisplayInformationWithoutStyles(mailView, settings, false);
			var pgpInfo = dispInfo as IInlinePgpDisplayInformation;
			bool pgpUsed = false;
			Stream? pgpStream = null;
			// Inline PGP content is decoded into a stream of its own, using the charset from the
			// display content type; EmitHeader is turned off only for plain-text messages.
			if (pgpInfo != null)
			{
				pgpUsed = true;
				var encoding = CharsetEncoding.GetEncoding(new ContentType(dispInfo.ContentType).CharSet);
				pgpStream = RenriVel.Abstractions.UI.Security.CommonOperations.GetPgpDecodedMemoryStream(pgpInfo, uiInteraction, DateTime.UtcNow, originalMail.Envelope.From, encoding, securityManager, passphraseSource, (decoded) =>
				{
					decoded.EmitHeader = messageFormat != MessageFormatType.PlainText;
					anyPgpMessageDecrypted |= decoded.DecodedMessage != null && !decoded.DecodedMessage.HasAnyEncryptionErrors() && (!decoded.DecodedMessage.IsSigned || decoded.DecodedMessage.IsSignatureVerified);
				});
			}
			stream = new ScatteredMemoryStream();
			// leaveOpen is true, so disposing the writer flushes the doctype without closing the
			// stream the composer writes to next; UTF-8 is written without a byte order mark.
			using (StreamWriter dwriter = new StreamWriter(stream, new System.Text.UTF8Encoding(false), 1024, true))
				dwriter.WriteLine(SEND_DOCTYPE);
			// Non-text display content falls back to an empty HTML skeleton, so the template,
			// signature and header are still produced around an empty quote.
			if (pgpUsed)
				composer = new HtmlComposer(pgpStream!, stream);
			else if (dispInfo.ContentType.ToLower().StartsWith("text/"))
				composer = new HtmlComposer(dispInfo.ContentStream, stream);
			else
				composer = new HtmlComposer(new StringReader("<html><body></body></html>"), stream);
			// Runs only when the body starts before any style or head information has been seen.
			Action headerWriter = () =>
			{
				composer.HtmlWriter.WriteStartElement("head");
				writeStyles(composer.HtmlWriter, styles, null, signatureStyles, pgpUsed, true, plainCssType);
				composer.HtmlWriter.WriteEndElement();
			};
			// Must run right after the body start tag is written, because writeTemplateStart adds
			// a style attribute to that still-open element before any content.
			Action bodyStartWriter = () =>
			{
				//Add start body wrap (template start)
				writeTemplateStart(composer.HtmlWriter, template);
				if (responseType != SendResponseType.External)
				{
					// With indented quoting and AfterQuotedText, the signature is deferred to
					// bodyEndWriter; in every other non-External case it goes above the quote,
					// preceded by an empty line when the template has no body.
					if (signaturePosition == SignaturePosition.BeforeQuotedText || style != ReplyForwardStyle.IncludeOriginalAndIndent)
					{
						if (string.IsNullOrEmpty(template?.Body))
							composer.HtmlWriter.WriteRaw("<div><br/></div>\r\n");
						writeSignature(composer.HtmlWriter, signature, signatureDivId);
					}
				}
				composer.HtmlWriter.WriteRaw("<div><br/></div>\r\n");
				//Add end body wrap (template end)
				writeTemplateEnd(composer.HtmlWriter, template);
				// Reply and Forward cast straight to BaseTextHelpers.ResponseType, so the two enums
				// must keep matching values.
				if (responseType == SendResponseType.Reply || responseType == SendResponseType.Forward)
				{
					StringBuilder txt = new StringBuilder();
					BaseTextHelpers.GetReplyOrForwardStyleHtml(txt, (BaseTextHelpers.ResponseType)responseType, messageFormat, originalMail.Envelope.From, originalMail.Envelope.To, originalMail.Envelope.CC, originalMail.Envelope.Subject, originalMail.Envelope.OriginationDate.ToLocalTime(), DateTimeUtils.ToSafeString, settings);
					// Nothing is written when the header text is empty; the formatting tags open
					// as bold, italic, underline and close in reverse order so they nest.
					if (txt.Length > 0)
					{
						composer.HtmlWriter.WriteRaw("<div x-em-replyforwardheader><br/></div>\r\n");
						fontStyleProvider.GetDefaultFontStyle(out bool isBold, out bool isItalic, out bool isUnderline);
						if (isBold)
							composer.HtmlWriter.WriteRaw("<strong>");
						if (isItalic)
							composer.HtmlWriter.WriteRaw("<em>");
						if (isUnderline)
							composer.HtmlWriter.WriteRaw("<u>");
						composer.HtmlWriter.WriteRaw(txt.ToString());
						if (isUnderline)
							composer.HtmlWriter.WriteRaw("</u>");
						if (isItalic)
							composer.HtmlWriter.WriteRaw("</em>");
						if (isBold)
							composer.HtmlWriter.WriteRaw("</strong>");
					}
				}
				//Trim zoom: from div's style
				var idx = divAttributes.IndexOf("zoom:", StringComparison.OrdinalIgnoreCase);
				if (idx >= 0)
				{
					var idx2 = divAttributes.IndexOf(';', idx);
					if (idx2 > idx)
						divAttributes = divAttributes.Remove(idx, idx2 - idx + 1);
					else
						divAttributes = divAttributes.Substring(0, idx);
				}
				// The indented style wraps the original in a blockquote that cites the
				// HTML-encoded message id; External opens only the wrapper div; other styles add
				// an empty line first.
				if (style == ReplyForwardStyle.IncludeOriginalAndIndent)
					composer.HtmlWriter.WriteRaw($"<div x-em-quote><br/></div>\r\n<div id=\"{divId}\" {divAttributes} spellcheck='false'><blockquote cite=\"{System.Net.WebUtility.HtmlEncode((string)originalMail.Envelope.MessageId)}\" type=\"cite\" class=\"cite2\">\r\n");
				else if (responseType == SendResponseType.External)
					composer.HtmlWriter.WriteRaw($"<div id=\"{divId}\" {divAttributes} spellcheck='false'>");
				else
					composer.HtmlWriter.WriteRaw($"<div><br/></div>\r\n<div id=\"{divId}\" {divAttributes} spellcheck='false'>");
			};
			// Closes what bodyStartWriter opened; External responses get the signature after the
			// original, and non-External indented ones get it there when the position is
			// AfterQuotedText.
			Action bodyEndWriter = () =>
			{
				if (style == ReplyForwardStyle.IncludeOriginalAndIndent)
				{
					composer.HtmlWriter.WriteRaw("</blockquote></div>\r\n");
					if (responseType != SendResponseType.External && signaturePosition == SignaturePosition.AfterQuotedText)
						writeSignature(composer.HtmlWriter, signature, signatureDivId);
				}
				else
					composer.HtmlWriter.WriteRaw("</div>");
				if (responseType == SendResponseType.External)
					writeSignature(composer.HtmlWriter, signature, signatureDivId);
			};
			using (composer)
			{
				// Each case sets Handled wherever it has already written the node itself.
				while (composer.Read())
				{
					string? s;
					switch (composer.FragmentType)
					{
						case HtmlFragmentType.BodyStart:
							if (!stylesWritten)
							{
								headerWriter();
								stylesWritten = true;
							}
							// When the source has its own body tag, that tag is re-emitted without
							// attributes and its style, text and class are collected for the
							// wrapper div; otherwise a body element is opened here and closed at
							// BodyEnd.
							if (composer.IsTagDefined)
							{
								composer.Handled = true;
								composer.HtmlWriter.WriteStartElement(composer.Reader.Prefix, composer.Reader.LocalName, composer.Reader.NamespaceURI);
								var divversityStyle = composer.Reader.GetAttribute("style") ?? string.Empty;
								var diVersityTextColor = composer.Reader.GetAttribute("text");
								if (!string.IsNullOrEmpty(diVersityTextColor))
								{
									// The text attribute becomes a CSS colour: style "margin:0;"
									// with text "#333" gives "margin:0; color: #333".
									divversityStyle = divversityStyle.TrimEnd([';', ' ']);
									divversityStyle += (!string.IsNullOrEmpty(divversityStyle) ? "; " : "") + "color: " + diVersityTextColor;
								}
								if (!string.IsNullOrEmpty(divversityStyle))
									divAttributes = $"style=\"{System.Net.WebUtility.HtmlEncode(divversityStyle)}\"";
								var diversityCss = composer.Reader.GetAttribute("class") ?? string.Empty;
								if (!string.IsNullOrEmpty(diversityCss) && diversityCss.ToLower() != "class")
									divAttributes += $"class=\"{System.Net.WebUtility.HtmlEncode(diversityCss)}\"";
							}
							else
							{
								headerWritten = true;
								composer.HtmlWriter.WriteStartElement("", "body", "");
							}
							bodyStartWriter();
							break;
						case HtmlFragmentType.BodyEnd:
							bodyEndWriter();
							if (headerWritten)
							{
								composer.HtmlWriter.WriteEndElement();
								composer.Handled = true;
							}
							break;
						case HtmlFragmentType.Style:
							// Original CSS is scoped to divId, and a parse failure yields an empty
							// string, which drops those rules; the first style block carries all
							// common styles, later blocks only their own rules.
							s = composer.ReadCurrentStyle();
							if (!string.IsNullOrEmpty(s))
								s = wrapStyles(s, divId);
							if (!stylesWritten)
							{
								writeStyles(composer.HtmlWriter, styles, s ?? "", signatureStyles, pgpUsed, true, plainCssType);
								stylesWritten = true;
							}
							else
								writeStyles(composer.HtmlWriter, null, s ?? "", null, false, false, null);
							composer.Handled = true;
							break;
						case HtmlFragmentType.AdditionalInfo:
							if (!stylesWritten)
							{
								writeStyles(composer.HtmlWriter, styles, null, signatureStyles, pgpUsed, true, plainCssType);
								stylesWritten = true;
							}
							break;
						case HtmlFragmentType.Element:
							// Outside drafts, an element from the original with id signature is
							// rewritten as a div without that id, keeping its other attributes.
							if (responseType != SendResponseType.Draft && composer.Reader.HasAttributes && composer.Reader.GetAttribute("id") == SIGNATURE_TAG_ID)
							{
								composer.HtmlWriter.WriteStartElement("div");
								while (composer.Reader.MoveToNextAttribute())
								{
									if (composer.Reader.Name != "id")
										composer.HtmlWriter.WriteAttributeString(composer.Reader.Name, composer.Reader.Value);
								}
								composer.Handled = true;
							}
							// For replies and forwards, elements whose src starts with file: are
							// copied without src.
							if ((responseType == SendResponseType.Reply || responseType == SendResponseType.Forward) && composer.Reader.HasAttributes)
							{
								var src = composer.Reader.GetAttribute("src");
								if (src != null && src.TrimStart().StartsWith("file:", StringComparison.OrdinalIgnoreCase))
								{
									HtmlUtils.WriteElementStart(composer.Reader, composer.HtmlWriter);
									HtmlUtils.WriteAttributes(composer.Reader, composer.HtmlWriter, () => !string.Equals(composer.Reader.Name, "src", StringComparison.OrdinalIgnoreCase));
									if (composer.Reader.IsEmptyElement)
										composer.HtmlWriter.WriteEndElement();
									composer.Handled = true;
								}
							}
							break;
						case HtmlFragmentType.Comment:
							// Copies the node's start and attributes, leaving out any style
							// attribute, and closes it at once when it is empty.
							HtmlUtils.WriteElementStart(composer.Reader, composer.HtmlWriter);
							HtmlUtils.WriteAttributes(composer.Reader, composer.HtmlWriter, () => !string.Equals(composer.Reader.Name, "style", StringComparison.OrdinalIgnoreCase));
							if (composer.Reader.IsEmptyElement)
								composer.HtmlWriter.WriteEndElement();
							composer.Handled = true;
							break;
					}
				}
			}
		}
		
		// Plain-text format re-reads the finished HTML from the start, converts it with
		// MakePlainHtml and the SendWithColor CSS, then disposes the HTML stream; the writer is
		// left undisposed because disposing a StreamWriter would close the returned stream.
		if (messageFormat == MessageFormatType.PlainText && stream != null)
		{
			stream.Seek(0, SeekOrigin.Begin);
			var oldStreamText = stream;

			stream = new ScatteredMemoryStream();
			var writer = new StreamWriter(stream);
			writer.Write(HtmlConversion.HtmlConversion.MakePlainHtml(oldStreamText, mailCss.GetCssAsArray(MailCssType.SendWithColor)));
			writer.Flush();
			oldStreamText.Dispose();
		}
		anyMessageDecrypted = anyMessageDecrypted || anyPgpMessageDecrypted;
		return stream;
	}

	/// <summary>
	/// Rewrites each style rule with wrapId through CssUtils.ReplaceStyle and returns the
	/// serialized sheet; any exception, such as one from unparsable CSS, gives an empty string.
	/// </summary>
	internal static string wrapStyles(string styles, string wrapId)
	{
		try
		{
			var ss = new Parser().Parse(styles);
			foreach (var s in ss.StyleRules)
				CssUtils.ReplaceStyle(s, wrapId);
			return ss.ToString(true, 0);
		}
		catch { }
		return string.Empty;
	}

	/// <summary>
	/// Emits up to four style elements in a fixed order: the internal base CSS when writePlain is
	/// set, the signature styles, the original's styles, and the common and template styles last,
	/// so those win equal-specificity conflicts. The CSS is written inside XML comments, and null
	/// or empty inputs are skipped.
	/// </summary>
	private void writeStyles(
		XmlWriter writer,
		string? commonStyles,
		string? oldStyles,
		string? signatureStyles,
		bool writePgp,
		bool writePlain,
		MailCssType? plainCssType = null)
	{
		if (writePlain)
		{
			//Base styles start
			writer.WriteStartElement("style");
			writer.WriteAttributeString("id", MailCssProvider.InternalCssId);
			writer.WriteAttributeString("type", "text/css");
			writer.WriteAttributeString("cleanup", "true");
			writer.WriteComment(mailCss.GetCssText(plainCssType ?? MailCssType.SendInternalWithColor));
			writer.WriteEndElement();
		}
		if (!string.IsNullOrEmpty(signatureStyles))
		{
			//Signature styles start
			writer.WriteStartElement("style");
			writer.WriteAttributeString("id", SIGNATURE_STYLE_ID);
			writer.WriteAttributeString("type", "text/css");
			writer.WriteComment(signatureStyles);
			writer.WriteEndElement();
		}
		//Response/draft styles start
		if (!string.IsNullOrEmpty(oldStyles))
		{
			writer.WriteStartElement("style");
			writer.WriteAttributeString("type", "text/css");
			writer.WriteComment(oldStyles);
			writer.WriteEndElement();
		}
		//Template styles start
		if (!string.IsNullOrEmpty(commonStyles))
		{
			writer.WriteStartElement("style");
			writer.WriteAttributeString("id", MailCssProvider.SendCssId);
			writer.WriteAttributeString("type", "text/css");
			writer.WriteComment(commonStyles);
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Writes the template's background styles onto the element still open in writer, so it must be
	/// called before that element gets content. It then opens a div for the other body styles and
	/// the template body; writeTemplateEnd closes that div.
	/// </summary>
	private static void writeTemplateStart(XmlWriter writer, Template? template)
	{
		if (template != null)
		{
			writer.WriteAttributeString("style", template.GetBodyBackgroundStyles());
			writer.WriteStartElement("div");
			writer.WriteAttributeString("style", template.GetBodyStylesWithoutBackground());
			if (!string.IsNullOrEmpty(template.Body))
				writer.WriteRaw(template.Body);
		}
	}

	private static void writeTemplateEnd(XmlWriter writer, Template? template)
	{
		if (template != null)
			writer.WriteFullEndElement();
	}

	/// <summary>
	/// Writes nothing when TryGetSignatureCode fails; otherwise writes an empty line, then a div
	/// with id signature that holds the raw signature lines and clears floats.
	/// </summary>
	private void writeSignature(XmlWriter writer, Snippet? signature, string signatureDivId)
	{
		if (Utils.TryGetSignatureCode(signature, signatureDivId, out var lines, appendEmSignature))
		{
			writer.WriteRaw("<div><br/></div>");
			writer.WriteRaw("<div id='"); writer.WriteRaw(SIGNATURE_TAG_ID); writer.WriteRaw("' spellcheck='false' style='clear:both'>");
			foreach (var line in lines)
				writer.WriteRaw(line);
			writer.WriteRaw("</div>");
		}
	}

	/// <summary>
	/// Packs the HTML into a multipart/related mail: a quoted-printable UTF-8 text/html part
	/// followed by the original's MimePartAttachment linked resources. The envelope has invalid
	/// addresses, empty lists and a random message id.
	/// </summary>
	public static IMail CreateDummyHtmlMail(Stream htmlStream, IMail originalMail)
	{
		MailView mail = new MailView(originalMail);
		var mainPart = new MailComposer.MimePart(Stream.Null)
		{
			MediaType = "multipart/related",
		};
		var outerPart = new MailComposer.MimePart(htmlStream)
		{
			MediaType = "text/html",
			CharSet = "utf-8",
			ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable
		};
		mainPart.Subparts.Add(outerPart);
		foreach (var attach in mail.LinkedResources.OfType<MimePartAttachment>())
			mainPart.Subparts.Add(attach.MimePart);

		var cmr = new MailComposer(new MailEnvelope(DateTime.Now, "", MailAddress.Invalid, MailAddress.Invalid, MailAddress.Invalid, new MailAddressCollection(), new MailAddressCollection(), new MailAddressCollection(), new MessageIdCollection(), new MessageIdCollection(), MessageId.Random, MailImportance.Normal), mainPart);
		return cmr;
	}
}
