using RenriVel;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CalDav.OnlineMeeting.IceWarp.Objects;
/// <summary>
/// Reply to an authentication request; Token defaults to empty so a failed reply never leaves it
/// null.
/// </summary>
internal class AuthenticationResponse
{

	/// <summary>
	/// Indicates if the request has succeeded.
	/// </summary>
	public bool Ok { get; set; }

	/// <summary>
	/// The error message in case of failure.
	/// </summary>
	public string? Error { get; set; }

	/// <summary>
	/// Additional error details that might aid in debugging.
	/// </summary>
	public string? ErrorDetails { get; set; }

	/// <summary>
	/// Authentication token returned by the server.
	/// </summary>
	public string Token { get; set; } = string.Empty;

}

/// <summary>
/// Reply to a meet-now request; Conference is pre-created so MeetingUrl can be read without a null
/// check.
/// </summary>
internal class MeetNowResponse
{
	/// <summary>
	/// Indicates if the request has succeeded.
	/// </summary>
	public bool Ok { get; set; }

	public Conference Conference { get; set; } = new Conference();
}

internal class Conference
{
	/// <summary>
	/// The service sends the URL under a snake_case name, so it is mapped explicitly.
	/// </summary>
	[JsonPropertyName("meeting_url")]
	public string MeetingUrl { get; set; } = string.Empty;

}
