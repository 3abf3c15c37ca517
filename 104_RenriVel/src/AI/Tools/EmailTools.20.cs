/*
 * Maps the C# parameters of three email tool methods to the argument names the MCP tools expose,
 * with one binding method per tool. Each method checks a parameter's name against a fixed list and
 * turns a camelCase name into its snake_case form, so sortBy becomes sort_by. It then passes the
 * parameter, that name and a set of serializer options to
 * CustomParameterBinding.CreateParameterBinding, and sends any other parameter to
 * CustomParameterBinding.CustomDependencyInjectionBinding. The two search binders build options
 * from McpGeneratedSerializerOptions and EmailSearchQueryDto, while the update binder passes
 * McpGeneratedSerializerOptions as it is.
 */
using RenriVel.Attachments;
using RenriVel.Mail;
using RenriVel.MCP;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.DependencyInjection;
using ModelContextProtocol.Server;
using System.Text.Json;

namespace RenriVel.AI.Tools;

/// <summary>
/// Provides email management capabilities via MCP.
/// </summary>
internal static partial class EmailTools
{
	/// <summary>
	/// Get-only static property, so it can be assigned only by an initializer or by the static
	/// constructor of this partial class.
	/// </summary>
	public static McpServerTool[] McpTools { get; }

	/// <summary>
	/// Binding choice for the search tool's parameters: cancellationToken, location, query, sortBy,
	/// limit and offset each get a named binding.
	/// </summary>
	static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpSearchEmailsParameter(System.Reflection.ParameterInfo parameter)
	{
		// The is pattern compares the name exactly and case-sensitively, so a parameter named
		// SortBy, or one whose Name is null, matches no branch and ends at the fallback below.
		if (parameter.Name is "cancellationToken")
		{
			// Every branch in this method builds the same snake-case options from
			// McpGeneratedSerializerOptions and EmailSearchQueryDto; only the argument name
			// differs.
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, [typeof(EmailSearchQueryDto)]));
		}
		else if (parameter.Name is "location")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "location", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, [typeof(EmailSearchQueryDto)]));
		}
		else if (parameter.Name is "query")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "query", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, [typeof(EmailSearchQueryDto)]));
		}
		else if (parameter.Name is "sortBy")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "sort_by", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, [typeof(EmailSearchQueryDto)]));
		}
		else if (parameter.Name is "limit")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "limit", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, [typeof(EmailSearchQueryDto)]));
		}
		else if (parameter.Name is "offset")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "offset", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, [typeof(EmailSearchQueryDto)]));
		}

		// Any parameter name not listed above falls through to the dependency injection binding.
		return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
	}

	/// <summary>
	/// Same scheme as the search binder, with conversationId and folderIds added as conversation_id
	/// and folder_ids, and location left out, so a location parameter here reaches the fallback.
	/// </summary>
	static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpSearchEmailsInConversationParameter(System.Reflection.ParameterInfo parameter)
	{
		if (parameter.Name is "cancellationToken")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, [typeof(EmailSearchQueryDto)]));
		}
		else if (parameter.Name is "conversationId")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "conversation_id", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, [typeof(EmailSearchQueryDto)]));
		}
		else if (parameter.Name is "folderIds")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "folder_ids", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, [typeof(EmailSearchQueryDto)]));
		}
		else if (parameter.Name is "query")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "query", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, [typeof(EmailSearchQueryDto)]));
		}
		else if (parameter.Name is "sortBy")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "sort_by", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, [typeof(EmailSearchQueryDto)]));
		}
		else if (parameter.Name is "limit")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "limit", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, [typeof(EmailSearchQueryDto)]));
		}
		else if (parameter.Name is "offset")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "offset", CustomParameterBinding.GetSnakeCaseSerializerOptions(McpGeneratedSerializerOptions, [typeof(EmailSearchQueryDto)]));
		}

		return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
	}

	/// <summary>
	/// Binder for the update tool: emailId, isUnread, isFlagged, isPinned, tags, category, notes
	/// and snoozedUntil map to snake_case names, and all of them use McpGeneratedSerializerOptions
	/// without the EmailSearchQueryDto step.
	/// </summary>
	static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpUpdateEmailParameter(System.Reflection.ParameterInfo parameter)
	{
		if (parameter.Name is "emailId")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "email_id", McpGeneratedSerializerOptions);
		}
		else if (parameter.Name is "isUnread")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "is_unread", McpGeneratedSerializerOptions);
		}
		else if (parameter.Name is "isFlagged")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "is_flagged", McpGeneratedSerializerOptions);
		}
		else if (parameter.Name is "isPinned")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "is_pinned", McpGeneratedSerializerOptions);
		}
		else if (parameter.Name is "tags")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "tags", McpGeneratedSerializerOptions);
		}
		else if (parameter.Name is "category")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "category", McpGeneratedSerializerOptions);
		}
		else if (parameter.Name is "notes")
		{
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "notes", McpGeneratedSerializerOptions);
		}
		else if (parameter.Name is "snoozedUntil")
		{
			// snoozedUntil is exposed as snoozed_until, while single-word names such as tags,
			// category and notes keep their spelling.
			return RenriVel.AI.Tools.CustomParameterBinding.CreateParameterBinding(parameter, "snoozed_until", McpGeneratedSerializerOptions);
		}

		// Unlike the two search binders, this one has no cancellationToken branch, so a parameter
		// with that name reaches this fallback.
		return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
	}
}
