/*
 * Classifies MIME parts and attachments as images or fonts, so callers can tell which may be shown
 * as embedded content. A part counts as an image by a fixed list of image subtypes. When it is
 * typed application/octet-stream, the extension of its disposition file name or content-type name
 * decides instead. Attachments not backed by a MIME part are judged only by the extension of their
 * raw file name.
 */
using System;
using System.IO;

using RenriVel.Mail;

namespace RenriVel.UI.Mail.ImageHandlers {
	public static class BaseUtils {
		public static bool IsImage(IMimePart mimePart) {
			if (mimePart.ContentType is { Type: "image" } && mimePart.ContentType.Subtype switch {
				"jpeg" or
				"gif" or
				"bmp" or
				"png" or
				"jpg" or
				"svg+xml" or
				"x-windows-bmp" or
				"x-png" or
				"x-win-bitmap" or
				"ms-bmp" or
				"x-ms-bmp" or
				"x-bmp" or
				"webp" => true,
				_ => false,
			}) {
				return true;
			}

			if (mimePart.ContentType is { MediaType: "application/octet-stream" }) {
				string fileName = mimePart.ContentDisposition?.FileName ?? mimePart.ContentType.Name ?? string.Empty;
				return RenriVel.Utils.BaseUtils.IsImage(Path.GetExtension(fileName));
			}
			return false;
		}

		public static bool IsImage(Attachment attachment) {
			if (attachment is MimePartAttachment mimePartAttachment)
				return IsImage(mimePartAttachment.MimePart);
			return RenriVel.Utils.BaseUtils.IsImage(Path.GetExtension(attachment.RawFileName));
		}

		/// <summary>
		/// Only attachments backed by a MIME part can count as fonts, so any other attachment gives
		/// false.
		/// </summary>
		public static bool IsFont(Attachment attachment)
			=> attachment is MimePartAttachment mimePartAttachment && IsFont(mimePartAttachment.MimePart);

		public static bool IsFont(IMimePart mimePart) {
			if (mimePart.ContentType is { Type: "font" } && mimePart.ContentType.Subtype switch {
				"woff" or
				"woff2" or
				"ttf" or
				"otf" or
				"eot" or
				"svg" => true,
				_ => false,
			}) {
				return true;
			}
			return false;
		}

		public static bool IsEmbeddedContent(Attachment attachment)
			=> IsImage(attachment) || IsFont(attachment);

		public static bool IsEmbeddedContent(IMimePart attachment)
			=> IsImage(attachment) || IsFont(attachment);
	}
}
