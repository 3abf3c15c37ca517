using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace RenriVel.AI.Chat;

/// <summary>
/// Buffers delta payloads until the stream reaches a done or terminal event.
/// </summary>
internal sealed class AIChatLogDeltaBuffer
{
    /// <summary>
    /// Represents a buffered delta stream.
    /// </summary>
    /// <param name="Template">The first delta event from the chunk.</param>
    private sealed class PendingDelta(JsonElement Template)
    {
        /// <summary>
        /// Gets the first delta event from the chunk.
        /// </summary>
        public JsonElement Template { get; } = Template;
        /// <summary>
        /// Gets the concatenated delta payload.
        /// </summary>
        public StringBuilder Text { get; } = new StringBuilder();
        /// <summary>
        /// Gets or sets the number of repeated delta tokens.
        /// </summary>
        public int Count { get; set; }
    }

    /// <summary>
    /// Upper bound on buffered characters summed across all pending streams, not per stream;
    /// reaching it flushes every stream early.
    /// </summary>
    private const int DefaultMaxCharacters = 16777216;
    private const int DefaultMaxChannels = 64;
    /// <summary>
    /// Gets the maximum total buffered delta payload size.
    /// </summary>
    private readonly int maxCharacters;
    /// <summary>
    /// Gets the maximum number of concurrent response, reasoning and tool arguments streams.
    /// </summary>
    private readonly int maxChannels;
    /// <summary>
    /// Running total of buffered delta characters; Flush resets it to zero and a matched done event
    /// subtracts that stream's length.
    /// </summary>
    private int characters;
    /// <summary>
    /// Gets the currently incomplete delta streams.
    /// </summary>
    private readonly Dictionary<string, PendingDelta> pending = new Dictionary<string, PendingDelta>();

    /// <summary>
    /// Limits are not validated; a zero or negative maxCharacters makes every non-empty delta
    /// exceed it and pass through unbuffered.
    /// </summary>
    public AIChatLogDeltaBuffer(int maxCharacters = DefaultMaxCharacters, int maxChannels = DefaultMaxChannels)
    {
        this.maxCharacters = maxCharacters;
        this.maxChannels = maxChannels;
    }

    /// <summary>
    /// Adds delta events to a pending per-item writer. Other events pass through.
    /// </summary>
    /// <param name="root">The parsed root event.</param>
    /// <param name="writePending">Action used to flush earlier streams.</param>
    /// <returns>True when the event was buffered.</returns>
    public bool TryAppend(JsonElement root, Action<string> writePending)
    {
        string type = GetType(root);

        // Only string deltas of the three streamed kinds are buffered; anything else, including a
        // non-object root, returns false so the caller logs it directly.
        if ((type != "response.output_text.delta" &&
             type != "response.reasoning_summary_text.delta" &&
             type != "response.function_call_arguments.delta")
            || !root.TryGetProperty("delta", out JsonElement delta)
            || delta.ValueKind != JsonValueKind.String)
            return false;

        string value = delta.GetString()!;
        // Let one unusually large event pass through unbuffered.
        if (value.Length > maxCharacters)
            return false;

        // The key must be built the same way here and in OnEvent, with the delta type standing in
        // for the done type, or done events never find their stream.
        string key = GetKey(root, type);
        // Overflow flushes all pending streams before this delta is added, so after a flush a
        // stream restarts with a fresh template and count. A new key is refused room only when the
        // channel table is full; an existing key never triggers the channel limit.
        if (characters + value.Length > maxCharacters || pending.Count >= maxChannels && !pending.ContainsKey(key))
            Flush(writePending, "delta log buffer limit");

        // The first delta is cloned because the root element's document is disposed after this
        // call, while the template is read later in Format.
        if (!pending.TryGetValue(key, out PendingDelta item))
            pending[key] = item = new PendingDelta(root.Clone());

        _ = item.Text.Append(value);
        // Count is the number of delta events merged into this stream, reported as
        // log_delta_count. For example, three deltas "He", "ll", "o" give text "Hello" and count
        // 3.
        item.Count++;
        characters += value.Length;
        return true;
    }

    /// <summary>
    /// Emits a buffered delta before a matching done event. Terminal events flush every incomplete stream once.
    /// </summary>
    /// <param name="root">The parsed root event.</param>
    /// <param name="writePending">Action used to write the buffered event.</param>
    public void OnEvent(JsonElement root, Action<string> writePending)
    {
        string type = GetType(root);

        // Terminal events end the response, so any stream still pending has lost its done event
        // and is written with that reason.
        if (type == "response.completed" ||
            type == "response.failed" ||
            type == "response.incomplete" ||
            type == "error")
        {
            Flush(writePending, "stream ended without a matching done event");
            return;
        }

        string deltaType = type switch
        {
            "response.output_text.done" => "response.output_text.delta",
            "response.reasoning_summary_text.done" => "response.reasoning_summary_text.delta",
            "response.function_call_arguments.done" => "response.function_call_arguments.delta",
            _ => null!
        };

        // A done event with no buffered stream is ignored; its own log line is written elsewhere.
        if (deltaType == null || !pending.Remove(GetKey(root, deltaType), out PendingDelta item))
            return;

        // Keep the running total in step with the buffer before the stream is dropped.
        characters -= item.Text.Length;
        // Function-call done events carry the full value in "arguments"; text and reasoning done
        // events carry it in "text".
        string name = deltaType == "response.function_call_arguments.delta" ? "arguments" : "text";

        // Some compatibility backends return a field in the done event that was
        // not present in the delta stream. Keep that useful state visible.
        if (!root.TryGetProperty(name, out JsonElement done) ||
            done.ValueKind != JsonValueKind.String ||
            done.GetString() != item.Text.ToString())
        {
            // When the done value matches the concatenated deltas, nothing is written, because the
            // done event's own log line already shows the full content.
            writePending(Format(item, "done event differs from streamed deltas"));
        }
    }

    /// <summary>
    /// Writes interrupted incomplete delta streams once and clears the buffer.
    /// </summary>
    /// <param name="writePending">Action used to write the buffered event.</param>
    public void Flush(Action<string> writePending, string reason = "stream stopped before a done event")
    {
        // Each stream is written once, then the buffer is emptied so a later terminal event or
        // Flush cannot write it again.
        foreach (PendingDelta item in pending.Values) writePending(Format(item, reason));
        pending.Clear();
        characters = 0;
    }

    /// <summary>
    /// Gets the root JSON event type.
    /// </summary>
    /// <param name="root">Parsed root JSON event.</param>
    /// <returns>The JSON event type, or an empty string when it is missing.</returns>
    private static string GetType(JsonElement root)
    {
        // Returns an empty string for non-object roots or a missing or non-string type, so callers
        // can compare without null checks.
        return root.ValueKind != JsonValueKind.Object ||
            !root.TryGetProperty("type", out JsonElement type) ||
            type.ValueKind != JsonValueKind.String ? string.Empty : type.GetString()!;
    }

    /// <summary>
    /// Matches a delta to the same response content item and stream channel.
    /// </summary>
    /// <param name="root">Parsed root JSON event.</param>
    /// <param name="type">Event type whose deltas are being matched.</param>
    /// <returns>A stable stream key.</returns>
    private static string GetKey(JsonElement root, string type)
    {
        // Absent index fields contribute an empty segment, so "missing" and a present value never
        // produce the same key.
        StringBuilder builder = new StringBuilder(type);

        // Indices denote where output is placed, not when it was produced.
        // Combining them preserves interleaved response/reasoning/tool deltas.
        foreach (string name in new[] { "item_id", "output_index", "content_index", "summary_index" })
            builder.Append('|').Append(root.TryGetProperty(name, out JsonElement value) ? value.GetRawText() : string.Empty);

        return builder.ToString();
    }

    /// <summary>
    /// Formats a complete stream under the original event type and metadata.
    /// </summary>
    /// <param name="value">Buffered delta stream.</param>
    /// <param name="reason">Human-readable incomplete state reason.</param>
    /// <returns>The formatted log event message.</returns>
    private static string Format(PendingDelta value, string reason)
    {
        using MemoryStream output = new MemoryStream();

        using (Utf8JsonWriter writer = new Utf8JsonWriter(output, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
        {
            writer.WriteStartObject();

            // Omit only the (potentially legitimate) metadata it replaces.
            // Unexpected event fields remain visible beside the complete content.
            foreach (JsonProperty property in value.Template.EnumerateObject())
                if (!property.NameEquals("delta") && !property.NameEquals("obfuscation")) property.WriteTo(writer);

            // Written after the template fields so the merged text replaces the first delta's
            // fragment under the same "delta" name.
            writer.WriteString("delta", value.Text.ToString());
            writer.WriteNumber("log_delta_count", value.Count);
            writer.WriteString("log_note", reason);
            writer.WriteEndObject();
        }

        // GetBuffer avoids a copy; only the first Length bytes are valid, since the buffer may be
        // larger.
        return Encoding.UTF8.GetString(output.GetBuffer(), 0, (int)output.Length);
    }
}
