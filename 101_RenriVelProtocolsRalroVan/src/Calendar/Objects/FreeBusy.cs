/*
 * JSON model for one person's availability: lists of slots grouped by state (free, busy,
 * unavailable, tentative, no data), each slot bounded by millisecond epoch start and end times
 * that are also exposed as UTC DateTime.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Calendar.Objects;

internal class FreeBusy
{
    public string Email { get; set; } = string.Empty;

    [JsonPropertyName("free_slot")]
    public List<Slot> FreeSlot { get; set; } = new List<Slot>();

    [JsonPropertyName("busy_slot")]
    public List<Slot> BusySlot { get; set; } = new List<Slot>();

    [JsonPropertyName("unavailable_slot")]
    public List<Slot> UnavailableSlot { get; set; } = new List<Slot>();

    [JsonPropertyName("tentative_slot")]
    public List<Slot> TentativeSlots { get; set; } = new List<Slot>();

    [JsonPropertyName("nodata_slot")]
    public List<Slot> NodataSlot { get; set; } = new List<Slot>();
}

internal class Slot
{
    [JsonPropertyName("start_time")]
    public long StartTime { get; set; }

    /// <summary>
    /// Converts Unix milliseconds to UTC; 3600000 gives one hour past the epoch.
    /// </summary>
    public DateTime StartTimeDateTime => DateTimeOffset.FromUnixTimeMilliseconds(StartTime).UtcDateTime;

    [JsonPropertyName("end_time")]
    public long EndTime { get; set; }

    public DateTime EndTimeDateTime => DateTimeOffset.FromUnixTimeMilliseconds(EndTime).UtcDateTime;
}
