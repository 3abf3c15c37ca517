/*
 * Names the prompt actions and maps each to a versioned contract id; every id ends in /v1 except
 * analyze-email, which is /v2. AnalyzeEmailPromptAddress is a name and email pair serialized under
 * lowercase keys.
 */
using System.Collections.Generic;

namespace RenriVel.Protocols.AI
{
    internal static class PromptActions
    {
        public const string TransformText = "transform-text";
        public const string GenerateUserSummary = "generate-user-summary";
        public const string AnalyzeWritingStyle = "analyze-writing-style";
        public const string ComposeEmailReply = "compose-email-reply";
        public const string ComposeReplyFromSuggestion = "compose-reply-from-suggestion";
        public const string AnalyzeEmail = "analyze-email";
        public const string ConvertSearchQuery = "convert-search-query";
        public const string ConvertRuleToUiRule = "convert-rule-to-ui-rule";

        /// <summary>
        /// Keys compare ordinally, so "Analyze-Email" is not found, and indexing with an unknown
        /// key throws KeyNotFoundException.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, string> ContractIds = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            [TransformText] = "transform-text/v1",
            [GenerateUserSummary] = "generate-user-summary/v1",
            [AnalyzeWritingStyle] = "analyze-writing-style/v1",
            [ComposeEmailReply] = "compose-email-reply/v1",
            [ComposeReplyFromSuggestion] = "compose-reply-from-suggestion/v1",
            [AnalyzeEmail] = "analyze-email/v2",
            [ConvertSearchQuery] = "convert-search-query/v1",
            [ConvertRuleToUiRule] = "convert-rule-to-ui-rule/v1",
        };
    }

    /// <summary>
    /// Both properties are required, so an initializer must set each, and System.Text.Json rejects
    /// JSON missing either key.
    /// </summary>
    internal sealed class AnalyzeEmailPromptAddress
    {
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public required string Name { get; init; }

        [System.Text.Json.Serialization.JsonPropertyName("email")]
        public required string Email { get; init; }
    }
}
