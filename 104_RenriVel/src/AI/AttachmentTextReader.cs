using System;
using System.Text;
using System.Text.Unicode;
using System.Threading.Tasks;
using RenriVel.AppLinks;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.IndexedAttachment.Data;

namespace RenriVel.AI;

/// <summary>
/// Best-effort text decoding for attachment content.
/// </summary>
static class AttachmentTextReader
{
	/// <summary>
	/// Maximum characters of attachment text.
	/// </summary>
	public const int MaxTextLength = 100_000;

	/// <summary>
	/// Chooses a charset for attachment text. Explicit charset wins; otherwise BOM detection is used;
	/// plain ASCII and UTF-8 text is kept as UTF-8 instead of the POP3-oriented Windows-1252 fallback.
	/// </summary>
	internal static Encoding GetEncoding(ReadOnlySpan<byte> bytes, string? charset, bool isLocalFile,
		bool truncated = false)
	{
		if (!string.IsNullOrWhiteSpace(charset))
		{
			// An explicit charset is used without checking it against the bytes.
			return CharsetEncoding.GetEncoding(charset);
		}

		// The overload takes the span by ref, so a detected BOM may be skipped in bytes before the
		// checks below.
		var encoding = CharsetEncoding.GetEncoding(ref bytes);
		if (encoding != CharsetEncoding.Windows1252)
		{
			return encoding;
		}

		// Mail reads are POp3-oriented: non-UTF-8 charsets without explicit or BOM signal are
		// usually Windows-1252. Local files use full data so U+FFFD is informative.
		if (!isLocalFile && !IsUtf8WithNonAscii(bytes, truncated))
		{
			return encoding;
		}
		return new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);
	}

	private static bool IsUtf8WithNonAscii(ReadOnlySpan<byte> bytes, bool truncated)
	{
		// Pure ASCII decodes the same in both, so it is reported as not needing UTF-8.
		if (bytes.ToArray().All(b => b < 0x80))
		{
			return false;
		}
		if (Utf8.IsValid(bytes))
		{
			return true;
		}
		// A truncated read may cut a multi-byte sequence; dropping up to three trailing bytes
		// allows for a split character.
		for (int i = 1; truncated && i <= 3 && i < bytes.Length; i++)
		{
			if (Utf8.IsValid(bytes[..^i]))
			{
				return true;
			}
		}
		return false;
	}

	internal static async Task<string?> GetIndexedTextAsync(ValidationUtils utils, string attachmentId)
	{
		if (ItemIdUtils.GetItemFromId(attachmentId) is not MailAttachmentId mailId)
		{
			return null;
		}

		utils.ValidateMailAttachment(mailId, attachmentId);
		string? path = (await mailId.GetAttachmentAsync().ConfigureAwait(false) as MimePartAttachment)?.Path;
		// An attachment without a path cannot be looked up in the index.
		if (path is not { Length: > 0 })
		{
			return null;
		}

		// The cast throws if the mail item is not this storage-backed type.
		var mailItem = (Item<MailItem, RenriVel.Storage.Mail.Data.IMailRepositoryItem>)mailId.MailItem;
		var indexedAttachmentRepository = mailItem.Folder?.Account.ItemRepositories.IndexedAttachmentRepository
			as DbIndexedAttachmentRepository;
		return indexedAttachmentRepository?.GetContent(mailItem.DataObject.Oid,
			2, path);
	}
}
