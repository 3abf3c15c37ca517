using RenriVel.Accounts;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.OnlineMeeting.GoToMeeting.Objects;
using RenriVel.Protocols.OnlineMeeting.Resources;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Storage.Application.Event;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using OnlineMeetingInfo = RenriVel.Accounts.OnlineMeeting.OnlineMeetingInfo;

namespace RenriVel.Protocols.OnlineMeeting.GoToMeeting;

/// <summary>
/// GoToMeeting through its REST API (signed in with OAuth): scheduled and instant meetings are created with
/// POST meetings, and a scheduled one is removed again with DELETE meetings/{id}.
/// </summary>
public class GoToMeetingOnlineMeetingProvider : OnlineMeetingProviderBase
{
    // The answers name their members in other cases than the classes (joinURL, meetingid).
    private static readonly JsonSerializerOptions ResponseJsonSerializerOptions = new() { PropertyNameCaseInsensitive = true };

    public GoToMeetingOnlineMeetingProvider(IInteractionController interactionController, GoToMeetingAccountConfiguration configuration)
        : base(interactionController, configuration)
    {
        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        // The trailing slash keeps "G2M/rest/" in every relative request path.
        httpClient.BaseAddress = new Uri("https://api.getgo.com/G2M/rest/");
    }

    public override OnlineMeetingProperties OnlineMeetingProperties => OnlineMeetingProperties.None;

    public override Task<OnlineMeetingInfo> ScheduledOnlineMeetingRequestedAsync(EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
        => ScheduleOnlineMeetingAsync(eventItem, onlineMeetingOptions, cancellationToken);

    public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        var request = new MeetingRequest
        {
            Subject = eventItem.Summary,
            StartTime = eventItem.StartUtc,
            EndTime = eventItem.EndUtc,
        };
        var (meeting, error) = await CreateMeetingAsync(request, cancellationToken).ConfigureAwait(false);
        if (meeting == null)
            return error!;

        eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
        eventItem.OnlineMeetingId = meeting.MeetingId;
        eventItem.OnlineMeetingUri = new Uri(meeting.JoinUrl);
        return eventItem.OnlineMeetingUri;
    }

    /// <summary>An instant meeting starts now and lasts 30 minutes; it is stored on no event.</summary>
    public override async Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
    {
        var request = new MeetingRequest
        {
            Subject = Base.MSTeamsInstantMeeting,
            StartTime = DateTime.UtcNow,
            EndTime = DateTime.UtcNow.AddMinutes(30),
            MeetingType = "immediate",
        };
        var (meeting, error) = await CreateMeetingAsync(request, cancellationToken).ConfigureAwait(false);
        return meeting == null ? error! : new Uri(meeting.JoinUrl);
    }

    public override async Task DeleteOnlineMeetingAsync(EventItem eventItem, CancellationToken cancellationToken)
    {
        if (eventItem.OnlineMeetingId == null || !SetHttpClientAuthentication(cancellationToken))
            return;
        try
        {
            using var response = await httpClient.DeleteAsync($"meetings/{eventItem.OnlineMeetingId}", cancellationToken).ConfigureAwait(false);
            // A meeting the server no longer knows is gone as well.
            if (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.NotFound)
            {
                eventItem.OnlineMeetingId = null;
                eventItem.OnlineMeetingConfigurationUid = null;
                eventItem.OnlineMeetingUri = null;
            }
        }
        catch (HttpRequestException)
        {
        }
    }

    /// <summary>
    /// Posts the meeting; a 401 forgets the credentials, signs in again and repeats the request. Gives the created
    /// meeting, or null and the error to show.
    /// </summary>
    private async Task<(MeetingResponse? Meeting, OnlineMeetingInfo? Error)> CreateMeetingAsync(MeetingRequest request, CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
            return (null, new OnlineMeetingInfo(Base.AuthenticationFailedError));
        try
        {
            using var content = JsonContent.Create(request);
            using var response = await httpClient.PostAsync("meetings", content, cancellationToken).ConfigureAwait(false);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                ClearSavedCredentials();
                if (!SetHttpClientAuthentication(cancellationToken, true))
                    return (null, new OnlineMeetingInfo("Auth Error"));
                return await CreateMeetingAsync(request, cancellationToken).ConfigureAwait(false);
            }
            if (!response.IsSuccessStatusCode)
            {
                var error = await response.Content.ReadFromJsonAsync<Error>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
                return (null, new OnlineMeetingInfo(error?.Fault?.FaultString ?? error?.Message ?? "Error"));
            }
            // The answer is a list holding the one created meeting.
            var meetings = await response.Content.ReadFromJsonAsync<MeetingResponse[]>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
            var meeting = meetings?.FirstOrDefault();
            if (meeting?.JoinUrl == null)
                return (null, new OnlineMeetingInfo("createdMeeting null"));
            return (meeting, null);
        }
        catch (HttpRequestException ex)
        {
            return (null, new OnlineMeetingInfo(ex.Message));
        }
        catch (JsonException ex)
        {
            return (null, new OnlineMeetingInfo(ex.Message));
        }
    }
}
