/*
 * Rewrites JSON schema nodes generated for the email conversation search parameters so that a
 * language model sees fixed upper-case value lists and an explicit query grammar. The one method
 * matches the shape of a Microsoft.Extensions.AI schema-node transform: it receives the type being
 * described through the context and returns a replacement node. The enum and collection cases go
 * through CustomParameterBinding helpers, each given the list of names to advertise. The query DTO
 * case goes through PolymorphicSchema with four hand-built alternatives. Every other node is
 * passed back unchanged.
 */
using RenriVel.Common.UI.Controls;
using RenriVel.Mail.Classification;
using RenriVel.MCP;
using RenriVel.Resources;
using RenriVel.Storage.Query;
using Microsoft.Extensions.AI;
using Microsoft.Win32;
using ModelContextProtocol.Server;
using System.Collections.Concurrent;
using System.IO.Compression;
using MailImportance = RenriVel.Mail.MailImportance;
using System.Net.Mime;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using MailAddress = RenriVel.Mail.MailAddress;

namespace RenriVel.AI.Tools;

static partial class EmailTools {
    /// <summary>
    /// Runs a chain of independent if checks rather than else-if, so each later check sees the node
    /// returned by any earlier one. In practice a node's type falls into at most one listed case,
    /// because an enum type is never an enumerable type. The EmailSearchQueryDto case returns
    /// straight away with a new polymorphic schema. All other nodes leave through the final return,
    /// either rewritten by one enum helper or untouched.
    /// </summary>
    private static JsonNode TransformMcpSearchEmailConversationsSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema) {
		// Both the plain enum and typeof(SpecialMailFolderType?) are tested, because a nullable
		// parameter reports Nullable<SpecialMailFolderType> as its type. Without the second
		// comparison, optional folder parameters would keep the generated schema and skip the name
		// list.
		if (context.TypeInfo.Type == typeof(SpecialMailFolderType) || context.TypeInfo.Type == typeof(SpecialMailFolderType?)) {
			// The array handed to the helper is the complete set of names a caller may send for a
			// folder. If a member is added to SpecialMailFolderType, it stays out of the schema
			// until it is added here and in the collection case below.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, ["NONE", "INBOX", "OUTBOX", "SENT", "TRASH", "DRAFTS", "SPAM", "ARCHIVE", "ALL"]);
		}

		// Collection parameters are recognised by the JsonTypeInfoKind.Enumerable kind plus the
		// element type, not by the collection's own type. A List, an array, or another enumerable
		// of folders therefore all take the same path.
		if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable) {
            // Nullable elements are matched too, so a collection of SpecialMailFolderType? is
            // rewritten the same way as one of plain values.
            if (context.TypeInfo.ElementType == typeof(SpecialMailFolderType) || context.TypeInfo.ElementType == typeof(SpecialMailFolderType?)) {
                // Uses the collection variant of the helper with the same name list as the
                // single-value case above. The two lists must be kept identical by hand.
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, ["NONE", "INBOX", "OUTBOX", "SENT", "TRASH", "DRAFTS", "SPAM", "ARCHIVE", "ALL"]);
            }
        }

        // MailClassification follows the same pattern: the single-value case here and the
        // collection case below, each covering the nullable form.
        if (context.TypeInfo.Type == typeof(MailClassification) || context.TypeInfo.Type == typeof(MailClassification?)) {
			// MISSING sits beside NONE in this list. The leaf query schema further down explains
			// the difference: NONE means no category, while MISSING means the message has not been
			// classified yet.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, ["NONE", "PERSONAL", "SOCIAL", "PROMOTIONS", "UPDATES", "FORUMS", "MISSING"]);
		}

		// This is a second Enumerable check, separate from the folder one, because each enum is
		// handled as its own self-contained pair of blocks.
		if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable) {
            if (context.TypeInfo.ElementType == typeof(MailClassification) || context.TypeInfo.ElementType == typeof(MailClassification?)) {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, ["NONE", "PERSONAL", "SOCIAL", "PROMOTIONS", "UPDATES", "FORUMS", "MISSING"]);
            }
        }

        // MailImportance here is the alias declared among the usings for
        // RenriVel.Mail.MailImportance, not another type with the same simple name.
        if (context.TypeInfo.Type == typeof(MailImportance) || context.TypeInfo.Type == typeof(MailImportance?)) {
			// There are only three importance names. The leaf query schema below states that
			// emails without an Importance header are treated as NORMAL.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, ["LOW", "NORMAL", "HIGH"]);
		}

		// This block handles collections of importance values, with or without nullable elements.
		if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable) {
            if (context.TypeInfo.ElementType == typeof(MailImportance) || context.TypeInfo.ElementType == typeof(MailImportance?)) {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, ["LOW", "NORMAL", "HIGH"]);
            }
        }

        // ConversationSearchSortBy names the fields a conversation result can be ordered by. Its
        // list is the longest here and is repeated word for word in the collection case.
        if (context.TypeInfo.Type == typeof(ConversationSearchSortBy) || context.TypeInfo.Type == typeof(ConversationSearchSortBy?)) {
			// Each name is written out as a literal, so renaming an enum member does not update
			// what the model is told it may send.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, ["RECEIVED_DATE", "DELIVERED_DATE", "SENT_DATE", "SUBJECT", "SENDERS", "RECIPIENTS", "MESSAGE_COUNT", "IS_FLAGGED", "HAS_ATTACHMENTS", "HAS_SIGNED_MESSAGES", "HAS_ENCRYPTED_MESSAGES", "IS_PINNED", "IS_UNREAD", "IS_SNOOZED", "HAS_MESSAGES_WITH_TRACKING_PIXEL", "HAS_NOTES", "PREVIEW", "CATEGORY"]);
		}

		// This block covers a list of sort keys, for example several sort fields passed as an
		// array.
		if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable) {
            if (context.TypeInfo.ElementType == typeof(ConversationSearchSortBy) || context.TypeInfo.ElementType == typeof(ConversationSearchSortBy?)) {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, ["RECEIVED_DATE", "DELIVERED_DATE", "SENT_DATE", "SUBJECT", "SENDERS", "RECIPIENTS", "MESSAGE_COUNT", "IS_FLAGGED", "HAS_ATTACHMENTS", "HAS_SIGNED_MESSAGES", "HAS_ENCRYPTED_MESSAGES", "IS_PINNED", "IS_UNREAD", "IS_SNOOZED", "HAS_MESSAGES_WITH_TRACKING_PIXEL", "HAS_NOTES", "PREVIEW", "CATEGORY"]);
            }
        }

        // SortOrder is referred to by its full namespace path through SortField, since the type is
        // nested and only reachable that way here.
        if (context.TypeInfo.Type == typeof(RenriVel.Storage.Query.SortField.SortOrder) || context.TypeInfo.Type == typeof(RenriVel.Storage.Query.SortField.SortOrder?)) {
			// A sort direction parameter offers the model exactly ASCENDING or DESCENDING.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, ["ASCENDING", "DESCENDING"]);
		}

		// This block handles collections of sort directions, such as a list that runs alongside a
		// list of sort fields.
		if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable) {
            if (context.TypeInfo.ElementType == typeof(RenriVel.Storage.Query.SortField.SortOrder) || context.TypeInfo.ElementType == typeof(RenriVel.Storage.Query.SortField.SortOrder?)) {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, ["ASCENDING", "DESCENDING"]);
            }
        }

        // The query DTO case is tested last. Unlike the enum cases, it does not replace schema and
        // fall through; it returns at once.
        if (context.TypeInfo.Type == typeof(EmailSearchQueryDto)) {
            // Passes the generated node together with four alternative object shapes, one each for
            // and, or, not and properties. Every alternative sets additionalProperties to false
            // and requires its single key, so under JSON Schema rules an object carrying two of
            // those keys fits none of them. For example, {"and":[...],"or":[...]} fails the and
            // shape because or is an extra property, and fails the or shape for the same reason.
            return PolymorphicSchema.CreateGeneratedPolymorphicSchema(schema, [
                new JsonObject() {
                    // In the and and or shapes, minItems 1 rejects an empty array. Their items,
                    // like the value of not, are only typed as object with additionalProperties
                    // true and described by SearchQueryConditionDescription, so nested conditions
                    // are guided by text rather than checked recursively by this schema. The
                    // fourth shape does check its leaf fields. For example,
                    // {"properties":{"flagged":true,"importance":"HIGH"}} fits it, while
                    // "importance":"URGENT" fails the enum and an unknown field such as "size"
                    // fails additionalProperties false. The date fields use the date-time string
                    // format, and the list fields take arrays of strings.
                    ["type"] = "object",
                    ["description"] = "Matches when all conditions in the and array match. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}",
                    ["properties"] = new JsonObject() {
                        // Order matters here!
                        ["and"] = new JsonObject() {
                            ["type"] = "array",
                            ["items"] = new JsonObject() {
                                ["type"] = "object",
                                ["description"] = SearchQueryConditionDescription,
                                ["additionalProperties"] = true,
                            },
                            ["description"] = "A non-empty array of complete nested query conditions that must all match. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}",
                            ["minItems"] = 1,
                        },
                    },
                    ["required"] = new JsonArray() {
                        "and",
                    },
                    ["additionalProperties"] = false,
                },
                new JsonObject() {
                    ["type"] = "object",
                    ["description"] = "Matches when at least one condition in the or array matches. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}",
                    ["properties"] = new JsonObject() {
                        // Order matters here!
                        ["or"] = new JsonObject() {
                            ["type"] = "array",
                            ["items"] = new JsonObject() {
                                ["type"] = "object",
                                ["description"] = SearchQueryConditionDescription,
                                ["additionalProperties"] = true,
                            },
                            ["description"] = "A non-empty array of complete nested query conditions where at least one must match. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}",
                            ["minItems"] = 1,
                        },
                    },
                    ["required"] = new JsonArray() {
                        "or",
                    },
                    ["additionalProperties"] = false,
                },
                new JsonObject() {
                    ["type"] = "object",
                    ["description"] = "Matches when the nested query condition does not match. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}",
                    ["properties"] = new JsonObject() {
                        // Order matters here!
                        ["not"] = new JsonObject() {
                            ["type"] = "object",
                            ["description"] = SearchQueryConditionDescription,
                            ["additionalProperties"] = true,
                            ["description"] = "One complete nested query condition that must not match. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}",
                        },
                    },
                    ["required"] = new JsonArray() {
                        "not",
                    },
                    ["additionalProperties"] = false,
                },
                new JsonObject() {
                    ["type"] = "object",
                    ["description"] = "Matches email properties. All specified properties are combined as logical AND conditions.",
                    ["properties"] = new JsonObject() {
                        // Order matters here!
                        ["properties"] = new JsonObject() {
                            ["type"] = "object",
                            ["description"] = "Email properties to match. All specified properties are combined as logical AND conditions.",
                            ["properties"] = new JsonObject() {
                                ["subject_contains"] = new JsonObject() {
                                    ["type"] = "string",
                                    ["description"] = "Matches emails whose subject contains this text.",
                                },
                                ["body_contains"] = new JsonObject() {
                                    ["type"] = "string",
                                    ["description"] = "Matches emails whose body contains this text.",
                                },
                                ["from_contains"] = new JsonObject() {
                                    ["type"] = "array",
                                    ["items"] = new JsonObject() {
                                        ["type"] = "string",
                                    },
                                    ["description"] = "Matches emails whose sender contains all of these values - logical AND. If you need logical OR, use a different criteria.",
                                },
                                ["to_contains"] = new JsonObject() {
                                    ["type"] = "array",
                                    ["items"] = new JsonObject() {
                                        ["type"] = "string",
                                    },
                                    ["description"] = "Matches emails whose To recipients contain all of these values - logical AND. If you need logical OR, use a different criteria.",
                                },
                                ["cc_contains"] = new JsonObject() {
                                    ["type"] = "array",
                                    ["items"] = new JsonObject() {
                                        ["type"] = "string",
                                    },
                                    ["description"] = "Matches emails whose Cc recipients contain all of these values - logical AND. If you need logical OR, use a different criteria.",
                                },
                                ["bcc_contains"] = new JsonObject() {
                                    ["type"] = "array",
                                    ["items"] = new JsonObject() {
                                        ["type"] = "string",
                                    },
                                    ["description"] = "Matches emails whose Bcc recipients contain all of these values - logical AND. If you need logical OR, use a different criteria.",
                                },
                                ["date_from"] = new JsonObject() {
                                    ["type"] = "string",
                                    ["format"] = "date-time",
                                    ["description"] = "Matches emails sent on or after this date.",
                                },
                                ["date_to"] = new JsonObject() {
                                    ["type"] = "string",
                                    ["format"] = "date-time",
                                    ["description"] = "Matches emails sent on or before this date.",
                                },
                                ["unread"] = new JsonObject() {
                                    ["type"] = "boolean",
                                    ["description"] = "Filters by unread state when specified.",
                                },
                                ["flagged"] = new JsonObject() {
                                    ["type"] = "boolean",
                                    ["description"] = "Filters by flagged state when specified.",
                                },
                                ["pinned"] = new JsonObject() {
                                    ["type"] = "boolean",
                                    ["description"] = "Filters by pinned state when specified.",
                                },
                                ["tags"] = new JsonObject() {
                                    ["type"] = "array",
                                    ["items"] = new JsonObject() {
                                        ["type"] = "string",
                                    },
                                    ["description"] = "Matches emails that have all of these tags. Tag search is case-sensitive. If empty array is specified only messages without tags are matched.",
                                },
                                ["category"] = new JsonObject() {
                                    ["type"] = "string",
                                    ["enum"] = new JsonArray("NONE", "PERSONAL", "SOCIAL", "PROMOTIONS", "UPDATES", "FORUMS", "MISSING"),
                                    ["description"] = "Matches emails that belong to this category. `NONE`: no category; `PERSONAL`: personal messages; `SOCIAL`: social-network messages; `PROMOTIONS`: promotional messages; `UPDATES`: service updates and notifications; `FORUMS`: mailing-list and forum messages; `MISSING`: the message has not been classified yet.",
                                },
                                ["importance"] = new JsonObject() {
                                    ["type"] = "string",
                                    ["enum"] = new JsonArray("LOW", "NORMAL", "HIGH"),
                                    ["description"] = "Filters by normalized email importance. `HIGH`, `NORMAL`, or `LOW`. Emails without an Importance header are treated as `NORMAL`. Omit this property to leave importance unfiltered.",
                                },
                                ["has_attachment"] = new JsonObject() {
                                    ["type"] = "boolean",
                                    ["description"] = "Filters by presence of attachments when specified.",
                                },
                                ["attachment_name_contains"] = new JsonObject() {
                                    ["type"] = "string",
                                    ["description"] = "Matches emails that have attachments whose name contains this text.",
                                },
                                ["attachment_content_contains"] = new JsonObject() {
                                    ["type"] = "string",
                                    ["description"] = "Matches emails that have attachments whose contents contain this text.",
                                },
                                ["notes_contain"] = new JsonObject() {
                                    ["type"] = "string",
                                    ["description"] = "Matches emails that have notes whose contents contain this text.",
                                },
                            },
                            ["additionalProperties"] = false,
                            ["description"] = "The email properties to match. All specified properties are combined as logical AND conditions.",
                        },
                    },
                    ["required"] = new JsonArray() {
                        "properties",
                    },
                    ["additionalProperties"] = false,
                },
            ]);
		}

		// This is reached by every node that is not EmailSearchQueryDto. An enum or
		// enum-collection node arrives here already rewritten by the helper, and anything else is
		// returned exactly as the generator produced it.
		return schema;
	}
}
