/*
 * Carries one member's requested permission change as JSON and uses the same string-to-enum
 * mapping as the shared entry. Instances are collected in the SharedCalendar list of
 * SharedCalendarsUpdate.
 */
using System;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Folder.Objects
{
    public class SharedCalendarUpdate
    {
        [JsonPropertyName("member")]
        public string Member { get; set; } = string.Empty;

        [JsonPropertyName("permission")]
        public string? Permission { get; set; }

        /// <summary>
        /// Not serialized. It reads and writes the Permission string, so setting PermissionValue to
        /// Author stores "author", and that string is what reaches the payload.
        /// </summary>
        [JsonIgnore]
        public CalendarPermission? PermissionValue
        {
            get
            {
                // Unknown strings, strings with different casing, and null all map to null instead
                // of failing.
                switch (Permission)
                {
                    case "availability_only":
                        return CalendarPermission.AvailabilityOnly;
                    case "limited_details":
                        return CalendarPermission.LimitedDetails;
                    case "full_details":
                        return CalendarPermission.FullDetails;
                    case "author":
                        return CalendarPermission.Author;
                    case "editor":
                        return CalendarPermission.Editor;
                    default:
                        return null;
                }
            }
            set
            {
                switch (value)
                {
                    case CalendarPermission.AvailabilityOnly:
                        Permission = "availability_only";
                        break;
                    case CalendarPermission.LimitedDetails:
                        Permission = "limited_details";
                        break;
                    case CalendarPermission.FullDetails:
                        Permission = "full_details";
                        break;
                    case CalendarPermission.Author:
                        Permission = "author";
                        break;
                    case CalendarPermission.Editor:
                        Permission = "editor";
                        break;
                    default:
                        // A null assignment also reaches this default and throws, which leaves
                        // Permission as it was.
                        throw new ArgumentOutOfRangeException(nameof(value));
                }
            }
        }

        /// <summary>
        /// Starts as true, so an update created without touching this property serializes
        /// send_email as true.
        /// </summary>
        [JsonPropertyName("send_email")]
        public bool SendEmail { get; set; } = true;
    }
}
