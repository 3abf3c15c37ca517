/*
 * Turns a remote message attachment into a local one: it streams the remote content through the
 * account's chat client, decrypts it when the message is encrypted and carries file key material,
 * checks the stored SHA-256 hash, and swaps the local copy into the message in place of the remote
 * one. Null is returned whenever the download can't finish.
 */
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.IM;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Matrix.Encryption;
using RenriVel.Protocols.Matrix.Resources;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.IM.Data;
using RenriVel.Streams;
using System.Security.Cryptography;
using System.Text.Json;

namespace RenriVel.Protocols.Matrix
{
	internal sealed class MatrixAttachmentOperations
	{
		private readonly MatrixAccount account;
		private readonly MessageSynchronizer messageSynchronizer;

		public MatrixAttachmentOperations(
			MatrixAccount account,
			MessageSynchronizer messageSynchronizer)
		{
			this.account = account;
			this.messageSynchronizer = messageSynchronizer;
		}

		public async Task<IAttachment?> EnsureDownloaded(
			IIMMessage msg,
			IAttachment attachment,
			CancellationToken cancellationToken,
			Action<long, int> onProgressChanged)
		{
			if (attachment.AttachmentType == AttachmentType.Local)
			{
				return attachment;
			}

			if (!account.IsOnline)
				return null;

			// Either the caller's token or the account's own token cancels the download.
			using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, account.CancellationToken);

			using var stream = await account.ChatClient.GetStream(attachment.ReferenceUri, onProgressChanged, cts.Token).ConfigureAwait(false);
			if (stream is null)
				return null;

			Stream decryptedStream = stream;
			if (msg.Flags.HasFlag(IMFlags.IsEncrypted) && msg.Channel?.PrimaryIM != null)
			{
				// The message body holds encrypted event JSON, and decrypting it yields the file
				// key and IV used below.
				var encryptedContent = JsonSerializer.Deserialize(msg.Message, MatrixJsonSourceGenerationContext.Default.EncryptedMessageContent)!;
				var decryptedContent = (await messageSynchronizer.DecryptMessageContent(encryptedContent, msg.Channel.PrimaryIM.Uin, cts.Token).ConfigureAwait(false))?.MatrixContent as MessageContent;
				// Without file key material the downloaded stream is used as is.
				if (decryptedContent?.File != null)
				{
					string key = decryptedContent.File.Key.Key;
					string iv = decryptedContent.File.Iv;
					using var memoryStream = new MemoryStream();
					// The whole payload is buffered in memory because decryption and hashing both
					// work on a byte array.
					stream.CopyTo(memoryStream);
					var encryptedData = memoryStream.ToArray();
					var data = MessageSynchronizer.AesCtrDecrypt(encryptedData, key, iv);
					decryptedStream = new ScatteredMemoryStream(data);
					// The hash covers the encrypted bytes and is compared in Base64 with the
					// "sha256" entry: a mismatch shows an error and yields null, and a missing
					// entry skips the check.
					byte[] attachmentHash = CryptoUtility.Sha256(encryptedData);

					if (decryptedContent.File.Hashes.TryGetValue("sha256", out var hash) && hash != new Base64(attachmentHash).ToString())
					{
						account.Controller.ShowErrorMessage(Resources.Base.InvalidFileHashErrorText);
						return null;
					}
				}
			}

			var newAttachment = new AttachmentComposer(attachment.Filename, attachment.Description, attachment.ReferenceUri, decryptedStream, attachment.ContentType, AttachmentType.Local);
			ReplaceAttachment(msg, attachment, newAttachment);

			return newAttachment;
		}

		private void ReplaceAttachment(IIMMessage message, IAttachment originalAttachment, IAttachment downloadedAttachment)
		{
			if (message is not IMMessage imMessage)
				return;

			// BeginUpdate and EndUpdate bracket the remove and add so the swap lands as one
			// update; messages of other types keep their attachments.
			imMessage.BeginUpdate();
			message.Attachments.Remove(originalAttachment);
			message.Attachments.Add(downloadedAttachment);
			imMessage.EndUpdate();
		}
	}
}
