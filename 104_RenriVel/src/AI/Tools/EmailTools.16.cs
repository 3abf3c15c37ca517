/*
 * Rewrites the JSON schema nodes generated for the email search tool's parameters, one node per
 * call, with the AIJsonSchemaCreateContext telling which .NET type the node describes. Four enums,
 * each in plain, nullable and collection-element form, are handed to CustomParameterBinding
 * helpers together with a hand-written list of their member names. EmailSearchQueryDto is instead
 * passed to PolymorphicSchema together with four alternative condition shapes. The checks run one
 * after another on a single schema variable, each reassigning it, and the result is returned, so a
 * node for any other type passes through untouched.
 */
using RenriVel.AI;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.MCP;
using RenriVel.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Query;
using Microsoft.Extensions.AI;
using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.AI.Tools;

internal static partial class EmailTools
{
	/// <summary>
	/// Transforms generated MCP schemas for the email search tool parameters.
	/// </summary>
	/// <param name="context">The schema creation context.</param>
	/// <param name="schema">The generated schema node to transform.</param>
	/// <returns>The transformed schema node.</returns>
	private static JsonNode? TransformMcpSearchEmailsSchemaNode(AIJsonSchemaCreateContext context, JsonNode? schema)
	{
		// Both the enum and its Nullable<T> form are tested because typeof(SpecialMailFolderType?)
		// is a distinct Type. Without the second comparison, an optional folder parameter would
		// keep its generated schema. Example: a SpecialMailFolderType? parameter matches here
		// through the right-hand comparison only.
		if (context.TypeInfo.Type == typeof(SpecialMailFolderType) ||
			context.TypeInfo.Type == typeof(SpecialMailFolderType?))
		{
			// The member names are written out by hand with nameof, so renaming a member keeps the
			// string in step and deleting one fails to compile. A member added to the enum is not
			// passed here until it is added both to this list and to the collection list below.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(
				schema,
				JsonValue.Create(nameof(SpecialMailFolderType.None)),
				JsonValue.Create(nameof(SpecialMailFolderType.Inbox)),
				JsonValue.Create(nameof(SpecialMailFolderType.Outbox)),
				JsonValue.Create(nameof(SpecialMailFolderType.Sent)),
				JsonValue.Create(nameof(SpecialMailFolderType.Trash)),
				JsonValue.Create(nameof(SpecialMailFolderType.Drafts)),
				JsonValue.Create(nameof(SpecialMailFolderType.Spam)),
				JsonValue.Create(nameof(SpecialMailFolderType.Archive)),
				JsonValue.Create(nameof(SpecialMailFolderType.All)));
		}

		// Collection parameters are caught by kind rather than by exact type, so any enumerable
		// whose element is the enum or its nullable form qualifies, whether an array or a list. An
		// enum type itself does not report the Enumerable kind, so this branch and the scalar one
		// above never both fire for the same node.
		if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable &&
			(context.TypeInfo.ElementType == typeof(SpecialMailFolderType) ||
			context.TypeInfo.ElementType == typeof(SpecialMailFolderType?)))
		{
			// Same member list as the scalar branch, in the same order, but given to the
			// collection variant of the helper, which receives the schema of the whole enumerable
			// node rather than of its element.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
				schema,
				JsonValue.Create(nameof(SpecialMailFolderType.None)),
				JsonValue.Create(nameof(SpecialMailFolderType.Inbox)),
				JsonValue.Create(nameof(SpecialMailFolderType.Outbox)),
				JsonValue.Create(nameof(SpecialMailFolderType.Sent)),
				JsonValue.Create(nameof(SpecialMailFolderType.Trash)),
				JsonValue.Create(nameof(SpecialMailFolderType.Drafts)),
				JsonValue.Create(nameof(SpecialMailFolderType.Spam)),
				JsonValue.Create(nameof(SpecialMailFolderType.Archive)),
				JsonValue.Create(nameof(SpecialMailFolderType.All)));
		}

		// Same scalar-and-nullable test as for folders, here for MailClassification. The seven
		// names passed below include both None and Missing, the same seven that the category
		// filter inside the query schema further down lists in its own enum array.
		if (context.TypeInfo.Type == typeof(MailClassification) ||
			context.TypeInfo.Type == typeof(MailClassification?))
		{
			// JsonValue.Create wraps each nameof string as a JSON string node, which is the form
			// in which the helper takes its member list.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(
				schema,
				JsonValue.Create(nameof(MailClassification.None)),
				JsonValue.Create(nameof(MailClassification.Personal)),
				JsonValue.Create(nameof(MailClassification.Social)),
				JsonValue.Create(nameof(MailClassification.Promotions)),
				JsonValue.Create(nameof(MailClassification.Updates)),
				JsonValue.Create(nameof(MailClassification.Forums)),
				JsonValue.Create(nameof(MailClassification.Missing)));
		}

		// Example: a parameter typed List<MailClassification?> has the Enumerable kind and an
		// ElementType of Nullable<MailClassification>, so it is matched by the right-hand
		// comparison here.
		if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable &&
			(context.TypeInfo.ElementType == typeof(MailClassification) ||
			context.TypeInfo.ElementType == typeof(MailClassification?)))
		{
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
				schema,
				JsonValue.Create(nameof(MailClassification.None)),
				JsonValue.Create(nameof(MailClassification.Personal)),
				JsonValue.Create(nameof(MailClassification.Social)),
				JsonValue.Create(nameof(MailClassification.Promotions)),
				JsonValue.Create(nameof(MailClassification.Updates)),
				JsonValue.Create(nameof(MailClassification.Forums)),
				JsonValue.Create(nameof(MailClassification.Missing)));
		}

		// MailImportance passes only Low, Normal and High, with no None entry, so exactly three
		// names reach the helper for both the scalar and the nullable form.
		if (context.TypeInfo.Type == typeof(MailImportance) ||
			context.TypeInfo.Type == typeof(MailImportance?))
		{
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(
				schema,
				JsonValue.Create(nameof(MailImportance.Low)),
				JsonValue.Create(nameof(MailImportance.Normal)),
				JsonValue.Create(nameof(MailImportance.High)));
		}

		if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable &&
			(context.TypeInfo.ElementType == typeof(MailImportance) ||
			context.TypeInfo.ElementType == typeof(MailImportance?)))
		{
			// The importance filter inside the query schema below builds its own enum array from
			// the same three names without going through this helper. A change to the importance
			// set must therefore be made in three places: here, in the scalar branch and in that
			// filter.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
				schema,
				JsonValue.Create(nameof(MailImportance.Low)),
				JsonValue.Create(nameof(MailImportance.Normal)),
				JsonValue.Create(nameof(MailImportance.High)));
		}

		// EmailSearchSortBy has the longest list, twenty names from ReceivedDate to Category. The
		// scalar and collection branches must carry identical lists, since nothing in the code
		// ties them together.
		if (context.TypeInfo.Type == typeof(EmailSearchSortBy) ||
			context.TypeInfo.Type == typeof(EmailSearchSortBy?))
		{
			// The names are handed to the helper in the order written here. Keep the collection
			// branch in the same order so that the two lists for this enum do not drift apart.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(
				schema,
				JsonValue.Create(nameof(EmailSearchSortBy.ReceivedDate)),
				JsonValue.Create(nameof(EmailSearchSortBy.DeliveryDate)),
				JsonValue.Create(nameof(EmailSearchSortBy.SentDate)),
				JsonValue.Create(nameof(EmailSearchSortBy.OriginationDate)),
				JsonValue.Create(nameof(EmailSearchSortBy.Subject)),
				JsonValue.Create(nameof(EmailSearchSortBy.From)),
				JsonValue.Create(nameof(EmailSearchSortBy.To)),
				JsonValue.Create(nameof(EmailSearchSortBy.Importance)),
				JsonValue.Create(nameof(EmailSearchSortBy.IsFlagged)),
				JsonValue.Create(nameof(EmailSearchSortBy.HasAttachments)),
				JsonValue.Create(nameof(EmailSearchSortBy.IsSigned)),
				JsonValue.Create(nameof(EmailSearchSortBy.IsEncrypted)),
				JsonValue.Create(nameof(EmailSearchSortBy.IsUnread)),
				JsonValue.Create(nameof(EmailSearchSortBy.IsPinned)),
				JsonValue.Create(nameof(EmailSearchSortBy.Size)),
				JsonValue.Create(nameof(EmailSearchSortBy.IsSnoozed)),
				JsonValue.Create(nameof(EmailSearchSortBy.HasTrackingPixel)),
				JsonValue.Create(nameof(EmailSearchSortBy.HasNotes)),
				JsonValue.Create(nameof(EmailSearchSortBy.Preview)),
				JsonValue.Create(nameof(EmailSearchSortBy.Category)));
		}

		if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable &&
			(context.TypeInfo.ElementType == typeof(EmailSearchSortBy) ||
			context.TypeInfo.ElementType == typeof(EmailSearchSortBy?)))
		{
			// Example: EmailSearchSortBy[] reports the Enumerable kind with ElementType
			// EmailSearchSortBy, so it is handled here and the scalar branch above does not match
			// it.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
				schema,
				JsonValue.Create(nameof(EmailSearchSortBy.ReceivedDate)),
				JsonValue.Create(nameof(EmailSearchSortBy.DeliveryDate)),
				JsonValue.Create(nameof(EmailSearchSortBy.SentDate)),
				JsonValue.Create(nameof(EmailSearchSortBy.OriginationDate)),
				JsonValue.Create(nameof(EmailSearchSortBy.Subject)),
				JsonValue.Create(nameof(EmailSearchSortBy.From)),
				JsonValue.Create(nameof(EmailSearchSortBy.To)),
				JsonValue.Create(nameof(EmailSearchSortBy.Importance)),
				JsonValue.Create(nameof(EmailSearchSortBy.IsFlagged)),
				JsonValue.Create(nameof(EmailSearchSortBy.HasAttachments)),
				JsonValue.Create(nameof(EmailSearchSortBy.IsSigned)),
				JsonValue.Create(nameof(EmailSearchSortBy.IsEncrypted)),
				JsonValue.Create(nameof(EmailSearchSortBy.IsUnread)),
				JsonValue.Create(nameof(EmailSearchSortBy.IsPinned)),
				JsonValue.Create(nameof(EmailSearchSortBy.Size)),
				JsonValue.Create(nameof(EmailSearchSortBy.IsSnoozed)),
				JsonValue.Create(nameof(EmailSearchSortBy.HasTrackingPixel)),
				JsonValue.Create(nameof(EmailSearchSortBy.HasNotes)),
				JsonValue.Create(nameof(EmailSearchSortBy.Preview)),
				JsonValue.Create(nameof(EmailSearchSortBy.Category)));
		}

		// SortOrder is nested inside SortField, so it is reached through the outer type both in
		// typeof and in nameof. nameof yields only the last identifier, so the names passed are
		// just Ascending and Descending.
		if (context.TypeInfo.Type == typeof(SortField.SortOrder) ||
			context.TypeInfo.Type == typeof(SortField.SortOrder?))
		{
			// Only these two direction names are passed, for both the plain and the nullable form.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(
				schema,
				JsonValue.Create(nameof(SortField.SortOrder.Ascending)),
				JsonValue.Create(nameof(SortField.SortOrder.Descending)));
		}

		if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable &&
			(context.TypeInfo.ElementType == typeof(SortField.SortOrder) ||
			context.TypeInfo.ElementType == typeof(SortField.SortOrder?)))
		{
			// Collection form of the sort direction, with the same two names as the scalar branch.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
				schema,
				JsonValue.Create(nameof(SortField.SortOrder.Ascending)),
				JsonValue.Create(nameof(SortField.SortOrder.Descending)));
		}

		// Only the exact EmailSearchQueryDto type is matched here, with no nullable or collection
		// branch as the enums have. The generated schema is passed along with the alternatives
		// rather than discarded. Example: {"and":[{"properties":{"unread":true}}]} fits the first
		// alternative. An object holding both and and or fits neither of those two, because each
		// forbids any key but its own.
		if (context.TypeInfo.Type == typeof(EmailSearchQueryDto))
		{
			// Each of the four alternatives is an object with one required key and
			// additionalProperties false: and, or, not, or properties. The and and or arrays need
			// at least one item. Their items, like the not value, are open objects whose nesting
			// is described only in text and is not constrained by the schema. The shared nesting
			// text is copied into six descriptions, so an edit must reach all six. In the leaf,
			// description is set twice on one object, and the JsonObject indexer keeps the later
			// text.
			schema = PolymorphicSchema.CreateGeneratedPolymorphicSchema(
				schema,
				new JsonObject
				{
					["type"] = JsonValue.Create("object"),
					["description"] = JsonValue.Create("Matches when all conditions in the and array match. " +
						"A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". " +
						"\"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain " +
						"non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. " +
						"Every nested condition may use these same shapes again. When used by a conversation search, a conversation " +
						"matches when at least one of its emails matches this condition. Example: " +
						"{\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}"),
					["properties"] = new JsonObject
					{
						["and"] = new JsonObject
						{
							["type"] = JsonValue.Create("array"),
							["items"] = new JsonObject
							{
								["type"] = JsonValue.Create("object"),
								["description"] = JsonValue.Create(SearchQueryConditionDescription),
								["additionalProperties"] = JsonValue.Create(true),
							},
							["description"] = JsonValue.Create("A non-empty array of complete nested query conditions " +
								"that must all match. " +
								"A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". " +
								"\"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain " +
								"non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. " +
								"Every nested condition may use these same shapes again. When used by a conversation search, a conversation " +
								"matches when at least one of its emails matches this condition. Example: " +
								"{\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}"),
							["minItems"] = JsonValue.Create(1),
						},
					},
					["required"] = new JsonArray(JsonValue.Create("and")),
					["additionalProperties"] = JsonValue.Create(false),
				},
				new JsonObject
				{
					["type"] = JsonValue.Create("object"),
					["description"] = JsonValue.Create("Matches when at least one condition in the or array matches. " +
						"A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". " +
						"\"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain " +
						"non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. " +
						"Every nested condition may use these same shapes again. When used by a conversation search, a conversation " +
						"matches when at least one of its emails matches this condition. Example: " +
						"{\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}"),
					["properties"] = new JsonObject
					{
						["or"] = new JsonObject
						{
							["type"] = JsonValue.Create("array"),
							["items"] = new JsonObject
							{
								["type"] = JsonValue.Create("object"),
								["description"] = JsonValue.Create(SearchQueryConditionDescription),
								["additionalProperties"] = JsonValue.Create(true),
							},
							["description"] = JsonValue.Create("A non-empty array of complete nested query conditions " +
								"where at least one must match. " +
								"A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". " +
								"\"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain " +
								"non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. " +
								"Every nested condition may use these same shapes again. When used by a conversation search, a conversation " +
								"matches when at least one of its emails matches this condition. Example: " +
								"{\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}"),
							["minItems"] = JsonValue.Create(1),
						},
					},
					["required"] = new JsonArray(JsonValue.Create("or")),
					["additionalProperties"] = JsonValue.Create(false),
				},
				new JsonObject
				{
					["type"] = JsonValue.Create("object"),
					["description"] = JsonValue.Create("Matches when the nested query condition does not match. " +
						"A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". " +
						"\"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain " +
						"non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. " +
						"Every nested condition may use these same shapes again. When used by a conversation search, a conversation " +
						"matches when at least one of its emails matches this condition. Example: " +
						"{\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}"),
					["properties"] = new JsonObject
					{
						["not"] = new JsonObject
						{
							["type"] = JsonValue.Create("object"),
							["description"] = JsonValue.Create("One complete nested query condition that must not match. " +
								"A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". " +
								"\"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain " +
								"non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. " +
								"Every nested condition may use these same shapes again. When used by a conversation search, a conversation " +
								"matches when at least one of its emails matches this condition. Example: " +
								"{\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}"),
							["additionalProperties"] = JsonValue.Create(true),
						},
					},
					["required"] = new JsonArray(JsonValue.Create("not")),
					["additionalProperties"] = JsonValue.Create(false),
				},
				new JsonObject
				{
					["type"] = JsonValue.Create("object"),
					["description"] = JsonValue.Create("Matches email properties. " +
						"All specified properties are combined as logical AND conditions."),
					["properties"] = new JsonObject
					{
						["properties"] = new JsonObject
						{
							["type"] = JsonValue.Create("object"),
							["description"] = JsonValue.Create("Email properties to match. " +
								"All specified properties are combined as logical AND conditions."),
							["properties"] = new JsonObject
							{
								["subject_contains"] = new JsonObject
								{
									["type"] = JsonValue.Create("string"),
									["description"] = JsonValue.Create("Matches emails whose subject contains this text."),
								},
								["body_contains"] = new JsonObject
								{
									["type"] = JsonValue.Create("string"),
									["description"] = JsonValue.Create("Matches emails whose body contains this text."),
								},
								["from_contains"] = new JsonObject
								{
									["type"] = JsonValue.Create("array"),
									["items"] = new JsonObject
									{
										["type"] = JsonValue.Create("string"),
									},
									["description"] = JsonValue.Create("Matches emails whose sender contains all of " +
										"these values - logical AND. If you need logical OR, use a different criteria."),
								},
								["to_contains"] = new JsonObject
								{
									["type"] = JsonValue.Create("array"),
									["items"] = new JsonObject
									{
										["type"] = JsonValue.Create("string"),
									},
									["description"] = JsonValue.Create("Matches emails whose To recipients contain all of " +
										"these values - logical AND. If you need logical OR, use a different criteria."),
								},
								["cc_contains"] = new JsonObject
								{
									["type"] = JsonValue.Create("array"),
									["items"] = new JsonObject
									{
										["type"] = JsonValue.Create("string"),
									},
									["description"] = JsonValue.Create("Matches emails whose Cc recipients contain all of " +
										"these values - logical AND. If you need logical OR, use a different criteria."),
								},
								["bcc_contains"] = new JsonObject
								{
									["type"] = JsonValue.Create("array"),
									["items"] = new JsonObject
									{
										["type"] = JsonValue.Create("string"),
									},
									["description"] = JsonValue.Create("Matches emails whose Bcc recipients contain all of " +
										"these values - logical AND. If you need logical OR, use a different criteria."),
								},
								["date_from"] = new JsonObject
								{
									["type"] = JsonValue.Create("string"),
									["format"] = JsonValue.Create("date-time"),
									["description"] = JsonValue.Create("Matches emails sent on or after this date."),
								},
								["date_to"] = new JsonObject
								{
									["type"] = JsonValue.Create("string"),
									["format"] = JsonValue.Create("date-time"),
									["description"] = JsonValue.Create("Matches emails sent on or before this date."),
								},
								["unread"] = new JsonObject
								{
									["type"] = JsonValue.Create("boolean"),
									["description"] = JsonValue.Create("Filters by unread state when specified."),
								},
								["flagged"] = new JsonObject
								{
									["type"] = JsonValue.Create("boolean"),
									["description"] = JsonValue.Create("Filters by flagged state when specified."),
								},
								["pinned"] = new JsonObject
								{
									["type"] = JsonValue.Create("boolean"),
									["description"] = JsonValue.Create("Filters by pinned state when specified."),
								},
								["tags"] = new JsonObject
								{
									["type"] = JsonValue.Create("array"),
									["items"] = new JsonObject
									{
										["type"] = JsonValue.Create("string"),
									},
									["description"] = JsonValue.Create("Matches emails that have all of these tags. " +
										"Tag search is case-sensitive. If empty array is specified only messages without tags are matched."),
								},
								["category"] = new JsonObject
								{
									["type"] = JsonValue.Create("string"),
									["enum"] = new JsonArray(
										JsonValue.Create(nameof(MailClassification.None)),
										JsonValue.Create(nameof(MailClassification.Personal)),
										JsonValue.Create(nameof(MailClassification.Social)),
										JsonValue.Create(nameof(MailClassification.Promotions)),
										JsonValue.Create(nameof(MailClassification.Updates)),
										JsonValue.Create(nameof(MailClassification.Forums)),
										JsonValue.Create(nameof(MailClassification.Missing))),
									["description"] = JsonValue.Create("Matches emails that belong to this category. " +
										"`NONE`: no category; " +
										"`PERSONAL`: personal messages; " +
										"`SOCIAL`: social-network messages; " +
										"`PROMOTIONS`: promotional messages; " +
										"`UPDATES`: service updates and notifications; " +
										"`FORUMS`: mailing-list and forum messages; " +
										"`MISSING`: the message has not been classified yet."),
								},
								["importance"] = new JsonObject
								{
									["type"] = JsonValue.Create("string"),
									["enum"] = new JsonArray(
										JsonValue.Create(nameof(MailImportance.Low)),
										JsonValue.Create(nameof(MailImportance.Normal)),
										JsonValue.Create(nameof(MailImportance.High))),
									["description"] = JsonValue.Create("Filters by normalized email importance. `HIGH`, `NORMAL`, or `LOW`. " +
										"Emails without an Importance header are treated as `NORMAL`. Omit this property to leave " +
										"importance unfiltered."),
								},
								["has_attachment"] = new JsonObject
								{
									["type"] = JsonValue.Create("boolean"),
									["description"] = JsonValue.Create("Filters by presence of attachments when specified."),
								},
								["attachment_name_contains"] = new JsonObject
								{
									["type"] = JsonValue.Create("string"),
									["description"] = JsonValue.Create("Matches emails that have attachments whose name contains this text."),
								},
								["attachment_content_contains"] = new JsonObject
								{
									["type"] = JsonValue.Create("string"),
									["description"] = JsonValue.Create("Matches emails that have attachments whose contents contain this text."),
								},
								["notes_contain"] = new JsonObject
								{
									["type"] = JsonValue.Create("string"),
									["description"] = JsonValue.Create("Matches emails that have notes whose contents contain this text."),
								},
							},
							["additionalProperties"] = JsonValue.Create(false),
							["description"] = JsonValue.Create("The email properties to match. " +
								"All specified properties are combined as logical AND conditions."),
						},
					},
					["required"] = new JsonArray(JsonValue.Create("properties")),
					["additionalProperties"] = JsonValue.Create(false),
				});
		}

		// Returns the last reassigned node. For a type that matches no branch, this is the input
		// exactly as received, including null.
		return schema;
	}
}
