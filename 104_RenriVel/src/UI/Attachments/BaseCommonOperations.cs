using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Protocols.CalDav;
using RenriVel.Mail;
using RenriVel.Protocols;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;

namespace RenriVel.UI.Attachments
{
	/// <summary>
	/// Attachment operations shared by the front ends: the credentials for attachments kept on the
	/// account's server and the conversion of an item's attachments into mail attachments.
	/// </summary>
	public class BaseCommonOperations
	{
		protected readonly ILongOperationService longOperationService;
		protected readonly IInteractionController interactionController;
		protected readonly AccountManager accountManager;

		public BaseCommonOperations(ILongOperationService longOperationService, IInteractionController interactionController, AccountManager accountManager)
		{
			this.longOperationService = longOperationService;
			this.interactionController = interactionController;
			this.accountManager = accountManager;
		}

		/// <summary>
		/// The credentials of the account the item belongs to, and the host they may be sent to:
		/// the host of the account's server. Both are null for an item without an account.
		/// </summary>
		public void GetCredentials(IAttachmentsItem attachmentsItem, out string credentialsHost, out Credentials credentials)
		{
			credentialsHost = null;
			credentials = null;

			IAccount account = (attachmentsItem as ICategorizableItem)?.CategoryAccount;
			if (account == null)
				return;

			credentials = account.Credentials;
			if (account.Configuration is CalDavAccountConfiguration calDavConfiguration && !string.IsNullOrEmpty(calDavConfiguration.Host))
			{
				credentialsHost = Uri.TryCreate(calDavConfiguration.Host, UriKind.Absolute, out Uri hostUri) ? hostUri.Host : calDavConfiguration.Host;
			}
		}

		/// <summary>
		/// The item's attachments as mail attachments; the content of attachments kept elsewhere is
		/// downloaded, with the account's credentials when the link points at the account's server.
		/// </summary>
		public async Task<List<Attachment>> ConvertToMailAttachments(IAttachmentsItem attachmentsItem, CancellationToken cancellationToken)
		{
			var result = new List<Attachment>();
			if (attachmentsItem?.Attachments == null)
				return result;

			GetCredentials(attachmentsItem, out string credentialsHost, out Credentials credentials);

			foreach (IAttachment attachment in attachmentsItem.Attachments)
			{
				cancellationToken.ThrowIfCancellationRequested();

				var content = new MemoryStream();
				if (attachment.AttachmentType == AttachmentType.Local)
				{
					using (Stream input = attachment.ContentStream)
					{
						await input.CopyToAsync(content, 81920, cancellationToken).ConfigureAwait(false);
					}
				}
				else
				{
					Uri uri = new Uri(attachment.ReferenceUri);
					var handler = new HttpClientHandler();
					if (credentials != null && uri.Host.Equals(credentialsHost, StringComparison.InvariantCultureIgnoreCase))
					{
						handler.Credentials = credentials.GetCredentials(uri, true);
					}

					using (var client = new HttpClient(handler))
					using (var response = await client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false))
					{
						response.EnsureSuccessStatusCode();
						using (Stream input = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
						{
							await input.CopyToAsync(content, 81920, cancellationToken).ConfigureAwait(false);
						}
					}
				}

				content.Position = 0;
				result.Add(CreateAttachmentFromStream(content, attachment.Filename, attachment.ContentType, attachment.ContentId));
			}

			return result;
		}

		/// <summary>
		/// A mail attachment holding the stream's content as a base64-encoded MIME part.
		/// </summary>
		public static Attachment CreateAttachmentFromStream(Stream stream, string fileName, string mediaType, string contentId)
		{
			var part = new MailComposer.MimePart(stream)
			{
				ContentType = new ContentType(string.IsNullOrEmpty(mediaType) ? "application/octet-stream" : mediaType) { Name = fileName },
				ContentDisposition = new ContentDisposition("attachment") { FileName = fileName },
				ContentTransferEncoding = ContentTransferEncoding.Base64,
				ContentId = string.IsNullOrEmpty(contentId) ? null : contentId
			};

			return new MimePartAttachment(part, null, null);
		}
	}
}
