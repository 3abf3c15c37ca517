/*
 * Builds, once when the class is first used, every description that lets a language model operate
 * on email, for two surfaces. For each of 26 operations it first assembles a JSON-schema option
 * set that hides the utils parameter and runs a per-tool transform both during and after schema
 * generation. It then wraps each operation with AIFunctionFactory, using those options, a
 * serializer option set and a per-tool parameter binder, into a chat function list and into a
 * parallel approval-description list for the operations flagged for approval. The MCP side repeats
 * this with its own option sets and serializer options, leaves boolean schemas unconverted, and
 * adds a localized title, structured output and read-only or destructive hints.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Extensions.AI;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.UI;
using ModelContextProtocol.Server;
using RenriVel.MCP;
using RenriVel.IM;
using RenriVel.Resources;

namespace RenriVel.AI.Tools;

internal static partial class EmailTools
{
    /// <summary>
    /// Fifty-two schema option sets: 26 chat-side sets and 26 Mcp-prefixed sets for the same
    /// operations. Being static readonly, they can only be assigned in the static constructor, and
    /// each must be assigned before any factory call that reads it, since reading it earlier yields
    /// null. The chat and MCP sets stay separate because they differ in boolean-schema conversion
    /// and in which transform callbacks they use.
    /// </summary>
    private static readonly AIJsonSchemaCreateOptions CheckEmailFolderStatusSchemaCreateOptions,
            CopyConversationsSchemaCreateOptions, CopyEmailsSchemaCreateOptions, CopyFolderSchemaCreateOptions,
            CreateEmailSchemaCreateOptions, CreateEmailFolderSchemaCreateOptions,
            DeleteConversationsSchemaCreateOptions, DeleteEmailsSchemaCreateOptions,
            DeleteFolderSchemaCreateOptions, DisplayConversationSchemaCreateOptions,
            DisplayEmailSchemaCreateOptions, EmptyEmailSpamFolderSchemaCreateOptions,
            EmptyEmailTrashFolderSchemaCreateOptions, GetConversationDataSchemaCreateOptions,
            GetEmailDataSchemaCreateOptions, ListEmailAccountsSchemaCreateOptions,
            ListEmailFoldersSchemaCreateOptions, ListSpecialEmailFoldersOnlySchemaCreateOptions,
            MoveConversationsSchemaCreateOptions, MoveEmailsSchemaCreateOptions, MoveFolderSchemaCreateOptions,
            RenameFolderSchemaCreateOptions, SearchEmailConversationsSchemaCreateOptions,
            SearchEmailsSchemaCreateOptions, SearchEmailsInConversationSchemaCreateOptions,
            UpdateEmailSchemaCreateOptions, McpCheckEmailFolderStatusSchemaCreateOptions,
            McpCopyConversationsSchemaCreateOptions, McpCopyEmailsSchemaCreateOptions,
            McpCopyFolderSchemaCreateOptions, McpCreateEmailSchemaCreateOptions,
            McpCreateEmailFolderSchemaCreateOptions, McpDeleteConversationsSchemaCreateOptions,
            McpDeleteEmailsSchemaCreateOptions, McpDeleteFolderSchemaCreateOptions,
            McpDisplayConversationSchemaCreateOptions, McpDisplayEmailSchemaCreateOptions,
            McpEmptyEmailSpamFolderSchemaCreateOptions, McpEmptyEmailTrashFolderSchemaCreateOptions,
            McpGetConversationDataSchemaCreateOptions, McpGetEmailDataSchemaCreateOptions,
            McpListEmailAccountsSchemaCreateOptions, McpListEmailFoldersSchemaCreateOptions,
            McpListSpecialEmailFoldersOnlySchemaCreateOptions, McpMoveConversationsSchemaCreateOptions,
            McpMoveEmailsSchemaCreateOptions, McpMoveFolderSchemaCreateOptions, McpRenameFolderSchemaCreateOptions,
            McpSearchEmailConversationsSchemaCreateOptions, McpSearchEmailsSchemaCreateOptions,
            McpSearchEmailsInConversationSchemaCreateOptions, McpUpdateEmailSchemaCreateOptions;

    /// <summary>
    /// Runs once, before the first access to any static member of EmailTools. Its assignments run
    /// in this order: chat schema options, chat serializer options, the chat function list, the
    /// approval-description list, MCP schema options, MCP serializer options, and the MCP tool
    /// list. Moving an assignment below its first reader would pass null into a factory call. An
    /// exception thrown anywhere here surfaces as a TypeInitializationException on every later use
    /// of the class.
    /// </summary>
    static EmailTools()
    {
        // All 26 chat sets follow this pattern. IncludeParameter drops any parameter named utils
        // from the schema, so the model is never asked for it. TransformSchemaNode runs on each
        // node while the schema is generated. TransformOptions then runs a second pass over the
        // finished schema, with ConvertBooleanSchemas turning bare true/false schemas into
        // equivalent object schemas. This set backs the CheckEmailFolderStatus chat function,
        // which carries no approval flag.
        CheckEmailFolderStatusSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformCheckEmailFolderStatusSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformCheckEmailFolderStatusSchemaNodeAfterCreation
            }
        };
        // Backs the CopyConversations chat function, which has no approval flag. The utils filter
        // compares by exact name, so a tool method whose extra parameter is spelled differently
        // would have that parameter exposed in its schema. Every lambda in this constructor
        // repeats the same literal.
        CopyConversationsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformCopyConversationsSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformCopyConversationsSchemaNodeAfterCreation
            }
        };
        // Backs the CopyEmails chat function, which is not approval-flagged, like the other two
        // copy operations. Within this constructor, TransformCopyEmailsSchemaNode and its
        // AfterCreation twin are referenced only here. The MCP CopyEmails tool uses its own
        // Mcp-prefixed pair.
        CopyEmailsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformCopyEmailsSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformCopyEmailsSchemaNodeAfterCreation
            }
        };
        // Backs the CopyFolder chat function, with no approval flag. The first callback shapes
        // nodes as they are produced. The AfterCreation callback sees the assembled schema, which
        // lets it adjust nodes whose final form depends on their surroundings.
        CopyFolderSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformCopyFolderSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformCopyFolderSchemaNodeAfterCreation
            }
        };
        // Shared by two functions named CreateEmail: the approval-flagged tool in AIFunctions and
        // its CreateEmailApprovalDescription entry. Both use this one instance, the same
        // BindAIFunctionCreateEmailParameter binder and serializer options derived for
        // CreateEmailAttachmentDto[], so both are described by one schema and bound the same way.
        // A change to this set changes both.
        CreateEmailSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformCreateEmailSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformCreateEmailSchemaNodeAfterCreation
            }
        };
        // Backs CreateEmailFolder. Unlike DeleteFolder and MoveFolder, it is not approval-flagged
        // and has no approval-description function. It uses the plain GeneratedSerializerOptions
        // rather than a snake-case variant.
        CreateEmailFolderSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformCreateEmailFolderSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformCreateEmailFolderSchemaNodeAfterCreation
            }
        };
        // Used by the approval-flagged DeleteConversations tool and by
        // DeleteConversationsApprovalDescription, both registered under the name
        // DeleteConversations. Any change to this schema changes what both of them describe.
        DeleteConversationsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformDeleteConversationsSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformDeleteConversationsSchemaNodeAfterCreation
            }
        };
        // Shared between the DeleteEmails tool and DeleteEmailsApprovalDescription. Both also use
        // BindAIFunctionDeleteEmailsParameter, so parameter binding is identical for the call and
        // for its description.
        DeleteEmailsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformDeleteEmailsSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformDeleteEmailsSchemaNodeAfterCreation
            }
        };
        // Serves DeleteFolder and DeleteFolderApprovalDescription. On the chat side, the signal
        // that this operation needs confirmation is the approval-required entry in
        // AdditionalProperties. On the MCP side, the same operation is announced only through
        // Destructive = true.
        DeleteFolderSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformDeleteFolderSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformDeleteFolderSchemaNodeAfterCreation
            }
        };
        // Backs DisplayConversation, which has no approval flag and no approval-description entry.
        // Its MCP counterpart is hinted read-only.
        DisplayConversationSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformDisplayConversationSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformDisplayConversationSchemaNodeAfterCreation
            }
        };
        // Backs DisplayEmail. The model's schema omits utils, and every other parameter of
        // DisplayEmail appears in it unless one of the two transform callbacks removes or rewrites
        // it.
        DisplayEmailSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformDisplayEmailSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformDisplayEmailSchemaNodeAfterCreation
            }
        };
        // Shared by the approval-flagged EmptyEmailSpamFolder tool and
        // EmptyEmailSpamFolderApprovalDescription, both under one name. The MCP version of this
        // operation is marked destructive.
        EmptyEmailSpamFolderSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformEmptyEmailSpamFolderSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformEmptyEmailSpamFolderSchemaNodeAfterCreation
            }
        };
        // Trash counterpart of the spam set above, with its own transform pair. It is used by
        // EmptyEmailTrashFolder and EmptyEmailTrashFolderApprovalDescription, which are registered
        // under one name.
        EmptyEmailTrashFolderSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformEmptyEmailTrashFolderSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformEmptyEmailTrashFolderSchemaNodeAfterCreation
            }
        };
        // Backs GetConversationData, which has no approval flag and is hinted read-only on MCP.
        // Its MCP title comes from the GetConversationTitle resource key, which is not the tool
        // name plus Title, so renaming that key breaks the lookup.
        GetConversationDataSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformGetConversationDataSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformGetConversationDataSchemaNodeAfterCreation
            }
        };
        // Backs GetEmailData, which is not approval-flagged. Like its conversation counterpart,
        // its MCP title key, GetEmailTitle, differs from the tool name.
        GetEmailDataSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformGetEmailDataSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformGetEmailDataSchemaNodeAfterCreation
            }
        };
        // Backs ListEmailAccounts. In AIFunctions it is the only entry whose parameters are bound
        // by CustomParameterBinding.CustomDependencyInjectionBinding rather than a tool-specific
        // BindAIFunction method. The schema options still follow the common pattern.
        ListEmailAccountsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformListEmailAccountsSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformListEmailAccountsSchemaNodeAfterCreation
            }
        };
        // Backs ListEmailFolders, bound by BindAIFunctionListEmailFoldersParameter. It has no
        // approval flag and is hinted read-only on the MCP side.
        ListEmailFoldersSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformListEmailFoldersSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformListEmailFoldersSchemaNodeAfterCreation
            }
        };
        // Backs ListSpecialEmailFoldersOnly. This operation and ListEmailFolders each have their
        // own transform pair, so their schemas can diverge even where the method signatures match.
        ListSpecialEmailFoldersOnlySchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformListSpecialEmailFoldersOnlySchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformListSpecialEmailFoldersOnlySchemaNodeAfterCreation
            }
        };
        // Shared by the approval-flagged MoveConversations tool and
        // MoveConversationsApprovalDescription. All three move operations are approval-flagged
        // here and marked destructive on MCP, whereas the three copy operations are neither.
        MoveConversationsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMoveConversationsSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformMoveConversationsSchemaNodeAfterCreation
            }
        };
        // Backs the MoveEmails tool and MoveEmailsApprovalDescription, which share this instance,
        // GeneratedSerializerOptions and BindAIFunctionMoveEmailsParameter.
        MoveEmailsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMoveEmailsSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformMoveEmailsSchemaNodeAfterCreation
            }
        };
        // Backs the MoveFolder tool and MoveFolderApprovalDescription, the last of the nine pairs
        // that share an option set across the two chat lists.
        MoveFolderSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMoveFolderSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformMoveFolderSchemaNodeAfterCreation
            }
        };
        // Backs RenameFolder. It changes a folder but is neither approval-flagged here nor marked
        // destructive on MCP.
        RenameFolderSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformRenameFolderSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformRenameFolderSchemaNodeAfterCreation
            }
        };
        // Backs SearchEmailConversations, one of three search tools whose serializer options come
        // from GetSnakeCaseSerializerOptions with EmailSearchQueryDto. The schema is generated
        // from this option set, while argument values go through those serializer options.
        SearchEmailConversationsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformSearchEmailConversationsSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformSearchEmailConversationsSchemaNodeAfterCreation
            }
        };
        // Backs SearchEmails. It uses the same snake-case serializer derivation as the other two
        // searches, but has its own transform pair and binder.
        SearchEmailsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformSearchEmailsSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformSearchEmailsSchemaNodeAfterCreation
            }
        };
        // Backs SearchEmailsInConversation, the third search tool. None of the three searches is
        // approval-flagged, and all three are read-only on MCP.
        SearchEmailsInConversationSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformSearchEmailsInConversationSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformSearchEmailsInConversationSchemaNodeAfterCreation
            }
        };
        // Last chat set. It backs UpdateEmail, which has no approval flag and is neither read-only
        // nor destructive on MCP. All 26 chat sets are assigned by this point, ahead of
        // GeneratedSerializerOptions and the two chat lists that read them.
        UpdateEmailSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformUpdateEmailSchemaNode,
            TransformOptions = new()
            {
                ConvertBooleanSchemas = true,
                TransformSchemaNode = TransformUpdateEmailSchemaNodeAfterCreation
            }
        };

        // Built after the schema option sets and before either chat list, because every entry in
        // AIFunctions and AIFunctionsApprovalDescriptions reads it, either directly or as the base
        // passed to GetSnakeCaseSerializerOptions.
        GeneratedSerializerOptions = CreateGeneratedSerializerOptions();

        // Chat-side tool list with 26 entries, one per operation. Each is built by
        // AIFunctionFactory from a method group with an explicit Name string equal to the method
        // name, and a mismatch changes what the model must call. Nine entries carry
        // approval-required = true in AdditionalProperties: CreateEmail, the three deletes, both
        // empty-folder tools and the three moves. CreateEmail and the three search tools use
        // serializer options derived for their DTO types, and the rest use
        // GeneratedSerializerOptions.
        AIFunctions =
        [
            AIFunctionFactory.Create(CheckEmailFolderStatus, new()
            {
                Name = "CheckEmailFolderStatus",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = CheckEmailFolderStatusSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionCheckEmailFolderStatusParameter
            }),
            AIFunctionFactory.Create(CopyConversations, new()
            {
                Name = "CopyConversations",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = CopyConversationsSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionCopyConversationsParameter
            }),
            AIFunctionFactory.Create(CopyEmails, new()
            {
                Name = "CopyEmails",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = CopyEmailsSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionCopyEmailsParameter
            }),
            AIFunctionFactory.Create(CopyFolder, new()
            {
                Name = "CopyFolder",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = CopyFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionCopyFolderParameter
            }),
            AIFunctionFactory.Create(CreateEmail, new()
            {
                Name = "CreateEmail",
                AdditionalProperties = new Dictionary<string, object?>
                {
                    ["approval-required"] = true
                },
                SerializerOptions = CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions,
                    typeof(CreateEmailAttachmentDto[])),
                JsonSchemaCreateOptions = CreateEmailSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionCreateEmailParameter
            }),
            AIFunctionFactory.Create(CreateEmailFolder, new()
            {
                Name = "CreateEmailFolder",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = CreateEmailFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionCreateEmailFolderParameter
            }),
            AIFunctionFactory.Create(DeleteConversations, new()
            {
                Name = "DeleteConversations",
                AdditionalProperties = new Dictionary<string, object?>
                {
                    ["approval-required"] = true
                },
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = DeleteConversationsSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionDeleteConversationsParameter
            }),
            AIFunctionFactory.Create(DeleteEmails, new()
            {
                Name = "DeleteEmails",
                AdditionalProperties = new Dictionary<string, object?>
                {
                    ["approval-required"] = true
                },
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = DeleteEmailsSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionDeleteEmailsParameter
            }),
            AIFunctionFactory.Create(DeleteFolder, new()
            {
                Name = "DeleteFolder",
                AdditionalProperties = new Dictionary<string, object?>
                {
                    ["approval-required"] = true
                },
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = DeleteFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionDeleteFolderParameter
            }),
            AIFunctionFactory.Create(DisplayConversation,new()
            {
                Name = "DisplayConversation",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = DisplayConversationSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionDisplayConversationParameter
            }),
            AIFunctionFactory.Create(DisplayEmail, new()
            {
                Name = "DisplayEmail",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = DisplayEmailSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionDisplayEmailParameter
            }),
            AIFunctionFactory.Create(EmptyEmailSpamFolder, new()
            {
                Name = "EmptyEmailSpamFolder",
                AdditionalProperties = new Dictionary<string, object?>
                {
                    ["approval-required"] = true
                },
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = EmptyEmailSpamFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionEmptyEmailSpamFolderParameter
            }),
            AIFunctionFactory.Create(EmptyEmailTrashFolder, new()
            {
                Name = "EmptyEmailTrashFolder",
                AdditionalProperties = new Dictionary<string, object?>
                {
                    ["approval-required"] = true
                },
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = EmptyEmailTrashFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionEmptyEmailTrashFolderParameter
            }),
            AIFunctionFactory.Create(GetConversationData, new()
            {
                Name = "GetConversationData",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = GetConversationDataSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionGetConversationDataParameter
            }),
            AIFunctionFactory.Create(GetEmailData, new()
            {
                Name = "GetEmailData",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = GetEmailDataSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionGetEmailDataParameter
            }),
            AIFunctionFactory.Create(ListEmailAccounts, new()
            {
                Name = "ListEmailAccounts",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = ListEmailAccountsSchemaCreateOptions,
                ConfigureParameterBinding = CustomParameterBinding.CustomDependencyInjectionBinding
            }),
            AIFunctionFactory.Create(ListEmailFolders, new()
            {
                Name = "ListEmailFolders",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = ListEmailFoldersSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionListEmailFoldersParameter
            }),
            AIFunctionFactory.Create(ListSpecialEmailFoldersOnly, new()
            {
                Name = "ListSpecialEmailFoldersOnly",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = ListSpecialEmailFoldersOnlySchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionListSpecialEmailFoldersOnlyParameter
            }),
            AIFunctionFactory.Create(MoveConversations, new()
            {
                Name = "MoveConversations",
                AdditionalProperties = new Dictionary<string, object?>
                {
                    ["approval-required"] = true
                },
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = MoveConversationsSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionMoveConversationsParameter
            }),
            AIFunctionFactory.Create(MoveEmails, new()
            {
                Name = "MoveEmails",
                AdditionalProperties = new Dictionary<string, object?>
                {
                    ["approval-required"] = true
                },
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = MoveEmailsSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionMoveEmailsParameter
            }),
            AIFunctionFactory.Create(MoveFolder, new()
            {
                Name = "MoveFolder",
                AdditionalProperties = new Dictionary<string, object?>
                {
                    ["approval-required"] = true
                },
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = MoveFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionMoveFolderParameter
            }),
            AIFunctionFactory.Create(RenameFolder, new()
            {
                Name = "RenameFolder",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = RenameFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionRenameFolderParameter
            }),
            AIFunctionFactory.Create(SearchEmailConversations, new()
            {
                Name = "SearchEmailConversations",
                SerializerOptions = CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions,
                    typeof(EmailSearchQueryDto)),
                JsonSchemaCreateOptions = SearchEmailConversationsSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionSearchEmailConversationsParameter
            }),
            AIFunctionFactory.Create(SearchEmails, new()
            {
                Name = "SearchEmails",
                SerializerOptions = CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions,
                    typeof(EmailSearchQueryDto)),
                JsonSchemaCreateOptions = SearchEmailsSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionSearchEmailsParameter
            }),
            AIFunctionFactory.Create(SearchEmailsInConversation, new()
            {
                Name = "SearchEmailsInConversation",
                SerializerOptions = CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions,
                    typeof(EmailSearchQueryDto)),
                JsonSchemaCreateOptions = SearchEmailsInConversationSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionSearchEmailsInConversationParameter
            }),
            AIFunctionFactory.Create(UpdateEmail, new()
            {
                Name = "UpdateEmail",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = UpdateEmailSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionUpdateEmailParameter
            })
        ];
        // Nine description functions, one for each approval-flagged entry above. Each is
        // registered under the same Name as its tool and with the same schema options, serializer
        // options and binder, so a pending call and its description share one parameter schema and
        // binding. These entries carry no approval-required property themselves. The list keeps
        // the same relative order as the flagged tools in AIFunctions.
        AIFunctionsApprovalDescriptions =
        [
            AIFunctionFactory.Create(CreateEmailApprovalDescription, new()
            {
                Name = "CreateEmail",
                SerializerOptions = CustomParameterBinding.GetSnakeCaseSerializerOptions(GeneratedSerializerOptions,
                    typeof(CreateEmailAttachmentDto[])),
                JsonSchemaCreateOptions = CreateEmailSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionCreateEmailParameter
            }),
            AIFunctionFactory.Create(DeleteConversationsApprovalDescription, new()
            {
                Name = "DeleteConversations",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = DeleteConversationsSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionDeleteConversationsParameter
            }),
            AIFunctionFactory.Create(DeleteEmailsApprovalDescription, new()
            {
                Name = "DeleteEmails",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = DeleteEmailsSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionDeleteEmailsParameter
            }),
            AIFunctionFactory.Create(DeleteFolderApprovalDescription, new()
            {
                Name = "DeleteFolder",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = DeleteFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionDeleteFolderParameter
            }),
            AIFunctionFactory.Create(EmptyEmailSpamFolderApprovalDescription, new()
            {
                Name = "EmptyEmailSpamFolder",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = EmptyEmailSpamFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionEmptyEmailSpamFolderParameter
            }),
            AIFunctionFactory.Create(EmptyEmailTrashFolderApprovalDescription, new()
            {
                Name = "EmptyEmailTrashFolder",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = EmptyEmailTrashFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionEmptyEmailTrashFolderParameter
            }),
            AIFunctionFactory.Create(MoveConversationsApprovalDescription, new()
            {
                Name = "MoveConversations",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = MoveConversationsSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionMoveConversationsParameter
            }),
            AIFunctionFactory.Create(MoveEmailsApprovalDescription, new()
            {
                Name = "MoveEmails",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = MoveEmailsSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionMoveEmailsParameter
            }),
            AIFunctionFactory.Create(MoveFolderApprovalDescription, new()
            {
                Name = "MoveFolder",
                SerializerOptions = GeneratedSerializerOptions,
                JsonSchemaCreateOptions = MoveFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindAIFunctionMoveFolderParameter
            }),
        ];
        // All 26 MCP sets follow this pattern: the same utils filter and a per-tool Mcp-prefixed
        // transform pair. However, TransformOptions leaves ConvertBooleanSchemas at its default of
        // false, so bare true/false schemas remain as they are in MCP schemas. This set backs the
        // read-only CheckEmailFolderStatus MCP tool, titled from CheckEmailFolderStatusTitle.
        McpCheckEmailFolderStatusSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpCheckEmailFolderStatusSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpCheckEmailFolderStatusSchemaNodeAfterCreation
            }
        };
        // The CopyConversations MCP tool uses this set twice: as JsonSchemaCreateOptions for the
        // wrapped AIFunction and as SchemaCreateOptions for McpServerTool.Create, so both describe
        // the parameters with one configuration. The tool is hinted neither read-only nor
        // destructive.
        McpCopyConversationsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpCopyConversationsSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpCopyConversationsSchemaNodeAfterCreation
            }
        };
        // Backs the CopyEmails MCP tool, bound by BindMcpCopyEmailsParameter rather than the
        // chat-side binder. It is neither read-only nor destructive.
        McpCopyEmailsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpCopyEmailsSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpCopyEmailsSchemaNodeAfterCreation
            }
        };
        // Backs the CopyFolder MCP tool. Its Mcp-prefixed transform pair is referenced only here,
        // so edits to it leave the chat CopyFolder schema unaffected.
        McpCopyFolderSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpCopyFolderSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpCopyFolderSchemaNodeAfterCreation
            }
        };
        // Backs the CreateEmail MCP tool, whose title key is CreateAndOrSendEmailTitle rather than
        // one built from the tool name. Unlike the chat version, it has no approval-required entry
        // and is not marked destructive. Serializer options derived for CreateEmailAttachmentDto[]
        // are passed to both factory calls.
        McpCreateEmailSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpCreateEmailSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpCreateEmailSchemaNodeAfterCreation
            }
        };
        // Backs the CreateEmailFolder MCP tool, which is neither read-only nor destructive and
        // uses the plain McpGeneratedSerializerOptions.
        McpCreateEmailFolderSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpCreateEmailFolderSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpCreateEmailFolderSchemaNodeAfterCreation
            }
        };
        // Backs the DeleteConversations MCP tool, one of eight MCP tools with Destructive = true.
        // Only the hint is set here; no approval-description function exists on the MCP side.
        McpDeleteConversationsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpDeleteConversationsSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpDeleteConversationsSchemaNodeAfterCreation
            }
        };
        // Backs the DeleteEmails MCP tool, which is marked destructive and titled from
        // DeleteEmailsTitle.
        McpDeleteEmailsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpDeleteEmailsSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpDeleteEmailsSchemaNodeAfterCreation
            }
        };
        // Backs the DeleteFolder MCP tool, which is marked destructive and bound by
        // BindMcpDeleteFolderParameter.
        McpDeleteFolderSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpDeleteFolderSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpDeleteFolderSchemaNodeAfterCreation
            }
        };
        // Backs the DisplayConversation MCP tool, which is hinted read-only and not destructive.
        McpDisplayConversationSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpDisplayConversationSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpDisplayConversationSchemaNodeAfterCreation
            }
        };
        // Backs the DisplayEmail MCP tool, which is hinted read-only and titled from
        // DisplayEmailTitle.
        McpDisplayEmailSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpDisplayEmailSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpDisplayEmailSchemaNodeAfterCreation
            }
        };
        // Backs the EmptyEmailSpamFolder MCP tool, which is marked destructive, as is its trash
        // counterpart.
        McpEmptyEmailSpamFolderSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpEmptyEmailSpamFolderSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpEmptyEmailSpamFolderSchemaNodeAfterCreation
            }
        };
        // Backs the EmptyEmailTrashFolder MCP tool, which is marked destructive and titled from
        // EmptyEmailTrashFolderTitle.
        McpEmptyEmailTrashFolderSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpEmptyEmailTrashFolderSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpEmptyEmailTrashFolderSchemaNodeAfterCreation
            }
        };
        // Backs the GetConversationData MCP tool. It is read-only, and its title key is
        // GetConversationTitle, not the tool name plus Title.
        McpGetConversationDataSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpGetConversationDataSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpGetConversationDataSchemaNodeAfterCreation
            }
        };
        // Backs the GetEmailData MCP tool. It is read-only and titled from GetEmailTitle.
        McpGetEmailDataSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpGetEmailDataSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpGetEmailDataSchemaNodeAfterCreation
            }
        };
        // Backs the ListEmailAccounts MCP tool. As on the chat side, it is the only entry bound by
        // CustomParameterBinding.CustomDependencyInjectionBinding instead of a BindMcp method.
        McpListEmailAccountsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpListEmailAccountsSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpListEmailAccountsSchemaNodeAfterCreation
            }
        };
        // Backs the ListEmailFolders MCP tool, which is read-only and bound by
        // BindMcpListEmailFoldersParameter.
        McpListEmailFoldersSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpListEmailFoldersSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpListEmailFoldersSchemaNodeAfterCreation
            }
        };
        // Backs the ListSpecialEmailFoldersOnly MCP tool, which is read-only and has its own
        // transform pair separate from ListEmailFolders.
        McpListSpecialEmailFoldersOnlySchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpListSpecialEmailFoldersOnlySchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpListSpecialEmailFoldersOnlySchemaNodeAfterCreation
            }
        };
        // Backs the MoveConversations MCP tool, which is marked destructive. That puts it
        // alongside the deletes rather than the copies.
        McpMoveConversationsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpMoveConversationsSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpMoveConversationsSchemaNodeAfterCreation
            }
        };
        // Backs the MoveEmails MCP tool, which is marked destructive and not read-only.
        McpMoveEmailsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpMoveEmailsSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpMoveEmailsSchemaNodeAfterCreation
            }
        };
        // Backs the MoveFolder MCP tool, which is marked destructive and titled from
        // MoveFolderTitle.
        McpMoveFolderSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpMoveFolderSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpMoveFolderSchemaNodeAfterCreation
            }
        };
        // Backs the RenameFolder MCP tool, which is neither read-only nor destructive.
        McpRenameFolderSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpRenameFolderSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpRenameFolderSchemaNodeAfterCreation
            }
        };
        // Backs the SearchEmailConversations MCP tool, titled from SearchConversationsTitle. It is
        // read-only, and EmailSearchQueryDto-derived serializer options are passed to both the
        // factory and the server-tool options.
        McpSearchEmailConversationsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpSearchEmailConversationsSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpSearchEmailConversationsSchemaNodeAfterCreation
            }
        };
        // Backs the SearchEmails MCP tool, which is read-only and uses the same
        // EmailSearchQueryDto-derived serializer options in both option objects.
        McpSearchEmailsSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpSearchEmailsSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpSearchEmailsSchemaNodeAfterCreation
            }
        };
        // Backs the SearchEmailsInConversation MCP tool, which is read-only, the third of the
        // search tools.
        McpSearchEmailsInConversationSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpSearchEmailsInConversationSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpSearchEmailsInConversationSchemaNodeAfterCreation
            }
        };
        // Last MCP set. It backs UpdateEmail, which is neither read-only nor destructive. All 26
        // MCP sets are assigned by this point, before McpTools reads them.
        McpUpdateEmailSchemaCreateOptions = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpUpdateEmailSchemaNode,
            TransformOptions = new()
            {
                TransformSchemaNode = TransformMcpUpdateEmailSchemaNodeAfterCreation
            }
        };

        // Kept separate from the chat serializer options and built before McpTools, which reads it
        // for both the wrapped AIFunction and the McpServerTool options. It is also the base for
        // the snake-case variants used by CreateEmail and the three searches.
        McpGeneratedSerializerOptions = CreateMcpGeneratedSerializerOptions();

        // MCP tool list with 26 entries. Each entry wraps the method through AIFunctionFactory
        // with MCP schema options, serializer options and binder, then exposes it via
        // McpServerTool.Create with the same Name, a title from the MCP resources, structured
        // content and hints. ResourceManager.GetString returns null for a missing key, so a
        // misspelled key passes a null Title. Read-only: check status, both displays, both
        // get-data tools, three lists and three searches. Destructive: three deletes, both empties
        // and three moves. The remaining seven tools are neither.
        McpTools =
        [
            McpServerTool.Create(AIFunctionFactory.Create(CheckEmailFolderStatus, new()
            {
                Name = "CheckEmailFolderStatus",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpCheckEmailFolderStatusSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpCheckEmailFolderStatusParameter
            }), new()
            {
                Name = "CheckEmailFolderStatus",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("CheckEmailFolderStatusTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = true,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpCheckEmailFolderStatusSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(CopyConversations, new()
            {
                Name = "CopyConversations",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpCopyConversationsSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpCopyConversationsParameter
            }), new()
            {
                Name = "CopyConversations",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("CopyConversationsTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = false,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpCopyConversationsSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(CopyEmails, new()
            {
                Name = "CopyEmails",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpCopyEmailsSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpCopyEmailsParameter
            }), new()
            {
                Name = "CopyEmails",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("CopyEmailsTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = false,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpCopyEmailsSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(CopyFolder, new()
            {
                Name = "CopyFolder",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpCopyFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpCopyFolderParameter
            }), new()
            {
                Name = "CopyFolder",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("CopyFolderTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = false,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpCopyFolderSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(CreateEmail, new()
            {
                Name = "CreateEmail",
                SerializerOptions = CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions,
                    typeof(CreateEmailAttachmentDto[])),
                JsonSchemaCreateOptions = McpCreateEmailSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpCreateEmailParameter
            }), new()
            {
                Name = "CreateEmail",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("CreateAndOrSendEmailTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = false,
                SerializerOptions = CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions,
                    typeof(CreateEmailAttachmentDto[])),
                SchemaCreateOptions = McpCreateEmailSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(CreateEmailFolder, new()
            {
                Name = "CreateEmailFolder",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpCreateEmailFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpCreateEmailFolderParameter
            }), new()
            {
                Name = "CreateEmailFolder",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("CreateEmailFolderTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = false,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpCreateEmailFolderSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(DeleteConversations, new()
            {
                Name = "DeleteConversations",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpDeleteConversationsSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpDeleteConversationsParameter
            }), new()
            {
                Name = "DeleteConversations",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("DeleteConversationsTitle"),
                UseStructuredContent = true,
                Destructive = true,
                ReadOnly = false,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpDeleteConversationsSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(DeleteEmails, new()
            {
                Name = "DeleteEmails",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpDeleteEmailsSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpDeleteEmailsParameter
            }), new()
            {
                Name = "DeleteEmails",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("DeleteEmailsTitle"),
                UseStructuredContent = true,
                Destructive = true,
                ReadOnly = false,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpDeleteEmailsSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(DeleteFolder, new()
            {
                Name = "DeleteFolder",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpDeleteFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpDeleteFolderParameter
            }), new()
            {
                Name = "DeleteFolder",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("DeleteFolderTitle"),
                UseStructuredContent = true,
                Destructive = true,
                ReadOnly = false,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpDeleteFolderSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(DisplayConversation, new()
            {
                Name = "DisplayConversation",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpDisplayConversationSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpDisplayConversationParameter
            }), new()
            {
                Name = "DisplayConversation",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("DisplayConversationTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = true,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpDisplayConversationSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(DisplayEmail, new()
            {
                Name = "DisplayEmail",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpDisplayEmailSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpDisplayEmailParameter
            }), new()
            {
                Name = "DisplayEmail",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("DisplayEmailTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = true,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpDisplayEmailSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(EmptyEmailSpamFolder, new()
            {
                Name = "EmptyEmailSpamFolder",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpEmptyEmailSpamFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpEmptyEmailSpamFolderParameter
            }), new()
            {
                Name = "EmptyEmailSpamFolder",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("EmptyEmailSpamFolderTitle"),
                UseStructuredContent = true,
                Destructive = true,
                ReadOnly = false,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpEmptyEmailSpamFolderSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(EmptyEmailTrashFolder, new()
            {
                Name = "EmptyEmailTrashFolder",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpEmptyEmailTrashFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpEmptyEmailTrashFolderParameter
            }), new()
            {
                Name = "EmptyEmailTrashFolder",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("EmptyEmailTrashFolderTitle"),
                UseStructuredContent = true,
                Destructive = true,
                ReadOnly = false,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpEmptyEmailTrashFolderSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(GetConversationData, new()
            {
                Name = "GetConversationData",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpGetConversationDataSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpGetConversationDataParameter
            }), new()
            {
                Name = "GetConversationData",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("GetConversationTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = true,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpGetConversationDataSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(GetEmailData, new()
            {
                Name = "GetEmailData",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpGetEmailDataSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpGetEmailDataParameter
            }), new()
            {
                Name = "GetEmailData",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("GetEmailTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = true,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpGetEmailDataSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(ListEmailAccounts, new()
            {
                Name = "ListEmailAccounts",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpListEmailAccountsSchemaCreateOptions,
                ConfigureParameterBinding = CustomParameterBinding.CustomDependencyInjectionBinding
            }), new()
            {
                Name = "ListEmailAccounts",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("ListEmailAccountsTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = true,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpListEmailAccountsSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(ListEmailFolders, new()
            {
                Name = "ListEmailFolders",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpListEmailFoldersSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpListEmailFoldersParameter
            }), new()
            {
                Name = "ListEmailFolders",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("ListEmailFoldersTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = true,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpListEmailFoldersSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(ListSpecialEmailFoldersOnly, new()
            {
                Name = "ListSpecialEmailFoldersOnly",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpListSpecialEmailFoldersOnlySchemaCreateOptions,
                ConfigureParameterBinding = BindMcpListSpecialEmailFoldersOnlyParameter
            }), new()
            {
                Name = "ListSpecialEmailFoldersOnly",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("ListSpecialEmailFoldersOnlyTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = true,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpListSpecialEmailFoldersOnlySchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(MoveConversations, new()
            {
                Name = "MoveConversations",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpMoveConversationsSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpMoveConversationsParameter
            }), new()
            {
                Name = "MoveConversations",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("MoveConversationsTitle"),
                UseStructuredContent = true,
                Destructive = true,
                ReadOnly = false,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpMoveConversationsSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(MoveEmails, new()
            {
                Name = "MoveEmails",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpMoveEmailsSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpMoveEmailsParameter
            }), new()
            {
                Name = "MoveEmails",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("MoveEmailsTitle"),
                UseStructuredContent = true,
                Destructive = true,
                ReadOnly = false,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpMoveEmailsSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(MoveFolder, new()
            {
                Name = "MoveFolder",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpMoveFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpMoveFolderParameter
            }), new()
            {
                Name = "MoveFolder",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("MoveFolderTitle"),
                UseStructuredContent = true,
                Destructive = true,
                ReadOnly = false,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpMoveFolderSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(RenameFolder, new()
            {
                Name = "RenameFolder",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpRenameFolderSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpRenameFolderParameter
            }), new()
            {
                Name = "RenameFolder",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("RenameFolderTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = false,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpRenameFolderSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(SearchEmailConversations, new()
            {
                Name = "SearchEmailConversations",
                SerializerOptions = CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions,
                    typeof(EmailSearchQueryDto)),
                JsonSchemaCreateOptions = McpSearchEmailConversationsSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpSearchEmailConversationsParameter
            }), new()
            {
                Name = "SearchEmailConversations",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("SearchConversationsTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = true,
                SerializerOptions = CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions,
                    typeof(EmailSearchQueryDto)),
                SchemaCreateOptions = McpSearchEmailConversationsSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(SearchEmails, new()
            {
                Name = "SearchEmails",
                SerializerOptions = CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions,
                    typeof(EmailSearchQueryDto)),
                JsonSchemaCreateOptions = McpSearchEmailsSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpSearchEmailsParameter
            }), new()
            {
                Name = "SearchEmails",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("SearchEmailsTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = true,
                SerializerOptions = CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions,
                    typeof(EmailSearchQueryDto)),
                SchemaCreateOptions = McpSearchEmailsSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(SearchEmailsInConversation, new()
            {
                Name = "SearchEmailsInConversation",
                SerializerOptions = CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions,
                    typeof(EmailSearchQueryDto)),
                JsonSchemaCreateOptions = McpSearchEmailsInConversationSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpSearchEmailsInConversationParameter
            }), new()
            {
                Name = "SearchEmailsInConversation",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("SearchEmailsInConversationTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = true,
                SerializerOptions = CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions,
                    typeof(EmailSearchQueryDto)),
                SchemaCreateOptions = McpSearchEmailsInConversationSchemaCreateOptions
            }),
            McpServerTool.Create(AIFunctionFactory.Create(UpdateEmail, new()
            {
                Name = "UpdateEmail",
                SerializerOptions = McpGeneratedSerializerOptions,
                JsonSchemaCreateOptions = McpUpdateEmailSchemaCreateOptions,
                ConfigureParameterBinding = BindMcpUpdateEmailParameter
            }), new()
            {
                Name = "UpdateEmail",
                Title = RenriVel.Resources.MCP.ResourceManager.GetString("UpdateEmailTitle"),
                UseStructuredContent = true,
                Destructive = false,
                ReadOnly = false,
                SerializerOptions = McpGeneratedSerializerOptions,
                SchemaCreateOptions = McpUpdateEmailSchemaCreateOptions
            })
        ];
    }
}
