/*
 * Sharing rights for a folder, serialized to JSON as the member names.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Folder.Objects;

[JsonConverter(typeof(JsonStringEnumConverter<SharePermission>))]
public enum SharePermission
{
    None,

    FullAccess,

    Read,

    SendAs
}
