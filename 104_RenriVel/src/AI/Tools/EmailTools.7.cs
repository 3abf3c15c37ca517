/*
 * Rewrites the JSON schema nodes generated for the parameters of the `search_email_conversations`
 * tool so the model sees exact enum names and a structured query grammar. The method receives one
 * generated node and a context that describes the type behind it. For four enum types it replaces
 * the node with an upper-case snake-case enum schema, in both scalar and collection form. For
 * `EmailSearchQueryDto` it hands the node and four alternative shapes (`and`, `or`, `not` and a
 * leaf `properties` filter) to `PolymorphicSchema`. Any other node is returned unchanged.
 */
using RenriVel.Attachments;
using RenriVel.IM;
using RenriVel.Import;
using RenriVel.Interop;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.MCP;
using RenriVel.Resources;
using RenriVel.Settings;
using RenriVel.Storage.Query;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using RenriVel.Widget;
using Microsoft.Extensions.AI;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.AI.Tools;

/// <summary>Exposes email operations through AI function calling.</summary>
internal static partial class EmailTools
{
        // The schema for the generated `search_email_conversations` method.
        private static JsonNode TransformSearchEmailConversationsSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
        {
            // The checks are plain `if` statements rather than `else if`, but at most one of them
            // can match a given node. Each one compares against a distinct enum type, and an
            // enum's `JsonTypeInfoKind` is never `Enumerable`, so the order of the blocks does not
            // matter. The second comparison is needed because `SpecialMailFolderType?` is a
            // separate `Type`, `Nullable<SpecialMailFolderType>`. A parameter declared nullable
            // would otherwise fall through with its default generated schema.
            if (context.TypeInfo.Type == typeof(SpecialMailFolderType)
                || context.TypeInfo.Type == typeof(SpecialMailFolderType?))
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, ["NONE", "INBOX", "OUTBOX", "SENT", "TRASH", "DRAFTS", "SPAM", "ARCHIVE", "ALL"]);

            // This block covers collection parameters such as `SpecialMailFolderType[]` or
            // `List<SpecialMailFolderType?>`. It reads `ElementType` only after `Kind` is
            // confirmed to be `Enumerable`, and the property pattern discards a null element type.
            // The name list passed here must stay identical to the scalar list above, so that a
            // single folder value and an array of folders accept the same names.
            if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable
                && context.TypeInfo.ElementType is { } specialMailFolderTypeElementType
                && (specialMailFolderTypeElementType == typeof(SpecialMailFolderType)
                    || specialMailFolderTypeElementType == typeof(SpecialMailFolderType?)))
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, ["NONE", "INBOX", "OUTBOX", "SENT", "TRASH", "DRAFTS", "SPAM", "ARCHIVE", "ALL"]);

            // The classification names must stay in step with the collection form below. They must
            // also match the `enum` array hard-coded in the leaf `category` property further down.
            // That leaf is a hand-built literal and does not pass through this transform.
            if (context.TypeInfo.Type == typeof(MailClassification)
                || context.TypeInfo.Type == typeof(MailClassification?))
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, ["NONE", "PERSONAL", "SOCIAL", "PROMOTIONS", "UPDATES", "FORUMS", "MISSING"]);

            // This block is the collection counterpart of the classification block. It matches
            // when the element type is `MailClassification` or its nullable wrapper, and it passes
            // the same seven names.
            if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable
                && context.TypeInfo.ElementType is { } mailClassificationElementType
                && (mailClassificationElementType == typeof(MailClassification)
                    || mailClassificationElementType == typeof(MailClassification?)))
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, ["NONE", "PERSONAL", "SOCIAL", "PROMOTIONS", "UPDATES", "FORUMS", "MISSING"]);

            // These three importance names are repeated in the leaf `importance` property of the
            // query schema below. A change to one list needs the same change in the other, or the
            // tool parameter and the query filter will advertise different values.
            if (context.TypeInfo.Type == typeof(MailImportance)
                || context.TypeInfo.Type == typeof(MailImportance?))
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, ["LOW", "NORMAL", "HIGH"]);

            // This block is the collection form of the importance transform, matched on element
            // type just like the folder and classification blocks.
            if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable
                && context.TypeInfo.ElementType is { } mailImportanceElementType
                && (mailImportanceElementType == typeof(MailImportance)
                    || mailImportanceElementType == typeof(MailImportance?)))
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, ["LOW", "NORMAL", "HIGH"]);

            // The sort-field list is passed in full, eighteen names, to both the scalar and the
            // collection helper. Adding a sort option therefore means editing both literal arrays.
            if (context.TypeInfo.Type == typeof(ConversationSearchSortBy)
                || context.TypeInfo.Type == typeof(ConversationSearchSortBy?))
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, ["RECEIVED_DATE", "DELIVERED_DATE", "SENT_DATE", "SUBJECT", "SENDERS", "RECIPIENTS", "MESSAGE_COUNT", "IS_FLAGGED", "HAS_ATTACHMENTS", "HAS_SIGNED_MESSAGES", "HAS_ENCRYPTED_MESSAGES", "IS_PINNED", "IS_UNREAD", "IS_SNOOZED", "HAS_MESSAGES_WITH_TRACKING_PIXEL", "HAS_NOTES", "PREVIEW", "CATEGORY"]);

            // This block applies the sort-field names to arrays or lists of
            // `ConversationSearchSortBy`, for example when several sort keys are accepted at once.
            if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable
                && context.TypeInfo.ElementType is { } conversationSearchSortByElementType
                && (conversationSearchSortByElementType == typeof(ConversationSearchSortBy)
                    || conversationSearchSortByElementType == typeof(ConversationSearchSortBy?)))
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, ["RECEIVED_DATE", "DELIVERED_DATE", "SENT_DATE", "SUBJECT", "SENDERS", "RECIPIENTS", "MESSAGE_COUNT", "IS_FLAGGED", "HAS_ATTACHMENTS", "HAS_SIGNED_MESSAGES", "HAS_ENCRYPTED_MESSAGES", "IS_PINNED", "IS_UNREAD", "IS_SNOOZED", "HAS_MESSAGES_WITH_TRACKING_PIXEL", "HAS_NOTES", "PREVIEW", "CATEGORY"]);

            // `SortOrder` is nested inside `SortField`, so it is matched through that qualified
            // type. Only `ASCENDING` and `DESCENDING` are advertised.
            if (context.TypeInfo.Type == typeof(SortField.SortOrder)
                || context.TypeInfo.Type == typeof(SortField.SortOrder?))
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, ["ASCENDING", "DESCENDING"]);

            // This block is the collection form of the sort-order transform, which completes the
            // pairs for all four enum types.
            if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable
                && context.TypeInfo.ElementType is { } sortOrderElementType
                && (sortOrderElementType == typeof(SortField.SortOrder)
                    || sortOrderElementType == typeof(SortField.SortOrder?)))
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, ["ASCENDING", "DESCENDING"]);

            // The query DTO does not get a reflected schema. This branch returns early, so the
            // hand-written grammar below replaces the generated node rather than adding to it.
            // Nested conditions inside `and`, `or` and `not` are declared only as open objects
            // (`additionalProperties` true) that carry `SearchQueryConditionDescription`. The
            // schema therefore never refers to itself. Its depth is unbounded, and the shape of
            // inner conditions is conveyed to the model by description text rather than checked
            // structurally.
            if (context.TypeInfo.Type == typeof(EmailSearchQueryDto))
            {
                // The four alternatives are built in the order `and`, `or`, `not`, then the leaf.
                // The leaf alternative nests a key literally named `properties` inside the JSON
                // Schema `properties` keyword, so
                // `{"properties":{"unread":true,"from_contains":["billing","invoice"]}}` is one
                // leaf condition. Its inner object sets `additionalProperties` false, so a
                // misspelled key such as `subject_contain` does not fit the leaf shape.
                // Array-valued fields like `from_contains` list values that must all appear. Date
                // fields use the `date-time` format, and `category` and `importance` carry their
                // own fixed `enum` arrays.
                return PolymorphicSchema.CreateGeneratedPolymorphicSchema(schema,
                [
                    // "and" schema:
                    new JsonObject
                    {
                        // Each combinator alternative follows the same pattern: one required key,
                        // `additionalProperties` false and, for arrays, `minItems` 1. For example,
                        // `{"and":[{"properties":{"unread":true}},{"not":{"properties":{"flagged":true}}}]}`
                        // fits this shape because it has one key and a two-item array.
                        // `{"and":[]}` fails `minItems`. `{"and":[…],"or":[…]}` fits no combinator
                        // alternative, because each forbids the other's key, and that is how
                        // "exactly one of" is expressed.
                        ["type"] = "object",
                        ["description"] = """
                            Matches when all conditions in the and array match. A complete nested email search condition. Use exactly one of "properties", "and", "or", or "not". "properties" is a leaf filter object evaluated against an individual email; "and" and "or" contain non-empty arrays of complete nested conditions; and "not" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {"or":[{"properties":{"flagged":true}},{"not":{"properties":{"pinned":true}}}]}
                            """,
                        ["properties"] = new JsonObject
                        {
                            ["and"] = new JsonObject
                            {
                                ["type"] = "array",
                                ["items"] = new JsonObject
                                {
                                    ["type"] = "object",
                                    ["description"] = SearchQueryConditionDescription,
                                    ["additionalProperties"] = true
                                },
                                ["description"] = """
                                    A non-empty array of complete nested query conditions that must all match. A complete nested email search condition. Use exactly one of "properties", "and", "or", or "not". "properties" is a leaf filter object evaluated against an individual email; "and" and "or" contain non-empty arrays of complete nested conditions; and "not" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {"or":[{"properties":{"flagged":true}},{"not":{"properties":{"pinned":true}}}]}
                                    """,
                                ["minItems"] = 1
                            }
                        },
                        ["required"] = new JsonArray { "and" },
                        ["additionalProperties"] = false
                    },
                    // "or" schema:
                    new JsonObject
                    {
                        ["type"] = "object",
                        ["description"] = """
                            Matches when at least one condition in the or array matches. A complete nested email search condition. Use exactly one of "properties", "and", "or", or "not". "properties" is a leaf filter object evaluated against an individual email; "and" and "or" contain non-empty arrays of complete nested conditions; and "not" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {"or":[{"properties":{"flagged":true}},{"not":{"properties":{"pinned":true}}}]}
                            """,
                        ["properties"] = new JsonObject
                        {
                            ["or"] = new JsonObject
                            {
                                ["type"] = "array",
                                ["items"] = new JsonObject
                                {
                                    ["type"] = "object",
                                    ["description"] = SearchQueryConditionDescription,
                                    ["additionalProperties"] = true
                                },
                                ["description"] = """
                                    A non-empty array of complete nested query conditions where at least one must match. A complete nested email search condition. Use exactly one of "properties", "and", "or", or "not". "properties" is a leaf filter object evaluated against an individual email; "and" and "or" contain non-empty arrays of complete nested conditions; and "not" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {"or":[{"properties":{"flagged":true}},{"not":{"properties":{"pinned":true}}}]}
                                    """,
                                ["minItems"] = 1
                            }
                        },
                        ["required"] = new JsonArray { "or" },
                        ["additionalProperties"] = false
                    },
                    // "not" schema:
                    new JsonObject
                    {
                        ["type"] = "object",
                        ["description"] = """
                            Matches when the nested query condition does not match. A complete nested email search condition. Use exactly one of "properties", "and", "or", or "not". "properties" is a leaf filter object evaluated against an individual email; "and" and "or" contain non-empty arrays of complete nested conditions; and "not" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {"or":[{"properties":{"flagged":true}},{"not":{"properties":{"pinned":true}}}]}
                            """,
                        ["properties"] = new JsonObject
                        {
                            ["not"] = new JsonObject
                            {
                                ["type"] = "object",
                                ["description"] = SearchQueryConditionDescription,
                                ["additionalProperties"] = true,
                                ["description"] = """
                                    One complete nested query condition that must not match. A complete nested email search condition. Use exactly one of "properties", "and", "or", or "not". "properties" is a leaf filter object evaluated against an individual email; "and" and "or" contain non-empty arrays of complete nested conditions; and "not" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {"or":[{"properties":{"flagged":true}},{"not":{"properties":{"pinned":true}}}]}
                                    """
                            }
                        },
                        ["required"] = new JsonArray { "not" },
                        ["additionalProperties"] = false
                    },
                    // leaf "properties" schema:
                    new JsonObject
                    {
                        ["type"] = "object",
                        ["description"] = "Matches email properties. All specified properties are combined as logical AND conditions.",
                        ["properties"] = new JsonObject
                        {
                            ["properties"] = new JsonObject
                            {
                                ["type"] = "object",
                                ["description"] = "Email properties to match. All specified properties are combined as logical AND conditions.",
                                ["properties"] = new JsonObject
                                {
                                    ["subject_contains"] = new JsonObject
                                    {
                                        ["type"] = "string",
                                        ["description"] = "Matches emails whose subject contains this text."
                                    },
                                    ["body_contains"] = new JsonObject
                                    {
                                        ["type"] = "string",
                                        ["description"] = "Matches emails whose body contains this text."
                                    },
                                    ["from_contains"] = new JsonObject
                                    {
                                        ["type"] = "array",
                                        ["items"] = new JsonObject
                                        {
                                            ["type"] = "string"
                                        },
                                        ["description"] = "Matches emails whose sender contains all of these values - logical AND. If you need logical OR, use a different criteria."
                                    },
                                    ["to_contains"] = new JsonObject
                                    {
                                        ["type"] = "array",
                                        ["items"] = new JsonObject
                                        {
                                            ["type"] = "string"
                                        },
                                        ["description"] = "Matches emails whose To recipients contain all of these values - logical AND. If you need logical OR, use a different criteria."
                                    },
                                    ["cc_contains"] = new JsonObject
                                    {
                                        ["type"] = "array",
                                        ["items"] = new JsonObject
                                        {
                                            ["type"] = "string"
                                        },
                                        ["description"] = "Matches emails whose Cc recipients contain all of these values - logical AND. If you need logical OR, use a different criteria."
                                    },
                                    ["bcc_contains"] = new JsonObject
                                    {
                                        ["type"] = "array",
                                        ["items"] = new JsonObject
                                        {
                                            ["type"] = "string"
                                        },
                                        ["description"] = "Matches emails whose Bcc recipients contain all of these values - logical AND. If you need logical OR, use a different criteria."
                                    },
                                    ["date_from"] = new JsonObject
                                    {
                                        ["type"] = "string",
                                        ["format"] = "date-time",
                                        ["description"] = "Matches emails sent on or after this date."
                                    },
                                    ["date_to"] = new JsonObject
                                    {
                                        ["type"] = "string",
                                        ["format"] = "date-time",
                                        ["description"] = "Matches emails sent on or before this date."
                                    },
                                    ["unread"] = new JsonObject
                                    {
                                        ["type"] = "boolean",
                                        ["description"] = "Filters by unread state when specified."
                                    },
                                    ["flagged"] = new JsonObject
                                    {
                                        ["type"] = "boolean",
                                        ["description"] = "Filters by flagged state when specified."
                                    },
                                    ["pinned"] = new JsonObject
                                    {
                                        ["type"] = "boolean",
                                        ["description"] = "Filters by pinned state when specified."
                                    },
                                    ["tags"] = new JsonObject
                                    {
                                        ["type"] = "array",
                                        ["items"] = new JsonObject
                                        {
                                            ["type"] = "string"
                                        },
                                        ["description"] = "Matches emails that have all of these tags. Tag search is case-sensitive. If empty array is specified only messages without tags are matched."
                                    },
                                    ["category"] = new JsonObject
                                    {
                                        ["type"] = "string",
                                        ["enum"] = new JsonArray { "NONE", "PERSONAL", "SOCIAL", "PROMOTIONS", "UPDATES", "FORUMS", "MISSING" },
                                        ["description"] = "Matches emails that belong to this category. `NONE`: no category; `PERSONAL`: personal messages; `SOCIAL`: social-network messages; `PROMOTIONS`: promotional messages; `UPDATES`: service updates and notifications; `FORUMS`: mailing-list and forum messages; `MISSING`: the message has not been classified yet."
                                    },
                                    ["importance"] = new JsonObject
                                    {
                                        ["type"] = "string",
                                        ["enum"] = new JsonArray { "LOW", "NORMAL", "HIGH" },
                                        ["description"] = "Filters by normalized email importance. `HIGH`, `NORMAL`, or `LOW`. Emails without an Importance header are treated as `NORMAL`. Omit this property to leave importance unfiltered."
                                    },
                                    ["has_attachment"] =  new JsonObject
                                    {
                                        ["type"] = "boolean",
                                        ["description"] = "Filters by presence of attachments when specified."
                                    },
                                    ["attachment_name_contains"] = new JsonObject
                                    {
                                        ["type"] = "string",
                                        ["description"] = "Matches emails that have attachments whose name contains this text."
                                    },
                                    ["attachment_content_contains"] = new JsonObject
                                    {
                                        ["type"] = "string",
                                        ["description"] = "Matches emails that have attachments whose contents contain this text."
                                    },
                                    ["notes_contain"] = new JsonObject
                                    {
                                        ["type"] = "string",
                                        ["description"] = "Matches emails that have notes whose contents contain this text."
                                    }
                                },
                                ["additionalProperties"] = false,
                                ["description"] = "The email properties to match. All specified properties are combined as logical AND conditions."
                            }
                        },
                        ["required"] = new JsonArray { "properties" },
                        ["additionalProperties"] = false,
                    }
                ]);
            }

            // No custom schema.
            return schema;
        }
}
