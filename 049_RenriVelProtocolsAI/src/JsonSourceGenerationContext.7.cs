/*
 * Declares a System.Text.Json source-generated serializer context for the AI protocol layer. At
 * build time the generator fills in this partial class with serialization metadata for each type
 * listed in the attributes. Those types are service requests and responses, problem-details error
 * bodies, chat completion payloads and streaming chunks, prompt catalog messages, and prompt input
 * records. Callers pass this context, or one of its generated type-info properties, to
 * JsonSerializer in place of reflection-based options.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using zaltaVikService = RenriVel.Protocols.AI.zaltaVikService;

namespace RenriVel.Protocols.AI
{
// The Web defaults give every listed type camelCase property names, case-insensitive property
// matching when reading, and numbers accepted from quoted strings. The List and array entries get
// their own metadata, so those collections can be serialized or deserialized directly as top-level
// values. A new type sent through this context at top level must be added to this list.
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
}
