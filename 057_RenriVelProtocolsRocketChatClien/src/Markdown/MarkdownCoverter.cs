using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.RocketChat.Client.Markdown;

internal class MarkdownCoverter : JsonConverter<MarkdownNode>
{
    public override MarkdownNode Read(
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
            "BLOCKQUOTE" => Deserialize(JsonSourceGenerationContext.Default.Blockquote, ref root),
            "ORDERED_LIST" => Deserialize(
                JsonSourceGenerationContext.Default.OrderedList,
                ref root
            ),
            "UNORDERED_LIST" => Deserialize(
                JsonSourceGenerationContext.Default.UnorderedList,
                ref root
            ),
            "LIST_ITEM" => Deserialize(
                JsonSourceGenerationContext.Default.ListItem,
                ref root
            ),
            "TASKS" => Deserialize(JsonSourceGenerationContext.Default.Tasks, ref root),
            "TASK" => Deserialize(JsonSourceGenerationContext.Default.Task, ref root),
            "CODE_LINE" => Deserialize(JsonSourceGenerationContext.Default.CodeLine, ref root),
            "COLOR" => Deserialize(JsonSourceGenerationContext.Default.Color, ref root),
            "BIG_EMOJI" => Deserialize(JsonSourceGenerationContext.Default.BigEmoji, ref root),
            "EMOJI" => Deserialize(JsonSourceGenerationContext.Default.Emoji, ref root),
            "CODE" => Deserialize(JsonSourceGenerationContext.Default.Code, ref root),
            "INLINE_CODE" => Deserialize(
                JsonSourceGenerationContext.Default.InlineCode,
                ref root
            ),
            "HEADING" => Deserialize(JsonSourceGenerationContext.Default.Heading, ref root),
            "QUOTE" => Deserialize(JsonSourceGenerationContext.Default.Quote, ref root),
            "BOLD" => Deserialize(JsonSourceGenerationContext.Default.Bold, ref root),
            "ITALIC" => Deserialize(JsonSourceGenerationContext.Default.Italic, ref root),
            "STRIKE" => Deserialize(JsonSourceGenerationContext.Default.Strike, ref root),
            "PLAIN_TEXT" => Deserialize(JsonSourceGenerationContext.Default.Plain, ref root),
            "LINE_BREAK" => Deserialize(JsonSourceGenerationContext.Default.LineBreak, ref root),
            "KATEX" => Deserialize(JsonSourceGenerationContext.Default.KaTeX, ref root),
            "INLINE_KATEX" => Deserialize(
                JsonSourceGenerationContext.Default.InlineKaTeX,
                ref root
            ),
            "PARAGRAPH" => Deserialize(JsonSourceGenerationContext.Default.Paragraph, ref root),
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
        MarkdownNode value,
        JsonSerializerOptions options
    )
    {
        switch (value)
        {
            case Blockquote v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.Blockquote
                );
                break;
            case OrderedList v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.OrderedList
                );
                break;
            case UnorderedList v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.UnorderedList
                );
                break;
            case ListItem v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.ListItem
                );
                break;
            case Tasks v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.Tasks
                );
                break;
            case Task v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.Task
                );
                break;
            case CodeLine v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.CodeLine
                );
                break;
            case Color v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.Color
                );
                break;
            case BigEmoji v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.BigEmoji
                );
                break;
            case Emoji v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.Emoji
                );
                break;
            case Code v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.Code
                );
                break;
            case InlineCode v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.InlineCode
                );
                break;
            case Heading v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.Heading
                );
                break;
            case Quote v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.Quote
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
            case LineBreak v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.LineBreak
                );
                break;
            case KaTeX v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.KaTeX
                );
                break;
            case InlineKaTeX v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.InlineKaTeX
                );
                break;
            case Paragraph v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    JsonSourceGenerationContext.Default.Paragraph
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
    ) where T : MarkdownNode =>
        JsonSerializer.Deserialize(
            root,
            jsonTypeInfo
        )!;
}
