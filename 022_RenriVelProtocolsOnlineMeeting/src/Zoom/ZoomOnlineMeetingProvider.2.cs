/*
 * Creates and deletes Zoom meetings for calendar events through the Zoom REST API, and reads the
 * signed-in user's name. Each public call first sets authentication on the shared httpClient
 * through SetHttpClientAuthentication. Scheduling builds a Meeting object from the event,
 * including its recurrence, invitees and requested properties, and posts it to users/me/meetings.
 * It then writes the returned id and join URI back into the event. A 401 response clears the saved
 * credentials, forces a token refresh and repeats the whole call; that stored id is what the
 * delete call later uses.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Authentication;
using RenriVel.HtmlConversion;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.OnlineMeeting.Resources;
using RenriVel.Protocols.OnlineMeeting.Zoom.Objects;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Schedule;

namespace RenriVel.Protocols.OnlineMeeting.Zoom;

/// <summary>
/// The three advertised properties are the ones ScheduleOnlineMeetingAsync reads from the options
/// flags; other flags are ignored there.
/// </summary>
public class ZoomOnlineMeetingProvider : OnlineMeetingProviderBase
{
	/// <inheritdoc />
	public override OnlineMeetingProperties OnlineMeetingProperties => OnlineMeetingProperties.Recording |
		OnlineMeetingProperties.Lobby | OnlineMeetingProperties.SetPassword;

	/// <summary>
	/// Initializes a new instance of the <see cref="ZoomOnlineMeetingProvider"/>.
	/// </summary>
	/// <param name="interactionController">An interaction controller implementation.</param>
	/// <param name="configuration">A <see cref="ZoomAccountConfiguration"/> object.</param>
	public ZoomOnlineMeetingProvider(IInteractionController interactionController, ZoomAccountConfiguration configuration) : base(interactionController, configuration)
	{
		httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
		// The trailing slash matters: relative paths such as "users/me/meetings" resolve under v2,
		// whereas without it the "v2" segment would be replaced.
		httpClient.BaseAddress = new Uri("https://api.zoom.us/v2/");
	}

	/// <inheritdoc />
	public override async Task<OnlineMeetingInfo> ScheduledOnlineMeetingRequestedAsync(EventItem scheduleObject, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
	{
		return await ScheduleOnlineMeetingAsync(scheduleObject, onlineMeetingOptions, cancellationToken)
			.ConfigureAwait(false);
	}

	/// <inheritdoc />
	public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem scheduleItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
	{
		// On authentication failure an error result is returned before any request is sent.
		if (!SetHttpClientAuthentication(cancellationToken))
		{
			return new OnlineMeetingInfo(Base.AuthenticationFailedError);
		}

		// The agenda is cut to at most 2000 characters, and Math.Min keeps the slice in range for
		// shorter text: 3500 characters give the first 2000, and 120 give all 120. Duration is
		// truncated to whole minutes, so 90.5 minutes becomes 90.
		string descriptionPlain = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(scheduleItem.Description, false);
		var meeting = new Meeting
		{
			Type = MeetingType.ScheduledMeeting,
			Topic = scheduleItem.Summary,
			StartTime = scheduleItem.StartUtc,
			Duration = (int)scheduleItem.Duration.TotalMinutes,
			Agenda = descriptionPlain[..Math.Min(descriptionPlain.Length, 2000)]
		};

		// Only recurring items with a real frequency take this path; everything else stays a
		// single ScheduledMeeting.
		if (scheduleItem.Type == RenriVel.Schedule.Recurrence.RecurringItemType.Recurring
			&& scheduleItem.Recurrence.Frequency != RenriVel.Schedule.Recurrence.RecurrenceFrequency.NoRecurrence)
		{
			var recurrenceRule = scheduleItem.Recurrence;

			// Only daily, weekly and monthly rules are mapped; any other frequency returns an
			// error before any request is made.
			if (recurrenceRule.Frequency != RenriVel.Schedule.Recurrence.RecurrenceFrequency.Daily &&
				recurrenceRule.Frequency != RenriVel.Schedule.Recurrence.RecurrenceFrequency.Monthly &&
				recurrenceRule.Frequency != RenriVel.Schedule.Recurrence.RecurrenceFrequency.Weekly)
			{
				return new OnlineMeetingInfo(Base.ZoomRecurrenceUnsupported);
			}

			// DateTime.MinValue means no end date, so a rule with neither an end date nor a
			// positive count is rejected.
			if (recurrenceRule.Until == DateTime.MinValue && recurrenceRule.Count == 0)
			{
				return new OnlineMeetingInfo(Base.ZoomRecurrenceEndDateOrCount);
			}

			meeting.Type = MeetingType.RecurringMeetingWithFixedTime;

			// Count 0 becomes a null EndTimes and an unset Until becomes a null EndDateTime. When
			// both are present, both are sent.
			meeting.Recurrence = new Recurrence
			{
				Type = recurrenceRule.Frequency switch
				{
					RenriVel.Schedule.Recurrence.RecurrenceFrequency.Daily => RecurrenceType.Daily,
					RenriVel.Schedule.Recurrence.RecurrenceFrequency.Weekly => RecurrenceType.Weekly,
					RenriVel.Schedule.Recurrence.RecurrenceFrequency.Monthly => RecurrenceType.Monthly,
					_ => throw new ArgumentOutOfRangeException(nameof(scheduleItem)),
				},
				EndTimes = recurrenceRule.Count > 0 ? recurrenceRule.Count : null,
				EndDateTime = recurrenceRule.Until != DateTime.MinValue ? recurrenceRule.Until : null,
				RepeatInterval = recurrenceRule.Interval
			};

			if (recurrenceRule.Frequency == RenriVel.Schedule.Recurrence.RecurrenceFrequency.Weekly)
			{
				if (recurrenceRule.ByDay.Any())
				{
					// Each weekday enum value is shifted up by one and the values are
					// comma-joined, so enum values 0 and 2 give "1,3". Without ByDay entries,
					// WeeklyDays stays unset.
					meeting.Recurrence.WeeklyDays = string.Join(",", recurrenceRule.ByDay.Select(
						w => ((int)w.Day + 1)));
				}
			}
			else if (recurrenceRule.Frequency == RenriVel.Schedule.Recurrence.RecurrenceFrequency.Monthly)
			{
				// A day of month takes precedence over ByDay, and only the first entry of either
				// list is used; the rest are ignored.
				if (recurrenceRule.ByMonthDay.Any())
					meeting.Recurrence.MonthlyDay = recurrenceRule.ByMonthDay.First();
				else if (recurrenceRule.ByDay.Any())
				{
					var WeekDayNum = recurrenceRule.ByDay.First();
					meeting.Recurrence.MonthlyWeek = WeekDayNum.OrderWeek;
					// The first ByDay entry supplies the week order and the weekday, the weekday
					// shifted by one as in the weekly case.
					meeting.Recurrence.MonthlyWeekDay = (int)WeekDayNum.Day + 1;
				}
			}
		}

		if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.Recording))
			meeting.AutoRecording = "local";
		if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.Lobby))
			meeting.WaitingRoom = true;
		// A password is sent only when the flag is set and the requested text is not blank.
		if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.SetPassword) && !string.IsNullOrWhiteSpace(onlineMeetingOptions.RequestedPassword))
			meeting.Password = onlineMeetingOptions.RequestedPassword;

		var meetingInvitees = CreateMeetingInvitees(scheduleItem);
		// Settings is created only when there are invitees to attach, so an event without mailto
		// attendees sends no settings block.
		if (meetingInvitees != null && meetingInvitees.Length > 0)
		{
			meeting.Settings ??= new MeetingSettings();
			meeting.Settings.MeetingInvitees = meetingInvitees;
		}

		using var data = JsonContent.Create(meeting, ZoomJsonSourceGenerationContext.Default.Meeting);

		try
		{
			using var meetingResponse = await httpClient.PostAsync("users/me/meetings", data, cancellationToken)
				.ConfigureAwait(false);

			// On 401 the method calls itself after a refreshed login, rebuilding and resending the
			// whole request.
			if (meetingResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
			{
				ClearSavedCredentials();

				if (!SetHttpClientAuthentication(cancellationToken, refreshToken: true))
					return new OnlineMeetingInfo("Auth Error");

				return await ScheduleOnlineMeetingAsync(scheduleItem, onlineMeetingOptions, cancellationToken)
					.ConfigureAwait(false);
			}

			if (!meetingResponse.IsSuccessStatusCode)
			{
				// A failed status is reported with Zoom's error message when the body parses,
				// otherwise with "Error".
				var errorMessage = await meetingResponse.Content.ReadFromJsonAsync(
					ZoomJsonSourceGenerationContext.Default.ErrorMessage, cancellationToken).ConfigureAwait(false);

				return new OnlineMeetingInfo(errorMessage?.Message ?? "Error");
			}
			else
			{
				var createdMeeting = await meetingResponse.Content.ReadFromJsonAsync(
					ZoomJsonSourceGenerationContext.Default.Meeting, cancellationToken).ConfigureAwait(false);

				if (createdMeeting == null)
					return new OnlineMeetingInfo("createdMeeting null");

				// The event is left untouched unless both the join URL and the id came back.
				if (createdMeeting.JoinUrl == null || createdMeeting.Id == null)
					return new OnlineMeetingInfo("createdMeeting payload error");

				// These three event fields let DeleteOnlineMeetingAsync address meetings/{id}
				// later.
				scheduleItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
				scheduleItem.OnlineMeetingId = createdMeeting.Id;
				scheduleItem.OnlineMeetingUri = new Uri(createdMeeting.JoinUrl);

				// The dial-in id is the personal meeting id when the settings say UsePmi,
				// otherwise the numeric meeting id. It is written back into the options for the
				// caller.
				string dialInMeetingId = (createdMeeting.Settings?.UsePmi ?? false) ?
					createdMeeting.Pmi : createdMeeting.Id.Value.ToString();

				onlineMeetingOptions.JoinMeetingId = dialInMeetingId;

				if (createdMeeting.Settings?.GlobalDialInNumbers?.Any() ?? false)
				{
					// OrderBy on a boolean puts false first, so toll numbers come before toll-free
					// ones. The sort is stable, so Zoom's order holds within each group. The
					// passcode prefers the PSTN password over the H323 one.
					var dialInInformation = new DialInInformation
					{
						MeetingId = dialInMeetingId,
						Passcode = createdMeeting.PSTNPassword ?? createdMeeting.H323Password,
						DialInNumbers = createdMeeting.Settings.GlobalDialInNumbers
							.OrderBy(d => d.Type == "tollfree").Select(d => new RenriVel.Accounts.OnlineMeeting.DialInNumber
							{
								CountryName = d.CountryName,
								Number = d.Number,
								TollFree = d.Type == "tollfree"
							}).ToList()
					};

					return new OnlineMeetingInfo(scheduleItem.OnlineMeetingUri, dialInInformation);
				}
				else
				{
					// The generated password is copied back into the options only in this branch.
					// The Uri is returned through its conversion to OnlineMeetingInfo.
					if (createdMeeting.Password != null)
						onlineMeetingOptions.RequestedPassword = createdMeeting.Password;

					return scheduleItem.OnlineMeetingUri;
				}
			}
		}
		catch (HttpRequestException hex)
		{
			return new OnlineMeetingInfo(hex.Message);
		}
		catch (HttpResponseException hre)
		{
			return new OnlineMeetingInfo(hre.Message);
		}
	}

	private static MeetingInvitee[] CreateMeetingInvitees(EventItem scheduleItem)
	{
		int offset = "mailto".Length + 1;
		return scheduleItem.Attendees.Where(attendee => attendee.AttendeeAddress.IsAbsoluteUri &&
			attendee.AttendeeAddress.Scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase))
			.Select(attendee => attendee.AttendeeAddress.OriginalString[offset..].Trim())
			.Where(email => !string.IsNullOrWhiteSpace(email)).Distinct(StringComparer.OrdinalIgnoreCase)
			.Select(email => new MeetingInvitee { Email = email }).ToArray();
	}

	/// <inheritdoc />
	public override async Task DeleteOnlineMeetingAsync(EventItem scheduleObject, CancellationToken cancellationToken)
	{
		if (!SetHttpClientAuthentication(cancellationToken))
		{
			return;
		}

		try
		{
			// The three event fields are cleared once any response arrives, whatever its status.
			// If the request throws, the exception is swallowed and the fields keep their values.
			using (var meetingResponse = await httpClient.DeleteAsync($"meetings/{scheduleObject.OnlineMeetingId}")
				.ConfigureAwait(false))
			{
				scheduleObject.OnlineMeetingId = null;
				scheduleObject.OnlineMeetingConfigurationUid = null;
				scheduleObject.OnlineMeetingUri = null;
			}
		}
		catch
		{
		}
	}

	/// <inheritdoc />
	public override async Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
	{
		if (!SetHttpClientAuthentication(cancellationToken))
		{
			return new OnlineMeetingInfo(Base.AuthenticationFailedError);
		}

		// An instant meeting carries only its type, so Zoom fills in every other setting.
		var zoomMeeting = new Meeting
		{
			Type = MeetingType.InstantMeeting,
		};

		using var data = JsonContent.Create(zoomMeeting, ZoomJsonSourceGenerationContext.Default.Meeting);

		try
		{
			using var meetingResponse = await httpClient.PostAsync("users/me/meetings", data, cancellationToken)
				.ConfigureAwait(false);

			// The same clear, refresh and repeat sequence as for scheduled meetings.
			if (meetingResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
			{
				ClearSavedCredentials();

				if (!SetHttpClientAuthentication(cancellationToken, refreshToken: true))
					return new OnlineMeetingInfo(Base.AuthenticationFailedError);

				return await ScheduleInstantMeetingAsync(cancellationToken).ConfigureAwait(false);
			}

			// Here a failure is reported by the status code name, not by the response body.
			if (!meetingResponse.IsSuccessStatusCode)
				return new OnlineMeetingInfo(meetingResponse.StatusCode.ToString());

			var createdMeeting = await meetingResponse.Content.ReadFromJsonAsync(
				ZoomJsonSourceGenerationContext.Default.Meeting, cancellationToken).ConfigureAwait(false);

			if (createdMeeting == null || createdMeeting.JoinUrl == null)
				return new OnlineMeetingInfo("ERROR MEETING");

			return new Uri(createdMeeting.JoinUrl);
		}
		catch (HttpRequestException hex)
		{
			return new OnlineMeetingInfo(hex.Message);
		}
		catch (HttpResponseException hre)
		{
			return new OnlineMeetingInfo(hre.Message);
		}
	}

	protected override async Task GetUsernameAsync(CancellationToken cancellationToken)
	{
		if (!SetHttpClientAuthentication(cancellationToken))
		{
			return;
		}

		try
		{
			// ResponseHeadersRead lets the status be checked before the body is read. Statuses
			// other than 200 leave the username unchanged.
			using var response = await httpClient.GetAsync("users/me", HttpCompletionOption.ResponseHeadersRead,
				cancellationToken).ConfigureAwait(false);

			if (response.StatusCode == System.Net.HttpStatusCode.OK)
			{
				var result = await response.Content.ReadFromJsonAsync(ZoomJsonSourceGenerationContext.Default.User,
					cancellationToken).ConfigureAwait(false);

				if (result != null)
				{
					// The with expression replaces the credentials record with a copy whose
					// Username reads "First Last (email)".
					baseConfiguration.Credentials = baseConfiguration.Credentials with
					{
						Username = $"{result.FirstName} {result.LastName} ({result.Email})"
					};
				}
			}
		}
		catch (HttpRequestException)
		{
			// Silently fail
		}
	}

	public async Task RevokeAccessToken(string clientId, string clientSecret)
	{
		try
		{
			// Without saved credentials there is no token to revoke, so the method returns
			// silently.
			var credentials = GetCredentials(CancellationToken.None);

			if (credentials == null)
				return;

			var loggingWriter = interactionController.GetProtocolLog(baseConfiguration);

			// This local client is not the class field, so it has no API base address or bearer
			// token, and the revoke call needs an absolute URL.
			using var httpClient = interactionController.CreateHttpClient(null, loggingWriter, false, true, false, null);

			// Basic authentication carries base64 of "clientId:clientSecret" encoded as UTF-8.
			httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
				Convert.ToBase64String(Encoding.GetEncoding("UTF-8")
				.GetBytes($"{clientId}:{clientSecret}")));

			var clientCredential = credentials.GetClientCredential();

			// The stored token goes in the query string. The response is not inspected, and the
			// surrounding catch discards any failure.
			using var response = await httpClient.PostAsync($"https://zoom.us/oauth/revoke?token={clientCredential.Password}", null)
				.ConfigureAwait(false);
		}
		catch (Exception)
		{
		}
	}
}
