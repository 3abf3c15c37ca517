/*
 * Holds one member's share entry for a calendar as JSON. Permission carries the string sent on the
 * wire, and PermissionValue converts it to and from the CalendarPermission enum without being
 * serialized itself.
 */
using System;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Folder.Objects
{
    public class SharedCalendar
    {
        [JsonPropertyName("member")]
        public string Member { get; set; } = string.Empty;

        [JsonPropertyName("permission")]
        public string? Permission { get; set; }

        /// <summary>
        /// Excluded from JSON, so only the string form reaches the payload. Both the getter and
        /// setter go through Permission, so the two forms cannot disagree.
        /// </summary>
        [JsonIgnore]
        public CalendarPermission? PermissionValue
        {
            get
            {
                // Matching is exact and case-sensitive, so "Editor" or a null Permission falls to
                // the default and yields null instead of throwing.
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
                        // Assigning null or any enum value not listed above throws here and leaves
                        // Permission unchanged.
                        throw new ArgumentOutOfRangeException(nameof(value));
                }
            }
        }

        /// <summary>
        /// Serialized as a JSON number and starts at 0.
        /// </summary>
        [JsonPropertyName("send_email")]
        public int SendEmail { get; set; }
    }
}
