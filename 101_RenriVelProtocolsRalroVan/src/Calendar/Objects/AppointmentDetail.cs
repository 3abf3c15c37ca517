/*
 * JSON models for a full appointment as the calendar API returns it. AppointmentDetail carries
 * identity (invite id, revision, component number, uid, sequence), timing, recurrence, people,
 * attachments and an alarm. Start and end come as AppointmentDateTimeWithTimeZone, and all-day
 * bounds arrive as plain strings in AllDayInfo. Millisecond epoch values are also exposed as UTC
 * DateTime through computed properties, which are worked out again on each read.
 */
using System.Text.Json.Serialization;
using RenriVel.VObject.CalendarProperties;

namespace RenriVel.Protocols.RalroVan.Calendar.Objects;

internal class AppointmentDetail
{
    public int? Id { get; set; }

    /// <summary>
    /// Reads comp_num whether it arrives as a number or as a quoted string.
    /// </summary>
    [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
    [JsonPropertyName("comp_num")]
    public int? ComponentNumber { get; set; }

    [JsonPropertyName("invite_id")]
    public string InviteId { get; set; } = string.Empty;

    [JsonPropertyName("rev_id")]
    public string RevisionId { get; set; } = string.Empty;

    [JsonPropertyName("time")] 
    public long Created { get; set; }

    /// <summary>
    /// Treats Created as Unix milliseconds: 0 gives the epoch itself and 86400000 gives one day
    /// after it, both with DateTimeKind Utc.
    /// </summary>
    public DateTime CreatedDateTime => DateTimeOffset.FromUnixTimeMilliseconds(Created).UtcDateTime;

    [JsonPropertyName("all_day")]
    public int AllDay { get; set; }

    [JsonPropertyName("recur_start_time")]
    public long? RecurrenceStart { get; set; }

    [JsonPropertyName("recur")]
    public Recur? Recurrence { get; set; }

    [JsonPropertyName("exception")]
    public bool Exception { get; set; }

    [JsonPropertyName("except_id_date")]
    public string? RecurrenceId { get; set; }

    [JsonPropertyName("except_id_timezone")]
    public string? RecurrenceTimeZone { get; set; }

    [JsonPropertyName("start_datetime")]
    public AppointmentDateTimeWithTimeZone StartDateTime { get; set; } = new AppointmentDateTimeWithTimeZone();

    [JsonPropertyName("end_datetime")]
    public AppointmentDateTimeWithTimeZone EndDateTime { get; set; } = new AppointmentDateTimeWithTimeZone();

    [JsonPropertyName("folder_id")]
    public int FolderId { get; set; }

    [JsonPropertyName("all_day_info")]
    public AllDayInfo AllDayInfo { get; set; } = new AllDayInfo();

    public string Subject { get; set; } = string.Empty;

    [JsonPropertyName("content")]
    public string Description { get; set; } = string.Empty;

    public string Location { get; set; } = string.Empty;

    /// <summary>
    /// Defaults to PUB when the payload has no class value.
    /// </summary>
    public string Class { get; set; } = "PUB";

    [JsonPropertyName("availability_status")]
    public string Availability { get; set; } = string.Empty;

    [JsonPropertyName("organizer_name")]
    public string OrganizerName { get; set; } = string.Empty;

    [JsonPropertyName("organizer_email")]
    public string OrganizerEmail { get; set; } = string.Empty;

    [JsonPropertyName("attendees")]
    public List<Attendee> Attendees { get; set; } = new List<Attendee>();

    public List<Attachment> Parts { get; set; } = new List<Attachment>();

    /// <summary>
    /// Each new instance gets a fresh random GUID, and a uid present in the JSON replaces it during
    /// deserialization.
    /// </summary>
    [JsonPropertyName("uid")]
    public string Uid { get; set; } = Guid.NewGuid().ToString();

    /// <summary>
    /// Skipped by the serializer, so this list is only filled and read by code.
    /// </summary>
    [JsonIgnore]
    public List<ExDate> Exceptions { get; set; } = new List<ExDate>();

    [JsonPropertyName("sequence")]
    public int Sequence { get; set; }

    [JsonPropertyName("alarm")]
    public Alarm Alarm { get; set; } = new Alarm();

    public string Status { get; set; } = string.Empty;
}

internal class AppointmentDateTimeWithTimeZone
{
    public string Date { get; set; } = string.Empty;

    [JsonPropertyName("time")]
    public long EpochTime { get; set; }

    /// <summary>
    /// Same millisecond-to-UTC conversion as CreatedDateTime; Date and TimeZone stay as the server
    /// sent them.
    /// </summary>
    public DateTime EpochTimeDateTime => DateTimeOffset.FromUnixTimeMilliseconds(EpochTime).UtcDateTime;

    [JsonPropertyName("timezone")]
    public string? TimeZone { get; set; }
}

internal class AllDayInfo
{
    [JsonPropertyName("start")]
    public string Start { get; set; } = string.Empty;

    [JsonPropertyName("end")]
    public string End { get; set; } = string.Empty;
}
