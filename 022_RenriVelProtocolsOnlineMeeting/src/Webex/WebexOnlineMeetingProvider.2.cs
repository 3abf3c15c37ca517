/*
 * Creates, deletes and describes meetings through the Webex REST API for the calendar's events and
 * instant meetings, and looks up the signed-in user's display name. Each public operation first
 * asks the base class to put credentials on the shared HttpClient and gives up if that fails.
 * Scheduling builds a Meeting object from the event, posts it as JSON, and on success writes the
 * returned id, link and configuration back onto the event. On a 401 reply it clears saved
 * credentials, forces a new sign-in and repeats the whole call. Failures come back as an
 * OnlineMeetingInfo holding an error message rather than as exceptions.
 */
using System.ComponentModel;
using System.Net;
using System.Net.Http.Json;
using System.Text;
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Authentication;
using RenriVel.HtmlConversion;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.OnlineMeeting.Resources;
using RenriVel.Protocols.OnlineMeeting.Webex.Objects;
using RenriVel.Schedule;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Utils.Text;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarProperties;

namespace RenriVel.Protocols.OnlineMeeting.Webex;

public class WebexOnlineMeetingProvider : OnlineMeetingProviderBase
{
	/// <summary>
	/// Flags this provider supports, so callers know which meeting options are honoured.
	/// </summary>
	public override OnlineMeetingProperties OnlineMeetingProperties => OnlineMeetingProperties.Recurrence | OnlineMeetingProperties.EnableAutoRecord | OnlineMeetingProperties.JoinedBeforeHost | OnlineMeetingProperties.Password;

	public WebexOnlineMeetingProvider(IInteractionController interactionController, WebexAccountConfiguration configuration)
		: base(interactionController, configuration)
	{
		// Every request asks for JSON, and the relative paths used below ("meetings", "people/me")
		// resolve against this base address.
		httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
		httpClient.BaseAddress = new Uri("https://webexapis.com/v1/");
	}

	public override async Task DeleteOnlineMeetingAsync(EventItem scheduleItem, CancellationToken cancellationToken)
	{
		// When no credentials can be applied, the event is left unchanged.
		if (!SetHttpClientAuthentication(cancellationToken))
		{
			return;
		}
		try
		{
			using HttpResponseMessage response = await httpClient.DeleteAsync($"meetings/{scheduleItem.OnlineMeetingId}?sendEmail=false").ConfigureAwait(continueOnCapturedContext: false);
			// The stored meeting id, configuration and link are cleared so the event no longer
			// points at the removed meeting.
			scheduleItem.OnlineMeetingId = null;
			scheduleItem.OnlineMeetingConfigurationUid = null;
			scheduleItem.OnlineMeetingUri = null;
		}
		catch
		{
		}
	}

	public override async Task<OnlineMeetingInfo> ScheduledOnlineMeetingRequestedAsync(EventItem scheduleItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
	{
		// Scheduling on request is the same operation as ordinary scheduling.
		return await ScheduleOnlineMeetingAsync(scheduleItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
	}

	public override async Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
	{
		if (!SetHttpClientAuthentication(cancellationToken))
		{
			return new OnlineMeetingInfo(Base.AuthenticationFailedError);
		}
		// An instant meeting starts one minute from now and is tied to no event, so only its link
		// is returned.
		Meeting webexMeeting = new Meeting
		{
			Title = Base.MSTeamsInstantMeeting,
			Start = DateTime.UtcNow.AddMinutes(1.0),
			SendEmail = false
		};
		// Truncates the start to whole seconds, since 10,000,000 ticks make one second:
		// 12:00:30.4567 becomes 12:00:30.
		webexMeeting.Start = webexMeeting.Start.AddTicks(-(webexMeeting.Start.Ticks % 10000000));
		// The instant meeting always lasts 60 minutes.
		webexMeeting.End = webexMeeting.Start.AddMinutes(60.0);
		using JsonContent content = JsonContent.Create(webexMeeting, WebexJsonSourceGenerationContext.Default.Meeting);
		try
		{
			using HttpResponseMessage meetingResponse = await httpClient.PostAsync("meetings", content, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
			// Saved credentials are cleared and a fresh sign-in is forced, then the entire request
			// is rebuilt and sent again.
			if (meetingResponse.StatusCode == HttpStatusCode.Unauthorized)
			{
				ClearSavedCredentials();
				if (!SetHttpClientAuthentication(cancellationToken, forceReauthenticated: true))
				{
					return new OnlineMeetingInfo("Auth Error");
				}
				return await ScheduleInstantMeetingAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
			}
			if (!meetingResponse.IsSuccessStatusCode)
			{
				return new OnlineMeetingInfo(await ReadErrorMessageAsync(meetingResponse, cancellationToken).ConfigureAwait(continueOnCapturedContext: false));
			}
			Meeting createdMeeting = await meetingResponse.Content.ReadFromJsonAsync(WebexJsonSourceGenerationContext.Default.Meeting, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
			if (createdMeeting == null)
			{
				return new OnlineMeetingInfo("createdMeeting null");
			}
			if (createdMeeting.WebLink == null)
			{
				return new OnlineMeetingInfo("createdMeeting.Weblink null");
			}
			// The link is returned through the implicit conversion from Uri to OnlineMeetingInfo.
			return new Uri(createdMeeting.WebLink);
		}
		catch (HttpRequestException ex)
		{
			return new OnlineMeetingInfo(ex.Message);
		}
		catch (global::RenriVel.Protocols.Common.HttpResponseException ex2)
		{
			return new OnlineMeetingInfo(ex2.Message);
		}
	}

	public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem scheduleItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
	{
		if (!SetHttpClientAuthentication(cancellationToken))
		{
			return new OnlineMeetingInfo(Base.AuthenticationFailedError);
		}
		// The HTML description becomes plain text, with its line breaks kept, for the meeting
		// agenda.
		string agenda = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(scheduleItem.Description, makeSingleLine: false);
		Meeting webexMeeting = new Meeting
		{
			Title = scheduleItem.Summary,
			Start = scheduleItem.StartUtc,
			End = (ScheduleUtils.IsAllDay(scheduleItem) ? scheduleItem.EndUtc.AddSeconds(-1.0) : scheduleItem.EndUtc),
			Agenda = agenda.Substring(0, Math.Min(agenda.Length, 1300)),
			SendEmail = false
		};
		// Only a recurring item with a nonzero frequency sends a recurrence rule.
		if (scheduleItem.Type == RecurringItemType.IRecurringDateTimeItem && scheduleItem.Recurrence.Frequency != 0)
		{
			// The builder comes from a cache and is handed back by GetStringAndRelease below,
			// which also yields the rule text.
			StringBuilder sb = StringBuilderCache.Acquire();
			global::RenriVel.VObject.Calendar calendar = scheduleItem.Calendar;
			// The rule is taken from the first Event component of the item's calendar and written
			// in iCalendar RRULE value form.
			global::RenriVel.VObject.CalendarComponents.Event? eventComponent = calendar.Components.OfType<global::RenriVel.VObject.CalendarComponents.Event>().FirstOrDefault();
			RRule? rrule = eventComponent?.RecurrenceRule;
			CalendarWriter.WriteRecurValue(new StringWriter(sb, System.Globalization.CultureInfo.InvariantCulture), rrule.Rule);
			// A series uses its first occurrence for start and end instead of the item's own
			// times.
			webexMeeting.Start = scheduleItem.Recurrence.RecurrenceStart.ToUniversalTime();
			// All-day series span 23:59:59 from the start; other series add the recurrence
			// duration to the start.
			webexMeeting.End = ((!ScheduleUtils.IsAllDay(scheduleItem)) ? (scheduleItem.Recurrence.RecurrenceStart.ToUniversalTime() + scheduleItem.Recurrence.RecurrenceDuration) : (scheduleItem.Recurrence.RecurrenceStart.ToUniversalTime() + new TimeSpan(23, 59, 59)));
			webexMeeting.Recurrence = sb.GetStringAndRelease();
		}
		if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.EnableAutoRecord))
		{
			webexMeeting.EnabledAutoRecordMeeting = true;
		}
		if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.JoinedBeforeHost))
		{
			webexMeeting.EnabledJoinBeforeHost = false;
		}
		// A requested password is sent only when the flag is set and the text is not blank;
		// otherwise the meeting is created without one.
		if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.Password) && !string.IsNullOrWhiteSpace(onlineMeetingOptions.RequestedPassword))
		{
			webexMeeting.Password = onlineMeetingOptions.RequestedPassword;
		}
		MeetingInvitee[] meetingInvitees = CreateMeetingInvitees(scheduleItem);
		// Invitees are attached only when at least one mailto attendee yielded an address.
		if (meetingInvitees != null && meetingInvitees.Length != 0)
		{
			webexMeeting.Invitees = meetingInvitees;
		}
		using JsonContent content = JsonContent.Create(webexMeeting, WebexJsonSourceGenerationContext.Default.Meeting);
		try
		{
			using HttpResponseMessage meetingResponse = await httpClient.PostAsync("meetings", content, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
			if (meetingResponse.StatusCode == HttpStatusCode.Unauthorized)
			{
				ClearSavedCredentials();
				if (!SetHttpClientAuthentication(cancellationToken, forceReauthenticated: true))
				{
					return new OnlineMeetingInfo("Auth Error");
				}
				return await ScheduleOnlineMeetingAsync(scheduleItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
			}
			if (!meetingResponse.IsSuccessStatusCode)
			{
				return new OnlineMeetingInfo(await ReadErrorMessageAsync(meetingResponse, cancellationToken).ConfigureAwait(continueOnCapturedContext: false));
			}
			Meeting createdMeeting = await meetingResponse.Content.ReadFromJsonAsync(WebexJsonSourceGenerationContext.Default.Meeting, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
			if (createdMeeting == null)
			{
				return new OnlineMeetingInfo("createdMeeting null");
			}
			if (createdMeeting.Id == null)
			{
				return new OnlineMeetingInfo("createdMeeting Id null");
			}
			if (createdMeeting.WebLink == null)
			{
				return new OnlineMeetingInfo("createdMeeting.Weblink null");
			}
			// The event records which account configuration owns the meeting so later operations
			// can find it.
			scheduleItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
			scheduleItem.OnlineMeetingId = createdMeeting.Id;
			scheduleItem.OnlineMeetingUri = new Uri(createdMeeting.WebLink);
			// The password and meeting number assigned by the service replace the options, so
			// callers see the final values.
			onlineMeetingOptions.RequestedPassword = createdMeeting.Password;
			onlineMeetingOptions.JoinMeetingId = createdMeeting.MeetingNumber;
			return scheduleItem.OnlineMeetingUri;
		}
		catch (HttpRequestException ex)
		{
			return new OnlineMeetingInfo(ex.Message);
		}
		catch (global::RenriVel.Protocols.Common.HttpResponseException ex2)
		{
			return new OnlineMeetingInfo(ex2.Message);
		}
	}

	/// <summary>
	/// Prefers the non-blank descriptions in the error body, joined by spaces. Without any, it
	/// falls back to the top-level message, then to the status code name such as "BadRequest".
	/// </summary>
	private static async Task<string> ReadErrorMessageAsync(HttpResponseMessage response, CancellationToken cancellationToken)
	{
		Error? obj = await response.Content.ReadFromJsonAsync(WebexJsonSourceGenerationContext.Default.Error, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		return (((bool?)obj?.Errors?.Any((Errors e) => !string.IsNullOrWhiteSpace(e.Description))) ?? false) ? string.Join(' ', from e in obj.Errors
			where !string.IsNullOrWhiteSpace(e.Description)
			select e.Description) : (obj?.Message ?? response.StatusCode.ToString());
	}

	/// <summary>
	/// Builds invitees from attendees whose address is an absolute mailto URI.
	/// </summary>
	private static MeetingInvitee[]? CreateMeetingInvitees(EventItem scheduleItem)
	{
		int offset = "mailto".Length + 1;
		// Addresses that differ only in case are merged into one invitee. It keeps the first
		// spelling and the first non-blank display name in the group.
		return (from attendee in scheduleItem.Attendees
			where attendee.AttendeeAddress.IsAbsoluteUri && attendee.AttendeeAddress.Scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase)
			select (attendee.AttendeeAddress.OriginalString.Substring(offset, attendee.AttendeeAddress.OriginalString.Length - offset).Trim(), string.IsNullOrWhiteSpace(attendee.DisplayName) ? null : attendee.DisplayName.Trim()) into attendee
			where !string.IsNullOrWhiteSpace(attendee.Item1)
			select attendee)
			.GroupBy((attendee) => attendee.Item1, StringComparer.OrdinalIgnoreCase)
			.Select((group) => new MeetingInvitee
			{
				Email = group.First().Item1,
				DisplayName = group.Select((attendee) => attendee.Item2).FirstOrDefault((displayName) => !string.IsNullOrWhiteSpace(displayName))
			}).ToArray();
	}

	protected override async Task GetUsernameAsync(CancellationToken cancellationToken)
	{
		if (!SetHttpClientAuthentication(cancellationToken))
		{
			return;
		}
		try
		{
			using HttpResponseMessage response = await httpClient.GetAsync("people/me", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
			// Any status other than 200 leaves the stored username unchanged.
			if (response.StatusCode != HttpStatusCode.OK)
			{
				return;
			}
			User result = await response.Content.ReadFromJsonAsync(WebexJsonSourceGenerationContext.Default.User, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
			if (result != null)
			{
				IOnlineMeetingAccountConfiguration onlineMeetingAccountConfiguration = baseConfiguration;
				CredentialsConfiguration credentials = baseConfiguration.Credentials with
				{
					Username = result.FirstName + " " + result.LastName + " (" + (result.Emails.FirstOrDefault() ?? string.Empty) + ")"
				};
				// The updated copy is stored back on the account configuration.
				onlineMeetingAccountConfiguration.Credentials = credentials;
			}
		}
		catch (HttpRequestException)
		{
		}
	}
}
