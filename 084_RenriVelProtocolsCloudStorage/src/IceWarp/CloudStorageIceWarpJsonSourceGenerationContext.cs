using System.Text.Json.Serialization;
using RenriVel.Protocols.CloudStorage.IceWarp.Objects;

namespace RenriVel.Protocols.CloudStorage.IceWarp;

/// <summary>
/// Source-generated JSON metadata (named apart from the chat protocol's IceWarpJsonSourceGenerationContext: the generator
/// fails on two contexts of one name) of the IceWarp TeamChat requests and replies the cloud storage provider
/// sends; names are written in lower case and read without regard to case.
/// </summary>
[JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true,
    PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull)]
[JsonSerializable(typeof(AuthenticationRequest))]
[JsonSerializable(typeof(AuthenticationResponse))]
[JsonSerializable(typeof(LogoutRequest))]
[JsonSerializable(typeof(FilesInviteRequest))]
[JsonSerializable(typeof(FilesInviteResponse))]
internal partial class CloudStorageIceWarpJsonSourceGenerationContext : JsonSerializerContext
{
}
