/*
 * Immutable records that map an email analysis result to snake_case JSON names. The result holds
 * one event detection, one task detection and a list of suggestions.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService;

/// <summary>
/// Each detection carries its own overall confidence and its own cold-email verdict. Dates, the
/// online-meeting flag, the description and attendees are nullable, and attendees default to null
/// when the positional constructor omits them.
/// </summary>
public sealed record EventDetection(
    [property: JsonPropertyName("confidence")] DetectionConfidence Confidence,
    [property: JsonPropertyName("is_cold_email")] bool IsColdEmail,
    [property: JsonPropertyName("cold_email_confidence")] ColdEmailConfidence ColdEmailConfidence,
    [property: JsonPropertyName("name")] string Name,
    [property: JsonPropertyName("start_date")] DateTime? StartDate,
    [property: JsonPropertyName("end_date")] DateTime? EndDate,
    [property: JsonPropertyName("location")] string Location,
    [property: JsonPropertyName("is_online_meeting")] bool? IsOnlineMeeting,
    [property: JsonPropertyName("description")] string? Description,
    [property: JsonPropertyName("attendees")] DetectedAttendee[]? Attendees = null
);

/// <summary>
/// Unlike an event, a task has no location or attendee list, and its description is non-nullable.
/// </summary>
public sealed record TaskDetection(
    [property: JsonPropertyName("confidence")] DetectionConfidence Confidence,
    [property: JsonPropertyName("is_cold_email")] bool IsColdEmail,
    [property: JsonPropertyName("cold_email_confidence")] ColdEmailConfidence ColdEmailConfidence,
    [property: JsonPropertyName("name")] string Name,
    [property: JsonPropertyName("start_date")] DateTime? StartDate,
    [property: JsonPropertyName("due_date")] DateTime? DueDate,
    [property: JsonPropertyName("description")] string Description
);

/// <summary>
/// The two detection records and the suggestions array are non-nullable in the record signature.
/// </summary>
public sealed record AnalyzeEmailResponse(
    [property: JsonPropertyName("event_detection")] EventDetection EventDetection,
    [property: JsonPropertyName("task_detection")] TaskDetection TaskDetection,
    [property: JsonPropertyName("suggestions")] string[] Suggestions
);
