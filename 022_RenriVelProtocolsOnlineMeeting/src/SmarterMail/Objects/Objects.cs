using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.SmarterMail;

// The request and response bodies of the SmarterMail team workspace plugin API (create, delete) the provider
// calls, and their source-generated JSON context. Every request carries the user's mail sign-in.

/// <summary>Body of create: a meeting with its schedule (left out for recurring events) and options.</summary>
internal class MeetingRequest
{
    public string? AuthUsername { get; set; }

    public string? AuthPassword { get; set; }

    /// <summary>The protocol the mail sign-in belongs to, "IMAP" or "EWS".</summary>
    public string? AuthProtocol { get; set; }

    public string? Title { get; set; }

    public string? Description { get; set; }

    public DateTime? ScheduledStart { get; set; }

    public string? StartTzId { get; set; }

    public DateTime? ScheduledEnd { get; set; }

    public string? EndTzId { get; set; }

    public bool? AttendeesCanStart { get; set; }

    public string? Password { get; set; }
}

/// <summary>Body of delete.</summary>
internal class DeleteMeetingRequest
{
    public string? AuthUsername { get; set; }

    public string? AuthPassword { get; set; }

    public string? AuthProtocol { get; set; }

    public string? FullId { get; set; }
}

/// <summary>The answer to create: the meeting's ids, or Success false with the server's message.</summary>
internal class MeetingResponse
{
    public bool Success { get; set; }

    public string? Message { get; set; }

    public int Id { get; set; }

    public string? FullId { get; set; }
}

/// <summary>The body of a refused request.</summary>
internal class ErrorMessage
{
    public string? Message { get; set; }
}

// Named apart from 064's SmarterMailJsonSourceGenerationContext: the JSON source generator needs distinct names;
// the providers reach it under that name through a using alias.
[JsonSourceGenerationOptions(DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase, PropertyNameCaseInsensitive = true)]
[JsonSerializable(typeof(MeetingRequest))]
[JsonSerializable(typeof(DeleteMeetingRequest))]
[JsonSerializable(typeof(MeetingResponse))]
[JsonSerializable(typeof(ErrorMessage))]
internal partial class SmarterMailMeetingJsonSourceGenerationContext : JsonSerializerContext;
