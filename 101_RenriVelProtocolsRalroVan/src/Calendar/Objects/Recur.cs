/*
 * JSON model of an appointment's recurrence rule: frequency and interval, an end given either as a
 * yyyyMMdd date or as a count, and optional custom lists of weekdays, month days, positions and
 * months. The frequency and weekday enums are read and written as their member names.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Calendar.Objects;

internal class Recur
{
    [JsonPropertyName("recurrence_freq")] 
    public Frequency Frequency { get; set; }

    [JsonPropertyName("recurrence_interval")]
    public int Interval { get; set; }

    [JsonPropertyName("recurrence_until_date")]
    public string? RecurrenceUntilDate { get; set; }
    /// <summary>
    /// Parsed anew on each read with the current culture; an eight-digit yyyyMMdd string gives
    /// midnight of that day with DateTimeKind Unspecified, and any other shape throws
    /// FormatException.
    /// </summary>
    public DateTime? Until => RecurrenceUntilDate == null ? null : DateTime.ParseExact(RecurrenceUntilDate, "yyyyMMdd", null);

    [JsonPropertyName("recurrence_count")]
    public int? RecurrenceCount { get; set; }

    [JsonPropertyName("custom")]
    public CustomRecurrence? CustomRecurrence { get; set; }
}

internal class CustomRecurrence
{
    [JsonPropertyName("recurrence_days")]
    public List<RecurrenceDay>? RecurrenceDays { get; set; }

    [JsonPropertyName("recurrence_by_month_day")]
    public List<int>? RecurrenceByMonthDay { get; set; }

    [JsonPropertyName("recurrence_pos_list")]
    public List<int>? RecurrencePosList { get; set; }

    [JsonPropertyName("recurrence_by_month")]
    public List<int>? RecurrenceByMonth { get; set; }
}

[JsonConverter(typeof(JsonStringEnumConverter<Frequency>))]
internal enum Frequency
{
    DAY,
    WEEK,
    MONTH,
    YEAR
}

[JsonConverter(typeof(JsonStringEnumConverter<RecurrenceDay>))]
internal enum RecurrenceDay
{
    SU,
    MO,
    TU,
    WE,
    TH,
    FR,
    SA
}
