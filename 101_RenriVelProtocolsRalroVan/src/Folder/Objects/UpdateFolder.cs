/*
 * Pairs a folder name and id for JSON with an optional owner email. The name and id start empty,
 * while owner_email stays null until it is set.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Folder.Objects
{
    public class UpdateFolder
    {
        [JsonPropertyName("folder_name")]
        public string FolderName { get; set; } = string.Empty;

        [JsonPropertyName("folder_id")]
        public string FolderId { get; set; } = string.Empty;

        [JsonPropertyName("owner_email")]
        public string? OwnerEmail { get; set; }
    }
}
