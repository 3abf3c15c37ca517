#region Notes
/**
 * API Documentation:
 * https://developer.webex.com/docs/integrations
 * https://developer.webex.com/docs/api/v1/people
 * https://developer.webex.com/docs/api/v1/meetings/create-a-meeting
 * https://developer.webex.com/docs/api/v1/meetings/delete-a-meeting
 */
#endregion
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.HtmlConversion;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.OnlineMeeting.Resources;
using RenriVel.Protocols.OnlineMeeting.Webex.Objects;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application.Event;
using RenriVel.Utils.Text;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarProperties;

namespace RenriVel.Protocols.OnlineMeeting.Webex
{
	/// <summary>
	/// Provides functionality to create and delete Webex meetings.
	/// </summary>
	public class WebexOnlineMeetingProvider : OnlineMeetingProviderBase
	{
		/// <summary>
		/// Creates, deletes and describes Webex meetings for calendar events and instant calls
		/// through the Webex REST API, using the shared HTTP client and configuration from the base
		/// provider. Each public operation first calls SetHttpClientAuthentication; if that fails,
		/// it returns quietly or returns an error result. The two scheduling paths build a Meeting
		/// object, POST it as JSON and turn the response into an OnlineMeetingInfo. On a 401
		/// response they clear the saved credentials, authenticate again with the second argument
		/// set to true, and repeat the whole call. Scheduling for an event also writes the new
		/// meeting's id, link and configuration UID back onto the event, and
		/// DeleteOnlineMeetingAsync later reads that id.
		/// </summary>
		public override OnlineMeetingProperties OnlineMeetingProperties => OnlineMeetingProperties.Recording | OnlineMeetingProperties.Lobby | OnlineMeetingProperties.SetPassword;

		/// <summary>
		/// Constructs a new instance of type WebexOnlineMeetingProvider.
		/// </summary>
		/// <param name="interactionController">
		/// An IInteractionController implementation.
		/// </param>
		/// <param name="configuration">
		/// The account configuration of the associated account.
		/// </param>
		public WebexOnlineMeetingProvider(IInteractionController interactionController, WebexAccountConfiguration configuration)
			: base(interactionController, configuration)
		{
			// The trailing slash on the base address matters: without it, relative paths such as
			// "meetings" would replace the last segment of the base path instead of being added
			// after it.
			httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
			httpClient.BaseAddress = new Uri("https://webexapis.com/v1/");
		}

		public override async Task DeleteOnlineMeetingAsync(EventItem scheduleItem, CancellationToken cancellationToken)
		{
			// If authentication fails, the event keeps its meeting fields unchanged.
			if (!SetHttpClientAuthentication(cancellationToken, false)) return;

			try
			{
				// No status check follows, so the meeting fields below are cleared whenever the
				// request completes, even on an error status. An exception skips the clearing and
				// is swallowed by the empty catch.
				using var response = await httpClient.DeleteAsync($"meetings/{scheduleItem.OnlineMeetingId}?sendEmail=false").ConfigureAwait(false);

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
			// Requests from the scheduler take the same path as direct scheduling, including the
			// write-back onto the event.
			return await ScheduleOnlineMeetingAsync(scheduleItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
		}

		public override async Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
		{
			if (!SetHttpClientAuthentication(cancellationToken, false))
				return new OnlineMeetingInfo(Resources.Base.AuthenticationFailedError);

			// The instant meeting starts one minute from now and lasts 60 minutes.
			var instantMeeting = new Meeting
			{
				Title = Schedule.Resources.Base.InstantMeeting,
				Start = DateTime.UtcNow.AddMinutes(1),
				SendEmail = false
			};
			// Drops the sub-second part, since a second is 10,000,000 ticks. For example,
			// 12:00:30.4567 becomes 12:00:30.
			instantMeeting.Start = instantMeeting.Start.AddTicks(-(instantMeeting.Start.Ticks % 10000000));
			instantMeeting.End = instantMeeting.Start.AddMinutes(60);

			// Serialize the meeting to JSON and create the content of the request.
			using var content = JsonContent.Create(instantMeeting, WebexJsonSourceGenerationContext.Default.Meeting);

			try
			{
				// Create the meeting using the POST method.
				using var meetingResponse = await httpClient.PostAsync("meetings", content, cancellationToken).ConfigureAwait(false);

				if (meetingResponse.StatusCode == HttpStatusCode.Unauthorized)
				{
					ClearSavedCredentials();
					if (!SetHttpClientAuthentication(cancellationToken, true))
						return new OnlineMeetingInfo("Auth Error");

					// The retry runs the whole method again, including the first authentication
					// check, with fresh credentials.
					return await ScheduleInstantMeetingAsync(cancellationToken).ConfigureAwait(false);
				}

				if (!meetingResponse.IsSuccessStatusCode)
					return new OnlineMeetingInfo(await ReadErrorMessageAsync(meetingResponse, cancellationToken).ConfigureAwait(false));

				var createdMeeting = await meetingResponse.Content.ReadFromJsonAsync<Meeting>(WebexJsonSourceGenerationContext.Default.Meeting, cancellationToken).ConfigureAwait(false);

				if (createdMeeting == null)
					return new OnlineMeetingInfo("createdMeeting null");

				if (createdMeeting.WebLink == null)
					return new OnlineMeetingInfo("createdMeeting.Weblink null");

				// Converts the link to an OnlineMeetingInfo. Unlike scheduling for an event,
				// nothing records the meeting id, so this method has no link to a later delete.
				return new Uri(createdMeeting.WebLink);
			}
			catch (HttpRequestException ex)
			{
				return new OnlineMeetingInfo(ex.Message);
			}
			catch (HttpResponseException ex)
			{
				return new OnlineMeetingInfo(ex.Message);
			}
		}

		public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem scheduleItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
		{
			if (!SetHttpClientAuthentication(cancellationToken, false))
				return new OnlineMeetingInfo(Resources.Base.AuthenticationFailedError);

			// The event's HTML description becomes plain text, and the next statement keeps at
			// most its first 1300 characters as the agenda.
			var htmlMeetingAgenda = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(scheduleItem.Description, false);

			var meeting = new Meeting
			{
				Title = scheduleItem.Summary,
				Start = scheduleItem.StartUtc,
				End = scheduleItem.IsAllDay() ? scheduleItem.EndUtc.AddSeconds(-1) : scheduleItem.EndUtc,
				Agenda = htmlMeetingAgenda.Substring(0, Math.Min(htmlMeetingAgenda.Length, 1300)),
				SendEmail = false
			};

			// A recurring event is sent as a single series. The rule from the first Event
			// component in the calendar is written in iCalendar RECUR text, and start and end come
			// from the recurrence start, not from this occurrence.
			if (scheduleItem.Type == RecurringItemType.Recurring && scheduleItem.Recurrence.Frequency != RecurrenceFrequency.NoRecurrence)
			{
				var builder = StringBuilderCache.Acquire(16);
				var recurrenceRule = scheduleItem.Calendar.Components.OfType<Event>().FirstOrDefault()?.RecurrenceRule;
				CalendarWriter.WriteRecurValue(new StringWriter(builder, System.Globalization.CultureInfo.InvariantCulture), recurrenceRule!.Rule);

				meeting.Start = scheduleItem.Recurrence.RecurrenceStart.ToUniversalTime();
				// A recurring all-day series lasts 23:59:59 from the recurrence start. Other
				// series add the recurrence duration.
				meeting.End = scheduleItem.IsAllDay() ? scheduleItem.Recurrence.RecurrenceStart.ToUniversalTime() + new TimeSpan(23, 59, 59) : scheduleItem.Recurrence.RecurrenceStart.ToUniversalTime() + scheduleItem.Recurrence.RecurrenceDuration;
				meeting.Recurrence = builder.GetStringAndRelease();
			}

			if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.Recording))
				meeting.EnabledAutoRecordMeeting = true;

			// Without the lobby, attendees may join before the host.
			if (!onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.Lobby))
				meeting.EnabledJoinBeforeHost = true;

			// A password is sent only if the flag is set and the requested value is not blank.
			// Otherwise none is set on the meeting, and the response may still return one.
			if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.SetPassword))
			{
				if (!string.IsNullOrWhiteSpace(onlineMeetingOptions.RequestedPassword))
					meeting.Password = onlineMeetingOptions.RequestedPassword;
			}

			var invitees = CreateMeetingInvitees(scheduleItem);
			// An empty invitee list leaves Invitees unset rather than sending an empty array.
			if (invitees != null && invitees.Length > 0)
				meeting.Invitees = invitees;

			// Serialize the meeting to JSON and create the content of the request.
			using var content = JsonContent.Create(meeting, WebexJsonSourceGenerationContext.Default.Meeting);

			try
			{
				// Create the meeting using the POST method.
				using var meetingResponse = await httpClient.PostAsync("meetings", content, cancellationToken).ConfigureAwait(false);

				// Same re-authenticate-and-repeat handling as for instant meetings. The options
				// and event are sent again unchanged.
				if (meetingResponse.StatusCode == HttpStatusCode.Unauthorized)
				{
					ClearSavedCredentials();
					if (!SetHttpClientAuthentication(cancellationToken, true))
						return new OnlineMeetingInfo("Auth Error");

					return await ScheduleOnlineMeetingAsync(scheduleItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
				}

				if (!meetingResponse.IsSuccessStatusCode)
					return new OnlineMeetingInfo(await ReadErrorMessageAsync(meetingResponse, cancellationToken).ConfigureAwait(false));

				var createdMeeting = await meetingResponse.Content.ReadFromJsonAsync<Meeting>(WebexJsonSourceGenerationContext.Default.Meeting, cancellationToken).ConfigureAwait(false);

				if (createdMeeting == null)
					return new OnlineMeetingInfo("createdMeeting null");

				if (createdMeeting.Id == null)
					return new OnlineMeetingInfo("createdMeeting Id null");

				if (createdMeeting.WebLink == null)
					return new OnlineMeetingInfo("createdMeeting.Weblink null");

				// The event keeps the id, the link and the configuration that created them, which
				// DeleteOnlineMeetingAsync reads later.
				scheduleItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
				scheduleItem.OnlineMeetingId = createdMeeting.Id;
				scheduleItem.OnlineMeetingUri = new Uri(createdMeeting.WebLink);
				// The password and meeting number from the response are written back into the
				// caller's options object.
				onlineMeetingOptions.RequestedPassword = createdMeeting.Password;
				onlineMeetingOptions.JoinMeetingId = createdMeeting.MeetingNumber;

				return scheduleItem.OnlineMeetingUri;
			}
			catch (HttpRequestException ex)
			{
				return new OnlineMeetingInfo(ex.Message);
			}
			catch (HttpResponseException ex)
			{
				return new OnlineMeetingInfo(ex.Message);
			}
		}

		/// <summary>
		/// Builds a readable message from an error response body. All non-blank Errors descriptions
		/// are joined with spaces, so descriptions "A", "" and "B" give "A B". If there are none,
		/// it uses the top-level message, then the status code name.
		/// </summary>
		private static async Task<string> ReadErrorMessageAsync(HttpResponseMessage response, CancellationToken cancellationToken)
		{
			var error = await response.Content.ReadFromJsonAsync<Error>(WebexJsonSourceGenerationContext.Default.Error, cancellationToken).ConfigureAwait(false);

			if (error?.Errors?.Any(e => !string.IsNullOrWhiteSpace(e.Description)) == true)
			{
				return string.Join(' ', error.Errors
					.Where(e => !string.IsNullOrWhiteSpace(e.Description))
					.Select(e => e.Description));
			}

			return error?.Message ?? response.StatusCode.ToString();
		}

		/// <summary>
		/// Keeps only absolute mailto addresses and drops anything with an empty address.
		/// Duplicates are merged ignoring case: the first spelling of the email is kept, and the
		/// first non-blank display name found among the duplicates is used.
		/// </summary>
		private static MeetingInvitee[] CreateMeetingInvitees(EventItem scheduleItem)
		{
			// "mailto:" is seven characters. The substring removes this scheme from the original
			// text, and Trim removes surrounding spaces.
			int offset = "mailto".Length + 1;
			return scheduleItem.Attendees
				.Where(attendee => attendee.AttendeeAddress.IsAbsoluteUri && attendee.AttendeeAddress.Scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase))
				.Select(attendee => (
					Email: attendee.AttendeeAddress.OriginalString.Substring(offset).Trim(),
					DisplayName: string.IsNullOrWhiteSpace(attendee.DisplayName) ? null : attendee.DisplayName.Trim()))
				.Where(attendee => !string.IsNullOrWhiteSpace(attendee.Email))
				.GroupBy(attendee => attendee.Email, StringComparer.OrdinalIgnoreCase)
				.Select(group => new MeetingInvitee
				{
					Email = group.First().Email,
					DisplayName = group.Select(attendee => attendee.DisplayName).FirstOrDefault(displayName => !string.IsNullOrWhiteSpace(displayName))
				})
				.ToArray();
		}

		/// <summary>
		/// Reads the signed-in user and stores their name and first email in the saved credentials.
		/// The with expression creates a new credentials record that differs only in Username, in
		/// the form "First Last (email)". A status other than OK, or an empty body, leaves the
		/// credentials unchanged.
		/// </summary>
		protected override async Task GetUsernameAsync(CancellationToken cancellationToken)
		{
			if (!SetHttpClientAuthentication(cancellationToken, false))
				return;

			try
			{
				using var response = await httpClient.GetAsync("people/me", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);

				if (response.StatusCode == HttpStatusCode.OK)
				{
					var user = await response.Content.ReadFromJsonAsync<User>(WebexJsonSourceGenerationContext.Default.User, cancellationToken).ConfigureAwait(false);

					if (user == null)
						return;

					// A missing email list gives empty parentheses at the end of the username.
					baseConfiguration.Credentials = baseConfiguration.Credentials with
					{
						Username = $"{user.FirstName} {user.LastName} ({user.Emails?.FirstOrDefault() ?? string.Empty})"
					};
				}
			}
			catch (HttpRequestException)
			{
				// Let's try to continue if some operation fails.
			}
		}
	}
}
