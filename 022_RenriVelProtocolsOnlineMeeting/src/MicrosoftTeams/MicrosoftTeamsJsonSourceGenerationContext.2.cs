using System.Buffers;
using System.Text.Json.Serialization;
using RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams {
    [JsonSerializable(typeof(ErrorResponse))]
    [JsonSerializable(typeof(User))]
    [JsonSerializable(typeof(Objects.OnlineMeeting))]
    [JsonSerializable(typeof(Calendar))]
    [JsonSerializable(typeof(DateTimeTimeZone))]
    [JsonSerializable(typeof(Event))]
    [JsonSourceGenerationOptions(DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase, PropertyNameCaseInsensitive = true)]
    internal partial class MicrosoftTeamsJsonSourceGenerationContext : JsonSerializerContext
    {
    }
}
