using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RocketChat.Client.Markdown;

/// <summary>
/// Reads and writes an <see cref="IMarkup"/> through the node converter, by its "type"; a node of a type that
/// is no markup reads as null.
/// </summary>
internal class MarkupConverter : JsonConverter<IMarkup>
{
    private static readonly MarkdownCoverter Nodes = new();

    public override IMarkup? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        Nodes.Read(ref reader, typeof(MarkdownNode), options) as IMarkup;

    public override void Write(Utf8JsonWriter writer, IMarkup value, JsonSerializerOptions options) =>
        Nodes.Write(writer, (MarkdownNode)value, options);
}

/// <summary>
/// Reads markup given either as one node or as a list of nodes (a link's label); writes a list.
/// </summary>
internal class SingleOrArrayMarkupConverter : JsonConverter<IMarkup[]>
{
    private static readonly MarkupConverter Markup = new();

    public override IMarkup[]? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Null)
            return null;

        if (reader.TokenType != JsonTokenType.StartArray)
        {
            var single = Markup.Read(ref reader, typeof(IMarkup), options);
            return single == null ? [] : [single];
        }

        var list = new List<IMarkup>();
        while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
        {
            var item = Markup.Read(ref reader, typeof(IMarkup), options);
            if (item != null)
                list.Add(item);
        }

        return list.ToArray();
    }

    public override void Write(Utf8JsonWriter writer, IMarkup[] value, JsonSerializerOptions options)
    {
        writer.WriteStartArray();
        foreach (var item in value)
            Markup.Write(writer, item, options);
        writer.WriteEndArray();
    }
}
