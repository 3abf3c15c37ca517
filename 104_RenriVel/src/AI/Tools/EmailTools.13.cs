/*
 * Supplies the schema hooks that shape how each email tool's parameters are described in JSON
 * schema for an AI client. Each tool has a pair of hooks. The create-time hook takes an
 * AIJsonSchemaCreateContext, inspects its JsonTypeInfo and passes enum member lists for the mail
 * enums. The after-creation hook takes an AIJsonSchemaTransformContext and applies the
 * non-nullable collection item rewrite to named list parameters. Both kinds thread one schema node
 * through a series of CustomParameterBinding calls and return it; a hook with nothing to change
 * returns its input as received.
 */
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using Microsoft.Extensions.AI;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.AI.Tools;

internal static partial class EmailTools
{
    /// <summary>
    /// After-creation hook for email creation: the node passes through five collection parameters
    /// in turn, each call receiving the node the previous one returned. The two string arguments
    /// are equal here because the parameter names are single words; elsewhere the first is the
    /// camelCase parameter name and the second its snake_case form, as with "emailIds" and
    /// "email_ids". A new list parameter on this tool gets the rewrite only if a line for it is
    /// added here.
    /// </summary>
    static JsonNode? TransformMcpCreateEmailSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "to", "to");
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "cc", "cc");
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "bcc", "bcc");
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "attachments", "attachments");
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "tags", "tags");
        return schema;
    }

    /// <summary>
    /// Returns the node untouched, so the schema for folder creation stands exactly as produced;
    /// the same pass-through shape recurs for every tool that needs no adjustment.
    /// </summary>
    static JsonNode? TransformMcpCreateEmailFolderSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode? TransformMcpCreateEmailFolderSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode? TransformMcpDeleteConversationsSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// Only the conversationIds list is rewritten; the pair links that camelCase parameter name to
    /// its snake_case name conversation_ids.
    /// </summary>
    static JsonNode? TransformMcpDeleteConversationsSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "conversationIds", "conversation_ids");
        return schema;
    }

    static JsonNode? TransformMcpDeleteEmailsSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode? TransformMcpDeleteEmailsSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "emailIds", "email_ids");
        return schema;
    }

    static JsonNode? TransformMcpDeleteFolderSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode? TransformMcpDeleteFolderSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// Display hooks for conversations and emails both pass the node through in both phases.
    /// </summary>
    static JsonNode? TransformMcpDisplayConversationSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode? TransformMcpDisplayConversationSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode? TransformMcpDisplayEmailSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode? TransformMcpDisplayEmailSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// Emptying the spam and trash folders needs no schema change at either phase.
    /// </summary>
    static JsonNode? TransformMcpEmptyEmailSpamFolderSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode? TransformMcpEmptyEmailSpamFolderSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode? TransformMcpEmptyEmailTrashFolderSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode? TransformMcpEmptyEmailTrashFolderSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// Create-time hook for conversation data: matches MailClassification either as the node's own
    /// type or, when the node is a collection, as its element type. Both the plain and nullable
    /// forms are compared because typeof(MailClassification?) is
    /// Nullable&lt;MailClassification&gt;, a distinct type, which is how an optional enum parameter
    /// is described.
    /// </summary>
    static JsonNode? TransformMcpGetConversationDataSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        if (context.TypeInfo.Type == typeof(MailClassification) ||
            context.TypeInfo.Type == typeof(MailClassification?))
        {
            // The seven values come from nameof, so they are the C# member names such as
            // "Promotions". Renaming a member changes the string passed, and a member added to the
            // enum is not passed until it is added to this list.
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, [
                JsonValue.Create(nameof(MailClassification.None)),
                JsonValue.Create(nameof(MailClassification.Personal)),
                JsonValue.Create(nameof(MailClassification.Social)),
                JsonValue.Create(nameof(MailClassification.Promotions)),
                JsonValue.Create(nameof(MailClassification.Updates)),
                JsonValue.Create(nameof(MailClassification.Forums)),
                JsonValue.Create(nameof(MailClassification.Missing))]);
        }
        // A List<MailClassification> node has Kind Enumerable with ElementType MailClassification,
        // so it reaches the collection form of the helper instead of the single-value one. The two
        // branches cannot both match one node, because an enum node is not of Enumerable kind.
        if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable)
        {
            if (context.TypeInfo.ElementType == typeof(MailClassification) ||
                context.TypeInfo.ElementType == typeof(MailClassification?))
            {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, [
                    JsonValue.Create(nameof(MailClassification.None)),
                    JsonValue.Create(nameof(MailClassification.Personal)),
                    JsonValue.Create(nameof(MailClassification.Social)),
                    JsonValue.Create(nameof(MailClassification.Promotions)),
                    JsonValue.Create(nameof(MailClassification.Updates)),
                    JsonValue.Create(nameof(MailClassification.Forums)),
                    JsonValue.Create(nameof(MailClassification.Missing))]);
            }
        }
        return schema;
    }

    /// <summary>
    /// Reading conversation data rewrites the conversationIds list, using the same pair as deleting
    /// and moving conversations.
    /// </summary>
    static JsonNode? TransformMcpGetConversationDataSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "conversationIds", "conversation_ids");
        return schema;
    }

    /// <summary>
    /// Email data takes three enum kinds, checked one after another on the same node. A node's type
    /// or element type equals at most one of IncludeBody, MailClassification and MailImportance. At
    /// most one of the six branches therefore rewrites it, and the order of the blocks does not
    /// change the result.
    /// </summary>
    static JsonNode? TransformMcpGetEmailDataSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        if (context.TypeInfo.Type == typeof(IncludeBody) ||
            context.TypeInfo.Type == typeof(IncludeBody?))
        {
            // Nine IncludeBody names, including combined choices such as PlainOrHtml and
            // HtmlAsPlaintextOrPlain. Like every list here, it is written out twice, once for a
            // single value and once for collections, so both copies must be edited together.
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, [
                JsonValue.Create(nameof(IncludeBody.None)),
                JsonValue.Create(nameof(IncludeBody.Plain)),
                JsonValue.Create(nameof(IncludeBody.Html)),
                JsonValue.Create(nameof(IncludeBody.PlainAndHtml)),
                JsonValue.Create(nameof(IncludeBody.HtmlOrPlain)),
                JsonValue.Create(nameof(IncludeBody.PlainOrHtml)),
                JsonValue.Create(nameof(IncludeBody.HtmlAsPlaintext)),
                JsonValue.Create(nameof(IncludeBody.HtmlAsPlaintextOrPlain)),
                JsonValue.Create(nameof(IncludeBody.PlainOrHtmlAsPlaintext))]);
        }
        if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable)
        {
            // For a collection node ElementType names the item type, so an IncludeBody array is
            // matched here and not by the single-value check above.
            if (context.TypeInfo.ElementType == typeof(IncludeBody) ||
                context.TypeInfo.ElementType == typeof(IncludeBody?))
            {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, [
                    JsonValue.Create(nameof(IncludeBody.None)),
                    JsonValue.Create(nameof(IncludeBody.Plain)),
                    JsonValue.Create(nameof(IncludeBody.Html)),
                    JsonValue.Create(nameof(IncludeBody.PlainAndHtml)),
                    JsonValue.Create(nameof(IncludeBody.HtmlOrPlain)),
                    JsonValue.Create(nameof(IncludeBody.PlainOrHtml)),
                    JsonValue.Create(nameof(IncludeBody.HtmlAsPlaintext)),
                    JsonValue.Create(nameof(IncludeBody.HtmlAsPlaintextOrPlain)),
                    JsonValue.Create(nameof(IncludeBody.PlainOrHtmlAsPlaintext))]);
            }
        }
        // This MailClassification block repeats the one in the conversation data hook, so if the
        // enum changes, the lists in the two hooks must be kept in step.
        if (context.TypeInfo.Type == typeof(MailClassification) ||
            context.TypeInfo.Type == typeof(MailClassification?))
        {
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, [
                JsonValue.Create(nameof(MailClassification.None)),
                JsonValue.Create(nameof(MailClassification.Personal)),
                JsonValue.Create(nameof(MailClassification.Social)),
                JsonValue.Create(nameof(MailClassification.Promotions)),
                JsonValue.Create(nameof(MailClassification.Updates)),
                JsonValue.Create(nameof(MailClassification.Forums)),
                JsonValue.Create(nameof(MailClassification.Missing))]);
        }
        if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable)
        {
            if (context.TypeInfo.ElementType == typeof(MailClassification) ||
                context.TypeInfo.ElementType == typeof(MailClassification?))
            {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, [
                    JsonValue.Create(nameof(MailClassification.None)),
                    JsonValue.Create(nameof(MailClassification.Personal)),
                    JsonValue.Create(nameof(MailClassification.Social)),
                    JsonValue.Create(nameof(MailClassification.Promotions)),
                    JsonValue.Create(nameof(MailClassification.Updates)),
                    JsonValue.Create(nameof(MailClassification.Forums)),
                    JsonValue.Create(nameof(MailClassification.Missing))]);
            }
        }
        // MailImportance follows the same pattern with three values; a nullable importance
        // parameter is caught by the second comparison, as for the other enums.
        if (context.TypeInfo.Type == typeof(MailImportance) ||
            context.TypeInfo.Type == typeof(MailImportance?))
        {
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, [
                JsonValue.Create(nameof(MailImportance.Low)),
                JsonValue.Create(nameof(MailImportance.Normal)),
                JsonValue.Create(nameof(MailImportance.High))]);
        }
        if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable)
        {
            if (context.TypeInfo.ElementType == typeof(MailImportance) ||
                context.TypeInfo.ElementType == typeof(MailImportance?))
            {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, [
                    JsonValue.Create(nameof(MailImportance.Low)),
                    JsonValue.Create(nameof(MailImportance.Normal)),
                    JsonValue.Create(nameof(MailImportance.High))]);
            }
        }
        return schema;
    }

    /// <summary>
    /// Two collection parameters are rewritten: the email id list and includeHeaders, whose
    /// snake_case name is include_headers. The second call works on the node returned by the first.
    /// </summary>
    static JsonNode? TransformMcpGetEmailDataSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "emailIds", "email_ids");
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "includeHeaders", "include_headers");
        return schema;
    }

    /// <summary>
    /// Listing accounts needs no schema change, so both hooks return the node they receive.
    /// </summary>
    static JsonNode? TransformMcpListEmailAccountsSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode? TransformMcpListEmailAccountsSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// Folder listing passes SpecialMailFolderType names, nine from None to All, either for a
    /// single-value node or for a collection of them.
    /// </summary>
    static JsonNode? TransformMcpListEmailFoldersSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        if (context.TypeInfo.Type == typeof(SpecialMailFolderType) ||
            context.TypeInfo.Type == typeof(SpecialMailFolderType?))
        {
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, [
                JsonValue.Create(nameof(SpecialMailFolderType.None)),
                JsonValue.Create(nameof(SpecialMailFolderType.Inbox)),
                JsonValue.Create(nameof(SpecialMailFolderType.Outbox)),
                JsonValue.Create(nameof(SpecialMailFolderType.Sent)),
                JsonValue.Create(nameof(SpecialMailFolderType.Trash)),
                JsonValue.Create(nameof(SpecialMailFolderType.Drafts)),
                JsonValue.Create(nameof(SpecialMailFolderType.Spam)),
                JsonValue.Create(nameof(SpecialMailFolderType.Archive)),
                JsonValue.Create(nameof(SpecialMailFolderType.All))]);
        }
        // The collection check applies the collection form of the helper to an array of folder
        // types, matched through ElementType.
        if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable)
        {
            if (context.TypeInfo.ElementType == typeof(SpecialMailFolderType) ||
                context.TypeInfo.ElementType == typeof(SpecialMailFolderType?))
            {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, [
                    JsonValue.Create(nameof(SpecialMailFolderType.None)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Inbox)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Outbox)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Sent)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Trash)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Drafts)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Spam)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Archive)),
                    JsonValue.Create(nameof(SpecialMailFolderType.All))]);
            }
        }
        return schema;
    }

    static JsonNode? TransformMcpListEmailFoldersSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// The SpecialMailFolderType handling here repeats the folder listing hook exactly. A change to
    /// the enum's members means editing four lists: both branches here and both in
    /// TransformMcpListEmailFoldersSchemaNode.
    /// </summary>
    static JsonNode? TransformMcpListSpecialEmailFoldersOnlySchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        if (context.TypeInfo.Type == typeof(SpecialMailFolderType) ||
            context.TypeInfo.Type == typeof(SpecialMailFolderType?))
        {
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, [
                JsonValue.Create(nameof(SpecialMailFolderType.None)),
                JsonValue.Create(nameof(SpecialMailFolderType.Inbox)),
                JsonValue.Create(nameof(SpecialMailFolderType.Outbox)),
                JsonValue.Create(nameof(SpecialMailFolderType.Sent)),
                JsonValue.Create(nameof(SpecialMailFolderType.Trash)),
                JsonValue.Create(nameof(SpecialMailFolderType.Drafts)),
                JsonValue.Create(nameof(SpecialMailFolderType.Spam)),
                JsonValue.Create(nameof(SpecialMailFolderType.Archive)),
                JsonValue.Create(nameof(SpecialMailFolderType.All))]);
        }
        if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable)
        {
            if (context.TypeInfo.ElementType == typeof(SpecialMailFolderType) ||
                context.TypeInfo.ElementType == typeof(SpecialMailFolderType?))
            {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, [
                    JsonValue.Create(nameof(SpecialMailFolderType.None)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Inbox)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Outbox)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Sent)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Trash)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Drafts)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Spam)),
                    JsonValue.Create(nameof(SpecialMailFolderType.Archive)),
                    JsonValue.Create(nameof(SpecialMailFolderType.All))]);
            }
        }
        return schema;
    }

    static JsonNode? TransformMcpListSpecialEmailFoldersOnlySchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode? TransformMcpMoveConversationsSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// Moving conversations rewrites the conversationIds list, with the same conversation_ids pair
    /// as the delete and data hooks.
    /// </summary>
    static JsonNode? TransformMcpMoveConversationsSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "conversationIds", "conversation_ids");
        return schema;
    }

    static JsonNode? TransformMcpMoveEmailsSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// The emailIds to email_ids pair here is shared with the delete and email data hooks.
    /// </summary>
    static JsonNode? TransformMcpMoveEmailsSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "emailIds", "email_ids");
        return schema;
    }

    /// <summary>
    /// The folder move and rename hooks pass the node through in both phases. An enum or list
    /// parameter added to these tools would need a branch or call here, following the patterns
    /// above.
    /// </summary>
    static JsonNode? TransformMcpMoveFolderSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode? TransformMcpMoveFolderSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode? TransformMcpRenameFolderSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    static JsonNode? TransformMcpRenameFolderSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        return schema;
    }
}
