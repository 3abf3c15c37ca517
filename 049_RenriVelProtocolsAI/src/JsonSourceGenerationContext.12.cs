/*
 * Registers a fixed set of request, response, problem-details and prompt-input types with
 * System.Text.Json source generation, so serializer metadata is built at compile time instead of
 * by reflection at run time. The class body stays empty because the generator fills in the other
 * half of this partial class. Collection shapes such as List<RulePromptEntityLookupRequest> and
 * Model[] are listed on their own, since each closed generic or array type needs its own entry.
 */
using RenriVel.Protocols.AI.zaltaVikService;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI
{
	// Web defaults mean camelCase property names, case-insensitive matching when reading, and
	// numbers accepted from quoted strings. A type missing from this list has no generated
	// metadata in this context, so it needs its own entry before it can be serialized through it.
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
	[JsonSerializable(typeof(RulePromptToUiRuleRequest))]
	[JsonSerializable(typeof(RulePromptToUiRuleResponse))]
	[JsonSerializable(typeof(RulePromptEntityLookupRequest))]
	[JsonSerializable(typeof(RulePromptEntityLookupResult))]
	[JsonSerializable(typeof(RulePromptEntityLookupMatch))]
	[JsonSerializable(typeof(List<RulePromptEntityLookupRequest>))]
	[JsonSerializable(typeof(List<RulePromptEntityLookupResult>))]
	[JsonSerializable(typeof(AnalyzeEmailRequest))]
	[JsonSerializable(typeof(AnalyzeEmailResponse))]
	[JsonSerializable(typeof(EventDetection))]
	[JsonSerializable(typeof(TaskDetection))]
	[JsonSerializable(typeof(EmailAnalysisType[]))]
	[JsonSerializable(typeof(Model[]))]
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
	internal partial class JsonSourceGenerationContext : JsonSerializerContext
	{
	}
}
