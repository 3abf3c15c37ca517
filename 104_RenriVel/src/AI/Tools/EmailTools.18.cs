/*
 * Rewrites the JSON schema nodes generated for the email search tool's parameters, one node at a
 * time. A single method takes the creation context and the node built so far, and returns the node
 * to use instead. For three enum types and a sort-order enum, it replaces the generated enum
 * schema with a fixed list of upper-case string values; it does the same for collections of these
 * types. For the search query DTO, it keeps the generated node and pairs it with four hand-written
 * object variants. The `if` checks run in order, so each rewrite is applied to the node as left by
 * the earlier checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Text.Json.Schema;
using RenriVel.Abstractions;
using RenriVel.Accounts;
using RenriVel.QuickActions;
using RenriVel.Contact;
using static RenriVel.Extensions;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Resources;
using RenriVel.Security;
using RenriVel.Storage.Query;
using RenriVel.Utils.Text;
using Microsoft.Extensions.AI;
using ModelContextProtocol.Server;
using RenriVel.AI;
using RenriVel.MCP;

using static RenriVel.AI.Tools.CustomParameterBinding;

namespace RenriVel.AI.Tools;

internal static partial class EmailTools
{
    /// <summary>
    /// The parameter and return types match the `TransformSchemaNode` callback shape in
    /// Microsoft.Extensions.AI, which is called once for each schema node. If no check matches, the
    /// incoming node is returned unchanged. Each check compares `context.TypeInfo` against a
    /// concrete type, so a node for a type not listed here passes straight through.
    /// </summary>
    private static JsonNode TransformMcpSearchEmailsInConversationSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        // Both the plain enum and `Nullable<MailClassification>` are tested, so an optional
        // parameter of this type gets the same string values as a required one.
        if (context.TypeInfo.Type == typeof(RenriVel.Mail.Classification.MailClassification)
            || context.TypeInfo.Type == typeof(RenriVel.Mail.Classification.MailClassification?))
        {
            // The seven values are passed to a shared helper, and its result replaces `schema`.
            // The helper is given no type information, so the order and spelling of this list are
            // all that reach the schema. Adding a member to the enum needs a matching value here
            // and in the collection branch below.
            schema = TransformGeneratedSnakeCaseEnumSchemaNode(
                schema,
                JsonValue.Create("NONE"),
                JsonValue.Create("PERSONAL"),
                JsonValue.Create("SOCIAL"),
                JsonValue.Create("PROMOTIONS"),
                JsonValue.Create("UPDATES"),
                JsonValue.Create("FORUMS"),
                JsonValue.Create("MISSING"));
        }

        // `Type` for a list of classifications is the collection type, not the enum, so the check
        // above would miss it. This check uses `Kind == Enumerable` and `ElementType` to catch
        // arrays and lists whose items are the enum or its nullable form.
        if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable
            && (context.TypeInfo.ElementType == typeof(RenriVel.Mail.Classification.MailClassification)
                || context.TypeInfo.ElementType == typeof(RenriVel.Mail.Classification.MailClassification?)))
        {
            // The collection helper receives the same seven values as the single-value branch.
            // Keeping both lists identical means a single value and an array of values accept the
            // same strings.
            schema = TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
                schema,
                JsonValue.Create("NONE"),
                JsonValue.Create("PERSONAL"),
                JsonValue.Create("SOCIAL"),
                JsonValue.Create("PROMOTIONS"),
                JsonValue.Create("UPDATES"),
                JsonValue.Create("FORUMS"),
                JsonValue.Create("MISSING"));
        }

        // Importance is handled separately from classification, with its own nullable check. A
        // node is never both types, so at most one of these single-value branches can rewrite it.
        if (context.TypeInfo.Type == typeof(RenriVel.Mail.MailImportance)
            || context.TypeInfo.Type == typeof(RenriVel.Mail.MailImportance?))
        {
            // Only three values are allowed here. Any change to this list must also be made in the
            // collection branch below and in the `importance` property of the leaf query variant,
            // which repeats these strings.
            schema = TransformGeneratedSnakeCaseEnumSchemaNode(
                schema,
                JsonValue.Create("LOW"),
                JsonValue.Create("NORMAL"),
                JsonValue.Create("HIGH"));
        }

        // This catches arrays or lists of importance values, including nullable elements, which
        // the `Type` comparison above does not match.
        if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable
            && (context.TypeInfo.ElementType == typeof(RenriVel.Mail.MailImportance)
                || context.TypeInfo.ElementType == typeof(RenriVel.Mail.MailImportance?)))
        {
            // These are the same three strings as the single-value importance branch, passed to
            // the collection helper so each array item is limited to them.
            schema = TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
                schema,
                JsonValue.Create("LOW"),
                JsonValue.Create("NORMAL"),
                JsonValue.Create("HIGH"));
        }

        // The sort-by enum is nested in `EmailTools`. Its nullable form is checked too, so a sort
        // field left optional in the tool signature still gets the fixed value list.
        if (context.TypeInfo.Type == typeof(EmailTools.EmailSearchSortBy)
            || context.TypeInfo.Type == typeof(EmailTools.EmailSearchSortBy?))
        {
            // Twenty sort keys are listed. Each maps one enum member to the string a caller must
            // send. Reordering this list changes only the order shown in the schema, not which
            // values are allowed.
            schema = TransformGeneratedSnakeCaseEnumSchemaNode(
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

        // This covers a list of sort keys, which the `Type` check above does not match because the
        // list type differs from the enum.
        if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable
            && (context.TypeInfo.ElementType == typeof(EmailTools.EmailSearchSortBy)
                || context.TypeInfo.ElementType == typeof(EmailTools.EmailSearchSortBy?)))
        {
            // This list must stay in step with the single-value sort-by list above. Otherwise an
            // array of sort keys would accept different strings than a single key.
            schema = TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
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

        // The sort-order enum is nested inside `SortField` in the storage query namespace. It gets
        // the same single-value and collection handling as the enums above.
        if (context.TypeInfo.Type == typeof(RenriVel.Storage.Query.SortField.SortOrder)
            || context.TypeInfo.Type == typeof(RenriVel.Storage.Query.SortField.SortOrder?))
        {
            // There are only two values. A caller sending anything else fails validation against
            // the rewritten schema.
            schema = TransformGeneratedSnakeCaseEnumSchemaNode(
                schema,
                JsonValue.Create("ASCENDING"),
                JsonValue.Create("DESCENDING"));
        }

        // Arrays or lists of sort orders match here by element type, as with the other enums.
        if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable
            && (context.TypeInfo.ElementType == typeof(RenriVel.Storage.Query.SortField.SortOrder)
                || context.TypeInfo.ElementType == typeof(RenriVel.Storage.Query.SortField.SortOrder?)))
        {
            // These are the same two values as the single-value branch, applied to each item of
            // the collection.
            schema = TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
                schema,
                JsonValue.Create("ASCENDING"),
                JsonValue.Create("DESCENDING"));
        }

        // The DTO itself is matched only by its exact type. A collection of DTOs is not handled
        // here, so such a node would keep its generated schema.
        if (context.TypeInfo.Type == typeof(EmailTools.EmailSearchQueryDto))
        {
            // The node as generated so far is kept under a separate name so the original can be
            // handed to the polymorphic builder alongside the variants, after `schema` is
            // reassigned.
            var polymorphicSchema = schema;
            // There are four variants: `and`, `or`, `not`, and a leaf that matches email
            // properties. Each variant has exactly one required key and sets
            // `additionalProperties` to false, so an object with two of these keys, for example
            // both `and` and `or`, fits none of them.
            var variantSchemas = new JsonNode[]
            {
                new JsonObject
                {
                    // In the `and` and `or` variants, nested items are typed only as open objects
                    // with `additionalProperties` true, and their structure is given in the
                    // description text rather than a recursive reference. `minItems` of 1 makes an
                    // empty array fail validation. For example, `{"and": []}` is rejected, while
                    // `{"and": [{"properties": {"unread": true}}]}` is accepted. In the leaf
                    // variant, no inner property is required, so `{"properties": {}}` passes the
                    // schema. Its `category` and `importance` enums repeat the value lists used
                    // above.
                    ["type"] = JsonValue.Create("object"),
                    ["description"] = JsonValue.Create("Matches when all conditions in the and array match. " + SearchQueryConditionDescription),
                    ["properties"] = new JsonObject
                    {
                        ["and"] = new JsonObject
                        {
                            ["type"] = JsonValue.Create("array"),
                            ["items"] = new JsonObject
                            {
                                ["type"] = JsonValue.Create("object"),
                                ["description"] = JsonValue.Create(SearchQueryConditionDescription),
                                ["additionalProperties"] = JsonValue.Create(true)
                            },
                            ["description"] = JsonValue.Create("A non-empty array of complete nested query conditions that must all match. " + SearchQueryConditionDescription),
                            ["minItems"] = JsonValue.Create(1)
                        }
                    },
                    ["required"] = new JsonArray(JsonValue.Create("and")),
                    ["additionalProperties"] = JsonValue.Create(false)
                },
                new JsonObject
                {
                    ["type"] = JsonValue.Create("object"),
                    ["description"] = JsonValue.Create("Matches when at least one condition in the or array matches. " + SearchQueryConditionDescription),
                    ["properties"] = new JsonObject
                    {
                        ["or"] = new JsonObject
                        {
                            ["type"] = JsonValue.Create("array"),
                            ["items"] = new JsonObject
                            {
                                ["type"] = JsonValue.Create("object"),
                                ["description"] = JsonValue.Create(SearchQueryConditionDescription),
                                ["additionalProperties"] = JsonValue.Create(true)
                            },
                            ["description"] = JsonValue.Create("A non-empty array of complete nested query conditions where at least one must match. " + SearchQueryConditionDescription),
                            ["minItems"] = JsonValue.Create(1)
                        }
                    },
                    ["required"] = new JsonArray(JsonValue.Create("or")),
                    ["additionalProperties"] = JsonValue.Create(false)
                },
                new JsonObject
                {
                    ["type"] = JsonValue.Create("object"),
                    ["description"] = JsonValue.Create("Matches when the nested query condition does not match. " + SearchQueryConditionDescription),
                    ["properties"] = new JsonObject
                    {
                        ["not"] = new JsonObject
                        {
                            ["type"] = JsonValue.Create("object"),
                            ["description"] = JsonValue.Create(SearchQueryConditionDescription),
                            ["additionalProperties"] = JsonValue.Create(true),
                            ["description"] = JsonValue.Create("One complete nested query condition that must not match. " + SearchQueryConditionDescription)
                        }
                    },
                    ["required"] = new JsonArray(JsonValue.Create("not")),
                    ["additionalProperties"] = JsonValue.Create(false)
                },
                new JsonObject
                {
                    ["type"] = JsonValue.Create("object"),
                    ["description"] = JsonValue.Create("Matches email properties. All specified properties are combined as logical AND conditions."),
                    ["properties"] = new JsonObject
                    {
                        ["properties"] = new JsonObject
                        {
                            ["type"] = JsonValue.Create("object"),
                            ["description"] = JsonValue.Create("Email properties to match. All specified properties are combined as logical AND conditions."),
                            ["properties"] = new JsonObject
                            {
                                ["subject_contains"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("string"),
                                    ["description"] = JsonValue.Create("Matches emails whose subject contains this text.")
                                },
                                ["body_contains"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("string"),
                                    ["description"] = JsonValue.Create("Matches emails whose body contains this text.")
                                },
                                ["from_contains"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("array"),
                                    ["items"] = new JsonObject
                                    {
                                        ["type"] = JsonValue.Create("string")
                                    },
                                    ["description"] = JsonValue.Create("Matches emails whose sender contains all of these values - logical AND. If you need logical OR, use a different criteria.")
                                },
                                ["to_contains"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("array"),
                                    ["items"] = new JsonObject
                                    {
                                        ["type"] = JsonValue.Create("string")
                                    },
                                    ["description"] = JsonValue.Create("Matches emails whose To recipients contain all of these values - logical AND. If you need logical OR, use a different criteria.")
                                },
                                ["cc_contains"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("array"),
                                    ["items"] = new JsonObject
                                    {
                                        ["type"] = JsonValue.Create("string")
                                    },
                                    ["description"] = JsonValue.Create("Matches emails whose Cc recipients contain all of these values - logical AND. If you need logical OR, use a different criteria.")
                                },
                                ["bcc_contains"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("array"),
                                    ["items"] = new JsonObject
                                    {
                                        ["type"] = JsonValue.Create("string")
                                    },
                                    ["description"] = JsonValue.Create("Matches emails whose Bcc recipients contain all of these values - logical AND. If you need logical OR, use a different criteria.")
                                },
                                ["date_from"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("string"),
                                    ["format"] = JsonValue.Create("date-time"),
                                    ["description"] = JsonValue.Create("Matches emails sent on or after this date.")
                                },
                                ["date_to"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("string"),
                                    ["format"] = JsonValue.Create("date-time"),
                                    ["description"] = JsonValue.Create("Matches emails sent on or before this date.")
                                },
                                ["unread"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("boolean"),
                                    ["description"] = JsonValue.Create("Filters by unread state when specified.")
                                },
                                ["flagged"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("boolean"),
                                    ["description"] = JsonValue.Create("Filters by flagged state when specified.")
                                },
                                ["pinned"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("boolean"),
                                    ["description"] = JsonValue.Create("Filters by pinned state when specified.")
                                },
                                ["tags"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("array"),
                                    ["items"] = new JsonObject
                                    {
                                        ["type"] = JsonValue.Create("string")
                                    },
                                    ["description"] = JsonValue.Create("Matches emails that have all of these tags. Tag search is case-sensitive. If empty array is specified only messages without tags are matched.")
                                },
                                ["category"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("string"),
                                    ["enum"] = new JsonArray(
                                        JsonValue.Create("NONE"),
                                        JsonValue.Create("PERSONAL"),
                                        JsonValue.Create("SOCIAL"),
                                        JsonValue.Create("PROMOTIONS"),
                                        JsonValue.Create("UPDATES"),
                                        JsonValue.Create("FORUMS"),
                                        JsonValue.Create("MISSING")),
                                    ["description"] = JsonValue.Create("Matches emails that belong to this category. `NONE`: no category; `PERSONAL`: personal messages; `SOCIAL`: social-network messages; `PROMOTIONS`: promotional messages; `UPDATES`: service updates and notifications; `FORUMS`: mailing-list and forum messages; `MISSING`: the message has not been classified yet.")
                                },
                                ["importance"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("string"),
                                    ["enum"] = new JsonArray(
                                        JsonValue.Create("LOW"),
                                        JsonValue.Create("NORMAL"),
                                        JsonValue.Create("HIGH")),
                                    ["description"] = JsonValue.Create("Filters by normalized email importance. `HIGH`, `NORMAL`, or `LOW`. Emails without an Importance header are treated as `NORMAL`. Omit this property to leave importance unfiltered.")
                                },
                                ["has_attachment"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("boolean"),
                                    ["description"] = JsonValue.Create("Filters by presence of attachments when specified.")
                                },
                                ["attachment_name_contains"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("string"),
                                    ["description"] = JsonValue.Create("Matches emails that have attachments whose name contains this text.")
                                },
                                ["attachment_content_contains"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("string"),
                                    ["description"] = JsonValue.Create("Matches emails that have attachments whose contents contain this text.")
                                },
                                ["notes_contain"] = new JsonObject
                                {
                                    ["type"] = JsonValue.Create("string"),
                                    ["description"] = JsonValue.Create("Matches emails that have notes whose contents contain this text.")
                                }
                            },
                            ["additionalProperties"] = JsonValue.Create(false),
                            ["description"] = JsonValue.Create("The email properties to match. All specified properties are combined as logical AND conditions.")
                        }
                    },
                    ["required"] = new JsonArray(JsonValue.Create("properties")),
                    ["additionalProperties"] = JsonValue.Create(false)
                }
            };
            // The original node and the four variants are passed together to the shared builder,
            // and its result replaces `schema` for the DTO. This step runs last, after all the
            // enum checks, which do not match the DTO type.
            schema = PolymorphicSchema.CreateGeneratedPolymorphicSchema(polymorphicSchema, variantSchemas);
        }

        // The node returned here is the one used for this type in the tool's schema. It is either
        // an enum rewrite, the polymorphic DTO schema, or the unchanged input.
        return schema;
    }
}
