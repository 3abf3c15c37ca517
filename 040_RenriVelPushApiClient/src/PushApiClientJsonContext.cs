using System.Text.Json.Serialization;

namespace RenriVel.Push.Api.Client
{
    [JsonSourceGenerationOptions(WriteIndented = true)]
    [JsonSerializable(typeof(PushApiClientConfig))]
    public partial class PushApiClientJsonContext : JsonSerializerContext
    {
    }
}
