// The declaration that the System.Text.Json source generator reads: its output was checked in as
// JsonSourceGenerationContext.cs (left out); the generator writes it at build time.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Emoji
{
    [JsonSourceGenerationOptions(JsonSerializerDefaults.Web)]
    [JsonSerializable(typeof(RenriVel.Emoji.Slack.SlackEmojiParser.SlackEmoji[]))]
    internal partial class EmojiJsonSourceGenerationContext : JsonSerializerContext
    {
    }
}
