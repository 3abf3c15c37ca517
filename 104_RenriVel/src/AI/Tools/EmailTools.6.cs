/*
 * Supplies schema hooks for the email operations of EmailTools. Each operation here has a pair of
 * hooks. One takes an AIJsonSchemaCreateContext and is applied node by node while
 * Microsoft.Extensions.AI builds the parameter JSON schema; the other takes an
 * AIJsonSchemaTransformContext and is applied after creation. The creation-time hooks look at the
 * .NET type behind the current node and, for the enums MailClassification, IncludeBody,
 * MailImportance and SpecialMailFolderType or collections of them, pass the node and the enum's
 * member names to CustomParameterBinding. The after-creation hooks pass named collection
 * parameters, in camelCase and snake_case spelling, to
 * TransformNonNullableCollectionItemsSchemaNode. Each hook returns the node to use from then on,
 * often the one it received.
 */
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using Microsoft.Extensions.AI;

namespace RenriVel.AI.Tools;

static partial class EmailTools {
    /// <summary>
    /// Runs once the DeleteEmails schema exists, so it sees the whole schema rather than one node.
    /// The id list is named in both spellings; renaming the parameter means updating both strings.
    /// </summary>
    private static JsonNode TransformDeleteEmailsSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema) {
        schema = context.TransformNonNullableCollectionItemsSchemaNode(schema, "emailIds", "email_ids");
        return schema;
    }

    /// <summary>
    /// Pass-through: the DeleteFolder schema is kept exactly as the library generated it. Returning
    /// the incoming node is required, since a hook's return value replaces the node.
    /// </summary>
    private static JsonNode TransformDeleteFolderSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema) {
        return schema;
    }

    /// <summary>
    /// Nothing to rewrite after creation either, so the finished DeleteFolder schema is returned as
    /// is.
    /// </summary>
    private static JsonNode TransformDeleteFolderSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema) {
        return schema;
    }

    /// <summary>
    /// DisplayConversation has no enum or collection parameters handled here, so both of its hooks
    /// pass the node through.
    /// </summary>
    private static JsonNode TransformDisplayConversationSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema) {
        return schema;
    }

    private static JsonNode TransformDisplayConversationSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema) {
        return schema;
    }

    /// <summary>
    /// DisplayEmail hooks likewise pass the schema through unchanged at both stages.
    /// </summary>
    private static JsonNode TransformDisplayEmailSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema) {
        return schema;
    }

    private static JsonNode TransformDisplayEmailSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema) {
        return schema;
    }

    /// <summary>
    /// The spam-folder emptying hooks return the node untouched, as do the trash-folder ones below.
    /// </summary>
    private static JsonNode TransformEmptyEmailSpamFolderSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema) {
        return schema;
    }

    private static JsonNode TransformEmptyEmailSpamFolderSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema) {
        return schema;
    }

    private static JsonNode TransformEmptyEmailTrashFolderSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema) {
        return schema;
    }

    private static JsonNode TransformEmptyEmailTrashFolderSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema) {
        return schema;
    }

    private static JsonNode TransformGetConversationDataSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema) {
        // Matches both the plain enum and its nullable form, so an optional MailClassification
        // parameter gets the same list as a required one. Nodes of any other type fall through to
        // the return unchanged.
        if (context.TypeInfo.Type == typeof(MailClassification) || context.TypeInfo.Type == typeof(MailClassification?)) {
            // nameof yields each member's identifier as declared, for example "Promotions". A
            // renamed member is updated by the compiler, but a newly added member stays out of the
            // schema until it is written into this list and every other copy of it.
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, [
                JsonValue.Create(nameof(MailClassification.None)),
                JsonValue.Create(nameof(MailClassification.Personal)),
                JsonValue.Create(nameof(MailClassification.Social)),
                JsonValue.Create(nameof(MailClassification.Promotions)),
                JsonValue.Create(nameof(MailClassification.Updates)),
                JsonValue.Create(nameof(MailClassification.Forums)),
                JsonValue.Create(nameof(MailClassification.Missing))
            ]);
        }

        // Kind is Enumerable for collection types such as arrays and lists, and ElementType then
        // gives the item type. An enum node never has this kind, so at most one of the two
        // branches rewrites a given node.
        if (context.TypeInfo.Kind is JsonTypeInfoKind.Enumerable) {
            if (context.TypeInfo.ElementType == typeof(MailClassification) || context.TypeInfo.ElementType == typeof(MailClassification?)) {
                // The collection helper gets the same seven names as the scalar case; the two
                // lists must stay in step.
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, [
                    JsonValue.Create(nameof(MailClassification.None)),
                    JsonValue.Create(nameof(MailClassification.Personal)),
                    JsonValue.Create(nameof(MailClassification.Social)),
                    JsonValue.Create(nameof(MailClassification.Promotions)),
                    JsonValue.Create(nameof(MailClassification.Updates)),
                    JsonValue.Create(nameof(MailClassification.Forums)),
                    JsonValue.Create(nameof(MailClassification.Missing))
                ]);
            }
        }

        // The result is either the node handed in or the one a helper returned in its place.
        return schema;
    }

    /// <summary>
    /// After creation, the conversation id list is passed under its camelCase and snake_case names.
    /// </summary>
    private static JsonNode TransformGetConversationDataSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema) {
        schema = context.TransformNonNullableCollectionItemsSchemaNode(schema, "conversationIds", "conversation_ids");
        return schema;
    }

    /// <summary>
    /// Handles three enum types, each as a scalar and as a collection element. A node's type, or
    /// its element type, equals at most one of them, so at most one of the six branches changes any
    /// single node and the order of the blocks does not alter the result.
    /// </summary>
    private static JsonNode TransformGetEmailDataSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema) {
        if (context.TypeInfo.Type == typeof(IncludeBody) || context.TypeInfo.Type == typeof(IncludeBody?)) {
            // The nine names go to the helper in the order written here, whatever numeric values
            // the members carry.
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, [
                JsonValue.Create(nameof(IncludeBody.None)),
                JsonValue.Create(nameof(IncludeBody.Plain)),
                JsonValue.Create(nameof(IncludeBody.Html)),
                JsonValue.Create(nameof(IncludeBody.PlainAndHtml)),
                JsonValue.Create(nameof(IncludeBody.HtmlOrPlain)),
                JsonValue.Create(nameof(IncludeBody.PlainOrHtml)),
                JsonValue.Create(nameof(IncludeBody.HtmlAsPlaintext)),
                JsonValue.Create(nameof(IncludeBody.HtmlAsPlaintextOrPlain)),
                JsonValue.Create(nameof(IncludeBody.PlainOrHtmlAsPlaintext))
            ]);
        }

        // A collection of IncludeBody values gets the same nine names through the collection
        // variant.
        if (context.TypeInfo.Kind is JsonTypeInfoKind.Enumerable) {
            if (context.TypeInfo.ElementType == typeof(IncludeBody) || context.TypeInfo.ElementType == typeof(IncludeBody?)) {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, [
                    JsonValue.Create(nameof(IncludeBody.None)),
                    JsonValue.Create(nameof(IncludeBody.Plain)),
                    JsonValue.Create(nameof(IncludeBody.Html)),
                    JsonValue.Create(nameof(IncludeBody.PlainAndHtml)),
                    JsonValue.Create(nameof(IncludeBody.HtmlOrPlain)),
                    JsonValue.Create(nameof(IncludeBody.PlainOrHtml)),
                    JsonValue.Create(nameof(IncludeBody.HtmlAsPlaintext)),
                    JsonValue.Create(nameof(IncludeBody.HtmlAsPlaintextOrPlain)),
                    JsonValue.Create(nameof(IncludeBody.PlainOrHtmlAsPlaintext))
                ]);
            }
        }

        // These MailClassification blocks repeat the ones in the conversation hook word for word,
        // so a change to that enum's names has to be made in all four lists in this file.
        if (context.TypeInfo.Type == typeof(MailClassification) || context.TypeInfo.Type == typeof(MailClassification?)) {
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, [
                JsonValue.Create(nameof(MailClassification.None)),
                JsonValue.Create(nameof(MailClassification.Personal)),
                JsonValue.Create(nameof(MailClassification.Social)),
                JsonValue.Create(nameof(MailClassification.Promotions)),
                JsonValue.Create(nameof(MailClassification.Updates)),
                JsonValue.Create(nameof(MailClassification.Forums)),
                JsonValue.Create(nameof(MailClassification.Missing))
            ]);
        }

        if (context.TypeInfo.Kind is JsonTypeInfoKind.Enumerable) {
            if (context.TypeInfo.ElementType == typeof(MailClassification) || context.TypeInfo.ElementType == typeof(MailClassification?)) {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, [
                    JsonValue.Create(nameof(MailClassification.None)),
                    JsonValue.Create(nameof(MailClassification.Personal)),
                    JsonValue.Create(nameof(MailClassification.Social)),
                    JsonValue.Create(nameof(MailClassification.Promotions)),
                    JsonValue.Create(nameof(MailClassification.Updates)),
                    JsonValue.Create(nameof(MailClassification.Forums)),
                    JsonValue.Create(nameof(MailClassification.Missing))
                ]);
            }
        }

        // Same plain-or-nullable match as above, for the three-member importance enum.
        if (context.TypeInfo.Type == typeof(MailImportance) || context.TypeInfo.Type == typeof(MailImportance?)) {
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, [
                JsonValue.Create(nameof(MailImportance.Low)),
                JsonValue.Create(nameof(MailImportance.Normal)),
                JsonValue.Create(nameof(MailImportance.High))
            ]);
        }

        // Collections of MailImportance receive the same three names.
        if (context.TypeInfo.Kind is JsonTypeInfoKind.Enumerable) {
            if (context.TypeInfo.ElementType == typeof(MailImportance) || context.TypeInfo.ElementType == typeof(MailImportance?)) {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, [
                    JsonValue.Create(nameof(MailImportance.Low)),
                    JsonValue.Create(nameof(MailImportance.Normal)),
                    JsonValue.Create(nameof(MailImportance.High))
                ]);
            }
        }

        // Every branch reassigns schema, so this is the last replacement made, or the original
        // node if none matched.
        return schema;
    }

    /// <summary>
    /// Two collection parameters are handled in sequence; the second call receives the node
    /// returned by the first, so both rewrites end up in the result.
    /// </summary>
    private static JsonNode TransformGetEmailDataSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema) {
        schema = context.TransformNonNullableCollectionItemsSchemaNode(schema, "emailIds", "email_ids");
        schema = context.TransformNonNullableCollectionItemsSchemaNode(schema, "includeHeaders", "include_headers");
        return schema;
    }

    /// <summary>
    /// Listing accounts needs no schema changes at either stage.
    /// </summary>
    private static JsonNode TransformListEmailAccountsSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema) {
        return schema;
    }

    private static JsonNode TransformListEmailAccountsSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema) {
        return schema;
    }

    private static JsonNode TransformListEmailFoldersSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema) {
        // Folder listing exposes the nine SpecialMailFolderType names. The same list appears four
        // times in this file, here and in the special-folders-only hook, each as scalar and
        // collection, and all four must be edited together.
        if (context.TypeInfo.Type == typeof(SpecialMailFolderType) || context.TypeInfo.Type == typeof(SpecialMailFolderType?)) {
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, [
                JsonValue.Create(nameof(SpecialMailFolderType.None)),
                JsonValue.Create(nameof(SpecialMailFolderType.Inbox)),
                JsonValue.Create(nameof(SpecialMailFolderType.Outbox)),
                JsonValue.Create(nameof(SpecialMailFolderType.Sent)),
                JsonValue.Create(nameof(SpecialMailFolderType.Trash)),
                JsonValue.Create(nameof(SpecialMailFolderType.Drafts)),
                JsonValue.Create(nameof(SpecialMailFolderType.Spam)),
                JsonValue.Create(nameof(SpecialMailFolderType.Archive)),
                JsonValue.Create(nameof(SpecialMailFolderType.All))
            ]);
        }

        // A collection of folder types takes the collection variant with the same nine names.
        if (context.TypeInfo.Kind is JsonTypeInfoKind.Enumerable) {
            if (context.TypeInfo.ElementType == typeof(SpecialMailFolderType) || context.TypeInfo.ElementType == typeof(SpecialMailFolderType?)) {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, [
                    JsonValue.Create(nameof(SpecialMailFolderType.None)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Inbox)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Outbox)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Sent)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Trash)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Drafts)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Spam)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Archive)),
                    JsonValue.Create(nameof(SpecialMailFolderType.All))
                ]);
            }
        }

        return schema;
    }

    /// <summary>
    /// Nothing is rewritten after the folder listing schema is built.
    /// </summary>
    private static JsonNode TransformListEmailFoldersSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema) {
        return schema;
    }

    /// <summary>
    /// Same body as the folder listing hook, so both operations describe folder types with the same
    /// names.
    /// </summary>
    private static JsonNode TransformListSpecialEmailFoldersOnlySchemaNode(AIJsonSchemaCreateContext context, JsonNode schema) {
        if (context.TypeInfo.Type == typeof(SpecialMailFolderType) || context.TypeInfo.Type == typeof(SpecialMailFolderType?)) {
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, [
                JsonValue.Create(nameof(SpecialMailFolderType.None)),
                JsonValue.Create(nameof(SpecialMailFolderType.Inbox)),
                JsonValue.Create(nameof(SpecialMailFolderType.Outbox)),
                JsonValue.Create(nameof(SpecialMailFolderType.Sent)),
                JsonValue.Create(nameof(SpecialMailFolderType.Trash)),
                JsonValue.Create(nameof(SpecialMailFolderType.Drafts)),
                JsonValue.Create(nameof(SpecialMailFolderType.Spam)),
                JsonValue.Create(nameof(SpecialMailFolderType.Archive)),
                JsonValue.Create(nameof(SpecialMailFolderType.All))
            ]);
        }

        if (context.TypeInfo.Kind is JsonTypeInfoKind.Enumerable) {
            if (context.TypeInfo.ElementType == typeof(SpecialMailFolderType) || context.TypeInfo.ElementType == typeof(SpecialMailFolderType?)) {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, [
                    JsonValue.Create(nameof(SpecialMailFolderType.None)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Inbox)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Outbox)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Sent)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Trash)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Drafts)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Spam)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Archive)),
                    JsonValue.Create(nameof(SpecialMailFolderType.All))
                ]);
            }
        }

        return schema;
    }

    private static JsonNode TransformListSpecialEmailFoldersOnlySchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema) {
        return schema;
    }

    /// <summary>
    /// MoveConversations has no enum parameter handled here; only its id list is treated, after
    /// creation.
    /// </summary>
    private static JsonNode TransformMoveConversationsSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema) {
        return schema;
    }

    /// <summary>
    /// The conversation id list gets the same both-spellings call as in the conversation data hook.
    /// </summary>
    private static JsonNode TransformMoveConversationsSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema) {
        schema = context.TransformNonNullableCollectionItemsSchemaNode(schema, "conversationIds", "conversation_ids");
        return schema;
    }

    /// <summary>
    /// MoveEmails passes nodes through during creation; its id list is treated below.
    /// </summary>
    private static JsonNode TransformMoveEmailsSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema) {
        return schema;
    }

    /// <summary>
    /// Same call as for DeleteEmails and GetEmailData, keyed on the email id list.
    /// </summary>
    private static JsonNode TransformMoveEmailsSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema) {
        schema = context.TransformNonNullableCollectionItemsSchemaNode(schema, "emailIds", "email_ids");
        return schema;
    }

    /// <summary>
    /// MoveFolder schemas are returned unchanged at both stages.
    /// </summary>
    private static JsonNode TransformMoveFolderSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema) {
        return schema;
    }

    private static JsonNode TransformMoveFolderSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema) {
        return schema;
    }

    /// <summary>
    /// RenameFolder has no parameter that these hooks alter, so both return the schema as given.
    /// </summary>
    private static JsonNode TransformRenameFolderSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema) {
        return schema;
    }

    private static JsonNode TransformRenameFolderSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema) {
        return schema;
    }
}
