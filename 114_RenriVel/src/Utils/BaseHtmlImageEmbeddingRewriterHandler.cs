using System;
using System.Buffers;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using RenriVel.Utils.Buffers;
using RenriVel.Mail;
using static RenriVel.Mail.MailComposer;
using RenriVel.Streams;
using RenriVel.HtmlOperations;
using RenriVel.UI;

namespace RenriVel.Utils;

/// <summary>
/// The primary constructor parameters are kept in protected readonly fields so subclasses can read
/// them. embeddedParts is the caller's collection and is both searched and extended by
/// OnProcessImage.
/// </summary>
public abstract class BaseHtmlImageEmbeddingRewriterHandler(
	bool resizeImages,
	MailView originalMailView,
	ICollection<IMimePart> embeddedParts)
	: HtmlImageRewriterHandler
{
	/// <summary>
	/// A URI scheme name that, besides file:, marks an image source as a local file to read from
	/// disk. It is compared ordinally, so its case must match exactly.
	/// </summary>
	public string LocalFileUri { get; set; }

	protected readonly ICollection<IMimePart> embeddedParts = embeddedParts;

	protected readonly MailView originalMailView = originalMailView;

	protected readonly bool resizeImages = resizeImages;

	/// <summary>
	/// This class raises it only when reading a local image file throws a SystemException. Other
	/// failures just leave the image unembedded.
	/// </summary>
	public event EventHandler<EmbeddingErrorEventArgs> ErrorOccurred;

	/// <summary>
	/// Occurs when a new CID is found in the processed HTML
	/// </summary>
	public event EventHandler<EmbeddedCidEventArgs> CidFound;

	public class EmbeddingErrorEventArgs : EventArgs
	{
		private readonly Exception exception;

		private readonly string filePath;
		public Exception Exception => exception;

		public string FilePath => filePath;

		public EmbeddingErrorEventArgs(Exception exception, string filePath)
		{
			this.exception = exception;
			this.filePath = filePath;
		}
	}

	public class EmbeddedCidEventArgs : EventArgs
	{
		public string ContentId { get; }

		public EmbeddedCidEventArgs(string cid)
		{
			ContentId = cid;
		}
	}

	/// <summary>
	/// The prefix of image URLs that point into another message, followed by a 36-character message
	/// ID. A null or whitespace value turns this handling off.
	/// </summary>
	protected abstract string DummyComposePrefix { get; }

	protected abstract IMailInfo GetMessageInfo(string messageId);

	/// <summary>
	/// Returns true when newUrl should replace the image source. Example: "cid:abc" returns false
	/// when a part with ContentId "ABC" is already in embeddedParts, because the match ignores
	/// case. A base64 data URI that fails to decode still returns true with its original URL.
	/// </summary>
	protected override bool OnProcessImage(string url, Size size, out string newUrl)
	{
		newUrl = url;

		if (url.StartsWith("cid:"))
		{
			// Fires for every cid: source with the text after "cid:", including sources that are
			// not embedded afterwards.
			CidFound?.Invoke(this, new EmbeddedCidEventArgs(url.Substring(4)));

			// No need to embed, if the image is already with CID
			if (embeddedParts.FirstOrDefault(p => p.ContentId != null && url.AsSpan(4).Equals(p.ContentId.AsSpan(), StringComparison.CurrentCultureIgnoreCase)) != null)
				return false;
		}

		// Reached for cid: URLs not yet embedded and for every other URL. A non-null part becomes
		// "cid:" plus its ContentId.
		IMimePart mimePart = EmbedImage(url, size);

		if (mimePart != null)
		{
			newUrl = $"cid:{mimePart.ContentId}";
			embeddedParts.Add(mimePart);

			return true;
		}

		if (url.StartsWith("data:") && url.Contains("base64"))
		{
			newUrl = url;

			return true;
		}

		return false;
	}

	protected virtual void OnErrorOccurred(EmbeddingErrorEventArgs args)
	{
		ErrorOccurred?.Invoke(this, args);
	}

	/// <summary>
	/// Returns null when the source is http(s), cannot be resolved or cannot be decoded. A
	/// mail-view part that already has a Content-ID is returned unchanged and skips
	/// OnNewAttachment.
	/// </summary>
	private IMimePart EmbedImage(string imageSource, Size newImageSize)
	{
		ReadOnlySpan<char> imageSourceSpan = imageSource.AsSpan();

		MailView mailView = originalMailView;
		string dummyComposePrefix = DummyComposePrefix;

		// For prefix + 36-character id + rest, it looks up that message and resolves the rest
		// against that message's view, keeping the original view if the lookup fails. Example:
		// prefix + id + "/cid:x" becomes "cid:x" once the slash is trimmed.
		if (!String.IsNullOrWhiteSpace(dummyComposePrefix) && imageSourceSpan.StartsWith(dummyComposePrefix) && imageSourceSpan.Length >= dummyComposePrefix.Length + 36)
		{
			IMailInfo messageInfo = GetMessageInfo(imageSourceSpan.Slice(dummyComposePrefix.Length, 36).ToString());

			if (messageInfo != null)
				mailView = messageInfo.View;

			imageSourceSpan = imageSourceSpan.Slice(dummyComposePrefix.Length + 36); // Length of UUID (Guid)

			if (imageSourceSpan.StartsWith("/cid:"))
				imageSourceSpan = imageSourceSpan.Slice(1);
		}

		MimePart embeddedImagePart = null;

		if ((imageSourceSpan.StartsWith("cid:") || imageSourceSpan.StartsWith("attachment:")) && mailView != null)
		{
			// A resource without a Content-ID is wrapped in a new part that shares its content
			// stream and gets a freshly generated Content-ID.
			if (mailView.TryResolveResourceUri(imageSourceSpan.ToString(), out IMimePart linkedResource))
			{
				if (!String.IsNullOrEmpty(linkedResource.ContentId))
				{
					return linkedResource;
				}

				embeddedImagePart = new MimePart(linkedResource.ContentStream);
				embeddedImagePart.MediaType = linkedResource.ContentType.MediaType;
				embeddedImagePart.ContentId = MessageId.GenerateNewId();
				embeddedImagePart.Name = linkedResource.ContentType.Name;
			}
		}
		else if (imageSourceSpan.StartsWith("img://"))
		{
			embeddedImagePart = OnImg(imageSourceSpan, newImageSize);
		}
		else if (!imageSourceSpan.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
		         !imageSourceSpan.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
		{
			// Data URI [RFC 2397] support

			if (imageSourceSpan.StartsWith("data:", StringComparison.OrdinalIgnoreCase) &&
				imageSourceSpan.IndexOf("base64", StringComparison.OrdinalIgnoreCase) > 0)
			{
				try
				{
					int index = imageSourceSpan.IndexOf(',');

					if (index > 0)
					{
						ReadOnlySpan<char> base64String = imageSourceSpan.Slice(index + 1);
						// Every 4 base64 chars decode to at most 3 bytes, and 3 bytes of slack are
						// added.
						ScatteredMemoryStream ms = new ScatteredMemoryStream(base64String.Length / 4 * 3 + 3);

						using (ArrayPool<byte>.Shared.RefRent(1024, out byte[] buffer))
						{
							do
							{
								// 1024 / 3 * 4 = 1364 chars, a multiple of 4, which decodes to at
								// most 1023 bytes and so fits the 1024-byte rented buffer.
								const int MaxBufferInputChars = 1024 / 3 * 4;

								var bufferInput = base64String.Slice(0, Math.Min(base64String.Length, MaxBufferInputChars));
								base64String = base64String.Slice(bufferInput.Length);

								// A chunk that fails to decode makes the whole embed fail, unless
								// it is the last chunk. In that case whitespace is stripped and
								// missing '=' padding is added before retrying. Example: 6 cleaned
								// chars gives mod 2, so "==" is appended.
								if (!Convert.TryFromBase64Chars(bufferInput, buffer, out int resultBufferLength))
								{
									if (base64String.IsEmpty)
									{
										string cleaned = bufferInput.ToString()
											.Replace("\r", "")
											.Replace("\n", "")
											.Replace("\t", "")
											.Replace(" ", "");

										// Add missing padding
										int mod = cleaned.Length % 4;
										if (mod > 0 && Convert.TryFromBase64String(cleaned + new string('=', 4 - mod), buffer, out resultBufferLength))
										{
											ms.Write(buffer.AsSpan(0, resultBufferLength));
											continue;
										}
									}

									return null;
								}

								ms.Write(buffer.AsSpan(0, resultBufferLength));
							} while (!base64String.IsEmpty);
						}

						ms.Position = 0;

						embeddedImagePart = new MimePart(ms);
						// Defaults to image/png, and a "data:image/..." header up to the first ';'
						// overrides it. Example: "data:image/jpeg;base64,..." finds ';' 4 chars
						// after index 11, so typeEndIndex is 15 and the slice (5, 10) is
						// "image/jpeg".
						embeddedImagePart.MediaType = "image/png";

						// Get MIME type
						if (imageSourceSpan.Slice(5).StartsWith("image/", StringComparison.OrdinalIgnoreCase))
						{
							int typeEndIndex = imageSourceSpan.Slice(11).IndexOf(';') + 11;

							if (typeEndIndex > 0)
							{
								embeddedImagePart.MediaType = imageSourceSpan.Slice(5, typeEndIndex - 5).ToString();
							}
						}

						// The extension is the media type after "image/", e.g. "jpeg", joined to a
						// random base name.
						string extension = embeddedImagePart.MediaType[6..];
						embeddedImagePart.Name = $"{Path.GetFileNameWithoutExtension(Path.GetRandomFileName())}.{extension}";
						embeddedImagePart.ContentId = MessageId.GenerateNewId();
					}
				}
				catch (Exception)
				{
				}
			}
			else
			{
				Uri parsedUriForLocalCheck = null;

				try
				{
					// new Uri throws on relative or malformed sources, which are then left
					// unembedded.
					parsedUriForLocalCheck = new Uri(imageSource);
				}
				catch
				{
				}

				if (parsedUriForLocalCheck is not null
					&& (parsedUriForLocalCheck.IsFile || string.Equals(parsedUriForLocalCheck.Scheme, this.LocalFileUri, StringComparison.Ordinal)))
				{
					try
					{
						string imageFile = new Uri(imageSource, UriKind.Absolute).LocalPath;

						// The file is opened read-only, and other readers may share it while the
						// part is built.
						using (FileStream ms = File.Open(imageFile, FileMode.Open, FileAccess.Read, FileShare.Read))
						{
							embeddedImagePart = new MimePart(ms);
							embeddedImagePart.MediaType = MimeTypeFromFilename(imageFile);
							embeddedImagePart.ContentId = MessageId.GenerateNewId();
							embeddedImagePart.Name = Path.GetFileName(imageFile);
						}
					}
					catch (SystemException ex)
					{
						OnErrorOccurred(new(ex, imageSource));
					}
				}
			}
		}

		if (embeddedImagePart != null)
		{
			// A subclass may replace the part, or return null to drop it. Null then counts as
			// nothing embedded.
			embeddedImagePart = OnNewAttachment(embeddedImagePart, newImageSize);
			if (embeddedImagePart != null)
			{
				embeddedImagePart.ContentTransferEncoding = ContentTransferEncoding
					.Base64; // Activesync doesn't support base64 scatteredmemorystreams, therefore, embedded images must at least have this set, or it will not work
				// An inline disposition marks the image as part of the body rather than a separate
				// attachment.
				embeddedImagePart.ContentDisposition = new ContentDisposition("inline");
			}
		}

		return embeddedImagePart;
	}

	protected virtual MimePart OnImg(ReadOnlySpan<char> imageSourceSpan, Size newImageSize)
	{
		return null;
	}

	protected virtual MimePart OnNewAttachment(MimePart newAttachment, Size newImageSize)
	{
		return newAttachment;
	}

	/// <summary>
	/// Subclasses supply the media type of a local image file from its name.
	/// </summary>
	protected abstract string MimeTypeFromFilename(string filename);
}
