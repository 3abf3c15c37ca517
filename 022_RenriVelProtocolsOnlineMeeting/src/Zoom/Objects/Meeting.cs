// The Zoom REST API (v2) bodies the Zoom provider sends and reads, which the first commit names but does not
// declare beside MeetingType and RecurrenceType (Objects.cs): a meeting with its recurrence and settings
// (invitees, personal meeting ID, dial-in numbers), the signed-in user, and the error body; with the API's
// snake_case names. Recording and waiting room are meeting settings in the API, so the meeting's properties
// for them write into Settings.
using System.Text.Json.Serialization;

#nullable disable

namespace RenriVel.Protocols.OnlineMeeting.Zoom.Objects;

internal class Meeting
{
	[JsonPropertyName("id")]
	public long? Id { get; set; }

	[JsonPropertyName("type")]
	public MeetingType Type { get; set; }

	[JsonPropertyName("topic")]
	public string Topic { get; set; }

	[JsonPropertyName("start_time")]
	public DateTime? StartTime { get; set; }

	[JsonPropertyName("duration")]
	public int? Duration { get; set; }

	[JsonPropertyName("agenda")]
	public string Agenda { get; set; }

	[JsonPropertyName("password")]
	public string Password { get; set; }

	[JsonPropertyName("recurrence")]
	public Recurrence Recurrence { get; set; }

	[JsonPropertyName("settings")]
	public MeetingSettings Settings { get; set; }

	[JsonPropertyName("join_url")]
	public string JoinUrl { get; set; }

	[JsonPropertyName("pmi")]
	public string Pmi { get; set; }

	[JsonPropertyName("pstn_password")]
	public string PSTNPassword { get; set; }

	[JsonPropertyName("h323_password")]
	public string H323Password { get; set; }

	/// <summary>"local", "cloud" or "none"; kept in Settings.</summary>
	[JsonIgnore]
	public string AutoRecording
	{
		get => Settings?.AutoRecording;
		set => (Settings ??= new MeetingSettings()).AutoRecording = value;
	}

	/// <summary>Kept in Settings.</summary>
	[JsonIgnore]
	public bool WaitingRoom
	{
		get => Settings?.WaitingRoom ?? false;
		set => (Settings ??= new MeetingSettings()).WaitingRoom = value;
	}
}

internal class Recurrence
{
	[JsonPropertyName("type")]
	public RecurrenceType Type { get; set; }

	[JsonPropertyName("repeat_interval")]
	public int RepeatInterval { get; set; }

	/// <summary>Days of the week, 1 (Sunday) to 7, comma separated.</summary>
	[JsonPropertyName("weekly_days")]
	public string WeeklyDays { get; set; }

	[JsonPropertyName("monthly_day")]
	public int? MonthlyDay { get; set; }

	/// <summary>-1 (last week) or 1 to 4.</summary>
	[JsonPropertyName("monthly_week")]
	public int? MonthlyWeek { get; set; }

	/// <summary>1 (Sunday) to 7.</summary>
	[JsonPropertyName("monthly_week_day")]
	public int? MonthlyWeekDay { get; set; }

	[JsonPropertyName("end_times")]
	public int? EndTimes { get; set; }

	[JsonPropertyName("end_date_time")]
	public DateTime? EndDateTime { get; set; }
}

internal class MeetingSettings
{
	[JsonPropertyName("meeting_invitees")]
	public MeetingInvitee[] MeetingInvitees { get; set; }

	[JsonPropertyName("use_pmi")]
	public bool? UsePmi { get; set; }

	[JsonPropertyName("auto_recording")]
	public string AutoRecording { get; set; }

	[JsonPropertyName("waiting_room")]
	public bool WaitingRoom { get; set; }

	[JsonPropertyName("global_dial_in_numbers")]
	public GlobalDialInNumber[] GlobalDialInNumbers { get; set; }
}

internal class MeetingInvitee
{
	[JsonPropertyName("email")]
	public string Email { get; set; }
}

internal class GlobalDialInNumber
{
	[JsonPropertyName("country_name")]
	public string CountryName { get; set; }

	[JsonPropertyName("number")]
	public string Number { get; set; }

	/// <summary>"toll" or "tollfree".</summary>
	[JsonPropertyName("type")]
	public string Type { get; set; }
}

internal class User
{
	[JsonPropertyName("first_name")]
	public string FirstName { get; set; }

	[JsonPropertyName("last_name")]
	public string LastName { get; set; }

	[JsonPropertyName("email")]
	public string Email { get; set; }
}

internal class ErrorMessage
{
	[JsonPropertyName("code")]
	public int Code { get; set; }

	[JsonPropertyName("message")]
	public string Message { get; set; }
}

[JsonSerializable(typeof(Meeting))]
[JsonSerializable(typeof(User))]
[JsonSerializable(typeof(ErrorMessage))]
[JsonSourceGenerationOptions(DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull)]
internal partial class ZoomJsonSourceGenerationContext : JsonSerializerContext
{
}
