using System.Text.Json.Serialization;

#nullable disable
namespace RenriVel.Protocols.Teams
{
    [JsonSerializable(typeof(MessageTextFormatter.MessageReference))]
    internal partial class TeamsJsonSourceGenerationContext : JsonSerializerContext
    {
    }
}
#nullable restore
