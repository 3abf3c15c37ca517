/*
 * Supplies the JSON plumbing for a set of MCP email tools: schema-node hooks, a factory for
 * serializer options, and one parameter binder per tool. Each binder gets a reflected method
 * parameter and compares its C# name, case-sensitively, against a fixed list. On a match it
 * returns a binding keyed by the snake_case argument name, using snake_case serializer options. An
 * unmatched or unnamed parameter falls through to the dependency-injection binding. The schema
 * hooks either adjust named collection properties after a node is built, or replace the schema of
 * MailClassification values and collections with seven fixed strings. Every binder reads
 * McpGeneratedSerializerOptions, so that property must hold a value before any binder runs.
 */
using RenriVel.Mail.Classification;
using Microsoft.Extensions.AI;
using ModelContextProtocol.Server;
using System;
using RenriVel.Resources;
using RenriVel.MCP;
using RenriVel.AI;
using System.Text.Json.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Linq;
using System.Text.Json.Nodes;

namespace RenriVel.AI.Tools;

internal static partial class EmailTools
{
    /// <summary>
    /// Runs after a schema node has been built for the search-in-conversation tool. Each call
    /// passes the C# parameter name together with its JSON argument name, so folderIds pairs with
    /// folder_ids and sortBy with sort_by. No other property is touched.
    /// </summary>
    private static JsonNode TransformMcpSearchEmailsInConversationSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "folderIds", "folder_ids");
        // The second call receives the node returned by the first, so both adjustments build on
        // each other. The method then returns whatever the last call produced, which is not
        // necessarily the node that was passed in.
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "sortBy", "sort_by");
        return schema;
    }

    /// <summary>
    /// Runs for each node while the update-email schema is being created, and branches on the type
    /// in context.TypeInfo. A single classification value is handled by the first block, and a
    /// collection of classifications by the second.
    /// </summary>
    private static JsonNode TransformMcpUpdateEmailSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        // The nullable form is compared as well, so an optional classification parameter gets the
        // same value list as a required one.
        if (context.TypeInfo.Type == typeof(RenriVel.Mail.Classification.MailClassification) ||
            context.TypeInfo.Type == typeof(RenriVel.Mail.Classification.MailClassification?))
        {
            // The seven strings are written out as literals rather than read from the type. The
            // collection block below repeats the same seven values in the same order, so any
            // change to the accepted values has to be made in both places.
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

        // Kind Enumerable together with ElementType catches sequences of classifications, such as
        // MailClassification[] or List<MailClassification?>. A plain enum value is not reported
        // with the Enumerable kind, so it is left to the block above.
        if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable &&
            (context.TypeInfo.ElementType == typeof(RenriVel.Mail.Classification.MailClassification) ||
             context.TypeInfo.ElementType == typeof(RenriVel.Mail.Classification.MailClassification?)))
        {
            // This is the collection variant of the same transform, and it is given the identical
            // list of values.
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

        // Any other type passes through untouched. For example, a string parameter's node comes
        // back exactly as it was generated.
        return schema;
    }

    /// <summary>
    /// Runs after the update-email schema has been built and adjusts only the tags property. The C#
    /// name and the JSON name are identical because a single lowercase word has no snake_case
    /// change.
    /// </summary>
    private static JsonNode TransformMcpUpdateEmailSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "tags", "tags");
        return schema;
    }

    /// <summary>
    /// The property is get-only, so the language lets it be assigned only in an initializer or a
    /// static constructor. Every binder below reads it. The create-email and search-conversations
    /// binders use it as the base passed to GetSnakeCaseSerializerOptions.
    /// </summary>
    private static JsonSerializerOptions McpGeneratedSerializerOptions { get; }

    /// <summary>
    /// Builds a fresh options instance on each call: it starts from a copy of the shared snake_case
    /// options and then lets GeneratedSnakeCaseEnumConverters register its enum handling on that
    /// copy.
    /// </summary>
    private static JsonSerializerOptions CreateMcpGeneratedSerializerOptions()
    {
        // The copy constructor is needed because System.Text.Json makes an options instance
        // read-only once it has been used. Copying also means the converters added next never leak
        // into the shared SnakeCaseSerializerOptions.
        var options = new JsonSerializerOptions(CustomParameterBinding.SnakeCaseSerializerOptions);
        GeneratedSnakeCaseEnumConverters.Configure(options);
        return options;
    }

    /// <summary>
    /// Only folderId is read from the tool arguments, under the name folder_id. Every other
    /// parameter is resolved through the dependency-injection binding.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpCheckEmailFolderStatusParameter(System.Reflection.ParameterInfo parameter)
    {
        // String == is an ordinal, case-sensitive comparison. A parameter whose Name is null
        // compares unequal and falls through. If the C# parameter is renamed without changing this
        // literal, it silently moves to dependency injection.
        if (parameter.Name == "folderId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "folder_id", McpGeneratedSerializerOptions);
        }

        // This is the fallback shared by every binder. Whatever is not named in the checks above
        // is handed to CustomDependencyInjectionBinding.
        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Three names are mapped here. cancellationToken is bound as a named argument,
    /// cancellation_token, in the same way as the IDs, instead of being left to the fallback.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpCopyConversationsParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "conversationIds")
        {
            // The snake_case form inserts an underscore before each capital letter and lowercases
            // it, so conversationIds becomes conversation_ids.
            return CustomParameterBinding.CreateParameterBinding(parameter, "conversation_ids", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "destinationFolderId")
        {
            // The JSON name is destination_folder_id here, whereas the folder binders use
            // destination_id. Each JSON name follows its own C# parameter name, so the two must be
            // renamed together.
            return CustomParameterBinding.CreateParameterBinding(parameter, "destination_folder_id", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Same shape as the conversation-copy binder, with emailIds mapped to email_ids in place of
    /// conversation IDs.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpCopyEmailsParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "emailIds")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "email_ids", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "destinationFolderId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "destination_folder_id", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Copying a folder maps sourceFolderId and destinationId, plus the cancellation token.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpCopyFolderParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "sourceFolderId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "source_folder_id", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "destinationId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "destination_id", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Sixteen parameter names are mapped for email creation. Every match derives its options
    /// through GetSnakeCaseSerializerOptions, with McpGeneratedSerializerOptions as the base and
    /// CreateEmailAttachmentDto[] as the type. This applies even to plain values such as subject,
    /// and the options are derived again for each matched parameter.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpCreateEmailParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        }

        if (parameter.Name == "type")
        {
            // Single lowercase words such as type, to, cc, bcc, from and subject keep the same
            // name in JSON.
            return CustomParameterBinding.CreateParameterBinding(parameter, "type", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        }

        if (parameter.Name == "accountId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "account_id", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        }

        if (parameter.Name == "to")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "to", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        }

        if (parameter.Name == "cc")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "cc", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        }

        if (parameter.Name == "bcc")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "bcc", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        }

        if (parameter.Name == "from")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "from", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        }

        if (parameter.Name == "subject")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "subject", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        }

        if (parameter.Name == "plainBody")
        {
            // plainBody becomes plain_body: the capital B turns into an underscore followed by b.
            return CustomParameterBinding.CreateParameterBinding(parameter, "plain_body", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        }

        if (parameter.Name == "htmlBody")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "html_body", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        }

        if (parameter.Name == "originalEmailId")
        {
            // originalEmailId becomes original_email_id, with one underscore inserted per capital
            // letter.
            return CustomParameterBinding.CreateParameterBinding(parameter, "original_email_id", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        }

        if (parameter.Name == "attachments")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "attachments", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        }

        if (parameter.Name == "tags")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "tags", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        }

        if (parameter.Name == "category")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "category", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        }

        if (parameter.Name == "importance")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "importance", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        }

        if (parameter.Name == "sendImmediately")
        {
            // sendImmediately becomes send_immediately.
            return CustomParameterBinding.CreateParameterBinding(parameter, "send_immediately", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        }

        // A parameter not among the sixteen names goes to the dependency-injection binding.
        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// This binder has no cancellationToken check. A parameter with that name, if the method has
    /// one, is not matched here and goes to the fallback.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpCreateEmailFolderParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "destinationId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "destination_id", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "displayName")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "display_name", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// The permanently flag keeps its name unchanged, because it has no capital letters.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpDeleteConversationsParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "conversationIds")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "conversation_ids", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "permanently")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "permanently", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Mirrors the conversation-delete binder, using emailIds and email_ids.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpDeleteEmailsParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "emailIds")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "email_ids", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "permanently")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "permanently", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Only the token and folderId are read from the arguments. Everything else is resolved from
    /// dependency injection.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpDeleteFolderParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "folderId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "folder_id", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Binds only conversationId and has no token check, so any other parameter is resolved through
    /// the fallback.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpDisplayConversationParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "conversationId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "conversation_id", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Binds only emailId, as email_id. Every other parameter goes to the fallback.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpDisplayEmailParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "emailId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "email_id", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Has the same body as the trash-folder binder below, so both tools take account_id and
    /// cancellation_token as their JSON argument names.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpEmptyEmailSpamFolderParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "accountId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "account_id", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpEmptyEmailTrashFolderParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "accountId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "account_id", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Nine names are mapped: the token, the conversation IDs and seven flags. Each one is a direct
    /// camelCase-to-snake_case rename.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpGetConversationDataParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "conversationIds")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "conversation_ids", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "includeRecipients")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_recipients", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "includeSenders")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_senders", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "includeSubject")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_subject", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "includeTags")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_tags", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "includePreview")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_preview", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "includeEmailIds")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_email_ids", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "scopeEmailIdsToFolderId")
        {
            // A worked case: scopeEmailIdsToFolderId splits at each capital into scope, email,
            // ids, to, folder and id. The result is scope_email_ids_to_folder_id; Ids yields _ids,
            // not an underscore per letter.
            return CustomParameterBinding.CreateParameterBinding(parameter, "scope_email_ids_to_folder_id", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Twelve names are mapped: the token, emailIds and ten include flags. Like the other binders,
    /// it returns on the first matching name.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpGetEmailDataParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "emailIds")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "email_ids", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "includeFolderId")
        {
            // includeFolderId becomes include_folder_id: two capitals give two underscores.
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_folder_id", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "includeTo")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_to", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "includeCc")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_cc", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "includeBcc")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_bcc", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "includeTags")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_tags", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "includePreview")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_preview", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "includeNotes")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_notes", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "includeBody")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_body", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "includeAttachments")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_attachments", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "includeHeaders")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_headers", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Three arguments are mapped and no token is checked. listSubfolders becomes list_subfolders,
    /// because the lowercase f in Subfolders adds no underscore.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpListEmailFoldersParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "accountId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "account_id", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "parentFolderId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "parent_folder_id", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "listSubfolders")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "list_subfolders", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// accountId is the only argument read from the tool call. Everything else comes from
    /// dependency injection.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpListSpecialEmailFoldersOnlyParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "accountId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "account_id", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Uses the same names as the conversation-copy binder, so a client can send the same argument
    /// keys to either tool.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpMoveConversationsParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "conversationIds")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "conversation_ids", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "destinationFolderId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "destination_folder_id", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Uses the same names as the email-copy binder: cancellation_token, email_ids and
    /// destination_folder_id.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpMoveEmailsParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "emailIds")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "email_ids", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "destinationFolderId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "destination_folder_id", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Same mapping as the folder-copy binder: source_folder_id and destination_id.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpMoveFolderParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "sourceFolderId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "source_folder_id", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "destinationId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "destination_id", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// newDisplayName becomes new_display_name, while folderId maps to folder_id as it does in the
    /// other folder binders.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpRenameFolderParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "folderId")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "folder_id", McpGeneratedSerializerOptions);
        }

        if (parameter.Name == "newDisplayName")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "new_display_name", McpGeneratedSerializerOptions);
        }

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Six names are mapped for the conversation search. Each match derives its options with
    /// EmailSearchQueryDto as the type, in the same way the create-email binder uses the attachment
    /// array type.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpSearchEmailConversationsParameter(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(EmailSearchQueryDto)));
        }

        if (parameter.Name == "location")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "location", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(EmailSearchQueryDto)));
        }

        if (parameter.Name == "query")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "query", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(EmailSearchQueryDto)));
        }

        if (parameter.Name == "sortBy")
        {
            // sort_by here is the same JSON name that the search-in-conversation schema hook pairs
            // with sortBy.
            return CustomParameterBinding.CreateParameterBinding(parameter, "sort_by", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(EmailSearchQueryDto)));
        }

        if (parameter.Name == "limit")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "limit", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(EmailSearchQueryDto)));
        }

        if (parameter.Name == "offset")
        {
            return CustomParameterBinding.CreateParameterBinding(parameter, "offset", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, typeof(EmailSearchQueryDto)));
        }

        // Parameters not among the six search names are resolved through dependency injection.
        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }
}
