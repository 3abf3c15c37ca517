/*
 * Uses the same dispatch scheme as the inline converter, but for the abstract MarkdownNode base.
 * It therefore recognizes block kinds such as lists, tasks, code, headings, quotes, paragraphs,
 * KaTeX and line breaks as well as the inline ones. Read buffers one value, switches on its "type"
 * string and deserializes the element with that class's source-generated metadata. Write matches
 * the runtime class and serializes with the same metadata. The two converters keep separate lists,
 * so a kind added to one is not known to the other.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.RocketChat.Client.Markdown;

/// <summary>
/// MarkdownNode is abstract, so the concrete class must be chosen here from the JSON itself.
/// </summary>
internal class MarkdownCoverter : JsonConverter<MarkdownNode>
{
    public override MarkdownNode Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options
    )
    {
        // The whole node, nested children included, is buffered first so that "type" can be read
        // wherever it appears among the properties. The document is disposed only when Read
        // returns.
        using var doc = JsonDocument.ParseValue(ref reader);

        var root = doc.RootElement;
        // A missing "type" property throws KeyNotFoundException, and a value that is not an object
        // throws InvalidOperationException, before any dispatch happens.
        var mdType = root.GetProperty("type");

        // Arms match whole, case-sensitive strings, so BIG_EMOJI and EMOJI, CODE and INLINE_CODE,
        // and KATEX and INLINE_KATEX cannot capture each other and arm order does not matter. A
        // JSON null or unlisted type gives null.
        return mdType.GetString() switch
        {
            "BLOCKQUOTE" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Blockquote, ref root),
            "ORDERED_LIST" => Deserialize(
                RocketChatJsonSourceGenerationContext.Default.OrderedList,
                ref root
            ),
            "UNORDERED_LIST" => Deserialize(
                RocketChatJsonSourceGenerationContext.Default.UnorderedList,
                ref root
            ),
            "LIST_ITEM" => Deserialize(
                RocketChatJsonSourceGenerationContext.Default.ListItem,
                ref root
            ),
            "TASKS" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Tasks, ref root),
            "TASK" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Task, ref root),
            "CODE_LINE" => Deserialize(RocketChatJsonSourceGenerationContext.Default.CodeLine, ref root),
            "COLOR" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Color, ref root),
            "BIG_EMOJI" => Deserialize(RocketChatJsonSourceGenerationContext.Default.BigEmoji, ref root),
            "EMOJI" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Emoji, ref root),
            "CODE" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Code, ref root),
            "INLINE_CODE" => Deserialize(
                RocketChatJsonSourceGenerationContext.Default.InlineCode,
                ref root
            ),
            "HEADING" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Heading, ref root),
            "QUOTE" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Quote, ref root),
            "BOLD" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Bold, ref root),
            "ITALIC" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Italic, ref root),
            "STRIKE" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Strike, ref root),
            "PLAIN_TEXT" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Plain, ref root),
            "LINE_BREAK" => Deserialize(RocketChatJsonSourceGenerationContext.Default.LineBreak, ref root),
            "KATEX" => Deserialize(RocketChatJsonSourceGenerationContext.Default.KaTeX, ref root),
            "INLINE_KATEX" => Deserialize(
                RocketChatJsonSourceGenerationContext.Default.InlineKaTeX,
                ref root
            ),
            "PARAGRAPH" => Deserialize(RocketChatJsonSourceGenerationContext.Default.Paragraph, ref root),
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
    /// Write mirrors Read: each class listed here corresponds to one type string above.
    /// </summary>
    public override void Write(
        Utf8JsonWriter writer,
        MarkdownNode value,
        JsonSerializerOptions options
    )
    {
        // Dispatch is on the runtime class of value. A class that matches no case writes nothing.
        switch (value)
        {
            // Serializing through the concrete metadata writes the node's own properties,
            // including its "type" string, rather than re-entering this converter for the
            // top-level value.
            case Blockquote v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.Blockquote
                );
                break;
            case OrderedList v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.OrderedList
                );
                break;
            case UnorderedList v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.UnorderedList
                );
                break;
            case ListItem v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.ListItem
                );
                break;
            case Tasks v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.Tasks
                );
                break;
            // Within this namespace, Task names the markdown TASK node class declared here,
            // because a type in the enclosing namespace is found before a same-named type from any
            // imported namespace.
            case Task v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.Task
                );
                break;
            case CodeLine v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.CodeLine
                );
                break;
            // Color, Emoji, InlineCode, Bold, Italic, Strike, Plain, InlineKaTeX, Image, Link,
            // UserMention, ChannelMention and Timestamp also appear in the inline converter with
            // the same metadata. Their JSON shape is therefore identical whichever converter
            // handles them.
            case Color v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.Color
                );
                break;
            // BigEmoji is block-level only, while its Emoji children also travel through the
            // inline converter.
            case BigEmoji v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.BigEmoji
                );
                break;
            case Emoji v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.Emoji
                );
                break;
            case Code v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.Code
                );
                break;
            case InlineCode v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.InlineCode
                );
                break;
            case Heading v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.Heading
                );
                break;
            case Quote v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.Quote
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
            // LINE_BREAK and the other block kinds exist only in this converter.
            case LineBreak v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.LineBreak
                );
                break;
            case KaTeX v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.KaTeX
                );
                break;
            case InlineKaTeX v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.InlineKaTeX
                );
                break;
            case Paragraph v:
                JsonSerializer.Serialize(
                    writer,
                    v,
                    RocketChatJsonSourceGenerationContext.Default.Paragraph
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
            // The class is Timestamp but its metadata property is MarkdownTimestamp, the same one
            // the TIMESTAMP arm in Read uses.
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
    /// Generic helper used by every arm of Read. The constraint ties each result to MarkdownNode,
    /// and the readonly reference avoids copying the JsonElement.
    /// </summary>
    private static T Deserialize<T>(
        JsonTypeInfo<T> jsonTypeInfo,
        ref readonly JsonElement root
    ) where T : MarkdownNode =>
        JsonSerializer.Deserialize(
            root,
            jsonTypeInfo
        )!;
}
