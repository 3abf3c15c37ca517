/*
 * Declares a System.Text.Json source-generation context, so that the serializer builds metadata
 * for each listed type at compile time instead of using reflection at runtime. The type info is
 * used to read and write the service's requests and responses, the error and problem-details
 * payloads, the chat-completion messages, and the prompt inputs. A type that is missing from the
 * list has no metadata in this context.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Protocols.AI.zaltaVikService;

namespace RenriVel.Protocols.AI;

// Web defaults give camelCase property names, case-insensitive matching when reading, and numbers
// read from JSON strings. The List and array entries are listed on their own because each
// collection type serialized at the top level needs its own entry, separate from its element type.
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
internal partial class JsonSourceGenerationContext : JsonSerializerContext;
