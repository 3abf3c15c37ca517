using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Protocols.Security;
using RenriVel.Settings.Client.General;
using RenriVel.Storage.OnlineMeeting;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager;

#pragma warning restore IDE0130
[RequiresDynamicCode("Application uses JSON serialization.")]
public partial class OnlineMeetingManager : IOnlineMeetingManager, IDisposable
{
    [JsonSerializable(typeof(IOnlineMeetingAccountConfiguration))]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;
}
