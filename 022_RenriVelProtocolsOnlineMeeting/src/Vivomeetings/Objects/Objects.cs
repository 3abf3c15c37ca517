using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.Vivomeetings;

// The request and response bodies of the vivomeetings enterprise API (conference/create, conference/cancel,
// host/fetch) the provider calls, and their source-generated JSON context.

/// <summary>A conference as sent to conference/create and as answered, with its id and room link.</summary>
internal class Conference
{
    public int? ConferenceId { get; set; }

    public string? Subject { get; set; }

    public string? Agenda { get; set; }

    /// <summary>The start as "yyyy-MM-dd HH:mm:ss" in the time zone named by TimeZone.</summary>
    public string? Start { get; set; }

    public string? TimeZone { get; set; }

    /// <summary>Minutes.</summary>
    public int? Duration { get; set; }

    public string? RoomUrl { get; set; }
}

/// <summary>Body of conference/cancel.</summary>
internal class CancelConference
{
    public int? ConferenceId { get; set; }
}

/// <summary>The signed-in host, as host/fetch answers.</summary>
internal class Host
{
    public string? Name { get; set; }

    public string? Email { get; set; }
}

/// <summary>The body of a refused request.</summary>
internal class ErrorMessage
{
    public string? Error { get; set; }
}

[JsonSourceGenerationOptions(DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, PropertyNamingPolicy = JsonKnownNamingPolicy.SnakeCaseLower, PropertyNameCaseInsensitive = true)]
[JsonSerializable(typeof(Conference))]
[JsonSerializable(typeof(CancelConference))]
[JsonSerializable(typeof(Host))]
[JsonSerializable(typeof(ErrorMessage))]
internal partial class VivomeetingsJsonSourceGenerationContext : JsonSerializerContext;
