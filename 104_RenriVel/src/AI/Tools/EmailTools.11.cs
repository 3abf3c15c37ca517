/*
 * Rewrites the JSON schema that the AI tooling generates for a conversation email search tool, one
 * schema node at a time, before the schema reaches the model. The method is a callback shaped for
 * `AIJsonSchemaCreateContext`: for each node it checks the .NET type behind the node and, if it
 * recognises the type, swaps the node for a hand-built one. Four enums, and collections of them,
 * become string schemas listing upper snake case names. The query DTO becomes a set of alternative
 * object shapes describing and, or, not and leaf property filters. Every other node passes through
 * unchanged.
 */
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Query;
using Microsoft.Extensions.AI;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.AI.Tools {
	internal static partial class EmailTools {
		/// <summary>
		/// Each `if` below tests the type on its own and may reassign `schema`. A node's type is an
		/// enum, a collection or the query DTO, never two of these at once, so only one branch is
		/// expected to rewrite any given node. Checking `T?` next to `T` matters because
		/// `typeof(T?)` for an enum is `Nullable&lt;T&gt;`, a different type. Without it, optional
		/// parameters would keep the default schema.
		/// </summary>
		private static JsonNode TransformSearchEmailsInConversationSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema) {
			// Covers both a required and an optional classification parameter. The seven names
			// passed here must match the `category` enum in the leaf filter further down, or the
			// two places would tell the model different spellings for the same value.
			if (context.TypeInfo.Type == typeof(RenriVel.Mail.Classification.MailClassification) || context.TypeInfo.Type == typeof(RenriVel.Mail.Classification.MailClassification?)) {
				schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, [JsonValue.Create("NONE"), JsonValue.Create("PERSONAL"), JsonValue.Create("SOCIAL"), JsonValue.Create("PROMOTIONS"), JsonValue.Create("UPDATES"), JsonValue.Create("FORUMS"), JsonValue.Create("MISSING")]);
			}
			// Collections are recognised by their `JsonTypeInfoKind` and then by `ElementType`. A
			// list or array of classifications therefore gets the collection variant of the
			// transform and not the single-value one. The `ElementType` check is nested so it is
			// only read once the kind is known to be `Enumerable`.
			if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable) {
				if (context.TypeInfo.ElementType == typeof(RenriVel.Mail.Classification.MailClassification) || context.TypeInfo.ElementType == typeof(RenriVel.Mail.Classification.MailClassification?)) {
					// Uses the same seven names as the single-value branch, passed to the
					// collection transform so that each array item, not the array itself, is
					// limited to these strings.
					schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, [JsonValue.Create("NONE"), JsonValue.Create("PERSONAL"), JsonValue.Create("SOCIAL"), JsonValue.Create("PROMOTIONS"), JsonValue.Create("UPDATES"), JsonValue.Create("FORUMS"), JsonValue.Create("MISSING")]);
				}
			}
			// Importance has three names. They must stay in step with the `importance` enum in the
			// leaf filter, which also lists `LOW`, `NORMAL` and `HIGH`.
			if (context.TypeInfo.Type == typeof(RenriVel.Mail.MailImportance) || context.TypeInfo.Type == typeof(RenriVel.Mail.MailImportance?)) {
				schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, [JsonValue.Create("LOW"), JsonValue.Create("NORMAL"), JsonValue.Create("HIGH")]);
			}
			if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable) {
				// Mirrors the single-value importance check for lists of `MailImportance` or
				// `MailImportance?`.
				if (context.TypeInfo.ElementType == typeof(RenriVel.Mail.MailImportance) || context.TypeInfo.ElementType == typeof(RenriVel.Mail.MailImportance?)) {
					schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, [JsonValue.Create("LOW"), JsonValue.Create("NORMAL"), JsonValue.Create("HIGH")]);
				}
			}
			// Sort keys are spelled in upper snake case, for example `RECEIVED_DATE` and
			// `HAS_TRACKING_PIXEL`. Adding or renaming an `EmailSearchSortBy` member means
			// updating this list and the identical list in the collection branch below.
			if (context.TypeInfo.Type == typeof(EmailSearchSortBy) || context.TypeInfo.Type == typeof(EmailSearchSortBy?)) {
				schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, [JsonValue.Create("RECEIVED_DATE"), JsonValue.Create("DELIVERY_DATE"), JsonValue.Create("SENT_DATE"), JsonValue.Create("ORIGINATION_DATE"), JsonValue.Create("SUBJECT"), JsonValue.Create("FROM"), JsonValue.Create("TO"), JsonValue.Create("IMPORTANCE"), JsonValue.Create("IS_FLAGGED"), JsonValue.Create("HAS_ATTACHMENTS"), JsonValue.Create("IS_SIGNED"), JsonValue.Create("IS_ENCRYPTED"), JsonValue.Create("IS_UNREAD"), JsonValue.Create("IS_PINNED"), JsonValue.Create("SIZE"), JsonValue.Create("IS_SNOOZED"), JsonValue.Create("HAS_TRACKING_PIXEL"), JsonValue.Create("HAS_NOTES"), JsonValue.Create("PREVIEW"), JsonValue.Create("CATEGORY")]);
			}
			if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable) {
				// Handles a parameter that takes several sort keys, such as a list of
				// `EmailSearchSortBy`.
				if (context.TypeInfo.ElementType == typeof(EmailSearchSortBy) || context.TypeInfo.ElementType == typeof(EmailSearchSortBy?)) {
					// This list must be kept identical to the single-value list above. If they
					// drift, a single sort key and a list of sort keys would accept different
					// names.
					schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, [JsonValue.Create("RECEIVED_DATE"), JsonValue.Create("DELIVERY_DATE"), JsonValue.Create("SENT_DATE"), JsonValue.Create("ORIGINATION_DATE"), JsonValue.Create("SUBJECT"), JsonValue.Create("FROM"), JsonValue.Create("TO"), JsonValue.Create("IMPORTANCE"), JsonValue.Create("IS_FLAGGED"), JsonValue.Create("HAS_ATTACHMENTS"), JsonValue.Create("IS_SIGNED"), JsonValue.Create("IS_ENCRYPTED"), JsonValue.Create("IS_UNREAD"), JsonValue.Create("IS_PINNED"), JsonValue.Create("SIZE"), JsonValue.Create("IS_SNOOZED"), JsonValue.Create("HAS_TRACKING_PIXEL"), JsonValue.Create("HAS_NOTES"), JsonValue.Create("PREVIEW"), JsonValue.Create("CATEGORY")]);
				}
			}
			// `SortOrder` is nested in `SortField`. It gets only two names, `ASCENDING` and
			// `DESCENDING`.
			if (context.TypeInfo.Type == typeof(SortField.SortOrder) || context.TypeInfo.Type == typeof(SortField.SortOrder?)) {
				schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, [JsonValue.Create("ASCENDING"), JsonValue.Create("DESCENDING")]);
			}
			if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable) {
				// Same element-type test as the other enum collections, applied to lists of sort
				// directions.
				if (context.TypeInfo.ElementType == typeof(SortField.SortOrder) || context.TypeInfo.ElementType == typeof(SortField.SortOrder?)) {
					schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, [JsonValue.Create("ASCENDING"), JsonValue.Create("DESCENDING")]);
				}
			}
			// Only the exact DTO type is matched here, not nullable or collection forms. This
			// branch replaces the DTO's generated schema with four alternative object shapes: and,
			// or, not, and a leaf `properties` filter.
			if (context.TypeInfo.Type == typeof(EmailSearchQueryDto)) {
				// The generated schema is passed in together with the four alternatives. Each
				// alternative lists exactly one allowed key, marks it required and sets
				// `additionalProperties` to false, so an object carrying two keys fits none of
				// them. For example, `{"and":[...],"or":[...]}` fails the and shape because `or`
				// is not allowed there. `{"and":[]}` fails `minItems` 1, while
				// `{"and":[{"properties":{"unread":true}}]}` fits.
				schema = PolymorphicSchema.CreateGeneratedPolymorphicSchema(schema, [
					new JsonObject() {
						// Nested conditions inside and, or and not are described only as objects
						// with `additionalProperties` true, plus
						// `SearchQueryConditionDescription`. The schema does not recurse into
						// them, so their shape is conveyed to the model through the description
						// text. Within a leaf filter, array filters such as `from_contains`
						// require every value to match. An empty `tags` array matches only
						// untagged messages, and `date_from` and `date_to` are inclusive bounds.
						["type"] = "object",
						["description"] = "Matches when all conditions in the and array match. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}",
						["properties"] = new JsonObject() {
							["and"] = new JsonObject() {
								["type"] = "array",
								["items"] = new JsonObject() {
									["type"] = "object",
									["description"] = SearchQueryConditionDescription,
									["additionalProperties"] = true
								},
								["description"] = "A non-empty array of complete nested query conditions that must all match. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}",
								["minItems"] = 1
							}
						},
						["required"] = new JsonArray("and"),
						["additionalProperties"] = false
					},
					new JsonObject() {
						["type"] = "object",
						["description"] = "Matches when at least one condition in the or array matches. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}",
						["properties"] = new JsonObject() {
							["or"] = new JsonObject() {
								["type"] = "array",
								["items"] = new JsonObject() {
									["type"] = "object",
									["description"] = SearchQueryConditionDescription,
									["additionalProperties"] = true
								},
								["description"] = "A non-empty array of complete nested query conditions where at least one must match. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}",
								["minItems"] = 1
							}
						},
						["required"] = new JsonArray("or"),
						["additionalProperties"] = false
					},
					new JsonObject() {
						["type"] = "object",
						["description"] = "Matches when the nested query condition does not match. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}",
						["properties"] = new JsonObject() {
							["not"] = new JsonObject() {
								["type"] = "object",
								["description"] = SearchQueryConditionDescription,
								["additionalProperties"] = true,
								["description"] = "One complete nested query condition that must not match. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}"
							}
						},
						["required"] = new JsonArray("not"),
						["additionalProperties"] = false
					},
					new JsonObject() {
						["type"] = "object",
						["description"] = "Matches email properties. All specified properties are combined as logical AND conditions.",
						["properties"] = new JsonObject() {
							["properties"] = new JsonObject() {
								["type"] = "object",
								["description"] = "Email properties to match. All specified properties are combined as logical AND conditions.",
								["properties"] = new JsonObject() {
									["subject_contains"] = new JsonObject() {
										["type"] = "string",
										["description"] = "Matches emails whose subject contains this text."
									},
									["body_contains"] = new JsonObject() {
										["type"] = "string",
										["description"] = "Matches emails whose body contains this text."
									},
									["from_contains"] = new JsonObject() {
										["type"] = "array",
										["items"] = new JsonObject() {
											["type"] = "string"
										},
										["description"] = "Matches emails whose sender contains all of these values - logical AND. If you need logical OR, use a different criteria."
									},
									["to_contains"] = new JsonObject() {
										["type"] = "array",
										["items"] = new JsonObject() {
											["type"] = "string"
										},
										["description"] = "Matches emails whose To recipients contain all of these values - logical AND. If you need logical OR, use a different criteria."
									},
									["cc_contains"] = new JsonObject() {
										["type"] = "array",
										["items"] = new JsonObject() {
											["type"] = "string"
										},
										["description"] = "Matches emails whose Cc recipients contain all of these values - logical AND. If you need logical OR, use a different criteria."
									},
									["bcc_contains"] = new JsonObject() {
										["type"] = "array",
										["items"] = new JsonObject() {
											["type"] = "string"
										},
										["description"] = "Matches emails whose Bcc recipients contain all of these values - logical AND. If you need logical OR, use a different criteria."
									},
									["date_from"] = new JsonObject() {
										["type"] = "string",
										["format"] = "date-time",
										["description"] = "Matches emails sent on or after this date."
									},
									["date_to"] = new JsonObject() {
										["type"] = "string",
										["format"] = "date-time",
										["description"] = "Matches emails sent on or before this date."
									},
									["unread"] = new JsonObject() {
										["type"] = "boolean",
										["description"] = "Filters by unread state when specified."
									},
									["flagged"] = new JsonObject() {
										["type"] = "boolean",
										["description"] = "Filters by flagged state when specified."
									},
									["pinned"] = new JsonObject() {
										["type"] = "boolean",
										["description"] = "Filters by pinned state when specified."
									},
									["tags"] = new JsonObject() {
										["type"] = "array",
										["items"] = new JsonObject() {
											["type"] = "string"
										},
										["description"] = "Matches emails that have all of these tags. Tag search is case-sensitive. If empty array is specified only messages without tags are matched."
									},
									["category"] = new JsonObject() {
										["type"] = "string",
										["enum"] = new JsonArray(
											"NONE",
											"PERSONAL",
											"SOCIAL",
											"PROMOTIONS",
											"UPDATES",
											"FORUMS",
											"MISSING"
										),
										["description"] = "Matches emails that belong to this category. `NONE`: no category; `PERSONAL`: personal messages; `SOCIAL`: social-network messages; `PROMOTIONS`: promotional messages; `UPDATES`: service updates and notifications; `FORUMS`: mailing-list and forum messages; `MISSING`: the message has not been classified yet."
									},
									["importance"] = new JsonObject() {
										["type"] = "string",
										["enum"] = new JsonArray(
											"LOW",
											"NORMAL",
											"HIGH"
										),
										["description"] = "Filters by normalized email importance. `HIGH`, `NORMAL`, or `LOW`. Emails without an Importance header are treated as `NORMAL`. Omit this property to leave importance unfiltered."
									},
									["has_attachment"] = new JsonObject() {
										["type"] = "boolean",
										["description"] = "Filters by presence of attachments when specified."
									},
									["attachment_name_contains"] = new JsonObject() {
										["type"] = "string",
										["description"] = "Matches emails that have attachments whose name contains this text."
									},
									["attachment_content_contains"] = new JsonObject() {
										["type"] = "string",
										["description"] = "Matches emails that have attachments whose contents contain this text."
									},
									["notes_contain"] = new JsonObject() {
										["type"] = "string",
										["description"] = "Matches emails that have notes whose contents contain this text."
									}
								},
								["additionalProperties"] = false,
								["description"] = "The email properties to match. All specified properties are combined as logical AND conditions."
							}
						},
						["required"] = new JsonArray("properties"),
						["additionalProperties"] = false
					}
				]);
			}
			// Any node whose type matched none of the checks, such as a string or boolean
			// parameter, is returned exactly as generated. Rewritten nodes are returned in the
			// same way through the reassigned `schema` variable.
			return schema;
		}
	}
}
