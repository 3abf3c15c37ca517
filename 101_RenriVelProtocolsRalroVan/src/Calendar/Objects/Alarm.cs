/*
 * JSON models for an appointment's reminder: an Alarm pairs a TriggerInfo, which gives the offset
 * as a duration type and an amount, with an optional action, and both enums are read and written
 * as their member names through string enum converters.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Calendar.Objects;

/// <summary>
/// api model
/// </summary>
internal class Alarm
{
    [JsonPropertyName("trigger_info")]
    public TriggerInfo TriggerInfo { get; set; } = new TriggerInfo();

    public AlarmAction? Action { get; set; }
}

/// <summary>
/// api model
/// </summary>
internal class TriggerInfo
{
    /// <summary>
    /// Accepts the value either as a JSON number or as a quoted numeric string.
    /// </summary>
    [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
    [JsonPropertyName("negative_duration")]
    public int? NegativeDuration { get; set; }

    /// <summary>
    /// textual for: week, day, hour, minute, second
    /// </summary>
    [JsonPropertyName("duration_type")]
    public DurationType? DurationType { get; set; }

    [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
    [JsonPropertyName("duration_time")]
    public int? DurationTime { get; set; }
}

[JsonConverter(typeof(JsonStringEnumConverter<AlarmAction>))]
public enum AlarmAction
{
    DISPLAY,
    EMAIL,
    AUDIO,
    PROCEDURE
}

[JsonConverter(typeof(JsonStringEnumConverter<DurationType>))]
public enum DurationType
{
    WEEK,
    DAY,
    HOUR,
    MINUTE,
    SECOND
}
