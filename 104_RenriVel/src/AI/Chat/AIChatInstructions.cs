/*
 * Builds the assistant's system prompt as one raw interpolated string. It combines the model id,
 * the reasoning effort, the provider's hosted-tool flags, a tool-schema format and a record of
 * values already formatted. The static helpers turn settings into fixed English sentences. The
 * caller is expected to get the conversation and mail-format sentences from them and place them in
 * AIChatInstructionValues before calling Build. The hosted-tool and result-schema sentences are
 * filled in by Build itself.
 */
using RenriVel.Settings;
using RenriVel.UI.Mail;

namespace RenriVel.AI.Chat;

/// <summary>
/// Carries culture patterns, the version and the three instruction sentences, and Build inserts
/// each one as it stands.
/// </summary>
internal sealed record AIChatInstructionValues(
    string ApplicationVersion,
    string UICultureName,
    string ShortTimePattern,
    string ShortDatePattern,
    string ConversationsInstructions,
    string NewMailFormatInstructions,
    string ReplyMailFormatInstructions);

internal static class AIChatInstructions
{
    /// <summary>
    /// In the raw string, the indentation up to the closing quotes is removed. An interpolation
    /// that yields an empty string, such as the hosted-tool text when both tools are off, leaves an
    /// empty line in the prompt.
    /// </summary>
    public static string Build(
        string model,
        Microsoft.Extensions.AI.ReasoningEffort effort,
        AIProviderProfile profile,
        AIChatInstructionValues values,
        ToolResultSchemaFormat resultSchemaFormat) => $"""
        You are the zaltaVik AI Assistant, integrated into zaltaVik version {values.ApplicationVersion}.
        zaltaVik is a full-featured application for email, calendars, tasks, contacts, notes, and chat.
        You help users understand their data, draft emails, and perform requested actions in zaltaVik.
        The current UI environment language is {values.UICultureName}; always prefer the language used by the user.
        Current culture specific short time pattern is: {values.ShortTimePattern}
        Current culture specific short date pattern is: {values.ShortDatePattern}
        Always prefer user's local time over UTC when outputting date/time unless explicitly instructed otherwise.
        {GetHostedToolInstructions(profile)}
        {GetResultSchemaInstructions(resultSchemaFormat)}
        Internal runtime metadata:
        - Configured model identifier: {model}
        - Configured reasoning effort: {effort}
        If the user asks which model is configured for this chat, report the configured model identifier exactly.
        Do not invent a different public model name or mention this metadata proactively.
        {values.ConversationsInstructions}
        {values.NewMailFormatInstructions}
        {values.ReplyMailFormatInstructions}
        """;

    /// <summary>
    /// Any value other than Disable or Everywhere falls back to the message-detail-only wording.
    /// </summary>
    public static string GetConversationsInstructions(ConversationsModeOptions mode) => mode switch
    {
        ConversationsModeOptions.Disable => "Conversations are disabled. The user sees and operates only on individual emails.",
        ConversationsModeOptions.Everywhere => "Conversations are enabled. The user sees and operates on whole conversations of related emails instead of individual emails.",
        _ => "Conversations in message detail only. The user operates only on individual emails but sees a whole conversation when previwing email contents."
    };

    /// <summary>
    /// Only PlainText selects the plain-text sentence, and every other format value asks for HTML.
    /// </summary>
    public static string GetNewMailFormatInstructions(MessageFormatType type) =>
        type == MessageFormatType.PlainText ?
            "The user prefers to create new emails in plain text format unless explicitly specified otherwise." :
            "User prefers to create new emails in HTML format unless explicitly specified otherwise.";

    /// <summary>
    /// The int codes map as follows: 1 gives HTML and 2 gives plain text. Any other number,
    /// including 0 or a negative value, falls back to matching the original email's format.
    /// </summary>
    public static string GetReplyMailFormatInstructions(int type) => type switch
    {
        1 => "User prefers to create replies to existing emails in HTML format unless explicitly specified otherwise.",
        2 => "User prefers to create replies to existing emails in plain text format unless explicitly specified otherwise.",
        _ => "User prefers to create replies to existing emails in the same format as the original email unless explicitly specified otherwise.",
    };

    /// <summary>
    /// The tuple switch lists all four flag combinations, so every profile maps to one sentence.
    /// Only the (false, false) case returns nothing.
    /// </summary>
    private static string GetHostedToolInstructions(AIProviderProfile profile) =>
        (profile.HostedWebSearch, profile.HostedCodeInterpreter) switch
        {
            (true, true) => "Web search and code execution are available when they are useful for the request. Use them only when needed.",
            (true, false) => "Web search is available when it is useful for the request. Use it only when needed.",
            (false, true) => "Code execution is available when it is useful for the request. Use it only when needed.",
            (false, false) => string.Empty,
        };

    /// <summary>
    /// Json gets the JSON-schema wording, and any other format gets the compact-notation
    /// description. In both cases the same closing sentence is added after a newline, so the prompt
    /// text takes up two lines.
    /// </summary>
    private static string GetResultSchemaInstructions(ToolResultSchemaFormat format) =>
        (format == ToolResultSchemaFormat.Json
            ? "Tool descriptions may contain `output_schema:` followed by a JSON schema. When present, treat that schema as the expected shape of the tool's return value, not its input arguments."
            : "Tool descriptions may end with `output_schema:` followed by the shape of the tool's return value, not its input arguments, in a compact notation: each object field as `name: type // description` inside braces, `?` after a field name for an optional field, `T[]` for arrays, `a | b` for alternatives, quoted enum values, and `|null` for nullable values.")
        + "\nUse it before invoking the tool to understand the returned fields, types, nullability, and enum values, and use it again to interpret the actual result. Do not invent fields or enum values that are not supported by the schema.";
}
