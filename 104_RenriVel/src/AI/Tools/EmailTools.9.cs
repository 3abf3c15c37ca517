/*
 * Rewrites the JSON schema nodes produced for the email search tool's parameters, so a language
 * model sees explicit string choices and a structured query shape instead of the default generated
 * schema. Its signature fits the per-node schema transform callback used by
 * Microsoft.Extensions.AI, which hands it one node at a time along with that node's type
 * information. Node types for four enums and the nested SortField.SortOrder enum get their string
 * values passed to CustomParameterBinding helpers, whether the node is the enum itself, its
 * nullable form or a collection of either. A node for EmailSearchQueryDto is replaced with a
 * four-way polymorphic schema built from nested JsonObject literals. Every other node is returned
 * as it came in.
 */
using System.IO.Compression;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Filters;
using RenriVel.MCP;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Query;
using RenriVel.Streams;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using ModelContextProtocol.Server;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Contact;

namespace RenriVel.AI.Tools
{
    internal static partial class EmailTools
    {
        /// <summary>
        /// Takes the schema node for one type and returns that node, a version rewritten by a
        /// CustomParameterBinding helper, or a new polymorphic schema. The checks are separate if
        /// statements rather than an else-if chain, so each one is tested against the current
        /// schema value. Any rewrite made by an earlier branch is passed on to later helpers and is
        /// part of the return value.
        /// </summary>
        private static JsonNode TransformSearchEmailsSchemaNode(
            AIJsonSchemaCreateContext context,
            JsonNode schema)
        {
            // For an enum, typeof(T?) is Nullable<T>, which is a different Type from T. Both must
            // be listed, or an optional parameter of this enum would keep its default generated
            // schema while a required one was rewritten.
            if (context.TypeInfo.Type == typeof(SpecialMailFolderType) ||
                context.TypeInfo.Type == typeof(SpecialMailFolderType?))
            {
                // The allowed strings are written out here by hand rather than read from the enum.
                // An enum member added later is only offered to the model if its literal is also
                // added here and in the matching collection branch below.
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(
                    schema,
                    JsonValue.Create("NONE"),
                    JsonValue.Create("INBOX"),
                    JsonValue.Create("OUTBOX"),
                    JsonValue.Create("SENT"),
                    JsonValue.Create("TRASH"),
                    JsonValue.Create("DRAFTS"),
                    JsonValue.Create("SPAM"),
                    JsonValue.Create("ARCHIVE"),
                    JsonValue.Create("ALL"));
            }

            // Collection nodes are handled separately. For those, TypeInfo.Type is the collection
            // type and never equals the enum itself, so only ElementType identifies an array or
            // list of SpecialMailFolderType. The Collection variant of the helper is used because
            // the enum values belong to the array's items rather than to the node itself.
            if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable)
            {
                // Both the plain and nullable element types are accepted, so a list of
                // SpecialMailFolderType and a list of SpecialMailFolderType? get the same set of
                // strings.
                if (context.TypeInfo.ElementType == typeof(SpecialMailFolderType) ||
                    context.TypeInfo.ElementType == typeof(SpecialMailFolderType?))
                {
                    // This list must stay identical to the single-value list above, or a folder
                    // accepted as one parameter would be refused when given in a collection.
                    schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
                        schema,
                        JsonValue.Create("NONE"),
                        JsonValue.Create("INBOX"),
                        JsonValue.Create("OUTBOX"),
                        JsonValue.Create("SENT"),
                        JsonValue.Create("TRASH"),
                        JsonValue.Create("DRAFTS"),
                        JsonValue.Create("SPAM"),
                        JsonValue.Create("ARCHIVE"),
                        JsonValue.Create("ALL"));
                }
            }

            // These seven classification strings are repeated as the category enum inside the
            // properties branch of the query schema below. Changing one list without the other
            // would make the two places offer different values.
            if (context.TypeInfo.Type == typeof(MailClassification) ||
                context.TypeInfo.Type == typeof(MailClassification?))
            {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(
                    schema,
                    JsonValue.Create("NONE"),
                    JsonValue.Create("PERSONAL"),
                    JsonValue.Create("SOCIAL"),
                    JsonValue.Create("PROMOTIONS"),
                    JsonValue.Create("UPDATES"),
                    JsonValue.Create("FORUMS"),
                    JsonValue.Create("MISSING"));
            }

            // Same element-type check as the folder collection branch, applied to collections of
            // MailClassification.
            if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable)
            {
                if (context.TypeInfo.ElementType == typeof(MailClassification) ||
                    context.TypeInfo.ElementType == typeof(MailClassification?))
                {
                    schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
                        schema,
                        JsonValue.Create("NONE"),
                        JsonValue.Create("PERSONAL"),
                        JsonValue.Create("SOCIAL"),
                        JsonValue.Create("PROMOTIONS"),
                        JsonValue.Create("UPDATES"),
                        JsonValue.Create("FORUMS"),
                        JsonValue.Create("MISSING"));
                }
            }

            // Importance offers three values. The same three literals appear again as the
            // importance enum in the query schema's properties branch.
            if (context.TypeInfo.Type == typeof(MailImportance) ||
                context.TypeInfo.Type == typeof(MailImportance?))
            {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(
                    schema,
                    JsonValue.Create("LOW"),
                    JsonValue.Create("NORMAL"),
                    JsonValue.Create("HIGH"));
            }

            // Collections of MailImportance or MailImportance? get the same three strings through
            // the collection helper.
            if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable)
            {
                if (context.TypeInfo.ElementType == typeof(MailImportance) ||
                    context.TypeInfo.ElementType == typeof(MailImportance?))
                {
                    schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
                        schema,
                        JsonValue.Create("LOW"),
                        JsonValue.Create("NORMAL"),
                        JsonValue.Create("HIGH"));
                }
            }

            // The sort-by list holds twenty literals, and this branch and its collection
            // counterpart below must carry the same twenty in the same spelling. These are sort
            // keys only; several have no matching filter property in the query schema.
            if (context.TypeInfo.Type == typeof(EmailSearchSortBy) ||
                context.TypeInfo.Type == typeof(EmailSearchSortBy?))
            {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(
                    schema,
                    JsonValue.Create("RECEIVED_DATE"),
                    JsonValue.Create("DELIVERY_DATE"),
                    JsonValue.Create("SENT_DATE"),
                    JsonValue.Create("ORIGINATION_DATE"),
                    JsonValue.Create("SUBJECT"),
                    JsonValue.Create("FROM"),
                    JsonValue.Create("TO"),
                    JsonValue.Create("IMPORTANCE"),
                    JsonValue.Create("IS_FLAGGED"),
                    JsonValue.Create("HAS_ATTACHMENTS"),
                    JsonValue.Create("IS_SIGNED"),
                    JsonValue.Create("IS_ENCRYPTED"),
                    JsonValue.Create("IS_UNREAD"),
                    JsonValue.Create("IS_PINNED"),
                    JsonValue.Create("SIZE"),
                    JsonValue.Create("IS_SNOOZED"),
                    JsonValue.Create("HAS_TRACKING_PIXEL"),
                    JsonValue.Create("HAS_NOTES"),
                    JsonValue.Create("PREVIEW"),
                    JsonValue.Create("CATEGORY"));
            }

            // Covers collections of EmailSearchSortBy, for example a list of sort keys to apply in
            // turn.
            if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable)
            {
                if (context.TypeInfo.ElementType == typeof(EmailSearchSortBy) ||
                    context.TypeInfo.ElementType == typeof(EmailSearchSortBy?))
                {
                    schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
                        schema,
                        JsonValue.Create("RECEIVED_DATE"),
                        JsonValue.Create("DELIVERY_DATE"),
                        JsonValue.Create("SENT_DATE"),
                        JsonValue.Create("ORIGINATION_DATE"),
                        JsonValue.Create("SUBJECT"),
                        JsonValue.Create("FROM"),
                        JsonValue.Create("TO"),
                        JsonValue.Create("IMPORTANCE"),
                        JsonValue.Create("IS_FLAGGED"),
                        JsonValue.Create("HAS_ATTACHMENTS"),
                        JsonValue.Create("IS_SIGNED"),
                        JsonValue.Create("IS_ENCRYPTED"),
                        JsonValue.Create("IS_UNREAD"),
                        JsonValue.Create("IS_PINNED"),
                        JsonValue.Create("SIZE"),
                        JsonValue.Create("IS_SNOOZED"),
                        JsonValue.Create("HAS_TRACKING_PIXEL"),
                        JsonValue.Create("HAS_NOTES"),
                        JsonValue.Create("PREVIEW"),
                        JsonValue.Create("CATEGORY"));
                }
            }

            // SortOrder is nested inside SortField, so the match uses the nested type and its
            // Nullable form. It offers just ASCENDING and DESCENDING.
            if (context.TypeInfo.Type == typeof(SortField.SortOrder) ||
                context.TypeInfo.Type == typeof(SortField.SortOrder?))
            {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(
                    schema,
                    JsonValue.Create("ASCENDING"),
                    JsonValue.Create("DESCENDING"));
            }

            // Covers collections of SortField.SortOrder through the collection helper, using the
            // same two strings.
            if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable)
            {
                if (context.TypeInfo.ElementType == typeof(SortField.SortOrder) ||
                    context.TypeInfo.ElementType == typeof(SortField.SortOrder?))
                {
                    schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
                        schema,
                        JsonValue.Create("ASCENDING"),
                        JsonValue.Create("DESCENDING"));
                }
            }

            // Only this exact type is matched. A collection of EmailSearchQueryDto or any other
            // type does not reach the polymorphic branch and keeps whatever schema it had.
            if (context.TypeInfo.Type == typeof(EmailSearchQueryDto))
            {
                // Four alternatives are passed: and, or, not and properties. Each one requires its
                // single key and sets additionalProperties to false, so an object with exactly one
                // of those keys picks its branch. Nested conditions are typed only as an open
                // object, so the schema itself does not recurse, and their shape is conveyed
                // through SearchQueryConditionDescription. minItems 1 rejects an empty and or or
                // list. For example,
                // {"and":[{"properties":{"unread":true}},{"not":{"properties":{"flagged":true}}}]}
                // selects unread emails that are not flagged.
                return PolymorphicSchema.CreateGeneratedPolymorphicSchema(
                    schema,
                    new JsonObject
                    {
                        ["type"] = "object",
                        ["description"] = "Matches when all conditions in the and array match. " + SearchQueryConditionDescription,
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
                                ["description"] = "A non-empty array of complete nested query conditions that must all match. " + SearchQueryConditionDescription,
                                ["minItems"] = 1
                            }
                        },
                        ["required"] = new JsonArray("and"),
                        ["additionalProperties"] = false
                    },
                    new JsonObject
                    {
                        ["type"] = "object",
                        ["description"] = "Matches when at least one condition in the or array matches. " + SearchQueryConditionDescription,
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
                                ["description"] = "A non-empty array of complete nested query conditions where at least one must match. " + SearchQueryConditionDescription,
                                ["minItems"] = 1
                            }
                        },
                        ["required"] = new JsonArray("or"),
                        ["additionalProperties"] = false
                    },
                    new JsonObject
                    {
                        ["type"] = "object",
                        ["description"] = "Matches when the nested query condition does not match. " + SearchQueryConditionDescription,
                        ["properties"] = new JsonObject
                        {
                            ["not"] = new JsonObject
                            {
                                ["type"] = "object",
                                ["description"] = SearchQueryConditionDescription,
                                ["additionalProperties"] = true,
                                ["description"] = "One complete nested query condition that must not match. " + SearchQueryConditionDescription
                            }
                        },
                        ["required"] = new JsonArray("not"),
                        ["additionalProperties"] = false
                    },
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
                                    ["subject_contains"] = new JsonObject { ["type"] = "string", ["description"] = "Matches emails whose subject contains this text." },
                                    ["body_contains"] = new JsonObject { ["type"] = "string", ["description"] = "Matches emails whose body contains this text." },
                                    ["from_contains"] = new JsonObject { ["type"] = "array", ["items"] = new JsonObject { ["type"] = "string" }, ["description"] = "Matches emails whose sender contains all of these values - logical AND. If you need logical OR, use a different criteria." },
                                    ["to_contains"] = new JsonObject { ["type"] = "array", ["items"] = new JsonObject { ["type"] = "string" }, ["description"] = "Matches emails whose To recipients contain all of these values - logical AND. If you need logical OR, use a different criteria." },
                                    ["cc_contains"] = new JsonObject { ["type"] = "array", ["items"] = new JsonObject { ["type"] = "string" }, ["description"] = "Matches emails whose Cc recipients contain all of these values - logical AND. If you need logical OR, use a different criteria." },
                                    ["bcc_contains"] = new JsonObject { ["type"] = "array", ["items"] = new JsonObject { ["type"] = "string" }, ["description"] = "Matches emails whose Bcc recipients contain all of these values - logical AND. If you need logical OR, use a different criteria." },
                                    ["date_from"] = new JsonObject { ["type"] = "string", ["format"] = "date-time", ["description"] = "Matches emails sent on or after this date." },
                                    ["date_to"] = new JsonObject { ["type"] = "string", ["format"] = "date-time", ["description"] = "Matches emails sent on or before this date." },
                                    ["unread"] = new JsonObject { ["type"] = "boolean", ["description"] = "Filters by unread state when specified." },
                                    ["flagged"] = new JsonObject { ["type"] = "boolean", ["description"] = "Filters by flagged state when specified." },
                                    ["pinned"] = new JsonObject { ["type"] = "boolean", ["description"] = "Filters by pinned state when specified." },
                                    ["tags"] = new JsonObject { ["type"] = "array", ["items"] = new JsonObject { ["type"] = "string" }, ["description"] = "Matches emails that have all of these tags. Tag search is case-sensitive. If empty array is specified only messages without tags are matched." },
                                    ["category"] = new JsonObject
                                    {
                                        ["type"] = "string",
                                        ["enum"] = new JsonArray("NONE", "PERSONAL", "SOCIAL", "PROMOTIONS", "UPDATES", "FORUMS", "MISSING"),
                                        ["description"] = "Matches emails that belong to this category. `NONE`: no category; `PERSONAL`: personal messages; `SOCIAL`: social-network messages; `PROMOTIONS`: promotional messages; `UPDATES`: service updates and notifications; `FORUMS`: mailing-list and forum messages; `MISSING`: the message has not been classified yet."
                                    },
                                    ["importance"] = new JsonObject
                                    {
                                        ["type"] = "string",
                                        ["enum"] = new JsonArray("LOW", "NORMAL", "HIGH"),
                                        ["description"] = "Filters by normalized email importance. `HIGH`, `NORMAL`, or `LOW`. Emails without an Importance header are treated as `NORMAL`. Omit this property to leave importance unfiltered."
                                    },
                                    ["has_attachment"] = new JsonObject { ["type"] = "boolean", ["description"] = "Filters by presence of attachments when specified." },
                                    ["attachment_name_contains"] = new JsonObject { ["type"] = "string", ["description"] = "Matches emails that have attachments whose name contains this text." },
                                    ["attachment_content_contains"] = new JsonObject { ["type"] = "string", ["description"] = "Matches emails that have attachments whose contents contain this text." },
                                    ["notes_contain"] = new JsonObject { ["type"] = "string", ["description"] = "Matches emails that have notes whose contents contain this text." }
                                },
                                ["additionalProperties"] = false,
                                ["description"] = "The email properties to match. All specified properties are combined as logical AND conditions."
                            }
                        },
                        ["required"] = new JsonArray("properties"),
                        ["additionalProperties"] = false
                    });
            }

            // This is reached by every node except EmailSearchQueryDto. A node changed by an enum
            // branch comes back in its rewritten form, and any other node comes back untouched.
            return schema;
        }
    }
}
