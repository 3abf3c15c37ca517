using System.Net.Http;
using System.Text.Json.Serialization;

namespace RenriVel.Push.Api.Contracts;

/// <summary>
/// A request to the Push API: where it goes (relative to the service base) and how it is sent.
/// </summary>
public abstract class RequestBase {
    [JsonIgnore]
    public abstract string Path { get; }
    [JsonIgnore]
    public abstract HttpMethod Method { get; }
}
