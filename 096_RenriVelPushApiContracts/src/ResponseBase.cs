using System.Text.Json.Serialization;

namespace RenriVel.Push.Api.Contracts;

/// <summary>
/// A response of the Push API; the client fills in the instance that answered.
/// </summary>
public abstract class ResponseBase {
    [JsonIgnore]
    public InstanceInfo InstanceInfo { get; set; }
}
