/*
 * Binds the email tools' C# parameters and shapes their JSON schemas for AI function and MCP use.
 * Three binder methods map the known parameter names of the search, conversation search and update
 * tools to snake_case JSON argument names and build a binding through CustomParameterBinding.
 * Every unrecognised parameter goes to dependency-injection binding instead. Pairs of schema hooks
 * follow for each tool: one receives an AIJsonSchemaCreateContext while a node is generated, the
 * other an AIJsonSchemaTransformContext afterwards. Most hooks return the node unchanged; the copy
 * hooks pass their id collections to a helper, and the create-email hook rewrites three enum
 * schemas and turns the attachment array into a four-variant polymorphic schema.
 */
using RenriVel.Resources;
using Microsoft.Extensions.AI;
using System.Reflection;
using System.Text.Json.Nodes;

namespace RenriVel.AI.Tools;

/// <summary>
/// Provides a set of tools for email operations. All tools in this class are decorated with both
/// <see cref="AIFunctionsTypeAttribute"/> and <see cref="McpServerToolTypeAttribute"/>, enabling consumption by AI
/// frameworks and the Model Context Protocol (MCP).
/// </summary>
/// <remarks>
/// This class aggregates support for common email list operations, including sending, receiving,
/// folder management, searching, copying, and deletion. It is designed to be extensible and
/// integrates with modern .NET and MCP infrastructures. Refer to the <see cref="AIFunctions"/> property
/// for a list of invocable functions.
/// Classes containing AI tools are required to be internal or public, and all AI expose tool methods must be public.
/// </remarks>
internal static partial class EmailTools
{
    /// <summary>
    /// Binder for the search tool: a parameter's C# name picks its JSON argument name, so sortBy
    /// becomes sort_by and cancellationToken becomes cancellation_token, while location, query,
    /// limit and offset keep their names.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionSearchEmailsParameter(ParameterInfo parameter)
    {
        // A null result marks a parameter that is not read from the JSON arguments. Matching is
        // exact and case-sensitive on the reflected name, so renaming a parameter without updating
        // this switch moves it to the dependency-injection path.
        string? jsonName = parameter.Name switch
        {
            "cancellationToken" => "cancellation_token",
            "location" => "location",
            "query" => "query",
            "sortBy" => "sort_by",
            "limit" => "limit",
            "offset" => "offset",
            _ => null
        };

        if (jsonName is null)
        {
            // Any parameter not listed in the switch is resolved through CustomParameterBinding's
            // dependency-injection binding rather than from the JSON arguments.
            return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
        }

        // Known arguments are bound with snake_case options derived from
        // GeneratedSerializerOptions, with EmailSearchQueryDto given as the extra type those
        // options cover.
        return CustomParameterBinding.CreateParameterBinding(parameter, jsonName,
            CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, new[] { typeof(EmailSearchQueryDto) }));
    }

    /// <summary>
    /// Conversation search binder: same scheme as the search binder, but with conversationId and
    /// folderIds instead of location, mapped to conversation_id and folder_ids.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionSearchEmailsInConversationParameter(ParameterInfo parameter)
    {
        string? jsonName = parameter.Name switch
        {
            "cancellationToken" => "cancellation_token",
            "conversationId" => "conversation_id",
            "folderIds" => "folder_ids",
            "query" => "query",
            "sortBy" => "sort_by",
            "limit" => "limit",
            "offset" => "offset",
            _ => null
        };

        if (jsonName is null)
        {
            return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
        }

        // Uses the same snake_case options and EmailSearchQueryDto type list as the plain search
        // binder, so the query argument is configured the same way for both tools.
        return CustomParameterBinding.CreateParameterBinding(parameter, jsonName,
            CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions, new[] { typeof(EmailSearchQueryDto) }));
    }

    /// <summary>
    /// Update binder: maps the email id and the flag, tag, category, notes and snooze fields, for
    /// example snoozedUntil to snoozed_until and isUnread to is_unread.
    /// </summary>
    private static AIFunctionFactoryOptions.ParameterBindingOptions BindAIFunctionUpdateEmailParameter(ParameterInfo parameter)
    {
        // This switch has no cancellationToken entry, so a parameter with that name on the update
        // tool takes the dependency-injection path, unlike in the two search binders.
        string? jsonName = parameter.Name switch
        {
            "emailId" => "email_id",
            "isUnread" => "is_unread",
            "isFlagged" => "is_flagged",
            "isPinned" => "is_pinned",
            "tags" => "tags",
            "category" => "category",
            "notes" => "notes",
            "snoozedUntil" => "snoozed_until",
            _ => null
        };

        if (jsonName is null)
        {
            return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
        }

        // Known update arguments are bound with GeneratedSerializerOptions as they are, without
        // the snake_case wrapper and extra type list that the search binders use.
        return CustomParameterBinding.CreateParameterBinding(parameter, jsonName, GeneratedSerializerOptions);
    }

    /// <summary>
    /// Built once, in the static constructor.
    /// </summary>
    public static AIFunction[] AIFunctions { get; }

    /// <summary>
    /// Being static and get-only, this can be set only in a static initializer or the static
    /// constructor, so after type initialization the array reference stays fixed for the life of
    /// the process.
    /// </summary>
    public static AIFunction[] AIFunctionsApprovalDescriptions { get; }

    /// <summary>
    /// Returns the snake_case JSON schema node guaranteed for the parameter object.
    /// </summary>
    private static JsonNode TransformMcpCheckEmailFolderStatusSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        // Returns the generated node untouched; no type reached by this tool's schema is rewritten
        // during creation.
        return schema;
    }

    /// <summary>
    /// Returns the snake_case JSON schema node guaranteed for the parameter object and its nested properties.
    /// </summary>
    private static JsonNode TransformMcpCheckEmailFolderStatusSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        // The after-creation hook for the same tool also returns the finished node unchanged.
        return schema;
    }

    /// <summary>
    /// Returns the snake_case JSON schema node guaranteed for the parameter object.
    /// </summary>
    private static JsonNode TransformMcpCopyConversationsSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        // The copy-conversations creation hook passes each node through as generated; the only
        // adjustment for this tool happens in the after-creation hook below.
        return schema;
    }

    /// <summary>
    /// Returns the snake_case JSON schema node guaranteed for the parameter object and its nested properties.
    /// </summary>
    private static JsonNode TransformMcpCopyConversationsSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        // Gives the helper the C# parameter name conversationIds together with its JSON name
        // conversation_ids for the collection it adjusts; the node it returns replaces the
        // original one.
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "conversationIds", "conversation_ids");
        return schema;
    }

    /// <summary>
    /// Returns the snake_case JSON schema node guaranteed for the parameter object.
    /// </summary>
    private static JsonNode TransformMcpCopyEmailsSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// Returns the snake_case JSON schema node guaranteed for the parameter object and its nested properties.
    /// </summary>
    private static JsonNode TransformMcpCopyEmailsSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        // Same pattern as the conversation copy hook, using emailIds and email_ids; renaming the
        // parameter requires updating both strings here.
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "emailIds", "email_ids");
        return schema;
    }

    /// <summary>
    /// Returns the snake_case JSON schema node guaranteed for the parameter object.
    /// </summary>
    private static JsonNode TransformMcpCopyFolderSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        // Copy-folder hooks, in both phases, leave the schema exactly as generated.
        return schema;
    }

    /// <summary>
    /// Returns the snake_case JSON schema node guaranteed for the parameter object and its nested properties.
    /// </summary>
    private static JsonNode TransformMcpCopyFolderSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// Returns the snake_case JSON schema node guaranteed for the parameter object.
    /// </summary>
    private static JsonNode TransformMcpCreateEmailSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        // Each check compares context.TypeInfo against an enum and its nullable form, so an
        // EmailReplyType? node gets the same rewrite as EmailReplyType. The allowed values come
        // from nameof, so renaming an enum member updates the list at compile time, but a newly
        // added member must be added to the list by hand.
        if (context.TypeInfo.Type == typeof(EmailTools.EmailReplyType) ||
            context.TypeInfo.Type == typeof(EmailTools.EmailReplyType?))
        {
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema,
                JsonValue.Create(nameof(EmailTools.EmailReplyType.New)),
                JsonValue.Create(nameof(EmailTools.EmailReplyType.Reply)),
                JsonValue.Create(nameof(EmailTools.EmailReplyType.Forward)));
        }
        else if (context.TypeInfo.Kind == System.Text.Json.Serialization.Metadata.JsonTypeInfoKind.Enumerable)
        {
            // Reached only when the node's type is not the enum itself and its kind is Enumerable.
            // An array or list whose element is EmailReplyType or EmailReplyType? goes through the
            // collection helper, which receives the same three names.
            if (context.TypeInfo.ElementType == typeof(EmailTools.EmailReplyType) ||
                context.TypeInfo.ElementType == typeof(EmailTools.EmailReplyType?))
            {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema,
                    JsonValue.Create(nameof(EmailTools.EmailReplyType.New)),
                    JsonValue.Create(nameof(EmailTools.EmailReplyType.Reply)),
                    JsonValue.Create(nameof(EmailTools.EmailReplyType.Forward)));
            }
        }

        // The classification check is a separate if, not an else branch, so it runs even after the
        // reply-type block, although a node's type can match at most one enum. Its allowed values
        // are the seven names None through Missing.
        if (context.TypeInfo.Type == typeof(RenriVel.Mail.Classification.MailClassification) ||
              context.TypeInfo.Type == typeof(RenriVel.Mail.Classification.MailClassification?))
        {
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema,
                JsonValue.Create(nameof(RenriVel.Mail.Classification.MailClassification.None)),
                JsonValue.Create(nameof(RenriVel.Mail.Classification.MailClassification.Personal)),
                JsonValue.Create(nameof(RenriVel.Mail.Classification.MailClassification.Social)),
                JsonValue.Create(nameof(RenriVel.Mail.Classification.MailClassification.Promotions)),
                JsonValue.Create(nameof(RenriVel.Mail.Classification.MailClassification.Updates)),
                JsonValue.Create(nameof(RenriVel.Mail.Classification.MailClassification.Forums)),
                JsonValue.Create(nameof(RenriVel.Mail.Classification.MailClassification.Missing)));
        }
        else if (context.TypeInfo.Kind == System.Text.Json.Serialization.Metadata.JsonTypeInfoKind.Enumerable)
        {
            // Collections of MailClassification or its nullable form take the collection path; for
            // example, a MailClassification[] node goes through the collection helper rather than
            // the single-value one, with the same seven names.
            if (context.TypeInfo.ElementType == typeof(RenriVel.Mail.Classification.MailClassification) ||
                context.TypeInfo.ElementType == typeof(RenriVel.Mail.Classification.MailClassification?))
            {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema,
                    JsonValue.Create(nameof(RenriVel.Mail.Classification.MailClassification.None)),
                    JsonValue.Create(nameof(RenriVel.Mail.Classification.MailClassification.Personal)),
                    JsonValue.Create(nameof(RenriVel.Mail.Classification.MailClassification.Social)),
                    JsonValue.Create(nameof(RenriVel.Mail.Classification.MailClassification.Promotions)),
                    JsonValue.Create(nameof(RenriVel.Mail.Classification.MailClassification.Updates)),
                    JsonValue.Create(nameof(RenriVel.Mail.Classification.MailClassification.Forums)),
                    JsonValue.Create(nameof(RenriVel.Mail.Classification.MailClassification.Missing)));
            }
        }

        // MailImportance follows the same pattern with three names: Low, Normal and High. Nodes of
        // any other enum type match none of these blocks and pass through unchanged.
        if (context.TypeInfo.Type == typeof(RenriVel.Mail.MailImportance) ||
                context.TypeInfo.Type == typeof(RenriVel.Mail.MailImportance?))
        {
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema,
                JsonValue.Create(nameof(RenriVel.Mail.MailImportance.Low)),
                JsonValue.Create(nameof(RenriVel.Mail.MailImportance.Normal)),
                JsonValue.Create(nameof(RenriVel.Mail.MailImportance.High)));
        }
        else if (context.TypeInfo.Kind == System.Text.Json.Serialization.Metadata.JsonTypeInfoKind.Enumerable)
        {
            if (context.TypeInfo.ElementType == typeof(RenriVel.Mail.MailImportance) ||
                context.TypeInfo.ElementType == typeof(RenriVel.Mail.MailImportance?))
            {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema,
                    JsonValue.Create(nameof(RenriVel.Mail.MailImportance.Low)),
                    JsonValue.Create(nameof(RenriVel.Mail.MailImportance.Normal)),
                    JsonValue.Create(nameof(RenriVel.Mail.MailImportance.High)));
            }
        }

        // Matches only the exact array type CreateEmailAttachmentDto[]; a List or other collection
        // of the same DTO does not enter this block and keeps its generated schema.
        if (context.TypeInfo.Type == typeof(EmailTools.CreateEmailAttachmentDto[]))
        {
            // If the node is not a JSON object or has no items entry, the polymorphic rewrite is
            // skipped and the node falls through to be returned as generated.
            if (schema is JsonObject schemaObject &&
                schemaObject["items"] is JsonNode itemsSchemaNode)
            {
                // Returns a new array schema built from the original object and its items node,
                // with one object variant per attachment source: local file, existing attachment
                // id, base64 data and existing email. Each variant sets additionalProperties to
                // false, so under JSON Schema an item that carries both source_path and
                // base64_content matches neither the local-file variant nor the base64 variant.
                return PolymorphicSchema.CreateGeneratedPolymorphicArraySchema(schemaObject, itemsSchemaNode, [
                    new JsonObject
                    {
                        // Property names here are string literals written directly in snake_case
                        // rather than derived from a type, so they do not follow renames in
                        // CreateEmailAttachmentDto. content_id appears in three of the variants
                        // and is required in none of them.
                        ["type"] = "object",
                        ["description"] = "An attachment loaded from a local file.",
                        ["properties"] = new JsonObject
                        {
                            ["file_name"] = new JsonObject
                            {
                                ["type"] = "string",
                                ["description"] = "The name of the attachment. This should not be a full path to a file but a simple name of the attachment."
                            },
                            ["content_type"] = new JsonObject
                            {
                                ["type"] = "string",
                                ["description"] = "The content type of the attachment."
                            },
                            ["source_path"] = new JsonObject
                            {
                                ["type"] = "string",
                                ["description"] = "The full path to the source file of the attachment."
                            },
                            ["content_id"] = new JsonObject
                            {
                                ["type"] = "string",
                                ["description"] = "The content-id of the attachment. This is required for inline attachments referenced in the HTML body."
                            }
                        },
                        ["required"] = new JsonArray(
                            JsonValue.Create("file_name"),
                            JsonValue.Create("content_type"),
                            JsonValue.Create("source_path")
                        ),
                        ["additionalProperties"] = JsonValue.Create(false)
                    },
                    new JsonObject
                    {
                        ["type"] = "object",
                        ["description"] = "An attachment created from an existing attachment, referenced by its attachment id.",
                        ["properties"] = new JsonObject
                        {
                            ["attachment_id"] = new JsonObject
                            {
                                ["type"] = "string",
                                ["description"] = "Unique id of the referenced attachment"
                            },
                            ["file_name"] = new JsonObject
                            {
                                ["type"] = "string",
                                ["description"] = "Optional name of the attachment. This should not be a full path to a file but a simple name of the attachment. If omitted, the filename of the referenced attachment will be used."
                            },
                            ["content_id"] = new JsonObject
                            {
                                ["type"] = "string",
                                ["description"] = "The content-id of the attachment. This is required for inline attachments referenced in the HTML body."
                            }
                        },
                        ["required"] = new JsonArray(
                            JsonValue.Create("attachment_id")
                        ),
                        ["additionalProperties"] = JsonValue.Create(false)
                    },
                    new JsonObject
                    {
                        ["type"] = "object",
                        ["description"] = "An attachment created from base64-encoded data.",
                        ["properties"] = new JsonObject
                        {
                            ["file_name"] = new JsonObject
                            {
                                ["type"] = "string",
                                ["description"] = "The name of the attachment. This should not be a full path to a file but a simple name of the attachment."
                            },
                            ["content_type"] = new JsonObject
                            {
                                ["type"] = "string",
                                ["description"] = "The content type of the attachment."
                            },
                            ["base64_content"] = new JsonObject
                            {
                                ["type"] = "string",
                                ["description"] = "The base64 encoded content of the attachment."
                            },
                            ["content_id"] = new JsonObject
                            {
                                ["type"] = "string",
                                ["description"] = "The content-id of the attachment. This is required for inline attachments referenced in the HTML body."
                            }
                        },
                        ["required"] = new JsonArray(
                            JsonValue.Create("file_name"),
                            JsonValue.Create("content_type"),
                            JsonValue.Create("base64_content")
                        ),
                        ["additionalProperties"] = JsonValue.Create(false)
                    },
                    new JsonObject
                    {
                        ["type"] = "object",
                        ["description"] = "Unique identifiers of email which to include as attachment.",
                        ["properties"] = new JsonObject
                        {
                            ["email_id"] = new JsonObject
                            {
                                ["type"] = "string",
                                ["description"] = "The unique identifier of the email."
                            }
                        },
                        ["required"] = new JsonArray(
                            JsonValue.Create("email_id")
                        ),
                        ["additionalProperties"] = JsonValue.Create(false)
                    },
                ]);
            }
        }

        // Nodes that matched no block, and attachment arrays that lack an items entry, leave here.
        // Any enum rewrite above has already replaced the schema before this point.
        return schema;
    }
}
