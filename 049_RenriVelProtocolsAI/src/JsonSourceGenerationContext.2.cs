using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Accounts;
using RenriVel.AI.Prompting;
using RenriVel.Mail;

namespace RenriVel.Protocols.AI;

// Source-generation context for AI service DTOs and prompt inputs (web defaults, camelCase wire format)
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
[JsonSerializable(typeof(RenriVel.Protocols.AI.ChatCompletionRequest))]
[JsonSerializable(typeof(RenriVel.Protocols.AI.ChatCompletionResponse))]
[JsonSerializable(typeof(RenriVel.Protocols.AI.ChatCompletionChunk))]
[JsonSerializable(typeof(RenriVel.Protocols.AI.ChatErrorResponse))]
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
