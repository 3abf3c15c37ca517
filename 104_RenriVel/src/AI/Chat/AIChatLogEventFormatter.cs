using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace RenriVel.AI.Chat;

/// <summary>
/// Formats Responses API events as a single line without changing event semantics.
/// </summary>
internal static class AIChatLogEventFormatter
{
    /// <summary>
    /// Writes a known-type whitespace-normalized event, falling back to SSE for unknown content.
    /// </summary>
    /// <param name="original">Original event JSON.</param>
    /// <param name="filtered">Filtered event JSON to format.</param>
    /// <param name="requestId">Request correlation id.</param>
    /// <param name="message">Formatted message when a rule applies.</param>
    /// <returns>True when a rebuilt event was written.</returns>
    public static bool TryFormat(JsonElement original, string filtered, string requestId, out string message)
    {
        // message stays null whenever the method returns true without writing, meaning the event
        // needs no log line of its own.
        message = null!;

        if (original.ValueKind != JsonValueKind.Object ||
            !original.TryGetProperty("type", out JsonElement type) ||
            type.ValueKind != JsonValueKind.String)
            return false;

        string eventType = type.GetString()!;

        // Any field outside the known set makes the event fall back to raw SSE logging so nothing
        // unexpected is hidden.
        if (HasExtraEventFields(original))
            return false;

        // Done events with full text return true with no message; the delta buffer has already
        // written or confirmed the merged content.
        if ((eventType == "response.output_text.done" || eventType == "response.reasoning_summary_text.done") &&
            HasString(original, "text"))
            return true;

        // Part and item events that only wrap plain text add nothing beyond the streamed text, so
        // they are suppressed when the content is simple.
        if ((eventType == "response.content_part.added" ||
             eventType == "response.content_part.done" ||
             eventType == "response.reasoning_summary_part.added" ||
             eventType == "response.reasoning_summary_part.done") &&
            original.TryGetProperty("part", out JsonElement part) &&
            IsSimpleTextPart(part))
            return true;

        if ((eventType == "response.output_item.added" || eventType == "response.output_item.done") &&
            original.TryGetProperty("item", out JsonElement item) &&
            IsSimpleTextItem(item))
            return true;

        // Only lifecycle events carrying a response object are rebuilt; every other type returns
        // false for the raw fallback.
        if ((eventType != "response.created" &&
             eventType != "response.in_progress" &&
             eventType != "response.completed" &&
             eventType != "response.failed" &&
             eventType != "response.incomplete") ||
            !original.TryGetProperty("response", out JsonElement response) ||
            response.ValueKind != JsonValueKind.Object)
            return false;

        // An empty lifecycle notification has nothing except its repeated state.
        if (eventType == "response.in_progress" &&
            response.TryGetProperty("status", out JsonElement status) &&
            status.ValueKind == JsonValueKind.String &&
            status.GetString() == "in_progress" && !HasValue(response, "error") &&
            !HasValue(response, "incomplete_details"))
            return true;

        using JsonDocument document = JsonDocument.Parse(filtered);
        using MemoryStream output = new MemoryStream();

        // Same relaxed escaping as the delta buffer so both log outputs read alike.
        using (Utf8JsonWriter writer = new Utf8JsonWriter(output, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
        {
            writer.WriteStartObject();

            foreach (JsonProperty property in document.RootElement.EnumerateObject())
            {
                writer.WritePropertyName(property.Name);

                // Only the response object is trimmed; every other top-level field is copied
                // unchanged.
                if (property.NameEquals("response") && property.Value.ValueKind == JsonValueKind.Object)
                {
                    WriteResponse(writer, property.Value);
                    continue;
                }

                // 'WriteTo' preserves the value exactly.
                property.Value.WriteTo(writer);
            }

            writer.WriteEndObject();
        }

        // GetBuffer is valid only up to Length; bytes past it are unused capacity.
        message = $"Response [{requestId}] {eventType}: {Encoding.UTF8.GetString(output.GetBuffer(), 0, (int)output.Length)}";
        return true;
    }

    /// <summary>
    /// Checks whether a property contains a string.
    /// </summary>
    /// <param name="value">JSON object to inspect.</param>
    /// <param name="name">Property name.</param>
    /// <returns>True when the string exists.</returns>
    private static bool HasString(JsonElement value, string name)
    {
        return value.TryGetProperty(name, out JsonElement property) && property.ValueKind == JsonValueKind.String;
    }

    /// <summary>
    /// Checks that a property is present and not null.
    /// </summary>
    /// <param name="value">JSON object to inspect.</param>
    /// <param name="name">Property name.</param>
    /// <returns>True when a non-null value exists.</returns>
    private static bool HasValue(JsonElement value, string name)
    {
        return value.TryGetProperty(name, out JsonElement property) && property.ValueKind != JsonValueKind.Null;
    }

    /// <summary>
    /// Finds unknown event fields so the raw SSE fallback preserves protocol extensions.
    /// </summary>
    /// <param name="value">JSON event to inspect.</param>
    /// <returns>True when the event contains non-standard fields.</returns>
    private static bool HasExtraEventFields(JsonElement value)
    {
        // Each accepted name must be one this formatter or the delta buffer already represents; a
        // new field name must be added here or the event falls back to raw SSE.
        foreach (JsonProperty property in value.EnumerateObject())
        {
            switch (property.Name)
            {
                case "type":
                case "text":
                case "part":
                case "item":
                case "response":
                case "item_id":
                case "output_index":
                case "content_index":
                case "summary_index":
                case "sequence_number":
                case "obfuscation":
                    continue;

                // An empty logprobs array carries no data, but a non-empty one counts as an extra
                // field.
                case "logprobs" when property.Value.ValueKind == JsonValueKind.Array && property.Value.GetArrayLength() == 0:
                    continue;

                default:
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks that a content part contains only text fields.
    /// </summary>
    /// <param name="part">Content part to inspect.</param>
    /// <returns>True when every property is standard text content.</returns>
    private static bool IsSimpleTextPart(JsonElement part)
    {
        // Only output_text and summary_text parts qualify; refusal or other part types keep their
        // full content in the log.
        if (part.ValueKind != JsonValueKind.Object ||
            !part.TryGetProperty("type", out JsonElement type) ||
            type.ValueKind != JsonValueKind.String ||
            type.GetString() != "output_text" && type.GetString() != "summary_text")
            return false;

        foreach (JsonProperty property in part.EnumerateObject())
        {
            if (property.Name is "type" or "text")
                continue;

            // Annotations are allowed only as an empty array; any citation content makes the part
            // non-simple.
            if (!property.NameEquals("annotations") ||
                property.Value.ValueKind != JsonValueKind.Array ||
                property.Value.GetArrayLength() > 0)
                return false;
        }

        // A part without a string text field is not simple, even when it has no other fields.
        return HasString(part, "text");
    }

    /// <summary>
    /// Checks that an item contains only message or reasoning fields.
    /// </summary>
    /// <param name="item">Output item to inspect.</param>
    /// <returns>True when every property is standard content.</returns>
    private static bool IsSimpleTextItem(JsonElement item)
    {
        if (item.ValueKind != JsonValueKind.Object ||
            !item.TryGetProperty("type", out JsonElement type) ||
            type.ValueKind != JsonValueKind.String)
            return false;

        // Reasoning items carry parts in "summary" and may include encrypted_content; message
        // items use "content" and "role".
        bool reasoning = type.GetString() == "reasoning";
        if (!reasoning && type.GetString() != "message")
            return false;

        foreach (JsonProperty property in item.EnumerateObject())
        {
            if (property.Name is "type" or "id" or "status" ||
                !reasoning && property.NameEquals("role") ||
                reasoning && property.NameEquals("encrypted_content"))
                continue;

            // A message's "summary" or a reasoning item's "content" falls through to return false,
            // as does a non-array value.
            if (property.Name == (reasoning ? "summary" : "content") &&
                property.Value.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement element in property.Value.EnumerateArray())
                    if (!IsSimpleTextPart(element))
                        return false;

                continue;
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Writes a Responses API object while omitting echoed configuration values.
    /// </summary>
    /// <param name="writer">Destination JSON writer.</param>
    /// <param name="response">Response object to format.</param>
    private static void WriteResponse(Utf8JsonWriter writer, JsonElement response)
    {
        writer.WriteStartObject();

        foreach (JsonProperty property in response.EnumerateObject())
        {
            // Null fields and echoed request settings are dropped so each lifecycle line shows
            // only response state.
            if (property.Value.ValueKind == JsonValueKind.Null || IsConfigurationEcho(property.Name))
                continue;

            writer.WritePropertyName(property.Name);

            if (property.NameEquals("output") && property.Value.ValueKind == JsonValueKind.Array)
            {
                writer.WriteStartArray();

                foreach (JsonElement item in property.Value.EnumerateArray())
                {
                    // Non-simple items are kept whole so tool calls and unusual content stay
                    // visible.
                    if (!IsSimpleTextItem(item))
                    {
                        item.WriteTo(writer);
                        continue;
                    }

                    writer.WriteStartObject();

                    // Simple text items keep only identity and status; their text was already
                    // logged through the delta stream.
                    foreach (JsonProperty itemProperty in item.EnumerateObject())
                        if (itemProperty.Name is "type" or "id" or "status" or "role")
                            itemProperty.WriteTo(writer);

                    writer.WriteEndObject();
                }

                writer.WriteEndArray();
                continue;
            }

            property.Value.WriteTo(writer);
        }

        writer.WriteEndObject();
    }

    /// <summary>
    /// Identifies request configuration echoed by a response object.
    /// </summary>
    /// <param name="name">Response property name.</param>
    /// <returns>True when the property duplicates request configuration.</returns>
    private static bool IsConfigurationEcho(string name)
    {
        // Every name listed here is removed from response objects whatever its value; a field
        // added here disappears from all lifecycle logs.
        return name is "instructions" or "top_logprobs" or "tools" or "top_p" or "store" or
            "reasoning" or "truncation" or "text" or "user" or "parallel_tool_calls" or
            "tool_choice" or "temperature" or "presence_penalty" or "prompt_cache_key" or
            "frequency_penalty" or "max_output_tokens" or "safety_identifier" or
            "max_tool_calls" or "prompt_cache_retention";
    }
}
