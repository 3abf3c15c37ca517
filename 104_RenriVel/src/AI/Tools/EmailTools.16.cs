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
		// Both the plain enum and its nullable form are matched, so optional parameters get the
		// same list of allowed names as required ones.
		if (context.TypeInfo.Type == typeof(SpecialMailFolderType) ||
			context.TypeInfo.Type == typeof(SpecialMailFolderType?))
		{
			// Each value is built with nameof, so the schema carries the C# member name as
			// written. Renaming a member changes the text the assistant must send, and a new
			// member is not offered until it is added here.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(
				schema,
				JsonValue.Create(nameof(SpecialMailFolderType.NONE)),
				JsonValue.Create(nameof(SpecialMailFolderType.INBOX)),
				JsonValue.Create(nameof(SpecialMailFolderType.OUTBOX)),
				JsonValue.Create(nameof(SpecialMailFolderType.SENT)),
				JsonValue.Create(nameof(SpecialMailFolderType.TRASH)),
				JsonValue.Create(nameof(SpecialMailFolderType.DRAFTS)),
				JsonValue.Create(nameof(SpecialMailFolderType.SPAM)),
				JsonValue.Create(nameof(SpecialMailFolderType.ARCHIVE)),
				JsonValue.Create(nameof(SpecialMailFolderType.ALL)));
		}

		// A collection parameter has a different Type from its element, so at most one of the
		// scalar or collection checks applies to a given node. The element type is compared in
		// both plain and nullable form.
		if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable &&
			(context.TypeInfo.ElementType == typeof(SpecialMailFolderType) ||
			context.TypeInfo.ElementType == typeof(SpecialMailFolderType?)))
		{
			// Keep this list identical to the scalar list above, so a single folder and a list of
			// folders accept the same names.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
				schema,
				JsonValue.Create(nameof(SpecialMailFolderType.NONE)),
				JsonValue.Create(nameof(SpecialMailFolderType.INBOX)),
				JsonValue.Create(nameof(SpecialMailFolderType.OUTBOX)),
				JsonValue.Create(nameof(SpecialMailFolderType.SENT)),
				JsonValue.Create(nameof(SpecialMailFolderType.TRASH)),
				JsonValue.Create(nameof(SpecialMailFolderType.DRAFTS)),
				JsonValue.Create(nameof(SpecialMailFolderType.SPAM)),
				JsonValue.Create(nameof(SpecialMailFolderType.ARCHIVE)),
				JsonValue.Create(nameof(SpecialMailFolderType.ALL)));
		}

		// Same treatment as for folders, applied to the category enum.
		if (context.TypeInfo.Type == typeof(MailClassification) ||
			context.TypeInfo.Type == typeof(MailClassification?))
		{
			// Updating this list also requires updating the "category" enum in the leaf query
			// filter further down.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(
				schema,
				JsonValue.Create(nameof(MailClassification.NONE)),
				JsonValue.Create(nameof(MailClassification.PERSONAL)),
				JsonValue.Create(nameof(MailClassification.SOCIAL)),
				JsonValue.Create(nameof(MailClassification.PROMOTIONS)),
				JsonValue.Create(nameof(MailClassification.UPDATES)),
				JsonValue.Create(nameof(MailClassification.FORUMS)),
				JsonValue.Create(nameof(MailClassification.MISSING)));
		}

		// Collection form of the category enum. It matches on the element type, as with folders.
		if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable &&
			(context.TypeInfo.ElementType == typeof(MailClassification) ||
			context.TypeInfo.ElementType == typeof(MailClassification?)))
		{
			// Keep this list in the same order and set as the scalar category list.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
				schema,
				JsonValue.Create(nameof(MailClassification.NONE)),
				JsonValue.Create(nameof(MailClassification.PERSONAL)),
				JsonValue.Create(nameof(MailClassification.SOCIAL)),
				JsonValue.Create(nameof(MailClassification.PROMOTIONS)),
				JsonValue.Create(nameof(MailClassification.UPDATES)),
				JsonValue.Create(nameof(MailClassification.FORUMS)),
				JsonValue.Create(nameof(MailClassification.MISSING)));
		}

		// Importance has only three accepted names. A missing header is described to the assistant
		// as NORMAL, not as a separate value.
		if (context.TypeInfo.Type == typeof(MailImportance) ||
			context.TypeInfo.Type == typeof(MailImportance?))
		{
			// Must match the "importance" enum inside the leaf query filter.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(
				schema,
				JsonValue.Create(nameof(MailImportance.LOW)),
				JsonValue.Create(nameof(MailImportance.NORMAL)),
				JsonValue.Create(nameof(MailImportance.HIGH)));
		}

		// Collection form of importance. It matches on the element type, plain or nullable.
		if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable &&
			(context.TypeInfo.ElementType == typeof(MailImportance) ||
			context.TypeInfo.ElementType == typeof(MailImportance?)))
		{
			// Same three names as the scalar importance list.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
				schema,
				JsonValue.Create(nameof(MailImportance.LOW)),
				JsonValue.Create(nameof(MailImportance.NORMAL)),
				JsonValue.Create(nameof(MailImportance.HIGH)));
		}

		// Sort field values. Any member left out of this call is not advertised to the assistant,
		// even if the enum defines it.
		if (context.TypeInfo.Type == typeof(EmailSearchSortBy) ||
			context.TypeInfo.Type == typeof(EmailSearchSortBy?))
		{
			// Keep this list in step with the collection variant below.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(
				schema,
				JsonValue.Create(nameof(EmailSearchSortBy.RECEIVED_DATE)),
				JsonValue.Create(nameof(EmailSearchSortBy.DELIVERY_DATE)),
				JsonValue.Create(nameof(EmailSearchSortBy.SENT_DATE)),
				JsonValue.Create(nameof(EmailSearchSortBy.ORIGINATION_DATE)),
				JsonValue.Create(nameof(EmailSearchSortBy.SUBJECT)),
				JsonValue.Create(nameof(EmailSearchSortBy.FROM)),
				JsonValue.Create(nameof(EmailSearchSortBy.TO)),
				JsonValue.Create(nameof(EmailSearchSortBy.IMPORTANCE)),
				JsonValue.Create(nameof(EmailSearchSortBy.IS_FLAGGED)),
				JsonValue.Create(nameof(EmailSearchSortBy.HAS_ATTACHMENTS)),
				JsonValue.Create(nameof(EmailSearchSortBy.IS_SIGNED)),
				JsonValue.Create(nameof(EmailSearchSortBy.IS_ENCRYPTED)),
				JsonValue.Create(nameof(EmailSearchSortBy.IS_UNREAD)),
				JsonValue.Create(nameof(EmailSearchSortBy.IS_PINNED)),
				JsonValue.Create(nameof(EmailSearchSortBy.SIZE)),
				JsonValue.Create(nameof(EmailSearchSortBy.IS_SNOOZED)),
				JsonValue.Create(nameof(EmailSearchSortBy.HAS_TRACKING_PIXEL)),
				JsonValue.Create(nameof(EmailSearchSortBy.HAS_NOTES)),
				JsonValue.Create(nameof(EmailSearchSortBy.PREVIEW)),
				JsonValue.Create(nameof(EmailSearchSortBy.CATEGORY)));
		}

		// Collection form of the sort field. Each element takes one of the same names as a single
		// sort field.
		if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable &&
			(context.TypeInfo.ElementType == typeof(EmailSearchSortBy) ||
			context.TypeInfo.ElementType == typeof(EmailSearchSortBy?)))
		{
			// Must list the same members as the scalar sort field list above.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
				schema,
				JsonValue.Create(nameof(EmailSearchSortBy.RECEIVED_DATE)),
				JsonValue.Create(nameof(EmailSearchSortBy.DELIVERY_DATE)),
				JsonValue.Create(nameof(EmailSearchSortBy.SENT_DATE)),
				JsonValue.Create(nameof(EmailSearchSortBy.ORIGINATION_DATE)),
				JsonValue.Create(nameof(EmailSearchSortBy.SUBJECT)),
				JsonValue.Create(nameof(EmailSearchSortBy.FROM)),
				JsonValue.Create(nameof(EmailSearchSortBy.TO)),
				JsonValue.Create(nameof(EmailSearchSortBy.IMPORTANCE)),
				JsonValue.Create(nameof(EmailSearchSortBy.IS_FLAGGED)),
				JsonValue.Create(nameof(EmailSearchSortBy.HAS_ATTACHMENTS)),
				JsonValue.Create(nameof(EmailSearchSortBy.IS_SIGNED)),
				JsonValue.Create(nameof(EmailSearchSortBy.IS_ENCRYPTED)),
				JsonValue.Create(nameof(EmailSearchSortBy.IS_UNREAD)),
				JsonValue.Create(nameof(EmailSearchSortBy.IS_PINNED)),
				JsonValue.Create(nameof(EmailSearchSortBy.SIZE)),
				JsonValue.Create(nameof(EmailSearchSortBy.IS_SNOOZED)),
				JsonValue.Create(nameof(EmailSearchSortBy.HAS_TRACKING_PIXEL)),
				JsonValue.Create(nameof(EmailSearchSortBy.HAS_NOTES)),
				JsonValue.Create(nameof(EmailSearchSortBy.PREVIEW)),
				JsonValue.Create(nameof(EmailSearchSortBy.CATEGORY)));
		}

		// SortOrder is nested inside SortField, so it is compared by its qualified type.
		if (context.TypeInfo.Type == typeof(SortField.SortOrder) ||
			context.TypeInfo.Type == typeof(SortField.SortOrder?))
		{
			// Only the two direction names are offered.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(
				schema,
				JsonValue.Create(nameof(SortField.SortOrder.ASCENDING)),
				JsonValue.Create(nameof(SortField.SortOrder.DESCENDING)));
		}

		// Collection form of the sort order, matched on the element type.
		if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable &&
			(context.TypeInfo.ElementType == typeof(SortField.SortOrder) ||
			context.TypeInfo.ElementType == typeof(SortField.SortOrder?)))
		{
			// Same two names as the scalar sort order list.
			schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
				schema,
				JsonValue.Create(nameof(SortField.SortOrder.ASCENDING)),
				JsonValue.Create(nameof(SortField.SortOrder.DESCENDING)));
		}

		// This check compares Type exactly, so it applies only to the query type itself and not to
		// a collection of queries.
		if (context.TypeInfo.Type == typeof(EmailSearchQueryDto))
		{
			// Replaces the generated schema for the nested query with four alternatives, each
			// describing one condition shape. Every alternative lists a single property as
			// required and sets additionalProperties to false. An object mixing two shapes, such
			// as "and" next to "properties", therefore fits none of them.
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
										JsonValue.Create(nameof(MailClassification.NONE)),
										JsonValue.Create(nameof(MailClassification.PERSONAL)),
										JsonValue.Create(nameof(MailClassification.SOCIAL)),
										JsonValue.Create(nameof(MailClassification.PROMOTIONS)),
										JsonValue.Create(nameof(MailClassification.UPDATES)),
										JsonValue.Create(nameof(MailClassification.FORUMS)),
										JsonValue.Create(nameof(MailClassification.MISSING))),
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
										JsonValue.Create(nameof(MailImportance.LOW)),
										JsonValue.Create(nameof(MailImportance.NORMAL)),
										JsonValue.Create(nameof(MailImportance.HIGH))),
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

		// Nodes for any other type are returned as generated. A null schema passes through
		// unchanged when no check matches.
		return schema;
	}
}
