/*
 * Turns calendar events into Microsoft Teams meetings through Microsoft Graph, using an HttpClient
 * that asks for JSON and resolves paths under the signed-in user's resource. Requesting a
 * scheduled meeting only tags the event; ScheduleOnlineMeetingAsync maps the event's Exchange id
 * to a Graph id, reads the default online meeting provider of that event's calendar and patches
 * the event into an online meeting. When no server copy can be found,
 * ScheduleOnlineMeetingWithEventCreation posts a new event, converting recurrence with
 * ConvertRecurrence and appending the join link to the description. Each Graph operation first
 * needs SetHttpClientAuthentication to succeed, and on a 401 the scheduling methods clear saved
 * credentials, force a new sign-in and call themselves again. Failures come back as an
 * OnlineMeetingInfo carrying a message, while successful calls return the join link.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;
using RenriVel.Protocols.OnlineMeeting.Resources;
using RenriVel.Schedule;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application.Event;
using DayOfWeek = RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects.DayOfWeek;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams;

/// <summary>
/// Represents the MS Teams Online Meeting provider that is responsible for the plugin<br/>
/// - Has an API used for scheduling Online Meetings in Outlook client using MS Teams plugin
/// </summary>
public class MicrosoftTeamsOnlineMeetingProvider : OnlineMeetingProviderBase
{
	#region Constructors

	public MicrosoftTeamsOnlineMeetingProvider(IInteractionController interactionController, MicrosoftTeamsAccountConfiguration configuration)
		: base(interactionController, configuration)
	{
		httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
		// Relative request paths such as "calendar/events" resolve against this base, and the
		// trailing slash keeps the final "me" segment when they are combined.
		httpClient.BaseAddress = new Uri("https://graph.microsoft.com/v1.0/me/");
	}
	#endregion Constructors

	#region Public Properties

	/// <inheritdoc/>
	public override OnlineMeetingProperties OnlineMeetingProperties => OnlineMeetingProperties.SkipSchedulingOnServer;

	/// <summary>
	/// Gets the current set email address.
	/// </summary>
	public string? EmailAddress => (baseConfiguration as MicrosoftTeamsAccountConfiguration)?.EmailAddress;
	#endregion Public Properties

	#region Properties

	/// <summary>
	/// Link used to indicate intent to create online meeting.
	/// </summary>
	public static readonly Uri BookIndicationUri = new("zaltavik:msteams/create", UriKind.Absolute);
	#endregion Properties

	#region Methods

	/// <inheritdoc/>
	public override Task<OnlineMeetingInfo?> ScheduledOnlineMeetingRequestedAsync(EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
	{
		// No Graph request happens here: the event only records this configuration and the marker
		// link, and null is returned because there is no join link yet.
		eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
		eventItem.OnlineMeetingUri = BookIndicationUri;
		return Task.FromResult<OnlineMeetingInfo?>(null);
	}

	/// <inheritdoc/>
	public override async Task<OnlineMeetingInfo?> ScheduleOnlineMeetingAsync(EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
	{
		// Without an authenticated client no request is attempted and the localized authentication
		// error is returned.
		if (!SetHttpClientAuthentication(cancellationToken))
		{
			return new OnlineMeetingInfo(Base.AuthenticationFailedError);
		}

		// A null UniqueId means the event has no Exchange id that could be translated, so a new
		// server event is created instead of patching one.
		if (eventItem.DataObject.UniqueId is null)
		{
			//Stops if Event was not yet synchronized on Exchange
			//Cannot communicate this to the user ... so simply the event is created here first
			return await ScheduleOnlineMeetingWithEventCreation(eventItem, cancellationToken).ConfigureAwait(false);
		}
		try
		{
			// Graph uses its own event ids, so the Exchange UniqueId is first translated with the
			// translateExchangeIds action; exactly one id is sent.
			var translateRequestBody = new TranslateExchangeIds
			{
				InputIds = [eventItem.DataObject.UniqueId.ToString()]
			};
			using JsonContent translateContent = JsonContent.Create(translateRequestBody, jsonSerializerOptions: RequestJsonSerializerOptions);
			using var translateResponse = await httpClient.PostAsync("translateExchangeIds", translateContent, cancellationToken).ConfigureAwait(false);
			// A 401 drops the saved credentials and forces a fresh sign-in; on success the whole
			// method runs again from the top, including the UniqueId check.
			if (translateResponse.StatusCode == HttpStatusCode.Unauthorized)
			{
				ClearSavedCredentials();
				if (!SetHttpClientAuthentication(cancellationToken, forceAuthentication: true))
				{
					return new OnlineMeetingInfo("Auth Error");
				}

				return await ScheduleOnlineMeetingAsync(eventItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
			}

			if (!translateResponse.IsSuccessStatusCode)
			{
				// The error body is read as a Graph error; if it carries no message, the generic
				// "ERROR" text is used.
				var error = await translateResponse.Content.ReadFromJsonAsync<ErrorResponse>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
				return new OnlineMeetingInfo(error?.Error?.Message ?? "ERROR");
			}

			var translateIdResponse = await translateResponse.Content.ReadFromJsonAsync<TranslateExchangeIdsResponse>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
			if (translateIdResponse is null)
			{
				return new OnlineMeetingInfo("Translate IDs null");
			}

			string? translatedUniqueId = null;
			// Only one id was sent, so the first entry of the response holds its translation or
			// its error details.
			var translatedId = translateIdResponse.Value.First();
			// When translation fails, the event is searched by its iCalendar UID, converted with
			// UidToOutlookUid and selecting only the id, and the first match is taken as the Graph
			// id.
			if (translatedId.ErrorDetails is not null)
			{
				bool eventFound = false;
				if (!string.IsNullOrWhiteSpace(eventItem.ComponentUid))
				{
					using var searchByICalIdResponse = await httpClient.GetAsync($"calendar/events?$filter=iCalUid eq '{AirSyncAccount.UidToOutlookUid(eventItem.ComponentUid)}'&$select=id", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
					if (searchByICalIdResponse.IsSuccessStatusCode)
					{
						var searchItemResponse = await searchByICalIdResponse.Content.ReadFromJsonAsync<EventSearch>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
						if (searchItemResponse is not null)
						{
							var item = searchItemResponse.Value.FirstOrDefault();
							if (item?.Id is not null)
							{
								eventFound = true;
								translatedUniqueId = item.Id;
							}
						}
					}
				}
				// Neither translation nor the UID search found a server event, so the event is
				// created from the local data instead.
				if (!eventFound)
				{
					return await ScheduleOnlineMeetingWithEventCreation(eventItem, cancellationToken).ConfigureAwait(false);
				}
			}
			else
			{
				// Successful translation supplies the Graph id directly as TargetId.
				translatedUniqueId = translatedId.TargetId;
			}

			if (string.IsNullOrEmpty(translatedUniqueId))
			{
				return new OnlineMeetingInfo("translatedUniqueId null");
			}


			// Expanding the calendar returns the owning calendar's id with the event, which is
			// needed to read that calendar's default provider.
			using var eventResponse = await httpClient.GetAsync($"calendar/events/{translatedUniqueId}?$expand=calendar", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
			if (!eventResponse.IsSuccessStatusCode)
			{
				// A 404 means the translated id no longer exists on the server, so the event is
				// recreated rather than reported as an error.
				if (eventResponse.StatusCode == HttpStatusCode.NotFound)
				{
					return await ScheduleOnlineMeetingWithEventCreation(eventItem, cancellationToken).ConfigureAwait(false);
				}
				else
				{
					var errorResponse = await eventResponse.Content.ReadFromJsonAsync<ErrorResponse>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
					return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR");
				}
			}
			var graphEvent = await eventResponse.Content.ReadFromJsonAsync<Event>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
			if (graphEvent?.Calendar is null || string.IsNullOrEmpty(graphEvent?.Calendar.Id))
			{
				return new OnlineMeetingInfo("GraphEventItem[.Calendar][.Id] null");
			}

			// The owning calendar is fetched separately because its DefaultOnlineMeetingProvider
			// decides which provider the patched event will use.
			using var calendarResponse = await httpClient.GetAsync($"calendars/{graphEvent.Calendar.Id}", cancellationToken).ConfigureAwait(false);
			if (!calendarResponse.IsSuccessStatusCode)
			{
				var errorResponse = await calendarResponse.Content.ReadFromJsonAsync<ErrorResponse>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
				return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR");
			}
			var defaultCalendar = await calendarResponse.Content.ReadFromJsonAsync<Calendar?>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
			if (defaultCalendar is null)
			{
				return new OnlineMeetingInfo("CalendarItem null");
			}

			// Unknown means the calendar has no default online meeting provider, which is reported
			// with the localized message.
			if (defaultCalendar.DefaultOnlineMeetingProvider == OnlineMeetingProvider.Unknown)
			{
				return new OnlineMeetingInfo(Base.MSTeamsNoDefaultCalendar);
			}

			// The PATCH body sets only the online-meeting flag and the calendar's default provider
			// on the existing event.
			var onlineMeetingEvent = new Event
			{
				IsOnlineMeeting = true,
				OnlineMeetingProvider = defaultCalendar.DefaultOnlineMeetingProvider
			};
			using JsonContent eventContent = JsonContent.Create(onlineMeetingEvent, jsonSerializerOptions: RequestJsonSerializerOptions);
			using var patchResponse = await httpClient.PatchAsync($"calendar/events/{translatedUniqueId}", eventContent, cancellationToken).ConfigureAwait(false);
			if (!patchResponse.IsSuccessStatusCode)
			{
				var errorResponse = await patchResponse.Content.ReadFromJsonAsync<ErrorResponse>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
				return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR");
			}

			var createdEvent = await patchResponse.Content.ReadFromJsonAsync<Event>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
			if (createdEvent is null)
			{
				return new OnlineMeetingInfo("GraphEventItem null");
			}

			if (createdEvent.OnlineMeeting?.JoinUrl is null)
			{
				return new OnlineMeetingInfo("JoinUrl null");
			}

			// The server's change key and body replace the local ones so the local copy follows
			// the patched event; a missing change key becomes an empty string.
			eventItem.DataObject.VersionId = createdEvent.ChangeKey ?? string.Empty;
			eventItem.DataObject.Description = createdEvent.Body?.Content;
			eventItem.DataObject.OnlineMeetingUri = new Uri(createdEvent.OnlineMeeting.JoinUrl);
			// The join link is returned as a Uri, converted implicitly to OnlineMeetingInfo.
			return eventItem.DataObject.OnlineMeetingUri;
		}
		catch (HttpRequestException ex)
		{
			// Transport failures and HttpResponseException are turned into a message result
			// instead of propagating.
			return new OnlineMeetingInfo(ex.Message);
		}
		catch (HttpResponseException ex)
		{
			return new OnlineMeetingInfo(ex.Message);
		}
	}

	/// <summary>
	/// Handles the scenario when RenriVel Event was not yet synchronized
	/// with an Exchange and no uniqueId is hence set on the Event. The Event
	/// is first created here and then everything proceeds as if the Event
	/// was never missing.
	/// </summary>
	/// <param name="eventItem">Event to be scheduled</param>
	/// <returns>
	/// The meeting link on success, otherwise the error.
	/// </returns>
	private async Task<OnlineMeetingInfo?> ScheduleOnlineMeetingWithEventCreation(EventItem eventItem, CancellationToken cancellationToken)
	{
		// Called both directly and from ScheduleOnlineMeetingAsync, so authentication is checked
		// again here.
		if (!SetHttpClientAuthentication(cancellationToken))
		{
			return new OnlineMeetingInfo(Base.AuthenticationFailedError);
		}

		try
		{
			// "calendar" is the user's default calendar; the new event goes there, and its default
			// provider is used for the meeting.
			using var calendarResponse = await httpClient.GetAsync("calendar", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
			if (calendarResponse.StatusCode == HttpStatusCode.Unauthorized)
			{
				ClearSavedCredentials();
				if (!SetHttpClientAuthentication(cancellationToken, forceAuthentication: true))
				{
					return new OnlineMeetingInfo("Auth Error");
				}

				// After a forced sign-in the method repeats itself from the start.
				return await ScheduleOnlineMeetingWithEventCreation(eventItem, cancellationToken).ConfigureAwait(false);
			}
			if (!calendarResponse.IsSuccessStatusCode)
			{

				var errorResponse = await calendarResponse.Content.ReadFromJsonAsync<ErrorResponse>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
				return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR");
			}

			Calendar? calendar;
			try
			{
				// A body that cannot be parsed is reported with the response status code instead
				// of throwing.
				calendar = await calendarResponse.Content.ReadFromJsonAsync<Calendar?>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
			}
			catch
			{
				return new OnlineMeetingInfo($"GraphResponse {calendarResponse.StatusCode}");
			}
			if (calendar is null)
			{
				return new OnlineMeetingInfo("Calendar null");
			}

			if (calendar is null || calendar.DefaultOnlineMeetingProvider == OnlineMeetingProvider.Unknown)
			{
				return new OnlineMeetingInfo(Base.MSTeamsNoDefaultCalendar);
			}

			// Floating start and end zones are sent as the machine's local zone id; recurrence is
			// only converted for recurring items and may still be null for unsupported rules.
			var onlineMeetingEvent = new Event
			{
				IsOnlineMeeting = true,
				OnlineMeetingProvider = calendar.DefaultOnlineMeetingProvider,
				Start = new DateTimeTimeZone(eventItem.Start, eventItem.StartTimeZone == TimeZoneConvert.Floating ? TimeZoneInfo.Local.Id : eventItem.StartTimeZone.Id),
				End = new DateTimeTimeZone(eventItem.End, eventItem.EndTimeZone == TimeZoneConvert.Floating ? TimeZoneInfo.Local.Id : eventItem.EndTimeZone.Id),
				Subject = eventItem.Summary,
				Body = new Body(eventItem.Description, "html"),
				IsAllDay = ScheduleUtils.IsAllDay(eventItem),
				Recurrence = eventItem.Type == RecurringItemType.Recurring ? ConvertRecurrence(eventItem.Recurrence) : null
			};
			if (onlineMeetingEvent.Recurrence != null)
			{
				// For a recurring event the end becomes the local start plus the rule's
				// RecurrenceDuration instead of eventItem.End; for example StartLocal 09:00 with a
				// 30-minute duration gives 09:30.
				onlineMeetingEvent.End.DateTime = eventItem.StartLocal + eventItem.Recurrence.RecurrenceDuration;
			}
			using JsonContent eventContent = JsonContent.Create(onlineMeetingEvent, jsonSerializerOptions: RequestJsonSerializerOptions);
			// POST creates a new event in the default calendar; its response carries the join link
			// and the Graph id.
			using var eventResponse = await httpClient.PostAsync("calendar/events", eventContent, cancellationToken).ConfigureAwait(false);
			if (!eventResponse.IsSuccessStatusCode)
			{
				var errorResponse = await eventResponse.Content.ReadFromJsonAsync<ErrorResponse>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
				return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR");
			}

			var createdEvent = await eventResponse.Content.ReadFromJsonAsync<Event>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
			if (createdEvent is null)
			{
				return new OnlineMeetingInfo("Event null");
			}

			if (createdEvent.OnlineMeeting?.JoinUrl is null)
			{
				return new OnlineMeetingInfo("JoinUrl null");
			}

			var uri = new Uri(createdEvent.OnlineMeeting.JoinUrl);
			eventItem.DataObject.OnlineMeetingUri = uri;
			eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
			// The Graph id is stored so DeleteOnlineMeetingAsync can address this event later; a
			// missing id becomes an empty string.
			eventItem.OnlineMeetingId = createdEvent.Id ?? string.Empty;
			// Insert the url before any </html> tag put also some line padding
			if (eventItem.Description.Contains("</html>", StringComparison.OrdinalIgnoreCase))
			{
				// Every "</html>" is matched case-insensitively and replaced, so the link block
				// lands just before the closing tag.
				eventItem.Description = eventItem.Description.Replace("</html>", $"<hr><div><a href=\"{uri.AbsoluteUri}\">{eventItem.OnlineMeetingUri}</a></div></html>", StringComparison.OrdinalIgnoreCase);
			}
			else
			{
				// There was no </html> tag? Simply add it a the end
				string description = string.Empty;
				// An empty description receives only the link; otherwise two line breaks separate
				// it, e.g. "Agenda" becomes "Agenda<br /><br />" followed by the link.
				if (eventItem.Description != string.Empty)
				{
					description += "<br /><br />";
				}
				description += uri.AbsoluteUri;
				eventItem.Description += description;
			}
			// Returns the stored join link, converted implicitly to OnlineMeetingInfo.
			return eventItem.DataObject.OnlineMeetingUri;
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

	/// <inheritdoc/>
	public override async Task DeleteOnlineMeetingAsync(EventItem scheduleObject, CancellationToken cancellationToken)
	{
		// When authentication fails the method returns early and the meeting references stay on
		// the event.
		if (!SetHttpClientAuthentication(cancellationToken))
		{
			return;
		}

		try
		{
			// The response status is not checked; any completed request clears the references,
			// while a thrown exception skips the clearing.
			using var response = await httpClient.DeleteAsync($"events/{scheduleObject.OnlineMeetingId}").ConfigureAwait(false);
			// If the operation fails, still clear all references in order to prevent repeated attempts on schedule changes
			scheduleObject.OnlineMeetingId = null;
			scheduleObject.OnlineMeetingConfigurationUid = null;
			scheduleObject.OnlineMeetingUri = null;
		}
		catch
		{
			// Ignore, can happen when offline
		}
	}

	/// <inheritdoc/>
	public override async Task<OnlineMeetingInfo?> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
	{
		// Creates an ad hoc meeting that is not tied to any local event.
		if (!SetHttpClientAuthentication(cancellationToken))
		{
			return new OnlineMeetingInfo(Base.AuthenticationFailedError);
		}

		// The default calendar is read for its default online meeting provider, as in the other
		// scheduling paths.
		using var calendarResponse = await httpClient.GetAsync("calendar", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
		if (calendarResponse.StatusCode == HttpStatusCode.Unauthorized)
		{
			ClearSavedCredentials();
			if (!SetHttpClientAuthentication(cancellationToken, forceAuthentication: true))
			{
				return new OnlineMeetingInfo(Base.AuthenticationFailedError);
			}

			// After a forced sign-in the method calls itself again.
			return await ScheduleInstantMeetingAsync(cancellationToken).ConfigureAwait(false);
		}
		if (!calendarResponse.IsSuccessStatusCode)
		{
			// Failures here report only the HTTP status code, not a Graph error message.
			return new OnlineMeetingInfo($"GraphResponse {calendarResponse.StatusCode}");
		}
		Calendar? calendar;
		try
		{
			calendar = await calendarResponse.Content.ReadFromJsonAsync<Calendar?>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
		}
		catch
		{
			return new OnlineMeetingInfo($"GraphResponse {calendarResponse.StatusCode}");
		}
		if (calendar is null)
		{
			return new OnlineMeetingInfo("DefaultCalendar null");
		}

		if (calendar.DefaultOnlineMeetingProvider == OnlineMeetingProvider.Unknown)
		{
			return new OnlineMeetingInfo($"Meeting provider error {calendar.DefaultOnlineMeetingProvider}");
		}

		// The meeting starts now in the local zone and lasts one hour, with a localized subject
		// and no reminder.
		var onlineMeetingEvent = new Event
		{
			IsOnlineMeeting = true,
			OnlineMeetingProvider = calendar.DefaultOnlineMeetingProvider,
			Start = new DateTimeTimeZone(DateTime.Now, TimeZoneInfo.Local.Id),
			End = new DateTimeTimeZone(DateTime.Now.AddHours(1), TimeZoneInfo.Local.Id),
			Subject = Base.MSTeamsInstantMeeting,
			IsReminderOn = false,
		};
		using JsonContent patchContent = JsonContent.Create(onlineMeetingEvent, jsonSerializerOptions: RequestJsonSerializerOptions);
		using var eventResponse = await httpClient.PostAsync("calendar/events", patchContent, cancellationToken).ConfigureAwait(false);
		if (!eventResponse.IsSuccessStatusCode)
		{
			return new OnlineMeetingInfo($"GraphResponse {eventResponse.StatusCode}");
		}

		var createdEvent = await eventResponse.Content.ReadFromJsonAsync<Event>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
		if (createdEvent is null)
		{
			return new OnlineMeetingInfo("GraphEventItem null");
		}

		if (createdEvent.OnlineMeeting?.JoinUrl is null)
		{
			return new OnlineMeetingInfo("JoinUrl null");
		}

		// Only the join link is returned; the created event's id is not kept.
		return new Uri(createdEvent.OnlineMeeting.JoinUrl);
	}
	#endregion Methods

	#region Helper Methods

	/// <inheritdoc/>
	protected override async Task GetUsernameAsync(CancellationToken cancellationToken)
	{
		// Without authentication the username and provider stay unchanged.
		if (!SetHttpClientAuthentication(cancellationToken))
		{
			return;
		}
		try
		{
			// Both requests are started before either is awaited, so the calendar and profile
			// lookups run concurrently; the empty path requests the base address itself.
			var getCalendarDefaultProviderTask = httpClient.GetAsync("calendar", HttpCompletionOption.ResponseHeadersRead, cancellationToken);
			var getUserTask = httpClient.GetAsync("", cancellationToken);
			using var defaultCalendarResponse = await getCalendarDefaultProviderTask.ConfigureAwait(false);
			using var userResponse = await getUserTask.ConfigureAwait(false);
			var msTeamsConfiguration = baseConfiguration as MicrosoftTeamsAccountConfiguration;
			// Only a 200 response updates the stored default provider; other statuses leave it as
			// it was.
			if (defaultCalendarResponse.StatusCode == HttpStatusCode.OK)
			{
				var calendar = await defaultCalendarResponse.Content.ReadFromJsonAsync<Calendar?>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
				if (calendar is not null)
				{
					msTeamsConfiguration!.DefaultProvider = calendar.DefaultOnlineMeetingProvider;
				}
			}

			if (userResponse.StatusCode == HttpStatusCode.OK)
			{
				// The profile body is read as a Graph user; a null body ends the method without
				// changing the credentials.
				var user = await userResponse.Content.ReadFromJsonAsync<User?>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
				if (user is null)
				{
					return;
				}

				// The username becomes "DisplayName (UserPrincipalName)", and the principal name
				// is also kept as the configuration's email address.
				baseConfiguration.Credentials = baseConfiguration.Credentials with { Username = $"{user.DisplayName} ({user.UserPrincipalName})" };
				msTeamsConfiguration!.EmailAddress = user.UserPrincipalName;
			}
		}
		catch (HttpRequestException) { }
	}

	/// <summary>
	/// Converts Recurrence in RenriVel format to a PatternedRecurrence
	/// as expected by Microsoft Graph Events.
	/// </summary>
	/// <param name="recurrence">Recurrence in RenriVel format</param>
	/// <returns>
	/// A <see cref="PatternedRecurrence"/>, <c>null</c> for calendar or
	/// unsupported recurrences.
	/// </returns>
	internal static PatternedRecurrence? ConvertRecurrence(IRecurrenceRule recurrence)
	{
		// Calendar-frequency rules have no Graph pattern, so they produce no recurrence.
		if (recurrence.Frequency == RecurrenceFrequency.Calendar)
		{
			return null;
		}
		// Interval and first day of week are copied for all pattern types; the week start is cast
		// by its numeric value.
		var result = new PatternedRecurrence()
		{
			Pattern = new RecurrencePattern()
			{
				Interval = recurrence.Interval,
				FirstDayOfWeek = (DayOfWeek)recurrence.WeekStart
			}
		};
		// The range type prefers an end date, then a count: Until unset with Count 5 gives
		// Numbered with 5 occurrences, and neither set gives NoEnd.
		var range = new RecurrenceRange()
		{
			Type = recurrence.Until != DateTime.MinValue ? RecurrenceRangeType.EndDate : recurrence.Count > 0 ? RecurrenceRangeType.Numbered : RecurrenceRangeType.NoEnd,
			NumberOfOccurrences = recurrence.Count > 0 ? recurrence.Count : null,
			EndDate = new Date(recurrence.Until.Year, recurrence.Until.Month, recurrence.Until.Day).ToString(),
			StartDate = new Date(recurrence.RecurrenceStart.Year, recurrence.RecurrenceStart.Month, recurrence.RecurrenceStart.Day).ToString(),
		};
		result.Range = range;

		// Daily patterns need only the interval already set.
		if (recurrence.Frequency == RecurrenceFrequency.DailyRecurrence)
		{
			result.Pattern.Type = RecurrencePatternType.Daily;
			return result;
		}
		if (recurrence.Frequency == RecurrenceFrequency.WeekRecurrence)
		{
			result.Pattern.Type = RecurrencePatternType.Weekly;
			// Each ByDay entry keeps only its weekday, cast by numeric value.
			result.Pattern.DaysOfWeek = recurrence.ByDay.Select(d => (DayOfWeek)d.Day).ToList();
			return result;
		}
		if (recurrence.Frequency == RecurrenceFrequency.MonthRecurrence)
		{
			// A single month day gives an absolute monthly pattern; -1 is mapped to 31, so
			// ByMonthDay [-1] yields day 31.
			if (recurrence.ByMonthDay.Length == 1)
			{
				result.Pattern.Type = RecurrencePatternType.AbsoluteMonthly;
				result.Pattern.DayOfMonth = recurrence.ByMonthDay[0] == -1 ? 31 : recurrence.ByMonthDay[0];
				return result;
			}
			if (recurrence.ByDay.Length == 1)
			{
				// A single weekday with an ordinal gives a relative pattern: OrderWeek 2 becomes
				// index 1, and -1 becomes index 4.
				var weekDayNum = recurrence.ByDay[0];
				result.Pattern.Type = RecurrencePatternType.RelativeMonthly;
				result.Pattern.Index = (WeekIndex)(weekDayNum.OrderWeek == -1 ? 4 : weekDayNum.OrderWeek - 1);
				result.Pattern.DaysOfWeek = [(DayOfWeek)weekDayNum.Day];
				return result;
			}
		}
		if (recurrence.Frequency == RecurrenceFrequency.YearRecurrence)
		{
			// A yearly rule needs exactly one month plus either one month day or one ordinal
			// weekday.
			if (recurrence.ByMonth.Length == 1 && recurrence.ByMonthDay.Length == 1)
			{
				result.Pattern.Type = RecurrencePatternType.AbsoluteYearly;
				result.Pattern.Month = recurrence.ByMonth[0];
				result.Pattern.DayOfMonth = recurrence.ByMonthDay[0];
				return result;
			}
			if (recurrence.ByMonth.Length == 1 && recurrence.ByDay.Length == 1)
			{
				var weekDayNum = recurrence.ByDay[0];
				result.Pattern.Type = RecurrencePatternType.RelativeYearly;
				result.Pattern.Month = recurrence.ByMonth[0];
				result.Pattern.Index = (WeekIndex)(weekDayNum.OrderWeek == -1 ? 4 : weekDayNum.OrderWeek - 1);
				result.Pattern.DaysOfWeek = [(DayOfWeek)weekDayNum.Day];
				return result;
			}
		}
		// All other combinations, such as a monthly rule with two month days, return null and the
		// event is sent without recurrence.
		return null;
	}
	#endregion Helper Methods
}
