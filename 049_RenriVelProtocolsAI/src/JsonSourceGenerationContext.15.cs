/*
 * Declares a System.Text.Json source-generated serialization context covering the AI protocol's
 * request and response bodies, problem-details error payloads, chat completion messages and
 * streaming chunks, prompt catalog metadata and negotiation, and prompt input types. The empty
 * partial class is completed at build time by the source generator, which emits serialization
 * metadata for each registered type so callers can serialize and deserialize without reflection.
 */
namespace RenriVel.Protocols.AI;

using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

using RenriVel.Protocols.AI.zaltaVikService;

// Web defaults use camelCase property names, match property names case-insensitively when reading,
// and accept numbers written as quoted strings. Each attribute below registers a root type, and
// types reachable from those roots are covered too. The List and array types are listed so they
// can be serialized directly as top-level values. A new type with no path from any of these roots
// gets no metadata from this context.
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
