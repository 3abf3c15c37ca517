/*
 * Implements chat AI features against an OpenAI-style chat-completions endpoint over HTTP. Each
 * public feature has inputFactory build a JSON input, then has promptComposer turn it into a
 * ComposedChatPrompt under one of the ActionIds. Results come back in one of three ways: streamed
 * as text tokens, returned as a single completion string, or parsed as validated structured JSON
 * with retries. All requests go through SendAsync, which builds the request body, adds the API key
 * and turns error status codes into OpenAIChatServiceException. Dispose releases the HttpClient
 * and the composer when the composer is disposable.
 */
using RenriVel.Accounts;
using RenriVel.Mail;
using Microsoft.Extensions.AI;
using System.ClientModel;
using System.ClientModel.Primitives;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using RenriVel.Protocols.AI.zaltaVikService;
using RenriVel.AI.Chat;

namespace RenriVel.Protocols.AI;

public sealed class OpenAIChatService : IChatAIService, IDisposable, IAssistantAIClientProvider
{
    public BearerTokenPolicy BearerTokenPolicy { get; } =
        new(new DummyAuthenticationTokenProvider(), string.Empty);

    /// <summary>
    /// Disposed in Dispose, so the service owns this client whichever constructor supplied it.
    /// </summary>
    private readonly HttpClient httpClient;
    private readonly ThirdPartyAIProviderOptions options;
    private readonly IChatPromptComposer promptComposer;
    private readonly OpenAIChatPromptInputFactory inputFactory = new();

    /// <summary>
    /// The HttpClient comes from the controller with fixed arguments, and the internal constructor
    /// then takes it over.
    /// </summary>
    public OpenAIChatService(ThirdPartyAIProviderOptions options,
        IChatPromptComposer promptComposer, IInteractionController controller)
        : this(options, promptComposer, controller.CreateHttpClient(null, null, false, true, false, null))
    {
    }

    /// <summary>
    /// HttpClient allows BaseAddress to be set only before its first request, so a client that has
    /// already sent a request makes this constructor throw.
    /// </summary>
    internal OpenAIChatService(ThirdPartyAIProviderOptions options,
        IChatPromptComposer promptComposer, HttpClient httpClient)
    {
        this.options = options;
        this.promptComposer = promptComposer;
        this.httpClient = httpClient;
        this.httpClient.BaseAddress = this.options.BaseUri;
    }

    /// <summary>
    /// A fixed value that is separate from prompt.MaxOutputTokens, which is what SendAsync actually
    /// puts in each request.
    /// </summary>
    public int MaxTokens => 4046;
    /// <summary>
    /// With no assistant models configured this falls back to a one-element list, so an empty list
    /// yields [PrimaryModel].
    /// </summary>
    public IReadOnlyList<string> AssistantModels =>
        options.AssistantModels.Count is 0 ? [options.PrimaryModel] : options.AssistantModels;

    /// <summary>
    /// Each call builds a new OpenAI SDK client on BaseUri that does not use httpClient or
    /// SendAsync. The returned client is not tracked, so Dispose does not release it.
    /// </summary>
    public Microsoft.Extensions.AI.IChatClient CreateAssistantClient(string model)
    {
        var clientOptions = new OpenAI.OpenAIClientOptions
        {
            Endpoint = options.BaseUri
        };
        return new OpenAI.OpenAIClient(
            new OptionalBearerAuthenticationPolicy(options.ApiKey),
            clientOptions)
            .GetChatClient(model)
            .AsIChatClient();
    }

    /// <summary>
    /// A null, empty or whitespace message ends the stream at once, before any prompt is composed
    /// or request sent.
    /// </summary>
    public async IAsyncEnumerable<string> TextTransformAsync(AIInstruction instructionType,
        TextLength length, Tone tone, string message, string? codeLanguage,
        AIPersonalization? personalization, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken)
    {
        if (string.IsNullOrWhiteSpace(message))
            yield break;
        JsonElement input = inputFactory.CreateTransformInput(instructionType, length,
            tone, message, codeLanguage, personalization);
        ComposedChatPrompt prompt = await promptComposer
            .ComposeAsync(ActionIds.TransformText, input, cancellationToken)
            .ConfigureAwait(false);
        await foreach (string token in StreamTextAsync(prompt, cancellationToken).ConfigureAwait(false))
            yield return token;
    }

    /// <summary>
    /// Uses the same guard, compose and stream sequence as TextTransformAsync, but only
    /// originalEmailText is checked for blanks.
    /// </summary>
    public async IAsyncEnumerable<string> ComposeEmailReplyAsync(ReplyWithAI replyType,
        string originalEmailText, string? codeLanguage, string? additionalData,
        MailAddress sendingAddress, AIPersonalization? personalization,
        [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken)
    {
        if (string.IsNullOrWhiteSpace(originalEmailText))
            yield break;
        JsonElement input = inputFactory.CreateEmailReplyInput(replyType, originalEmailText,
            codeLanguage, additionalData, sendingAddress, personalization);
        ComposedChatPrompt prompt = await promptComposer
            .ComposeAsync(ActionIds.ComposeEmailReply, input, cancellationToken)
            .ConfigureAwait(false);
        await foreach (string token in StreamTextAsync(prompt, cancellationToken).ConfigureAwait(false))
            yield return token;
    }

    /// <summary>
    /// Has no blank-input guard, so any query goes to the structured path, and validation plus
    /// retries happen in CompleteStructuredAsync.
    /// </summary>
    public async Task<ConvertSearchQueryResponse> ConvertNaturalLanguageQuery(string naturalLanguageQuery,
        SearchItemType itemType, string[] availableTags,
        IReadOnlyList<RulePromptEntityLookupResult> lookupResults,
        CancellationToken cancellationToken)
    {
        JsonElement input = inputFactory.CreateSearchQueryInput(naturalLanguageQuery,
            itemType, availableTags, lookupResults);
        JsonElement output = await CompleteStructuredAsync(ActionIds.ConvertSearchQuery,
            input, cancellationToken).ConfigureAwait(false);
        // The parsed element is written back to raw JSON text and then deserialized with the
        // source-generated metadata for the response type.
        return JsonSerializer.Deserialize(output.GetRawText(),
            AIJsonSourceGenerationContext.Default.ConvertSearchQueryResponse)!;
    }

    public async IAsyncEnumerable<string> ComposeEmailReplyFromSuggestionAsync(string emailText,
        string suggestion, string? codeLanguage, string[]? contextEmails,
        MailAddress sendingAddress, AIPersonalization? personalization,
        [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // Only emailText is checked, so an empty suggestion still sends a request.
        if (string.IsNullOrWhiteSpace(emailText))
            yield break;
        JsonElement input = inputFactory.CreateSuggestionReplyInput(emailText, suggestion,
            codeLanguage, contextEmails, sendingAddress, personalization);
        ComposedChatPrompt prompt = await promptComposer
            .ComposeAsync(ActionIds.ComposeReplyFromSuggestion, input, cancellationToken)
            .ConfigureAwait(false);
        await foreach (string token in StreamTextAsync(prompt, cancellationToken).ConfigureAwait(false))
            yield return token;
    }

    /// <summary>
    /// Sends a single request with no retry and returns the first choice's message content.
    /// </summary>
    public async Task<string> GenerateUserSummaryAsync(string? name, MailAddress emailAddress,
        CancellationToken cancellationToken)
    {
        JsonElement input = inputFactory.CreateUserSummaryInput(name, emailAddress);
        return await CompleteTextAsync(ActionIds.GenerateUserSummary, input, cancellationToken)
            .ConfigureAwait(false);
    }

    public async Task<string?> AnalyzeWritingStyleAsync(string[] sentEmails,
        CancellationToken cancellationToken)
    {
        // When the factory yields no input, this returns null without sending a request.
        JsonElement? input = inputFactory.CreateWritingStyleInput(sentEmails);
        return input is { } value
            ? await CompleteTextAsync(ActionIds.AnalyzeWritingStyle, value, cancellationToken)
                .ConfigureAwait(false)
            : null;
    }

    public async Task<RulePromptToUiRuleResponse> ConvertRulePromptToUiRuleXml(string naturalLanguageRule,
        IReadOnlyList<RulePromptEntityLookupResult> lookupResults,
        CancellationToken cancellationToken)
    {
        JsonElement input = inputFactory.CreateRuleInput(naturalLanguageRule, lookupResults);
        JsonElement output = await CompleteStructuredAsync(ActionIds.ConvertRuleToUiRule,
            input, cancellationToken).ConfigureAwait(false);
        return JsonSerializer.Deserialize(output.GetRawText(),
            AIJsonSourceGenerationContext.Default.RulePromptToUiRuleResponse)!;
    }

    public async Task<AnalyzeEmailResponse> AnalyzeEmailAsync(string mailSubject,
        string? mailBody, string language, DateTime? mailDate, string? sender,
        string[]? recipients, EmailAnalysisType[] analysis,
        CancellationToken cancellationToken)
    {
        // A null analysis array counts as empty, and an empty request returns null without
        // contacting the provider.
        EmailAnalysisType[] requestedAnalysis = analysis ?? [];
        if (requestedAnalysis.Length is 0)
            return null!;
        JsonElement input = inputFactory.CreateAnalyzeEmailInput(mailSubject, mailBody, language,
            mailDate, sender, recipients, requestedAnalysis);
        JsonElement output = await CompleteStructuredAsync(ActionIds.AnalyzeEmail,
            input, cancellationToken).ConfigureAwait(false);
        return JsonSerializer.Deserialize(output.GetRawText(),
            AIJsonSourceGenerationContext.Default.AnalyzeEmailResponse)!;
    }

    /// <summary>
    /// The composer is disposed only if it implements IDisposable, and the HTTP client is disposed
    /// after it.
    /// </summary>
    public void Dispose()
    {
        (promptComposer as IDisposable)?.Dispose();
        httpClient.Dispose();
    }

    /// <summary>
    /// Sends the prompt with its composed Streaming setting unchanged, whereas
    /// CompleteStructuredAsync forces non-streaming.
    /// </summary>
    private async Task<string> CompleteTextAsync(string actionId, JsonElement input,
        CancellationToken cancellationToken)
    {
        ComposedChatPrompt prompt = await promptComposer
            .ComposeAsync(actionId, input, cancellationToken)
            .ConfigureAwait(false);
        return await CompleteAsync(prompt, cancellationToken).ConfigureAwait(false);
    }

    private async Task<JsonElement> CompleteStructuredAsync(string actionId, JsonElement input,
        CancellationToken cancellationToken)
    {
        ComposedChatPrompt prompt = await promptComposer
            .ComposeAsync(actionId, input, cancellationToken)
            .ConfigureAwait(false);
        // If MaxAttempts is zero or less, the loop never runs and the exception below is thrown
        // straight away.
        int attempts = prompt.MaxAttempts;
        for (int attempt = 1; attempt <= attempts; attempt++)
        {
            // Streaming is forced off because CompleteAsync reads one JSON body, not server-sent
            // events.
            string? content = await CompleteAsync(prompt with { Streaming = false }, cancellationToken)
                .ConfigureAwait(false);
            // A blank reply counts as a failed attempt and moves on to the next one.
            if (!string.IsNullOrWhiteSpace(content))
            {
                try
                {
                    using JsonDocument document = JsonDocument.Parse(content);
                    // Clone is needed because the JsonDocument is disposed at the end of this
                    // block, and an uncloned element would point into released memory.
                    JsonElement value = document.RootElement.Clone();
                    // When there is no validator, any JSON that parses is accepted.
                    if (prompt.IsValidResponse is null || prompt.IsValidResponse(value))
                        return value;
                    // A reply that parses but fails validation on the last attempt ends the loop
                    // and falls through to the throw.
                    if (attempt == attempts)
                        break;
                }
                catch (JsonException) when (attempt < attempts)
                {
                }
                catch (JsonException)
                {
                    // A parse failure on the last attempt ends the loop, while earlier parse
                    // failures are swallowed by the filtered catch above. With MaxAttempts 3, two
                    // parse failures and one rejected reply reach the throw.
                    break;
                }
            }
        }
        // HTTP errors and bad envelopes from SendAsync or CompleteAsync are not caught in the
        // loop, so they propagate without a retry.
        throw new OpenAIChatServiceException(
            "The third-party AI provider returned an invalid structured response.");
    }

    private async IAsyncEnumerable<string> StreamTextAsync(ComposedChatPrompt prompt,
        [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // Keeps a '\r' that ends one chunk so that a '\n' at the start of the next chunk yields
        // one newline, not two.
        bool pendingCarriageReturn = false;
        using HttpResponseMessage response = await SendAsync(prompt with { Streaming = true },
            cancellationToken).ConfigureAwait(false);
        using Stream stream = await response.Content.ReadAsStreamAsync(cancellationToken)
            .ConfigureAwait(false);
        using StreamReader reader = new(stream);
        // ReadLineAsync returns null at end of stream, which ends the loop.
        while (await reader.ReadLineAsync(cancellationToken).ConfigureAwait(false) is { } line)
        {
            // Lines that are not data lines, such as event names, comments and blank separators,
            // are skipped.
            if (!line.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
                continue;
            // Drops the five-character "data:" prefix and the optional space after it.
            string data = line[5..].Trim();
            // The [DONE] sentinel ends the stream, after flushing any held carriage return.
            if (data.Equals("[DONE]", StringComparison.OrdinalIgnoreCase))
            {
                if (pendingCarriageReturn)
                    yield return Environment.NewLine;
                yield break;
            }
            // Blank data lines are skipped.
            if (string.IsNullOrWhiteSpace(data))
                continue;
            string? content;
            try
            {
                // Only the first choice's delta content is used. Chunks that carry only a role or
                // a finish reason give null and are skipped below.
                content = JsonSerializer.Deserialize(data,
                    AIJsonSourceGenerationContext.Default.ChatCompletionChunk)?.Choices?
                    .FirstOrDefault()?.Delta?.Content;
            }
            catch (JsonException)
            {
                // One malformed chunk aborts the whole enumeration, and tokens already yielded
                // stay with the consumer.
                throw new OpenAIChatServiceException(
                    "The third-party AI provider returned an invalid streaming response.");
            }
            // Empty content is skipped.
            if (string.IsNullOrEmpty(content))
                continue;
            // Can return an empty token when the chunk was only a held '\r', so the length check
            // avoids yielding empty strings.
            string token = NormalizeLineEndings(content, ref pendingCarriageReturn);
            if (token.Length > 0)
                yield return token;
        }
        // A stream that closes without [DONE] still flushes a held carriage return.
        if (pendingCarriageReturn)
            yield return Environment.NewLine;
    }

    /// <summary>
    /// Returns null when the body deserializes to null or has no choices, message or content.
    /// </summary>
    private async Task<string?> CompleteAsync(ComposedChatPrompt prompt,
        CancellationToken cancellationToken)
    {
        using HttpResponseMessage response = await SendAsync(prompt, cancellationToken)
            .ConfigureAwait(false);
        try
        {
            return await JsonSerializer.DeserializeAsync(
                await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false),
                AIJsonSourceGenerationContext.Default.ChatCompletionResponse, cancellationToken)
                .ConfigureAwait(false) is { } result
                ? result.Choices?.FirstOrDefault()?.Message?.Content
                : null;
        }
        catch (JsonException)
        {
            // Only JSON errors are wrapped, and I/O or cancellation exceptions pass through
            // unchanged.
            throw new OpenAIChatServiceException(
                "The third-party AI provider returned an invalid response.");
        }
    }

    private async Task<HttpResponseMessage> SendAsync(ComposedChatPrompt prompt,
        CancellationToken cancellationToken)
    {
        // Every request uses PrimaryModel, not AssistantModels, and sends Instructions as the
        // system message and UserInput as the user message. A json_schema response format is added
        // only when the prompt has a schema, with its name defaulting to "response".
        ChatCompletionRequest request = new()
        {
            Model = options.PrimaryModel,
            Messages =
            [
                new ChatCompletionMessage("system", prompt.Instructions),
                new ChatCompletionMessage("user", prompt.UserInput)
            ],
            MaxCompletionTokens = prompt.MaxOutputTokens,
            Stream = prompt.Streaming,
            ResponseFormat = prompt.ResponseSchema is { } schema
                ? new ChatResponseFormat
                {
                    Type = "json_schema",
                    JsonSchema = new ChatJsonSchema
                    {
                        Name = prompt.ResponseFormatName ?? "response",
                        Strict = prompt.StrictResponseSchema,
                        Schema = schema
                    }
                }
                : null
        };
        using HttpRequestMessage message = new(HttpMethod.Post, options.ChatCompletionsUri)
        {
            Content = JsonContent.Create(request, AIJsonSourceGenerationContext.Default.ChatCompletionRequest)
        };
        // With no API key, the request goes without an Authorization header.
        if (!string.IsNullOrWhiteSpace(options.ApiKey))
            message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", options.ApiKey);
        // Streaming returns once headers arrive so the body can be read line by line. Otherwise
        // the whole body is buffered before this returns.
        HttpResponseMessage response = await httpClient.SendAsync(message,
            prompt.Streaming ? HttpCompletionOption.ResponseHeadersRead : HttpCompletionOption.ResponseContentRead,
            cancellationToken).ConfigureAwait(false);
        // On success the caller owns the response and must dispose it, which both callers do with
        // using.
        if (response.IsSuccessStatusCode)
            return response;
        // The body is read before disposing the response, because the error details are in it.
        OpenAIChatServiceException exception = await ReadProviderErrorAsync(response, cancellationToken)
            .ConfigureAwait(false);
        response.Dispose();
        throw exception;
    }

    private static async Task<OpenAIChatServiceException> ReadProviderErrorAsync(HttpResponseMessage response,
        CancellationToken cancellationToken)
    {
        // The first x-request-id header value, if any, is carried into the exception.
        string? requestId = response.Headers.TryGetValues("x-request-id", out IEnumerable<string>? values)
            ? values.FirstOrDefault() : null;
        string body = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
        // An empty or non-JSON error body throws JsonException and ends in the catch below with a
        // null code.
        try
        {
            ChatProviderError? error = JsonSerializer.Deserialize(body,
                AIJsonSourceGenerationContext.Default.ChatErrorResponse)?.Error;
            // The HTTP status code is always included, and the provider's error code only when the
            // body parsed.
            return new OpenAIChatServiceException("The third-party AI provider returned an error.",
                (int)response.StatusCode, error?.Code, requestId);
        }
        catch (JsonException)
        {
            return new OpenAIChatServiceException("The third-party AI provider returned an error.",
                (int)response.StatusCode, null, requestId);
        }
    }

    /// <summary>
    /// Turns "\r\n", a lone '\r' and a lone '\n' into Environment.NewLine. For example, "a\r"
    /// returns "a" and sets the flag, and a following "\nb" then returns NewLine + "b".
    /// </summary>
    private static string NormalizeLineEndings(string value, ref bool pendingCarriageReturn)
    {
        // Capacity allows for one extra newline on top of the input length.
        StringBuilder sb = new(value.Length + Environment.NewLine.Length);
        int i = 0;
        // A carriage return held from the previous chunk is emitted first, and a leading '\n' is
        // consumed as its pair.
        if (pendingCarriageReturn)
        {
            pendingCarriageReturn = false;
            if (value.StartsWith("\n", StringComparison.Ordinal))
                i = 1;
            sb.Append(Environment.NewLine);
        }
        for (; i < value.Length; i++)
        {
            char c = value[i];
            switch (c)
            {
                case '\r':
                    // A trailing '\r' is held back, since the next chunk may start with its '\n'.
                    if (i == value.Length - 1)
                        pendingCarriageReturn = true;
                    else
                    {
                        // A "\r\n" pair is consumed as a single newline.
                        if (value[i + 1] == '\n')
                            i++;
                        sb.Append(Environment.NewLine);
                    }
                    break;
                case '\n':
                    sb.Append(Environment.NewLine);
                    break;
                default:
                    sb.Append(c);
                    break;
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// These are the action ids handed to promptComposer.ComposeAsync, one per public feature
    /// method above.
    /// </summary>
    private static class ActionIds
    {
        public const string TransformText = "transform-text";
        public const string ComposeEmailReply = "compose-email-reply";
        public const string ComposeReplyFromSuggestion = "compose-reply-from-suggestion";
        public const string ConvertSearchQuery = "convert-search-query";
        public const string GenerateUserSummary = "generate-user-summary";
        public const string AnalyzeWritingStyle = "analyze-writing-style";
        public const string ConvertRuleToUiRule = "convert-rule-to-ui-rule";
        public const string AnalyzeEmail = "analyze-email";
    }
}
