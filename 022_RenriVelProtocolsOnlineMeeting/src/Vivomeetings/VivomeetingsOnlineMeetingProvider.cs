/*
 * Connects calendar events to a remote conferencing API over JSON. It creates meetings for an
 * event or on demand, cancels them, and looks up the signed-in host's name. Each network operation
 * first calls SetHttpClientAuthentication on the shared httpClient and stops if that fails. Both
 * create paths post a Conference body to conference/create. On a 401 they clear saved credentials,
 * re-authenticate with a token refresh and call themselves again. For event-bound meetings, the
 * meeting id, room URL and configuration UID are written onto the EventItem, and cancellation
 * later reads the id and clears all three.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.HtmlConversion;
using RenriVel.Protocols.Common;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Storage.Application.Event;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using RecurringItemType = RenriVel.Schedule.Recurrence.RecurringItemType;
using RecurrenceFrequency = RenriVel.Schedule.Recurrence.RecurrenceFrequency;
using Resources = RenriVel.Protocols.OnlineMeeting.Resources;

namespace RenriVel.Protocols.OnlineMeeting.Vivomeetings;

public class VivomeetingsOnlineMeetingProvider : OnlineMeetingProviderBase
{
	/// <summary>
	/// Returns None no matter what the configuration holds.
	/// </summary>
	public override OnlineMeetingProperties OnlineMeetingProperties => OnlineMeetingProperties.None;

	public VivomeetingsOnlineMeetingProvider(IInteractionController interactionController, VivomeetingsAccountConfiguration configuration) : base(interactionController, configuration)
	{
		// Every call exchanges JSON. The base address set below ends in a slash, so relative paths
		// such as conference/create are appended to it instead of replacing its last segment.
		httpClient.DefaultRequestHeaders.Accept.Add(new("application/json"));

		// set Vivomeetings address
		httpClient.BaseAddress = new("https://app.portal.vivomeetings.com/enterprise_api/");
	}

	/// <summary>
	/// Cancels the meeting whose id is stored on the event, then detaches the meeting from the
	/// event.
	/// </summary>
	public override async Task DeleteOnlineMeetingAsync(EventItem scheduleItem, CancellationToken cancellationToken)
	{
		if (!SetHttpClientAuthentication(cancellationToken))
		{
			return;
		}

		try
		{
			var cancelData = new CancelConference
			{
				ConferenceId = (int?)scheduleItem.OnlineMeetingId
			};

			using var content = JsonContent.Create(cancelData, VivomeetingsJsonSourceGenerationContext.Default.CancelConference);

			// The response status is not checked, so the three fields below are cleared after any
			// completed post. If the post throws, the empty catch swallows the exception and the
			// fields keep their values.
			using var cancelResponse = await httpClient.PostAsync("conference/cancel", content, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

			scheduleItem.OnlineMeetingId = null;
			scheduleItem.OnlineMeetingConfigurationUid = null;
			scheduleItem.OnlineMeetingUri = null;
		}
		catch
		{
		}
	}

	/// <summary>
	/// Delegates to ScheduleOnlineMeetingAsync, so requested and direct scheduling behave the same.
	/// </summary>
	public override async Task<OnlineMeetingInfo> ScheduledOnlineMeetingRequestedAsync(EventItem scheduleItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
	{
		return await ScheduleOnlineMeetingAsync(scheduleItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
	}

	/// <summary>
	/// Creates a meeting that is not tied to an event, starting now in UTC and lasting 30 minutes
	/// with an empty agenda. Failures come back as an OnlineMeetingInfo built from a message rather
	/// than as exceptions.
	/// </summary>
	public override async Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
	{
		if (!SetHttpClientAuthentication(cancellationToken))
		{
			return new(Resources.Base.AuthenticationFailedError);
		}

		var meetingRequest = new Conference
		{
			Subject = Resources.Base.MSTeamsInstantMeeting,
			Agenda = string.Empty,
			Start = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
			TimeZone = "UTC",
			Duration = 30
		};

		using var content = JsonContent.Create(meetingRequest, VivomeetingsJsonSourceGenerationContext.Default.Conference);

		try
		{
			using var meetingResponse = await httpClient.PostAsync("conference/create", content, cancellationToken).ConfigureAwait(false);

			// After the token refresh, the method runs again from the start and builds a new
			// request.
			if (meetingResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
			{
				ClearSavedCredentials();

				if (!SetHttpClientAuthentication(cancellationToken, refreshToken: true))
				{
					return new("Auth Error");
				}
				return await ScheduleInstantMeetingAsync(cancellationToken).ConfigureAwait(false);
			}

			if (!meetingResponse.IsSuccessStatusCode)
			{
				var errorMessage = await meetingResponse.Content.ReadFromJsonAsync(VivomeetingsJsonSourceGenerationContext.Default.ErrorMessage, cancellationToken).ConfigureAwait(false);
				// Falls back to the text "Error" when the body has no error or cannot be parsed
				// into one.
				return new(string.Join(' ', errorMessage?.Error ?? "Error"));
			}

			var createdMeeting = await meetingResponse.Content.ReadFromJsonAsync(VivomeetingsJsonSourceGenerationContext.Default.Conference, cancellationToken).ConfigureAwait(false);

			if (createdMeeting == null)
			{
				return new("createdMeeting null");
			}

			if (createdMeeting.RoomUrl == null)
			{
				return new("createdMeeting.RoomUrl null");
			}

			// Success returns the room URL as a Uri, which is turned into the OnlineMeetingInfo
			// result.
			return new Uri(createdMeeting.RoomUrl);
		}
		catch (HttpRequestException hre)
		{
			return new(hre.Message);
		}
		catch (HttpResponseException hre)
		{
			return new(hre.Message);
		}
	}

	public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
	{
		if (!SetHttpClientAuthentication(cancellationToken))
		{
			return new(Resources.Base.AuthenticationFailedError);
		}

		// Only recurring events that have a non-daily recurrence are rejected. Single events and
		// recurring events with a null Recurrence go through.
		if (eventItem.Type == RecurringItemType.Recurring && eventItem.Recurrence != null && eventItem.Recurrence is not { Frequency: RecurrenceFrequency.Daily })
		{
			return new(Resources.Base.RecurrenceUnsupported);
		}

		// The service gets a plain-text agenda, so the event's HTML description is stripped first.
		var plainDescription = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(eventItem.Description);

		// Duration is rounded up to whole minutes. For example, 09:00 to 09:40:30 is 40.5 minutes,
		// which becomes 41.
		var meetingRequest = new Conference
		{
			Subject = eventItem.Summary,
			Agenda = plainDescription,
			Start = eventItem.StartUtc.ToString("yyyy-MM-dd HH:mm:ss"),
			TimeZone = "UTC",
			Duration = (int)Math.Ceiling((eventItem.End - eventItem.Start).TotalMinutes)
		};

		using var content = JsonContent.Create(meetingRequest, VivomeetingsJsonSourceGenerationContext.Default.Conference);

		try
		{
			using var meetingResponse = await httpClient.PostAsync("conference/create", content, cancellationToken).ConfigureAwait(false);

			if (meetingResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
			{
				ClearSavedCredentials();

				if (!SetHttpClientAuthentication(cancellationToken, refreshToken: true))
				{
					return new("Auth Error");
				}
				return await ScheduleOnlineMeetingAsync(eventItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
			}

			if (!meetingResponse.IsSuccessStatusCode)
			{
				var errorMessage = await meetingResponse.Content.ReadFromJsonAsync(VivomeetingsJsonSourceGenerationContext.Default.ErrorMessage, cancellationToken).ConfigureAwait(false);
				return new(string.Join(' ', errorMessage?.Error ?? "Error"));
			}

			var createdMeeting = await meetingResponse.Content.ReadFromJsonAsync(VivomeetingsJsonSourceGenerationContext.Default.Conference, cancellationToken).ConfigureAwait(false);

			if (createdMeeting == null)
			{
				return new("createdMeeting null");
			}

			if (createdMeeting.RoomUrl == null)
			{
				return new("createdMeeting.RoomUrl null");
			}

			// These values are stored only after the response holds a room URL, so a failed create
			// leaves the event untouched.
			eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
			eventItem.OnlineMeetingId = createdMeeting.ConferenceId;
			eventItem.OnlineMeetingUri = new(createdMeeting.RoomUrl);

			return eventItem.OnlineMeetingUri;
		}
		catch (HttpRequestException hre)
		{
			return new(hre.Message);
		}
		catch (HttpResponseException hre)
		{
			return new(hre.Message);
		}
	}

	/// <summary>
	/// Posts to host/fetch with no body. On a 200 reply, it replaces Credentials with a copy whose
	/// Username is the host's name followed by the email in parentheses. Any other status, a null
	/// body or a request exception leaves Credentials unchanged.
	/// </summary>
	protected override async Task GetUsernameAsync(CancellationToken cancellationToken)
	{
		if (!SetHttpClientAuthentication(cancellationToken))
		{
			return;
		}
		try
		{
			using var response = await httpClient.PostAsync("host/fetch", null, cancellationToken).ConfigureAwait(false);

			if (response.StatusCode == System.Net.HttpStatusCode.OK)
			{
				var tokenResponse = await response.Content.ReadFromJsonAsync(VivomeetingsJsonSourceGenerationContext.Default.Host, cancellationToken).ConfigureAwait(false);

				if (tokenResponse == null)
				{
					return;
				}

				baseConfiguration.Credentials = baseConfiguration.Credentials with
				{
					Username = $"{tokenResponse.Name} ({tokenResponse.Email})"
				};
			}
		}
		catch (HttpRequestException)
		{
		}
	}
}
