/*
 * Sharing scope kinds that are stored in JSON as name strings.
 */
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.CloudStorage.GoogleDrive.Objects
{
    /// <summary>
    /// The lowercase member names appear verbatim in JSON, for example "anyone".
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter<ScopeType>))]
    public enum ScopeType
    {
        user,
        group,
        domain,
        anyone
    }
}
