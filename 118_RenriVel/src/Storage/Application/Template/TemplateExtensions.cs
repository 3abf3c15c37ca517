/*
 * Turns a template into JavaScript that applies its styles and body to a live document, into a
 * standalone HTML page, and into a MIME mail. The Append* methods write into a caller's
 * StringBuilder so scripts can be combined, while the Get* wrappers finish the script with a
 * trailing "'';" statement. ToHtml can inline cid-referenced images as data URIs, and CreateMail
 * wraps its output as a base64 text/html part, nesting it in multipart/mixed when attachments
 * exist.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using RenriVel.Mail;
using static RenriVel.Mail.MailComposer;

namespace RenriVel.Storage.Application.Template
{
	public static partial class TemplateExtensions
	{
		public static string GetApplyAllScript(this Template template)
		{
			StringBuilder jsBuilder = new();

			AppendApplyAllScript(template, jsBuilder);

			jsBuilder.AppendLine("'';");

			return jsBuilder.ToString();
		}

		public static void AppendApplyAllScript(this Template template, StringBuilder jsBuilder)
		{
			AppendApplyStylesScript(template, jsBuilder);

			jsBuilder.Append("document.body.innerHTML = '");
			// The body is trimmed and JavaScript-string-encoded before being placed between the
			// single quotes.
			HtmlOperations.JsUtils.AppendJavaScriptStringEncodeNoXmlEmbed(jsBuilder, template.Body.Trim());
			jsBuilder.AppendLine("';");
		}

		public static string GetApplyStylesScript(this Template template)
		{
			StringBuilder jsBuilder = new();

			AppendApplyStylesScript(template, jsBuilder);

			jsBuilder.Append("'';");

			return jsBuilder.ToString();
		}

		public static string GetApplyStylesScript(this Template template, Template.TemplateStyleType styleType)
		{
			StringBuilder jsBuilder = new();

			AppendApplyStylesScript(template, jsBuilder, styleType);

			jsBuilder.Append("'';");

			return jsBuilder.ToString();
		}

		public static void AppendApplyStylesScript(this Template template, StringBuilder jsBuilder, Template.TemplateStyleType styleType = Template.TemplateStyleType.All)
		{
			//add styles
			if (string.IsNullOrWhiteSpace(template.Styles) == false)
			{
				// The outer braces give the const its own block, so the script can be appended
				// more than once without redeclaring it; whitespace-only Styles add no element.
				jsBuilder.Append(@"{
						const style = document.createElement('style');
						style.innerHTML = `");
				HtmlOperations.JsUtils.AppendJavaScriptStringEncodeNoXmlEmbed(jsBuilder, template.Styles);
				jsBuilder.AppendLine(@"`;
						document.head.appendChild(style);
					}");
			}

			// Assigning to document.body.style replaces the whole inline style; if no requested
			// kind is set, the assigned string is empty.
			jsBuilder.Append("document.body.style = '");
			HtmlOperations.JsUtils.AppendJavaScriptStringEncodeNoXmlEmbed(jsBuilder, template.GetBodyStyles(styleType));
			jsBuilder.AppendLine("';");
		}

		public static void AppendApplyForegroundScript(StringBuilder jsBuilder, Color? textColor)
		{
			// A null color removes the body's color property instead of setting one.
			jsBuilder.AppendLine(textColor.HasValue ? $"document.body.style.color = '{textColor.Value.ToHtml()}';" : $"document.body.style.removeProperty('color');");
		}

		// returns html ready to be stored as a mail draft
		public static string ToHtml(this Template template, bool embedImages = false)
		{
			string? newBody = null;

			// Each "cid:<ContentId>" reference to an image attachment becomes a base64 data URI;
			// content attachments of other types keep their cid references.
			if (embedImages && template.ContentAttachments.Any())
			{
				newBody = template.Body;

				foreach (var attachment in template.ContentAttachments)
				{
					if (attachment.ContentType.Contains("image/", StringComparison.OrdinalIgnoreCase))
					{
						using var b64Encoder = new Streams.Base64EncodeStream(attachment.ContentStream);
						using var b64Reader = new System.IO.StreamReader(b64Encoder);

						var imgData = $"data:{attachment.ContentType};base64," + b64Reader.ReadToEnd();

						newBody = newBody.Replace($"cid:{attachment.ContentId}", imgData);
					}
				}
			}

			// Styles are inserted as-is into the style element, while the body style attribute
			// goes through HTML attribute escaping.
			return $@"<html>
	<head>
		<style type=""text/css"">
			{template.Styles}
		</style>
	</head>
	<body style=""{HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(template.GetBodyStyles())}"">
		{newBody ?? template.Body}
	</body>
</html>";
		}

		internal static void ToArgb(this Color color, out int a, out int r, out int g, out int b)
		{
			int argb = color.ToArgb();
			// Each byte cast keeps the low 8 bits of the shift; e.g. 0xFF336699 gives A=255,
			// R=0x33, G=0x66, B=0x99.
			a = (byte)(argb >> 24);
			r = (byte)(argb >> 16);
			g = (byte)(argb >> 8);
			b = (byte)argb;
		}
		internal static string ToHtml(this Color c)
		{
			c.ToArgb(out var A, out var R, out var G, out var B);

			// Full transparency becomes the CSS keyword; otherwise alpha is dropped, e.g.
			// "#336699".
			if (A == 0)
				return "Transparent";

			return $"#{R:X2}{G:X2}{B:X2}";
		}

		public static IMail CreateMail(this Template template, Func<string, string> mimeTypeFromFilename)
		{
			var content = template.ToHtml(false);

			var subpart = new MimePart(Encoding.UTF8.GetBytes(content))
			{
				MediaType = "text/html",
				CharSet = "utf-8",
				ContentTransferEncoding = ContentTransferEncoding.Base64
			};

			MimePart root;

			var attachments = template.AllAttachments.ToList();

			// With attachments the root is multipart/mixed with the HTML part first; without them
			// the HTML part is the root.
			if (attachments.Any())
			{
				root = new MimePart(Stream.Null)
				{
					MediaType = "multipart/mixed"
				};

				root.Subparts.Add(subpart);


				foreach (var attachment in attachments)
				{
					var sharedInputStream = attachment.ContentStream;
					var attachmentStream = new MimePart(sharedInputStream)
					{
						Name = attachment.Filename,
						ContentTransferEncoding = ContentTransferEncoding.Binary
					};

					if (sharedInputStream is not Streams.ISharedInputStream)
						sharedInputStream.Dispose();

					if (!string.IsNullOrWhiteSpace(attachment.ContentType))
					{
						attachmentStream.MediaType = attachment.ContentType;
					}
					else
					{
						attachmentStream.MediaType = mimeTypeFromFilename(attachment.Filename);
					}

					// Attachments with a ContentId go out inline under that id so the body can
					// refer to them; the rest are regular attachments.
					if (attachment is { ContentId: { } contentId })
					{
						attachmentStream.ContentId = contentId;
						attachmentStream.ContentDisposition = new ContentDisposition("inline");
					}
					else
					{
						attachmentStream.ContentDisposition = new ContentDisposition("attachment");
					}

					attachmentStream.ContentDisposition.FileName = attachment.Filename;

					root.Subparts.Add(attachmentStream);
				}
			}
			else
			{
				root = subpart;
			}

			// Null address fields are read as empty strings.
			var to = MailAddressCollection.FromDisplay(template.To ?? string.Empty);
			var cc = MailAddressCollection.FromDisplay(template.Cc ?? string.Empty);
			var bcc = MailAddressCollection.FromDisplay(template.Bcc ?? string.Empty);

			// The envelope gets template.Name, empty addresses and a random message id, while the
			// template's Subject travels in the X-TemplateSubject header, RFC 2047 encoded.
			var envelope = new MailEnvelope(DateTime.Now, template.Name, MailAddress.Create(string.Empty), MailAddress.Create(string.Empty), MailAddress.Create(string.Empty), to, cc, bcc, new MessageIdCollection(), new MessageIdCollection(), MessageId.Random, MailImportance.Normal);

			var headers = new MailHeaderDictionary
			{
				{ "X-TemplateSubject", MailHeaderDictionary.EncodeRfc2047Value(template.Subject) }
			};

			return new MailComposer(envelope, headers, root);
		}
	}
}
