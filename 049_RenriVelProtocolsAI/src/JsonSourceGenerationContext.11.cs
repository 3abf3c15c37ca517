using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Protocols.AI.zaltaVikService;

namespace RenriVel.Protocols.AI;

/// <summary>
/// Source generation context for JSON serialization and deserialization in the AI service integration.
/// Include all AI-related types for AOT compatibility.
/// </summary>
[JsonSourceGenerationOptions(JsonSerializerDefaults.Web)]
[JsonSerializable(typeof(EmailReplyRequest))]
[JsonSerializable(typeof(TransformRequest))]
[JsonSerializable(typeof(AIPersonalization))]
[JsonSerializable(typeof(GenerateUserSummaryRequest))]
[JsonSerializable(typeof(AnalyzeWritingStyleRequest))]
[JsonSerializable(typeof(QuotaExceededProblemDetails))]
[JsonSerializable(typeof(ResponsibleAIPolicyViolationProblemDetails))]
[JsonSerializable(typeof(ValidationProblemDetails))]
[JsonSerializable(typeof(ConvertSearchQueryRequest))]
[JsonSerializable(typeof(ConvertSearchQueryResponse))]
[JsonSerializable(typeof(ComposeReplyFromSuggestionRequest))]

// Rule prompts
[JsonSerializable(typeof(RulePromptToUiRuleRequest))]
[JsonSerializable(typeof(RulePromptToUiRuleResponse))]
[JsonSerializable(typeof(RulePromptEntityLookupRequest))]
[JsonSerializable(typeof(RulePromptEntityLookupResult))]
[JsonSerializable(typeof(RulePromptEntityLookupMatch))]
[JsonSerializable(typeof(List<RulePromptEntityLookupRequest>))]
[JsonSerializable(typeof(List<RulePromptEntityLookupResult>))]

// Email analysis prompts
[JsonSerializable(typeof(AnalyzeEmailRequest))]
[JsonSerializable(typeof(AnalyzeEmailResponse))]
[JsonSerializable(typeof(EventDetection))]
[JsonSerializable(typeof(TaskDetection))]
[JsonSerializable(typeof(EmailAnalysisType[]))]

// Models
[JsonSerializable(typeof(Model[]))]

// Domain (from Core)
[JsonSerializable(typeof(ChatCompletionRequest))]
[JsonSerializable(typeof(ChatCompletionResponse))]
[JsonSerializable(typeof(ChatCompletionChunk))]
[JsonSerializable(typeof(ChatErrorResponse))]
[JsonSerializable(typeof(PromptCatalogProvider.PromptCatalogMetadata))]
[JsonSerializable(typeof(PromptCatalogProvider.PromptCatalogNegotiationRequest))]
[JsonSerializable(typeof(TransformTextPromptInput))]
[JsonSerializable(typeof(EmailReplyPromptInput))]
[JsonSerializable(typeof(SearchQueryPromptInput))]
[JsonSerializable(typeof(SuggestionReplyPromptInput))]
[JsonSerializable(typeof(UserSummaryPromptInput))]
[JsonSerializable(typeof(WritingStylePromptInput))]
[JsonSerializable(typeof(RulePromptInput))]
[JsonSerializable(typeof(AnalyzeEmailPromptInput))]
[JsonSerializable(typeof(RenriVel.UI.Controls.RightSpine.AvailableModel[]))]
internal partial class AIJsonSourceGenerationContext : JsonSerializerContext
{
}
