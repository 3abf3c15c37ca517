/*
 * Implements a Microsoft Teams online-meeting provider that works through Microsoft Graph as the
 * signed-in user. For an event that already exists on the server, it turns the local ID into a
 * Graph event ID (or finds the event by iCalUid) and patches that event into an online meeting.
 * When that fails or the event is new, it creates a Graph calendar event with a Teams meeting
 * instead, or a standalone online meeting for accounts without a calendar. GetUsernameAsync fills
 * the shared hasCalendar flag and the account details that the creation paths read before choosing
 * a route. Each path authenticates first; on a 401 it clears saved credentials, forces
 * authentication and reruns itself, and most HTTP failures come back as OnlineMeetingInfo error
 * texts.
 */
using System.Buffers;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Authentication;
using RenriVel.Schedule;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Schedule.Recurrence;
using RenriVel.Protocols.Authentication.OAuth;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;
using RenriVel.Storage.Application.Event;
using RenriVel.Protocols.AirSync;
using EventResources = RenriVel.Protocols.OnlineMeeting.Resources;
using RenriVel.Protocols.OnlineMeeting.Resources;
using RenriVel.Schedule.TimeZone;
using DayOfWeek = RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects.DayOfWeek;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams;

/// <summary>
/// Provider built on OnlineMeetingProviderBase; httpClient, baseConfiguration, hasCalendar and the
/// authentication helpers are used here but not declared in this class body.
/// </summary>
public class MicrosoftTeamsOnlineMeetingProvider : OnlineMeetingProviderBase
{
    /// <summary>
    /// Fixed marker URI that ScheduledOnlineMeetingRequestedAsync writes onto an event in place of
    /// a real join link, before any Teams meeting exists.
    /// </summary>
    private static readonly Uri BookIndicationUri = new Uri("zaltavik:msteams/create", UriKind.Absolute);

    /// <summary>
    /// Tells callers of the base type that this provider reports OnlineMeetingProperties.Both.
    /// </summary>
    public override OnlineMeetingProperties OnlineMeetingProperties => OnlineMeetingProperties.Both;

    /// <summary>
    /// Every request asks for JSON, and relative paths such as "calendar" or "translateExchangeIds"
    /// resolve against the Graph v1.0 /me/ endpoint, so all calls in this class act on the
    /// signed-in user.
    /// </summary>
    public MicrosoftTeamsOnlineMeetingProvider(IInteractionController interactionController, MicrosoftTeamsAccountConfiguration configuration) : base(interactionController, configuration)
    {
        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        // The trailing slash matters: under standard Uri resolution, a relative path appends after
        // "me/", whereas without the slash it would replace the "me" segment.
        httpClient.BaseAddress = new Uri($"https://graph.microsoft.com/v1.0/me/");
    }

    /// <summary>
    /// Null when the configuration is not a MicrosoftTeamsAccountConfiguration; GetUsernameAsync
    /// sets it to the user principal name.
    /// </summary>
    public string? EmailAddress => (baseConfiguration as MicrosoftTeamsAccountConfiguration)?.EmailAddress;

    /// <summary>
    /// Makes no Graph call: it only ties the event to this configuration and stamps the marker URI,
    /// then returns null because no meeting exists yet.
    /// </summary>
    public override Task<OnlineMeetingInfo?> ScheduledOnlineMeetingRequestedAsync(Storage.Application.Event.EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
        eventItem.OnlineMeetingUri = BookIndicationUri;

        return Task.FromResult<OnlineMeetingInfo?>(null);
    }

    /// <summary>
    /// Existing-event path: resolves the Graph ID of the event, reads that event's calendar for its
    /// default online meeting provider, and patches the event into an online meeting. The result is
    /// the join URI or an OnlineMeetingInfo holding error text. Several failure points hand off to
    /// ScheduleOnlineMeetingWithEventCreation, which creates a separate event instead.
    /// </summary>
    public override async Task<OnlineMeetingInfo?> ScheduleOnlineMeetingAsync(Storage.Application.Event.EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        // Without an authorization header no request is sent; the localized authentication error
        // is returned.
        if (!SetHttpClientAuthentication(cancellationToken))
            return new OnlineMeetingInfo(EventResources.Base.AuthenticationFailedError);

        // An event with no UniqueId has no server copy to translate, so it goes straight to the
        // creation path.
        if (eventItem.DataObject.UniqueId is null)
        {
            // Invitation recipients retrieval: For some reason, when creating event with the attendees from another account in MS Teams, the invitation isn't send to the recipients.
            // Even in MS Teams web interface (https://teams.microsoft.com), such invitation cannot be sent.
            // This can be solved by creating the Teams Meeting through the calendar event object.
            // The only disadvantage is that the calendar event itself is created too, which cannot be prevented.
            // However, as the calendar event creation will be later synced where it will replace the one that was really created,
            // it's really just questionable whether it really matters.
            return await ScheduleOnlineMeetingWithEventCreation(eventItem, cancellationToken).ConfigureAwait(false);
        }

        try
        {
            // Translate the unique event ID (which for sure belogs to some event we know) to the MS Teams event ID
            var translateIds = new TranslateExchangeIds()
            {
                InputIds = new[] { eventItem.DataObject.UniqueId.ToString() }
            };

            using JsonContent content = JsonContent.Create(translateIds, MicrosoftTeamsJsonSourceGenerationContext.Default.TranslateExchangeIds);
            // Sends exactly one ID, so the response list holds a single entry describing that ID.
            using var translateResponse = await httpClient.PostAsync("translateExchangeIds", content, cancellationToken).ConfigureAwait(false);
            
            // On 401 the saved credentials are dropped, authentication is forced (second argument
            // true), and the whole method reruns from the start; if the forced authentication
            // fails the caller gets "Auth Error".
            if (translateResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                ClearSavedCredentials();
                if (!SetHttpClientAuthentication(cancellationToken, true))
                    return new OnlineMeetingInfo("Auth Error");

                return await ScheduleOnlineMeetingAsync(eventItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
            }

            // Any other failure status reads Graph's error body and returns its message, or
            // "ERROR" when the body carries none.
            if (!translateResponse.IsSuccessStatusCode)
            {
                var errorResponse = await translateResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
                return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR");
            }

            TranslateExchangeIdsResponse? convertedIds = await translateResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.TranslateExchangeIdsResponse, cancellationToken).ConfigureAwait(false);
            if (convertedIds is null)
                return new OnlineMeetingInfo("Translate IDs null");

            string? translatedUniqueId = null;
            // The first entry is the result for the single ID sent; ErrorDetails set on it means
            // the translation failed.
            var first = convertedIds.Value.First();
            if (first.ErrorDetails is not null)
            {
                bool eventFound = false;
                // Translate IDs fails if there the other attendee is internal - belonging to the same ORG.
                // In that case, we can search for the event using the Calendar API and iCalUid.
                if (!string.IsNullOrWhiteSpace(eventItem.ComponentUid))
                {
                    // The component UID is converted to its Outlook form and matched against
                    // iCalUid; $select=id keeps the response to event IDs only.
                    using var searchByICalIdResponse = await httpClient.GetAsync($"calendar/events?$filter=iCalUid eq '{AirSyncAccount.UidToOutlookUid(eventItem.ComponentUid)}'&$select=id", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    if (searchByICalIdResponse.IsSuccessStatusCode)
                    {
                        var eventSearch = await searchByICalIdResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.EventSearch, cancellationToken).ConfigureAwait(false);
                        if (eventSearch is not null)
                        {
                            // Only the first match is used; no match or a failed search leaves
                            // eventFound false.
                            var eventItemResult = eventSearch.Value.FirstOrDefault();
                            if (eventItemResult?.Id is not null)
                            {
                                eventFound = true;
                                translatedUniqueId = eventItemResult.Id;
                            }
                        }
                    }
                }

                // Neither translation nor iCalUid search found the event, so a new event carrying
                // the meeting is created.
                if (!eventFound)
                {
                    // Still not found, recall the event creation process in the MS Teams.
                    return await ScheduleOnlineMeetingWithEventCreation(eventItem, cancellationToken).ConfigureAwait(false);
                }
            }
            else
            {
                // On a successful translation TargetId is the Graph event ID.
                translatedUniqueId = first.TargetId;
            }

            // Catches a translation or search result whose ID came back null or empty.
            if (string.IsNullOrEmpty(translatedUniqueId))
                return new OnlineMeetingInfo("translatedUniqueId null");
            
            // $expand=calendar returns the event's calendar with it, so its Id is available for
            // the calendar request below.
            using var eventResponse = await httpClient.GetAsync($"calendar/events/{translatedUniqueId}?$expand=calendar", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);

            if (!eventResponse.IsSuccessStatusCode)
            {
                // A 404 here is treated like a failed lookup and routed to event creation; any
                // other failure status returns Graph's error message.
                if (eventResponse.StatusCode == HttpStatusCode.NotFound)
                {
                    // The error in resolving the thread UID to MSTeams UID doesn't necessarily mean, that the event isn't there.
                    // docs.microsoft.com/en-us/graph/api/user-translateexchangeids?view=graph-rest-1.0&tabs=http#error-codes
                    // Trying yet another way in order to retrieve the Teams Meeting URL
                    // The only disadvantage is that the calendar event itself is created too, which cannot be prevented.
                    return await ScheduleOnlineMeetingWithEventCreation(eventItem, cancellationToken).ConfigureAwait(false);
                }

                var errorResponse = await eventResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
                return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR");
            }

            var graphEventItem = await eventResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Event, cancellationToken).ConfigureAwait(false);
            if (graphEventItem?.Calendar is null || string.IsNullOrEmpty(graphEventItem.Calendar.Id))
                return new OnlineMeetingInfo("GraphEventItem[.Calendar][.Id] null");
            // The full calendar is fetched because its DefaultOnlineMeetingProvider decides which
            // provider the patch asks for.
            using var calendarResponse = await httpClient.GetAsync($"calendars/{graphEventItem.Calendar.Id}", cancellationToken).ConfigureAwait(false);
            if (!calendarResponse.IsSuccessStatusCode)
            {
                var errorResponse = await calendarResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
                return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR");
            }
            var calendarItem = await calendarResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Calendar, cancellationToken).ConfigureAwait(false);
            if (calendarItem is null)
                return new OnlineMeetingInfo("CalendarItem null");
            // An Unknown provider means Teams meetings cannot be attached to this calendar; the
            // localized message is returned and nothing is patched.
            if (calendarItem.DefaultOnlineMeetingProvider == OnlineMeetingProvider.Unknown)
                return new OnlineMeetingInfo(EventResources.Base.MSTeamsNoDefaultCalendar);

            // The patch object sets only the online-meeting flag and the provider taken from the
            // event's own calendar.
            var patchData = new Event
            {
                IsOnlineMeeting = true,
                OnlineMeetingProvider = calendarItem.DefaultOnlineMeetingProvider
            };
            using JsonContent patchDataContent = JsonContent.Create(patchData, MicrosoftTeamsJsonSourceGenerationContext.Default.Event);

            // Graph answers the PATCH with the updated event, whose body is read below for the
            // join link.
            using var patchResponse = await httpClient.PatchAsync($"calendar/events/{translatedUniqueId}", patchDataContent, cancellationToken).ConfigureAwait(false);

            if (!patchResponse.IsSuccessStatusCode)
            {
                var errorResponse = await patchResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
                return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR");
            }
            
            // The variable now holds the patched event; its OnlineMeeting.JoinUrl is the Teams
            // link.
            graphEventItem = await patchResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Event, cancellationToken).ConfigureAwait(false);
            if (graphEventItem is null)
                return new OnlineMeetingInfo("GraphEventItem null");
            if (graphEventItem.OnlineMeeting?.JoinUrl is null)
                return new OnlineMeetingInfo("JoinUrl null");

            // ChangeKey is stored as VersionId (empty string if absent) so the local copy carries
            // the server version produced by the patch.
            eventItem.DataObject.VersionId = graphEventItem.ChangeKey ?? string.Empty;
            // Support for body updates on the fly
            eventItem.DataObject.Description = graphEventItem.Body?.Content;
            // The local object keeps the join URI, and the same URI is returned to the caller.
            eventItem.DataObject.OnlineMeetingUri = new Uri(graphEventItem.OnlineMeeting.JoinUrl);
            return eventItem.DataObject.OnlineMeetingUri;
        }
        catch (HttpRequestException ex)
        {
            // Network and response exceptions become error texts; any other exception type
            // propagates to the caller.
            return new OnlineMeetingInfo(ex.Message);
        }
        catch (HttpResponseException ex)
        {
            return new OnlineMeetingInfo(ex.Message);
        }
    }

    /// <summary>
    /// Creation path: posts a new Graph calendar event flagged as an online meeting, built from the
    /// local event's times, subject, body and recurrence, then records the join link, Graph event
    /// ID and configuration on the local event and appends the link to its description. Accounts
    /// known to lack a calendar are routed to ScheduleOnlineMeetingWithouCalendar.
    /// </summary>
    private async Task<OnlineMeetingInfo?> ScheduleOnlineMeetingWithEventCreation(Storage.Application.Event.EventItem eventItem, CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
            return new OnlineMeetingInfo(EventResources.Base.AuthenticationFailedError);

        // Null means GetUsernameAsync has not yet recorded whether a calendar exists; after a 500
        // ms pause, in case another call is already fetching it, the method runs GetUsernameAsync
        // itself if the flag is still null.
        if (hasCalendar is null)
        {
            await Task.Delay(500, cancellationToken).ConfigureAwait(false); // Wait to give other accesses a chance
            if (hasCalendar is null)
                await GetUsernameAsync(cancellationToken).ConfigureAwait(false); // Trigger username & provider retrieval while scheduling online meeting.
        }

        // GetValueOrDefault(true) treats a still-null flag (for example after a network error in
        // GetUsernameAsync) as having a calendar, so only an explicit false takes the
        // standalone-meeting route.
        if (hasCalendar.GetValueOrDefault(true) is false)
            return await ScheduleOnlineMeetingWithouCalendar(eventItem, cancellationToken).ConfigureAwait(false);

        try
        {
            // GET "calendar" returns the user's default calendar, where the new event will be
            // created.
            using var calendarResponse = await httpClient.GetAsync($"calendar", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
            // Same 401 handling as the existing-event path: clear, force authentication, rerun
            // this method.
            if (calendarResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                ClearSavedCredentials();
                if (!SetHttpClientAuthentication(cancellationToken, true))
                    return new OnlineMeetingInfo("Auth Error");

                return await ScheduleOnlineMeetingWithEventCreation(eventItem, cancellationToken).ConfigureAwait(false);
            }
            if (!calendarResponse.IsSuccessStatusCode)
            {
                var errorResponse = await calendarResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
                return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR");
            }
            Calendar? defaultCalendar;
            try
            {
                // A body that is not valid Calendar JSON yields an error text holding the status
                // code instead of an exception.
                defaultCalendar = await calendarResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Calendar, cancellationToken).ConfigureAwait(false);
            }
            catch
            {
                return new OnlineMeetingInfo($"GraphResponse {calendarResponse.StatusCode}");
            }
            if (defaultCalendar is null)
                return new OnlineMeetingInfo($"Calendar null");
            // An Unknown provider means the default calendar cannot host Teams meetings, so the
            // localized message is returned before anything is created.
            if (defaultCalendar is null || defaultCalendar.DefaultOnlineMeetingProvider == OnlineMeetingProvider.Unknown)
                return new OnlineMeetingInfo(EventResources.Base.MSTeamsNoDefaultCalendar);

            // Floating time zones are sent as the local machine's zone ID, other events use their
            // own zone IDs. Recurrence is only converted for Recurring items, and
            // ConvertRecurrence returns null for unsupported rules, in which case the event is
            // created without recurrence.
            var initialGraphEvent = new Event
            {
                IsOnlineMeeting = true,
                OnlineMeetingProvider = defaultCalendar.DefaultOnlineMeetingProvider,
                Start = new DateTimeTimeZone((eventItem.Start), (eventItem?.StartTimeZone == TimeZoneConvert.Floating) ? TimeZoneInfo.Local.Id : eventItem?.StartTimeZone.Id),
                End = new DateTimeTimeZone((eventItem.End), (eventItem?.EndTimeZone == TimeZoneConvert.Floating) ? TimeZoneInfo.Local.Id : eventItem?.EndTimeZone.Id),
                Subject = eventItem!.Summary,
                Body = new Body(eventItem.Description),
                IsAllDay = ScheduleUtils.IsAllDay(eventItem),
                Recurrence = (eventItem.Type == RecurringItemType.Recurring) ? ConvertRecurrence(eventItem.Recurrence) : null
            };
            // For a recurring event the end becomes local start plus RecurrenceDuration; for
            // example, a 09:00 start with a 30-minute duration gives an end of 09:30.
            if (initialGraphEvent.Recurrence is not null)
            {
                // End date must be set correctly in case of recurring events (docs.microsoft.com/en-us/graph/api/resources/event?view=graph-rest-1.0#properties)
                initialGraphEvent.End.DateTime = eventItem.StartLocal + eventItem.Recurrence.RecurrenceDuration;
            }

            using JsonContent content = JsonContent.Create(initialGraphEvent, MicrosoftTeamsJsonSourceGenerationContext.Default.Event);
            // This POST creates the extra calendar event mentioned in the comments of
            // ScheduleOnlineMeetingAsync.
            using var eventResponse = await httpClient.PostAsync($"calendar/events", content, cancellationToken).ConfigureAwait(false);
            if (!eventResponse.IsSuccessStatusCode)
            {
                var errorResponse = await eventResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
                return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR");
            }

            var graphEventItem = await eventResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Event, cancellationToken).ConfigureAwait(false);
            if (graphEventItem is null)
                return new OnlineMeetingInfo("Event null");
            if (graphEventItem.OnlineMeeting?.JoinUrl is null)
                return new OnlineMeetingInfo("JoinUrl null");

            // The join URL is parsed once and reused for the local event and for the description
            // text.
            var joinUri = new Uri(graphEventItem.OnlineMeeting.JoinUrl);

            eventItem.DataObject.OnlineMeetingUri = joinUri;
            eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
            // The Graph event ID is stored as OnlineMeetingId; DeleteOnlineMeetingAsync later
            // sends it in its DELETE request.
            eventItem.OnlineMeetingId = graphEventItem.Id ?? string.Empty;
            // For an HTML description, every closing html tag (matched case-insensitively) is
            // replaced with a block holding the meeting text and a link, and the tag is added back
            // after it, so the link lands inside the document.
            if (eventItem.Description.Contains("</html>", StringComparison.OrdinalIgnoreCase))
            {
                var addition = $"<div x-em-onlineMeetingInfo><hr><div>{Schedule.Resources.UI_base.OnlineMeetingDescriptionText} <a href=\"{joinUri.AbsoluteUri}\">{eventItem.OnlineMeetingUri}</a></div></div></html>";
                eventItem.Description = eventItem.Description.Replace("</html>", addition, StringComparison.OrdinalIgnoreCase);
            }
            else
            {
                // Plain text gets two line breaks before the link only when it already has
                // content: "Agenda" becomes "Agenda<br /><br />" plus the meeting text, a space
                // and the URL, while an empty description gets just the text and URL.
                if (eventItem.Description != String.Empty)
                    eventItem.Description += "<br /><br />";
                eventItem.Description += Schedule.Resources.UI_base.OnlineMeetingDescriptionText + " " + joinUri.AbsoluteUri;
            }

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

    /// <summary>
    /// Standalone path for accounts without a calendar: POST onlineMeetings creates a meeting with
    /// no calendar event. A null eventItem means an instant meeting, and nothing local is updated.
    /// </summary>
    private async Task<OnlineMeetingInfo?> ScheduleOnlineMeetingWithouCalendar(Storage.Application.Event.EventItem? eventItem, CancellationToken cancellationToken)
    {
        try
        {
            // With an event, its UTC start and end are used; without one the meeting runs from now
            // for one hour. The subject is cut to 2000 characters (a 2500-character summary keeps
            // its first 2000), and a null event gets the localized instant-meeting title.
            var onlineMeeting = new Objects.OnlineMeeting
            {
                StartDateTime = eventItem?.StartUtc ?? DateTime.Now,
                EndDateTime = eventItem?.EndUtc ?? DateTime.Now.AddHours(1),
                Subject = eventItem?.Summary[..Math.Min(eventItem.Summary.Length, 2000)] ?? EventResources.Base.MSTeamsInstantMeeting
            };
            // For a recurring rule the end is moved to start plus RecurrenceDuration, as in the
            // creation path.
            if (eventItem is not null && eventItem!.Recurrence.Frequency != RecurrenceFrequency.None)
            {
                // End date must be set correctly in case of recurring events (docs.microsoft.com/en-us/graph/api/resources/event?view=graph-rest-1.0#properties)
                onlineMeeting.EndDateTime = onlineMeeting.StartDateTime + eventItem.Recurrence.RecurrenceDuration;
            }
            using JsonContent content = JsonContent.Create(onlineMeeting, MicrosoftTeamsJsonSourceGenerationContext.Default.OnlineMeeting);
            // A 401 clears credentials, forces authentication and reruns this method with the same
            // event.
            using var eventResponse = await httpClient.PostAsync($"onlineMeetings", content, cancellationToken).ConfigureAwait(false);
            if (eventResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                ClearSavedCredentials();
                if (!SetHttpClientAuthentication(cancellationToken, true))
                    return new OnlineMeetingInfo("Auth Error");

                return await ScheduleOnlineMeetingWithouCalendar(eventItem, cancellationToken).ConfigureAwait(false);
            }
            if (!eventResponse.IsSuccessStatusCode)
            {
                var errorResponse = await eventResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
                return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR");
            }

            // Standalone meetings expose their link as JoinWebUrl rather than an event's
            // OnlineMeeting.JoinUrl.
            var meetingItem = await eventResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.OnlineMeeting, cancellationToken).ConfigureAwait(false);
            if (meetingItem is null)
                return new OnlineMeetingInfo("Event null");
            if (meetingItem.JoinWebUrl is null)
                return new OnlineMeetingInfo("JoinWebUrl null");

            var uri = new Uri(meetingItem.JoinWebUrl);
            // With an event, the link, meeting ID and configuration are recorded and the
            // description gets a rule and anchor (HTML) or line breaks and the bare URL (plain
            // text). Unlike the creation path, no meeting text is added. Without an event the URI
            // is simply wrapped and returned.
            if (eventItem is not null)
            {
                eventItem.DataObject.OnlineMeetingUri = uri;
                eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
                eventItem.OnlineMeetingId = meetingItem.Id ?? string.Empty;
                if (eventItem.Description.Contains("</html>", StringComparison.OrdinalIgnoreCase))
                    eventItem.Description = eventItem.Description.Replace("</html>", $"<hr><div><a href=\"{uri.AbsoluteUri}\">{eventItem.OnlineMeetingUri}</a></div></html>", StringComparison.OrdinalIgnoreCase);
                else
                {
                    string meetingLine = string.Empty;
                    if (eventItem.Description != String.Empty)
                        meetingLine += "<br /><br />";
                    meetingLine += uri.AbsoluteUri;
                    eventItem.Description += meetingLine;
                }
                return eventItem.DataObject.OnlineMeetingUri;
            }
            else
                return new OnlineMeetingInfo(uri);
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
    /// Sends DELETE for events/{OnlineMeetingId}, then clears the three online-meeting fields
    /// whatever status came back, because HttpClient does not throw on error statuses. An exception
    /// skips the clearing and is swallowed.
    /// </summary>
    public override async Task DeleteOnlineMeetingAsync(Storage.Application.Event.EventItem scheduleObject, CancellationToken cancellationToken)
    {
        // Without authentication nothing is sent and the event's meeting fields stay as they are.
        if (!SetHttpClientAuthentication(cancellationToken))
            return;

        try
        {
            // Access only works when the account is the one who has scheduled the meeting - at least it should be...
            using var response = await httpClient.DeleteAsync($"events/{scheduleObject.OnlineMeetingId}").ConfigureAwait(false);
            scheduleObject.OnlineMeetingId = null;
            scheduleObject.OnlineMeetingConfigurationUid = null!;
            scheduleObject.OnlineMeetingUri = null!;
        }
        catch
        {
            // The meeting maybe doesn't exists - in that case we shouldn't beposing any issues
        }
    }

    /// <summary>
    /// Instant meeting with no local event: uses the same calendar check as the creation path, then
    /// posts a one-hour event starting now in the local zone with reminders off. Failure statuses
    /// return only the status code, not Graph's error message, and this method catches no HTTP
    /// exceptions, so they reach the caller.
    /// </summary>
    public override async Task<OnlineMeetingInfo?> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
            return new OnlineMeetingInfo(EventResources.Base.AuthenticationFailedError);

        if (hasCalendar is null)
        {
            await Task.Delay(500, cancellationToken).ConfigureAwait(false); // Wait to give other accesses a chance
            if (hasCalendar is null)
                await GetUsernameAsync(cancellationToken).ConfigureAwait(false); // Trigger username & provider retrieval while scheduling online meeting.
        }

        if (hasCalendar.GetValueOrDefault(true) is false)
            return await ScheduleOnlineMeetingWithouCalendar(null, cancellationToken).ConfigureAwait(false) ?? new OnlineMeetingInfo("JoinUrl null");

        using var calendarResponse = await httpClient.GetAsync("calendar", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
        if (calendarResponse.StatusCode == HttpStatusCode.Unauthorized)
        {
            ClearSavedCredentials();
            if (!SetHttpClientAuthentication(cancellationToken, true))
                return new OnlineMeetingInfo(EventResources.Base.AuthenticationFailedError);

            // After forced reauthentication the whole instant-meeting flow reruns, including the
            // calendar check.
            return await ScheduleInstantMeetingAsync(cancellationToken).ConfigureAwait(false);
        }
        if (!calendarResponse.IsSuccessStatusCode)
        {
            return new OnlineMeetingInfo($"GraphResponse {calendarResponse.StatusCode}");
        }

        Calendar? defaultCalendar;
        try
        {
            defaultCalendar = await calendarResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Calendar, cancellationToken).ConfigureAwait(false);
        }
        catch
        {
            return new OnlineMeetingInfo($"GraphResponse {calendarResponse.StatusCode}");
        }
        if (defaultCalendar is null)
            return new OnlineMeetingInfo("DefaultCalendar null");
        if (defaultCalendar.DefaultOnlineMeetingProvider == OnlineMeetingProvider.Unknown)
            return new OnlineMeetingInfo($"Meeting provider error {defaultCalendar.DefaultOnlineMeetingProvider}");

        var initialGraphEvent = new Event
        {
            IsOnlineMeeting = true,
            OnlineMeetingProvider = defaultCalendar.DefaultOnlineMeetingProvider,
            Start = new DateTimeTimeZone(DateTime.Now, TimeZoneInfo.Local.Id),
            End = new DateTimeTimeZone(DateTime.Now.AddHours(1), TimeZoneInfo.Local.Id),
            Subject = Base.MSTeamsInstantMeeting,
            IsReminderOn = false
        };
        using JsonContent content = JsonContent.Create(initialGraphEvent, MicrosoftTeamsJsonSourceGenerationContext.Default.Event);

        using var eventResponse = await httpClient.PostAsync($"calendar/events", content, cancellationToken).ConfigureAwait(false);
        if (!eventResponse.IsSuccessStatusCode)
        {
            return new OnlineMeetingInfo($"GraphResponse {eventResponse.StatusCode}");
        }

        var graphEventItem = await eventResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Event, cancellationToken).ConfigureAwait(false);
        if (graphEventItem is null)
            return new OnlineMeetingInfo("GraphEventItem null");
        if (graphEventItem.OnlineMeeting?.JoinUrl is null)
            return new OnlineMeetingInfo("JoinUrl null");

        // The Uri converts implicitly to the OnlineMeetingInfo result.
        return new Uri(graphEventItem.OnlineMeeting.JoinUrl);
    }

    /// <summary>
    /// Starts the calendar and profile requests before awaiting either, so they run concurrently.
    /// The calendar response sets hasCalendar and the account's DefaultProvider, and the profile
    /// response sets the displayed username and EmailAddress. An authentication failure returns
    /// early and leaves hasCalendar unchanged.
    /// </summary>
    protected override async Task GetUsernameAsync(CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
            return;

        try
        {
            Task<HttpResponseMessage> getCalendarTask = httpClient.GetAsync($"calendar", HttpCompletionOption.ResponseHeadersRead, cancellationToken);
            // The empty relative path resolves to the /me/ base itself, which returns the user's
            // profile.
            Task<HttpResponseMessage> getUserTask = httpClient.GetAsync($"", cancellationToken);

            using var defaultCalendarResponse = await getCalendarTask.ConfigureAwait(false);
            using var userResponse = await getUserTask.ConfigureAwait(false);

            // The null-forgiving uses below rely on this provider always being built with a
            // MicrosoftTeamsAccountConfiguration, as its constructor requires.
            var msTeamsConfiguration = baseConfiguration as MicrosoftTeamsAccountConfiguration;
            
            // Only 200 counts as having a calendar; any other status, including transient errors,
            // sets hasCalendar to false.
            if (defaultCalendarResponse.StatusCode == HttpStatusCode.OK)
            {
                var defaultCalendar = await defaultCalendarResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Calendar, cancellationToken).ConfigureAwait(false);
                if (defaultCalendar is not null)
                    msTeamsConfiguration!.DefaultProvider = defaultCalendar.DefaultOnlineMeetingProvider;
                // hasCalendar becomes true even when the calendar body deserializes to null;
                // DefaultProvider is then left unchanged.
                hasCalendar = true;
            }
            else
                hasCalendar = false; // Personal accounts in teams don't have any calendars.

            if (userResponse.StatusCode == HttpStatusCode.OK)
            {
                var user = await userResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.User, cancellationToken).ConfigureAwait(false);
                // A null profile returns without touching the credentials or the email address.
                if (user is null)
                    return;

                // The record "with" expression copies the credentials with only Username changed,
                // here to the form "DisplayName (UserPrincipalName)".
                baseConfiguration.Credentials = baseConfiguration.Credentials with { Username = $"{user.DisplayName} ({user.UserPrincipalName})" };
                msTeamsConfiguration!.EmailAddress = user.UserPrincipalName;
            }
        }
        catch (HttpRequestException)
        {
            // There can be DNS errors trown if the client is working offline / without internet access
        }
    }

    /// <summary>
    /// Maps an iCalendar-style rule to a Graph PatternedRecurrence. Returns null for frequency
    /// None, for frequencies other than daily, weekly, monthly and yearly, and for monthly or
    /// yearly rules whose BYMONTHDAY/BYDAY/BYMONTH counts fit none of the handled shapes.
    /// </summary>
    internal static PatternedRecurrence? ConvertRecurrence(IRecurrenceRule recurrence)
    {
        if (recurrence.Frequency == RecurrenceFrequency.None)
            return null;

        // WeekStart is cast through wDay to the Graph DayOfWeek enum, so the conversion depends on
        // their numeric values matching.
        var result = new PatternedRecurrence()
        {
            Pattern = new RecurrencePattern()
            {
                Interval = recurrence.Interval,
                FirstDayOfWeek = (DayOfWeek)((wDay)recurrence.WeekStart)
            }
        };
        // Until wins over Count: a set Until gives EndDate; otherwise Count 5 gives Numbered with
        // five occurrences; neither gives NoEnd.
        result.Range = new RecurrenceRange()
        {
            Type = (recurrence.Until != DateTime.MinValue) ? RecurrenceRangeType.EndDate : ((recurrence.Count > 0) ? RecurrenceRangeType.Numbered : RecurrenceRangeType.NoEnd),
            NumberOfOccurrences = (recurrence.Count > 0) ? recurrence.Count : null,
            EndDate = new Date(recurrence.Until.Year, recurrence.Until.Month, recurrence.Until.Day).ToString(),
            StartDate = new Date(recurrence.RecurrenceStart.Year, recurrence.RecurrenceStart.Month, recurrence.RecurrenceStart.Day).ToString()
        };
        switch (recurrence.Frequency)
        {
            case RecurrenceFrequency.Daily:
                {
                    result.Pattern.Type = RecurrencePatternType.Daily;
                    break;
                }
            case RecurrenceFrequency.Weekly:
                {
                    result.Pattern.Type = RecurrencePatternType.Weekly;
                    // Every BYDAY entry becomes a weekday in the pattern; only the Day part is
                    // read.
                    result.Pattern.DaysOfWeek = recurrence.ByDay.Select((d) => (DayOfWeek)d.Day).ToList();
                    break;
                }
            case RecurrenceFrequency.Monthly:
                {
                    // A single BYMONTHDAY is checked before BYDAY; -1 (last day of the month) is
                    // sent as day 31, any other value as is.
                    if (recurrence.ByMonthDay.Length == 1)
                    {
                        result.Pattern.Type = RecurrencePatternType.AbsoluteMonthly;
                        result.Pattern.DayOfMonth = (recurrence.ByMonthDay[0] == -1) ? 31 : recurrence.ByMonthDay[0];
                    }
                    else if (recurrence.ByDay.Length == 1)
                    {
                        var dayNum = recurrence.ByDay[0];
                        result.Pattern.Type = RecurrencePatternType.RelativeMonthly;
                        // OrderWeek -1 (last) maps to index 4, other values shift down by one, so
                        // 1 gives 0 and 3 gives 2.
                        result.Pattern.Index = (WeekIndex)((dayNum.OrderWeek == -1) ? 4 : (dayNum.OrderWeek - 1));
                        result.Pattern.DaysOfWeek = new List<DayOfWeek>() { (DayOfWeek)dayNum.Day };
                    }
                    else
                        return null;
                    break;
                }
            case RecurrenceFrequency.Yearly:
                {
                    // Yearly rules need exactly one month, and the month-day form is tried first;
                    // unlike the monthly case, BYMONTHDAY is copied without mapping -1.
                    if ((recurrence.ByMonth.Length == 1) && (recurrence.ByMonthDay.Length == 1))
                    {
                        result.Pattern.Type = RecurrencePatternType.AbsoluteYearly;
                        result.Pattern.Month = recurrence.ByMonth[0];
                        result.Pattern.DayOfMonth = recurrence.ByMonthDay[0];
                    }
                    else if ((recurrence.ByMonth.Length == 1) && (recurrence.ByDay.Length == 1))
                    {
                        var dayNum = recurrence.ByDay[0];
                        result.Pattern.Type = RecurrencePatternType.RelativeYearly;
                        result.Pattern.Month = recurrence.ByMonth[0];
                        // Same week-index mapping as the monthly case: -1 becomes 4, and n becomes
                        // n - 1.
                        result.Pattern.Index = (WeekIndex)((dayNum.OrderWeek == -1) ? 4 : (dayNum.OrderWeek - 1));
                        result.Pattern.DaysOfWeek = new List<DayOfWeek>() { (DayOfWeek)dayNum.Day };
                    }
                    else
                        return null;
                    break;
                }
            // Any other frequency, such as hourly, has no Graph pattern here, so the rule is
            // dropped.
            default:
                return null;
        }
        return result;
    }
}
