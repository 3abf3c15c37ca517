/*
 * Permission roles that serialize to JSON as their member names.
 */
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.CloudStorage.GoogleDrive.Objects
{
    /// <summary>
    /// JsonStringEnumConverter writes each name exactly as spelled, for example "fileOrganizer" and
    /// not 2.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter<RoleType>))]
    public enum RoleType
    {
        owner, 
        organizer, 
        fileOrganizer, 
        writer, 
        commenter, 
        reader
    }
}
