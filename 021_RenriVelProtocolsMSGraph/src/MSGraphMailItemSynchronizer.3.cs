/*
 * Writes local mail items to Microsoft Graph and reads them back for the mail synchronizer. New
 * items are either posted as Graph messages or, when signed, encrypted or containing embedded
 * messages, uploaded as base64 MIME and then moved into place. Existing items are patched under
 * their change key, and a conflict triggers a re-fetch and reconcile. Fetches select a fixed field
 * list with expanded extended properties, and raw MIME is downloaded into the message where needed
 * before conversion. Attachment content, deletes, moves, automatic replies and inbox message rules
 * are served through the same user request builder, mostly as blocking calls or RunRequest
 * callbacks.
 */
using System.Text.Json;
using RenriVel.Attachments;
using RenriVel.Accounts;
using RenriVel.Accounts.Rules;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Schedule;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils.Text;
using Microsoft.Graph.Models;
using Microsoft.Graph.Models.ODataErrors;
using Microsoft.Graph.Users.Item.Messages.Item.Attachments.CreateUploadSession;
using Microsoft.Graph.Users.Item.Messages.Item;
using Microsoft.Graph.Users.Item.MailFolders.Item.Messages.Item.Reply;
using Microsoft.Graph.Users.Item.Messages.Item.Move;
using Microsoft.Graph.Users.Item.Messages.Item.Send;
using Microsoft.Graph.Users.Item.SendMail;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using RenriVel.Storage.Mail.Data;
using System.IO;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using AutomaticRepliesStatus = Microsoft.Graph.Models.AutomaticRepliesStatus;
using ConversationMember = Microsoft.Graph.Models.ConversationMember;
using ConversationThread = Microsoft.Graph.Models.ConversationThread;
using DateTimeTimeZone = Microsoft.Graph.Models.DateTimeTimeZone;
using DeviceEnrollmentFailureReason = Microsoft.Graph.Models.DeviceEnrollmentFailureReason;
using EmailAddress = Microsoft.Graph.Models.EmailAddress;
using ExternalAudienceScope = Microsoft.Graph.Models.ExternalAudienceScope;
using FollowupFlagStatus = Microsoft.Graph.Models.FollowupFlagStatus;
using Importance = Microsoft.Graph.Models.Importance;
using Message = Microsoft.Graph.Models.Message;
using MessageActionFlag = Microsoft.Graph.Models.MessageActionFlag;
using Post = Microsoft.Graph.Models.Post;
using Security = RenriVel.Security;
using Sensitivity = Microsoft.Graph.Models.Sensitivity;
using Task = System.Threading.Tasks.Task;

namespace RenriVel.Protocols.MSGraph
{
	internal partial class MSGraphMailItemSynchronizer : MSGraphItemSynchronizer<MailItem, IMailRepositoryItem, Message>, IMailItemSynchronizer, IOnlineSearchSynchronizer<MailItem>
	{
		/// <summary>
		/// Immutable value that carries a delta-token reset flag, an optional backfill date window
		/// and an optional completed limited-sync token together.
		/// </summary>
		internal readonly struct LimitedSyncTransition
		{
			public LimitedSyncTransition(bool resetDeltaToken, DateTime? backfillStartDate, DateTime? backfillEndDate, long? completedLimitedSyncToken)
			{
				ResetDeltaToken = resetDeltaToken;
				BackfillStartDate = backfillStartDate;
				BackfillEndDate = backfillEndDate;
				CompletedLimitedSyncToken = completedLimitedSyncToken;
			}

			public bool ResetDeltaToken { get; }
			public DateTime? BackfillStartDate { get; }
			public DateTime? BackfillEndDate { get; }
			public long? CompletedLimitedSyncToken { get; }
		}

		/// <summary>
		/// Holds the start date of a limited sync plus an optional backfill window and completed
		/// token; the constructor leaves every optional value null unless given.
		/// </summary>
		private sealed class LimitedSyncState
		{
			public LimitedSyncState(
				DateTime? startDate,
				DateTime? backfillStartDate = null,
				DateTime? backfillEndDate = null,
				long? completedLimitedSyncToken = null)
			{
				StartDate = startDate;
				BackfillStartDate = backfillStartDate;
				BackfillEndDate = backfillEndDate;
				CompletedLimitedSyncToken = completedLimitedSyncToken;
			}

			public DateTime? StartDate { get; }
			public DateTime? BackfillStartDate { get; }
			public DateTime? BackfillEndDate { get; }
			public long? CompletedLimitedSyncToken { get; }
		}

		/// <summary>
		/// Items that already have a server id are patched and then re-read, and items without one
		/// are created; the second tuple element is always null here.
		/// </summary>
		protected override async Task<(Message, string[])> UploadItemAsync(Storage.Application.Folder folder, MailItem item, CancellationToken cancellationToken)
		{
			// Request builder for the messages of the target folder, addressed by the folder's
			// unique id.
			var messages = UserItemRequestBuilder.MailFolders[((UniqueId)folder.dataObject.UniqueId).ToString()].Messages;
			Message storedGraphItem;

			if (item.DataObject.UniqueId != null)
			{
				try
				{
					var graphItem = ConvertToGraphItem(item);
					await messages[((UniqueId)item.DataObject.UniqueId).ToString()].PatchAsync(graphItem, requestConfiguration =>
					{
						// The stored change key goes out as If-Match, so the server refuses the
						// patch when its copy changed since the last sync; that refusal arrives as
						// the ErrorIrresolvableConflict caught below.
						if (item.DataObject.VersionId != null)
							requestConfiguration.Headers.Add("If-Match", ((VersionId)item.DataObject.VersionId).ToString());
					}, cancellationToken);

					// The patch result is discarded, and a fresh GET returns the stored copy with
					// its new change key.
					storedGraphItem = await messages[((UniqueId)item.DataObject.UniqueId).ToString()].GetAsync(null, cancellationToken);
				}
				catch (ODataError e) when ((e.Error?.Code == "ErrorIrresolvableConflict") && (item.DataObject.UniqueId != null))
				{
					// On a conflict the server copy is fetched (GetSingleItemAsync also pulls raw
					// MIME where needed), and UpdateMessage pushes the local Message-ID, folder
					// and draft state onto it.
					storedGraphItem = await GetSingleItemAsync(folder, ((UniqueId)item.DataObject.UniqueId).ToString(), cancellationToken)
						.ConfigureAwait(false);
					UpdateMessage(folder, item.DataObject, storedGraphItem, cancellationToken);
				}
			}
			else 
			{
				// Signed, encrypted or embedded-message items are sent as their exact MIME bytes
				// instead of being converted into a Graph Message object.
				if (ShouldUploadRawMime(item))
				{
					storedGraphItem = await UploadRawMimeItemAsync(folder, item, cancellationToken)
						.ConfigureAwait(false);
				}
				else
				{
					storedGraphItem = await messages.PostAsync(ConvertToGraphItem(item), null, cancellationToken)
						.ConfigureAwait(false);
				}
			}
			return (storedGraphItem, null);
		}

		/// <summary>
		/// True when the top-level media type is multipart/signed or multipart/encrypted, compared
		/// case-insensitively, or when any part in the tree is message/rfc822.
		/// </summary>
		private static bool ShouldUploadRawMime(MailItem item)
		{
			return
				item.MimeStructure.ContentType.MediaType.Equals("multipart/signed", StringComparison.OrdinalIgnoreCase) ||
				item.MimeStructure.ContentType.MediaType.Equals("multipart/encrypted", StringComparison.OrdinalIgnoreCase) ||
				ContainsMessageRfc822Part(item.MimeStructure);
		}

		/// <summary>
		/// Depth-first recursion over the part tree; a part with no subparts yields false unless it
		/// is message/rfc822 itself, since Any on an empty list is false.
		/// </summary>
		private static bool ContainsMessageRfc822Part(IMimePart part)
		{
			return part.ContentType.MediaType.Equals("message/rfc822", StringComparison.OrdinalIgnoreCase) ||
				part.Subparts.Any(ContainsMessageRfc822Part);
		}

		/// <summary>
		/// The MIME body is posted to the mailbox-level messages collection rather than the folder,
		/// and the created message is moved to the folder afterwards unless the folder is the Draft
		/// folder.
		/// </summary>
		private async Task<Message> UploadRawMimeItemAsync(Storage.Application.Folder folder, MailItem item, CancellationToken cancellationToken)
		{
			// An empty Message only serves to build the URL and method; its JSON content type is
			// replaced with text/plain for the base64 body.
			var requestInfo = UserItemRequestBuilder.Messages.ToPostRequestInformation(new Message());
			requestInfo.Headers.Remove("Content-Type");
			requestInfo.Headers.Add("Content-Type", "text/plain");

			var mailView = new MailView(item);
			// ToBase64Transform encodes the MailView bytes as the stream is read, so the whole
			// message is only held in memory on the logging path.
			var base64Stream = new CryptoStream(
				mailView.Stream,
				new ToBase64Transform(),
				CryptoStreamMode.Read);

			try
			{
				// With logging on, the encoded body is copied into a seekable MemoryStream rewound
				// to position 0; otherwise the one-pass CryptoStream is sent as is.
				if (Account.Configuration.EnableLog)
				{
					var mimeStream = new MemoryStream();
					base64Stream.CopyTo(mimeStream);
					mimeStream.Position = 0;
					requestInfo.Content = mimeStream;
				}
				else
				{
					requestInfo.Content = base64Stream;
				}

				var messageItem = await GraphServiceClient.RequestAdapter.SendAsync(requestInfo, Message.CreateFromDiscriminatorValue, cancellationToken: cancellationToken);
				// A response without an id, or a Draft target folder, ends here with the created
				// message unmoved.
				if (messageItem?.Id is null || folder.SpecialType == SpecialFolderType.Draft)
					return messageItem;

				// The moved message, as the server returns it, becomes the result, so the caller
				// stores its id in the target folder.
				return await UserItemRequestBuilder.Messages[messageItem.Id].Move.PostAsync(
					new MovePostRequestBody { DestinationId = ((UniqueId)folder.dataObject.UniqueId).ToString() },
					cancellationToken: cancellationToken);
			}
			finally
			{
				// Disposing the CryptoStream also closes the MailView stream it reads from, on
				// success or failure.
				base64Stream.Dispose();
			}
		}

		private MessageItemRequestBuilder GetMessageRequestBuilder(string uniqueId)
		{
			return UserItemRequestBuilder.Messages[uniqueId];
		}

		/// <summary>
		/// GET request for one message with the fields and extended properties that
		/// ConvertFromGraphItem reads.
		/// </summary>
		private RequestInformation CreateFullMessageRequest(string uniqueId)
		{
			return GetMessageRequestBuilder(uniqueId).ToGetRequestInformation(config =>
			{
				config.QueryParameters.Select =
				[
					"bccRecipients", "body", "bodyPreview", "ccRecipients", "categories", "changeKey", "conversationId", "flag", "from", "id",
					"hasAttachments", "importance", "inferenceClassification", "internetMessageHeaders", "internetMessageId", "isDraft", "isRead",
					"parentFolderId", "receivedDateTime", "replyTo", "sender", "sentDateTime", "subject", "toRecipients",
				];
				// All listed extended properties are requested in one expand string, so a single
				// GET returns them with the message.
				config.QueryParameters.Expand = [ExtendedProperty.ExtendedPropertiesExpandString(lastVerbExecuted, lastVerbExecutionTime, messageFlagsProperty,
					watchForReplyNotifyWhenRepliedProperty, watchForReplyNotifyWhenNotRepliedProperty, snoozeProperty, notesProperty, pinnedRenewTime2Property)];
			});
		}

		/// <summary>
		/// Graph parts always carry their headers (see AttachmentMimePart).
		/// </summary>
		public Stream GetItemHeader(Storage.Application.Folder folder, IMailRepositoryItem item, IStoredMimePart basePart, string partName)
		{
			return basePart.HeaderStream;
		}

		/// <summary>
		/// Content not yet downloaded is an attachment part; it is fetched by the X-Attachment-Id
		/// header that AttachmentMimePart wrote.
		/// </summary>
		public Stream GetItemContent(Storage.Application.Folder folder, IMailRepositoryItem item, IStoredMimePart basePart, string partName, bool encoded)
		{
			// Downloaded parts are served directly, as their encoded stream or their decoded
			// content stream.
			if (basePart.IsContentDownloaded)
				return encoded ? basePart.EncodedStream : basePart.ContentStream;

			var attachmentId = basePart.Headers[FromMSGraphMailConversion.AttachmentIdHeaderKey];
			// The attachment id comes from the part header; the GET blocks the calling thread
			// until the attachment arrives.
			var attachment = GetMessageRequestBuilder(item.UniqueId.ToString()!).Attachments[attachmentId].GetAsync().ConfigureAwait(false).GetAwaiter().GetResult();
			// Only a FileAttachment with ContentBytes yields data; any other attachment kind, or
			// null bytes, gives an empty Stream.Null.
			Stream stream = attachment is FileAttachment { ContentBytes: not null } fileAttachment ? new MemoryStream(fileAttachment.ContentBytes) : Stream.Null;
			// ContentBytes are decoded bytes, so a caller asking for encoded content of a base64
			// part gets them re-encoded; other transfer encodings get the raw bytes.
			return encoded && basePart.ContentTransferEncoding == ContentTransferEncoding.Base64 ? new RenriVel.Streams.Base64EncodeStream(stream) : stream;
		}

		/// <summary>
		/// Graph has no URL by which another client could fetch a message or one of its parts
		/// (as IMAP's URLAUTH gives), so there is none.
		/// </summary>
		public Uri GetItemUri(Storage.Application.Folder folder, IMailRepositoryItem item) => null!;

		/// <summary>
		/// Same as above for a single part of the message: always null.
		/// </summary>
		public Uri GetItemUri(Storage.Application.Folder folder, IMailRepositoryItem item, IMimePart basePart, string partName) => null!;

		/// <summary>
		/// The parts built from Graph messages are already stored parts, so the item is kept as is.
		/// </summary>
		public IMailRepositoryItem CreateStorageObjectHook(Storage.Application.Folder folder, IMailRepositoryItem item) => item;

		protected override RequestInformation GetSingleItemRequest(Storage.Application.Folder folder, string uniqueId)
		{
			return CreateFullMessageRequest(uniqueId);
		}

		/// <summary>
		/// Returns the result of IsMessageMissingFromFolder, which compares the message's
		/// ParentFolderId with this folder's id.
		/// </summary>
		protected override bool IsRemoved(Storage.Application.Folder folder, Message graphItem)
		{
			return IsMessageMissingFromFolder(graphItem, folder);
		}

		/// <summary>
		/// Raw MIME is downloaded synchronously for the whole batch before conversion, so the
		/// returned task is already complete.
		/// </summary>
		protected override Task PrepareDownloadedItemsAsync(Storage.Application.Folder folder, IReadOnlyCollection<Message> graphItems, CancellationToken cancellationToken)
		{
			DownloadRawMimeContentWhenNeeded(graphItems, cancellationToken);
			return Task.CompletedTask;
		}

		/// <summary>
		/// Sends the full-field request from GetSingleItemRequest and then adds raw MIME to the
		/// single result where needed, matching what PrepareDownloadedItemsAsync does for batches.
		/// </summary>
		protected override async Task<Message> GetSingleItemAsync(Storage.Application.Folder folder, string uniqueId, CancellationToken cancellationToken)
		{
			var graphItem = await GraphServiceClient.RequestAdapter.SendAsync(
				GetSingleItemRequest(folder, uniqueId),
				Message.CreateFromDiscriminatorValue,
				cancellationToken: cancellationToken)
				.ConfigureAwait(false);
			DownloadRawMimeContentWhenNeeded([graphItem], cancellationToken);
			return graphItem;
		}

		protected override bool SupportsMove => true;

		protected override bool SupportsPrefetch => true;

		/// <summary>
		/// Deletes the items one by one; a message already gone on the server (404) counts as
		/// deleted.
		/// </summary>
		protected override void Delete(IItemDeleteContext<MailItem> deleteContext, Storage.Application.Folder folder, IEnumerable<MailItem> items, CancellationToken cancellationToken)
		{
			// An item without a server id is committed without any request, as there is nothing to
			// delete remotely.
			foreach (var item in items)
			{
				var uniqueId = item.DataObject.UniqueId?.ToString();
				if (!string.IsNullOrEmpty(uniqueId))
				{
					try
					{
						GetMessageRequestBuilder(uniqueId!).DeleteAsync(cancellationToken: cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
					}
					catch (ODataError e) when (e.ResponseStatusCode == 404)
					{
						// Message deleted by another party during our action
					}
				}

				// Each item is committed right after its own delete, so an error other than 404
				// leaves earlier items committed and the failing one not.
				deleteContext.Commit(item);
			}
		}

		protected override void Move(IItemMoveContext<MailItem> moveContext, Storage.Application.Folder folder, IEnumerable<MailItem> items, Storage.Application.Folder targetFolder, CancellationToken cancellationToken)
		{
			// Blocks the calling thread until the async move of every item has finished.
			MoveAsync(moveContext, folder, items, targetFolder, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
		}

		protected async Task MoveAsync(IItemMoveContext<MailItem> moveContext, Storage.Application.Folder folder, IEnumerable<MailItem> items, Storage.Application.Folder targetFolder, CancellationToken cancellationToken)
		{
			var folderId = (string)targetFolder.dataObject.UniqueId;

			foreach (var item in items)
			{
				try
				{
					// Each item is moved on its own; the server returns the moved message, whose
					// new id and change key replace the stored ones so later requests address the
					// new copy.
					var movedMessage = await GetMessageRequestBuilder(((UniqueId)item.DataObject.UniqueId).ToString())
						.Move.PostAsync(new MovePostRequestBody { DestinationId = folderId }, null, cancellationToken);

					// A null response leaves the old id and change key in place.
					if (movedMessage is not null)
					{
						item.DataObject.UniqueId = (UniqueId)movedMessage.Id;
						item.DataObject.VersionId = (VersionId)movedMessage.ChangeKey;
					}
				}
				catch (ODataError e) when (e.ResponseStatusCode == 404)
				{
					// Message deleted by another party during our action
				}

				// Committed even after a 404, so a message already gone on the server still leaves
				// the pending move list.
				moveContext.Commit(item, null);
			}
		}

		/// <summary>
		/// Reads the mailbox settings through the user resource; the callback receives null
		/// settings when the server returns none or the request fails.
		/// </summary>
		internal void ReadAutomaticRepliesAsync(Action<RenriVel.Commands.CompletionEventArgs, AutomaticRepliesSettings> completed, CancellationToken cancellationToken)
		{
			AutomaticRepliesSettings settings = null;

			RunRequest(async (ws, ct) =>
			{
				var userData = await UserItemRequestBuilder.GetAsync(requestConfiguration =>
				{
					requestConfiguration.QueryParameters.Select = ["MailboxSettings"];
				}, ct).ConfigureAwait(false);
				var arSettings = userData?.MailboxSettings?.AutomaticRepliesSetting;
				if (arSettings is null)
					return;

				// Any status other than Disabled counts as enabled; audience All and ContactsOnly
				// map across, and every other value maps to None.
				settings = new AutomaticRepliesSettings
				{
					Enabled = arSettings.Status != AutomaticRepliesStatus.Disabled,
					Message = arSettings.InternalReplyMessage,
					ExternalAudience = arSettings.ExternalAudience == ExternalAudienceScope.All ? AutomaticRepliesExternalAudience.All :
						arSettings.ExternalAudience == ExternalAudienceScope.ContactsOnly ? AutomaticRepliesExternalAudience.ContactListOnly :
						AutomaticRepliesExternalAudience.None,
					ExternalSendersMessage = arSettings.ExternalReplyMessage
				};

				// Start and end dates are filled only for a scheduled status; the second value
				// returned by the parser is ignored.
				if (arSettings.Status == AutomaticRepliesStatus.Scheduled)
				{
					var (startDate, _) = FromMSGraphCommonConversion.ParseDateTimeTimeZone(arSettings.ScheduledStartDateTime, default);
					var (endDate, _) = FromMSGraphCommonConversion.ParseDateTimeTimeZone(arSettings.ScheduledEndDateTime, default);

					settings.From = startDate;
					settings.To = endDate;
				}
			}, cancellationToken, OperationPriority.Normal, c => completed(c, settings), String.Empty, Array.Empty<object>());
		}

		/// <summary>
		/// Status is Disabled when not enabled, AlwaysEnabled when enabled with From or To missing,
		/// and Scheduled only when both are set; e.g. enabled with From set and To null gives
		/// AlwaysEnabled but still sends the start date.
		/// </summary>
		internal void SetAutomaticRepliesAsync(AutomaticRepliesSettings settings, Action<RenriVel.Commands.CompletionEventArgs> completed, CancellationToken cancellationToken)
		{
			RunRequest(async (ws, ct) =>
			{
				var arSettings = new AutomaticRepliesSetting
				{
					Status = !settings.Enabled ? AutomaticRepliesStatus.Disabled : settings.From is null || settings.To is null ?
						AutomaticRepliesStatus.AlwaysEnabled : AutomaticRepliesStatus.Scheduled,
					ScheduledStartDateTime = settings.From is not null ? ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(settings.From.Value.ToUniversalTime(), TimeZoneInfo.Utc) : null,
					ScheduledEndDateTime = settings.To is not null ? ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(settings.To.Value.ToUniversalTime(), TimeZoneInfo.Utc) : null,
					ExternalAudience = settings.ExternalAudience == AutomaticRepliesExternalAudience.All ? ExternalAudienceScope.All :
						settings.ExternalAudience == AutomaticRepliesExternalAudience.ContactListOnly ? ExternalAudienceScope.ContactsOnly :
						ExternalAudienceScope.None
				};
				// An empty internal message leaves the property unset, so the PATCH omits it.
				if (!StringExtensions.IsNullOrEmpty(settings.Message))
					arSettings.InternalReplyMessage = settings.Message;
				
				// The external reply falls back to the internal text; e.g. an empty external
				// message with internal "Away" sends "Away" for both.
				var externalMessage = !StringExtensions.IsNullOrEmpty(settings.ExternalSendersMessage) ? settings.ExternalSendersMessage : settings.Message;
				if (!StringExtensions.IsNullOrEmpty(externalMessage))
					arSettings.ExternalReplyMessage = externalMessage;

				var mailboxSettings = new MailboxSettings
				{
					AutomaticRepliesSetting = arSettings
				};

				// Build the PATCH request directly with the full 'me' path.
				var request = new RequestInformation
				{
					HttpMethod = Method.PATCH,
					URI = new Uri(GraphServiceClient.RequestAdapter.BaseUrl + "/me/mailboxsettings")
				};
				// The mailbox settings object is serialized as the JSON body of the PATCH request.
				request.SetContentFromParsable(GraphServiceClient.RequestAdapter, "application/json", mailboxSettings);
				await GraphServiceClient.RequestAdapter.SendNoContentAsync(request, null, cancellationToken: ct);
			}, cancellationToken, OperationPriority.Normal, completed, String.Empty, Array.Empty<object>());
		}

		/// <summary>
		/// Lists the inbox message rules; read-only rules and rules the server flags with an error
		/// are skipped, and the callback gets the list, which stays empty if the request fails.
		/// </summary>
		internal void GetRulesAsync(Action<RenriVel.Commands.CompletionEventArgs, IEnumerable<IRule>> completed, CancellationToken cancellationToken)
		{
			var rules = new List<MSGraphRule>();

			RunRequest(async (ws, ct) =>
			{
				var rulesCollection = await UserItemRequestBuilder.MailFolders["inbox"].MessageRules.GetAsync(cancellationToken: ct).ConfigureAwait(false);

				if (rulesCollection?.Value is null)
					return;

				foreach (var serverRule in rulesCollection.Value)
				{
					if ((serverRule.IsReadOnly == true) || (serverRule.HasError == true))
						continue;

					rules.Add(new MSGraphRule(serverRule, MSGraphAccount));
				}
			}, cancellationToken, OperationPriority.Normal, c => completed(c, rules), RenriVel.Protocols.Resources.Protocols.Common.ServerRulesGetError, Array.Empty<object>());
		}

		/// <summary>
		/// Posts a rule that has no server id yet (and keeps the id the server gave it), else
		/// patches it; returns whether the rule was new.
		/// </summary>
		internal async Task<bool> SetRuleAsync(MSGraphRule rule, CancellationToken cancellationToken)
		{
			var messageRules = UserItemRequestBuilder.MailFolders["inbox"].MessageRules;
			if (string.IsNullOrEmpty(rule.ServerRule.Id))
			{
				var created = await messageRules.PostAsync(rule.ServerRule, cancellationToken: cancellationToken).ConfigureAwait(false);
				// A null creation response leaves the id null, but the call still reports the rule
				// as new.
				rule.ServerRule.Id = created?.Id;
				return true;
			}

			await messageRules[rule.ServerRule.Id].PatchAsync(rule.ServerRule, cancellationToken: cancellationToken).ConfigureAwait(false);
			return false;
		}

		/// <summary>
		/// Sends a DELETE for the rule id under the inbox rules path; the callback always gets
		/// true, and the completion arguments carry the outcome.
		/// </summary>
		internal void DeleteRuleAsync(string id, Action<RenriVel.Commands.CompletionEventArgs, bool> completed, CancellationToken cancellationToken)
		{
			RunRequest(async (ws, ct) =>
			{
				var request = new RequestInformation
				{
					HttpMethod = Method.DELETE,
					URI = new Uri(GraphServiceClient.RequestAdapter.BaseUrl + "/me/mailFolders/inbox/messageRules/" + id)
				};
				await GraphServiceClient.RequestAdapter.SendNoContentAsync(request, null, cancellationToken: ct);
			}, cancellationToken, OperationPriority.Normal, c => completed(c, true), RenriVel.Protocols.Resources.Protocols.Common.ServerRulesDeleteError, Array.Empty<object>());
		}

		/// <summary>
		/// Moves a rule one step by sending its sequence plus or minus one; result is OK once the
		/// server took it.
		/// </summary>
		internal void MoveRulePriorityAsync(MSGraphRule msGraphRule, bool down, Action<RenriVel.Commands.CompletionEventArgs, RuleMoveResult> completed, CancellationToken cancellationToken)
		{
			// Stays Failed unless the PATCH returns without throwing.
			var result = RuleMoveResult.Failed;

			RunRequest(async (ws, ct) =>
			{
				var serverRule = msGraphRule.ServerRule;

				// Only the sequence is sent, so read-only properties stay out of the PATCH body.
				var patchBody = new MessageRule { Sequence = serverRule.Sequence + (down ? 1 : -1) };
				var request = new RequestInformation
				{
					HttpMethod = Method.PATCH,
					URI = new Uri(GraphServiceClient.RequestAdapter.BaseUrl + "/me/mailFolders/inbox/messageRules/" + serverRule.Id)
				};
				request.SetContentFromParsable(GraphServiceClient.RequestAdapter, "application/json", patchBody);
				await GraphServiceClient.RequestAdapter.SendNoContentAsync(request, null, cancellationToken: ct);
				result = RuleMoveResult.OK;
			}, cancellationToken, OperationPriority.Normal, c => completed(c, result), RenriVel.Protocols.Resources.Protocols.Common.ServerRulesDeleteError, Array.Empty<object>());
		}

		/// <summary>
		/// Extended property definitions built from a property type and property id, used in the
		/// expand list and the conversions.
		/// </summary>
		private static readonly ExtendedProperty messageClassProperty = new(PropertyType.String, 0x001A);

		private static readonly ExtendedProperty messageDeliveryTimeProperty = new(PropertyType.SystemTime, 0x0E06);

		private static readonly ExtendedProperty clientSubmitTimeProperty = new(PropertyType.SystemTime, 0x0039);

		private static readonly ExtendedProperty transportMessageHeadersProperty = new(PropertyType.String, 0x007D);

		private static readonly DateTime PinnedSentinelDate = new DateTime(4500, 9, 1, 0, 0, 0, DateTimeKind.Utc);
		/// <summary>
		/// Earliest instant a PT_SYSTIME (Windows FILETIME) value can hold; its Kind is
		/// Unspecified, unlike the UTC date above.
		/// </summary>
		private static readonly DateTime MinDateTimePTSYSTIME = new DateTime(1601, 1, 1);

		/// <summary>
		/// Both sync-priority requests return false, so a folder's sync order is never changed
		/// through this synchronizer.
		/// </summary>
		bool global::RenriVel.Storage.Synchronization.ISyncPriorityItemSynchronizer.DeprioritizeSync(Storage.Application.Folder folder) => false;
		bool global::RenriVel.Storage.Synchronization.ISyncPriorityItemSynchronizer.PrioritizeSync(Storage.Application.Folder folder) => false;

		/// <summary>
		/// Returns true when the folder's unique id text equals the message's ParentFolderId,
		/// compared ordinally.
		/// </summary>
		internal static bool IsMessageMissingFromFolder(Message message, Storage.Application.Folder mailFolder)
			=> string.Equals(
				mailFolder.dataObject.UniqueId.ToString(),
				message.ParentFolderId,
				StringComparison.Ordinal);

		/// <summary>
		/// Messages that need their raw MIME (see ShouldDownloadRawMimeContent) get it downloaded into
		/// AdditionalData["mimecontent"], where the conversion parses it instead of rebuilding the structure.
		/// </summary>
		private void DownloadRawMimeContentWhenNeeded(
			IEnumerable<Message> messages,
			CancellationToken cancellationToken)
		{
			// Each selected message's MIME content is fetched one after another, blocking per
			// message, and buffered whole into a byte array.
			foreach (var message in messages.Where(ShouldDownloadRawMimeContent))
			{
				using var stream = UserItemRequestBuilder.Messages[message.Id!].Content.GetAsync(cancellationToken: cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
				// A null stream leaves AdditionalData untouched for that message, so the
				// conversion has no raw MIME to use for it.
				if (stream != null)
				{
					using var buffer = new MemoryStream();
					stream.CopyTo(buffer);
					message.AdditionalData["mimecontent"] = buffer.ToArray();
				}
			}
		}

		/// <summary>
		/// Runs three independent steps against the server copy after a conflict: restore the
		/// Message-ID, move it back to the folder, and send a draft.
		/// </summary>
		private async Task UpdateMessage(
			Storage.Application.Folder folder,
			IMailRepositoryItem item,
			Message message,
			CancellationToken cancellationToken)
		{
			// Patched only when the local Message-ID is non-empty, differs from the server's, and
			// the item has a non-empty unique id.
			if (item.Envelope.MessageId?.Id is { Length: > 0 } id &&
				!string.Equals(message.InternetMessageId, id, StringComparison.Ordinal) &&
				item.UniqueId?.Value is string { Length: > 0 } uniqueId)
			{
				var updateMessage = new Message
				{
					InternetMessageId = id,
				};

				await UserItemRequestBuilder.Messages[uniqueId].PatchAsync(updateMessage, cancellationToken: cancellationToken).ConfigureAwait(false);
			}

			// When the server copy sits in a different folder, the message is moved to the local
			// item's folder.
			if (message.ParentFolderId != folder.dataObject.UniqueId.ToString())
			{
				var targetFolder = new Microsoft.Graph.Models.MailFolder
				{
					Id = folder.dataObject.UniqueId.ToString(),
				};

				await UserItemRequestBuilder.Messages[message.Id!].Move.PostAsync(new Microsoft.Graph.Users.Item.Messages.Item.Move.MovePostRequestBody
				{
					DestinationId = targetFolder.Id,
				}, cancellationToken: cancellationToken).ConfigureAwait(false);
			}

			// A message that is a draft on the server but not flagged Draft locally, and that has
			// both an id and a change key, is sent.
			if (message.IsDraft == true &&
				(item.Flags & Storage.MailFlags.Draft) == 0 &&
				item.UniqueId?.Value is string { Length: > 0 } uniqueId2 &&
				item.VersionId?.Value is string { Length: > 0 })
			{
				await UserItemRequestBuilder.Messages[uniqueId2].Send.PostAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
			}
		}
	}
}
