/*
 * Collects the chat feature's structured log events in one stateless static partial class. Each
 * partial method with a LoggerMessage attribute gets its body from the logging library, which
 * checks the logger's level and fills the template's placeholders from the parameters of the same
 * name. A few internal wrappers sit in front of private partials: they first ask the logger
 * whether their level is enabled, and only then build costly strings such as a profile's JSON, its
 * limitations or a joined file list before calling the private template. Every method takes the
 * logger as its first argument, so the methods can be called in any order and from any thread the
 * logger allows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using RenriVel.AI.Attachments;
using RenriVel.UI.Controls.RightSpine;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.Logging;

namespace RenriVel.AI.Chat;

static partial class AIChatLog
{
	/// <summary>
	/// Writes the full error text at Error. TerminalError further down writes only the kind of the
	/// error under the same prefix, so the two lines can be told apart by what follows the colon.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "AI chat terminal error: {ErrorLog}")]
	internal static partial void TerminalErrorMessage(
		ILogger logger,
		string errorLog);

	/// <summary>
	/// Has no fixed Level: the LogLevel parameter picks the severity on each call, so one template
	/// serves both a routine note and a warning about an attachment. The template is split over
	/// several literals, which the compiler joins into the single constant the attribute requires.
	/// Placeholders bind to parameters by name, not by position, so the order of the parameters
	/// below does not have to follow the order in the text.
	/// </summary>
	[LoggerMessage(
		Message = "AI attachment: \"{FileName}\", declared {DeclaredType}, " +
			"{Size} bytes; detected {MediaType} ({Kind}, {Evidence}); " +
			"{Capabilities}: {Method} {SentType}; {Reason}")]
	internal static partial void AttachmentPrepared(
		ILogger logger,
		LogLevel level,
		string fileName,
		string declaredType,
		int size,
		string mediaType,
		AttachmentKind kind,
		string evidence,
		string capabilities,
		AttachmentDeliveryMethod method,
		string sentType,
		string reason);

	/// <summary>
	/// Front for WriteAttachmentsRejected. It returns at once unless Warning is enabled, which is
	/// the same level as the private template, so the string.Join over the files only runs when the
	/// line will be written. Keep the two levels equal, or the check and the write no longer agree.
	/// Of each tuple only Content.Name and Content.MediaType reach the log; ModelName and Path are
	/// not written.
	/// </summary>
	internal static void AttachmentsRejected(
		ILogger logger,
		IReadOnlyList<(string ModelName, DataContent Content, string Path)> files,
		int? status,
		AIChatAttachmentRejection rejection,
		string responseBody)
	{
		if (!logger.IsEnabled(LogLevel.Warning))
			return;

		// Quotes each name and puts its media type in parentheses. For two files, a.png and b.pdf,
		// the result is "a.png" (image/png), "b.pdf" (application/pdf). An empty list gives an
		// empty string.
		WriteAttachmentsRejected(
			logger,
			string.Join(", ", files.Select(item =>
				$"\"{item.Content.Name}\" ({item.Content.MediaType})")),
			status,
			rejection,
			responseBody);
	}

	/// <summary>
	/// One outcome of asking for a model's capabilities: the server answered with a status that is
	/// logged instead of a body. The received, failed and timed-out outcomes below log the same
	/// request.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "Anthropic model capabilities of {Model} are not " +
			"available: HTTP {Status}")]
	internal static partial void AnthropicModelInfoUnavailableStatus(
		ILogger logger,
		string model,
		int status);

	/// <summary>
	/// Writes the raw response body at Information, so the whole capability answer shows up without
	/// debug logging.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "Anthropic model capabilities of {Model}: {Body}")]
	internal static partial void AnthropicModelInfoReceived(
		ILogger logger,
		string model,
		string body);

	/// <summary>
	/// The exception has no placeholder: the logging library attaches it to the entry's Exception
	/// field, so providers that print stack traces still show it. This applies to every method here
	/// that takes an Exception.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "Anthropic model capabilities of {Model} are not " +
			"available")]
	internal static partial void AnthropicModelInfoFailed(
		ILogger logger,
		Exception exception,
		string model);

	/// <summary>
	/// Debug level, so headers and the full request content are only formatted when debug output is
	/// on. The uri may be null, and it is then written as the logger's null text.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Debug,
		Message = "Anthropic request {Method} {Uri}; headers: {Headers}; " +
			"content: {Content}")]
	internal static partial void AnthropicRequest(
		ILogger logger,
		HttpMethod method,
		Uri? uri,
		string headers,
		string content);

	/// <summary>
	/// Same fields as AnthropicResponse below, but at Information. The error variant therefore
	/// appears in the normal log, while the ordinary response line stays hidden unless Debug is
	/// enabled.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "Anthropic response {Status} for {Method} {Uri}; " +
			"headers: {Headers}")]
	internal static partial void AnthropicErrorResponse(
		ILogger logger,
		int status,
		HttpMethod method,
		Uri? uri,
		string headers);

	[LoggerMessage(
		Level = LogLevel.Debug,
		Message = "Anthropic response {Status} for {Method} {Uri}; headers: {Headers}")]
	internal static partial void AnthropicResponse(
		ILogger logger,
		int status,
		HttpMethod method,
		Uri? uri,
		string headers);

	/// <summary>
	/// Writes one named field of a payload per call. The shared PayloadId lets the several lines of
	/// one payload be grouped, together with ResponsePayload lines that cite the same number.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Debug,
		Message = "AI chat payload #{PayloadId} {Field}: {Content}")]
	internal static partial void Payload(
		ILogger logger,
		int payloadId,
		string field,
		string content);

	/// <summary>
	/// The template joins {Kind}{Partial} and {PayloadId}{Item} with no separator between them, so
	/// partial and item must carry their own leading text, or be empty to vanish. The content
	/// starts on its own line after the colon.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Debug,
		Message = "{Kind}{Partial} [{RequestId}] (payload #{PayloadId}{Item}):\n{Content}")]
	internal static partial void ResponsePayload(
		ILogger logger,
		string kind,
		string partial,
		string requestId,
		int payloadId,
		string item,
		string content);

	/// <summary>
	/// Mirrors Payload for configuration fields. ConfigurationId groups the lines of one
	/// configuration the way PayloadId groups a payload.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Debug,
		Message = "AI chat configuration #{ConfigurationId} {Field}: {Content}")]
	internal static partial void Configuration(
		ILogger logger,
		int configurationId,
		string field,
		string content);

	/// <summary>
	/// Private target of AttachmentsRejected, which has already joined the files into one string.
	/// The status is nullable. The sentence about replaced tool results and the continuing prompt
	/// is fixed wording; this method only writes it.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI attachment: the provider rejected {Files} with status " +
			"{Status} ({Rejection}); the tool results are replaced and the " +
			"prompt continues; response: {ResponseBody}")]
	static partial void WriteAttachmentsRejected(
		ILogger logger,
		string files,
		int? status,
		AIChatAttachmentRejection rejection,
		string responseBody);

	/// <summary>
	/// Warning, because from this point the media type is handled differently for the named model,
	/// according to the message.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI attachment: {MediaType} is learned as rejected for " +
			"model {Model}; it is converted or refused from now on")]
	internal static partial void AttachmentTypeRejected(
		ILogger logger,
		string mediaType,
		string model);

	/// <summary>
	/// Logs the compaction input: message count, estimated transcript tokens against the budget,
	/// and how many messages were left out. All counts are plain ints.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat session compaction: model {Model}, {Messages} " +
			"message(s), transcript about {Tokens} of {Budget} tokens, " +
			"{OmittedMessages} message(s) left out")]
	internal static partial void SessionCompactionStarted(
		ILogger logger,
		string model,
		int messages,
		int tokens,
		int budget,
		int omittedMessages);

	/// <summary>
	/// Warning with the finish reason and the number of characters produced before the cut. The
	/// message states that the conversation is kept.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat session compaction of model {Model} ended " +
			"incomplete ({FinishReason}) after {Characters} characters; the " +
			"conversation is kept")]
	internal static partial void SessionCompactionIncomplete(
		ILogger logger,
		string model,
		string finishReason,
		int characters);

	/// <summary>
	/// Information-level note that compaction is sent again, with the context window size the retry
	/// has to fit.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat session compaction of model {Model} is sent " +
			"again within the context window of {ContextWindowTokens} tokens")]
	internal static partial void SessionCompactionRetried(
		ILogger logger,
		string model,
		int contextWindowTokens);

	/// <summary>
	/// A failed compaction request at Warning with its nullable status and body.
	/// SessionCompactionFailed below logs a failure that has only the exception, at Error.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat session compaction failed with status {Status}: " +
			"{Body}")]
	internal static partial void SessionCompactionRequestFailed(
		ILogger logger,
		Exception exception,
		int? status,
		string body);

	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "AI chat session compaction failed")]
	internal static partial void SessionCompactionFailed(
		ILogger logger,
		Exception exception);

	/// <summary>
	/// Final success line of compaction. It records the summary length in characters, not tokens.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat session compacted: summary of {Characters} " +
			"characters; the next prompt starts a new session with it")]
	internal static partial void SessionCompacted(
		ILogger logger,
		int characters);

	/// <summary>
	/// Counts the assistant messages whose thinking was left out of the request. The reason is
	/// fixed wording in the template.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat request leaves out the thinking of {Messages} " +
			"earlier assistant message(s): the system prompt, the tools or " +
			"the history before it changed")]
	internal static partial void StaleThinkingDropped(
		ILogger logger,
		int messages);

	/// <summary>
	/// Input and cache counts are long, and the cache counts are nullable. The window sizes are
	/// nullable ints, and the message and fixed estimates are plain ints. A null value is written
	/// as the logger's null text, not as 0, so an unknown cache figure stays visible as unknown.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat context usage: {InputTokens} input tokens " +
			"({CachedInputTokens} read from and {CacheWriteTokens} written to " +
			"the cache) of {UsableWindowTokens} usable ({ContextWindowTokens} " +
			"window); messages about {MessageTokens} tokens, fixed part " +
			"{FixedTokens} tokens")]
	internal static partial void ContextUsage(
		ILogger logger,
		long inputTokens,
		long? cachedInputTokens,
		long? cacheWriteTokens,
		int? usableWindowTokens,
		int? contextWindowTokens,
		int messageTokens,
		int fixedTokens);

	/// <summary>
	/// Logs a before and after estimate of the message tokens. For example, 120000 -&gt; 90000 with
	/// 4 means four more messages were left out or shortened to fit the window.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat history compacted to fit the context window of " +
			"{ContextWindowTokens} tokens: messages about {TokensBefore} -> " +
			"{TokensAfter} tokens, {NewlyOmittedMessages} more message(s) " +
			"left out or shortened")]
	internal static partial void HistoryCompacted(
		ILogger logger,
		int? contextWindowTokens,
		int tokensBefore,
		int tokensAfter,
		int newlyOmittedMessages);

	/// <summary>
	/// Warning with the endpoint's body. The line says the feature is switched off for the model;
	/// PromptContinuesWithoutCaching logs the resend that follows.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat endpoint rejects automatic prompt caching for " +
			"model {Model}; switched off: {Body}")]
	internal static partial void PromptCachingRejected(
		ILogger logger,
		string model,
		string body);

	/// <summary>
	/// Counterpart of PromptCachingRejected for deferred tool loading. It pairs with
	/// PromptContinuesWithoutDeferredTools.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat endpoint rejects deferred tool loading for model " +
			"{Model}; switched off: {Body}")]
	internal static partial void DeferredToolLoadingRejected(
		ILogger logger,
		string model,
		string body);

	/// <summary>
	/// Information, since a reset conversation only keeps a limit from being recorded; the message
	/// reports nothing failing.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat context limit of model {Model} is not learned: " +
			"the conversation was reset")]
	internal static partial void ContextLimitNotLearned(
		ILogger logger,
		string model);

	/// <summary>
	/// Logs the corrected size of the fixed part of the request after the request exceeded the
	/// window. ContextUsage reports that fixed part too.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat request of model {Model} exceeds the context " +
			"window of {ContextWindowTokens} tokens; the fixed part is " +
			"corrected to {FixedTokens} tokens")]
	internal static partial void FixedRequestTokensCorrected(
		ILogger logger,
		string model,
		int contextWindowTokens,
		int fixedTokens);

	/// <summary>
	/// Warning, because even with compaction the request does not fit a window that is already
	/// known.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat request exceeds the known context window of {ContextWindowTokens} " +
			"tokens of model {Model} even with compaction")]
	internal static partial void KnownContextLimitExceeded(
		ILogger logger,
		int contextWindowTokens,
		string model);

	/// <summary>
	/// The window size is nullable, and source says where the figure came from. A null size is
	/// written as the null text.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat context window of model {Model} is {ContextWindowTokens} " +
			"tokens, from {Source}")]
	internal static partial void ContextLimitLearned(
		ILogger logger,
		string model,
		int? contextWindowTokens,
		string source);

	/// <summary>
	/// Calls profile.ToJson and profile.DescribeLimitations only after the Information check
	/// passes, so neither runs while Information is off. The parameter source becomes profileSource
	/// because the template's placeholder is ProfileSource. The model and source parameters are
	/// both strings, so swapping them at a call site still compiles.
	/// </summary>
	internal static void ProviderProfileResolved(
		ILogger logger,
		string model,
		Uri endpoint,
		string source,
		AIProviderProfile profile)
	{
		if (!logger.IsEnabled(LogLevel.Information))
			return;

		var json = profile.ToJson();
		var limitations = profile.DescribeLimitations();
		WriteProviderProfileResolved(
			logger, model, endpoint, source, json, limitations);
	}

	/// <summary>
	/// Private template for ProviderProfileResolved. Its Information level must stay equal to the
	/// level the wrapper checks.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat provider profile for model {Model} at " +
			"{Endpoint}: {ProfileSource}; profile {Profile}; limitations: " +
			"{Limitations}")]
	static partial void WriteProviderProfileResolved(
		ILogger logger,
		string model,
		Uri endpoint,
		string profileSource,
		string profile,
		string limitations);

	/// <summary>
	/// Logs whether a conversation already exists when detection starts. The result tells whether a
	/// profile change can affect stored history.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat provider detection started for model {Model} at " +
			"{Endpoint}: {ProfileSource}; existing conversation: " +
			"{HasConversation}")]
	internal static partial void ProviderDetectionStarted(
		ILogger logger,
		string model,
		Uri endpoint,
		string profileSource,
		bool hasConversation);

	/// <summary>
	/// Information that capability results arrived after a reset and were not used, per the
	/// message.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat model capabilities of {Model} are not applied: " +
			"the conversation was reset meanwhile")]
	internal static partial void StaleModelInfoDiscarded(
		ILogger logger,
		string model);

	/// <summary>
	/// Logs attempt as a count out of maxAttempts; passing 2 and 3 gives "attempt 2 of 3".
	/// profile.Api is passed separately from the JSON so the API stands out in the line, and the
	/// JSON is built only after the Information check.
	/// </summary>
	internal static void ProviderDetectionAttempt(
		ILogger logger,
		int attempt,
		int maxAttempts,
		string model,
		AIProviderProfile profile)
	{
		if (!logger.IsEnabled(LogLevel.Information))
			return;

		var json = profile.ToJson();
		WriteProviderDetectionAttempt(
			logger, attempt, maxAttempts, model, profile.Api, json);
	}

	/// <summary>
	/// Private template for ProviderDetectionAttempt. The Api placeholder takes the enum, written
	/// by its name.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat provider detection attempt {Attempt} of " +
			"{MaxAttempts} for model {Model}: {Api}, profile {Profile}")]
	static partial void WriteProviderDetectionAttempt(
		ILogger logger,
		int attempt,
		int maxAttempts,
		string model,
		AIProviderApi api,
		string profile);

	/// <summary>
	/// The window size is nullable, so a retry with an unknown window still logs, with the null
	/// text in place of the number.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat prompt is sent again to model {Model} with the " +
			"history compacted to {ContextWindowTokens} tokens")]
	internal static partial void PromptRetriedWithCompaction(
		ILogger logger,
		string model,
		int? contextWindowTokens);

	/// <summary>
	/// The AIChatEngine.AttemptRetry value is written through its string form, which shows which
	/// retry the prompt continues with.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat prompt of model {Model} continues without " +
			"automatic prompt caching ({Retry})")]
	internal static partial void PromptContinuesWithoutCaching(
		ILogger logger,
		string model,
		AIChatEngine.AttemptRetry retry);

	/// <summary>
	/// Same shape as PromptContinuesWithoutCaching, for deferred tool loading.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat prompt of model {Model} continues without " +
			"deferred tool loading ({Retry})")]
	internal static partial void PromptContinuesWithoutDeferredTools(
		ILogger logger,
		string model,
		AIChatEngine.AttemptRetry retry);

	/// <summary>
	/// Information once the prompt carries on without the rejected attachment. AttachmentsRejected
	/// logs the rejection itself.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat prompt of model {Model} continues without the " +
			"rejected attachment")]
	internal static partial void PromptContinuesWithoutAttachment(
		ILogger logger,
		string model);

	/// <summary>
	/// Checks Warning, the level of WriteProviderProfileRejected, before serializing. The JSON of
	/// the profile given here is what the message names as the starting point of detecting again.
	/// </summary>
	internal static void ProviderProfileRejected(
		ILogger logger,
		string model,
		Uri endpoint,
		AIProviderProfile profile)
	{
		if (!logger.IsEnabled(LogLevel.Warning))
			return;

		var json = profile.ToJson();
		WriteProviderProfileRejected(logger, model, endpoint, json);
	}

	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat provider profile of model {Model} at {Endpoint} " +
			"was rejected; detecting it again from {Profile}")]
	static partial void WriteProviderProfileRejected(
		ILogger logger,
		string model,
		Uri endpoint,
		string profile);

	/// <summary>
	/// Warning giving the number of attempts that ended without a confirmed profile. The message
	/// says detection runs again on the next prompt.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat provider detection for model {Model} ended after " +
			"{Attempts} attempt(s) without a confirmed profile; it runs " +
			"again on the next prompt")]
	internal static partial void ProviderDetectionUnconfirmed(
		ILogger logger,
		string model,
		int attempts);

	/// <summary>
	/// Information, because detection stops for a reset and the message reports no error.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat provider detection for model {Model} stops: " +
			"the conversation was reset")]
	internal static partial void ProviderDetectionStopped(
		ILogger logger,
		string model);

	/// <summary>
	/// Builds both JSON and limitations after the Information check, like ProviderProfileResolved.
	/// It carries no model or endpoint, so only the neighboring lines give the context.
	/// </summary>
	internal static void ProviderProfileRetry(
		ILogger logger,
		AIProviderProfile profile)
	{
		if (!logger.IsEnabled(LogLevel.Information))
			return;

		var json = profile.ToJson();
		var limitations = profile.DescribeLimitations();
		WriteProviderProfileRetry(logger, json, limitations);
	}

	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat provider profile rejected; retrying with " +
			"{Profile}; limitations: {Limitations}")]
	static partial void WriteProviderProfileRetry(
		ILogger logger,
		string profile,
		string limitations);

	/// <summary>
	/// Warning, since per the message the model no longer has the earlier messages.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat conversation restarted: the candidate profile of " +
			"model {Model} keeps the history differently; earlier messages " +
			"are not available to the model")]
	internal static partial void ConversationRestarted(
		ILogger logger,
		string model);

	/// <summary>
	/// Takes endpoint before model, unlike ProviderProfileResolved, which takes model first. Model
	/// and source are both strings, so a swapped pair compiles without error. The JSON and
	/// limitations are built only after the Information check.
	/// </summary>
	internal static void SessionStarted(
		ILogger logger,
		Uri endpoint,
		string model,
		AIProviderProfile profile,
		string source)
	{
		if (!logger.IsEnabled(LogLevel.Information))
			return;

		var json = profile.ToJson();
		var limitations = profile.DescribeLimitations();
		WriteSessionStarted(
			logger, endpoint, model, profile.Api, json, source, limitations);
	}

	/// <summary>
	/// Private template for SessionStarted. The API is logged by its enum name next to the profile
	/// JSON.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat session started: endpoint {Endpoint}, model " +
			"{Model}, API {Api}, profile {Profile} ({ProfileSource}); " +
			"limitations: {Limitations}")]
	static partial void WriteSessionStarted(
		ILogger logger,
		Uri endpoint,
		string model,
		AIProviderApi api,
		string profile,
		string profileSource,
		string limitations);

	/// <summary>
	/// Error with only the exception; the message names cancellation cleanup as the step that
	/// threw.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "AI chat cancellation cleanup failed")]
	internal static partial void CancellationCleanupFailed(
		ILogger logger,
		Exception exception);

	/// <summary>
	/// The endpoint is logged as a Uri next to the exception that its resolution raised.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "AI chat client failed to resole custom AI endpoint {Endpoint}")]
	internal static partial void EndpointResolutionFailed(
		ILogger logger,
		Exception exception,
		Uri endpoint);

	/// <summary>
	/// The learned flag tells whether this overflow produced a usable limit. ContextLimitLearned
	/// and ContextLimitNotLearned log the result.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat request of model {Model} exceeds the context window; " +
			"learned: {Learned}")]
	internal static partial void ContextLimitExceeded(
		ILogger logger,
		Exception exception,
		string model,
		bool learned);

	/// <summary>
	/// Error entry for an exception that none of the more specific methods here describe.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "Unexpected AI chat exception")]
	internal static partial void UnexpectedException(
		ILogger logger,
		Exception exception);

	/// <summary>
	/// Error with the exception raised while synchronizing the chat mode.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "Failed to synchronize AI chat mode")]
	internal static partial void ModeSynchronizationFailed(
		ILogger logger,
		Exception exception);

	/// <summary>
	/// Nullable status next to the exception. A null status is written as the null text.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "AI chat client response failed with status {Status}")]
	internal static partial void ResponseFailed(
		ILogger logger,
		Exception exception,
		int? status);

	/// <summary>
	/// This method and the next three log provider rejections at Warning, with the exception
	/// attached. ServiceError then logs the broader service error at Error.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI service rejected an oversized request payload")]
	internal static partial void PayloadTooLarge(
		ILogger logger,
		Exception exception);

	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI service rejected an attachment with an unsupported " +
			"MIME type")]
	internal static partial void UnsupportedAttachment(
		ILogger logger,
		Exception exception);

	/// <summary>
	/// Warning for a rejection that the message ties to a rate or account limit.
	/// RateLimitNamesAccountLimit and RateLimitPersisted further down log the related retry
	/// decisions.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI provider rejected the request because of a rate or " +
			"account limit")]
	internal static partial void ProviderLimit(
		ILogger logger,
		Exception exception);

	/// <summary>
	/// Error for a service error that none of the preceding specific warnings cover.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "AI chat service error")]
	internal static partial void ServiceError(
		ILogger logger,
		Exception exception);

	/// <summary>
	/// Error with the exception thrown while handling the response.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "AI chat client response handling failed")]
	internal static partial void ResponseHandlingFailed(
		ILogger logger,
		Exception exception);

	/// <summary>
	/// These placeholders are lower case while the other templates use Pascal case. Names bind to
	/// parameters without regard to case, so model and content still match. content may be null.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "AI chat client response handling failed because model {model} is not avaiable or supported: {content}")]
	internal static partial void ModelUnavailable(
		ILogger logger,
		string model,
		string? content);

	/// <summary>
	/// Same fields as AgentConfigured further down; the two differ only in the verb, which
	/// separates creating the agent from configuring it.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "Creating AI chat agent with model {Model} and reasoning effort {Effort}")]
	internal static partial void AgentCreated(
		ILogger logger,
		string model,
		ReasoningEffort effort);

	/// <summary>
	/// The tool name is kept next to the exception, so a failure can be traced to one function
	/// call.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "Unexpected exception in function invocation for {ToolName}")]
	internal static partial void FunctionInvocationFailed(
		ILogger logger,
		Exception exception,
		string toolName);

	/// <summary>
	/// Debug flag only: whether a continuation token exists is logged, not the token.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Debug,
		Message = "Starting AI agent stream; continuation token present: {HasContinuationToken}")]
	internal static partial void AgentStreamStarted(
		ILogger logger,
		bool hasContinuationToken);

	/// <summary>
	/// Information that stale tool output for a call was ignored and the prompt is retried. The
	/// call id links it to the repair lines below.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "Ignoring stale AI chat tool output for call {CallId}; retrying prompt")]
	internal static partial void StaleToolOutputIgnored(
		ILogger logger,
		string callId);

	/// <summary>
	/// Start of a repair for one call id. ToolOutputRepairTimedOut and ToolOutputRepairStale log
	/// the two outcomes.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "Repairing missing AI chat tool output for call {CallId}")]
	internal static partial void ToolOutputRepairStarted(
		ILogger logger,
		string callId);

	/// <summary>
	/// Warning with the exception of the repair that timed out, plus the call id.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat tool output repair for call {CallId} timed out")]
	internal static partial void ToolOutputRepairTimedOut(
		ILogger logger,
		Exception exception,
		string callId);

	/// <summary>
	/// Information that the repair turned out stale; per the message, the prompt retry continues.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat tool output repair was stale for call {CallId}; continuing with prompt retry")]
	internal static partial void ToolOutputRepairStale(
		ILogger logger,
		string callId);

	/// <summary>
	/// Logs the tool name when approval is requested. ToolApprovalResolved or ToolApprovalCancelled
	/// closes it.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat tool approval requested for: {ToolName}")]
	internal static partial void ToolApprovalRequested(
		ILogger logger,
		string toolName);

	/// <summary>
	/// Error when building the approval text fails, keyed by the tool name.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "AI chat approval description generation failed for {ToolName}")]
	internal static partial void ApprovalDescriptionFailed(
		ILogger logger,
		Exception exception,
		string toolName);

	/// <summary>
	/// The approval is written by the name of the AIChatToolApproval value.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat tool approval resolved for {ToolName}: {Approval}")]
	internal static partial void ToolApprovalResolved(
		ILogger logger,
		string toolName,
		AIChatToolApproval approval);

	/// <summary>
	/// Debug, because a cancelled approval is an expected outcome.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Debug,
		Message = "AI chat tool approval canceled for {ToolName}")]
	internal static partial void ToolApprovalCancelled(
		ILogger logger,
		string toolName);

	/// <summary>
	/// Level comes from the caller and is checked before nextProfile is serialized, so the JSON is
	/// skipped whenever that level is off. A null nextProfile is written as "(none)" instead of the
	/// null text, which makes "no further profile" explicit.
	/// </summary>
	internal static void DetectionFailure(
		ILogger logger,
		LogLevel level,
		Exception exception,
		string attempt,
		string model,
		AIProviderApi api,
		int? status,
		AIProviderDetectionStepKind step,
		string reason,
		AIProviderProfile? nextProfile,
		string responseBody)
	{
		if (!logger.IsEnabled(level))
			return;

		var next = nextProfile?.ToJson() ?? "(none)";
		WriteDetectionFailure(
			logger, level,
			exception, attempt, model, api, status, step, reason, next,
			responseBody);
	}

	/// <summary>
	/// No fixed Level: WriteDetectionFailure takes the level that DetectionFailure was called with,
	/// so one template covers every failure severity.
	/// </summary>
	[LoggerMessage(
		Message = "AI chat provider detection ({Attempt}) for model {Model} with {Api} failed with status {Status}: {Step}, {Reason}; next profile: {NextProfile}; response: {ResponseBody}")]
	static partial void WriteDetectionFailure(
		ILogger logger,
		LogLevel level,
		Exception exception,
		string attempt,
		string model,
		AIProviderApi api,
		int? status,
		AIProviderDetectionStepKind step,
		string reason,
		string nextProfile,
		string responseBody);

	/// <summary>
	/// This method and the three after it each log, at Information, why detection does not retry.
	/// Only this one takes a free-form reason; the others state their reason in the template.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat provider detection for model {Model} does not " +
			"retry: {Reason}")]
	internal static partial void DetectionRetryBlocked(
		ILogger logger,
		Exception exception,
		string model,
		string reason);

	/// <summary>
	/// The request got no response at all; the exception is attached.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat provider detection for model {Model} does not " +
			"retry: the request got no response")]
	internal static partial void DetectionResponseMissing(
		ILogger logger,
		Exception exception,
		string model);

	/// <summary>
	/// A network error stopped detection; the exception carries the details.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat provider detection for model {Model} does not " +
			"retry: network error")]
	internal static partial void DetectionNetworkError(
		ILogger logger,
		Exception exception,
		string model);

	/// <summary>
	/// A reset of the conversation ended detection without a retry.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat provider detection for model {Model} does not " +
			"retry: the conversation was reset")]
	internal static partial void DetectionConversationReset(
		ILogger logger,
		Exception exception,
		string model);

	/// <summary>
	/// The timeout is a TimeSpan written in its default form, so five seconds appears as 00:00:05.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "Anthropic model capabilities of {Model} are not " +
			"available: no answer within {Timeout}")]
	internal static partial void AnthropicModelInfoTimedOut(
		ILogger logger,
		string model,
		TimeSpan timeout);

	/// <summary>
	/// Checks Information before ToJson. The source string is placed right after the model name in
	/// the message.
	/// </summary>
	internal static void AnthropicModelInfoApplied(
		ILogger logger,
		string model,
		string source,
		AIProviderProfile profile)
	{
		if (!logger.IsEnabled(LogLevel.Information))
			return;

		var json = profile.ToJson();
		WriteAnthropicModelInfoApplied(logger, model, source, json);
	}

	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat Anthropic model capabilities of {Model} " +
			"{Source}: {Profile}")]
	static partial void WriteAnthropicModelInfoApplied(
		ILogger logger,
		string model,
		string source,
		string profile);

	/// <summary>
	/// Same timeout shape as AnthropicModelInfoTimedOut, for the context window request.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat context window of {Model} is not available: " +
			"no answer within {Timeout}")]
	internal static partial void ContextWindowTimedOut(
		ILogger logger,
		string model,
		TimeSpan timeout);

	/// <summary>
	/// Checks Warning, the level of WriteConfirmedProfileRestored, before serializing the profile
	/// that is kept.
	/// </summary>
	internal static void ConfirmedProfileRestored(
		ILogger logger,
		string model,
		int attempts,
		AIProviderProfile profile)
	{
		if (!logger.IsEnabled(LogLevel.Warning))
			return;

		var json = profile.ToJson();
		WriteConfirmedProfileRestored(logger, model, attempts, json);
	}

	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat provider re-detection for model {Model} " +
			"confirmed no other profile after {Attempts} attempt(s); the " +
			"stored profile {Profile} is kept")]
	static partial void WriteConfirmedProfileRestored(
		ILogger logger,
		string model,
		int attempts,
		string profile);

	/// <summary>
	/// Information that the profile was not saved because of a reset while the turn ran.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat provider profile for model {Model} is not saved: " +
			"the conversation was reset while the turn ran")]
	internal static partial void ProfileNotSavedAfterReset(
		ILogger logger,
		string model);

	/// <summary>
	/// Information that the profile was not saved because the detected profiles were cleared
	/// meanwhile.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat provider profile for model {Model} is not saved: " +
			"the detected profiles were cleared meanwhile")]
	internal static partial void ProfileNotSavedAfterSettingsChange(
		ILogger logger,
		string model);

	/// <summary>
	/// Checks Information, then builds the JSON and limitations. It passes profile.Api separately
	/// so the API shows even where the JSON is long.
	/// </summary>
	internal static void ProviderProfileDetected(
		ILogger logger,
		string model,
		Uri endpoint,
		int attempts,
		AIProviderProfile profile)
	{
		if (!logger.IsEnabled(LogLevel.Information))
			return;

		var json = profile.ToJson();
		var limitations = profile.DescribeLimitations();
		WriteProviderProfileDetected(
			logger,
			model,
			endpoint,
			attempts,
			profile.Api,
			json,
			limitations);
	}

	/// <summary>
	/// Private template for ProviderProfileDetected. It records the endpoint and the number of
	/// attempts the detection took.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat provider profile detected and saved for model " +
			"{Model} at {Endpoint} after {Attempts} attempt(s): {Api}, " +
			"profile {Profile}; limitations: {Limitations}")]
	static partial void WriteProviderProfileDetected(
		ILogger logger,
		string model,
		Uri endpoint,
		int attempts,
		AIProviderApi api,
		string profile,
		string limitations);

	/// <summary>
	/// Context window lookups log the queried Uri with each outcome: a status here, a value next,
	/// an exception after that.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat context window of {Model} is not available from " +
			"{Uri}: HTTP {Status}")]
	internal static partial void ContextWindowUnavailableStatus(
		ILogger logger,
		string model,
		Uri uri,
		int status);

	/// <summary>
	/// The window arrives as a string, not an int, so the text is logged as the caller passes it,
	/// unparsed.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat context window of {Model} from {Uri}: {ContextWindowTokens}")]
	internal static partial void ContextWindowReceived(
		ILogger logger,
		string model,
		Uri uri,
		string contextWindowTokens);

	/// <summary>
	/// Information, not Error, with the exception attached, because the window is missing but the
	/// message reports nothing else failing.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat context window of {Model} is not available from " +
			"{Uri}")]
	internal static partial void ContextWindowRequestFailed(
		ILogger logger,
		Exception exception,
		string model,
		Uri uri);

	/// <summary>
	/// Error with the exception raised while loading the list of models.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "Error loading available AI models")]
	internal static partial void ModelListFailed(
		ILogger logger,
		Exception exception);

	/// <summary>
	/// Counterpart of AgentCreated. The effort is written by its ReasoningEffort name.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "Configuring AI chat agent with model {Model} and reasoning effort {Effort}")]
	internal static partial void AgentConfigured(
		ILogger logger,
		string model,
		ReasoningEffort effort);

	/// <summary>
	/// Error with the exception that ended the prompt's execution.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "Exception while execution AI chat prompt")]
	internal static partial void PromptExecutionFailed(
		ILogger logger,
		Exception exception);

	/// <summary>
	/// Error for a prompt that failed outside the engine. StartedPromptCancelled below covers
	/// cancellation there and has no exception.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "AI chat prompt failed outside the engine; it is ended in " +
		          "the chat with an error")]
	internal static partial void StartedPromptFailed(
		ILogger logger,
		Exception exception);

	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat prompt was cancelled outside the engine; it is " +
		          "ended in the chat")]
	internal static partial void StartedPromptCancelled(
		ILogger logger);

	/// <summary>
	/// Error with the exception raised while sending the prompt.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "Exception while sending AI chat prompt")]
	internal static partial void PromptSendFailed(
		ILogger logger,
		Exception exception);

	/// <summary>
	/// Logs only the prompt length and whether it has attachments; the parameters carry no prompt
	/// text.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat prompt submitted; characters: {CharacterCount}, attachments: {HasAttachments}")]
	internal static partial void PromptSubmitted(
		ILogger logger,
		int characterCount,
		bool hasAttachments);

	/// <summary>
	/// This method and those that follow, down to UnsupportedContent, each mark one kind of content
	/// met in the response. Only function calls and unsupported content carry a name.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat function call received: {ToolName}")]
	internal static partial void FunctionCallReceived(
		ILogger logger,
		string toolName);

	[LoggerMessage(
		Level = LogLevel.Debug,
		Message = "AI chat function result received")]
	internal static partial void FunctionResultReceived(
		ILogger logger);

	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat web search tool call received")]
	internal static partial void WebSearchCallReceived(
		ILogger logger);

	/// <summary>
	/// Warning, because the search returned output content that is not handled.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat web search returned unhandled output content")]
	internal static partial void UnhandledWebSearchResult(
		ILogger logger);

	/// <summary>
	/// Error level with no details; the error content itself is not passed.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "AI chat error content received")]
	internal static partial void ErrorContentReceived(
		ILogger logger);

	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat code interpreter call received")]
	internal static partial void CodeInterpreterCallReceived(
		ILogger logger);

	[LoggerMessage(
		Level = LogLevel.Debug,
		Message = "AI chat code interpreter result received")]
	internal static partial void CodeInterpreterResultReceived(
		ILogger logger);

	/// <summary>
	/// The content type arrives as a string, so any type name can be logged.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat received unsupported content type: {ContentType}")]
	internal static partial void UnsupportedContent(
		ILogger logger,
		string contentType);

	/// <summary>
	/// Information with no fields; the model and effort changes below record their old and new
	/// values.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat session reset")]
	internal static partial void SessionReset(
		ILogger logger);

	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat model changed from {PreviousModel} to {Model}")]
	internal static partial void ModelChanged(
		ILogger logger,
		string previousModel,
		string model);

	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat reasoning effort changed from {PreviousEffort} to {Effort}")]
	internal static partial void EffortChanged(
		ILogger logger,
		ReasoningEffort previousEffort,
		ReasoningEffort effort);

	/// <summary>
	/// Error with the exception from compacting, raised on the UI side. The engine-side
	/// SessionCompactionFailed is a separate entry.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "Exception while compacting the AI chat session")]
	internal static partial void SessionCompactionUIFailed(
		ILogger logger,
		Exception exception);

	/// <summary>
	/// Transient errors are Warning with their retry attempt number. TerminalError below is Error
	/// and has no attempt count.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat transient error: {ErrorKind}, retry attempt {RetryAttempt}")]
	internal static partial void TransientError(
		ILogger logger,
		AIChatTransientErrorStatusKind errorKind,
		int retryAttempt);

	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "AI chat terminal error: {ErrorKind}")]
	internal static partial void TerminalError(
		ILogger logger,
		AIChatTerminalErrorStatusKind errorKind);

	/// <summary>
	/// The approval comes in as a string, not AIChatToolApproval. Only whether a steering
	/// instruction was supplied is logged, not its text.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat tool approval response received: {Approval}; steering supplied: {HasSteeringInstruction}")]
	internal static partial void ToolApprovalResponseReceived(
		ILogger logger,
		string approval,
		bool hasSteeringInstruction);

	/// <summary>
	/// Debug count of the arguments the page sent with the approval message.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Debug,
		Message = "AI chat tool approval message received from the page with {ArgumentCount} arguments")]
	internal static partial void ToolApprovalMessageReceived(
		ILogger logger,
		int argumentCount);

	/// <summary>
	/// Warning naming a page callback that has no handler.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat page callback {Callback} has no handler")]
	internal static partial void PageCallbackWithoutHandler(
		ILogger logger,
		string callback);

	/// <summary>
	/// Warning with the approval that arrived while none was pending.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat tool approval response received while no approval is pending: {Approval}")]
	internal static partial void ToolApprovalResponseWithoutRequest(
		ILogger logger,
		string approval);

	/// <summary>
	/// The callback name is kept next to the exception, so the failing page callback can be found.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Error,
		Message = "Exception in the AI chat page callback {Callback}")]
	internal static partial void PageCallbackFailed(
		ILogger logger,
		Exception exception,
		string callback);

	[LoggerMessage(
		Level = LogLevel.Debug,
		Message = "AI chat streaming started")]
	internal static partial void StreamingStarted(
		ILogger logger);

	/// <summary>
	/// Debug line per agent run with the retry attempt and whether a continuation token exists.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Debug,
		Message = "AI chat agent run started; retry attempt {RetryAttempt}, continuation token present: {HasContinuationToken}")]
	internal static partial void AgentRunStarted(
		ILogger logger,
		int retryAttempt,
		bool hasContinuationToken);

	/// <summary>
	/// The finish reason is passed as a string. UnknownFinishReason below takes the
	/// ChatFinishReason value itself.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Debug,
		Message = "AI chat stream finished with reason {FinishReason}")]
	internal static partial void StreamFinished(
		ILogger logger,
		string finishReason);

	/// <summary>
	/// Continuation counts from one; 1 and 3 print as "(1 of 3)".
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Information,
		Message = "AI chat turn paused by the provider; continuing it " +
			"({Continuation} of {MaxContinuations})")]
	internal static partial void PausedTurnContinued(
		ILogger logger,
		int continuation,
		int maxContinuations);

	/// <summary>
	/// Warning that writes the ChatFinishReason through its string form, which keeps a reason that
	/// is not handled visible.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "Unknown AI chat finish reason: {FinishReason}")]
	internal static partial void UnknownFinishReason(
		ILogger logger,
		ChatFinishReason finishReason);

	/// <summary>
	/// Logs the three retry decisions next to the exception: whether the failure is transient, its
	/// AIChatRetryReason, and whether automatic retrying stops.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat stream failed; transient: {IsTransient}, reason: {RetryReason}, stop retrying: {StopAutomaticRetrying}")]
	internal static partial void StreamFailed(
		ILogger logger,
		Exception exception,
		bool isTransient,
		AIChatRetryReason retryReason,
		bool stopAutomaticRetrying);

	/// <summary>
	/// SslPolicyErrors is a flags enum, so several problems appear joined in one value, for example
	/// RemoteCertificateNameMismatch, RemoteCertificateChainErrors.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat server certificate of {Host} was rejected " +
			"({SslPolicyErrors}); asking the user")]
	internal static partial void CertificateApprovalRequested(
		ILogger logger,
		string host,
		System.Net.Security.SslPolicyErrors sslPolicyErrors);

	/// <summary>
	/// Warning with no fields that the rate limit is reported instead of retried.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat rate limit names an account limit; it is " +
			"reported instead of retried")]
	internal static partial void RateLimitNamesAccountLimit(
		ILogger logger);

	/// <summary>
	/// The number of rate-limit retries made before the limit was reported.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat rate limit persisted for {RateLimitRetries} " +
			"retries; it is reported")]
	internal static partial void RateLimitPersisted(
		ILogger logger,
		int rateLimitRetries);

	/// <summary>
	/// Delay is a TimeSpan in its default form; two and a half seconds prints as 00:00:02.5000000.
	/// </summary>
	[LoggerMessage(
		Level = LogLevel.Warning,
		Message = "AI chat retry scheduled; attempt {RetryAttempt}, reason {RetryReason}, delay {Delay}")]
	internal static partial void RetryScheduled(
		ILogger logger,
		int retryAttempt,
		AIChatRetryReason retryReason,
		TimeSpan delay);
}
