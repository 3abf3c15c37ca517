/*
 * Declares a compile-time System.Text.Json serializer context: the source generator reads the
 * attributes below and fills in this partial class with serialization metadata for each listed
 * request, response, problem-details and prompt-input type. Callers pass the context, or one of
 * its generated type-info properties, to JsonSerializer so the reflection-based path is not
 * needed. A type that is serialized as a root value needs its own entry. That is why
 * List<RulePromptEntityLookupRequest> and the arrays appear separately from their element types.
 * Types reachable only through properties of a listed type also get metadata from the generator.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI
{
    // The Web defaults apply to every type here: property names are written in camelCase, so a
    // property named EventDetection becomes "eventDetection". Property names are matched
    // case-insensitively when reading, and numbers may also be read from quoted strings.
    [JsonSourceGenerationOptions(JsonSerializerDefaults.Web)]
    [JsonSerializable(typeof(zaltaVikService.EmailReplyRequest))]
    [JsonSerializable(typeof(zaltaVikService.TransformRequest))]
    [JsonSerializable(typeof(AIPersonalization))]
    [JsonSerializable(typeof(zaltaVikService.GenerateUserSummaryRequest))]
    [JsonSerializable(typeof(zaltaVikService.AnalyzeWritingStyleRequest))]

    // Problem details serializable classes
    [JsonSerializable(typeof(zaltaVikService.QuotaExceededProblemDetails))]
    [JsonSerializable(typeof(zaltaVikService.ResponsibleAIPolicyViolationProblemDetails))]
    [JsonSerializable(typeof(zaltaVikService.ValidationProblemDetails))]

    // Smart search query serializable classes
    [JsonSerializable(typeof(zaltaVikService.ConvertSearchQueryRequest))]
    [JsonSerializable(typeof(zaltaVikService.ConvertSearchQueryResponse))]

    [JsonSerializable(typeof(zaltaVikService.ComposeReplyFromSuggestionRequest))]

    // Rule prompt serializable classes
    [JsonSerializable(typeof(RulePromptToUiRuleRequest))]
    [JsonSerializable(typeof(RulePromptToUiRuleResponse))]
    [JsonSerializable(typeof(RulePromptEntityLookupRequest))]
    [JsonSerializable(typeof(RulePromptEntityLookupResult))]
    [JsonSerializable(typeof(RulePromptEntityLookupMatch))]
    [JsonSerializable(typeof(List<RulePromptEntityLookupRequest>))]
    [JsonSerializable(typeof(List<RulePromptEntityLookupResult>))]

    // Email analysis serializable classes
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
