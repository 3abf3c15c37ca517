/*
 * Handles cid: image sources in HTML, either removing them or replacing them with base64-encoded
 * image text built from the matching linked attachments. In Discard mode every image URL becomes
 * null. In ConvertToBase64 mode the part is found by Content-ID and encoded by file extension,
 * then by file header. If both fail, the subclass's WriteBase64EncodedImageStream is used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using RenriVel.HtmlOperations;
using RenriVel.UI;
using RenriVel.Mail;

namespace RenriVel.Utils;

public abstract class HtmlScheduleRewriteHandlerBase : HtmlImageRewriterHandler
{
	public enum HtmlScheduleRewriteHandlerMode
	{
		Discard,
		ConvertToBase64
	}

	private readonly HtmlScheduleRewriteHandlerMode operationMode;

	private readonly IList<MimePartAttachment> linkedResources;

	protected abstract void WriteBase64EncodedImageStream(
		StringBuilder sb,
		Stream stream);

	public HtmlScheduleRewriteHandlerBase(IEnumerable<Attachment> linkedResources, HtmlScheduleRewriteHandlerMode mode)
		: base()
	{
		// Only MIME-part attachments can be matched by Content-ID, so any other attachments are
		// dropped here.
		this.linkedResources = linkedResources.OfType<MimePartAttachment>().ToList();
		operationMode = mode;
	}

	protected override bool OnProcessImage(string url, Size size, out string newUrl)
	{
		if (operationMode == HtmlScheduleRewriteHandlerMode.Discard)
		{
			newUrl = null;

			return true;
		}

		if (url.StartsWith("cid:"))
		{
			// The Content-ID comparison is exact and case-sensitive.
			MimePartAttachment attachment = linkedResources.FirstOrDefault(m => m.MimePart.ContentId == url.Substring(4));

			// SVG and WebP attachments keep their cid: URL.
			if (attachment != null && !IsSvgImage(attachment.FileName) && !IsWebpImage(attachment.FileName))
			{
				StringBuilder imageSourceStringBuilder = RenriVel.Utils.Text.StringBuilderCache.Acquire(16);
				try
				{
					// try to guess image extension based on the file extension
					if (!imageSourceStringBuilder.TryWriteBase64EncodedImageStreamBasedOnExtension(attachment.ContentStream, attachment.FileName) &&
						// try to guess the image extension based on file header
						!imageSourceStringBuilder.TryWriteBase64EncodedImageStreamBasedOnFileHeader(attachment.ContentStream))
					{
						WriteBase64EncodedImageStream(imageSourceStringBuilder, attachment.ContentStream);
					}

					newUrl = imageSourceStringBuilder.ToString();

					return true;
				}
				catch (Exception ex)
				{
					// On any failure the image keeps its cid: URL. On running out of memory, the
					// forced collection also compacts the large object heap once.
					if (ex is OutOfMemoryException)
					{
						System.Runtime.GCSettings.LargeObjectHeapCompactionMode = System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;
						GC.Collect();
					}
				}
				finally
				{
					// The cached builder is released both after a successful return and after a
					// failure.
					RenriVel.Utils.Text.StringBuilderCache.Release(imageSourceStringBuilder);
				}
			}
		}

		newUrl = url;

		return false;
	}
}
