/*
 * Adapts the email tools for calls from an AI model: it maps snake_case argument names in tool
 * calls onto the C# parameters of each tool method, and it rewrites parts of the JSON schemas that
 * describe those parameters. Each BindAIFunction…Parameter method is called once per parameter. It
 * returns a JSON binding when the parameter name matches one of its known names, and otherwise
 * hands the parameter to CustomParameterBinding.CustomDependencyInjectionBinding. The schema hooks
 * either replace the classification enum schema with a fixed list of uppercase values or apply a
 * non-nullable-items transform to named collection parameters. The binders share
 * GeneratedSerializerOptions, which must be set before any binder runs because each binder reads
 * it when it is called.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;

using Microsoft.Extensions.AI;
using Microsoft.Extensions.DependencyInjection;

namespace RenriVel.AI.Tools;

internal static partial class EmailTools
{
    /// <summary>
    /// Runs after a schema has been created for the search tool. It applies the non-nullable
    /// collection items transform to two parameters, passing each parameter's C# name and its
    /// snake_case JSON name.
    /// </summary>
    private static JsonNode TransformSearchEmailsInConversationSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        // Each call returns the node to keep working with, so the result is assigned back to
        // schema. The next call then builds on it, and a change made here is not lost if the
        // helper returns a different node.
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema,
            "folderIds", "folder_ids");
        // Uses the same pattern as the folderIds call above, so a sort_by schema passes through
        // both transforms in order.
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema,
            "sortBy", "sort_by");
        return schema;
    }

    /// <summary>
    /// Runs while each type's schema is being created for the update tool. Only the classification
    /// enum, its nullable form and collections of either are changed; every other type comes back
    /// unchanged.
    /// </summary>
    private static JsonNode TransformUpdateEmailSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        // Both the plain and the nullable enum type are checked, so optional and required
        // classification parameters get the same value list.
        if (context.TypeInfo.Type == typeof(RenriVel.Mail.Classification.MailClassification) ||
            context.TypeInfo.Type == typeof(RenriVel.Mail.Classification.MailClassification?))
        {
            // The seven values here must match the enum's members, and the collection branch below
            // keeps its own copy of the list. If a member is added or renamed, both lists need the
            // same edit, or the schema and the converter will disagree.
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema,
                [
                    JsonValue.Create("NONE"),
                    JsonValue.Create("PERSONAL"),
                    JsonValue.Create("SOCIAL"),
                    JsonValue.Create("PROMOTIONS"),
                    JsonValue.Create("UPDATES"),
                    JsonValue.Create("FORUMS"),
                    JsonValue.Create("MISSING"),
                ]);
        }
        // This check is separate from the one above because an enum's JsonTypeInfo kind is not
        // Enumerable. For any one node at most one branch applies: either the enum itself or a
        // collection whose ElementType is the enum.
        if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable)
        {
            // ElementType is compared with both the plain and the nullable enum. A list of
            // MailClassification? therefore gets the same item values as a list of
            // MailClassification.
            if (context.TypeInfo.ElementType == typeof(RenriVel.Mail.Classification.MailClassification) ||
                context.TypeInfo.ElementType == typeof(RenriVel.Mail.Classification.MailClassification?))
            {
                // Uses the collection variant of the helper, which receives the whole collection
                // schema rather than the item schema. The value list matches the single-value
                // branch item for item and in the same order.
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema,
                    [
                        JsonValue.Create("NONE"),
                        JsonValue.Create("PERSONAL"),
                        JsonValue.Create("SOCIAL"),
                        JsonValue.Create("PROMOTIONS"),
                        JsonValue.Create("UPDATES"),
                        JsonValue.Create("FORUMS"),
                        JsonValue.Create("MISSING"),
                    ]);
            }
        }
        // Returns the node unchanged when neither branch matched, so types that are not
        // classification types keep the schema that was generated for them.
        return schema;
    }

    /// <summary>
    /// Runs after the update tool's schema has been created. It applies the non-nullable items
    /// transform only to the tags parameter, whose C# name and JSON name are the same.
    /// </summary>
    private static JsonNode TransformUpdateEmailSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema,
            "tags", "tags");
        return schema;
    }

    /// <summary>
    /// Shared by every binder below except the create-email and search binders, which pass it
    /// through GetSnakeCaseSerializerOptions first. Because the field is static readonly, it can
    /// only be assigned in a static initializer or static constructor of this class.
    /// </summary>
    private static readonly JsonSerializerOptions GeneratedSerializerOptions;

    /// <summary>
    /// Builds the serializer options the binders use. It copies the shared snake-case options and
    /// then registers the generated enum converters on the copy.
    /// </summary>
    private static JsonSerializerOptions CreateGeneratedSerializerOptions()
    {
        // The copy constructor gives a new options instance, so the converter registration below
        // changes only the copy and leaves CustomParameterBinding.SnakeCaseSerializerOptions as it
        // was.
        JsonSerializerOptions serializerOptions = new(CustomParameterBinding.SnakeCaseSerializerOptions);
        // Configure changes the options in place, so this step must run before the options are
        // returned and used.
        GeneratedSnakeCaseEnumConverters.Configure(serializerOptions);
        return serializerOptions;
    }

    /// <summary>
    /// Binds a single JSON argument, folder_id. Any other parameter, for example an injected
    /// service, goes to the dependency injection binding.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionCheckEmailFolderStatusParameter(
        System.Reflection.ParameterInfo parameter)
    {
        // The name check uses ordinal string equality, so it is case-sensitive. Renaming the C#
        // parameter without updating this string would send it to dependency injection instead of
        // reading it from the tool-call arguments.
        if (parameter.Name == "folderId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "folder_id", GeneratedSerializerOptions);

        // This fallback is the last step in every binder in this file and handles any parameter
        // not matched above.
        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Maps three parameters to snake_case keys, for example conversationIds to conversation_ids
    /// and destinationFolderId to destination_folder_id.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionCopyConversationsParameter(
        System.Reflection.ParameterInfo parameter)
    {
        // cancellationToken is mapped to a JSON key with the same options as the other parameters,
        // so it does not reach the dependency injection fallback.
        if (parameter.Name == "cancellationToken")
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", GeneratedSerializerOptions);
        if (parameter.Name == "conversationIds")
            return CustomParameterBinding.CreateParameterBinding(parameter, "conversation_ids", GeneratedSerializerOptions);
        if (parameter.Name == "destinationFolderId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "destination_folder_id", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Uses the same three-way pattern as the conversation copy binder, but with email_ids as the
    /// key for the list of items.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionCopyEmailsParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", GeneratedSerializerOptions);
        if (parameter.Name == "emailIds")
            return CustomParameterBinding.CreateParameterBinding(parameter, "email_ids", GeneratedSerializerOptions);
        if (parameter.Name == "destinationFolderId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "destination_folder_id", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Copies a folder using the keys source_folder_id and destination_id. The destination key here
    /// is destination_id, not destination_folder_id as in the message copy binders.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionCopyFolderParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", GeneratedSerializerOptions);
        if (parameter.Name == "sourceFolderId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "source_folder_id", GeneratedSerializerOptions);
        if (parameter.Name == "destinationId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "destination_id", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Every branch passes options from GetSnakeCaseSerializerOptions, keyed by the attachment DTO
    /// array type, instead of using GeneratedSerializerOptions directly. This means the helper call
    /// is evaluated again each time a parameter matches.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionCreateEmailParameter(
        System.Reflection.ParameterInfo parameter)
    {
        // The same options expression repeats in all fifteen branches. A change to the attachment
        // type or to the options must be made on every line to keep the parameters consistent.
        if (parameter.Name == "cancellationToken")
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        // Names that are already single lowercase words, such as type, to, cc and bcc, keep the
        // same text as their JSON key.
        if (parameter.Name == "type")
            return CustomParameterBinding.CreateParameterBinding(parameter, "type", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        if (parameter.Name == "accountId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "account_id", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        if (parameter.Name == "to")
            return CustomParameterBinding.CreateParameterBinding(parameter, "to", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        if (parameter.Name == "cc")
            return CustomParameterBinding.CreateParameterBinding(parameter, "cc", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        if (parameter.Name == "bcc")
            return CustomParameterBinding.CreateParameterBinding(parameter, "bcc", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        if (parameter.Name == "from")
            return CustomParameterBinding.CreateParameterBinding(parameter, "from", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        if (parameter.Name == "subject")
            return CustomParameterBinding.CreateParameterBinding(parameter, "subject", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        // Compound names become snake_case keys, for example plainBody becomes plain_body.
        if (parameter.Name == "plainBody")
            return CustomParameterBinding.CreateParameterBinding(parameter, "plain_body", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        if (parameter.Name == "htmlBody")
            return CustomParameterBinding.CreateParameterBinding(parameter, "html_body", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        if (parameter.Name == "originalEmailId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "original_email_id", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        // This is the parameter whose DTO array type is also passed to the options helper on every
        // branch.
        if (parameter.Name == "attachments")
            return CustomParameterBinding.CreateParameterBinding(parameter, "attachments", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        if (parameter.Name == "tags")
            return CustomParameterBinding.CreateParameterBinding(parameter, "tags", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        if (parameter.Name == "category")
            return CustomParameterBinding.CreateParameterBinding(parameter, "category", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        if (parameter.Name == "importance")
            return CustomParameterBinding.CreateParameterBinding(parameter, "importance", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));
        // sendImmediately is the last mapped name. Any parameter after it in the method signature
        // that is not listed above falls through to dependency injection.
        if (parameter.Name == "sendImmediately")
            return CustomParameterBinding.CreateParameterBinding(parameter, "send_immediately", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(CreateEmailAttachmentDto[])));

        // Reached for any parameter name not listed above.
        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// This binder has no cancellationToken branch, so a token parameter on the folder-creation
    /// tool would go to dependency injection.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionCreateEmailFolderParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "destinationId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "destination_id", GeneratedSerializerOptions);
        if (parameter.Name == "displayName")
            return CustomParameterBinding.CreateParameterBinding(parameter, "display_name", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// permanently is already a single lowercase word, so its JSON key is the same as its C# name.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionDeleteConversationsParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", GeneratedSerializerOptions);
        if (parameter.Name == "conversationIds")
            return CustomParameterBinding.CreateParameterBinding(parameter, "conversation_ids", GeneratedSerializerOptions);
        if (parameter.Name == "permanently")
            return CustomParameterBinding.CreateParameterBinding(parameter, "permanently", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Follows the conversation delete binder but takes email_ids as the key for the items.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionDeleteEmailsParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", GeneratedSerializerOptions);
        if (parameter.Name == "emailIds")
            return CustomParameterBinding.CreateParameterBinding(parameter, "email_ids", GeneratedSerializerOptions);
        if (parameter.Name == "permanently")
            return CustomParameterBinding.CreateParameterBinding(parameter, "permanently", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Binds folder_id together with cancellation_token. Any other parameter is resolved through
    /// dependency injection.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionDeleteFolderParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", GeneratedSerializerOptions);
        if (parameter.Name == "folderId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "folder_id", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Binds only conversation_id. With no cancellationToken branch, a token parameter on this tool
    /// would go to the fallback.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionDisplayConversationParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "conversationId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "conversation_id", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Binds only email_id, in the same way as the conversation display binder.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionDisplayEmailParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "emailId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "email_id", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Binds account_id and cancellation_token. The trash-folder binder below maps exactly the same
    /// two names.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionEmptyEmailSpamFolderParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", GeneratedSerializerOptions);
        if (parameter.Name == "accountId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "account_id", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Has the same mapping as the spam-folder binder, so a parameter rename on one tool does not
    /// affect the other.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionEmptyEmailTrashFolderParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", GeneratedSerializerOptions);
        if (parameter.Name == "accountId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "account_id", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Each include flag maps one to one, for example includeEmailIds to include_email_ids.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionGetConversationDataParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", GeneratedSerializerOptions);
        if (parameter.Name == "conversationIds")
            return CustomParameterBinding.CreateParameterBinding(parameter, "conversation_ids", GeneratedSerializerOptions);
        if (parameter.Name == "includeRecipients")
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_recipients", GeneratedSerializerOptions);
        if (parameter.Name == "includeSenders")
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_senders", GeneratedSerializerOptions);
        if (parameter.Name == "includeSubject")
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_subject", GeneratedSerializerOptions);
        if (parameter.Name == "includeTags")
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_tags", GeneratedSerializerOptions);
        if (parameter.Name == "includePreview")
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_preview", GeneratedSerializerOptions);
        if (parameter.Name == "includeEmailIds")
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_email_ids", GeneratedSerializerOptions);
        // Produces the longest key in this binder, scope_email_ids_to_folder_id, by splitting each
        // capital letter of the C# name into an underscore-separated word.
        if (parameter.Name == "scopeEmailIdsToFolderId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "scope_email_ids_to_folder_id", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Binds twelve names: the token, email_ids and ten include flags such as include_cc and
    /// include_headers.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionGetEmailDataParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", GeneratedSerializerOptions);
        if (parameter.Name == "emailIds")
            return CustomParameterBinding.CreateParameterBinding(parameter, "email_ids", GeneratedSerializerOptions);
        if (parameter.Name == "includeFolderId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_folder_id", GeneratedSerializerOptions);
        if (parameter.Name == "includeTo")
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_to", GeneratedSerializerOptions);
        if (parameter.Name == "includeCc")
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_cc", GeneratedSerializerOptions);
        if (parameter.Name == "includeBcc")
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_bcc", GeneratedSerializerOptions);
        if (parameter.Name == "includeTags")
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_tags", GeneratedSerializerOptions);
        if (parameter.Name == "includePreview")
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_preview", GeneratedSerializerOptions);
        if (parameter.Name == "includeNotes")
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_notes", GeneratedSerializerOptions);
        if (parameter.Name == "includeBody")
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_body", GeneratedSerializerOptions);
        if (parameter.Name == "includeAttachments")
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_attachments", GeneratedSerializerOptions);
        if (parameter.Name == "includeHeaders")
            return CustomParameterBinding.CreateParameterBinding(parameter, "include_headers", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Binds account_id, parent_folder_id and list_subfolders. This binder has no cancellationToken
    /// branch.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionListEmailFoldersParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "accountId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "account_id", GeneratedSerializerOptions);
        if (parameter.Name == "parentFolderId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "parent_folder_id", GeneratedSerializerOptions);
        // listSubfolders maps to list_subfolders, with no underscore inside "subfolders" because
        // the C# name has no capital letter there.
        if (parameter.Name == "listSubfolders")
            return CustomParameterBinding.CreateParameterBinding(parameter, "list_subfolders", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Binds only account_id. Every other parameter is resolved through dependency injection.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionListSpecialEmailFoldersOnlyParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "accountId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "account_id", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Uses the same key set as the conversation copy binder: cancellation_token, conversation_ids
    /// and destination_folder_id.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionMoveConversationsParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", GeneratedSerializerOptions);
        if (parameter.Name == "conversationIds")
            return CustomParameterBinding.CreateParameterBinding(parameter, "conversation_ids", GeneratedSerializerOptions);
        if (parameter.Name == "destinationFolderId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "destination_folder_id", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Uses the same key set as the email copy binder, with email_ids and destination_folder_id.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionMoveEmailsParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", GeneratedSerializerOptions);
        if (parameter.Name == "emailIds")
            return CustomParameterBinding.CreateParameterBinding(parameter, "email_ids", GeneratedSerializerOptions);
        if (parameter.Name == "destinationFolderId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "destination_folder_id", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Like the folder copy binder, it uses destination_id rather than destination_folder_id as the
    /// destination key.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionMoveFolderParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "cancellationToken")
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", GeneratedSerializerOptions);
        if (parameter.Name == "sourceFolderId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "source_folder_id", GeneratedSerializerOptions);
        if (parameter.Name == "destinationId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "destination_id", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Binds folder_id and new_display_name. No cancellationToken branch is present.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionRenameFolderParameter(
        System.Reflection.ParameterInfo parameter)
    {
        if (parameter.Name == "folderId")
            return CustomParameterBinding.CreateParameterBinding(parameter, "folder_id", GeneratedSerializerOptions);
        if (parameter.Name == "newDisplayName")
            return CustomParameterBinding.CreateParameterBinding(parameter, "new_display_name", GeneratedSerializerOptions);

        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

    /// <summary>
    /// Every branch passes options from GetSnakeCaseSerializerOptions, keyed by the search query
    /// DTO type, in the same way the create-email binder uses its attachment array type.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionSearchEmailConversationsParameter(
        System.Reflection.ParameterInfo parameter)
    {
        // The options expression is the same on all six branches. A change to the query type must
        // be made on each one.
        if (parameter.Name == "cancellationToken")
            return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(EmailSearchQueryDto)));
        if (parameter.Name == "location")
            return CustomParameterBinding.CreateParameterBinding(parameter, "location", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(EmailSearchQueryDto)));
        if (parameter.Name == "query")
            return CustomParameterBinding.CreateParameterBinding(parameter, "query", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(EmailSearchQueryDto)));
        // sortBy maps to sort_by, which is the same JSON name the search schema hook passes when
        // it transforms this parameter's collection items.
        if (parameter.Name == "sortBy")
            return CustomParameterBinding.CreateParameterBinding(parameter, "sort_by", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(EmailSearchQueryDto)));
        if (parameter.Name == "limit")
            return CustomParameterBinding.CreateParameterBinding(parameter, "limit", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(EmailSearchQueryDto)));
        if (parameter.Name == "offset")
            return CustomParameterBinding.CreateParameterBinding(parameter, "offset", CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, typeof(EmailSearchQueryDto)));

        // Reached for any parameter other than the six named above.
        return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
    }

}
