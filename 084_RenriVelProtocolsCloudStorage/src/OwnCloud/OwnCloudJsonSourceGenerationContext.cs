using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CloudStorage.OwnCloud
{
    [JsonSourceGenerationOptions(PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, PropertyNameCaseInsensitive = true)]
    [JsonSerializable(typeof(Objects.CreateSharingLinkResponse))]
    [JsonSerializable(typeof(Objects.GetSharingLinkResponse))]
    [JsonSerializable(typeof(Objects.Meta))]
    [JsonSerializable(typeof(Objects.ShareDetails))]
    internal partial class OwnCloudJsonSourceGenerationContext : JsonSerializerContext
    {
    }
}
