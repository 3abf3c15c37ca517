using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Logging;
using static System.Text.Encoding;
using static System.Text.RegularExpressions.RegexOptions;
using static RenriVel.AI.Chat.AIChatLog;

namespace RenriVel.AI.Chat;

/// <summary>
/// Provides best-effort model metadata for chat clients.
/// </summary>
internal static partial class AIChatModelInfo
{
    private const int OllamaPort = 11434;

    /// <summary>
    /// Queries the configured model-list endpoint, or Ollama's model-specific show endpoint.
    /// </summary>
    /// <param name="endpoint">OpenAI-compatible API endpoint.</param>
    /// <param name="apiKey">Optional API key.</param>
    /// <param name="model">Model identifier.</param>
    /// <param name="httpClient">Shared HTTP client.</param>
    /// <param name="logger">Logger used for request failures.</param>
    /// <param name="cancellationToken">Token used to cancel the metadata query.</param>
    /// <returns>Context window size, or null when no trustworthy value exists.</returns>
    public static async Task<int?> GetContextWindowAsync(Uri endpoint, string apiKey, HttpClient httpClient,
        string model, ILogger logger, CancellationToken cancellationToken)
    {
        // The Ollama form is chosen by port alone, so any server on port 11434 is queried through
        // /api/show.
        bool isOllama = endpoint.Port == OllamaPort;
        using HttpRequestMessage request = isOllama ?
            new HttpRequestMessage(HttpMethod.Post, new Uri(endpoint, "/api/show")) : new HttpRequestMessage(HttpMethod.Get,
                new Uri(endpoint.AbsoluteUri.TrimEnd('/') + "/models"));

        if (isOllama)
            request.Content = new StringContent(new JsonObject
            {
                ["model"] = model
            }.ToJsonString(), UTF8, "application/json");

        // Without a key, no Authorization header is sent.
        if (!String.IsNullOrEmpty(apiKey))
            _ = request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + apiKey);

        try
        {
            HttpResponseMessage response = await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);

            using (response)
            {
                if (!response.IsSuccessStatusCode)
                {
                    ContextWindowUnavailableStatus(logger, model, request.RequestUri, (int)response.StatusCode);
                    return null;
                }

                string responseText = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                JsonNode parsed = JsonNode.Parse(responseText);

                int? result = isOllama ? AIChatModelInfo.GetOllamaContextWindow(parsed) :
                    AIChatModelInfo.GetContextWindow(AIChatModelInfo.FindModel(parsed, model));

                if (logger.IsEnabled(LogLevel.Information))
                    ContextWindowReceived(logger, model, request.RequestUri, result?.ToString() ?? "(not published)");

                return result;
            }
        }
        catch (Exception ex) when ((ex is HttpRequestException or
            System.Text.Json.JsonException or
            InvalidOperationException or
            OperationCanceledException) && !cancellationToken.IsCancellationRequested)
        {
            ContextWindowRequestFailed(logger, ex, model, request.RequestUri);
            return null;
        }
    }

    /// <summary>
    /// Finds the entry whose string id exactly matches the configured model.
    /// </summary>
    /// <param name="modelList">Model-list response.</param>
    /// <param name="model">Model identifier.</param>
    /// <returns>The matching model entry, or null.</returns>
    public static JsonNode FindModel(JsonNode modelList, string model)
    {
        // Only an exact, case-sensitive string id match counts; a missing data array or no match
        // gives null.
        return modelList?["data"] is not JsonArray entries ? null :
            entries.FirstOrDefault(entry => entry is JsonObject && entry["id"] is JsonValue id &&
                id.GetValueKind() == JsonValueKind.String && id.GetValue<string>() == model);
    }

    /// <summary>
    /// Reads any supported context-window metadata from a model entry.
    /// </summary>
    /// <param name="entry">Model entry returned by /v1/models.</param>
    /// <returns>Context window size, or null.</returns>
    public static int? GetContextWindow(JsonNode entry)
    {
        if (entry is not JsonObject)
            return null;

        JsonNode topProvider = entry["top_provider"];

        // Fields use different vendor meanings; take the smallest positive value.
        long? contextWindow = null;

        // Non-numeric, zero and negative fields are skipped. For example, context_length 131072
        // and max_input_tokens 128000 give 128000.
        foreach (JsonNode field in new[] {
            topProvider?["context_length"], entry["context_length"], entry["context_window"],
            entry["max_model_len"], entry["max_context_length"], entry["max_input_tokens"]
        })
        {
            long? candidate = GetPositive(field);
            if (candidate != null)
                contextWindow = contextWindow == null ? candidate.Value : Math.Min(contextWindow.Value, candidate.Value);
        }

        if (contextWindow == null)
            return null;

        long value = contextWindow.Value;
        long? maxOutput = GetPositive(topProvider?["max_completion_tokens"]);

        // OpenRouter may reserve output within this window; ignore
        // output limits too large to be subtracted safely.
        if (maxOutput != null && maxOutput <= value / 2) value -= maxOutput.Value;

        // Clamped because the fields may exceed the int range.
        return (int)Math.Min(value, Int32.MaxValue);
    }

    /// <summary>
    /// Extracts the configured Ollama context limit from a model-specific /api/show response.
    /// </summary>
    /// <param name="showResponse">Ollama show response.</param>
    /// <returns>Context window size, or null when not exposed or invalid.</returns>
    public static int? GetOllamaContextWindow(JsonNode showResponse)
    {
        if (showResponse?["parameters"] is not JsonValue parameters || parameters.GetValueKind() != JsonValueKind.String)
            return null;

        // Parameters are one string with one setting per line, so the match is done line by line.
        // Only the first num_ctx line counts.
        Match match = NumCtxRegex().Match(parameters.GetValue<string>());

        // Values that overflow int or are zero give null rather than a wrong limit.
        return !match.Success || !Int32.TryParse(match.Groups[1].ValueSpan, out int value) || value <= 0 ? null : value;
    }

    private static long? GetPositive(JsonNode node)
    {
        if (node is not JsonValue value || value.GetValueKind() != JsonValueKind.Number)
            return null;

        if (value.TryGetValue(out long integer)) return integer > 0 ? integer : null;

        // Fractional values below 1 are rejected; larger ones are truncated, and very large
        // doubles are clamped to the long range.
        return value.TryGetValue(out double number) && number >= 1 ? (long)Math.Min(number, Int64.MaxValue) : null;
    }

    /// <summary>
    /// Matches Modelfile context parameters without allowing "num_ctx" to match "pi_num_ctx".
    /// </summary>
    private static Regex? numCtxRegexInstance;
    private static Regex NumCtxRegex() => numCtxRegexInstance ??= new Regex(@"(?m)^\s*num_ctx\s+(\d+)\s*$");
}
