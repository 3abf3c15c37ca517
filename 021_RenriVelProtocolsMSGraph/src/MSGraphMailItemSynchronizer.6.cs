/*
 * Turns a Microsoft Graph message into the application's mail item during synchronization, and
 * looks up a message in the sent items folder by its Internet message id. ConvertFromGraphItem
 * converts the raw Internet headers first, because the envelope, the MIME structure and the
 * classifier all read that converted dictionary. It then wraps envelope, headers and body in a
 * composer and builds the item from its server id, change key, received time and categories.
 * Outlook extended properties on the message then fill in the reply or forward state, notes, reply
 * watches, snooze and pin state.
 */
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
        protected override IEnumerable<MailItem> ConvertFromGraphItem(RenriVel.Storage.Application.Folder folder, Message message) {
            // Converted before anything else, since ConvertEnvelope, ConvertStructure and
            // ConvertInferenceClassification each take this dictionary.
            MailHeaderDictionary headers = FromMSGraphMailConversion.ConvertHeaders(message.InternetMessageHeaders);
            MailEnvelope envelope = FromMSGraphMailConversion.ConvertEnvelope(message, headers);
            RenriVel.Mail.IMimePart body = FromMSGraphMailConversion.ConvertStructure(message, headers);
            MailComposer composer = new MailComposer(envelope, headers, body);
            RenriVel.Mail.Classification.MailClassification? inferenceClassification = ConvertInferenceClassification(message, envelope, headers);
            string configurationUID = account.Configuration.ConfigurationUID;
            // A message without ReceivedDateTime gets the default DateTimeOffset, so internalDate
            // becomes DateTime.MinValue in UTC.
            DateTime internalDate = message.ReceivedDateTime.GetValueOrDefault().UtcDateTime;
            RenriVel.Storage.Data.UniqueId uniqueId = message.Id; 
            RenriVel.Storage.Data.VersionId? versionId = message.ChangeKey;
            List<string>? keywords = message.Categories;
            // A null classification is stored as Missing. Below, a null IsRead counts as unread,
            // and only a Flagged follow-up status marks the item as flagged.
            RenriVel.Mail.Classification.MailClassification? classification = inferenceClassification;
            // The stored mail keeps no preview and IsDraft follows the folder, so neither is taken from the message.
            MailItem item = new MailItem(composer, configurationUID, internalDate, uniqueId, versionId, keywords, classification ?? RenriVel.Mail.Classification.MailClassification.Missing) {
                Flagged = message.Flag?.FlagStatus == FollowupFlagStatus.Flagged,
                IsUnread = message.IsRead != true,
            };
            // The server conversation id is used only when the account opts in and the id is not
            // blank. Otherwise the item keeps whatever conversation the constructor gave it.
            if (this.MSGraphAccount.UseServerConversations && !string.IsNullOrWhiteSpace(message.ConversationId)) {
                item.DataObject.ConversationId = new(message.ConversationId, ConversationKind.Server);
            }
            // Missing properties fall back to 0 and DateTime.MinValue. 0 matches no case in
            // SetLastActionExecuted, so the item's flags and dates stay untouched.
            int lastActionExecuted = ExtendedProperty.GetExtendedPropertyValue(message.SingleValueExtendedProperties, lastVerbExecuted, 0);
            DateTime lastActionExecutionTime = ExtendedProperty.GetExtendedPropertyValue(message.SingleValueExtendedProperties, lastVerbExecutionTime, DateTime.MinValue);
            SetLastActionExecuted(item, lastActionExecuted, lastActionExecutionTime);
            item.Notes = ExtendedProperty.GetExtendedPropertyValue<string?>(message.SingleValueExtendedProperties, notesProperty, null);
            item.NotifyWhenReplied = ExtendedProperty.GetExtendedPropertyValue<DateTime?>(message.SingleValueExtendedProperties, watchForReplyNotifyWhenRepliedProperty, null);
            // Only this watch time is converted to UTC; NotifyWhenReplied is stored as read.
            item.NotifyWhenNotReplied = ExtendedProperty.GetExtendedPropertyValue<DateTime?>(message.SingleValueExtendedProperties, watchForReplyNotifyWhenNotRepliedProperty, null)?.ToUniversalTime();
            // The snooze time goes through Snooze rather than being assigned, and may be null.
            item.Snooze(ExtendedProperty.GetExtendedPropertyValue<DateTime?>(message.SingleValueExtendedProperties, this.snoozeProperty, null));
            var pinnedRenewTime = ExtendedProperty.GetExtendedPropertyValue<DateTime?>(message.SingleValueExtendedProperties, this.pinnedRenewTime2Property, null);
            // Pinned only when the renew time is present and not earlier than PinnedSentinelDate.
            // An absent or earlier value unpins the item.
            item.IsPinned = pinnedRenewTime != null && pinnedRenewTime >= PinnedSentinelDate;
            // Each Graph message yields exactly one item.
            yield return item;
        }

        /// <summary>
        /// The classification of a received message: Graph's "focused" mail is personal, the rest is sorted by the
        /// account's classifier. Null (classified later) when the account has no classifier.
        /// </summary>
        private RenriVel.Mail.Classification.MailClassification? ConvertInferenceClassification(Message message, MailEnvelope envelope, MailHeaderDictionary headers) {
            // This check comes first, so even a Focused message yields null when the account has
            // no classifier.
            if (MailClassifier == null)
                return null;
            if (message.InferenceClassification == InferenceClassificationType.Focused)
                return RenriVel.Mail.Classification.MailClassification.Personal;
            // A null IsDraft is passed to the classifier as false.
            return MailClassifier.Classify(envelope, headers, message.IsDraft == true);
        }

        /// <summary>
        /// Takes the last verb Outlook recorded on the message (PR_LAST_VERB_EXECUTED: 102 reply, 103 reply to all,
        /// 104 forward) with its time into the item's reply or forward state; other verbs change nothing.
        /// </summary>
        private static void SetLastActionExecuted(MailItem item, int lastActionExecuted, DateTime lastActionExecutionTime) {
            // For example, 103 with a time T adds AnsweredAll and sets ReplyDate to T, while 104
            // adds Forwarded and sets ForwardDate to T.
            switch (lastActionExecuted) {
                case 102:
                case 103:
                    item.Flags |= RenriVel.Storage.MailFlags.AnsweredAll;
                    item.ReplyDate = lastActionExecutionTime;
                    break;
                case 104:
                    item.Flags |= RenriVel.Storage.MailFlags.Forwarded;
                    item.ForwardDate = lastActionExecutionTime;
                    break;
            }
        }

        /// <summary>
        /// Returns null without any request when the id is null. Otherwise it returns the first
        /// match, with only its Id fetched, or null when nothing matches.
        /// </summary>
        private async Task<Message?> FindSentMessageByMessageId(string? encodedMessageId, CancellationToken cancellationToken) {
            if (encodedMessageId == null)
                return null;
            Microsoft.Graph.Models.MessageCollectionResponse? res = await UserItemRequestBuilder.MailFolders["sentitems"].Messages.GetAsync((requestConfiguration) => {
                requestConfiguration.QueryParameters.Select = new[] { "id" };
                // The given value is inserted as-is between single quotes in the OData filter.
                requestConfiguration.QueryParameters.Filter = "InternetMessageId eq '" + encodedMessageId + "'";
            }, cancellationToken);
            return res?.Value?.FirstOrDefault();
        }
    }
}
