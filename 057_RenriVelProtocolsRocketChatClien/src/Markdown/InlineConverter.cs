using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.RocketChat.Client.Markdown;

internal class InlineConverter : JsonConverter<IInline>
{
    public override IInline Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options
    )
    {
        using var doc = JsonDocument.ParseValue(ref reader);

        var root = doc.RootElement;
        var mdType = root.GetProperty("type");

        return mdType.GetString() switch
        {
            "COLOR" => Deserialize(JsonSourceGenerationContext.Default.Color, ref root),
            "EMOJI" => Deserialize(JsonSourceGenerationContext.Default.Emoji, ref root),
            "INLINE_CODE" => Deserialize(JsonSourceGenerationContext.Default.InlineCode, ref root),
            "BOLD" => Deserialize(JsonSourceGenerationContext.Default.Bold, ref root),
            "ITALIC" => Deserialize(JsonSourceGenerationContext.Default.Italic, ref root),
            "STRIKE" => Deserialize(JsonSourceGenerationContext.Default.Strike, ref root),
            "PLAIN_TEXT" => Deserialize(JsonSourceGenerationContext.Default.Plain, ref root),
            "INLINE_KATEX" => Deserialize(
                JsonSourceGenerationContext.Default.InlineKaTeX,
                ref root
            ),
            "IMAGE" => Deserialize(JsonSourceGenerationContext.Default.Image, ref root),
            "LINK" => Deserialize(JsonSourceGenerationContext.Default.Link, ref root),
            "MENTION_USER" => Deserialize(
                JsonSourceGenerationContext.Default.UserMention,
                ref root
            ),
            "MENTION_CHANNEL" => Deserialize(
                JsonSourceGenerationContext.Default.ChannelMention,
                ref root
            ),
            "TIMESTAMP" => Deserialize(
                JsonSourceGenerationContext.Default.MarkdownTimestamp,
                ref root
            ),
            _ => null
        };
    }

    public override void Write(
        Utf8JsonWriter writer,
        IInline value,
        JsonSerializerOptions options
    )
    {
        switch (value)
        {
            case Color v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.Color
                );
                break;
            case Emoji v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.Emoji
                );
                break;
            case InlineCode v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.InlineCode
                );
                break;
            case Bold v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.Bold
                );
                break;
            case Italic v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.Italic
                );
                break;
            case Strike v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.Strike
                );
                break;
            case Plain v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.Plain
                );
                break;
            case InlineKaTeX v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.InlineKaTeX
                );
                break;
            case Image v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.Image
                );
                break;
            case Link v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.Link
                );
                break;
            case UserMention v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.UserMention
                );
                break;
            case ChannelMention v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.ChannelMention
                );
                break;
            case Timestamp v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.MarkdownTimestamp
                );
                break;
        }
    }

    private static T Deserialize<T>(
        JsonTypeInfo<T> jsonTypeInfo,
        ref readonly JsonElement root
    ) where T : IInline =>
        JsonSerializer.Deserialize(
            root,
            jsonTypeInfo
        )!;
}
