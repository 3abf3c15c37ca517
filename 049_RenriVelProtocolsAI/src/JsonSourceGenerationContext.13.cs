/*
 * Declares the compile-time System.Text.Json metadata that the AI protocol code uses to read and
 * write its request, response, error, chat-completion, prompt-catalog and prompt-input payloads.
 * The source generator fills in this partial class from the attributes below. The static import
 * lets nested types of zaltaVikService be named without qualification in those attributes.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using static RenriVel.Protocols.AI.zaltaVikService;

namespace RenriVel.Protocols.AI;


// Web defaults give camelCase property names, case-insensitive matching when reading, and numbers
// accepted as quoted strings. Each listed root type also gets metadata for the types its members
// reach. A root type missing from this list has no metadata in this context. List and array roots
// are listed as their own entries because a top-level collection is a separate root type.
[JsonSourceGenerationOptions(
    JsonSerializerDefaults.Web)]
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
