using Microsoft.Graph;
using Microsoft.Graph.Models;
using Message = Microsoft.Graph.Models.Message;
using Microsoft.Graph.Users.Item.MailFolders.Item.Messages;
using Microsoft.Kiota.Abstractions;
using RenriVel.Common;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Accounts;
using RenriVel.Protocols;
using RenriVel.Collections;
using RenriVel.Net;
using RenriVel.Utils.Text;
using System.Collections.Concurrent;
using System.Collections.Immutable;

namespace RenriVel.Protocols.MSGraph {
    internal partial class MSGraphMailItemSynchronizer : MSGraphItemSynchronizer<MailItem, IMailRepositoryItem, Message>, IMailItemSynchronizer {
        /// <summary>
        /// Builds exactly one local mail item per service message, combining the converted headers,
        /// envelope and body with state kept in extended properties.
        /// </summary>
        protected override IEnumerable<MailItem> ConvertFromGraphItem(RenriVel.Storage.Application.Folder folder, Message message) {
            MailHeaderDictionary headers = FromMSGraphMailConversion.ConvertHeaders(message.InternetMessageHeaders);
            MailEnvelope envelope = FromMSGraphMailConversion.ConvertEnvelope(message, headers);
            RenriVel.Mail.IMimePart body = FromMSGraphMailConversion.ConvertStructure(message, headers);
            MailComposer composer = new MailComposer(envelope, headers, body);
            RenriVel.Mail.Classification.MailClassification? inferenceClassification = ConvertInferenceClassification(message, envelope, headers);
            string configurationUID = account.Configuration.ConfigurationUID;
            // If the service sends no received time, this becomes the default DateTime (year 1,
            // UTC) rather than failing.
            DateTime internalDate = message.ReceivedDateTime.GetValueOrDefault().UtcDateTime;
            RenriVel.Storage.Data.UniqueId uniqueId = message.Id; 
            RenriVel.Storage.Data.VersionId? versionId = message.ChangeKey;
            List<string>? keywords = message.Categories;
            RenriVel.Mail.Classification.MailClassification? classification = inferenceClassification;
            // A null preview becomes an empty string. Otherwise the whitespace is compacted with
            // 256 passed as the limit.
            string preview = message.BodyPreview?.ToCharArray().StripExtraWhiteSpaceInPlace(0, message.BodyPreview.Length, 256).ToString() ?? "";
            MailItem item = new MailItem(composer, configurationUID, internalDate, uniqueId, versionId, keywords, classification, preview) {
                IsDraft = message.IsDraft ?? false,
                Flagged = message.Flag?.FlagStatus == FollowupFlagStatus.Flagged,
                IsUnread = message.IsRead != true,
            };
            // Server conversation IDs are used only when the account opts in and the ID is not
            // blank; otherwise the item keeps its local conversation grouping.
            if (this.MSGraphAccount.UseServerConversations && !string.IsNullOrWhiteSpace(message.ConversationId)) {
                item.DataObject.ConversationId = new(message.ConversationId, ConversationKind.Server);
            }
            // Missing properties fall back to 0 and DateTime.MinValue, so an item with no recorded
            // action is passed to SetLastActionExecuted with those values.
            int lastActionExecuted = ExtendedProperty.GetExtendedPropertyValue(message.SingleValueExtendedProperties, lastVerbExecuted, 0);
            DateTime lastActionExecutionTime = ExtendedProperty.GetExtendedPropertyValue(message.SingleValueExtendedProperties, lastVerbExecutionTime, DateTime.MinValue);
            SetLastActionExecuted(item, lastActionExecuted, lastActionExecutionTime);
            item.Notes = ExtendedProperty.GetExtendedPropertyValue<string?>(message.SingleValueExtendedProperties, notesProperty, null);
            item.NotifyWhenReplied = ExtendedProperty.GetExtendedPropertyValue<DateTime?>(message.SingleValueExtendedProperties, watchForReplyNotifyWhenRepliedProperty, null);
            // Only this reminder time is converted to UTC; the replied-notification time above is
            // kept as read.
            item.NotifyWhenNotReplied = ExtendedProperty.GetExtendedPropertyValue<DateTime?>(message.SingleValueExtendedProperties, watchForReplyNotifyWhenNotRepliedProperty, null)?.ToUniversalTime();
            // Snooze is called even when the property is absent, with null.
            item.Snooze(ExtendedProperty.GetExtendedPropertyValue<DateTime?>(message.SingleValueExtendedProperties, this.snoozeProperty, null));
            var pinnedRenewTime = ExtendedProperty.GetExtendedPropertyValue<DateTime?>(message.SingleValueExtendedProperties, this.pinnedRenewTime2Property, null);
            // An item counts as pinned only when a renew time is present and not earlier than
            // PinnedSentinelDate; a missing value means unpinned.
            item.IsPinned = pinnedRenewTime != null && pinnedRenewTime >= PinnedSentinelDate;
            yield return item;
        }

        /// <summary>
        /// Looks up a sent message by its Internet message ID and returns only its id. A null ID
        /// returns null without a request; with several matches the first is taken.
        /// </summary>
        private async Task<Message?> FindSentMessageByMessageId(string? encodedMessageId, CancellationToken cancellationToken) {
            if (encodedMessageId == null)
                return null;
            Microsoft.Graph.Models.MessageCollectionResponse? res = await UserItemRequestBuilder.MailFolders["sentitems"].Messages.GetAsync((requestConfiguration) => {
                requestConfiguration.QueryParameters.Select = new[] { "id" };
                requestConfiguration.QueryParameters.Filter = "InternetMessageId eq '" + encodedMessageId + "'";
            }, cancellationToken);
            return res?.Value?.FirstOrDefault();
        }
    }
}
