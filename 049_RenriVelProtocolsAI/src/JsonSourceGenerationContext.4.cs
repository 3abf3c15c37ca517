/*
 * Registers the AI service's request, response, problem-details, chat and prompt-input types with
 * the System.Text.Json source generator, which fills in this empty partial class with metadata for
 * each listed type so they can be serialized without runtime reflection. Callers pass this
 * context, or one of its per-type properties, to JsonSerializer, and a type that is not listed
 * here has no metadata in this context.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI;

// Web defaults give camelCase property names, case-insensitive property matching on read, and
// numbers readable from JSON strings. The List and array entries are registered separately from
// their element types because each collection shape needs its own entry in the context.
[JsonSourceGenerationOptions(JsonSerializerDefaults.Web)]
[JsonSerializable(typeof(zaltaVikService.EmailReplyRequest))]
[JsonSerializable(typeof(zaltaVikService.TransformRequest))]
[JsonSerializable(typeof(AIPersonalization))]
[JsonSerializable(typeof(zaltaVikService.GenerateUserSummaryRequest))]
[JsonSerializable(typeof(zaltaVikService.AnalyzeWritingStyleRequest))]
[JsonSerializable(typeof(zaltaVikService.QuotaExceededProblemDetails))]
[JsonSerializable(typeof(zaltaVikService.ResponsibleAIPolicyViolationProblemDetails))]
[JsonSerializable(typeof(zaltaVikService.ValidationProblemDetails))]
[JsonSerializable(typeof(zaltaVikService.ConvertSearchQueryRequest))]
[JsonSerializable(typeof(zaltaVikService.ConvertSearchQueryResponse))]
[JsonSerializable(typeof(zaltaVikService.ComposeReplyFromSuggestionRequest))]
[JsonSerializable(typeof(RulePromptToUiRuleRequest))]
[JsonSerializable(typeof(RulePromptToUiRuleResponse))]
[JsonSerializable(typeof(RulePromptEntityLookupRequest))]
[JsonSerializable(typeof(RulePromptEntityLookupResult))]
[JsonSerializable(typeof(RulePromptEntityLookupMatch))]
[JsonSerializable(typeof(List<RulePromptEntityLookupRequest>))]
[JsonSerializable(typeof(List<RulePromptEntityLookupResult>))]
[JsonSerializable(typeof(zaltaVikService.AnalyzeEmailRequest))]
[JsonSerializable(typeof(zaltaVikService.AnalyzeEmailResponse))]
[JsonSerializable(typeof(zaltaVikService.EventDetection))]
[JsonSerializable(typeof(zaltaVikService.TaskDetection))]
[JsonSerializable(typeof(zaltaVikService.EmailAnalysisType[]))]
[JsonSerializable(typeof(zaltaVikService.Model[]))]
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
