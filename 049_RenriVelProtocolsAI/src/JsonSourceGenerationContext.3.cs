/*
 * Declares a System.Text.Json source-generated serializer context for the AI protocol's requests,
 * responses, problem details, chat payloads and prompt inputs. Each JsonSerializable attribute
 * makes the generator emit compile-time metadata into this partial class. A type with no metadata
 * here cannot be serialized through this context, so a new top-level payload type needs its own
 * entry.
 */
using RenriVel.Protocols.AI.zaltaVikService;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI;

// Web defaults give camelCase property names, case-insensitive property matching on read, and
// numbers readable from JSON strings. Collections used at the top level, such as
// List<RulePromptEntityLookupRequest> or Model[], are listed separately from their element types.
// Types reached only as properties of listed types are included through those types' property
// graphs.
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
