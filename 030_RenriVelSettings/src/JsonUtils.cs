/*
 * Converts lists of mail notification actions to and from a UTF-8 JSON array, either as raw
 * JsonElement values or through a caller-supplied JsonConverter. The serializers write the items
 * inside one top-level array straight to the stream. The deserializers skip leading whitespace,
 * require that array as the first token and return null otherwise.
 */
using RenriVel.Mail;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Settings
{
    /// <summary>
    /// JSON serialization/deserialization functions which do not depend on popular libraries like Json.NET.
    /// </summary>
    internal static class JsonUtils
    {
        /// <summary>
        /// Each element is copied as-is, so its shape is written unchanged as one array item.
        /// </summary>
        public static void SerializeNotificationActions(Stream stream, IEnumerable<JsonElement> actions)
        {
            using var writer = new Utf8JsonWriter(stream);
            writer.WriteStartArray();
            foreach (var action in actions)
            {
                action.WriteTo(writer);
            }
            writer.WriteEndArray();
            writer.Flush();
        }

        public static void SerializeNotificationActions(Stream stream, IEnumerable<IMailNotificationActionData> actions, JsonConverter<IMailNotificationActionData> converter)
        {
            using var writer = new Utf8JsonWriter(stream);

            writer.WriteStartArray();
            foreach (var action in actions)
            {
                // Options are passed as null, so the converter must not rely on serializer
                // options.
                converter.Write(writer, action, null);
            }
            writer.WriteEndArray();

            writer.Flush();
        }

        /// <summary>
        /// An empty or whitespace-only buffer, or one whose first token is not "[", gives null,
        /// while "[]" gives an empty list; content after the closing bracket is not examined.
        /// </summary>
        public static IReadOnlyList<JsonElement>? DeserializeNotificationActionsFromSpan(ReadOnlySpan<byte> buffer)
        {
            var trimChars = new byte[]
            {
                (byte)' ',
                (byte)'\t',
                (byte)'\r',
                (byte)'\n'
            };
            while (!buffer.IsEmpty && Array.IndexOf(trimChars, buffer[0]) >= 0) buffer = buffer.Slice(1);

            if (buffer.IsEmpty)
            {
                return null;
            }

            var reader = new Utf8JsonReader(buffer);
            if (!reader.Read() || reader.TokenType != JsonTokenType.StartArray)
            {
                return null;
            }

            var elements = new List<JsonElement>();
            while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
            {
                // ParseValue consumes the whole value, leaving the reader on its last token so the
                // next Read moves to the following item or the closing bracket.
                var element = JsonElement.ParseValue(ref reader);
                elements.Add(element);
            }

            return elements;
        }

        public static IReadOnlyList<IMailNotificationActionData>? DeserializeNotificationActionsFromSpan(ReadOnlySpan<byte> buffer, JsonConverter<IMailNotificationActionData> converter)
        {
            var trimChars = new byte[]
            {
                (byte)' ',
                (byte)'\t',
                (byte)'\r',
                (byte)'\n'
            };
            while (!buffer.IsEmpty && Array.IndexOf(trimChars, buffer[0]) >= 0) buffer = buffer.Slice(1);

            if (buffer.IsEmpty)
            {
                return null;
            }

            var reader = new Utf8JsonReader(buffer);
            if (!reader.Read() || reader.TokenType != JsonTokenType.StartArray)
            {
                return null;
            }

            var actions = new List<IMailNotificationActionData>();
            while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
            {
                // Type and options are passed as null; items the converter returns as null are
                // dropped, so the list can be shorter than the array.
                var action = converter.Read(ref reader, null!, null!);
                if (action is not null)
                {
                    actions.Add(action);
                }
            }

            return actions;
        }
    }
}
