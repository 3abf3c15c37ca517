using System.Text.Json.Serialization;
using Json = RenriVel.Protocols.CloudStorage.DropBox.Objects;

namespace RenriVel.Protocols.CloudStorage.DropBox;

[JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true,
	PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull)]
[JsonSerializable(typeof(Json.ConfigurationFile))]
[JsonSerializable(typeof(Json.CreateSharedLinkWithSettingsRequest))]
[JsonSerializable(typeof(Json.DownloadRequest))]
[JsonSerializable(typeof(Json.ErrorResponse))]
[JsonSerializable(typeof(Json.ListSharedLinksRequest))]
[JsonSerializable(typeof(Json.ListSharedLinksResponse))]
[JsonSerializable(typeof(Json.ModifySharedLinkWithSettingsRequest))]
[JsonSerializable(typeof(Json.UploadRequest))]
[JsonSerializable(typeof(Json.FileMetadata))]
[JsonSerializable(typeof(Json.FileLinkMetadata))]
[JsonSerializable(typeof(Json.UploadSessionStartResult))]
[JsonSerializable(typeof(Json.UploadSessionFinishRequest))]
[JsonSerializable(typeof(Json.UploadSessionAppendArguments))]
[JsonSerializable(typeof(Json.UserInformation))]
internal partial class DropboxJsonSourceGenerationContext : JsonSerializerContext
{
}
