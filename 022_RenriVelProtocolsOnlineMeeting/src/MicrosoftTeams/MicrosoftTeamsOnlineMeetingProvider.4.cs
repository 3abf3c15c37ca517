/*
 * Creates online meetings through the Graph REST API, either on calendar events or as standalone
 * meetings for accounts without a calendar. ScheduleOnlineMeetingAsync finds the server copy of an
 * event and patches it into an online meeting, or hands over to
 * ScheduleOnlineMeetingWithEventCreation to post a new event. Both that method and
 * ScheduleInstantMeetingAsync consult the shared hasCalendar flag and switch to
 * ScheduleOnlineMeetingWithouCalendar when the account has no calendar. GetUsernameAsync fills
 * hasCalendar, the default meeting provider, the display name and the email address. Every request
 * path that sees 401 clears the saved credentials, re-authenticates and restarts its own method
 * from the top.
 */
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
using RenriVel.Schedule.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Data;
using RenriVel.Utils.Text;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams;

public class MicrosoftTeamsOnlineMeetingProvider : OnlineMeetingProviderBase
{
    /// <summary>
    /// Fixed URI that ScheduledOnlineMeetingRequestedAsync writes into an event before any meeting
    /// exists on the server.
    /// </summary>
    private static readonly Uri BookIndicationUri = new("zaltavik:msteams/create", UriKind.Absolute);

    public override OnlineMeetingProperties OnlineMeetingProperties => OnlineMeetingProperties.ICalById;

    public MicrosoftTeamsOnlineMeetingProvider(IInteractionController interactionController,
        MicrosoftTeamsAccountConfiguration configuration) : base(interactionController, configuration)
    {
        // hasCalendar starts as unknown; GetUsernameAsync later sets it from the status of the
        // default-calendar request, and the scheduling methods wait for it.
        hasCalendar = null;
        httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(
            "application/json"));
        // The trailing slash matters: relative paths such as "calendar/events" resolve under /me/,
        // whereas without it the "me" segment would be replaced during URI resolution.
        httpClient.BaseAddress = new Uri("https://graph.microsoft.com/v1.0/me/");
    }

    public string? EmailAddress => (baseConfiguration as MicrosoftTeamsAccountConfiguration)?.EmailAddress;
    
    /// <summary>
    /// Only tags the event with this provider's configuration UID and the fixed BookIndicationUri,
    /// and returns a null result without any network call.
    /// </summary>
    public override Task<OnlineMeetingInfo?> ScheduledOnlineMeetingRequestedAsync(EventItem eventItem,
        OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
        eventItem.OnlineMeetingUri = BookIndicationUri;
        return Task.FromResult<OnlineMeetingInfo?>(null);
    }

    /// <summary>
    /// Adds an online meeting to an existing server event. It translates the stored id, falls back
    /// to an iCalUid search, reads the event's calendar for its default provider and then PATCHes
    /// the event. Any step that shows the event is absent hands over to event creation.
    /// </summary>
    public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem eventItem,
        OnlineMeetingOptions onlineMeetingOptions,
        CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
            return new OnlineMeetingInfo(Base.AuthenticationFailedError);

        // No UniqueId means there is no server copy to find, so a new event carrying the meeting
        // is created instead.
        if (eventItem.DataObject.UniqueId == null)
            return await ScheduleOnlineMeetingWithEventCreation(eventItem, cancellationToken)
                .ConfigureAwait(false);

        try
        {
            // Exactly one id is sent, so only the first entry of the reply is read below.
            var translateIdRequest = new TranslateExchangeIds
            {
                InputIds = [eventItem.DataObject.UniqueId.ToString()]
            };

            using var content =
                JsonContent.Create(translateIdRequest, MicrosoftTeamsJsonSourceGenerationContext.Default
                    .TranslateExchangeIds);
            using var translateResponse = await httpClient.PostAsync("translateExchangeIds", content, cancellationToken)
                .ConfigureAwait(false);

            // On 401 the whole method restarts after re-authentication, so the translate call runs
            // again with the new credentials.
            if (translateResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                ClearSavedCredentials();

                if (!SetHttpClientAuthentication(cancellationToken, true))
                    return new OnlineMeetingInfo("Auth Error");

                return await ScheduleOnlineMeetingAsync(eventItem, onlineMeetingOptions, cancellationToken)
                    .ConfigureAwait(false);
            }

            if (!translateResponse.IsSuccessStatusCode)
            {
                var errorMessage =
                    await translateResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
                // Uses the server's error message when the body parses into one, otherwise the
                // literal "ERROR"; the same pattern recurs after every failed request below.
                return new OnlineMeetingInfo(errorMessage?.Error?.Message ?? "ERROR");
            }

            var translatedIds = await translateResponse.Content.ReadFromJsonAsync(
                    MicrosoftTeamsJsonSourceGenerationContext.Default.TranslateExchangeIdsResponse, cancellationToken)
                .ConfigureAwait(false);
            if (translatedIds == null)
                return new OnlineMeetingInfo("Translate IDs null");

            string? translatedUniqueId = null;

            var firstTranslation = translatedIds.Value!.First();

            // Event does not exist with the UniqueId we have
            if (firstTranslation.ErrorDetails != null)
            {
                // Check if event uid exists
                var eventFound = false;
                // The OData filter below can only run when a component UID exists; otherwise
                // eventFound stays false and a new event is created.
                if (!string.IsNullOrWhiteSpace(eventItem.ComponentUid))
                {
                    // Single quotes are doubled to escape them inside the OData string literal,
                    // then the whole value is URL-escaped for the query string.
                    var outlookUid = Uri.EscapeDataString(
                        AirSyncAccount.UidToOutlookUid(eventItem.ComponentUid).Replace("'", "''"));
                    using var searchByICalIdResponse =
                        await httpClient.GetAsync(
                            $"calendar/events?$filter=iCalUid eq '{outlookUid}'&$select=id",
                            HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    if (searchByICalIdResponse.IsSuccessStatusCode)
                    {
                        var searchResult = await searchByICalIdResponse.Content.ReadFromJsonAsync(
                                MicrosoftTeamsJsonSourceGenerationContext.Default.EventSearch,
                                cancellationToken)
                            .ConfigureAwait(false);

                        if (searchResult != null)
                        {
                            var firstValue = searchResult.Value!.FirstOrDefault();
                            // Only the first match is used, and a match without an Id counts as
                            // not found.
                            if (firstValue?.Id != null)
                            {
                                eventFound = true;
                                translatedUniqueId = firstValue.Id;
                            }
                        }
                    }
                }

                // Event NOT found -> Create new one
                if (!eventFound)
                    return await ScheduleOnlineMeetingWithEventCreation(eventItem, cancellationToken)
                        .ConfigureAwait(false);
            }
            else
                translatedUniqueId = firstTranslation.TargetId;

            if (string.IsNullOrEmpty(translatedUniqueId))
                return new OnlineMeetingInfo("translatedUniqueId null");

            // $expand=calendar makes the response include the event's calendar, whose id is needed
            // to read that calendar's default online meeting provider.
            using var eventResponse = await httpClient.GetAsync($"calendar/events/{translatedUniqueId}?$expand=calendar",
                    HttpCompletionOption.ResponseHeadersRead, cancellationToken)
                .ConfigureAwait(false);

            if (!eventResponse.IsSuccessStatusCode)
            {
                // A 404 here means the translated id points at nothing, so the event is created
                // anew rather than reported as an error.
                if (eventResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
                    return await ScheduleOnlineMeetingWithEventCreation(eventItem, cancellationToken)
                        .ConfigureAwait(false);

                var errorMessage = await eventResponse.Content.ReadFromJsonAsync(
                        MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken)
                    .ConfigureAwait(false);
                return new OnlineMeetingInfo(errorMessage?.Error?.Message ?? "ERROR");
            }
            
            var graphEventItem =
                await eventResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Event,
                        cancellationToken)
                    .ConfigureAwait(false);

            if (graphEventItem?.Calendar == null || string.IsNullOrEmpty(graphEventItem.Calendar.Id))
                return new OnlineMeetingInfo("GraphEventItem[.Calendar][.Id] null");

            using var calendarResponse = await httpClient
                .GetAsync($"calendars/{graphEventItem.Calendar.Id}", cancellationToken)
                .ConfigureAwait(false);

            if (!calendarResponse.IsSuccessStatusCode)
            {
                var errorMessage =
                    await calendarResponse.Content.ReadFromJsonAsync(
                            MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken)
                        .ConfigureAwait(false);
                return new OnlineMeetingInfo(errorMessage?.Error?.Message ?? "ERROR");
            }

            var calendarItem =
                await calendarResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Calendar, cancellationToken).ConfigureAwait(false);
            if (calendarItem == null)
                return new OnlineMeetingInfo("CalendarItem null");
            // A calendar whose default provider is unknown cannot host the meeting, so the user
            // gets the no-default-calendar message.
            if (calendarItem.DefaultOnlineMeetingProvider == OnlineMeetingProvider.unknown)
                return new OnlineMeetingInfo(Base.MSTeamsNoDefaultCalendar);

            // Only the two online-meeting fields are set, so the PATCH body leaves the event's
            // other properties as they are.
            var patchRequest = new Objects.Event
            {
                IsOnlineMeeting = true,
                OnlineMeetingProvider = calendarItem.DefaultOnlineMeetingProvider
            };

            using var patchContent =
                JsonContent.Create(patchRequest, MicrosoftTeamsJsonSourceGenerationContext.Default.Event);
            using var patchResponse = await httpClient.PatchAsync($"calendar/events/{translatedUniqueId}", patchContent, cancellationToken)
                .ConfigureAwait(false);

            if (!patchResponse.IsSuccessStatusCode)
            {
                var errorMessage =
                    await patchResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
                return new OnlineMeetingInfo(errorMessage?.Error?.Message ?? "ERROR");
            }

            graphEventItem =
                await patchResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Event, cancellationToken).ConfigureAwait(false);
            if (graphEventItem == null)
                return new OnlineMeetingInfo("GraphEventItem null");

            if (graphEventItem.OnlineMeeting?.JoinUrl == null)
                return new OnlineMeetingInfo("JoinUrl null");

            // The local copy takes the ChangeKey as its new version, the body content returned by
            // the PATCH and the join URL, so it matches the patched server event.
            eventItem.DataObject.VersionId = graphEventItem.ChangeKey ?? string.Empty;
            eventItem.DataObject.Description = graphEventItem.Body?.Content;
            eventItem.DataObject.OnlineMeetingUri = new Uri(graphEventItem.OnlineMeeting.JoinUrl);

            // Returning the Uri relies on an implicit conversion into a successful
            // OnlineMeetingInfo.
            return eventItem.DataObject.OnlineMeetingUri;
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
    /// Posts a new event to the default calendar with online meeting enabled, copying times,
    /// subject, body, all-day flag and recurrence from eventItem. It then records the join URL and
    /// appends it to the description. Accounts known to lack a calendar go to
    /// ScheduleOnlineMeetingWithouCalendar instead.
    /// </summary>
    private async Task<OnlineMeetingInfo> ScheduleOnlineMeetingWithEventCreation(EventItem eventItem,
        CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
            return new OnlineMeetingInfo(Base.AuthenticationFailedError);
        
        // If hasCalendar is still unknown after a 500 ms wait, GetUsernameAsync is called here to
        // settle it. If that call fails, the flag can remain unknown and the calendar path below
        // is tried anyway.
        if (!hasCalendar.HasValue)
        {
            // Wait for hasCalendar value to be filled from other thread
            await Task.Delay(500, cancellationToken).ConfigureAwait(false);
            if (!hasCalendar.HasValue)
                await GetUsernameAsync(cancellationToken).ConfigureAwait(false);
        }

        // Only a definite false switches to the onlineMeetings endpoint; true or still unknown
        // continues with the calendar.
        if (hasCalendar.HasValue && !hasCalendar.Value)
            return await ScheduleOnlineMeetingWithouCalendar(eventItem, cancellationToken).ConfigureAwait(false);

        try
        {
            using var calendarResponse = await httpClient
                .GetAsync("calendar", HttpCompletionOption.ResponseHeadersRead, cancellationToken)
                .ConfigureAwait(false);

            if (calendarResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                ClearSavedCredentials();

                if (!SetHttpClientAuthentication(cancellationToken, true))
                    return new OnlineMeetingInfo("Auth Error");

                return await ScheduleOnlineMeetingWithEventCreation(eventItem, cancellationToken).ConfigureAwait(false);
            }
            
            if (!calendarResponse.IsSuccessStatusCode)
            {
                var errorMessage =
                    await calendarResponse.Content.ReadFromJsonAsync(
                            MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken)
                        .ConfigureAwait(false);
                return new OnlineMeetingInfo(errorMessage?.Error?.Message ?? "ERROR");
            }

            Calendar? defaultCalendar;
            // Any parse failure of the calendar body becomes an error result carrying the HTTP
            // status instead of an exception.
            try
            {
                defaultCalendar =
                    await calendarResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Calendar, cancellationToken).ConfigureAwait(false);
            }
            catch
            {
                return new OnlineMeetingInfo($@"GraphResponse {calendarResponse.StatusCode}");
            }

            if (defaultCalendar == null)
                return new OnlineMeetingInfo("Calendar null");
            if (defaultCalendar == null || defaultCalendar.DefaultOnlineMeetingProvider == OnlineMeetingProvider.unknown)
                return new OnlineMeetingInfo(Base.MSTeamsNoDefaultCalendar);

            // Floating start and end zones are sent with the local machine's time zone id, because
            // Graph needs a named zone with each DateTimeTimeZone.
            var graphEvent = new Objects.Event
            {
                IsOnlineMeeting = true,
                OnlineMeetingProvider = defaultCalendar.DefaultOnlineMeetingProvider,
                Start = new DateTimeTimeZone(eventItem.Start,
                    eventItem.StartTimeZone == RenriVel.Schedule.TimeZone.TimeZoneConvert.Floating
                        ? TimeZoneInfo.Local.Id
                        : eventItem.StartTimeZone.Id),
                End = new DateTimeTimeZone(eventItem.End,
                    eventItem.EndTimeZone == RenriVel.Schedule.TimeZone.TimeZoneConvert.Floating
                        ? TimeZoneInfo.Local.Id
                        : eventItem.EndTimeZone.Id),
                Subject = eventItem.Summary,
                Body = new Body(eventItem.Description, "html"),
                IsAllDay = ScheduleUtils.IsAllDay(eventItem),
                Recurrence = eventItem.Type == RecurringItemType.Periodic
                    ? ConvertRecurrence(eventItem.Recurrence)
                    : null
            };

            // For a recurring event only the end DateTime is replaced with local start plus the
            // rule's RecurrenceDuration; the end time zone id set above is kept.
            if (graphEvent.Recurrence != null)
                graphEvent.End.DateTime = eventItem.StartLocal + eventItem.Recurrence.RecurrenceDuration;

            using var content = JsonContent.Create(graphEvent, MicrosoftTeamsJsonSourceGenerationContext.Default.Event);
            using var eventResponse = await httpClient.PostAsync("calendar/events", content, cancellationToken).ConfigureAwait(false);
            if (!eventResponse.IsSuccessStatusCode)
            {
                var errorMessage =
                    await eventResponse.Content.ReadFromJsonAsync(
                            MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken)
                        .ConfigureAwait(false);
                return new OnlineMeetingInfo(errorMessage?.Error?.Message ?? "ERROR");
            }

            var graphEventItem =
                await eventResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Event, cancellationToken)
                    .ConfigureAwait(false);
            if (graphEventItem == null)
                return new OnlineMeetingInfo("Event null");
            if (graphEventItem.OnlineMeeting?.JoinUrl == null)
                return new OnlineMeetingInfo("JoinUrl null");

            var onlineMeetingUri = new Uri(graphEventItem.OnlineMeeting.JoinUrl);

            eventItem.DataObject.OnlineMeetingUri = onlineMeetingUri;
            eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
            // The Graph event id is stored as OnlineMeetingId; DeleteOnlineMeetingAsync later uses
            // it to delete that event.
            eventItem.OnlineMeetingId = graphEventItem.Id ?? string.Empty;

            // For HTML descriptions the meeting block is inserted in front of each closing html
            // tag (matched case-insensitively), so it stays inside the document. Plain
            // descriptions instead get the text and URL appended after a "<br /><br />" separator,
            // which is left out when the description is empty.
            if (eventItem.Description.Contains("</html>", StringComparison.OrdinalIgnoreCase))
            {
                var onlineMeetingHtml =
                    $"<div x-em-onlineMeetingInfo><hr><div>{UI_base.OnlineMeetingDescriptionText} <a href=\"{onlineMeetingUri.AbsoluteUri}\">{eventItem.OnlineMeetingUri}</a></div></div></html>";

                eventItem.Description = eventItem.Description.Replace("</html>", onlineMeetingHtml,
                    StringComparison.OrdinalIgnoreCase);
            }
            else
            {
                if (eventItem.Description != string.Empty)
                    eventItem.Description += "<br /><br />";

                eventItem.Description += UI_base.OnlineMeetingDescriptionText + " " + onlineMeetingUri.AbsoluteUri;
            }

            return eventItem.DataObject.OnlineMeetingUri;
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
    /// Creates a standalone meeting through the onlineMeetings endpoint for accounts without a
    /// calendar. A null eventItem is the instant-meeting case: it starts now, lasts one hour, gets
    /// the instant-meeting subject, and the join URL is returned without touching any event.
    /// </summary>
    private async Task<OnlineMeetingInfo> ScheduleOnlineMeetingWithouCalendar(EventItem? eventItem,
        CancellationToken cancellationToken)
    {
        try
        {
            var onlineMeetingContent = new Objects.OnlineMeeting
            {
                StartDateTime = eventItem?.StartUtc ?? DateTime.Now,
                EndDateTime = eventItem?.EndUtc ?? DateTime.Now.AddHours(1),
                Subject = eventItem?.Summary[..Math.Min(eventItem.Summary.Length, 2000)] ?? Base.MSTeamsInstantMeeting
            };

            // The pattern matches only a non-null event whose recurrence frequency is not None;
            // then the end is start plus RecurrenceDuration, so the meeting spans one occurrence.
            if (eventItem is { Recurrence.Frequency: not RecurrenceFrequency.None })
                onlineMeetingContent.EndDateTime = onlineMeetingContent.StartDateTime + eventItem.Recurrence.RecurrenceDuration;

            using var content =
                JsonContent.Create(onlineMeetingContent, MicrosoftTeamsJsonSourceGenerationContext.Default.OnlineMeeting);
            using var onlineMeetingResponse = await httpClient.PostAsync("onlineMeetings", content, cancellationToken).ConfigureAwait(false);
            if (onlineMeetingResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                ClearSavedCredentials();

                if (!SetHttpClientAuthentication(cancellationToken, true))
                    return new OnlineMeetingInfo("Auth Error");

                return await ScheduleOnlineMeetingWithouCalendar(eventItem, cancellationToken).ConfigureAwait(false);
            }
            
            if (!onlineMeetingResponse.IsSuccessStatusCode)
            {
                var errorMessage =
                    await onlineMeetingResponse.Content.ReadFromJsonAsync(
                            MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken)
                        .ConfigureAwait(false);
                return new OnlineMeetingInfo(errorMessage?.Error?.Message ?? "ERROR");
            }

            var graphEventItem = await onlineMeetingResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.OnlineMeeting, cancellationToken)
                .ConfigureAwait(false);
            if (graphEventItem == null)
                return new OnlineMeetingInfo("Event null");
            
            if (graphEventItem.JoinWebUrl == null)
                return new OnlineMeetingInfo("JoinWebUrl null");

            var joinWebUrl = new Uri(graphEventItem.JoinWebUrl); 
            // With no event there is nothing to update, so the join URL goes straight back to the
            // caller.
            if (eventItem == null)
                return new OnlineMeetingInfo(joinWebUrl);

            eventItem.DataObject.OnlineMeetingUri = joinWebUrl;
            eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
            eventItem.OnlineMeetingId = graphEventItem.Id ?? string.Empty;
            
            // The same description rule as event creation, but the HTML variant adds only a rule
            // and a link, and the plain variant adds only the bare URL with no leading text.
            if (eventItem.Description.Contains("</html>", StringComparison.OrdinalIgnoreCase))
                eventItem.Description = eventItem.Description.Replace("</html>", $"<hr><div><a href=\"{joinWebUrl.AbsoluteUri}\">{eventItem.OnlineMeetingUri}</a></div></html>", StringComparison.OrdinalIgnoreCase);
            else
            {
                var description = string.Empty;
                if (eventItem.Description != string.Empty)
                    description += "<br /><br />";
                description += joinWebUrl.AbsoluteUri;
                eventItem.Description += description;
            }

            return eventItem.DataObject.OnlineMeetingUri;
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
    /// Deletes the Graph event whose id was stored in OnlineMeetingId, then clears the three
    /// meeting fields on the local item whatever status the response had. Exceptions are swallowed,
    /// and an authentication failure returns with the fields untouched.
    /// </summary>
    public override async Task DeleteOnlineMeetingAsync(EventItem scheduleObject, CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
            return;

        try
        {
            using var onlineMeetingResponse =
                await httpClient.DeleteAsync($"events/{scheduleObject.OnlineMeetingId}").ConfigureAwait(false);
            scheduleObject.OnlineMeetingId = null;
            scheduleObject.OnlineMeetingConfigurationUid = null;
            scheduleObject.OnlineMeetingUri = null;
        }
        catch
        { }
    }

    /// <summary>
    /// Creates an ad-hoc meeting as a one-hour event starting now in the default calendar, with the
    /// reminder off, and returns its join URL. Calendar-less accounts get a standalone meeting
    /// through ScheduleOnlineMeetingWithouCalendar with a null event. Failures report the HTTP
    /// status rather than the server's error body.
    /// </summary>
    public override async Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
            return new OnlineMeetingInfo(Base.AuthenticationFailedError);

        // The same wait-then-resolve step for hasCalendar as in
        // ScheduleOnlineMeetingWithEventCreation.
        if (!hasCalendar.HasValue)
        {
            // Wait for hasCalendar value to be filled from other thread
            await Task.Delay(500, cancellationToken).ConfigureAwait(false);
            if (!hasCalendar.HasValue)
                await GetUsernameAsync(cancellationToken).ConfigureAwait(false);
        }

        if (hasCalendar.HasValue && !hasCalendar.Value)
            return await ScheduleOnlineMeetingWithouCalendar(null, cancellationToken).ConfigureAwait(false) ?? new OnlineMeetingInfo("JoinUrl null");
        
        using var calendarResponse = await httpClient.GetAsync("calendar", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
        // On 401 the instant-meeting method restarts from the top after re-authentication,
        // including the hasCalendar check.
        if (calendarResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
        {
            ClearSavedCredentials();

            if (!SetHttpClientAuthentication(cancellationToken, true))
                return new OnlineMeetingInfo(Base.AuthenticationFailedError);

            return await ScheduleInstantMeetingAsync(cancellationToken).ConfigureAwait(false);
        }

        if (!calendarResponse.IsSuccessStatusCode)
            return new OnlineMeetingInfo($@"GraphResponse {calendarResponse.StatusCode}");

        Calendar? defaultCalendar;
        try
        {
            defaultCalendar =
                await calendarResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Calendar, cancellationToken)
                    .ConfigureAwait(false);
        }
        catch
        {
            return new OnlineMeetingInfo($@"GraphResponse {calendarResponse.StatusCode}");
        }
            
        if (defaultCalendar == null)
            return new OnlineMeetingInfo("DefaultCalendar null");
        
        // Unlike the other paths, an unknown provider here is reported with the provider value in
        // the message.
        if (defaultCalendar.DefaultOnlineMeetingProvider == OnlineMeetingProvider.unknown)
            return new OnlineMeetingInfo($@"Meeting provider error {defaultCalendar.DefaultOnlineMeetingProvider}");

        var graphEvent = new Objects.Event
        {
            IsOnlineMeeting = true,
            OnlineMeetingProvider = defaultCalendar.DefaultOnlineMeetingProvider,
            Start = new DateTimeTimeZone(DateTime.Now, TimeZoneInfo.Local.Id),
            End = new DateTimeTimeZone(DateTime.Now.AddHours(1), TimeZoneInfo.Local.Id),
            Subject = Base.MSTeamsInstantMeeting,
            IsReminderOn = false
        };

        using var content = JsonContent.Create(graphEvent, MicrosoftTeamsJsonSourceGenerationContext.Default.Event);
        using var eventResponse = await httpClient.PostAsync("calendar/events", content, cancellationToken).ConfigureAwait(false);
        if (!eventResponse.IsSuccessStatusCode)
            return new OnlineMeetingInfo($@"GraphResponse {eventResponse.StatusCode}");

        var graphEventItem =
            await eventResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Event, cancellationToken).ConfigureAwait(false);
        if (graphEventItem == null)
            return new OnlineMeetingInfo("GraphEventItem null");

        if (graphEventItem.OnlineMeeting?.JoinUrl == null)
            return new OnlineMeetingInfo("JoinUrl null");

        return new Uri(graphEventItem.OnlineMeeting.JoinUrl);
    }

    /// <summary>
    /// Fills account details from two requests started together before either is awaited: the
    /// default calendar and the /me user resource, which the empty relative path resolves to. A 200
    /// on the calendar sets hasCalendar to true and stores the default provider; any other status
    /// sets it to false. HttpRequestException is swallowed and leaves the flag as it was.
    /// </summary>
    protected override async Task GetUsernameAsync(CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
            return;

        try
        {
            var getCalendarTask = httpClient.GetAsync("calendar", HttpCompletionOption.ResponseHeadersRead, cancellationToken);
            var getUserTask = httpClient.GetAsync("", cancellationToken);

            using var defaultCalendarResponse = await getCalendarTask.ConfigureAwait(false);
            using var userResponse = await getUserTask.ConfigureAwait(false);

            var msTeamsConfiguration = baseConfiguration as MicrosoftTeamsAccountConfiguration;

            if (defaultCalendarResponse.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var calendar = await defaultCalendarResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Calendar, cancellationToken)
                    .ConfigureAwait(false);

                // The flag is set to true even when the body deserializes to null, because the 200
                // alone shows a calendar exists.
                if (calendar != null)
                        msTeamsConfiguration!.DefaultProvider = calendar.DefaultOnlineMeetingProvider;
                
                hasCalendar = true;
            }
            else
                hasCalendar = false;

            if (userResponse.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var user = await userResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.User, cancellationToken).ConfigureAwait(false);

                if (user != null)
                {
                    baseConfiguration.Credentials = baseConfiguration.Credentials with
                    {
                        Username = user.DisplayName + @" (" + user.UserPrincipalName + ")"
                    };

                    // The user principal name also becomes the configuration's EmailAddress, which
                    // the EmailAddress property exposes.
                    msTeamsConfiguration!.EmailAddress = user.UserPrincipalName;
                }
            }
        }
        catch (HttpRequestException)
        {
        }
    }

    /// <summary>
    /// Maps a recurrence rule onto a Graph patterned recurrence, filling the interval, week start
    /// and range first and then the pattern type. It returns null for frequency None, and also for
    /// monthly or yearly rules that do not fit one of the single-value shapes below.
    /// </summary>
    internal static PatternedRecurrence? ConvertRecurrence(IRecurrenceRule recurrence)
    {
        if (recurrence.Frequency == RecurrenceFrequency.None)
            return null;

        // https://docs.microsoft.com/en-us/dotnet/api/microsoft.exchange.webservices.data.recurrencepattern?view=exchange-ews-api
        var pattern = new PatternedRecurrence
        {
            Pattern = new RecurrencePattern
            {
                Interval = recurrence.Interval,
                FirstDayOfWeek = (Objects.DayOfWeek?)recurrence.WeekStart
            }
        };

        // The range type is chosen in order: a set Until gives EndDate, otherwise Count > 0 gives
        // Numbered, otherwise NoEnd. For example, Count 5 with Until at DateTime.MinValue gives
        // Numbered with 5 occurrences. EndDate is formatted in every case, from DateTime.MinValue
        // when no Until is set.
        var range = new RecurrenceRange
        {
            Type = recurrence.Until != DateTime.MinValue
                ? RecurrenceRangeType.EndDate
                : recurrence.Count > 0
                    ? RecurrenceRangeType.Numbered
                    : RecurrenceRangeType.NoEnd,
            NumberOfOccurrences = recurrence.Count > 0 ? recurrence.Count : null,
            EndDate = new Objects.Date(recurrence.Until.Year, recurrence.Until.Month, recurrence.Until.Day).ToString(),
            StartDate = new Objects.Date(recurrence.RecurrenceStart.Year, recurrence.RecurrenceStart.Month,
                recurrence.RecurrenceStart.Day).ToString()
        };

        // The range is attached before the frequency checks, so every non-null result carries it.
        pattern.Range = range;

        if (recurrence.Frequency == RecurrenceFrequency.Daily)
        {
            pattern.Pattern.Type = RecurrencePatternType.Daily;
            return pattern;
        }
        else if (recurrence.Frequency == RecurrenceFrequency.Weekly)
        {
            pattern.Pattern.Type = RecurrencePatternType.Weekly;
            // Weekly rules keep only the weekday of each ByDay entry; any OrderWeek on those
            // entries is ignored.
            pattern.Pattern.DaysOfWeek = recurrence.ByDay.Select(d => (Objects.DayOfWeek)d.Day).ToList();
            return pattern;
        }
        else if (recurrence.Frequency == RecurrenceFrequency.Monthly)
        {
            // A single BYMONTHDAY is checked before BYDAY, so a rule holding one of each becomes
            // absolute monthly.
            if (recurrence.ByMonthDay.Length == 1)
            {
                pattern.Pattern.Type = RecurrencePatternType.AbsoluteMonthly;
                pattern.Pattern.DayOfMonth =
                    recurrence.ByMonthDay[0] == -1 ? 31 : recurrence.ByMonthDay[0];
                return pattern;
            }
            else if(recurrence.ByDay.Length == 1)
            {
                var day = recurrence.ByDay[0];
                pattern.Pattern.Type = RecurrencePatternType.RelativeMonthly;
                // OrderWeek -1 becomes WeekIndex.Last; other values shift down by one before the
                // cast, so OrderWeek 2 becomes WeekIndex value 1.
                pattern.Pattern.Index = day.OrderWeek == -1 ? WeekIndex.Last : (WeekIndex) (day.OrderWeek - 1);
                pattern.Pattern.DaysOfWeek = [(Objects.DayOfWeek)day.Day];
                return pattern;
            }
        }
        else if (recurrence.Frequency == RecurrenceFrequency.Yearly)
        {
            // Yearly rules need exactly one month plus either exactly one month day or exactly one
            // weekday; any other combination falls through to null.
            if (recurrence.ByMonth.Length == 1 && recurrence.ByMonthDay.Length == 1)
            {
                pattern.Pattern.Type = RecurrencePatternType.AbsoluteYearly;
                pattern.Pattern.Month = recurrence.ByMonth[0];
                // Unlike the monthly case, a month day of -1 is copied here as it is.
                pattern.Pattern.DayOfMonth = recurrence.ByMonthDay[0];
                return pattern;
            }
            else if (recurrence.ByMonth.Length == 1 && recurrence.ByDay.Length == 1)
            {
                var day = recurrence.ByDay[0];
                
                pattern.Pattern.Type = RecurrencePatternType.RelativeYearly;
                pattern.Pattern.Month = recurrence.ByMonth[0];
                // Uses the same OrderWeek to WeekIndex mapping as the relative monthly case.
                pattern.Pattern.Index = day.OrderWeek == -1 ? WeekIndex.Last : (WeekIndex) (day.OrderWeek - 1);
                pattern.Pattern.DaysOfWeek = [(Objects.DayOfWeek)day.Day];
                return pattern;
            }
        }

        // Reached by monthly or yearly rules with several month days or weekdays, and by any
        // frequency not handled above.
        return null;
    }
}
