// The Webex Meetings REST API bodies the Webex provider sends and reads, which the first commit names but does
// not declare: a meeting (title, times, agenda, recurrence rule, options, invitees, link), the signed-in
// person (people/me) and the error body; with the API's camelCase names.
using System.Text.Json.Serialization;

#nullable disable

namespace RenriVel.Protocols.OnlineMeeting.Webex.Objects
{
	internal class Meeting
	{
		[JsonPropertyName("id")]
		public string Id { get; set; }

		[JsonPropertyName("meetingNumber")]
		public string MeetingNumber { get; set; }

		[JsonPropertyName("title")]
		public string Title { get; set; }

		[JsonPropertyName("agenda")]
		public string Agenda { get; set; }

		[JsonPropertyName("password")]
		public string Password { get; set; }

		[JsonPropertyName("start")]
		public DateTime Start { get; set; }

		[JsonPropertyName("end")]
		public DateTime End { get; set; }

		/// <summary>An iCalendar RRULE.</summary>
		[JsonPropertyName("recurrence")]
		public string Recurrence { get; set; }

		[JsonPropertyName("enabledAutoRecordMeeting")]
		public bool EnabledAutoRecordMeeting { get; set; }

		[JsonPropertyName("enabledJoinBeforeHost")]
		public bool EnabledJoinBeforeHost { get; set; }

		[JsonPropertyName("sendEmail")]
		public bool SendEmail { get; set; }

		[JsonPropertyName("invitees")]
		public MeetingInvitee[] Invitees { get; set; }

		[JsonPropertyName("webLink")]
		public string WebLink { get; set; }
	}

	internal class MeetingInvitee
	{
		[JsonPropertyName("email")]
		public string Email { get; set; }

		[JsonPropertyName("displayName")]
		public string DisplayName { get; set; }
	}

	internal class User
	{
		[JsonPropertyName("firstName")]
		public string FirstName { get; set; }

		[JsonPropertyName("lastName")]
		public string LastName { get; set; }

		[JsonPropertyName("emails")]
		public string[] Emails { get; set; }
	}

	internal class Error
	{
		[JsonPropertyName("message")]
		public string Message { get; set; }

		[JsonPropertyName("errors")]
		public ErrorDetail[] Errors { get; set; }
	}

	internal class ErrorDetail
	{
		[JsonPropertyName("description")]
		public string Description { get; set; }
	}

	[JsonSerializable(typeof(Meeting))]
	[JsonSerializable(typeof(User))]
	[JsonSerializable(typeof(Error))]
	[JsonSourceGenerationOptions(DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull)]
	internal partial class WebexJsonSourceGenerationContext : JsonSerializerContext
	{
	}
}
