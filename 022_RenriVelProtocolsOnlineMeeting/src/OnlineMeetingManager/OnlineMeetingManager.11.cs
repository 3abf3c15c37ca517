using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager;

public partial class OnlineMeetingManager
{
    [JsonSerializable(typeof(IOnlineMeetingAccountConfiguration))]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
    }
}
