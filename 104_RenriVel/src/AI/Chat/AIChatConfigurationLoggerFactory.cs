/*
 * Wraps an ILoggerFactory so that two exact logging categories get filtering loggers, while every
 * other category gets the inner logger unchanged. The configuration logger pulls requestId,
 * content and headers out of structured log state and sends bodies to LogContent. LogContent
 * rewrites JSON so that instructions and tool lists become short omission markers and selected
 * text fields become numbered payloads, each logged in full only once. Responses whose headers
 * announce an event stream are tracked per request id: their chunks are split into SSE frames and
 * their deltas are held until the stream completes or ClearPendingResponses flushes them. The
 * function logger renumbers function results the same way, and the single sync lock guards all
 * shared tables and counters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.Json;
using System.Threading;
using Microsoft.Extensions.Logging;

namespace RenriVel.AI.Chat;

/// <summary>
/// When logConfigurationOnce is false, omitted request configuration is never logged in full and
/// its marker carries no configuration number.
/// </summary>
internal sealed class AIChatConfigurationLoggerFactory(
    ILoggerFactory innerFactory, bool logConfigurationOnce) : ILoggerFactory
{
    /// <summary>
    /// Only quoted in the placeholder for an unparseable request body, to tell the reader which
    /// setting to disable to get raw logs.
    /// </summary>
    internal const string ComparisonEnvironmentVariable = "ZALTAVIK_AI_CHAT_LOG_FILTER";
    /// <summary>
    /// CreateLogger matches these names exactly; any other category, even a near match, skips
    /// filtering.
    /// </summary>
    private const string SdkCategory = "System.ClientModel.Primitives.MessageLoggingPolicy";
    private const string FunctionCategory = "Microsoft.Extensions.AI.FunctionInvokingChatClient";
    /// <summary>
    /// A fifth streaming response makes ObserveResponse flush and drop all four pending ones before
    /// it registers the new one.
    /// </summary>
    private const int MaxPendingResponses = 4;
    /// <summary>
    /// When either table reaches its cap it is cleared wholesale. Ids keep counting up, so an item
    /// seen again after a clear is logged again under a new id.
    /// </summary>
    private const int MaxConfigurations = 128;
    private const int MaxPayloads = 256;
    /// <summary>
    /// Guards responses, configurations, payloads and both id counters, whichever logger thread
    /// reaches them.
    /// </summary>
    private readonly Lock sync = new();
    /// <summary>
    /// Keyed by request id; only streaming responses registered by ObserveResponse appear here.
    /// </summary>
    private readonly Dictionary<string, ResponseLogState> responses = [];
    private readonly Dictionary<string, int> configurations = [];
    private readonly Dictionary<string, int> payloads = [];
    private int nextConfigurationId;
    private int nextPayloadId;

    public ILogger CreateLogger(string categoryName)
    {
        ILogger inner = innerFactory.CreateLogger(categoryName);
        return categoryName switch
        {
            SdkCategory => new ConfigurationLogger(this, inner),
            FunctionCategory => new FunctionLogger(this, inner),
            _ => inner,
        };
    }

    public void AddProvider(ILoggerProvider provider) => innerFactory.AddProvider(provider);

    /// <summary>
    /// Disposal flushes pending stream state but leaves innerFactory undisposed, so its owner still
    /// has to dispose it.
    /// </summary>
    public void Dispose() => ClearPendingResponses();

    public void ClearPendingResponses()
    {
        lock (sync)
        {
            // Each pending stream is flushed with the level and event id recorded from its last
            // content event, or with the ResponseLogState defaults if no content arrived.
            foreach (var entry in responses)
            {
                // Stream cancellation can bypass "done"; log what was accepted without delta amplification.
                if (entry.Value.Logger.IsEnabled(entry.Value.Level))
                    entry.Value.Deltas.Flush(content => WriteContent(entry.Value.Logger, entry.Value.Level,
                        entry.Value.EventId, entry.Key, FilterJson(content, false, entry.Value.Logger, entry.Key)),
                        "stream stopped before a done event");
            }
            // Clearing after the flush makes a second call, such as Dispose after a stream ended,
            // log nothing.
            responses.Clear();
        }
    }

    /// <summary>
    /// Request bodies are filtered and written at once. A response body is written directly unless
    /// ObserveResponse registered its request id as a stream, in which case it is buffered frame by
    /// frame.
    /// </summary>
    private void LogContent(ILogger logger, LogLevel level, EventId eventId, string requestId,
        string content)
    {
        lock (sync)
        {
            if (eventId.Name == "RequestContentText")
            {
                WriteContent(logger, level, eventId, requestId, FilterJson(content, true, logger, requestId));
                return;
            }

            if (!responses.TryGetValue(requestId, out ResponseLogState? response))
            {
                WriteContent(logger, level, eventId, requestId, FilterJson(content, false, logger, requestId));
                return;
            }

            // The SDK event can precede its body, and a frame can finish without a done event.
            response.Level = level;
            // The level and event id are stored so that a later flush from ClearPendingResponses
            // logs under the same event as the chunks.
            response.EventId = eventId;
            // LogSseFrame is given to the buffer as the handler for each frame it yields from the
            // accumulated text.
            response.Buffer.Append(content, frame => LogSseFrame(logger, level, eventId, requestId, frame, response));
            // Until the buffer reports completion the entry stays pending. Once it completes, the
            // remaining deltas are flushed and the entry is removed, so later chunks with the same
            // id are logged as non-streaming.
            if (!response.Buffer.Completed) return;
            response.Deltas.Flush(value => WriteContent(logger, level, eventId, requestId,
                FilterJson(value, false, logger, requestId)), "stream stopped before a done event");
            responses.Remove(requestId);
        }
    }

    private void ObserveResponse(string requestId, object? headers, ILogger logger)
    {
        // Headers are matched by their string form. Null headers, or a ToString that returns null,
        // count as non-streaming.
        if (headers?.ToString()?.Contains("text/event-stream", StringComparison.OrdinalIgnoreCase) != true)
            return;
        lock (sync)
        {
            // With four streams pending and a fifth arriving, all four are flushed and cleared,
            // leaving only the new one.
            if (responses.Count >= MaxPendingResponses)
                ClearPendingResponses();
            // The indexer replaces the state for a reused request id, together with any text it
            // had not yet flushed.
            responses[requestId] = new ResponseLogState(logger);
        }
    }

    /// <summary>
    /// Non-object roots such as arrays or strings are returned unchanged. Object roots are rebuilt
    /// through WriteValue with configuration set, so top-level instructions and tools are omitted.
    /// </summary>
    private string FilterJson(string content, bool request, ILogger logger, string requestId)
    {
        try
        {
            using JsonDocument document = JsonDocument.Parse(content);
            JsonElement root = document.RootElement;
            if (root.ValueKind != JsonValueKind.Object) return content;
            using MemoryStream stream = new();
            // A reconstructed sorted dictionary would encode characters that the SDK left raw.
            using (Utf8JsonWriter writer = new(stream, new JsonWriterOptions
            {
                Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            }))
                WriteValue(writer, root, request, logger, requestId,
                    configuration: true);
            // GetBuffer avoids a copy, but it may be longer than the data, so only the first
            // Length bytes are decoded.
            return Encoding.UTF8.GetString(stream.GetBuffer(), 0, (int)stream.Length);
        }
        catch (JsonException)
        {
            // A 300-character request that fails to parse becomes a placeholder stating 300
            // characters. Response text that fails to parse is kept, because stream chunks need
            // not be whole JSON.
            return request
                ? $"<unparseable request body omitted: {content.Length} characters; disable {ComparisonEnvironmentVariable} for raw logs>"
                : content;
        }
    }

    /// <summary>
    /// Copies a JSON value while rewriting it. configuration is true only at the root and for a
    /// property named response; array items use the default false. Nested instructions or tools
    /// elsewhere are therefore kept unless the enclosing object's type is tool_search_output.
    /// </summary>
    private void WriteValue(Utf8JsonWriter writer, JsonElement value, bool request,
        ILogger logger, string requestId, bool configuration = false)
    {
        if (value.ValueKind == JsonValueKind.Array)
        {
            writer.WriteStartArray();
            foreach (JsonElement item in value.EnumerateArray())
                WriteValue(writer, item, request, logger, requestId);
            writer.WriteEndArray();
            return;
        }
        if (value.ValueKind != JsonValueKind.Object)
        {
            value.WriteTo(writer);
            return;
        }
        // The type comes from the object's own string type property and is null if that property
        // is absent or not a string.
        string? type = value.TryGetProperty("type", out JsonElement typeValue)
            && typeValue.ValueKind == JsonValueKind.String ? typeValue.GetString() : null;
        writer.WriteStartObject();
        foreach (JsonProperty property in value.EnumerateObject())
        {
            writer.WritePropertyName(property.Name);
            // For a root such as {"instructions":"abc","input":[]}, instructions becomes an
            // omission marker and input is copied recursively.
            if (IsConfiguration(property) && (configuration || type == "tool_search_output"))
            {
                // Only configuration at the top level of a request can be numbered and logged
                // once; omissions in responses or tool search output carry no reference.
                WriteOmission(writer, property, request && configuration, logger);
                // Tool names locate a lost tool's first use; complete schemas remain omitted.
                if (type == "tool_search_output" && property.NameEquals("tools"))
                {
                    // An extra log_tool_names property is added beside the omitted tools, so the
                    // logged object has one property more than the source.
                    writer.WritePropertyName("log_tool_names");
                    writer.WriteStartArray();
                    WriteToolNames(writer, property.Value, string.Empty);
                    writer.WriteEndArray();
                }
                continue;
            }
            // Reasoning restoration needs only the request's original bytes.
            if (property.Name is "encrypted_content" or "obfuscation"
                && property.Value.ValueKind == JsonValueKind.String)
            {
                writer.WriteStringValue(
                    $"<omitted opaque content: {property.Value.GetString()!.Length} characters>");
                continue;
            }
            // IsPayload is only true for a non-null type, which is what allows the null-forgiving
            // type! below.
            if (IsPayload(type, property))
                WritePayload(writer, property, type!, value, logger, requestId);
            else
                WriteValue(writer, property.Value, request, logger, requestId,
                    property.NameEquals("response"));
        }
        writer.WriteEndObject();
    }

    /// <summary>
    /// A property counts as a payload only for these exact pairs of type and property name; any
    /// other pair is copied as ordinary JSON.
    /// </summary>
    private static bool IsPayload(string? type, JsonProperty property) =>
        (type == "function_call_output" && property.NameEquals("output"))
        || ((type == "function_call" || type == "tool_search_call"
            || type == "response.function_call_arguments.done") && property.NameEquals("arguments"))
        || ((type == "output_text" || type == "summary_text"
            || type == "response.output_text.done"
            || type == "response.reasoning_summary_text.done")
            && property.NameEquals("text"))
        || ((type == "response.output_text.delta"
            || type == "response.reasoning_summary_text.delta"
            || type == "response.function_call_arguments.delta") && property.NameEquals("delta"));

    private void WritePayload(Utf8JsonWriter writer, JsonProperty property, string type,
        JsonElement parent, ILogger logger, string requestId)
    {
        string content = property.Value.ValueKind == JsonValueKind.String
            ? property.Value.GetString()!
            : property.Value.GetRawText();
        // An empty string is copied as is, since numbering it would add nothing.
        if (content.Length == 0)
        {
            property.Value.WriteTo(writer);
            return;
        }
        // A replayed assistant turn can contain its complete original output before the done event.
        string? label = type switch
        {
            "output_text" or "response.output_text.done" or "response.output_text.delta"
                => "Assistant response",
            "summary_text" or "response.reasoning_summary_text.done"
                or "response.reasoning_summary_text.delta" => "Reasoning summary",
            _ => null,
        };
        // Labelled text is deduplicated per label, delta or done, and request. For example, a
        // scope of "Assistant response:True:req1" keeps a delta apart from an identical done text
        // and from other requests. Unlabelled payloads, such as arguments and function outputs,
        // share the empty scope across all requests.
        bool partial = property.NameEquals("delta");
        (int id, bool first) = RegisterPayload(content,
            label is null ? string.Empty : label + ":" + partial + ":" + requestId);
        // Only the first sighting is logged in full; every sighting, the first included, leaves a
        // numbered marker in the JSON.
        if (first)
        {
            if (label is null)
                AIChatLog.Payload(logger, id, property.Name, content);
            else
            {
                // An item id, when present as a string, is added so that partial and complete text
                // can be matched to their output item.
                string itemText = parent.TryGetProperty("item_id", out JsonElement item)
                    && item.ValueKind == JsonValueKind.String ? "; item " + item.GetString() : string.Empty;
                AIChatLog.ResponsePayload(logger, label, partial?" (partial)":string.Empty, requestId, id, itemText, content);
            }
        }
        // For example, a 42-character text registered as id 7 becomes "<payload #7; 42 characters;
        // logged above>".
        writer.WriteStringValue(
            $"<payload #{id}; {content.Length} characters; logged above>");
    }

    /// <summary>Deduplicates a payload and assigns it a stable short identifier.</summary>
    /// <remarks>Call only while holding <see cref="sync"/>.</remarks>
    private (int Id, bool First) RegisterPayload(string content, string scope = "")
    {
        // Keys are normalized before hashing. The JSON text "\"abc\"" decodes to abc, while plain
        // abc fails to parse and is kept as is, so both share one id. Other JSON is keyed by its
        // compact re-serialized form.
        string key = content;
        // A JSON-encoded DONE frame is equivalent to the original raw sentinel payload.
        try
        {
            using JsonDocument tokenDocument = JsonDocument.Parse(content);
            if (tokenDocument.RootElement.ValueKind == JsonValueKind.String)
                key = tokenDocument.RootElement.GetString()!;
            else
            {
                using MemoryStream tokenStream = new();
                using (Utf8JsonWriter tokenWriter = new(tokenStream, new JsonWriterOptions
                {
                    Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                })) tokenDocument.RootElement.WriteTo(tokenWriter);
                key = Encoding.UTF8.GetString(tokenStream.GetBuffer(), 0, (int)tokenStream.Length);
            }
        }
        catch (JsonException)
        {
        }
        // Hashing keeps stored keys at a fixed length however large the payload is, and the scope
        // prefix separates otherwise equal content.
        key = scope + ":" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key)));
        if (payloads.TryGetValue(key, out int existingId)) return (existingId, false);
        // At 256 entries the table is emptied before the new key is added; nextPayloadId keeps
        // counting up.
        if (payloads.Count >= MaxPayloads) payloads.Clear();
        int id = ++nextPayloadId;
        payloads.Add(key, id);
        return (id, true);
    }

    /// <summary>
    /// Runs inside the wrapped formatter, so it only fires when the inner logger formats the
    /// message. For example, "Invoked f. Result: 42" becomes "Invoked f. Result (payload #3): 42"
    /// the first time. A repeat shows "&lt;already logged: 2 characters&gt;" instead.
    /// </summary>
    private string FilterFunctionResult(string message)
    {
        const string marker = ". Result: ";
        int index = message.IndexOf(marker, StringComparison.Ordinal);
        if (index < 0) return message;

        string result = message[(index + marker.Length)..];
        // The lock is taken here because this path starts outside LogContent, which otherwise
        // holds sync around RegisterPayload.
        lock (sync)
        {
            (int id, bool first) = RegisterPayload(result);
            return string.Concat(message.Substring(0, index),
                $". Result (payload #{id}): ", first ? result : $"<already logged: {result.Length} characters>");
        }
    }

    /// <summary>
    /// A nested tools array turns its group name into a prefix:
    /// {"name":"ns","tools":[{"name":"a"}]} yields "ns.a". Non-object entries are skipped, as are
    /// leaf entries without a name. tools is already known to be an array, since IsConfiguration
    /// checked it.
    /// </summary>
    private static void WriteToolNames(Utf8JsonWriter writer, JsonElement tools, string prefix)
    {
        foreach (JsonElement tool in tools.EnumerateArray())
        {
            if (tool.ValueKind != JsonValueKind.Object) continue;
            string? name = tool.TryGetProperty("name", out JsonElement value)
                && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
            if (tool.TryGetProperty("tools", out JsonElement children)
                && children.ValueKind == JsonValueKind.Array)
                WriteToolNames(writer, children, prefix + name + ".");
            else if (name is not null)
                writer.WriteStringValue(prefix + name);
        }
    }

    private void LogSseFrame(ILogger logger, LogLevel level, EventId eventId, string requestId,
        string frame, ResponseLogState response)
    {
        // A frame with no data lines yields an empty string, which fails to parse and falls
        // through to logging the raw frame.
        string data = GetSseData(frame);
        try
        {
            using JsonDocument document = JsonDocument.Parse(data);
            // When the delta buffer accepts the event, nothing more is logged for this frame now.
            if (response.Deltas.TryAppend(document.RootElement,
                value => WriteContent(logger, level, eventId, requestId,
                    FilterJson(value, false, logger, requestId)))) return;
            response.Deltas.OnEvent(document.RootElement,
                value => WriteContent(logger, level, eventId, requestId,
                    FilterJson(value, false, logger, requestId)));
            // The filtered text is computed before formatting so that both the formatter and the
            // fallback see omitted configuration and numbered payloads.
            string filtered = FilterJson(data, false, logger, requestId);
            if (AIChatLogEventFormatter.TryFormat(document.RootElement, filtered, requestId, out string? rendered))
            {
                // Transport metadata can locate a disconnect without exposing request input.
                string sse = GetSseMetadata(frame, document.RootElement);
                // A default header is used only when the formatter produced nothing but metadata
                // exists.
                if (sse.Length > 0) rendered = (rendered ?? "Response [" + requestId + "]")
                    + "\nSSE: " + sse;
                // When there is neither a rendered line nor metadata, the frame produces no log
                // line at all.
                if (rendered is not null)
                    logger.Log(level, eventId, rendered, null,
                        static (text, _) => text);
                return;
            }
            // Events the formatter does not handle are logged as the whole frame with its data
            // replaced by the filtered JSON.
            WriteContent(logger, level, eventId, requestId, FormatSseFrame(frame, filtered));
            return;
        }
        catch (JsonException)
        {
        }
        // Data that is not JSON is logged as the raw frame, unfiltered.
        WriteContent(logger, level, eventId, requestId, frame);
    }

    /// <summary>
    /// instructions counts when it is a string or an array, and tools only when it is an array.
    /// Other kinds, such as null or an object, are copied normally.
    /// </summary>
    private static bool IsConfiguration(JsonProperty property) =>
        (property.NameEquals("instructions")
            && property.Value.ValueKind is JsonValueKind.String or JsonValueKind.Array)
        || (property.NameEquals("tools") && property.Value.ValueKind == JsonValueKind.Array);

    private void WriteOmission(Utf8JsonWriter writer, JsonProperty property, bool request,
        ILogger logger)
    {
        string reference = string.Empty;
        // Keys use a hash of the raw JSON text, so the same instructions with different whitespace
        // get separate configuration numbers.
        if (request && logConfigurationOnce)
        {
            string json = property.Value.GetRawText();
            string key = property.Name + ":" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(json)));
            if (!configurations.TryGetValue(key, out int id))
            {
                if (configurations.Count >= MaxConfigurations) configurations.Clear();
                id = ++nextConfigurationId;
                configurations.Add(key, id);
                AIChatLog.Configuration(logger, id, property.Name, json);
            }
            reference = $"configuration #{id}; ";
        }

        // For example, five tools give "<configuration #2; omitted: 5 tool definitions>", and a
        // 1200-character instruction string without a reference gives "<omitted: 1200
        // characters>".
        string detail = property.NameEquals("tools")
            ? $"{property.Value.GetArrayLength()} tool definitions"
            : property.Value.ValueKind != JsonValueKind.String
                ? $"{property.Value.GetArrayLength()} instruction items"
                : $"{property.Value.GetString()!.Length} characters";
        writer.WriteStringValue(
            $"<{reference}omitted: {detail}>");
    }

    /// <summary>
    /// Non-data lines are kept in order. The first data line is replaced by the filtered JSON and
    /// later data lines are dropped, so "event: x\ndata: {...}" becomes "event: x\ndata:
    /// &lt;filtered&gt;\n".
    /// </summary>
    private static string FormatSseFrame(string frame, string filtered)
    {
        string[] lines = frame.Split('\n');
        StringBuilder formatted = new();
        bool data = false;
        foreach (string line in lines)
        {
            if (line.StartsWith("data:", StringComparison.Ordinal))
            {
                if (!data) formatted.Append("data: ").Append(filtered).Append('\n');
                data = true;
            }
            else formatted.Append(line).Append('\n');
        }
        return formatted.ToString();
    }

    /// <summary>
    /// Data lines are joined with newlines after removing the data: prefix and all leading spaces
    /// that follow it.
    /// </summary>
    private static string GetSseData(string frame)
    {
        StringBuilder data = new();
        foreach (string line in frame.Split('\n'))
        {
            if (!line.StartsWith("data:", StringComparison.Ordinal)) continue;
            if (data.Length > 0) data.Append('\n');
            data.Append(line.AsSpan(5).TrimStart(' '));
        }
        return data.ToString();
    }

    /// <summary>
    /// Skips empty lines, data lines, and an event line that only repeats the JSON type. The rest
    /// are joined with "; ", so "event: error\nid: 5\ndata: {\"type\":\"response.failed\"}" gives
    /// "event: error; id: 5".
    /// </summary>
    private static string GetSseMetadata(string frame, JsonElement root)
    {
        StringBuilder metadata = new();
        string? type = root.TryGetProperty("type", out JsonElement typeValue)
            && typeValue.ValueKind == JsonValueKind.String ? typeValue.GetString() : null;
        foreach (string line in frame.Split('\n'))
        {
            if (line.Length == 0 || line.StartsWith("data:", StringComparison.Ordinal)) continue;
            if (line.StartsWith("event:", StringComparison.Ordinal)
                && line.AsSpan(6).Trim().SequenceEqual(type.AsSpan())) continue;
            if (metadata.Length > 0) metadata.Append("; ");
            metadata.Append(line);
        }
        return metadata.ToString();
    }

    private static void WriteContent(ILogger logger, LogLevel level, EventId eventId,
        string requestId, string content)
    {
        if (!logger.IsEnabled(level)) return;
        // The direction is inferred from the event name alone; every event other than
        // RequestContentText is labelled a response.
        string direction = eventId.Name == "RequestContentText" ? "Request" : "Response";
        string text = $"{direction} [{requestId}] JSON (compacted): {content}";
        // The text is already fully built, so the formatter returns it unchanged.
        logger.Log(level, eventId, text, null, static (value, _) => value);
    }

    [SuppressMessage("Performance", "CA1812:Avoid uninstantiated internal classes",
        Justification = "Created through AIChatConfigurationLoggerFactory.CreateLogger.")]
    private sealed class ConfigurationLogger(
        AIChatConfigurationLoggerFactory factory, ILogger inner) : ILogger
    {
        public IDisposable? BeginScope<TState>(TState state) where TState : notnull =>
            inner.BeginScope(state);
        public bool IsEnabled(LogLevel logLevel) => inner.IsEnabled(logLevel);
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state,
            Exception? exception, Func<TState, Exception?, string> formatter)
        {
            if (!inner.IsEnabled(logLevel)) return;
            // Without Debug enabled, a Response event passes through untouched, so ObserveResponse
            // never runs and streamed chunks are later logged one by one as non-streaming bodies.
            if (eventId.Name == "Response"
                && !inner.IsEnabled(LogLevel.Debug))
            {
                inner.Log(logLevel, eventId, state, exception, formatter);
                return;
            }
            // Only structured state that enumerates key/value pairs can be inspected; any other
            // state is forwarded as is.
            if (eventId.Name is "RequestContentText" or "ResponseContentText"
                or "ResponseContentTextBlock" or "Response"
                && state is IEnumerable<KeyValuePair<string, object?>> scope)
            {
                string? requestId = null;
                string? content = null;
                object? headers = null;
                foreach (KeyValuePair<string, object?> value in scope)
                {
                    if (value.Key == "requestId") requestId = value.Value as string;
                    else if (value.Key == "content") content = value.Value as string;
                    else if (value.Key == "headers") headers = value.Value;
                }
                if (requestId is not null)
                {
                    if (content is not null)
                    {
                        // Content events are replaced by the factory's filtered output and never
                        // reach the inner logger in their original form.
                        factory.LogContent(inner, logLevel, eventId, requestId, content);
                        return;
                    }
                    // A Response event with headers registers the stream and is still forwarded
                    // below, so its original entry appears too.
                    if (eventId.Name == "Response") factory.ObserveResponse(requestId, headers, inner);
                }
            }
            inner.Log(logLevel, eventId, state, exception, formatter);
        }
    }

    private sealed class ResponseLogState(ILogger logger)
    {
        public ILogger Logger { get; } = logger;
        public AIChatLogSseBuffer Buffer { get; } = new(16_777_216);
        public AIChatLogDeltaBuffer Deltas { get; } = new(16_777_216, 64);
        /// <summary>
        /// These defaults apply if the pending stream is flushed before any content event has set
        /// the level and event id.
        /// </summary>
        public LogLevel Level { get; set; } = LogLevel.Debug;
        public EventId EventId { get; set; } = new(13, "ResponseContentText");
    }

    [SuppressMessage("Performance", "CA1812:Avoid uninstantiated internal classes",
        Justification = "Created through AIChatConfigurationLoggerFactory.CreateLogger.")]
    private sealed class FunctionLogger(
        AIChatConfigurationLoggerFactory factory, ILogger inner) : ILogger
    {
        public IDisposable? BeginScope<TState>(TState state) where TState : notnull =>
            inner.BeginScope(state);
        public bool IsEnabled(LogLevel logLevel) => inner.IsEnabled(logLevel);
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state,
            Exception? exception, Func<TState, Exception?, string> formatter)
        {
            if (!inner.IsEnabled(logLevel)) return;
            // The state passes through unchanged; only the formatted message is rewritten, and
            // only when the inner logger actually calls the formatter.
            inner.Log(logLevel, eventId, state, exception,
                (value, error) => factory.FilterFunctionResult(formatter(value, error)));
        }
    }
}
