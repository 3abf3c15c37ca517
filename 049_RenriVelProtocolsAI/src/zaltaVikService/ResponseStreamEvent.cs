/*
 * Turns one data payload from a streamed AI response into an event carrying a text fragment, a
 * completion flag or an error message. Parse checks for the "[DONE]" sentinel, then switches on
 * the JSON "type" field. Nested fields are read through GetProperty and GetString, which yield
 * default or null instead of throwing when a level is missing or of the wrong kind.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService;

internal readonly record struct ResponseStreamEvent(string? TextDelta, bool IsCompleted, string? Error)
{
    private const string DefaultError = "The AI service failed to generate a response.";
    private const string DefaultRefusalError = "The AI service refused to generate a response.";

    public static ResponseStreamEvent Parse(string data)
    {
        // The sentinel is not JSON, so it must be matched before parsing.
        if (data == "[DONE]")
            return new ResponseStreamEvent(TextDelta: default, IsCompleted: true, Error: default);

        try
        {
            using var document = JsonDocument.Parse(data);
            var root = document.RootElement;
            // Unrecognized or missing types map to default: no text, not completed and no error.
            return GetString(root, "type") switch
            {
                "response.output_text.delta" => new ResponseStreamEvent(GetString(root, "delta"), false, default),
                "response.completed" => new ResponseStreamEvent(default, true, default),
                "response.incomplete" => new ResponseStreamEvent(
                    default,
                    false,
                    CreateIncompleteError(GetString(GetProperty(GetProperty(root, "response"), "incomplete_details"), "reason"))),
                "response.refusal.done" => new ResponseStreamEvent(default, false, GetString(root, "refusal") ?? DefaultRefusalError),
                "response.failed" => new ResponseStreamEvent(
                    default,
                    false,
                    GetString(GetProperty(GetProperty(root, "response"), "error"), "message") ?? DefaultError),
                "error" => new ResponseStreamEvent(default, false, GetString(root, "message") ?? DefaultError),
                _ => default
            };
        }
        catch (JsonException)
        {
            // Only malformed JSON is turned into an error event; other exceptions propagate.
            return new ResponseStreamEvent(default, false, "The AI service returned an invalid streaming response.");
        }
    }

    private static string CreateIncompleteError(string? reason)
    {
        // A reason r produces a message ending in "(r)."; a missing reason drops the parentheses.
        return reason is null
            ? "The AI service did not complete the response."
            : $"The AI service did not complete the response ({reason}).";
    }

    private static JsonElement GetProperty(JsonElement element, string name)
    {
        // A default JsonElement has kind Undefined, so a lookup under a missing parent falls
        // through to default as well.
        return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out var value)
            ? value
            : default;
    }

    private static string? GetString(JsonElement element, string name)
    {
        var value = GetProperty(element, name);
        return value.ValueKind == JsonValueKind.String ? value.GetString() : null;
    }
}
