/*
 * Creates, deletes and inspects Zoom meetings for calendar events through the Zoom REST API. A
 * scheduled request maps the event's summary, start, duration, plain-text description, recurrence
 * and mailto attendees into a Meeting object and posts it to users/me/meetings. When the call
 * succeeds, the returned id, join URI and configuration UID are written back onto the event. Each
 * operation first calls SetHttpClientAuthentication on the shared httpClient; on a 401, the
 * scheduling methods clear saved credentials, force authentication and retry themselves. In the
 * scheduling methods, non-success responses and HTTP exceptions come back as OnlineMeetingInfo
 * messages.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Authentication;
using RenriVel.HtmlConversion;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.OnlineMeeting.Zoom.Objects;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Schedule.Recurrence;
using RenriVel.Settings.Client;
using RenriVel.Storage.Application.Event;

namespace RenriVel.Protocols.OnlineMeeting.Zoom;

public class ZoomOnlineMeetingProvider : OnlineMeetingProviderBase
{
    /// <summary>
    /// These flags advertise which options callers may request; ScheduleOnlineMeetingAsync reads
    /// the AutomaticRecording, OnHold and Password flags back from the options it receives.
    /// </summary>
    public override OnlineMeetingProperties OnlineMeetingProperties => OnlineMeetingProperties.InstantMeeting | OnlineMeetingProperties.AutomaticRecording | OnlineMeetingProperties.OnHold | OnlineMeetingProperties.Password;

    public ZoomOnlineMeetingProvider(IInteractionController interactionController, ZoomAccountConfiguration configuration) : base(interactionController, configuration)
    {
        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        // Relative paths such as "users/me/meetings" resolve against this base, and the trailing
        // slash keeps "v2" in the resolved URI instead of replacing it.
        httpClient.BaseAddress = new Uri("https://api.zoom.us/v2/");
    }

    public override async Task<OnlineMeetingInfo> ScheduledOnlineMeetingRequestedAsync(EventItem scheduleObject, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        // A requested scheduled meeting and a direct schedule share one code path.
        return await ScheduleOnlineMeetingAsync(scheduleObject, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
    }

    public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem scheduleItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        // Authentication comes before any work, so a failure returns the localized error without
        // touching the event.
        if (!SetHttpClientAuthentication(cancellationToken)) return new OnlineMeetingInfo(Resources.Base.AuthenticationFailedError);

        // The HTML description becomes plain text and is cut to at most 2000 characters: 2500
        // characters keep the first 2000, and shorter text is kept whole because of Math.Min. The
        // duration cast truncates, so 90.5 minutes is sent as 90.
        string agenda = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(scheduleItem.Description, false);

        var createdMeeting = new Meeting
        {
            Type = MeetingType.ScheduledMeeting,
            Topic = scheduleItem.Summary,
            StartTime = scheduleItem.StartUtc,
            Duration = (int)scheduleItem.Duration.TotalMinutes,
            Agenda = agenda.Substring(0, Math.Min(agenda.Length, 2000))
        };

        // Only events whose recurrence has a frequency become recurring meetings; all others stay
        // a single ScheduledMeeting.
        if (scheduleItem.Type == RecurringItemType.Event && scheduleItem.Recurrence.Frequency != RecurrenceFrequency.None)
        {
            var recurrence = scheduleItem.Recurrence;
            // Only daily, weekly and monthly map to a Zoom recurrence type, so any other frequency
            // is rejected before anything is posted.
            if (recurrence.Frequency != RecurrenceFrequency.Daily &&
                recurrence.Frequency != RecurrenceFrequency.Weekly &&
                recurrence.Frequency != RecurrenceFrequency.Monthly)
            {
                return new OnlineMeetingInfo(Resources.Base.ZoomRecurrenceUnsupported);
            }

            // Zoom needs an end for the series: an Until of DateTime.MinValue and a Count of 0
            // both mean unset, and having neither returns an error.
            if (recurrence.Until == DateTime.MinValue && recurrence.Count == 0)
            {
                return new OnlineMeetingInfo(Resources.Base.ZoomRecurrenceEndDateOrCount);
            }

            createdMeeting.Type = MeetingType.RecurringMeetingWithFixedTime;
            // The switch default cannot be reached here because other frequencies were rejected
            // above. An unset Count (0 or less) or Until (MinValue) leaves its end field null, so
            // only the given end is filled.
            createdMeeting.Recurrence = new Objects.Recurrence
            {
                Type = recurrence.Frequency switch
                {
                    RecurrenceFrequency.Daily => RecurrenceType.Daily,
                    RecurrenceFrequency.Weekly => RecurrenceType.Weekly,
                    RecurrenceFrequency.Monthly => RecurrenceType.Monthly,
                    _ => throw new ArgumentOutOfRangeException()
                },
                EndTimes = recurrence.Count <= 0 ? null : recurrence.Count,
                EndDateTime = recurrence.Until == DateTime.MinValue ? null : recurrence.Until,
                RepeatInterval = recurrence.Interval
            };

            // Add day definitions if required by frequency
            if (recurrence.Frequency == RecurrenceFrequency.Weekly)
            {
                // Each weekday's enum value is shifted up by one and joined with commas, so values
                // 1 and 3 become "2,4". With an empty ByDay, no weekly days are set.
                if (recurrence.ByDay.Any())
                {
                    createdMeeting.Recurrence.WeeklyDays = string.Join(
                        ",",
                        recurrence.ByDay.Select(w => (int)w.Day + 1));
                }
            }
            else if (recurrence.Frequency == RecurrenceFrequency.Monthly)
            {
                // A month-day rule takes precedence over a weekday rule, and only the first entry
                // of either list is used.
                if (recurrence.ByMonthDay.Any())
                {
                    createdMeeting.Recurrence.MonthlyDay = recurrence.ByMonthDay.First();
                }
                else if (recurrence.ByDay.Any())
                {
                    var day = recurrence.ByDay.First();
                    // OrderWeek is copied unchanged, while the weekday gets the same plus-one
                    // shift as in the weekly case.
                    createdMeeting.Recurrence.MonthlyWeek = day.OrderWeek;
                    createdMeeting.Recurrence.MonthlyWeekDay = (int)day.Day + 1;
                }
            }
        }

        if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.AutomaticRecording))
        {
            // Recording is set to "local" only when the flag was requested; otherwise the field
            // stays unset.
            createdMeeting.AutoRecording = "local";
        }

        if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.OnHold))
        {
            createdMeeting.WaitingRoom = true;
        }

        // A password is sent only when the flag is set and the requested value is not blank.
        if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.Password) &&
            !string.IsNullOrWhiteSpace(onlineMeetingOptions.RequestedPassword))
        {
            createdMeeting.Password = onlineMeetingOptions.RequestedPassword;
        }

        // Invitees are attached only when at least one address remains. The ??= keeps any Settings
        // object that already exists.
        var invitees = CreateMeetingInvitees(scheduleItem);
        if (invitees != null && invitees.Length > 0)
        {
            createdMeeting.Settings ??= new MeetingSettings();
            createdMeeting.Settings.MeetingInvitees = invitees;
        }

        // Serialization goes through the source-generated JSON context, the same one used to read
        // the responses.
        using var requestContent = JsonContent.Create(
            createdMeeting,
            ZoomJsonSourceGenerationContext.Default.Meeting);

        try
        {
            using var response = await httpClient.PostAsync("users/me/meetings", requestContent, cancellationToken).ConfigureAwait(false);

            //Authentication failed. Try again by removing saved credentials
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // On a 401, the saved credentials are dropped and authentication is forced (second
                // argument true). The method then calls itself, which rebuilds the request from
                // the event. This repeats until a response is not 401 or re-authentication fails.
                ClearSavedCredentials();

                if (!SetHttpClientAuthentication(cancellationToken, true)) return new OnlineMeetingInfo("Auth Error");

                //RECURSIVE
                return await ScheduleOnlineMeetingAsync(scheduleItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
            }

            if (!response.IsSuccessStatusCode)
            {
                // The error body is parsed as an ErrorMessage; a missing body or message falls
                // back to "Error".
                var error = await response.Content.ReadFromJsonAsync(ZoomJsonSourceGenerationContext.Default.ErrorMessage, cancellationToken: cancellationToken).ConfigureAwait(false);
                return new OnlineMeetingInfo(error?.Message ?? "Error");
            }

            var createdMeetingResponse = await response.Content.ReadFromJsonAsync(ZoomJsonSourceGenerationContext.Default.Meeting, cancellationToken).ConfigureAwait(false);
            if (createdMeetingResponse == null) return new OnlineMeetingInfo("createdMeeting null");
            // The join URL and id are both required before the event is modified, so an incomplete
            // response leaves the event unchanged.
            if (createdMeetingResponse.JoinUrl == null || !createdMeetingResponse.Id.HasValue)
            {
                return new OnlineMeetingInfo("createdMeeting payload error");
            }

            scheduleItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
            scheduleItem.OnlineMeetingId = createdMeetingResponse.Id;
            scheduleItem.OnlineMeetingUri = new Uri(createdMeetingResponse.JoinUrl);
            // When the meeting uses the personal meeting ID (UsePmi true), Pmi is shown as the
            // join id; otherwise the numeric id is converted to text.
            string meetingId = createdMeetingResponse.Settings?.UsePmi == true ? createdMeetingResponse.Pmi : createdMeetingResponse.Id.Value.ToString();
            onlineMeetingOptions.JoinMeetingId = meetingId;

            // Dial-in details are built only when global numbers exist. OrderBy on the boolean
            // places non-toll-free numbers (false) before toll-free ones (true) and keeps the
            // original order within each group. The passcode prefers the PSTN password and falls
            // back to the H323 one.
            if (createdMeetingResponse.Settings?.GlobalDialInNumbers?.Any() == true)
            {
                var dialInInformation = new DialInInformation
                {
                    MeetingId = meetingId,
                    Passcode = createdMeetingResponse.PSTNPassword ?? createdMeetingResponse.H323Password,
                    DialInNumbers = createdMeetingResponse.Settings.GlobalDialInNumbers.OrderBy(d => d.Type == "tollfree").Select(d => new Accounts.OnlineMeeting.DialInNumber
                    {
                        CountryName = d.CountryName,
                        Number = d.Number,
                        TollFree = d.Type == "tollfree"
                    }).ToList()
                };

                // This return skips the password copy below, so with dial-in numbers
                // RequestedPassword keeps the value the caller supplied.
                return new OnlineMeetingInfo(scheduleItem.OnlineMeetingUri, dialInInformation);
            }

            if (createdMeetingResponse.Password != null) onlineMeetingOptions.RequestedPassword = createdMeetingResponse.Password;
            // The Uri converts implicitly to OnlineMeetingInfo, carrying only the join link.
            return scheduleItem.OnlineMeetingUri;
        }
        catch (HttpRequestException e)
        {
            // Transport failures are returned as their exception message rather than rethrown.
            return new OnlineMeetingInfo(e.Message);
        }
        catch (HttpResponseException ex)
        {
            return new OnlineMeetingInfo(ex.Message);
        }
    }

    private static MeetingInvitee[] CreateMeetingInvitees(EventItem scheduleItem)
    {
        // + 1 for ':'
        int offset = "mailto".Length + 1;

        return scheduleItem.Attendees
            .Where(attendee => attendee.AttendeeAddress.IsAbsoluteUri &&
                               attendee.AttendeeAddress.Scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase))
            .Select(attendee => attendee.AttendeeAddress.OriginalString.Substring(offset).Trim())
            .Where(email => !string.IsNullOrWhiteSpace(email))
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .Select(email => new MeetingInvitee { Email = email })
            .ToArray();
    }

    /// <summary>
    /// Deletes the stored online meeting of the event and clears its meeting data
    /// </summary>
    public override async Task DeleteOnlineMeetingAsync(EventItem scheduleObject, CancellationToken cancellationToken)
    {
        // A failed authentication ends the call silently, leaving the event's meeting data in
        // place.
        if (!SetHttpClientAuthentication(cancellationToken)) return;

        try
        {
            // No cancellation token is passed to this request. The event's meeting fields are
            // cleared whatever status the response carries; if the request throws, the empty catch
            // leaves them as they were.
            using var response = await httpClient.DeleteAsync($"meetings/{scheduleObject.OnlineMeetingId}").ConfigureAwait(false);
            scheduleObject.OnlineMeetingId = null;
            scheduleObject.OnlineMeetingConfigurationUid = null;
            scheduleObject.OnlineMeetingUri = null;
        }
        catch
        {
        }
    }

    /// <summary>
    /// Schedules an instant online meeting
    /// </summary>
    public override async Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
    {
        // Follows the same authenticate, post and 401-retry pattern as a scheduled meeting, but
        // sends only the InstantMeeting type.
        if (!SetHttpClientAuthentication(cancellationToken)) return new OnlineMeetingInfo(Resources.Base.AuthenticationFailedError);

        var createdMeeting = new Meeting
        {
            Type = MeetingType.InstantMeeting
        };

        using var requestContent = JsonContent.Create(
            createdMeeting,
            ZoomJsonSourceGenerationContext.Default.Meeting);

        try
        {
            using var meetingResponse = await httpClient.PostAsync("users/me/meetings", requestContent, cancellationToken).ConfigureAwait(false);

            //Authentication failed. Try again by removing saved credentials
            if (meetingResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                ClearSavedCredentials();

                if (!SetHttpClientAuthentication(cancellationToken, true)) return new OnlineMeetingInfo(Resources.Base.AuthenticationFailedError);

                //RECURSIVE
                return await ScheduleInstantMeetingAsync(cancellationToken).ConfigureAwait(false);
            }

            if (!meetingResponse.IsSuccessStatusCode)
            {
                // A failure here returns the status code name, for example "BadRequest", instead
                // of parsing the error body.
                return new OnlineMeetingInfo(meetingResponse.StatusCode.ToString());
            }

            var meetingResult = await meetingResponse.Content.ReadFromJsonAsync(ZoomJsonSourceGenerationContext.Default.Meeting, cancellationToken).ConfigureAwait(false);
            if (meetingResult == null || meetingResult.JoinUrl == null) return new OnlineMeetingInfo("ERROR MEETING");

            // Only the join link is returned; unlike scheduled meetings, nothing is stored on an
            // event.
            return new Uri(meetingResult.JoinUrl);
        }
        catch (HttpRequestException e)
        {
            return new OnlineMeetingInfo(e.Message);
        }
        catch (HttpResponseException ex)
        {
            return new OnlineMeetingInfo(ex.Message);
        }
    }

    /// <summary>
    /// Fills the account's display name from the users/me profile and ignores any answer other than
    /// 200 OK.
    /// </summary>
    protected override async Task GetUsernameAsync(CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken)) return;

        try
        {
            using var response = await httpClient.GetAsync("users/me", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var user = await response.Content.ReadFromJsonAsync(ZoomJsonSourceGenerationContext.Default.User, cancellationToken).ConfigureAwait(false);
                if (user == null) return;

                // The record's with expression keeps the other credential fields and replaces only
                // Username, formatted as "First Last (email)".
                baseConfiguration.Credentials = baseConfiguration.Credentials with { Username = $"{user.FirstName} {user.LastName} ({user.Email})" };
            }
        }
        catch (HttpRequestException)
        {
        }
    }

    /// <summary>
    /// Revokes the stored token at the OAuth revoke endpoint and does nothing when no credentials
    /// are stored. The local httpClient shadows the shared field, so this request does not use the
    /// API base address or its authentication. The client id and secret are sent as UTF-8 Basic
    /// credentials, the token travels in the query string, and the response and any exception are
    /// discarded.
    /// </summary>
    public async Task RevokeAccessToken(string clientId, string clientSecret)
    {
        try
        {
            var credentials = GetCredentials(CancellationToken.None, false);
            if (credentials == null) return;

            var textWriter = interactionController.GetProtocolLog(baseConfiguration);

            using var httpClient = interactionController.CreateHttpClient(null, textWriter, false, true, false, null, true);

            string clientCredentials = Convert.ToBase64String(Encoding.GetEncoding("UTF-8").GetBytes(clientId + ":" + clientSecret));
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", clientCredentials);

            var clientCredential = credentials.GetClientCredential();
            using var response = await httpClient.PostAsync($"https://zoom.us/oauth/revoke?token={clientCredential.Password}", null, CancellationToken.None).ConfigureAwait(false);
        }
        catch (Exception)
        {
        }
    }
}
