using RenriVel.Protocols.SmarterMail.Objects;

using System.Text.Json.Serialization;

namespace RenriVel.Protocols.SmarterMail;

[JsonSerializable(typeof(BaseRequest))]
[JsonSerializable(typeof(DeleteSignatureRequest))]
[JsonSerializable(typeof(GetAliasesResponse))]
[JsonSerializable(typeof(GetAutomaticRepliesResponse))]
[JsonSerializable(typeof(GetCategoriesResponse))]
[JsonSerializable(typeof(GetSignaturesResponse))]
[JsonSerializable(typeof(SetAutomaticRepliesRequest))]
[JsonSerializable(typeof(SetCategoriesRequest))]
[JsonSerializable(typeof(SetSignatureRequest))]
[JsonSerializable(typeof(VersionResponse))]
[JsonSerializable(typeof(BlackAndWhiteList))]
[JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true)]
internal partial class SmarterMailJsonSourceGenerationContext : JsonSerializerContext
{
}
