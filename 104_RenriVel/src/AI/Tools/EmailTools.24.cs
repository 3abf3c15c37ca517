/*
 * Defines the JSON shapes that the email tools read and return. A custom converter reads the
 * abstract search query by scanning the incoming object for exactly one of the keys `and`, `or`,
 * `not` or `properties`. It then deserializes the whole object as the matching concrete query
 * type, using metadata from the supplied options, and calls Validate on the result. The sort
 * parameter classes are input types with a required field and a descending default order. The
 * remaining init-only DTOs carry conversation, message, attachment, folder and folder-status data
 * outward, with Description attributes attaching explanatory text to each type and member.
 */
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Query;

namespace RenriVel.AI.Tools {
    internal static partial class EmailTools {
        /// <summary>
        /// Gives callers the serializer context's Default instance without exposing the context
        /// type itself.
        /// </summary>
        internal static class GeneratedSerializerContexts {
            /// <summary>
            /// Typed as the resolver interface, so callers get only type-metadata lookup, not the
            /// concrete context's members. Each access reads Default again rather than caching it
            /// in a field here.
            /// </summary>
            internal static IJsonTypeInfoResolver Email => EmailToolJsonSerializerContext.Default;
        }

        /// <summary>
        /// Read-only converter for the abstract search query. The whole JSON value is buffered into
        /// a document because the target type depends on which key is present, and a forward-only
        /// reader cannot look ahead and then rewind.
        /// </summary>
        private sealed class EmailSearchQueryJsonConverter : JsonConverter<EmailSearchQueryDto> {
            public override EmailSearchQueryDto Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
                // The document is disposed when Read returns, after every use of root below,
                // including deserialization of the concrete type, has finished.
                using var document = JsonDocument.ParseValue(ref reader);

                var root = document.RootElement;
                // GetShape either throws or returns exactly one of the four lowercase shape names.
                // That is why the switch below needs its default arm only as a guard.
                var shape = GetShape(root);

                // Only the `properties` shape gets extra structural checks here. The other shapes
                // go straight to deserialization and Validate.
                if (shape == "properties") {
                    // Single cannot fail here. GetShape already rejected a second recognized key,
                    // including a case variant such as `Properties` next to `properties`, so
                    // exactly one member matches.
                    var propertiesProperty = root.EnumerateObject().Single(property =>
                        string.Equals(property.Name, "properties", StringComparison.OrdinalIgnoreCase));

                    // A non-object value fails here before deserialization. For example,
                    // `{"properties": []}` or `{"properties": "x"}` both throw.
                    if (propertiesProperty.Value.ValueKind != JsonValueKind.Object) {
                        throw new JsonException("The 'properties' condition must contain one properties object.");
                    }

                    // An empty object fails here. For example, `{"properties": {}}` is rejected
                    // even though it is well-formed JSON.
                    if (!propertiesProperty.Value.EnumerateObject().Any()) {
                        throw new JsonException("The 'properties' condition must contain at least one search property.");
                    }
                }

                // Each arm asks the options for the concrete type's metadata and casts it to the
                // generic form. The options must therefore resolve all four derived types. Because
                // the target is the derived type, its own metadata is used rather than this
                // converter, whose default CanConvert matches only the exact base type.
                EmailSearchQueryDto result = shape switch {
                    "and" => Deserialize(root, (JsonTypeInfo<EmailSearchAndQueryDto>)options.GetTypeInfo(typeof(EmailSearchAndQueryDto))),
                    "or" => Deserialize(root, (JsonTypeInfo<EmailSearchOrQueryDto>)options.GetTypeInfo(typeof(EmailSearchOrQueryDto))),
                    "not" => Deserialize(root, (JsonTypeInfo<EmailSearchNotQueryDto>)options.GetTypeInfo(typeof(EmailSearchNotQueryDto))),
                    "properties" => Deserialize(root, (JsonTypeInfo<EmailSearchPropertiesQueryDto>)options.GetTypeInfo(typeof(EmailSearchPropertiesQueryDto))),
                    _ => throw new JsonException("The email search query shape is not supported.")
                };

                // Validate runs on every query that deserialized successfully, before it reaches
                // the caller. Structural rules not covered above are left to it.
                result.Validate();
                return result;
            }

            /// <summary>
            /// Serializing any EmailSearchQueryDto with options that include this converter throws.
            /// The converter supports only inbound queries.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, EmailSearchQueryDto value, JsonSerializerOptions options) {
                throw new NotSupportedException("Email search query serialization is not supported.");
            }

            /// <summary>
            /// Scans every member of the object and maps known names case-insensitively to a shape;
            /// unknown names are ignored. For example, `{"AND": [...], "limit": 5}` yields "and",
            /// while `{"and": [...], "or": [...]}` throws when it reaches "or".
            /// </summary>
            private static string GetShape(JsonElement element) {
                if (element.ValueKind != JsonValueKind.Object) {
                    throw new JsonException("An email search query must be a JSON object.");
                }

                // Null means no recognized key has been seen yet. A second recognized key is
                // detected by this becoming non-null.
                string shape = null;

                foreach (var item in element.EnumerateObject()) {
                    // Lowercasing first lets `Not`, `NOT` and `not` all map to the same constant
                    // string that Read switches on.
                    var itemShape = item.Name.ToLowerInvariant() switch {
                        "and" => "and",
                        "or" => "or",
                        "not" => "not",
                        "properties" => "properties",
                        _ => null
                    };

                    // Keys other than the four shape names do not affect the shape. Whether they
                    // are accepted is left to the concrete type's deserialization.
                    if (itemShape is null) {
                        continue;
                    }

                    // Any second recognized key, whether a different shape or a case variant of
                    // the same one, makes the query ambiguous and is rejected.
                    if (shape is not null) {
                        throw new JsonException("An email search query must contain exactly one of 'and', 'or', 'not', or 'properties'.");
                    }

                    shape = itemShape;
                }

                // Reached with null only when the object had no recognized key, for example `{}`
                // or `{"limit": 5}`. That case gets the same error message as a duplicate key.
                return shape ?? throw new JsonException("An email search query must contain exactly one of 'and', 'or', 'not', or 'properties'.");
            }

            /// <summary>
            /// The constraint keeps every result assignable to the base query type, so the switch
            /// arms unify without casts. A null result becomes a JsonException naming the target
            /// type, so Read never returns null.
            /// </summary>
            private static T Deserialize<T>(JsonElement element, JsonTypeInfo<T> typeInfo) where T : EmailSearchQueryDto {
                return JsonSerializer.Deserialize(element, typeInfo)
                    ?? throw new JsonException($"Could not deserialize email search query as {typeof(T).Name}.");
            }
        }

        /// <summary>
        /// Input type for email sort criteria. Because Field is a required member, JSON without a
        /// `field` property fails to deserialize. A missing `order` leaves the initializer's value
        /// in place.
        /// </summary>
        [Description("A sort criterion for email search results.")]
        internal sealed class EmailSearchSortParameter {
            /// <summary>
            /// The JSON name is pinned to lowercase `field` regardless of any naming policy on the
            /// options. The enum type limits values to the listed fields.
            /// </summary>
            [Description("The email field to sort by: `ReceivedDate` (shown date, which can include future snoozed messages), `DeliveryDate` (actual receipt date), `SentDate` (which can include future scheduled messages), `OriginationDate`, `Subject`, `From`, `To`, `Importance`, `IsFlagged`, `HasAttachments`, `IsSigned`, `IsEncrypted`, `IsUnread`, `IsPinned`, `Size`, `IsSnoozed`, `HasTrackingPixel`, `HasNotes`, `Preview`, or `Category`. When multiple criteria are provided, criteria are applied in array order.")]
            [JsonPropertyName("field")]
            public required EmailSearchSortBy Field { get; set; }

            /// <summary>
            /// The initializer runs before JSON values are applied, so omitting `order` yields
            /// Descending and an explicit value overrides it.
            /// </summary>
            [Description("The sort direction. Choose `Ascending` or `Descending`. Defaults to `Descending` when omitted.")]
            [JsonPropertyName("order")]
            public SortField.SortOrder Order { get; set; } = SortField.SortOrder.Descending;
        }

        /// <summary>
        /// Same structure and defaults as the email sort parameter, but Field uses the conversation
        /// sort enum, so email-only fields such as Size are not accepted here.
        /// </summary>
        [Description("A sort criterion for conversation search results.")]
        internal sealed class ConversationSearchSortParameter {
            [Description("The conversation field to sort by: `ReceivedDate`, `DeliveredDate`, `SentDate`, `Subject`, `Senders`, `Recipients`, `MessageCount`, `IsFlagged`, `HasAttachments`, `HasSignedMessages`, `HasEncryptedMessages`, `IsPinned`, `IsUnread`, `IsSnoozed`, `HasMessagesWithTrackingPixel`, `HasNotes`, `Preview`, or `Category`. When multiple criteria are provided, criteria are applied in array order.")]
            [JsonPropertyName("field")]
            public required ConversationSearchSortBy Field { get; set; }

            [Description("The sort direction. Choose `Ascending` or `Descending`. Defaults to `Descending` when omitted.")]
            [JsonPropertyName("order")]
            public SortField.SortOrder Order { get; set; } = SortField.SortOrder.Descending;
        }

        /// <summary>
        /// Output record for one conversation. The required members must be assigned by whoever
        /// constructs it, while Tags, Recipients, Senders, Subject, Preview and EmailIds may be
        /// left unset and then serialize as null. Property names have no explicit JSON names, so
        /// their casing follows the options' naming policy.
        /// </summary>
        [Description("The details of a specific conversation, including its messages and their IDs ordered from newest to oldest.")]
        internal class ConversationDataDto {
            [Description("The unique identifier of the conversation.")]
            public required string ConversationId { get; init; }

            /// <summary>
            /// The DTO carries two identifiers with different roles: the Url is only for display
            /// links, and ConversationId is the value that other tools accept.
            /// </summary>
            [Description("An HTTPS URL that opens this conversation in UI. Use it as a clickable link when presenting the conversation to the user; use ConversationId, not this URL, when calling email tools.")]
            public required string Url { get; init; }

            [Description("The unique identifier of the account that contains the conversation.")]
            public required string AccountId { get; init; }

            /// <summary>
            /// The boolean flags from here down are conversation-level aggregates. One qualifying
            /// message is enough to make each of them true.
            /// </summary>
            [Description("Indicates whether the conversation is unread. This means that at least one message in the conversation has not been read.")]
            public required bool IsUnread { get; init; }

            [Description("Indicates whether the conversation is flagged. This means that at least one message in the conversation has been flagged.")]
            public required bool IsFlagged { get; init; }

            [Description("All tags associated with the conversation. This includes union of tags from all messages within the conversation.")]
            public string[] Tags { get; init; }

            [Description("The category of the conversation. `None`: no category; `Personal`: personal messages; `Social`: social-network messages; `Promotions`: promotional messages; `Updates`: service updates and notifications; `Forums`: mailing-list and forum messages; `Missing`: the message has not been classified yet.")]
            public required MailClassification Category { get; init; }

            [Description("The total number of messages in the conversation.")]
            public required int MessageCount { get; init; }

            [Description("Indicates whether the conversation is pinned.")]
            public required bool IsPinned { get; init; }

            /// <summary>
            /// Nullable so that an unsnoozed conversation has no value at all rather than a
            /// sentinel date.
            /// </summary>
            [Description("The date and time until which the conversation is snoozed. Returned only when the conversation is snoozed.")]
            public DateTime? SnoozedUntil { get; init; }

            [Description("Indicates whether any message in the conversation has notes. This means that at least one message in the conversation has notes.")]
            public required bool HasNotes { get; init; }

            [Description("Indicates whether any message in the conversation contains an iMIP invitation. This means that at least one message in the conversation contains an iMIP invitation.")]
            public required bool ContainsImip { get; init; }

            [Description("Indicates whether any message in the conversation has a tracking pixel. This means that at least one message in the conversation has a tracking pixel.")]
            public required bool HasMessageWithTrackingPixel { get; init; }

            [Description("Indicates whether any message in the conversation has attachments. This means that at least one message in the conversation has attachments.")]
            public required bool HasAttachments { get; init; }

            [Description("Indicates whether the conversation contains encrypted messages.")]
            public required bool HasEncryptedMessages { get; init; }

            [Description("Indicates whether the conversation contains signed messages.")]
            public required bool HasSignedMessages { get; init; }

            /// <summary>
            /// Required and non-nullable, so every conversation must be given a concrete date even
            /// when SnoozedUntil is absent.
            /// </summary>
            [Description("The most relevant local date of the conversation.")]
            public required DateTime Date { get; init; }

            [Description("The recipients involved in the conversation, fully encoded as per the RFC 5322 specification. This includes all recipients from all messages within the conversation.")]
            public IEnumerable<string> Recipients { get; init; }

            [Description("The senders involved in the conversation, fully encoded as per the RFC 5322 specification. This includes all senders from all messages within the conversation.")]
            public IEnumerable<string> Senders { get; init; }

            [Description("The subject of the conversation.")]
            public string Subject { get; init; }

            [Description("The preview text of the latest relevant message in the conversation. A short excerpt for showing in a list: it can be cut off, empty, or generated unreliably. Never judge, summarize, or answer questions about the content from it.")]
            public string Preview { get; init; }

            /// <summary>
            /// Ordered newest to oldest, matching the type's own description. When scoped to a
            /// folder, this may list fewer IDs than MessageCount.
            /// </summary>
            [Description("The unique identifiers of the messages in the conversation, ordered from newest to oldest. Optionally scoped to a specific folder.")]
            public IEnumerable<string> EmailIds { get; init; }
        }

        /// <summary>
        /// Output record for one message. Body, header and attachment members are optional and may
        /// be left unset depending on what was requested. The date and flag members are always
        /// required.
        /// </summary>
        [Description("The details of a specific email message, including its body and metadata. Some fields may be ommitted based on the GetEmailData tool's parameters.")]
        internal class EmailDataDto {
            [Description("The unique identifier of the message, including the account that contains it. Use it directly when referencing the email in other tools.")]
            public required string EmailId { get; init; }

            [Description("An HTTPS URL that opens this email message in UI. Use it as a clickable link when presenting the email to the user; use EmailId, not this URL, when calling email tools.")]
            public required string Url { get; init; }

            [Description("The unique identifier of the account that contains the message.")]
            public required string AccountId { get; init; }

            [Description("The unique identifier of the folder that contains the message, as returned by ListEmailFolders. Use it when referencing the folder in other tools.")]
            public string FolderId { get; init; }

            [Description("The unique identifier of the conversation, including the account that contains it. Use it directly when referencing the conversation in other tools.")]
            public string ConversationId { get; init; }

            /// <summary>
            /// ReceivedDate and OriginationDate are both required, so a message must always carry
            /// both timestamps.
            /// </summary>
            [Description("The date and time when the message was received.")]
            public required DateTime ReceivedDate { get; init; }

            [Description("The date and time when the message was created.")]
            public required DateTime OriginationDate { get; init; }

            [Description("The fully encoded mail address of the author, as per the RFC 5322 specification.")]
            public required string From { get; init; }

            [Description("The fully encoded mail address of the sender, as per the RFC 5322 specification.")]
            public required string Sender { get; init; }

            [Description("The fully encoded mail address to which the author of the message suggests that replies be sent, as per the RFC 5322 specification.")]
            public required string ReplyTo { get; init; }

            /// <summary>
            /// The recipient arrays are not required, so any of them may be null instead of empty.
            /// </summary>
            [Description("The fully encoded mail addresses in the To field, as per the RFC 5322 specification.")]
            public string[] To { get; init; }

            [Description("The fully encoded mail addresses in the Cc field, as per the RFC 5322 specification.")]
            public string[] Cc { get; init; }

            [Description("The fully encoded mail addresses in the Bcc field, as per the RFC 5322 specification.")]
            public string[] Bcc { get; init; }

            [Description("The subject of the message.")]
            public required string Subject { get; init; }

            [Description("Indicates whether the email is unread.")]
            public required bool IsUnread { get; init; }

            [Description("Indicates whether the email is flagged.")]
            public required bool IsFlagged { get; init; }

            [Description("Indicates whether the email was forwarded.")]
            public required bool WasForwarded { get; init; }

            /// <summary>
            /// Required but nullable, so the constructor must assign it explicitly even when it is
            /// null. It pairs with WasForwarded, as RepliedToDate pairs with WasRepliedTo.
            /// </summary>
            [Description("Date and time when the email was forwarded.")]
            public required DateTime? ForwardedDate { get; init; }

            [Description("Indicates whether the email was replied to.")]
            public required bool WasRepliedTo { get; init; }

            [Description("Date and time when the email was replied to.")]
            public required DateTime? RepliedToDate { get; init; }

            [Description("Indicates whether the email has attachments.")]
            public required bool HasAttachments { get; init; }

            [Description("Indicates whether the email is a draft.")]
            public required bool IsDraft { get; init; }

            [Description("Indicates whether the email is signed.")]
            public required bool IsSigned { get; init; }

            [Description("Indicates whether the email is encrypted.")]
            public required bool IsEncrypted { get; init; }

            [Description("Indicates whether the email contains an iMIP invitation.")]
            public required bool ContainsImip { get; init; }

            [Description("Indicates whether the email contains a tracking pixel.")]
            public required bool HasTrackingPixel { get; init; }

            [Description("Indicates whether the email is pinned.")]
            public required bool IsPinned { get; init; }

            [Description("The tags associated with the email.")]
            public string[] Tags { get; init; }

            [Description("The category classification of the email. `None`: no category; `Personal`: personal messages; `Social`: social-network messages; `Promotions`: promotional messages; `Updates`: service updates and notifications; `Forums`: mailing-list and forum messages; `Missing`: the message has not been classified yet.")]
            public required MailClassification Category { get; init; }

            /// <summary>
            /// Always one of the normalized values. A message with no Importance header is reported
            /// as Normal rather than left unset.
            /// </summary>
            [Description("The normalized importance of the email. `High`, `Normal`, or `Low`. Emails without an Importance header are reported as `Normal`.")]
            public required MailImportance Importance { get; init; }

            [Description("The preview text of the email body. A short excerpt for showing in a list: it can be cut off, empty, or generated unreliably. Never judge, summarize, or answer questions about the content from it.")]
            public string Preview { get; init; }

            [Description("The notes associated with the email.")]
            public string Notes { get; init; }

            [Description("The date and time until which the email is snoozed. Returned only when the email is snoozed.")]
            public DateTime? SnoozedUntil { get; init; }

            /// <summary>
            /// Uses long rather than int so that sizes above 2 GiB are still representable.
            /// </summary>
            [Description("The size of the email in bytes.")]
            public required long Size { get; init; }

            /// <summary>
            /// Up to three body representations can be present at once. Any of them may be null
            /// when not requested or not available.
            /// </summary>
            [Description("The plain text body of the email.")]
            public string PlainBody { get; init; }

            [Description("The HTML body of the email.")]
            public string HtmlBody { get; init; }

            [Description("The HTML body of the email rendered as plain text.")]
            public string HtmlBodyAsPlaintext { get; init; }

            /// <summary>
            /// Holds only metadata for each attachment; contents must be fetched separately through
            /// the attachment ID.
            /// </summary>
            [Description("The details of the attachments associated with the email. Contents of an attachment must be requested separately through get_attachment tool.")]
            public EmailAttachmentInfoDto[] Attachments { get; init; }

            /// <summary>
            /// A required member that may hold null. The constructor must assign it, and null means
            /// headers were not requested, while an empty dictionary would mean none were found.
            /// </summary>
            [Description("The headers of the email, represented as a dictionary where each key is a case-insensitive header name and each value is an array containing all occurrences of that header. Null when headers were not requested. Values are parsed by zaltaVik and are not a byte-for-byte copy of the original EML header section.")]
            public required Dictionary<string, string[]> Headers { get; init; }
        }

        /// <summary>
        /// Result for one copied message. Both identifiers refer to the destination account, not
        /// the source.
        /// </summary>
        [Description("Self-contained identifiers of the new emails created by the copy operation.")]
        internal class EmailCopyResultDto {
            [Description("The unique identifier of the copied email, including its destination account. Use it directly when referencing the email in other tools.")]
            public required string EmailId { get; init; }

            [Description("The unique identifier of the conversation, including its destination account. Use it directly when referencing the conversation in other tools.")]
            public required string ConversationId { get; init; }
        }

        /// <summary>
        /// Output record for one attachment. It has three different identifiers: AttachmentId for
        /// tools, AttachmentPartName for the position inside the message structure, and ContentId
        /// for references from the body.
        /// </summary>
        [Description("The details of an email attachment.")]
        internal class EmailAttachmentInfoDto {
            [Description("The unique identifier of the attachment. Use it for example when calling the get_attachment tool to request the content.")]
            public required string AttachmentId { get; init; }

            /// <summary>
            /// The Url must be passed on exactly as given. Rebuilding it from AttachmentId is
            /// explicitly ruled out.
            /// </summary>
            [Description("An HTTPS URL that opens this email attchment in UI. Use it as a clickable link when presenting the attachment to the user; use AttachmentId, not this URL, when calling attachment tools. When an attachment result contains a url field, use that exact string verbatim for any user-facing link. Do not reconstruct the URL from AttachmentId, or any other field. Do not omit, normalize, truncate, or alter any characters.")]
            public required string Url { get; init; }

            [Description("The unique identifier of the attachment within the email structure.")]
            public required string AttachmentPartName { get; init; }

            [Description("The name of the attachment.")]
            public required string FileName { get; init; }

            [Description("The MIME type of the attachment.")]
            public required string ContentType { get; init; }

            /// <summary>
            /// Required yet nullable, so the constructor must decide between a byte count and null
            /// when the size is unknown.
            /// </summary>
            [Description("The size of the attachment in bytes. Null when the size is not available.")]
            public required long? Size { get; init; }

            [Description("The unique identifier of the content of inline attachment. This ID can be used in the email's body to reference this attachment.")]
            public required string ContentId { get; init; }

            [Description("Indicates whether the attachment is a linked resource of the email's body.")]
            public required bool IsLinkedResource { get; init; }
        }

        /// <summary>
        /// Output record for one folder. Name and DisplayName may differ and may repeat across
        /// folders, so only FolderId identifies a folder for other tools.
        /// </summary>
        [Description("The listed email folder in a specific account. Its properties are usually immutable and do not need to be listed often - only if folder hierarchy change is expected, like after move, copy, delete or rename operations. Or if any operation with this folder returned not-found error.")]
        internal class EmailFolderDto {
            [Description("The unique identifier of the email folder. Use it when referencing the folder in other tools. Or it will be used in results when referencing folder.")]
            public required string FolderId { get; init; }

            [Description("An HTTPS URL that opens this folder in UI. Use it as a clickable link when presenting the folder to the user; use FolderId, not this URL, when calling folder tools.")]
            public required string Url { get; init; }

            [Description("Actual name of the email folder. Might not be unique. Do not use when referencing the folder in other tools. Some folders special folders can have different DisplayName")]
            public required string Name { get; init; }

            [Description("User friendly name of the email folder, use it when showing folder's name to the user. Can be localized based on user's language settings. Might not be unique. Do not use when referencing the folder in other tools. Some folders special folders can have different name")]
            public required string DisplayName { get; init; }

            /// <summary>
            /// The path starts with a slash, and after that each level is separated by Delimiter,
            /// which can vary between folder hierarchies.
            /// </summary>
            [Description("The full path of the email folder, including all parent folders, separated by slashes.")]
            public required string Path { get; init; }

            /// <summary>
            /// A single char, so each hierarchy uses a one-character separator.
            /// </summary>
            [Description("Folder hierarchy separator in folder's path. With the exception of leading slash, each folder in the path is separated by this character. Different folder hierarchies can have different separators.")]
            public required char Delimiter { get; init; }

            [Description("Indicates whether the folder has any subfolders. Some special subfolders might not be listed.")]
            public required bool HasSubfolders { get; init; }

            /// <summary>
            /// Typically at most one folder per account has type Inbox, and some delegated
            /// subaccounts have none.
            /// </summary>
            [Description("The special type of the folder, if any. `None`: not a special folder; `Inbox`: the main inbox; `Outbox`: the outgoing mail folder; `Sent`: sent messages; `Trash`: deleted messages; `Drafts`: draft messages; `Spam`: junk or spam messages; `Archive`: archived messages; `All`: all messages. Of particular interest are folders of type `Inbox` which represent the main inbox of the account. Each account should have at most only one folder of type `Inbox`. Some delegated subaccounts might not have `Inbox` folder.")]
            public required SpecialMailFolderType SpecialType { get; init; }

            [Description("Indicates whether the folder is read-only and it or any of its contents cannot be modified.")]
            public required bool ReadOnly { get; init; }

            /// <summary>
            /// Null is reserved for no color. A value of 0 is therefore a color, not an absence.
            /// </summary>
            [Description("The user-chosen color of the folder, if any. The color is represented as an integer value in RGB format. Null means no color.")]
            public required int? Color { get; init; }
        }

        /// <summary>
        /// Output record for a folder's changing counts. Unlike the folder record, its values can
        /// go stale as messages arrive or are read.
        /// </summary>
        [Description("The status of the email folder. Its properties can change as the folder's contents change.")]
        internal class EmailFolderStatusDto {
            /// <summary>
            /// The message counts and conversation counts are reported separately.
            /// </summary>
            [Description("The total number of messages in the folder.")]
            public required int NumberOfMessages { get; init; }

            [Description("The number of unread messages in the folder.")]
            public required int NumberOfUnreadMessages { get; init; }

            [Description("The total number of conversations in the folder.")]
            public required int NumberOfConversations { get; init; }

            [Description("The number of unread conversations in the folder.")]
            public required int NumberOfUnreadConversations { get; init; }

            /// <summary>
            /// Required but nullable, so a folder that has never been synchronized reports null
            /// rather than a default date.
            /// </summary>
            [Description("The local date and time when the folder was last synchronized.")]
            public required DateTime? LastSynchronizedAt { get; init; }

            [Description("Indicates whether the folder is currently presented to the user in the UI.")]
            public required bool IsVisible { get; init; }
        }
    }
}
