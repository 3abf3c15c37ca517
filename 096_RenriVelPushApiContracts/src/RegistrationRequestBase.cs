using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Push.Api.Contracts;

/// <summary>
/// A request about one device registration. Its query names the key and the session the
/// request sticks to, as its StickData asks.
/// </summary>
public abstract class RegistrationRequestBase : RequestBase {
    protected abstract KeyId     Key       { get; }
    protected abstract SessionId Session   { get; }
    protected abstract StickData StickData { get; }

    [JsonIgnore]
    protected string Query {
        get {
            var query = new List<string>();
            if (StickData.HasFlag(StickData.Key))
                query.Add("key=" + Key);
            if (StickData.HasFlag(StickData.Session))
                query.Add("sessionId=" + Session);
            return query.Count > 0 ? "?" + string.Join("&", query) : string.Empty;
        }
    }
}
