using System;
using System.Text.Json.Serialization;
using RenriVel.Protocols.OnlineMeeting.Meetn;
using RenriVel.Settings.Client;

namespace RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager;

public partial class OnlineMeetingManager : IOnlineMeetingManager, IDisposable
{
    [JsonSerializable(typeof(IOnlineMeetingAccountConfiguration))]
    private partial class AccountJsonSourceGenerationContext :
        JsonSerializerContext, IAccountJsonSerializerContext;
}
