/*
 * Sends a file to a Matrix contact and tracks it as an outgoing transfer in the account's
 * controller. Encrypted chats on a verified account go through the injected encrypted-send
 * delegate. Otherwise the file is uploaded, an image also gets a 200x200 server thumbnail
 * uploaded, and a message pointing at the upload is sent. The sent event is then fetched back and
 * passed to the message synchronizer so it is processed locally. Cancelling the transfer cancels a
 * linked token that all of these steps share.
 */
using RenriVel.Accounts.IM;
using RenriVel.Attachments;
using RenriVel.Storage.Application.Contact;
using RenriVel.Contact;
using RenriVel.Streams;
using System;
using System.Runtime.CompilerServices;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Matrix;

internal sealed class MatrixFileTransferOperations
{
	private readonly MatrixAccount account;
	private readonly MessageSynchronizer messageSynchronizer;
	/// <summary>
	/// Injected sender for encrypted chats, called with the contact, thread, stream, file name,
	/// progress reporter and token; its string result is discarded here.
	/// </summary>
	private readonly Func<ContactItem, string?, Stream, string, StreamHelper.ProgressReporter?, CancellationToken, Task<string>> sendEncryptedFileAsync;
	/// <summary>
	/// Server upload limit: null until first fetched, then cached for the life of this instance.
	/// </summary>
	private long? uploadSizeLimit;

	public MatrixFileTransferOperations(
		MatrixAccount account,
		MessageSynchronizer messageSynchronizer,
		Func<ContactItem, string?, Stream, string, StreamHelper.ProgressReporter?, CancellationToken, Task<string>> sendEncryptedFileAsync)
	{
		this.account = account;
		this.messageSynchronizer = messageSynchronizer;
		this.sendEncryptedFileAsync = sendEncryptedFileAsync;
	}

	public async Task SendFilesAsync(ContactIM user, string? thread, Stream stream,
		string fileName, CancellationToken cancellationToken)
	{
		// Strips any directory part, so dir/a.png becomes a.png for both the transfer entry and
		// the upload.
		fileName = Path.GetFileName(fileName);
		// Linked so that either the caller's token or the user cancelling the transfer stops the
		// upload.
		using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

		// stream.Length is read here and again below, so the stream must report its length.
		var fileTransfer = account.Controller.AddIMFileTransfer(account, fileName, fileName, stream.Length, FileTransferDirection.Outgoing, Guid.NewGuid().ToString(), null, user.Uin, thread);

		void cts_Cancelled(object? s, EventArgs e) => cts.Cancel();
		fileTransfer.Canceled += cts_Cancelled;

		long fileSize = stream.Length;
		// Shows the transfer at zero of fileSize bytes before any upload starts.
		fileTransfer.ReportProgress(fileSize, 0);

		void setProgress(long val) => fileTransfer.ReportProgress(fileSize, val);
		var reporter = new StreamHelper.ProgressReporter(fileSize, setProgress);

		try
		{
			// The encrypted path performs the whole send; the plain upload runs only when it
			// declines.
			if (await TrySendEncryptedFileAsync(user, thread, stream, fileName, reporter, cts.Token).ConfigureAwait(false))
				return;

			var content = await UploadMessageContentAsync(user, thread, stream, fileName, ResolveContentType(fileName),
				fileSize, reporter, cts.Token).ConfigureAwait(false);
			await SendUploadedFileMessageAsync(user.Uin, content, cts.Token).ConfigureAwait(false);
		}
		catch (Exception ex)
		{
			// Tags the failure with the file name before rethrowing; a bare throw keeps the
			// original stack trace.
			ex.Data.Add(CommonExceptionData.SubjectData, fileName);
			throw;
		}
		finally
		{
			// Runs on every exit, so the transfer is always detached and ended, even after a
			// failure.
			fileTransfer.Canceled -= cts_Cancelled;
			fileTransfer.Complete();
		}
	}

	private async Task<bool> TrySendEncryptedFileAsync(
		ContactIM user,
		string? thread,
		Stream stream,
		string fileName,
		StreamHelper.ProgressReporter? reporter,
		CancellationToken cancellationToken)
	{
		// Declines, falling back to the plain upload, when the chat is not encrypted, the account
		// is not verified or the contact is missing from the contacts folder.
		if (!user.Flags.HasFlag(ContactChatFlags.IsEncrypted) || !account.MatrixConfiguration.IsVerified)
			return false;
		var contactItem = account.ContactsFolder.ContactItems.FindItemByUniqueId(user.Uin);
		if (contactItem == null)
			return false;
		await sendEncryptedFileAsync(contactItem, thread, stream, fileName, reporter, cancellationToken).ConfigureAwait(false);
		return true;
	}

	private async Task<MessageContent> UploadMessageContentAsync(
		ContactIM user,
		string? thread,
		Stream stream,
		string fileName,
		string contentType,
		long fileSize,
		StreamHelper.ProgressReporter? reporter,
		CancellationToken cancellationToken)
	{
		var uploadResponse = await account.ChatClient.UploadFile(stream, fileName, contentType, reporter, cancellationToken).ConfigureAwait(false);
		var (thumbnailUrl, thumbnailContentType, thumbnailSize) = await UploadThumbnailIfNeededAsync(uploadResponse.ContentUri!, fileName, contentType, cancellationToken).ConfigureAwait(false);

		// A content type such as image/png gives m.image, and anything else, such as
		// application/pdf, gives m.file.
		var content = new MessageContent
		{
			Body = fileName,
			MessageType = contentType.StartsWith("image", StringComparison.OrdinalIgnoreCase) ? "m.image" : "m.file",
			Url = uploadResponse.ContentUri!,
			AttachmentInfo = new AttachmentInfo
			{
				MimeType = contentType,
				Size = fileSize
			}
		};

		if (thumbnailUrl != null)
		{
			content.AttachmentInfo.ThumbnailUrl = thumbnailUrl;
			// The dimensions are the 200x200 that was requested, not measured from the returned
			// thumbnail.
			content.AttachmentInfo.ThumbnailInfo = new ThumbnailInfo
			{
				Height = 200,
				Width = 200,
				Size = thumbnailSize,
				MimeType = thumbnailContentType
			};
		}

		// A threaded send attaches an m.thread relation to the thread's event id.
		if (!thread.IsNullOrEmpty())
		{
			content.RelatesTo = new RelatesTo
			{
				RelType = "m.thread",
				EventId = thread
			};
		}

		return content;
	}

	private async Task<(string? ThumbnailUrl, string? ThumbnailContentType, long ThumbnailSize)> UploadThumbnailIfNeededAsync(
		string contentUri,
		string fileName,
		string contentType,
		CancellationToken cancellationToken)
	{
		// Non-images get no thumbnail, marked by a null URL and size 0.
		if (!contentType.StartsWith("image", StringComparison.OrdinalIgnoreCase))
			return (null, null, 0);

		var thumbResult = await account.ChatClient
			.GetThumbnail(contentUri, 200, 200, cancellationToken)
			.ConfigureAwait(false);

		// The size is taken from the thumbnail stream returned by the server.
		long thumbnailSize = thumbResult.Stream.Length;

		var thumbResponse = await account.ChatClient
			.UploadFile(thumbResult.Stream, fileName, thumbResult.ContentType, null, cancellationToken)
			.ConfigureAwait(false);

		return (thumbResponse.ContentUri, thumbResult.ContentType, thumbnailSize);
	}

	private async Task SendUploadedFileMessageAsync(string channelId, MessageContent content, CancellationToken cancellationToken)
	{
		var response = await account.ChatClient.SendMessage(channelId, content, cancellationToken).ConfigureAwait(false);
		// Without an event id the message is still sent, but it is not passed to the synchronizer.
		if (response.EventId != null)
		{
			var evt = await account.ChatClient.GetEventById(response.EventId, cancellationToken).ConfigureAwait(false);
			await messageSynchronizer.ProcessMessageEvent(evt, channelId, cancellationToken).ConfigureAwait(false);
		}
	}

	private async Task CheckUploadSizeLimit(long fileSize, CancellationToken cancellationToken)
	{
		if (uploadSizeLimit == null)
		{
			var response = await account.ChatClient.GetMediaConfig(cancellationToken).ConfigureAwait(false);
			// A missing server limit is cached as long.MaxValue, so the server is asked only once
			// and no size is rejected.
			uploadSizeLimit = response.UploadSizeLimit ?? long.MaxValue;
		}
		// Example: with a limit of 100 MB, a 150 MB file throws a FileSizeException that carries
		// the limit.
		if (fileSize > uploadSizeLimit.Value)
		{
			throw new FileSizeException
			{
				UploadSizeLimit = uploadSizeLimit.Value
			};
		}
	}

	private static string ResolveContentType(string fileName)
	{
		// Unknown extensions fall back to application/octet-stream, which is then sent as m.file.
		return FileExtensionContentTypeMap.TryMapFileNameToContentType(fileName, out string? mimeType)
			? mimeType
			: "application/octet-stream";
	}
}
