/*
 * Resolves an attachment id to an opened AttachmentContent: OpenAsync dispatches on the parsed id
 * to a local-file or a mail branch, and an id of another kind, a missing file or a missing
 * attachment becomes an exception from utils.CreateException. The caller owns the returned content
 * and must dispose it.
 */
using System;
using System.IO;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.AI.Attachments;
using RenriVel.AppLinks;
using RenriVel.Mail;

namespace RenriVel.AI;

/// <summary>
/// Opens either a local attachment file or an attachment stored in a local mail.
/// </summary>
static class AttachmentContentReader
{
	public static async Task<AttachmentContent> OpenAsync(ValidationUtils utils, string attachmentId,
		CancellationToken cancellationToken)
	{
		cancellationToken.ThrowIfCancellationRequested();

		switch (ItemIdUtils.GetItemFromId(attachmentId))
		{
			case LocalAttachmentId localId:
				return OpenLocalAttachment(utils, localId, attachmentId);
			case MailAttachmentId mailId:
				return await OpenMailAttachmentAsync(utils, mailId, attachmentId, cancellationToken).ConfigureAwait(false);
		}

		// Reached for any other parse result, null included, since neither case pattern matches
		// it.
		throw utils.CreateException("Invalid attachmentId");
	}

	private static AttachmentContent OpenLocalAttachment(ValidationUtils utils, LocalAttachmentId localId, string attachmentId)
	{
		string path = utils.GetAttachmentPathOrThrow(localId);
		if (!File.Exists(path))
		{
			throw utils.CreateException("Could not find attachment with id " + attachmentId);
		}

		FileInfo file = new(path);
		// A local file has no declared content type, so the media type comes from the file name
		// alone.
		string mediaType = AttachmentTypeMap.GetConcreteMediaType(null, file.Name);
		return new AttachmentContent(File.OpenRead(path), file.Name, mediaType, file.Length,
			isSizeExact: true, isDownloaded: true, isLocalFile: true);
	}

	private static async Task<AttachmentContent> OpenMailAttachmentAsync(ValidationUtils utils,
		MailAttachmentId mailId, string attachmentId, CancellationToken cancellationToken)
	{
		utils.ValidateMailAttachment(mailId, attachmentId);
		cancellationToken.ThrowIfCancellationRequested();

		var attachment = await mailId.GetAttachmentAsync().ConfigureAwait(false);
		if (attachment is null)
		{
			throw utils.CreateException("Could not find attachment with id " + attachmentId);
		}

		// Falls back to a fixed name when the attachment has neither a file name nor a display
		// name.
		string fileName = attachment.FileName ?? attachment.DisplayName ?? "attachment.bin";
		string mediaType = AttachmentTypeMap.GetConcreteMediaType(attachment.ContentType, fileName);
		// Only a MIME part flagged as not yet downloaded counts as partial; every other attachment
		// kind is treated as complete.
		bool isDownloaded = attachment is not MimePartAttachment { IsContentDownloaded: false };
		var stream = attachment.ContentStream;
		try
		{
			// Partial downloads hold only the available prefix, so their length is not the attachment size.
			bool isSizeExact = isDownloaded && stream.CanSeek;
			long size = isSizeExact ? stream.Length : attachment.Size;
			return new AttachmentContent(stream, fileName, mediaType, size,
				isSizeExact, isDownloaded, GetCharset(attachment.ContentType));
		}
		catch
		{
			// Ownership transfers to the caller only after construction.
			stream.Dispose();
			throw;
		}
	}

	private static string? GetCharset(string? contentType)
	{
		// Strips quotes from the Content-Type charset, e.g. charset="utf-8" gives utf-8; null if
		// parsing fails or no charset is given.
		return MediaTypeHeaderValue.TryParse(contentType, out var parsed)
			&& !string.IsNullOrWhiteSpace(parsed.CharSet)
			? parsed.CharSet.Trim('"')
			: null;
	}
}
