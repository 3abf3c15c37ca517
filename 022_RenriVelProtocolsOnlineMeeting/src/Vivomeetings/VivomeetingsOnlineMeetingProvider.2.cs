/*
 * Creates and cancels meetings through the Vivomeetings enterprise REST API, using a shared
 * HttpClient that the constructor sets up with a JSON Accept header and a base address, so each
 * call posts to a relative path. Each operation first calls SetHttpClientAuthentication and gives
 * up at once if that fails. Both creation paths send a Conference body built from source-generated
 * JSON metadata. They then read back either an ErrorMessage or the created Conference and turn its
 * room URL into an OnlineMeetingInfo. Scheduled creation also writes the meeting id, URI and
 * configuration UID onto the event, and deletion later reads the id and clears all three.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Logging;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Common.Authentication;
using RenriVel.Protocols.Common.Easc;
using RenriVel.Protocols.OnlineMeeting.Resources;
using RenriVel.Protocols.OnlineMeeting.Vivomeetings.Objects;
using RenriVel.Schedule;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Storage;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Files;
using RenriVel.Utils.Text;
using Recurrence = RenriVel.Schedule.Recurrence;

namespace RenriVel.Protocols.OnlineMeeting.Vivomeetings;

public class VivomeetingsOnlineMeetingProvider : OnlineMeetingProviderBase
{
    /// <summary>
    /// Reports only the scheduled-meeting capability; the matching
    /// ScheduledOnlineMeetingRequestedAsync override simply forwards to ScheduleOnlineMeetingAsync.
    /// </summary>
    public override OnlineMeetingProperties OnlineMeetingProperties =>
        OnlineMeetingProperties.ScheduledOnlineMeetingRequested;

    public VivomeetingsOnlineMeetingProvider(IInteractionController interactionController, VivomeetingsAccountConfiguration configuration) : base(interactionController, configuration)
    {
        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        // The trailing slash matters: relative paths such as "conference/create" are appended
        // after enterprise_api instead of replacing that last path segment.
        httpClient.BaseAddress = new Uri("https://app.portal.vivomeetings.com/enterprise_api/");
    }

    public override async Task DeleteOnlineMeetingAsync(EventItem scheduleItem, CancellationToken cancellationToken)
    {
        // Without authentication the method returns quietly and the event keeps its meeting
        // fields.
        if (!SetHttpClientAuthentication(cancellationToken)) return;
        try
        {
            // The id stored on the event by ScheduleOnlineMeetingAsync identifies the conference
            // to cancel.
            CancelConference cancelConference = new CancelConference()
            {
                ConferenceId = (int?)scheduleItem.OnlineMeetingId
            };

            using JsonContent content = JsonContent.Create(cancelConference, VivomeetingsJsonSourceGenerationContext.Default.CancelConference);
            using HttpResponseMessage _ = await httpClient.PostAsync("conference/cancel", content, cancellationToken).ConfigureAwait(false);
            // These fields are cleared once the post returns without throwing, whatever status the
            // server sent. An exception skips the clearing and is swallowed by the empty catch
            // below.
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
        return await ScheduleOnlineMeetingAsync(scheduleItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
    }

    public override async Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
            return new OnlineMeetingInfo(Base.AuthenticationFailedError);

        // An instant meeting starts at the current UTC time, formatted as "yyyy-MM-dd HH:mm:ss"
        // with TimeZone "UTC", and always lasts 30 minutes.
        Conference vivoConference = new Conference()
        {
            Subject = Base.MSTeamsInstantMeeting,
            Agenda = string.Empty,
            Start = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
            TimeZone = "UTC",
            Duration = 30
        };

        using JsonContent content = JsonContent.Create(vivoConference, VivomeetingsJsonSourceGenerationContext.Default.Conference);
        try
        {
            using HttpResponseMessage meetingResponse = await httpClient.PostAsync("conference/create", content, cancellationToken).ConfigureAwait(false);
            // On 401 the saved credentials are dropped, authentication is forced again by the true
            // argument, and the whole method reruns with a freshly built request.
            if (meetingResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                ClearSavedCredentials();
                if (!SetHttpClientAuthentication(cancellationToken, true)) return new OnlineMeetingInfo("Auth Error");
                return await ScheduleInstantMeetingAsync(cancellationToken).ConfigureAwait(false);
            }
            if (!meetingResponse.IsSuccessStatusCode)
            {
                // A null body or a missing Error field falls back to "Error". Joining a
                // one-element list returns that element unchanged.
                ErrorMessage errorMessage = await meetingResponse.Content.ReadFromJsonAsync(VivomeetingsJsonSourceGenerationContext.Default.ErrorMessage, cancellationToken).ConfigureAwait(false);
                return new OnlineMeetingInfo(string.Join(' ', new List<string>()
                {
                    errorMessage?.Error ?? "Error",
                }));
            }
            Conference createdMeeting = await meetingResponse.Content.ReadFromJsonAsync(VivomeetingsJsonSourceGenerationContext.Default.Conference, cancellationToken).ConfigureAwait(false);
            if (createdMeeting == null) return new OnlineMeetingInfo("createdMeeting null");
            if (createdMeeting.RoomUrl == null) return new OnlineMeetingInfo("createdMeeting.RoomUrl null");

            // The Uri converts to OnlineMeetingInfo on return. Nothing about an instant meeting is
            // stored, so it cannot later be cancelled through DeleteOnlineMeetingAsync.
            return new Uri(createdMeeting.RoomUrl);
        }
        catch (HttpRequestException e) { return new OnlineMeetingInfo(e.Message); }
        catch (HttpResponseException e) { return new OnlineMeetingInfo(e.Message); }
    }

    public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
            return new OnlineMeetingInfo(Base.AuthenticationFailedError);

        // Only recurring items with a real frequency are rejected; a null Recurrence or an
        // Unspecified frequency still goes on to create a single meeting.
        if (eventItem.Type == Recurrence.RecurringItemType.Recurring && eventItem.Recurrence != null && eventItem.Recurrence?.Frequency != Recurrence.Frequency.Unspecified)
            return new OnlineMeetingInfo(Base.RecurrenceUnsupported);

        // The HTML description becomes plain-text agenda, keeping link targets rather than
        // stripping them.
        string agenda = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(eventItem.Description, stripHtmlLinks: false);
        Conference vivoConference = new Conference()
        {
            Subject = eventItem.Summary,
            Agenda = agenda,
            Start = eventItem.StartUtc.ToString("yyyy-MM-dd HH:mm:ss"),
            TimeZone = "UTC",
            Duration = (int)Math.Ceiling((eventItem.End - eventItem.Start).TotalMinutes)
        };

        using JsonContent content = JsonContent.Create(vivoConference, VivomeetingsJsonSourceGenerationContext.Default.Conference);
        try
        {
            using HttpResponseMessage meetingResponse = await httpClient.PostAsync("conference/create", content, cancellationToken).ConfigureAwait(false);
            // Same 401 handling as the instant path: clear credentials, force re-authentication,
            // then retry with the same event and options.
            if (meetingResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                ClearSavedCredentials();
                if (!SetHttpClientAuthentication(cancellationToken, true)) return new OnlineMeetingInfo("Auth Error");
                return await ScheduleOnlineMeetingAsync(eventItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
            }
            if (!meetingResponse.IsSuccessStatusCode)
            {
                ErrorMessage errorMessage = await meetingResponse.Content.ReadFromJsonAsync(VivomeetingsJsonSourceGenerationContext.Default.ErrorMessage, cancellationToken).ConfigureAwait(false);
                return new OnlineMeetingInfo(string.Join(' ', new List<string>()
                {
                    errorMessage?.Error ?? "Error",
                }));
            }
            Conference createdMeeting = await meetingResponse.Content.ReadFromJsonAsync(VivomeetingsJsonSourceGenerationContext.Default.Conference, cancellationToken).ConfigureAwait(false);
            if (createdMeeting == null) return new OnlineMeetingInfo("createdMeeting null");
            if (createdMeeting.RoomUrl == null) return new OnlineMeetingInfo("createdMeeting.RoomUrl null");
            // These three values let DeleteOnlineMeetingAsync find and later clear the meeting;
            // they are set only after a non-null room URL has been confirmed.
            eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
            eventItem.OnlineMeetingId = createdMeeting.ConferenceId;
            eventItem.OnlineMeetingUri = new Uri(createdMeeting.RoomUrl);

            return eventItem.OnlineMeetingUri;
        }
        catch (HttpRequestException e) { return new OnlineMeetingInfo(e.Message); }
        catch (HttpResponseException e) { return new OnlineMeetingInfo(e.Message); }
    }

    protected override async Task GetUsernameAsync(CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken)) return;

        // Only HttpRequestException is caught here; any other failure, such as a JSON error while
        // reading the host, reaches the caller.
        try
        {
            using HttpResponseMessage response = await httpClient.PostAsync("host/fetch", null, cancellationToken).ConfigureAwait(false);
            // Only an exact 200 updates the username; any other status is ignored without an
            // error.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                Host result = await response.Content.ReadFromJsonAsync(VivomeetingsJsonSourceGenerationContext.Default.Host, cancellationToken).ConfigureAwait(false);

                if (result == null)
                    return;

                // A copy of the credentials record replaces only Username with the form "Name
                // (Email)"; all other credential fields are carried over unchanged.
                baseConfiguration.Credentials = baseConfiguration.Credentials with {
                    Username = $"{result.Name} ({result.Email})"
                };
            }
        }
        catch (HttpRequestException)
        {
        }
    }
}
