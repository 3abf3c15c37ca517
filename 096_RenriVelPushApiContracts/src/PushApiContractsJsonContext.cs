using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Push.Api.Contracts;

/// <summary>
/// The JSON contracts of the Push API, serialized through the System.Text.Json source generator.
/// </summary>
[JsonSerializable(typeof(AddRegistrationRequest))]
[JsonSerializable(typeof(SyncRegistrationRequest))]
[JsonSerializable(typeof(RemoveRegistrationRequest))]
[JsonSerializable(typeof(GetRegistrationStatusRequest))]
[JsonSerializable(typeof(RequestStatusResponse))]
[JsonSerializable(typeof(RegistrationStatusResponse))]
[JsonSerializable(typeof(ServiceInfoResponse))]
[JsonSerializable(typeof(AccountWithNoStateDto))]
[JsonSerializable(typeof(StickData))]
[JsonSerializable(typeof(Dictionary<string, string>))]
[JsonSerializable(typeof(string[]))]
public partial class PushApiContractsJsonContext : JsonSerializerContext {
}
