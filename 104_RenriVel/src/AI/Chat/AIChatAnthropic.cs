using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Nodes;
using Anthropic;
using Anthropic.Core;
using Anthropic.Models.Messages;
using RenriVel.Protocols.AI;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.Logging;

namespace RenriVel.AI.Chat;

/// <summary>
/// Builds an <see cref="IChatClient"/> for an Anthropic-messages endpoint by wrapping the official
/// <see cref="AnthropicClient"/>, rooted at the endpoint's base URL.
/// </summary>
static class AIChatAnthropic
{
    /// <summary>
    /// Sent as the anthropic-version header on the model info request.
    /// </summary>
    public const string ApiVersion = "2026-10-21";

    /// <summary>
    /// Upper bound for an Anthropic response.
    /// </summary>
    public const int MaxOutputTokensCap = 32000;

    /// <summary>
    /// Maximum number of search requests the Anthropic server-side web search tool may make
    /// per call.
    /// </summary>
    public const int WebSearchMaxUses = 5;

    public static bool IsAnthropicHost(Uri endpoint)
    {
        return ThirdPartyAIProviderOptions.IsAnthropicHost(endpoint);
    }

    /// <summary>
    /// Builds an <see cref="IChatClient"/> for an Anthropic-messages endpoint. The model is selected at
    /// build time and fixed for the client's lifetime; switching it requires a new build.
    /// </summary>
    public static IChatClient CreateChatClient(Uri endpoint, string? apiKey, HttpClient httpClient, TimeSpan timeout, AIChatAnthropicRequestHandler handler, string model, int maxOutputTokens, bool extendedThinking)
    {
        // Treats an empty key as no key, so no auth header is built from an empty string.
        string? key = string.IsNullOrEmpty(apiKey) ? null : apiKey;

        // Retries are off, so a failed request surfaces straight away instead of being repeated.
        var options = new ClientOptions {
            BaseUrl = GetBaseUrl(endpoint),
            ApiKey = key,
            // Send the key additionally as x-api-key when not targeting a standard Anthropic host.
            ExtraHeaders = (key is not null && !IsAnthropicHost(endpoint))
                ? new Dictionary<string, string> { { "x-api-key", key } }
                : null,
            HttpClient = httpClient ?? new HttpClient(),
            MaxRetries = 0,
            Timeout = timeout,
            Handlers = [handler]
        };

        // Model, output token limit and thinking mode are fixed here for the client's lifetime.
        IChatClient client = new AnthropicClient(options).AsIChatClient(model, maxOutputTokens, extendedThinking ? AnthropicThinkingMode.Extended : AnthropicThinkingMode.Adaptive);

        return new AIChatAnthropicResponseCheckChatClient(client);
    }

    /// <summary>
    /// Builds the base URL for the Anthropic SDK from the configured endpoint. The SDK appends
    /// its own <c>/v1</c>, so a configured path ending in <c>/v1</c> is trimmed to avoid a doubled
    /// <c>/v1/v1</c>. A trailing slash is dropped too.
    /// </summary>
    public static string GetBaseUrl(Uri endpoint)
    {
        string url = endpoint.GetLeftPart(UriPartial.Path).TrimEnd('/');
        return url.EndsWith("/v1", StringComparison.OrdinalIgnoreCase)
            ? url[..^"/v1".Length]
            : url;
    }

    /// <summary>
    /// Fetches the endpoint's <c>/v1/models/&lt;model&gt;</c> entry for the given model, or
    /// <see langword="null"/> if the request fails or the response is not a JSON object.
    /// </summary>
    public static async Task<JsonNode?> GetModelInfoAsync(Uri endpoint, string? apiKey, HttpClient httpClient, string model, ILogger logger, CancellationToken cancellationToken)
    {
        // The model name is escaped so a slash or space in it stays within one path segment.
        Uri url = new Uri(GetBaseUrl(endpoint) + "/v1/models/" + Uri.EscapeDataString(model));
        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        try {
            request.Headers.TryAddWithoutValidation("anthropic-version", ApiVersion);
            if (!string.IsNullOrEmpty(apiKey)) {
                request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + apiKey);
                // Non-Anthropic hosts also get the key as x-api-key, matching the chat client
                // built above.
                if (!IsAnthropicHost(endpoint))
                    request.Headers.TryAddWithoutValidation("x-api-key", apiKey);
            }

            using var response = await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            // The body is read before the status check, but on failure only the status code is
            // logged.
            string body = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                AIChatLog.AnthropicModelInfoUnavailableStatus(logger, model, (int)response.StatusCode);
                return null;
            }

            AIChatLog.AnthropicModelInfoReceived(logger, model, body);
            // A body that is valid JSON but not an object, such as an array, yields null.
            return JsonNode.Parse(body) as JsonObject;
        } catch (Exception ex) when ((ex is HttpRequestException or JsonException or OperationCanceledException) && !cancellationToken.IsCancellationRequested) {
            AIChatLog.AnthropicModelInfoFailed(logger, ex, model);
            return null;
        }
    }

    /// <summary>
    /// Creates an <see cref="AITool"/> enabling the Anthropic server-side web search tool for a chat call,
    /// with up to <see cref="WebSearchMaxUses"/> searches per call.
    /// </summary>
    public static AITool CreateWebSearchTool()
    {
        // Only direct calls from the model may invoke the search tool.
        ToolUnion tool = new ToolUnion(new WebSearchTool20260209 {
            MaxUses = WebSearchMaxUses,
            AllowedCallers = [WebSearchTool20260209AllowedCaller.Direct],
        });
        return tool.AsAITool();
    }

    internal static JsonObject? Object(JsonNode? node, string name)
    {
        return node is JsonObject obj ? obj[name] as JsonObject : null;
    }

    internal static long? Long(JsonNode? node, string name)
    {
        // Gives null when the value is missing, not an integer, or outside the range of long.
        return node is JsonObject obj && obj[name] is JsonValue value && value.TryGetValue(out long l) ? l : null;
    }

    internal static bool Supported(JsonObject? node)
    {
        // Only a JSON true counts; a missing field, false, or the string "true" give false.
        return node?["supported"] is JsonValue value && value.GetValueKind() == JsonValueKind.True;
    }
}

/// <summary>
/// Stamps an <c>x-opencode-session</c> header on outbound requests and logs requests and responses
/// with all but a few header values redacted.
/// </summary>
sealed class AIChatAnthropicRequestHandler : DelegatingHandler
{
    private readonly Func<string>? sessionIdProvider;
    private readonly ILogger logger;
    private static readonly string[] LoggedHeaders = [
        "anthropic-version",
        "anthropic-beta",
        "content-type",
        "retry-after",
        "request-id",
        "x-should-retry",
        "anthropic-ratelimit-requests-remaining",
        "anthropic-ratelimit-tokens-remaining",
    ];

    public AIChatAnthropicRequestHandler(Func<string>? sessionIdProvider, ILogger logger)
    {
        this.sessionIdProvider = sessionIdProvider;
        this.logger = logger;
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        if (sessionIdProvider is not null) {
            // Removes any earlier value first, so a resent request carries only the current
            // session id.
            request.Headers.Remove("x-opencode-session");
            request.Headers.TryAddWithoutValidation("x-opencode-session", sessionIdProvider());
        }

        // The body is only read when debug logging is on, so disabled logging costs nothing.
        if (logger.IsEnabled(LogLevel.Debug)) {
            string body = request.Content is null ? string.Empty : await request.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            string headers = FormatHeaders(request.Headers);
            AIChatLog.AnthropicRequest(logger, request.Method, request.RequestUri, headers, body);
        }

        HttpResponseMessage response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
        // Failures are logged at Information level, so they show up even when debug logging is
        // off.
        if (!response.IsSuccessStatusCode) {
            if (logger.IsEnabled(LogLevel.Information)) {
                string headers = FormatHeaders(response.Headers);
                AIChatLog.AnthropicErrorResponse(logger, (int)response.StatusCode, request.Method, request.RequestUri, headers);
            }
        } else if (logger.IsEnabled(LogLevel.Debug)) {
            string headers = FormatHeaders(response.Headers);
            AIChatLog.AnthropicResponse(logger, (int)response.StatusCode, request.Method, request.RequestUri, headers);
        }
        return response;
    }

    private static string FormatHeaders(HttpHeaders headers)
    {
        return string.Join(", ", headers.Select(header =>
            $"{header.Key}: {(LoggedHeaders.Contains(header.Key, StringComparer.OrdinalIgnoreCase) ? string.Join(",", header.Value) : "<redacted>")}"));
    }
}
