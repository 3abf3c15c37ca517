/*
 * Creates Microsoft Teams meetings through Microsoft Graph, either for an existing calendar event
 * or as an instant meeting, and returns an OnlineMeetingInfo holding a join URI or an error text.
 * Each entry point first sets authentication on the shared httpClient, then POSTs to the
 * onlineMeetings endpoint. A 401 or a "forbidden" error code clears saved credentials,
 * authenticates again and reruns the whole method. A 400 falls back to reading the default
 * calendar and creating a calendar event with an online meeting attached. ConvertRecurrence turns
 * the app's recurrence rule into a Graph patterned recurrence for that event path.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;
using RenriVel.Schedule;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Utils;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Event.Collection;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using CalendarResource = RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects.Calendar;
using DayOfWeek = RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects.DayOfWeek;
using OnlineMeetingResource = RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects.OnlineMeeting;
using Resource = RenriVel.Protocols.OnlineMeeting.Resources.Base;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams
{
	/// <summary>
	/// Creates Microsoft Teams online meetings.
	/// </summary>
	public partial class MicrosoftTeamsOnlineMeetingProvider : OnlineMeetingProviderBase
	{
		/// <summary>
		/// Gets a regular expression that matches data:* substrings
		/// </summary>
		/// <returns>The System.Text.RegularExpressions.Regex that can be matched against data:* substrings</returns>
		[GeneratedRegex(@"^data:(?<mediatype>[^;,]*)(;charset=(?<charset>[^;,]*))?(;base64)?,(?<data>.*)$", RegexOptions.IgnoreCase, "en-US")]
		private static partial Regex DataTypeRegEx();

		/// <inheritdoc/>
		public override OnlineMeetingProperties OnlineMeetingProperties =>
			OnlineMeetingProperties.InstantMeeting
			| OnlineMeetingProperties.Recording
			| OnlineMeetingProperties.Anonymous
			| OnlineMeetingProperties.ProtectedAccess
			| OnlineMeetingProperties.Recurrence;

		/// <summary>
		/// Creates a new Microsoft Teams online meeting provider instance
		/// </summary>
		/// <param name="interactionController">Interaction controller that is used to review authentication experiences and open processes</param>
		/// <param name="configuration">Microsoft Teams account configuration that is the base configuration for the <see cref="MicrosoftTeamsOnlineMeetingProvider"/></param>
		public MicrosoftTeamsOnlineMeetingProvider(IInteractionController interactionController, MicrosoftTeamsAccountConfiguration configuration)
			: base(interactionController, configuration)
		{
			// Every response in this class is parsed as JSON through the source-generated context,
			// so all requests ask for JSON.
			httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
			// The trailing slash matters: relative paths such as "onlineMeetings", "calendar" and
			// "" resolve beneath this base, whereas without it the last segment would be replaced
			// during relative URI resolution.
			httpClient.BaseAddress = new Uri("https://graph.microsoft.com/v1.0/me/");
		}

		/// <summary>
		/// Gets the email address of the <see cref="IAccountConfiguration.Credentials"/>
		/// </summary>
		/// <returns>The email address of the <see cref="IAccountConfiguration.Credentials"/></returns>
		public string? EmailAddress => (baseConfiguration as MicrosoftTeamsAccountConfiguration)?.EmailAddress;

		/// <inheritdoc/>
		public override async Task<OnlineMeetingInfo> ScheduledOnlineMeetingRequestedAsync(EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
		{
			// A requested scheduled meeting is handled exactly like an explicit scheduling call.
			return await ScheduleOnlineMeetingAsync(eventItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
		}

		/// <inheritdoc/>
		public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
		{
			// Sets authentication to the http client
			if (!SetHttpClientAuthentication(cancellationToken, false))
			{
				// The first attempt passes false. Only the retry paths below pass true, and they
				// do so after clearing the saved credentials.
				return new OnlineMeetingInfo(Resource.AuthenticationFailedError);
			}

			// Only HttpRequestException and HttpResponseException are turned into error results
			// here; any other exception escapes to the caller.
			try
			{
				// The subject is capped at 2000 characters. A 2500-character summary keeps its
				// first 2000, and a 10-character one is unchanged.
				OnlineMeetingResource meeting = new()
				{
					StartDateTime = eventItem.StartUtc,
					EndDateTime = eventItem.EndUtc,
					Subject = eventItem.Summary[..Math.Min(eventItem.Summary.Length, 2000)],
				};

				// Microsoft Teams requires the subject to be at least one chars in length
				if (meeting.Subject.Length == 0)
				{
					// An empty summary gives an empty subject, which is replaced with the
					// instant-meeting resource text.
					meeting.Subject = Resource.MSTeamsInstantMeeting;
				}

				// When the event is a recurring event, use the first recurrence only, in case the event is not a recurring event, use the event coordinates
				if (eventItem.Recurrence.Frequency != RecurrenceFrequency.None)
				{
					// For a series, the end is taken from the rule's duration rather than EndUtc,
					// so the meeting covers one occurrence. A 09:00 start with a 30-minute
					// duration ends at 09:30.
					meeting.EndDateTime = meeting.StartDateTime + eventItem.Recurrence.RecurrenceDuration;
				}

				// Sets the meeting options
				meeting.RecordAutomatically = onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.Recording);
				// With Anonymous set everyone bypasses the lobby; otherwise only members of the
				// organization do.
				meeting.LobbyBypassSettings.Scope = onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.Anonymous) ? LobbyBypassSettingsScope.everyone : LobbyBypassSettingsScope.organization;
				// A passcode is required only when ProtectedAccess is requested.
				meeting.JoinMeetingIdSettings.IsPasscodeRequired = onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.ProtectedAccess);

				using JsonContent content = JsonContent.Create(meeting, MicrosoftTeamsJsonSourceGenerationContext.Default.OnlineMeeting);
				using HttpResponseMessage meetingResponse = await httpClient.PostAsync("onlineMeetings", content, cancellationToken).ConfigureAwait(false);
				// On 401 the method reruns from the top after a fresh authentication, including
				// its initial SetHttpClientAuthentication(false) call.
				if (meetingResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
				{
					ClearSavedCredentials();
					if (!SetHttpClientAuthentication(cancellationToken, true))
					{
						return new OnlineMeetingInfo("Auth Error");
					}
					return await ScheduleOnlineMeetingAsync(eventItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
				}
				else if (meetingResponse.StatusCode == System.Net.HttpStatusCode.BadRequest)
				{
					// Only the event and the token are passed on, so the recording, lobby and
					// passcode flags set above do not reach the calendar-event path.
					return await ScheduleOnlineMeetingWithEventAPIAsync(eventItem, cancellationToken).ConfigureAwait(false);
				}
				else if (!meetingResponse.IsSuccessStatusCode)
				{
					const string forbidden = "forbidden";
					// A failed request's body is read as a Graph error object; it may be null or
					// lack fields, hence the null-conditional chain.
					ErrorResponse? errorMessage = await meetingResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
					// The error code is compared case-insensitively against "forbidden" and then
					// treated the same way as a 401.
					if (errorMessage?.Error?.Code?.Equals(forbidden, StringComparison.InvariantCultureIgnoreCase) == true)
					{
						ClearSavedCredentials();
						if (!SetHttpClientAuthentication(cancellationToken, true))
						{
							return new OnlineMeetingInfo("Auth Error");
						}
						return await ScheduleOnlineMeetingAsync(eventItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
					}
					else
					{
						// The message is preferred, then the code, then "ERROR". For example, an
						// empty Message with Code "X" yields "X".
						return new OnlineMeetingInfo(string.IsNullOrWhiteSpace(errorMessage?.Error?.Message) ? errorMessage?.Error?.Code ?? "ERROR" : errorMessage.Error.Message);
					}
				}
				else
				{
					// Success path: the created meeting is deserialized to read its join URL, id
					// and join settings.
					OnlineMeetingResource? meetingResponseObject = await meetingResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.OnlineMeeting, cancellationToken).ConfigureAwait(false);
					if (meetingResponseObject == null)
					{
						return new OnlineMeetingInfo("Event null");
					}
					else if (meetingResponseObject.JoinWebUrl == null)
					{
						return new OnlineMeetingInfo("JoinWebUrl null");
					}
					else
					{
						Uri onlineMeetingUri = new(meetingResponseObject.JoinWebUrl);
						if (eventItem == null)
						{
							return new OnlineMeetingInfo(onlineMeetingUri);
						}
						else
						{
							// The URI, configuration UID and meeting id are stored on the event;
							// DeleteOnlineMeetingAsync later builds its request from
							// OnlineMeetingId.
							eventItem.OnlineMeetingUri = onlineMeetingUri;
							eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
							// A missing id is stored as an empty string rather than null.
							eventItem.OnlineMeetingId = meetingResponseObject.Id ?? string.Empty;
							// The join id from Graph is copied back into the caller's options
							// object, so the caller sees the generated values.
							onlineMeetingOptions.JoinMeetingId = meetingResponseObject.JoinMeetingIdSettings.JoinMeetingId;
							if (meetingResponseObject.JoinMeetingIdSettings.Passcode != null)
							{
								// RequestedPassword is overwritten only when Graph returned a
								// passcode; otherwise the caller's value stays.
								onlineMeetingOptions.RequestedPassword = meetingResponseObject.JoinMeetingIdSettings.Passcode;
							}
							if (meetingResponseObject.JoinInformation.ContentType == "html" && meetingResponseObject.JoinInformation.Content != null)
							{
								// The join information arrives as a data: URL and is decoded here.
								// If DecodeDataUrl returns null, string concatenation treats it as
								// empty, giving "<html></html>".
								onlineMeetingOptions.GeneratedDescription = "<html>" + DecodeDataUrl(meetingResponseObject.JoinInformation.Content) + "</html>";
							}
							return eventItem.OnlineMeetingUri;
						}
					}
				}
			}
			catch (HttpRequestException e)
			{
				return new OnlineMeetingInfo(e.Message);
			}
			catch (HttpResponseException e)
			{
				return new OnlineMeetingInfo(e.Message);
			}
		}

		/// <summary>
		/// Decodes a data: URL into text, returning null when the input does not match the anchored
		/// pattern.
		/// </summary>
		private string? DecodeDataUrl(string dataUrl)
		{
			Regex dataUrlRegEx = DataTypeRegEx();
			Match matches = dataUrlRegEx.Match(dataUrl);
			if (!matches.Success)
			{
				return null;
			}
			// The charset defaults to utf-8 when the URL names none. The name must be one
			// Encoding.GetEncoding accepts, otherwise that call throws.
			string charSet = matches.Groups["charset"].Success ? matches.Groups["charset"].Value : "utf-8";
			// Base64 is detected by a substring search over the whole URL rather than by a regex
			// group.
			bool isBase64 = dataUrl.Contains(";base64");
			string dataString = matches.Groups["data"].Value;
			// For plain data, '+' becomes a space before percent-unescaping. For example,
			// "data:text/html,a%20b+c" gives "a b c".
			byte[] binaryData = isBase64 ? Convert.FromBase64String(dataString) : System.Text.Encoding.ASCII.GetBytes(Uri.UnescapeDataString(dataString.Replace("+", " ")));
			System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(charSet);
			return encoding.GetString(binaryData);
		}

		/// <summary>
		/// Fallback used when onlineMeetings answers 400. It reads the user's default calendar for
		/// its online meeting provider, creates a calendar event flagged as an online meeting, and
		/// takes the join URL from the created event.
		/// </summary>
		private async Task<OnlineMeetingInfo> ScheduleOnlineMeetingWithEventAPIAsync(EventItem eventItem, CancellationToken cancellationToken)
		{
			using HttpResponseMessage calendarResponse = await httpClient.GetAsync("calendar", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
			// On 401 only this fallback is retried after reauthentication; the onlineMeetings POST
			// is not attempted again.
			if (calendarResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
			{
				ClearSavedCredentials();
				if (!SetHttpClientAuthentication(cancellationToken, true))
				{
					return new OnlineMeetingInfo("Auth Error");
				}
				return await ScheduleOnlineMeetingWithEventAPIAsync(eventItem, cancellationToken).ConfigureAwait(false);
			}
			else if (!calendarResponse.IsSuccessStatusCode)
			{
				ErrorResponse? errorMessage = await calendarResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
				// Unlike the primary path, only the error message is used here, with "ERROR" when
				// it is absent.
				return new OnlineMeetingInfo(errorMessage?.Error?.Message ?? "ERROR");
			}
			else
			{
				CalendarResource? defaultCalendar;
				try
				{
					// The response was read with ResponseHeadersRead, so the body is streamed
					// during this call. Any failure here is reported with the status code.
					defaultCalendar = await calendarResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Calendar, cancellationToken).ConfigureAwait(false);
				}
				catch
				{
					return new OnlineMeetingInfo($"GraphResponse {calendarResponse.StatusCode}");
				}
				if (defaultCalendar == null)
				{
					return new OnlineMeetingInfo("Calendar null");
				}
				// A calendar whose default provider is unknown cannot host an online meeting, so
				// the no-default-calendar message is returned.
				if (defaultCalendar == null || defaultCalendar.DefaultOnlineMeetingProvider == OnlineMeetingProvider.unknown)
				{
					return new OnlineMeetingInfo(Resource.MSTeamsNoDefaultCalendar);
				}
				// This path uses local times with zone IDs instead of UTC. A floating zone is sent
				// as the machine's local zone ID. Recurrence is attached only to a master item,
				// and it is null when ConvertRecurrence cannot map the rule, leaving a single
				// event.
				Event graphEvent = new()
				{
					IsOnlineMeeting = true,
					IsReminderOn = false,
					OnlineMeetingProvider = defaultCalendar.DefaultOnlineMeetingProvider,
					Start = new DateTimeTimeZone(eventItem.Start, eventItem.StartTimeZone == RenriVel.Schedule.TimeZone.TimeZoneConvert.Floating ? TimeZoneInfo.Local.Id : eventItem.StartTimeZone.Id),
					End = new DateTimeTimeZone(eventItem.End, eventItem.EndTimeZone == RenriVel.Schedule.TimeZone.TimeZoneConvert.Floating ? TimeZoneInfo.Local.Id : eventItem.EndTimeZone.Id),
					Subject = eventItem.Summary,
					Body = new Objects.Body(eventItem.Description, "html"),
					IsAllDay = eventItem.IsAllDay(),
					Recurrence = eventItem.Type == RecurringItemType.Master ? ConvertRecurrence(eventItem.Recurrence) : null
				};
				if (graphEvent.Recurrence != null)
				{
					// For a series the end is reset to the start plus the rule's duration, so each
					// occurrence has that length instead of spanning the series.
					graphEvent.End.DateTime = eventItem.StartLocal + eventItem.Recurrence.RecurrenceDuration;
				}
				using JsonContent content = JsonContent.Create(graphEvent, MicrosoftTeamsJsonSourceGenerationContext.Default.Event);
				using HttpResponseMessage eventResponse = await httpClient.PostAsync("calendar/events", content, cancellationToken).ConfigureAwait(false);
				// The status of the event POST is not checked for 401 here; any failure returns
				// the Graph message or "ERROR".
				if (!eventResponse.IsSuccessStatusCode)
				{
					ErrorResponse? errorMessage = await eventResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
					return new OnlineMeetingInfo(errorMessage?.Error?.Message ?? "ERROR");
				}
				Event? graphEventItem = await eventResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Event, cancellationToken).ConfigureAwait(false);
				if (graphEventItem == null)
				{
					return new OnlineMeetingInfo("Event null");
				}
				else if (graphEventItem.OnlineMeeting?.JoinUrl == null)
				{
					// Graph returned an event without meeting join details, for example when no
					// meeting was attached.
					return new OnlineMeetingInfo("JoinUrl null");
				}
				Uri onlineMeetingUri = new(graphEventItem.OnlineMeeting.JoinUrl);
				// This path stores the URI on DataObject, while the primary path sets
				// eventItem.OnlineMeetingUri directly.
				eventItem.DataObject.OnlineMeetingUri = onlineMeetingUri;
				eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
				// As in the primary path, a missing id becomes an empty string.
				eventItem.OnlineMeetingId = graphEventItem.Id ?? string.Empty;
				return eventItem.DataObject.OnlineMeetingUri;
			}
		}

		/// <summary>
		/// Maps a recurrence rule to a Graph patterned recurrence. It returns null for no
		/// recurrence and for shapes not handled below, for example monthly with several month days
		/// and several weekdays.
		/// </summary>
		internal static PatternedRecurrence? ConvertRecurrence(IRecurrenceRule recurrence)
		{
			if (recurrence.Frequency == RecurrenceFrequency.None)
			{
				return null;
			}
			PatternedRecurrence microsoftRecurrence = new PatternedRecurrence()
			{
				Pattern = new RecurrencePattern() { Interval = recurrence.Interval, FirstDayOfWeek = (DayOfWeek)recurrence.WeekStart }
			};
			// Until wins over Count: a rule with Until set is endDate even if Count is positive.
			// With Count 5 and Until unset it is numbered with 5 occurrences; with neither it is
			// noEnd. EndDate is filled in every case, from DateTime.MinValue when Until is unset.
			RecurrenceRange range = new()
			{
				Type = recurrence.Until != DateTime.MinValue ? RecurrenceRangeType.endDate : recurrence.Count > 0 ? RecurrenceRangeType.numbered : RecurrenceRangeType.noEnd,
				NumberOfOccurrences = recurrence.Count > 0 ? recurrence.Count : null,
				EndDate = new Date(recurrence.Until.Year, recurrence.Until.Month, recurrence.Until.Day).ToString(),
				StartDate = new Date(recurrence.RecurrenceStart.Year, recurrence.RecurrenceStart.Month, recurrence.RecurrenceStart.Day).ToString()
			};
			microsoftRecurrence.Range = range;
			if (recurrence.Frequency == RecurrenceFrequency.Daily)
			{
				microsoftRecurrence.Pattern.Type = RecurrencePatternType.Daily;
				return microsoftRecurrence;
			}
			else if (recurrence.Frequency == RecurrenceFrequency.Weekly)
			{
				microsoftRecurrence.Pattern.Type = RecurrencePatternType.Weekly;
				// Only the weekday of each ByDay entry is used; any ordinal is dropped for weekly
				// rules.
				microsoftRecurrence.Pattern.DaysOfWeek = [.. recurrence.ByDay.Select(d => (DayOfWeek)d.Day)];
				return microsoftRecurrence;
			}
			else if (recurrence.Frequency == RecurrenceFrequency.Monthly)
			{
				if (recurrence.ByMonthDay.Length == 1)
				{
					microsoftRecurrence.Pattern.Type = RecurrencePatternType.AbsoluteMonthly;
					// A month day of -1 (last day of month) is sent as 31. For example, [-1]
					// becomes 31 and [15] stays 15.
					microsoftRecurrence.Pattern.DayOfMonth = recurrence.ByMonthDay[0] == -1 ? 31 : recurrence.ByMonthDay[0];
					return microsoftRecurrence;
				}
				else if (recurrence.ByDay.Length == 1)
				{
					WeekDayNum day = recurrence.ByDay[0];
					microsoftRecurrence.Pattern.Type = RecurrencePatternType.RelativeMonthly;
					// An ordinal of -1 maps to last; otherwise it is shifted down by one before
					// the cast, so 2 (second weekday of the month) becomes underlying value 1.
					microsoftRecurrence.Pattern.Index = day.OrderWeek == -1 ? WeekIndex.last : (WeekIndex?)(day.OrderWeek - 1);
					microsoftRecurrence.Pattern.DaysOfWeek = [(DayOfWeek)day.Day];
					return microsoftRecurrence;
				}
			}
			else if (recurrence.Frequency == RecurrenceFrequency.Yearly)
			{
				// Yearly rules need exactly one month plus either exactly one month day or exactly
				// one weekday; the values are copied as they are.
				if (recurrence.ByMonth.Length == 1 && recurrence.ByMonthDay.Length == 1)
				{
					microsoftRecurrence.Pattern.Type = RecurrencePatternType.AbsoluteYearly;
					microsoftRecurrence.Pattern.Month = recurrence.ByMonth[0];
					microsoftRecurrence.Pattern.DayOfMonth = recurrence.ByMonthDay[0];
					return microsoftRecurrence;
				}
				else if (recurrence.ByMonth.Length == 1 && recurrence.ByDay.Length == 1)
				{
					WeekDayNum day = recurrence.ByDay[0];
					microsoftRecurrence.Pattern.Type = RecurrencePatternType.RelativeYearly;
					microsoftRecurrence.Pattern.Month = recurrence.ByMonth[0];
					microsoftRecurrence.Pattern.Index = day.OrderWeek == -1 ? WeekIndex.last : (WeekIndex?)(day.OrderWeek - 1);
					microsoftRecurrence.Pattern.DaysOfWeek = [(DayOfWeek)day.Day];
					return microsoftRecurrence;
				}
			}
			// Reached for unmatched monthly or yearly shapes and for any other frequency.
			return null;
		}

		/// <inheritdoc/>
		public override async Task DeleteOnlineMeetingAsync(EventItem scheduleObject, CancellationToken cancellationToken)
		{
			// Sets authentication to the http client
			if (!SetHttpClientAuthentication(cancellationToken, false))
			{
				// Without authentication nothing is sent and the stored meeting fields stay as
				// they are.
				return;
			}

			try
			{
				using HttpResponseMessage _ = await httpClient.DeleteAsync($"onlineMeetings//{scheduleObject.OnlineMeetingId}").ConfigureAwait(false);
				// The fields are cleared whatever status the delete returns. If the request
				// throws, the empty catch leaves them set.
				scheduleObject.OnlineMeetingId = null;
				scheduleObject.OnlineMeetingConfigurationUid = null;
				scheduleObject.OnlineMeetingUri = null;
			}
			catch
			{ }
		}

		/// <inheritdoc/>
		public override async Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
		{
			// Sets authentication to the http client
			if (!SetHttpClientAuthentication(cancellationToken, false))
			{
				// Same authentication gate as for scheduled meetings.
				return new OnlineMeetingInfo(Resource.AuthenticationFailedError);
			}

			try
			{
				// The instant meeting starts one minute from now in UTC and lasts one hour; UtcNow
				// is read separately for start and end.
				OnlineMeetingResource meeting = new()
				{
					StartDateTime = DateTime.UtcNow.AddMinutes(1),
					EndDateTime = DateTime.UtcNow.AddMinutes(1).AddHours(1),
					Subject = Resource.MSTeamsInstantMeeting
				};

				using JsonContent content = JsonContent.Create(meeting, MicrosoftTeamsJsonSourceGenerationContext.Default.OnlineMeeting);
				using HttpResponseMessage meetingResponse = await httpClient.PostAsync("onlineMeetings", content, cancellationToken).ConfigureAwait(false);

				// The 401, forbidden and 400 handling mirrors ScheduleOnlineMeetingAsync, minus
				// the event bookkeeping.
				if (meetingResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
				{
					ClearSavedCredentials();
					if (!SetHttpClientAuthentication(cancellationToken, true))
					{
						return new OnlineMeetingInfo("Auth Error");
					}
					return await ScheduleInstantMeetingAsync(cancellationToken).ConfigureAwait(false);
				}
				else if (meetingResponse.StatusCode == System.Net.HttpStatusCode.BadRequest)
				{
					// Falls back to creating a calendar event when Graph rejects the request with
					// 400.
					return await ScheduleInstantMeetingAsyncWithEventAPIAsync(cancellationToken).ConfigureAwait(false);
				}
				else if (!meetingResponse.IsSuccessStatusCode)
				{
					const string forbidden = "forbidden";
					ErrorResponse? errorMessage = await meetingResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
					if (errorMessage?.Error?.Code?.Equals(forbidden, StringComparison.InvariantCultureIgnoreCase) == true)
					{
						ClearSavedCredentials();
						if (!SetHttpClientAuthentication(cancellationToken, true))
						{
							return new OnlineMeetingInfo("Auth Error");
						}
						return await ScheduleInstantMeetingAsync(cancellationToken).ConfigureAwait(false);
					}
					else
					{
						return new OnlineMeetingInfo(string.IsNullOrWhiteSpace(errorMessage?.Error?.Message) ? errorMessage?.Error?.Code ?? "ERROR" : errorMessage.Error.Message);
					}
				}
				else
				{
					OnlineMeetingResource? meetingResponseObject = await meetingResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.OnlineMeeting, cancellationToken).ConfigureAwait(false);
					if (meetingResponseObject == null)
					{
						return new OnlineMeetingInfo("Event null");
					}
					else if (meetingResponseObject.JoinWebUrl == null)
					{
						return new OnlineMeetingInfo("JoinWebUrl null");
					}
					else
					{
						// No event is involved, so only the join URI is returned.
						return new Uri(meetingResponseObject.JoinWebUrl);
					}
				}
			}
			catch (HttpRequestException e)
			{
				return new OnlineMeetingInfo(e.Message);
			}
			catch (HttpResponseException e)
			{
				return new OnlineMeetingInfo(e.Message);
			}
		}

		/// <summary>
		/// Instant-meeting counterpart of ScheduleOnlineMeetingWithEventAPIAsync. It creates a
		/// one-hour calendar event flagged as an online meeting and returns its join URL.
		/// </summary>
		private async Task<OnlineMeetingInfo> ScheduleInstantMeetingAsyncWithEventAPIAsync(CancellationToken cancellationToken)
		{
			// Sets authentication to the http client
			if (!SetHttpClientAuthentication(cancellationToken, false))
			{
				return new OnlineMeetingInfo(Resource.AuthenticationFailedError);
			}

			using HttpResponseMessage calendarResponse = await httpClient.GetAsync("calendar", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
			if (calendarResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
			{
				ClearSavedCredentials();
				if (!SetHttpClientAuthentication(cancellationToken, true))
				{
					return new OnlineMeetingInfo(Resource.AuthenticationFailedError);
				}
				// After reauthentication this retries ScheduleInstantMeetingAsync, so the
				// onlineMeetings POST is tried again first, unlike the scheduled fallback, which
				// retries itself.
				return await ScheduleInstantMeetingAsync(cancellationToken).ConfigureAwait(false);
			}
			else if (!calendarResponse.IsSuccessStatusCode)
			{
				// On failure only the status code is reported; the body is not read.
				return new OnlineMeetingInfo($"GraphResponse {calendarResponse.StatusCode}");
			}
			CalendarResource? defaultCalendar;
			try
			{
				defaultCalendar = await calendarResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Calendar, cancellationToken).ConfigureAwait(false);
			}
			catch
			{
				return new OnlineMeetingInfo($"GraphResponse {calendarResponse.StatusCode}");
			}
			if (defaultCalendar == null)
			{
				return new OnlineMeetingInfo("DefaultCalendar null");
			}
			else if (defaultCalendar.DefaultOnlineMeetingProvider == OnlineMeetingProvider.unknown)
			{
				return new OnlineMeetingInfo($"Meeting provider error {defaultCalendar.DefaultOnlineMeetingProvider}");
			}
			// Uses local time from now to one hour later in the machine's zone, rather than the
			// UTC start one minute ahead used by the primary path.
			Event graphEvent = new()
			{
				IsOnlineMeeting = true,
				OnlineMeetingProvider = defaultCalendar.DefaultOnlineMeetingProvider,
				Start = new DateTimeTimeZone(DateTime.Now, TimeZoneInfo.Local.Id),
				End = new DateTimeTimeZone(DateTime.Now.AddHours(1), TimeZoneInfo.Local.Id),
				Subject = Resource.MSTeamsInstantMeeting,
				IsReminderOn = false,
			};
			using HttpContent content = JsonContent.Create(graphEvent, MicrosoftTeamsJsonSourceGenerationContext.Default.Event);
			using HttpResponseMessage eventResponse = await httpClient.PostAsync("calendar/events", content, cancellationToken).ConfigureAwait(false);
			if (!eventResponse.IsSuccessStatusCode)
			{
				// A failed event POST is likewise reported only by its status code.
				return new OnlineMeetingInfo($"GraphResponse {eventResponse.StatusCode}");
			}
			Event? graphEventItem = await eventResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Event, cancellationToken).ConfigureAwait(false);
			if (graphEventItem == null)
			{
				return new OnlineMeetingInfo("GraphEventItem null");
			}
			else if (graphEventItem.OnlineMeeting?.JoinUrl == null)
			{
				return new OnlineMeetingInfo("JoinUrl null");
			}
			// Returns only the join URI; there is no event item to update.
			return new Uri(graphEventItem.OnlineMeeting.JoinUrl);
		}

		/// <inheritdoc/>
		protected override async Task GetUsernameAsync(CancellationToken cancellationToken)
		{
			// Sets authentication to the http client
			if (!SetHttpClientAuthentication(cancellationToken, false))
			{
				return;
			}

			try
			{
				// An empty relative path requests the base address itself, the signed-in user's
				// own profile.
				Task<HttpResponseMessage> getUserTask = httpClient.GetAsync("", cancellationToken);
				using HttpResponseMessage userResponse = await getUserTask.ConfigureAwait(false);
				MicrosoftTeamsAccountConfiguration? msTeamsConfiguration = baseConfiguration as MicrosoftTeamsAccountConfiguration;
				// Any status other than 200 leaves the credentials and email address unchanged.
				if (userResponse.StatusCode == System.Net.HttpStatusCode.OK)
				{
					User? user = await userResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.User, cancellationToken).ConfigureAwait(false);
					if (user is null)
					{
						return;
					}

					// Credentials are replaced by a copy with only Username changed. For example,
					// display name "A" and principal name "b" give "A (b)".
					baseConfiguration.Credentials = baseConfiguration.Credentials with { Username = $"{user.DisplayName} ({user.UserPrincipalName})" };
					// The principal name is what the EmailAddress property later returns.
					msTeamsConfiguration.EmailAddress = user.UserPrincipalName;
				}
			}
			catch (HttpRequestException)
			{ }
		}
	}
}
