/*
 * Exposes mail tools that agents can call, and the schema callbacks that shape the JSON parameter
 * schemas of several mail tools. Each tool takes string ids and resolves them through the injected
 * ValidationUtils before doing anything else. It then either copies folder counters into an
 * EmailFolderStatusDto or queues a mail window on the UI thread. The callbacks come in pairs per
 * tool: the first runs while each schema node is being created, and the second receives the
 * finished schema. Most of them return the schema they were given, unchanged. The CreateEmail pair
 * passes enum names to CustomParameterBinding helpers, replaces the attachment array's items with
 * four object shapes, and marks the items of five collection parameters as non-nullable.
 */
using System.ComponentModel;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Common.UI;
using RenriVel.Mail;
using RenriVel.MCP;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Forms;
using Microsoft.Extensions.AI;
using ModelContextProtocol.Server;

namespace RenriVel.AI.Tools;

/// <summary>
/// Available tools for agents working with e-mail data.
/// </summary>
internal static partial class EmailTools
{
    /// <summary>
    /// Sums MailItems.Count over the folder and every folder below it, depth first, so recursion
    /// depth equals nesting depth. For example, a folder holding 3 messages, with one subfolder of
    /// 2 messages and another of 0 messages that itself contains a child of 4 messages, returns 3 +
    /// 2 + 0 + 4 = 9.
    /// </summary>
    private static int CountMessagesInFolderAndSubfolders(Folder folder)
    {
        // MailItems holds only this folder's own messages, so messages in subfolders must be added
        // by the loop below.
        int count = folder.MailItems.Count;

        // A folder with no subfolders skips the loop and returns just its own count, which ends
        // the recursion.
        foreach (Folder subfolder in folder.Subfolders)
        {
            count += CountMessagesInFolderAndSubfolders(subfolder);
        }

        return count;
    }

    /// <summary>
    /// Gets the status of a specific email folder, including the number of messages and unread messages. Use this tool to monitor the folder's activity and unread items.
    /// </summary>
    /// <param name="utils">Instance of <see cref="ValidationUtils"/> helper class which provides validation support.</param>
    /// <param name="folderId">The Id of the folder whose status should be checked.</param>
    /// <returns>Basic folder information with number of messages and number of unread messages.</returns>
    [AIFunction]
    [McpServerTool(UseStructuredContent = true, Destructive = false, ReadOnly = true, Title = "Check email folder status")]
    [Description("Gets the status of a specific email folder, including the number of messages and conversations and number of unread messages and conversations. Use this tool to monitor the folder's activity and unread items.")]
    [McpLocalizedTitle(nameof(Resources.MCP.CheckEmailFolderStatusTitle))]
    [McpLocalizedUserDescription(nameof(Resources.MCP.CheckEmailFolderStatusUserDescription))]
    private static EmailFolderStatusDto CheckEmailFolderStatus(
        [Inject] ValidationUtils utils,
        [Description("The Id of the folder whose status should be checked.")]
        string folderId)
    {
        // Every counter below is read from this one resolved folder only, so unlike
        // CountMessagesInFolderAndSubfolders the numbers exclude subfolders.
        Folder folder = utils.GetFolderFromId(folderId);

        // Message and conversation totals come from two separate collections, with CountUnseen
        // giving the unread part of each. LastSynchronizedAt stays null when the folder has no
        // LastUpdatedUtc; otherwise the UTC stamp is converted to this machine's local time.
        EmailFolderStatusDto folderStatus = new()
        {
            NumberOfMessages = folder.MailItems.Count,
            NumberOfUnreadMessages = folder.MailItems.CountUnseen,
            NumberOfConversations = folder.ConversationItems.Count,
            NumberOfUnreadConversations = folder.ConversationItems.CountUnseen,
            LastSynchronizedAt = folder.LastUpdatedUtc?.ToLocalTime(),
            IsVisible = folder.IsVisible
        };

        return folderStatus;
    }

    /// <summary>
    /// Gets internal JSON serializer context used by <see cref="EmailTools"/> class.
    /// </summary>
    internal static IJsonTypeInfoResolver JsonSerializerContext => EmailToolJsonSerializerContext.Default;

    /// <summary>
    /// Checks whether the specified <paramref name="type" /> is polymorphic.
    /// </summary>
    /// <param name="type">Known types to check.</param>
    /// <returns><c>true</c> when type is polymorphic, otherwise <c>false</c>.</returns>
    internal static bool IsKnownPolymorphicType(Type type) => type == typeof(EmailSearchQueryDto) || type == typeof(CreateEmailAttachmentDto);

    /// <summary>
    /// Display a specific e-mail to user in the UI.
    /// </summary>
    /// <param name="utils">Instance of <see cref="ValidationUtils"/> helper class which provides validation support.</param>
    /// <param name="emailId">The unique identifier of the e-mail to display.</param>
    [AIFunction]
    [McpServerTool(UseStructuredContent = true, Destructive = false, ReadOnly = true, Title = "Display email")]
    [Description("Display specific email to the user in the application's UI.")]
    [McpLocalizedTitle(nameof(Resources.MCP.DisplayEmailTitle))]
    [McpLocalizedUserDescription(nameof(Resources.MCP.DisplayEmailUserDescription))]
    private static void DisplayEmail(
        [Inject] ValidationUtils utils,
        [Description("The unique identifier of the email to display.")]
        string emailId)
    {
        // The id is resolved before any UI work is queued, so the lookup runs on the calling
        // thread and the UI callback only receives an already resolved MailItem.
        MailItem email = utils.GetEmailFromId(emailId);

        // Ensure code that manipulates the UI runs on UI thread
        Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () => formMail.ShowMailForm(email));
    }

    /// <summary>
    /// Display a specific conversation to user in the UI.
    /// </summary>
    /// <param name="utils">Instance of <see cref="ValidationUtils"/> helper class which provides validation support.</param>
    /// <param name="conversationId">The unique identifier of the conversation to display.</param>
    [AIFunction]
    [McpServerTool(UseStructuredContent = true, Destructive = false, ReadOnly = true, Title = "Display conversation")]
    [Description("Display specific conversation to the user in the application's UI.")]
    [McpLocalizedTitle(nameof(Resources.MCP.DisplayConversationTitle))]
    [McpLocalizedUserDescription(nameof(Resources.MCP.DisplayConversationUserDescription))]
    private static void DisplayConversation(
        [Inject] ValidationUtils utils,
        [Description("The unique identifier of the conversation to display.")]
        string conversationId)
    {
        // The conversation is resolved on the calling thread first, and the UI delegate only
        // captures the resulting ConversationItem.
        ConversationItem conversation = utils.GetConversationFromId(conversationId);

        // Ensure code that manipulates the UI runs on UI thread
        Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () => formMail.ShowMailForm(conversation, null, ViewModifiers.Default, null));
    }

    #region JsonNodeAI.cs Callback Implementations

    /// <summary>
    /// Create-phase callback for CheckEmailFolderStatus; it is called per schema node and returns
    /// each node as generated, so the schema is left as it is.
    /// </summary>
    private static JsonNode? TransformCheckEmailFolderStatusSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// After-creation callback for CheckEmailFolderStatus; the finished schema is returned
    /// untouched.
    /// </summary>
    private static JsonNode? TransformCheckEmailFolderStatusSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// Create-phase callback for CopyConversations; nodes pass through unchanged, and the only
    /// adjustment for this tool happens after creation.
    /// </summary>
    private static JsonNode? TransformCopyConversationsSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// After-creation callback for CopyConversations. The two names passed to the helper are the
    /// camelCase and snake_case spellings of the same id list parameter.
    /// </summary>
    private static JsonNode? TransformCopyConversationsSchemaNodeAfterCreation(AIJsonSchemaTransformContext context,
        JsonNode schema)
    {
        // Use helper method to make collection item's type non-nullable
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "conversationIds", "conversation_ids");

        return schema;
    }

    /// <summary>
    /// Create-phase callback for CopyEmails; nodes pass through unchanged.
    /// </summary>
    private static JsonNode? TransformCopyEmailsSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// After-creation callback for CopyEmails; the items of the email id list are marked
    /// non-nullable, with both spellings of the parameter name passed to the helper.
    /// </summary>
    private static JsonNode? TransformCopyEmailsSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        // Use helper method to make collection item's type non-nullable
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "emailIds", "email_ids");

        return schema;
    }
    /// <summary>
    /// Create-phase callback for CopyFolder; nodes pass through unchanged.
    /// </summary>
    private static JsonNode? TransformCopyFolderSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// After-creation callback for CopyFolder; the finished schema is returned untouched.
    /// </summary>
    private static JsonNode? TransformCopyFolderSchemaNodeAfterCreation(AIJsonSchemaTransformContext context,
        JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// Called once per schema node of CreateEmail. Each enum check accepts both the plain and the
    /// nullable type. For example, a node typed MailImportance? goes to the single-value helper
    /// with LOW, NORMAL and HIGH, while an array of MailImportance goes to the collection helper
    /// with the same names. The checks are independent ifs, but a node's type can match at most one
    /// of them.
    /// </summary>
    private static JsonNode? TransformCreateEmailSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        if (context.TypeInfo.Type == typeof(EmailReplyType) || context.TypeInfo.Type == typeof(EmailReplyType?))
        {
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, "NEW", "REPLY", "FORWARD");
        }

        // ElementType is only examined once Kind is Enumerable, so scalar nodes never reach the
        // collection helpers.
        if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable)
        {
            if (context.TypeInfo.ElementType == typeof(EmailReplyType) || context.TypeInfo.ElementType == typeof(EmailReplyType?))
            {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, "NEW", "REPLY", "FORWARD");
            }
        }

        // The seven listed names are handed over in this order for MailClassification values, both
        // single and nullable.
        if (context.TypeInfo.Type == typeof(Mail.Classification.MailClassification) || context.TypeInfo.Type == typeof(Mail.Classification.MailClassification?))
        {
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, "NONE", "PERSONAL", "SOCIAL", "PROMOTIONS", "UPDATES", "FORUMS", "MISSING");
        }

        if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable)
        {
            if (context.TypeInfo.ElementType == typeof(Mail.Classification.MailClassification) || context.TypeInfo.ElementType == typeof(Mail.Classification.MailClassification?))
            {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, "NONE", "PERSONAL", "SOCIAL", "PROMOTIONS", "UPDATES", "FORUMS", "MISSING");
            }
        }

        // MailImportance gets three names; the same list is used below for collections of it.
        if (context.TypeInfo.Type == typeof(MailImportance) || context.TypeInfo.Type == typeof(MailImportance?))
        {
            schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, "LOW", "NORMAL", "HIGH");
        }

        if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable)
        {
            if (context.TypeInfo.ElementType == typeof(MailImportance) || context.TypeInfo.ElementType == typeof(MailImportance?))
            {
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, "LOW", "NORMAL", "HIGH");
            }
        }

        // Only the exact array type CreateEmailAttachmentDto[] is matched here, so this
        // replacement only applies where the node's type is the array itself.
        if (context.TypeInfo.Type == typeof(CreateEmailAttachmentDto[]))
        {
            // The rewrite needs the node to be a JSON object that already has an "items" entry;
            // any other shape is returned as generated.
            if (schema is JsonObject props && props["items"] is { } items)
            {
                // Generate polymorphic JSON schema since at AIJsonSchemaCreateContext level, we receive
                // empty JSON schema output in case of derived class member annotations
                schema = PolymorphicSchema.CreateGeneratedPolymorphicArraySchema(
                    props,
                    items,
                    [
                        new JsonObject
                        {
                            // First of four alternative item shapes. It requires file_name,
                            // content_type and source_path, while content_id is optional.
                            // additionalProperties false means an object mixing keys from two
                            // shapes matches neither of them.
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
                            ["required"] = new JsonArray { "file_name", "content_type", "source_path" },
                            ["additionalProperties"] = false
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
                                    ["description"] = "Optional name of the attachment. This should not be a full path to a file but " +
                                              "a simple name of the attachment. If omitted, the filename of the referenced attachment will be used."
                                },
                                ["content_id"] = new JsonObject
                                {
                                    ["type"] = "string",
                                    ["description"] = "The content-id of the attachment. This is required for inline attachments referenced in the HTML body."
                                }
                            },
                            ["required"] = new JsonArray { "attachment_id" },
                            ["additionalProperties"] = false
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
                            ["required"] = new JsonArray { "file_name", "content_type", "base64_content" },
                            ["additionalProperties"] = false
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
                            ["required"] = new JsonArray { "email_id" },
                            ["additionalProperties"] = false
                        }
                    ]
                );
            }
        }

        // The same node is returned whether it was changed or not, so nodes that match no check
        // flow through unchanged.
        return schema;
    }

    /// <summary>
    /// After-creation callback for CreateEmail. Each helper call takes the schema returned by the
    /// previous call, so all five adjustments build on one another. Single-word parameter names are
    /// spelled the same in both cases, which is why each name appears twice.
    /// </summary>
    private static JsonNode? TransformCreateEmailSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
    {
        // Use helper method to make collection item's type non-nullable
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "to", "to");
        // The cc list items become non-nullable, applied on top of the result for the to list.
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "cc", "cc");
        // The bcc list items are handled the same way as to and cc.
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "bcc", "bcc");
        // The attachments list items are marked non-nullable, on top of the polymorphic item
        // shapes built during node creation.
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "attachments", "attachments");
        // The tags list items are handled last; the order of these calls is not tied to any
        // dependency between the parameters.
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "tags", "tags");

        return schema;
    }

    /// <summary>
    /// Create-phase callback for CreateEmailFolder; nodes pass through unchanged.
    /// </summary>
    private static JsonNode? TransformCreateEmailFolderSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// After-creation callback for CreateEmailFolder; the finished schema is returned untouched.
    /// </summary>
    private static JsonNode? TransformCreateEmailFolderSchemaNodeAfterCreation(AIJsonSchemaTransformContext context,
        JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// Create-phase callback for DeleteConversations; nodes pass through unchanged.
    /// </summary>
    private static JsonNode? TransformDeleteConversationsSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    /// <summary>
    /// After-creation callback for DeleteConversations; it treats the conversation id list the same
    /// way CopyConversations does.
    /// </summary>
    private static JsonNode? TransformDeleteConversationsSchemaNodeAfterCreation(AIJsonSchemaTransformContext context,
        JsonNode schema)
    {
        // Use helper method to make collection item's type non-nullable
        schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "conversationIds", "conversation_ids");

        return schema;
    }

    /// <summary>
    /// Create-phase callback for DeleteEmails; nodes pass through unchanged.
    /// </summary>
    private static JsonNode? TransformDeleteEmailsSchemaNode(AIJsonSchemaCreateContext context, JsonNode schema)
    {
        return schema;
    }

    #endregion
}
