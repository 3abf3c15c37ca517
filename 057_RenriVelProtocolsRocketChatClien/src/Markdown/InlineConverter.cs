/*
 * Converts the inline subset of markdown nodes between JSON and concrete node classes. Read
 * buffers one JSON value, picks a class from its "type" string and deserializes the element with
 * that class's source-generated metadata from RocketChatJsonSourceGenerationContext. Write does
 * the reverse: it matches the runtime class and serializes with the same metadata. The string list
 * in Read and the class list in Write are kept separately, so a kind present in only one of them
 * will not round-trip.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.RocketChat.Client.Markdown;

/// <summary>
/// Converts values declared as IInline and knows only inline kinds, so block kinds such as
/// PARAGRAPH or CODE fall to the default arm of Read.
/// </summary>
internal class InlineConverter : JsonConverter<IInline>
{
    public override IInline Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options
    )
    {
        // ParseValue consumes exactly one JSON value and leaves the reader at its end, as a
        // converter's Read must. The document is disposed when Read returns, after the switch has
        // finished deserializing from its root.
        using var doc = JsonDocument.ParseValue(ref reader);

        var root = doc.RootElement;
        // GetProperty throws if the element is not an object or has no "type" property, so a node
        // without a type fails the whole deserialization.
        var mdType = root.GetProperty("type");

        // Matching is exact and case-sensitive, for example {"type":"BOLD",...} becomes a Bold. A
        // JSON null or an unlisted string yields null. A non-string "type", such as a number,
        // makes GetString throw.
        return mdType.GetString() switch
        {
            "COLOR" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Color, ref root),
            "EMOJI" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Emoji, ref root),
            "INLINE_CODE" => Deserialize(RocketChatJsonSourceGenerationContext.Default.InlineCode, ref root),
            "BOLD" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Bold, ref root),
            "ITALIC" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Italic, ref root),
            "STRIKE" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Strike, ref root),
            "PLAIN_TEXT" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Plain, ref root),
            "INLINE_KATEX" => Deserialize(
                RocketChatJsonSourceGenerationContext.Default.InlineKaTeX,
                ref root
            ),
            "IMAGE" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Image, ref root),
            "LINK" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Link, ref root),
            "MENTION_USER" => Deserialize(
                RocketChatJsonSourceGenerationContext.Default.UserMention,
                ref root
            ),
            "MENTION_CHANNEL" => Deserialize(
                RocketChatJsonSourceGenerationContext.Default.ChannelMention,
                ref root
            ),
            "TIMESTAMP" => Deserialize(
                RocketChatJsonSourceGenerationContext.Default.MarkdownTimestamp,
                ref root
            ),
            _ => null
        };
    }

    /// <summary>
    /// Each case passes the concrete class's metadata, so the nested call writes that class's own
    /// properties, including "type", instead of coming back into this converter.
    /// </summary>
    public override void Write(
        Utf8JsonWriter writer,
        IInline value,
        JsonSerializerOptions options
    )
    {
        // A value whose runtime class matches no case writes nothing.
        switch (value)
        {
            case Color v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.Color
                );
                break;
            case Emoji v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.Emoji
                );
                break;
            case InlineCode v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.InlineCode
                );
                break;
            case Bold v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.Bold
                );
                break;
            case Italic v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.Italic
                );
                break;
            case Strike v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.Strike
                );
                break;
            case Plain v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.Plain
                );
                break;
            case InlineKaTeX v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.InlineKaTeX
                );
                break;
            case Image v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.Image
                );
                break;
            case Link v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.Link
                );
                break;
            case UserMention v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.UserMention
                );
                break;
            case ChannelMention v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.ChannelMention
                );
                break;
            case Timestamp v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.MarkdownTimestamp
                );
                break;
        }
    }

    /// <summary>
    /// Shared by every arm of Read. The element is passed by readonly reference so the JsonElement
    /// struct is not copied. GetProperty has already shown the element is an object, not a JSON
    /// null literal, so the null-forgiving operator only quiets the nullable warning.
    /// </summary>
    private static T Deserialize<T>(
        JsonTypeInfo<T> jsonTypeInfo,
        ref readonly JsonElement root
    ) where T : IInline =>
        JsonSerializer.Deserialize(
            root,
            jsonTypeInfo
        )!;
}
