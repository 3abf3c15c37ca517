/*
 * Models the list read under the open_calendar key and a request body that sends a list of emails
 * under email. Each entry pairs a calendar email with a permission string, which a derived
 * property maps to an enum.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Folder.Objects;

[ExcludeFromCodeCoverage]
internal class OpenCalendar
{
    [JsonPropertyName("open_calendar")]
    public List<OpenedCalendar> OpenedCalendars { get; set; }
        = new List<OpenedCalendar>();
}

[ExcludeFromCodeCoverage]
internal class OpenedCalendar
{
    /// <summary>
    /// The calendar_email key fills OwnerEmail.
    /// </summary>
    [JsonPropertyName("calendar_email")]
    public string OwnerEmail { get; set; } = string.Empty;
    [JsonPropertyName("permissions")]
    public string? Permission { get; set; }
    public CalendarPermission? PermissionValue 
    { 
        get
        {
            // Returns null rather than a default member for a missing or unrecognized permission,
            // so callers must handle its absence. The match is exact, so "editor" gives Editor but
            // "Editor" gives null.
            return Permission switch
            {
                "availability_only" => CalendarPermission.AvailabilityOnly,
                "limited_details" => CalendarPermission.LimitedDetails,
                "full_details" => CalendarPermission.FullDetails,
                "author" => CalendarPermission.Author,
                "editor" => CalendarPermission.Editor,
                _ => null
            };
        }
    }
}

[ExcludeFromCodeCoverage]
internal class OpenCalendarDeleteRequest
{
    [JsonPropertyName("email")]
    public List<string> Email { get; set; } 
        = new List<string>();
}
