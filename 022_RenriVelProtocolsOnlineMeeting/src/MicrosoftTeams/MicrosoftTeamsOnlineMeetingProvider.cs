/*
 * Creates and removes Teams online meetings for the signed-in user through Microsoft Graph, and
 * reads the user's display name and email address. Scheduling first posts an onlineMeetings
 * resource. On a 400 response it falls back to reading the user's calendar and posting a calendar
 * event with online meeting turned on, then takes the join URL from the created event. Each public
 * entry point sets authentication on the shared httpClient before its first request; a 401, or an
 * error code of "forbidden", clears the saved credentials, authenticates again with true passed,
 * and re-runs the method. Results are written onto the EventItem and returned as an
 * OnlineMeetingInfo holding either a Uri or an error message.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.HtmlConversion;
using RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.OnlineMeeting.Resources;
using RenriVel.Schedule;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application.Event;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using static RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects.Event;
using static RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects.OnlineMeeting;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams;

public partial class MicrosoftTeamsOnlineMeetingProvider : OnlineMeetingProviderBase
{
    /// <summary>
    /// Matches a data URL and captures the media type, an optional charset, and the payload after
    /// the comma. For "data:text/html;charset=utf-8,%3Cb%3E" the groups are mediatype "text/html",
    /// charset "utf-8" and data "%3Cb%3E".
    /// </summary>
    private static readonly Regex dataTypeRegEx = new(@"^data:(?<mediatype>[^;,]*)(;charset=(?<charset>[^;,]*))?(;base64)?,(?<data>.*)$", RegexOptions.IgnoreCase);
    private static Regex DataTypeRegEx() => dataTypeRegEx;

    /// <summary>
    /// These are the three flags that ScheduleOnlineMeetingAsync maps onto request fields: Lobby
    /// sets the lobby bypass scope, Recording sets automatic recording, and ServerGeneratedPassword
    /// sets whether a passcode is required.
    /// </summary>
    public override RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties OnlineMeetingProperties { get; } = RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties.Lobby
        | RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties.Recording
        | RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties.ServerGeneratedPassword;

    /// <summary>
    /// Configures the httpClient inherited from the base with a JSON Accept header and a base
    /// address ending in "me/". Relative paths such as "onlineMeetings" or "calendar/events"
    /// therefore resolve under the current user, and the empty path used by GetUsernameAsync
    /// resolves to the user resource itself.
    /// </summary>
    public MicrosoftTeamsOnlineMeetingProvider(IInteractionController interactionController, MicrosoftTeamsAccountConfiguration configuration) : base(interactionController, configuration)
    {
        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        httpClient.BaseAddress = new Uri("https://graph.microsoft.com/v1.0/me/");
    }

    /// <summary>
    /// Null when the configuration is not a MicrosoftTeamsAccountConfiguration. GetUsernameAsync
    /// fills it from the user principal name.
    /// </summary>
    public string? EmailAddress => (baseConfiguration as MicrosoftTeamsAccountConfiguration)?.EmailAddress;

    public override Task<OnlineMeetingInfo> ScheduledOnlineMeetingRequestedAsync(EventItem eventItem, RenriVel.Schedule.OnlineMeeting.OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        return ScheduleOnlineMeetingAsync(eventItem, onlineMeetingOptions, cancellationToken);
    }

    /// <summary>
    /// Builds the meeting from the event and the option flags, and posts it to onlineMeetings. On
    /// success it writes the join URL, this configuration's UID and the Graph id onto the event. It
    /// writes the join meeting id, any passcode and the decoded join HTML back into the options. A
    /// 400 response switches to ScheduleOnlineMeetingWithEventAPIAsync, which receives only the
    /// event, so the option flags are not sent and the options are not updated on that path.
    /// </summary>
    public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem eventItem, RenriVel.Schedule.OnlineMeeting.OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
        {
            // Nothing is sent when authentication cannot be set, and the caller gets the
            // authentication error text.
            return new OnlineMeetingInfo(Base.AuthenticationFailedError);
        }
        try
        {
            // The subject is cut to at most 2000 characters, so a 2500-character summary sends
            // only its first 2000.
            Objects.OnlineMeeting meeting = new()
            {
                StartDateTime = eventItem.StartUtc,
                EndDateTime = eventItem.EndUtc,
                Subject = eventItem.Summary[..Math.Min(eventItem.Summary.Length, 2000)],
            };
            // An empty summary would leave the subject blank, so the instant-meeting title is used
            // instead.
            if (meeting.Subject.Length == 0)
            {
                meeting.Subject = Base.MSTeamsInstantMeeting;
            }
            if (eventItem.Recurrence.Frequency != RecurrenceFrequency.NoRecurrence)
            {
                // For a recurring event the end is moved to the start plus the rule's
                // RecurrenceDuration, instead of the end of a single occurrence.
                meeting.EndDateTime = meeting.StartDateTime + eventItem.Recurrence.RecurrenceDuration;
            }
            meeting.RecordAutomatically = onlineMeetingOptions.OnlineMeetingProperties.HasFlag(RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties.Recording);
            // With the lobby on, only the organizer bypasses it; otherwise everyone does.
            meeting.LobbyBypassSettings.Scope = onlineMeetingOptions.OnlineMeetingProperties.HasFlag(RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties.Lobby) ? LobbyBypassSettingsScope.organizer : LobbyBypassSettingsScope.everyone;
            // A passcode is required only when the ServerGeneratedPassword flag was requested. Any
            // passcode Graph returns is copied into the options further down.
            meeting.JoinMeetingIdSettings.IsPasscodeRequired = onlineMeetingOptions.OnlineMeetingProperties.HasFlag(RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties.ServerGeneratedPassword);
            using var content = JsonContent.Create(meeting, MicrosoftTeamsJsonSourceGenerationContext.Default.OnlineMeeting);
            using var meetingResponse = await httpClient.PostAsync("onlineMeetings", content, cancellationToken).ConfigureAwait(false);
            if (meetingResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                // Saved credentials are dropped first, so the next authentication cannot reuse the
                // ones that were just rejected.
                ClearSavedCredentials();
                if (!SetHttpClientAuthentication(cancellationToken, true))
                {
                    return new OnlineMeetingInfo("Auth Error");
                }
                // Re-runs the whole method with the same arguments, which builds and posts a fresh
                // request under the new authentication.
                return await ScheduleOnlineMeetingAsync(eventItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
            }
            else if (meetingResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                return await ScheduleOnlineMeetingWithEventAPIAsync(eventItem, cancellationToken).ConfigureAwait(false);
            }
            else if (!meetingResponse.IsSuccessStatusCode)
            {
                // The error body is parsed to tell a "forbidden" code, compared without regard to
                // case, from other failures; "forbidden" is handled the same way as a 401.
                ErrorResponse? error = await meetingResponse.Content.ReadFromJsonAsync<ErrorResponse>(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
                if (error?.Error?.Code?.Equals("forbidden", StringComparison.InvariantCultureIgnoreCase) ?? false)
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
                    // Picks the message if it is not blank, otherwise the code, otherwise "ERROR".
                    // For example, code "X" with message "" yields "X".
                    return new OnlineMeetingInfo(string.IsNullOrWhiteSpace(error?.Error?.Message) ? error?.Error?.Code ?? "ERROR" : error.Error.Message);
                }
            }

            // A success body that parses to null, or that lacks a join URL, is reported as an
            // error rather than a Uri.
            Objects.OnlineMeeting? item = await meetingResponse.Content.ReadFromJsonAsync<Objects.OnlineMeeting>(MicrosoftTeamsJsonSourceGenerationContext.Default.OnlineMeeting, cancellationToken).ConfigureAwait(false);
            if (item == null)
            {
                return new OnlineMeetingInfo("Event null");
            }
            else if (item.JoinWebUrl == null)
            {
                return new OnlineMeetingInfo("JoinWebUrl null");
            }

            Uri onlineMeetingUri = new Uri(item.JoinWebUrl);

            if (eventItem == null)
            {
                return new OnlineMeetingInfo(onlineMeetingUri);
            }

            // DeleteOnlineMeetingAsync later reads OnlineMeetingId to build its request, and
            // clears these three fields.
            eventItem.OnlineMeetingUri = onlineMeetingUri;
            eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
            eventItem.OnlineMeetingId = item.Id ?? string.Empty;
            onlineMeetingOptions.JoinMeetingId = item.JoinMeetingIdSettings.JoinMeetingId;
            // The requested password is replaced only when Graph returns a passcode; otherwise the
            // caller's value stays.
            if (item.JoinMeetingIdSettings.Passcode != null)
            {
                onlineMeetingOptions.RequestedPassword = item.JoinMeetingIdSettings.Passcode;
            }
            if (item.JoinInformation.ContentType == "html" && item.JoinInformation.Content != null)
            {
                // The join information arrives as a data URL. It is decoded and wrapped in html
                // tags; if it does not match the data URL pattern, DecodeDataUrl returns null and
                // the result is "<html></html>".
                onlineMeetingOptions.GeneratedDescription = $"<html>{DecodeDataUrl(item.JoinInformation.Content)!}</html>";
            }

            // The Uri is converted implicitly to OnlineMeetingInfo, the same way the other success
            // returns in this file produce their result.
            return eventItem.OnlineMeetingUri;
        }
        catch (HttpRequestException ex)
        {
            // Transport and response exceptions become error results instead of propagating to the
            // caller.
            return new OnlineMeetingInfo(ex.Message);
        }
        catch (HttpResponseException ex)
        {
            return new OnlineMeetingInfo(ex.Message);
        }
    }

    /// <summary>
    /// Returns null when the string is not a data URL. Otherwise it turns the payload into bytes
    /// and decodes them with the charset, using utf-8 when no charset is given. For example,
    /// "data:text/html,%3Cb%3Ehi+there%3C%2Fb%3E" is not base64, so it becomes "&lt;b&gt;hi
    /// there&lt;/b&gt;".
    /// </summary>
    private string? DecodeDataUrl(string dataUrl)
    {
        var match = DataTypeRegEx().Match(dataUrl);
        if (!match.Success)
        {
            return null;
        }
        var charset = match.Groups["charset"].Success ? match.Groups["charset"].Value : "utf-8";
        // Base64 is detected by searching the whole URL for ";base64" rather than by a regex
        // group.
        var isBase64 = dataUrl.Contains(";base64");
        var data = match.Groups["data"].Value;

        // Convert.FromBase64String throws FormatException on bad base64. For the other branch,
        // plus signs become spaces before percent-escapes are undone.
        var bytes = isBase64
            ? Convert.FromBase64String(data)
            : System.Text.Encoding.ASCII.GetBytes(Uri.UnescapeDataString(data.Replace("+", " ")));

        // Encoding.GetEncoding throws ArgumentException for a charset name it does not recognize.
        return System.Text.Encoding.GetEncoding(charset).GetString(bytes);
    }

    /// <summary>
    /// Fallback path: it reads the user's calendar to learn its default online meeting provider,
    /// then posts a calendar event with IsOnlineMeeting set and takes the join URL from the event
    /// that comes back. ResponseHeadersRead lets the calendar call return as soon as the headers
    /// arrive, and the body is streamed during deserialization.
    /// </summary>
    private async Task<OnlineMeetingInfo> ScheduleOnlineMeetingWithEventAPIAsync(EventItem eventItem, CancellationToken cancellationToken)
    {
        using var calendarResponse = await httpClient.GetAsync("calendar", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
        if (calendarResponse.StatusCode == HttpStatusCode.Unauthorized)
        {
            ClearSavedCredentials();
            if (!SetHttpClientAuthentication(cancellationToken, true))
            {
                return new OnlineMeetingInfo("Auth Error");
            }
            // After re-authentication this method is re-run, not ScheduleOnlineMeetingAsync, so
            // the retry stays on the event route.
            return await ScheduleOnlineMeetingWithEventAPIAsync(eventItem, cancellationToken).ConfigureAwait(false);
        }
        else if (!calendarResponse.IsSuccessStatusCode)
        {
            return new OnlineMeetingInfo((await calendarResponse.Content.ReadFromJsonAsync<ErrorResponse>(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false))?.Error?.Message ?? "ERROR");
        }

        RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects.Calendar? calendar;
        try
        {
            // Any deserialization failure is reported with the HTTP status code instead of
            // throwing.
            calendar = await calendarResponse.Content.ReadFromJsonAsync<RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects.Calendar>(MicrosoftTeamsJsonSourceGenerationContext.Default.Calendar, cancellationToken).ConfigureAwait(false);
        }
        catch
        {
            return new OnlineMeetingInfo($"GraphResponse {calendarResponse.StatusCode}");
        }
        if (calendar == null)
        {
            return new OnlineMeetingInfo("Calendar null");
        }
        else if (calendar == null || calendar.DefaultOnlineMeetingProvider == OnlineMeetingProvider.unknown)
        {
            return new OnlineMeetingInfo(Base.MSTeamsNoDefaultCalendar);
        }

        // A floating time zone has no id of its own, so the local machine zone id is sent.
        // Recurrence is attached only to items of the Recurring type, and ConvertRecurrence may
        // still return null for rule shapes it does not map.
        Event item = new Event
        {
            IsOnlineMeeting = true,
            IsReminderOn = false,
            OnlineMeetingProvider = calendar.DefaultOnlineMeetingProvider,
            Start = new DateTimeTimeZone(eventItem.Start, (eventItem.StartTimeZone == RenriVel.Schedule.TimeZone.TimeZoneConvert.Floating) ? TimeZoneInfo.Local.Id : eventItem.StartTimeZone.Id),
            End = new DateTimeTimeZone(eventItem.End, (eventItem.EndTimeZone == RenriVel.Schedule.TimeZone.TimeZoneConvert.Floating) ? TimeZoneInfo.Local.Id : eventItem.EndTimeZone.Id),
            Subject = eventItem.Summary,
            Body = new Body(eventItem.Description, "html"),
            IsAllDay = ScheduleUtils.IsAllDay(eventItem),
            Recurrence = (eventItem.Type == RenriVel.Schedule.Recurrence.RecurringItemType.Recurring) ?
                ConvertRecurrence(eventItem.Recurrence) : null,
        };
        if (item.Recurrence != null)
        {
            // As with the onlineMeetings route, a recurring event ends at the start plus
            // RecurrenceDuration. Here it is computed from StartLocal.
            item.End.DateTime = eventItem.StartLocal + eventItem.Recurrence.RecurrenceDuration;
        }

        using var content = JsonContent.Create(item, MicrosoftTeamsJsonSourceGenerationContext.Default.Event);
        using var eventResponse = await httpClient.PostAsync("calendar/events", content, cancellationToken).ConfigureAwait(false);
        if (!eventResponse.IsSuccessStatusCode)
        {
            return new OnlineMeetingInfo((await eventResponse.Content.ReadFromJsonAsync<ErrorResponse>(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false))?.Error?.Message ?? "ERROR");
        }
        Event? graphEvent = await eventResponse.Content.ReadFromJsonAsync<Event>(MicrosoftTeamsJsonSourceGenerationContext.Default.Event, cancellationToken).ConfigureAwait(false);
        if (graphEvent == null)
        {
            return new OnlineMeetingInfo("Event null");
        }
        else if (graphEvent.OnlineMeeting?.JoinUrl == null)
        {
            return new OnlineMeetingInfo("JoinUrl null");
        }

        Uri onlineMeetingUri = new Uri(graphEvent.OnlineMeeting.JoinUrl);
        // On this route the URI is stored on the event's DataObject, and the configuration UID and
        // event id go on the item itself.
        eventItem.DataObject.OnlineMeetingUri = onlineMeetingUri;
        eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
        eventItem.OnlineMeetingId = graphEvent.Id ?? string.Empty;
        return eventItem.DataObject.OnlineMeetingUri;
    }

    /// <summary>
    /// Maps a recurrence rule to Graph's patterned recurrence: interval, first day of week, range,
    /// then a pattern type chosen by frequency. It returns null for no recurrence, for frequencies
    /// other than daily, weekly, monthly or yearly, and for monthly or yearly rules without exactly
    /// the single BY values each branch checks.
    /// </summary>
    internal static PatternedRecurrence? ConvertRecurrence(IRecurrenceRule recurrence)
    {
        if (recurrence.Frequency == RecurrenceFrequency.NoRecurrence)
        {
            return null;
        }
        var pattern = new PatternedRecurrence()
        {
            Pattern = new RecurrencePattern()
            {
                Interval = recurrence.Interval,
                FirstDayOfWeek = (Objects.DayOfWeek)recurrence.WeekStart,
            },
        };
        // An Until date other than DateTime.MinValue wins; otherwise a positive Count gives a
        // numbered range; otherwise there is no end. For example, Count 10 with no Until gives
        // Numbered with NumberOfOccurrences 10. EndDate is filled from Until even when the type is
        // not EndDate.
        pattern.Range = new RecurrenceRange
        {
            Type = (recurrence.Until != DateTime.MinValue) ? RecurrenceRangeType.EndDate
                : (recurrence.Count > 0) ? RecurrenceRangeType.Numbered
                : RecurrenceRangeType.NoEnd,
            NumberOfOccurrences = recurrence.Count > 0 ? recurrence.Count : null,
            EndDate = new Objects.Date(recurrence.Until.Year, recurrence.Until.Month, recurrence.Until.Day).ToString(),
            StartDate = new Objects.Date(recurrence.RecurrenceStart.Year, recurrence.RecurrenceStart.Month, recurrence.RecurrenceStart.Day).ToString(),
        };
        if (recurrence.Frequency == RecurrenceFrequency.Daily)
        {
            pattern.Pattern.Type = RecurrencePatternType.Daily;
            return pattern;
        }
        else if (recurrence.Frequency == RecurrenceFrequency.Weekly)
        {
            pattern.Pattern.Type = RecurrencePatternType.Weekly;
            // Weekdays are cast by numeric value, so both DayOfWeek enums must use the same
            // numbering.
            pattern.Pattern.DaysOfWeek = recurrence.ByDay.Select(d => (Objects.DayOfWeek)d.Day).ToList();
            return pattern;
        }
        else if (recurrence.Frequency == RecurrenceFrequency.Monthly)
        {
            if (recurrence.ByMonthDay.Length == 1)
            {
                pattern.Pattern.Type = RecurrencePatternType.AbsoluteMonthly;
                // A month-day of -1 (the last day of the month) is sent as day 31; any other
                // single value is passed through unchanged.
                pattern.Pattern.DayOfMonth = (recurrence.ByMonthDay[0] == -1) ? 31 : recurrence.ByMonthDay[0];
                return pattern;
            }
            else if (recurrence.ByDay.Length == 1)
            {
                var monthDay = recurrence.ByDay[0];
                pattern.Pattern.Type = RecurrencePatternType.RelativeMonthly;
                // OrderWeek -1 maps to Last; any other value is shifted down by one before the
                // cast. For example, a second Tuesday has OrderWeek 2, which becomes (WeekIndex)1
                // with Tuesday as its weekday.
                pattern.Pattern.Index = (monthDay.OrderWeek == -1) ? WeekIndex.Last : (WeekIndex)(monthDay.OrderWeek - 1);
                pattern.Pattern.DaysOfWeek = new List<Objects.DayOfWeek>() { (Objects.DayOfWeek)monthDay.Day };
                return pattern;
            }
        }
        else if (recurrence.Frequency == RecurrenceFrequency.Yearly)
        {
            // The absolute yearly form needs exactly one month and one month-day. Unlike the
            // monthly branch, the month-day is copied as is.
            if (recurrence.ByMonth.Length == 1 && recurrence.ByMonthDay.Length == 1)
            {
                pattern.Pattern.Type = RecurrencePatternType.AbsoluteYearly;
                pattern.Pattern.Month = recurrence.ByMonth[0];
                pattern.Pattern.DayOfMonth = recurrence.ByMonthDay[0];
                return pattern;
            }
            else if (recurrence.ByMonth.Length == 1 && recurrence.ByDay.Length == 1)
            {
                var monthDay = recurrence.ByDay[0];
                pattern.Pattern.Type = RecurrencePatternType.RelativeYearly;
                pattern.Pattern.Month = recurrence.ByMonth[0];
                pattern.Pattern.Index = (monthDay.OrderWeek == -1) ? WeekIndex.Last : (WeekIndex)(monthDay.OrderWeek - 1);
                pattern.Pattern.DaysOfWeek = new List<Objects.DayOfWeek>() { (Objects.DayOfWeek)monthDay.Day };
                return pattern;
            }
        }
        // Reached by shapes no branch handles, such as a monthly rule with two month-days.
        return null;
    }

    /// <summary>
    /// Does nothing when authentication cannot be set. Otherwise it sends a DELETE built from the
    /// stored meeting id.
    /// </summary>
    public override async Task DeleteOnlineMeetingAsync(EventItem scheduleObject, CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
        {
            return;
        }
        try
        {
            using var response = await httpClient.DeleteAsync($"onlineMeetings//{scheduleObject.OnlineMeetingId}").ConfigureAwait(false);
            // The three fields are cleared whatever status code comes back. Only an exception
            // skips the clearing, and that exception is then swallowed.
            scheduleObject.OnlineMeetingId = null;
            scheduleObject.OnlineMeetingConfigurationUid = null;
            scheduleObject.OnlineMeetingUri = null;
        }
        catch
        {
        }
    }

    /// <summary>
    /// Follows the same flow as ScheduleOnlineMeetingAsync but with fixed times and subject and no
    /// event to update; it returns only the join URL.
    /// </summary>
    public override async Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
        {
            return new OnlineMeetingInfo(Base.AuthenticationFailedError);
        }
        try
        {
            // A call at 10:00 UTC gives a meeting from 10:01 to 11:01. The two times come from
            // separate UtcNow reads, so they can differ by a few milliseconds beyond the hour.
            Objects.OnlineMeeting meeting = new Objects.OnlineMeeting()
            {
                StartDateTime = DateTime.UtcNow.AddMinutes(1),
                EndDateTime = DateTime.UtcNow.AddMinutes(1).AddHours(1),
                Subject = Base.MSTeamsInstantMeeting,
            };
            using var content = JsonContent.Create(meeting, MicrosoftTeamsJsonSourceGenerationContext.Default.OnlineMeeting);
            using var meetingResponse = await httpClient.PostAsync("onlineMeetings", content, cancellationToken).ConfigureAwait(false);
            if (meetingResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                ClearSavedCredentials();
                if (!SetHttpClientAuthentication(cancellationToken, true))
                {
                    return new OnlineMeetingInfo("Auth Error");
                }
                return await ScheduleInstantMeetingAsync(cancellationToken).ConfigureAwait(false);
            }
            else if (meetingResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                // As with scheduled meetings, a 400 from onlineMeetings switches to the calendar
                // event route.
                return await ScheduleInstantMeetingAsyncWithEventAPIAsync(cancellationToken).ConfigureAwait(false);
            }
            else if (!meetingResponse.IsSuccessStatusCode)
            {
                ErrorResponse? error = await meetingResponse.Content.ReadFromJsonAsync<ErrorResponse>(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
                if (error?.Error?.Code?.Equals("forbidden", StringComparison.InvariantCultureIgnoreCase) ?? false)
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
                    return new OnlineMeetingInfo(string.IsNullOrWhiteSpace(error?.Error?.Message) ? error?.Error?.Code ?? "ERROR" : error.Error.Message);
                }
            }

            Objects.OnlineMeeting? item = await meetingResponse.Content.ReadFromJsonAsync<Objects.OnlineMeeting>(MicrosoftTeamsJsonSourceGenerationContext.Default.OnlineMeeting, cancellationToken).ConfigureAwait(false);
            if (item == null)
            {
                return new OnlineMeetingInfo("Event null");
            }
            else if (item.JoinWebUrl == null)
            {
                return new OnlineMeetingInfo("JoinWebUrl null");
            }

            return new Uri(item.JoinWebUrl);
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
    /// Event-route version of the instant meeting. It authenticates again, then reads the
    /// calendar's default provider and posts a one-hour event starting now in local time.
    /// </summary>
    private async Task<OnlineMeetingInfo> ScheduleInstantMeetingAsyncWithEventAPIAsync(CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
        {
            return new OnlineMeetingInfo(Base.AuthenticationFailedError);
        }
        using var calendarResponse = await httpClient.GetAsync("calendar", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
        if (calendarResponse.StatusCode == HttpStatusCode.Unauthorized)
        {
            ClearSavedCredentials();
            if (!SetHttpClientAuthentication(cancellationToken, true))
            {
                return new OnlineMeetingInfo(Base.AuthenticationFailedError);
            }
            // After re-authentication this restarts from ScheduleInstantMeetingAsync, so the
            // onlineMeetings route is tried again first.
            return await ScheduleInstantMeetingAsync(cancellationToken).ConfigureAwait(false);
        }
        else if (!calendarResponse.IsSuccessStatusCode)
        {
            return new OnlineMeetingInfo($"GraphResponse {calendarResponse.StatusCode}");
        }

        RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects.Calendar? calendar;
        try
        {
            calendar = await calendarResponse.Content.ReadFromJsonAsync<RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects.Calendar>(MicrosoftTeamsJsonSourceGenerationContext.Default.Calendar, cancellationToken).ConfigureAwait(false);
        }
        catch
        {
            return new OnlineMeetingInfo($"GraphResponse {calendarResponse.StatusCode}");
        }
        if (calendar == null)
        {
            return new OnlineMeetingInfo("DefaultCalendar null");
        }
        else if (calendar.DefaultOnlineMeetingProvider == OnlineMeetingProvider.unknown)
        {
            return new OnlineMeetingInfo($"Meeting provider error {calendar.DefaultOnlineMeetingProvider}");
        }

        // Times are local wall-clock values tagged with the local zone id. The event has no body,
        // and reminders are off.
        Event item = new Event
        {
            IsOnlineMeeting = true,
            OnlineMeetingProvider = calendar.DefaultOnlineMeetingProvider,
            Start = new DateTimeTimeZone(DateTime.Now, TimeZoneInfo.Local.Id),
            End = new DateTimeTimeZone(DateTime.Now.AddHours(1), TimeZoneInfo.Local.Id),
            Subject = Schedule.Resources.Base.InstantMeeting,
            IsReminderOn = false,
        };
        using var content = JsonContent.Create(item, MicrosoftTeamsJsonSourceGenerationContext.Default.Event);

        using var eventResponse = await httpClient.PostAsync("calendar/events", content, cancellationToken).ConfigureAwait(false);
        if (!eventResponse.IsSuccessStatusCode)
        {
            return new OnlineMeetingInfo($"GraphResponse {eventResponse.StatusCode}");
        }
        Event? graphEvent = await eventResponse.Content.ReadFromJsonAsync<Event>(MicrosoftTeamsJsonSourceGenerationContext.Default.Event, cancellationToken).ConfigureAwait(false);
        if (graphEvent == null)
        {
            return new OnlineMeetingInfo("GraphEventItem null");
        }
        else if (graphEvent.OnlineMeeting?.JoinUrl == null)
        {
            return new OnlineMeetingInfo("JoinUrl null");
        }
        else
        {
            return new Uri(graphEvent.OnlineMeeting.JoinUrl);
        }
    }

    /// <summary>
    /// Reads the current user from the base address itself. On a 200 response it sets the
    /// credentials' username to "DisplayName (UserPrincipalName)" and EmailAddress to the principal
    /// name; for example, display name A and principal name B give "A (B)". Any other status, a
    /// null body or an HttpRequestException leaves the configuration unchanged.
    /// </summary>
    protected override async Task GetUsernameAsync(CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
        {
            return;
        }
        try
        {
            using var userResponse = await httpClient.GetAsync("", cancellationToken).ConfigureAwait(false);
            var msTeamsConfiguration = baseConfiguration as MicrosoftTeamsAccountConfiguration;
            if (userResponse.StatusCode == HttpStatusCode.OK)
            {
                User? user = await userResponse.Content.ReadFromJsonAsync<User>(MicrosoftTeamsJsonSourceGenerationContext.Default.User, cancellationToken).ConfigureAwait(false);
                if (user == null)
                {
                    return;
                }
                // The with expression builds a copy of the credentials that differs only in
                // Username, and assigns it back to the configuration.
                baseConfiguration.Credentials = baseConfiguration.Credentials with { Username = user.DisplayName + " (" + user.UserPrincipalName + ")" };
                msTeamsConfiguration.EmailAddress = user.UserPrincipalName;
            }
        }
        catch (HttpRequestException) { }
    }
}
