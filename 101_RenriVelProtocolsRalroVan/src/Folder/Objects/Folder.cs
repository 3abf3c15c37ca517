/*
 * Holds one folder record as exchanged in JSON, with child folders and child calendars nested as
 * further Folder instances so a whole tree maps in one object graph. The shared permission arrives
 * as a raw string and is read through a derived enum view.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Folder.Objects;

[ExcludeFromCodeCoverage]
internal class Folder
{
    public string Id { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    /// <summary>
    /// Child lists start empty, so a payload without these keys gives an empty list rather than
    /// null.
    /// </summary>
    [JsonPropertyName("sub_folders")]
    public List<Folder> SubFolders { get; set; } = new List<Folder>();
    [JsonPropertyName("sub_calendars")]
    public List<Folder> SubCalendars { get; set; } = new List<Folder>();
    public int Unread { get; set; }
    [JsonPropertyName("owner_email")]
    public string? OwnerEmail { get; set; }
    [JsonPropertyName("shared_permission")]
    public string? SharedPermissionString { get; set; }
    public SharePermission SharedPermission
    {
        get
        {
            // The match is exact and case-sensitive, so "read" gives Read but "Read", null or any
            // other value gives None.
            return SharedPermissionString switch
            {
                "full_access" => SharePermission.FullAccess,
                "read" => SharePermission.Read,
                "send_as" => SharePermission.SendAs,
                _ => SharePermission.None
            };
        }
    }

    [JsonPropertyName("absfolderpath")]
    public string? AbsoluteFolderPath { get; set; }
}
