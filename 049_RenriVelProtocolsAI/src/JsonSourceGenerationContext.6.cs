/*
 * Declares a System.Text.Json source-generated serializer context, whose serialization metadata is
 * built at compile time for the request, response, problem-details, chat and prompt-input types
 * named in its attributes. The class body is empty because the source generator writes the rest of
 * this partial class. That generated part includes a static Default instance and one typed
 * property per registered type. Serialization that goes through this context gets no generated
 * metadata for any type that is not registered here.
 */
using RenriVel.Protocols.AI.zaltaVikService;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI;

// The Web defaults write camelCase property names, match names case-insensitively on read, and
// accept numbers written as quoted strings. The List and array types are registered separately
// because each closed collection type needs its own metadata, so registering an element type alone
// does not cover a List of it.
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
internal partial class JsonSourceGenerationContext : JsonSerializerContext {
}
