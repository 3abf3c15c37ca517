using RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams;

[JsonSourceGenerationOptions(DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase, PropertyNameCaseInsensitive = true)]
// Serialization
[JsonSerializable(typeof(ErrorResponse))]
[JsonSerializable(typeof(User))]
// Online meetings
[JsonSerializable(typeof(Objects.OnlineMeeting))]
[JsonSerializable(typeof(Calendar))]
[JsonSerializable(typeof(DateTimeTimeZone))]
[JsonSerializable(typeof(Event))]

partial class MicrosoftTeamsJsonSourceGenerationContext : JsonSerializerContext;
