/*
 * Adds an online meeting to a calendar event through the calendar REST endpoints reached by
 * httpClient, and returns the join link or an error message as an OnlineMeetingInfo.
 * ScheduleOnlineMeetingAsync first tries to reuse the event's existing server copy. It translates
 * the stored id, or finds the event by iCalUid, then reads the event and its calendar and patches
 * the event into an online meeting. When no server copy can be used,
 * ScheduleOnlineMeetingWithEventCreation posts a new online-meeting event built from the
 * EventItem, using ConvertRecurrence for repeating series. Both methods authenticate first. On a
 * 401 they clear saved credentials, force re-authentication and call themselves again, and they
 * report HTTP failures as messages instead of throwing them.
 */
#nullable enable

using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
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
using RenriVel.Storage.Application.Schedule;
using DayOfWeek = RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects.DayOfWeek;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams
{
    public class  MicrosoftTeamsOnlineMeetingProvider : OnlineMeetingProviderBase
    {
        static MicrosoftTeamsOnlineMeetingProvider()
        {
            // The static constructor assigns BookIndicationUri once for this type, before any
            // instance or static member is first used.
            BookIndicationUri = new Uri("zaltavik:msteams/create", UriKind.Absolute);
        }

        /// <summary>
        /// Tactic 3 - Collect from/create watched User calendar event
        /// </summary>
        /// <param name="eventItem"></param>
        /// <param name="onlineMeetingOptions"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>OnlineMeetingInfo</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
        {
            // Authentication must be set on the shared httpClient before any request below. A
            // failure returns the base authentication error without touching the network.
            if (!SetHttpClientAuthentication(cancellationToken)) return new OnlineMeetingInfo(Base.AuthenticationFailedError);

            // A null UniqueId means there is no server-side id to translate. The meeting is then
            // obtained by creating a new event instead.
            if (eventItem.DataObject.UniqueId is null) return await ScheduleOnlineMeetingWithEventCreation(eventItem, cancellationToken).ConfigureAwait(false);

            try
            {
                Objects.TranslateExchangeIds translateExchangeIds = new()
                {
                    InputIds = new string[] { eventItem.DataObject.UniqueId!.ToString()! }
                }; // string format used by documentation examples are not required, actual Event UUIDs work as is
                // Serializes through the source-generated JSON context, as every request and
                // response body in this class does.
                using var translateIdsContent = JsonContent.Create(translateExchangeIds, MicrosoftTeamsJsonSourceGenerationContext.Default.TranslateExchangeIds);


                // The relative path resolves against httpClient's base address. Exactly one id is
                // sent, so exactly one result is read below.
                using var translateIdsResponse = await httpClient.PostAsync($"translateExchangeIds", translateIdsContent, cancellationToken).ConfigureAwait(false);

                // A 401 drops the cached credentials and authenticates again with the second
                // argument set to true. The whole method is then re-run from the start with the
                // same arguments, so the translation is repeated with the new token.
                if (translateIdsResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    ClearSavedCredentials();
                    if (!SetHttpClientAuthentication(cancellationToken, true)) return new OnlineMeetingInfo("Auth Error");
                    return await ScheduleOnlineMeetingAsync(eventItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false); //try again after credentials reset
                }

                // For any other failure the server's error body is parsed. Its message is
                // returned, or "ERROR" when the body has none.
                if (!translateIdsResponse.IsSuccessStatusCode)
                {
                    Objects.ErrorResponse? errorResponse = await translateIdsResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
                    return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR");
                }

                Objects.TranslateExchangeIdsResponse? translateExchangeIdsResponse = await translateIdsResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.TranslateExchangeIdsResponse, cancellationToken).ConfigureAwait(false);
                if (translateExchangeIdsResponse is null) return new OnlineMeetingInfo("Translate IDs null");

                string? translatedUniqueId = null;
                // Only the first result is used, matching the single id that was sent.
                var translateResult = translateExchangeIdsResponse.Value.First();

                // A result that carries ErrorDetails has no usable TargetId. The event is then
                // looked up by its calendar UID instead.
                if (translateResult.ErrorDetails != null)
                {
                    //cind tranlsation-ul a dat fail, chiar daca s-a trimis un event ID-ul dat, sa vedem ceva detalii in plus
                    bool relevantDetailsFound = false;
                    // The UID lookup runs only when the event has a non-blank ComponentUid.
                    // Otherwise relevantDetailsFound stays false and the creation path below is
                    // taken.
                    if (!String.IsNullOrWhiteSpace(eventItem.ComponentUid))
                    {
                        //get calendar/events?$filter=iCalUid eq '{UID}'
                        using var filteredEvents = await httpClient.GetAsync($"calendar/events?$filter=iCalUid eq '{AirSyncAccount.UidToOutlookUid(eventItem.ComponentUid)}'&$select=id", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                        // A failed lookup response is not treated as an error here. It simply
                        // leaves relevantDetailsFound false, which leads to event creation.
                        if (filteredEvents.IsSuccessStatusCode)
                        {
                            // EventSearch holds the filtered events. Only their ids were requested
                            // through $select.
                            var val = await filteredEvents.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.EventSearch, cancellationToken).ConfigureAwait(false);
                            if (val != null)
                            {
                                // If several events share the UID, the first one returned is used.
                                // An empty list or a missing Id counts as not found.
                                var el = val.Value.FirstOrDefault();
                                if (el?.Id != null)
                                {
                                    relevantDetailsFound = true;
                                    translatedUniqueId = el.Id;
                                }
                            }
                        }
                    }
                    if (!relevantDetailsFound)
                    {
                        //safety net - fallback in case translation failed (so there are some circumstances where event uid can be unusable),CreateItem flow, good practice
                        return await ScheduleOnlineMeetingWithEventCreation(eventItem, cancellationToken).ConfigureAwait(false);
                    }
                }
                else
                {
                    // On a successful translation, TargetId is the id used for all following event
                    // requests.
                    translatedUniqueId = translateResult.TargetId;
                }

                // This is reached when a successful translation returned a null or empty TargetId.
                // The lookup branch only sets a non-null Id.
                if (String.IsNullOrEmpty(translatedUniqueId))
                {
                    return new OnlineMeetingInfo("translatedUniqueId null");
                }
                else
                {
                    //create MSTEAMS meeting with default settings
                    using var graphResponse = await httpClient.GetAsync($"calendar/events/{translatedUniqueId}?$expand=calendar", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    if (graphResponse.IsSuccessStatusCode)
                    {
                        Objects.Event? graphEventItem = await graphResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Event, cancellationToken).ConfigureAwait(false);
                        // Without a calendar id the default meeting provider cannot be read, so
                        // the method stops with this message.
                        if (graphEventItem?.Calendar is null || String.IsNullOrEmpty(graphEventItem.Calendar.Id)) return new OnlineMeetingInfo("GraphEventItem[.Calendar][.Id] null");

                        // The calendar is fetched separately to learn its
                        // DefaultOnlineMeetingProvider. That value is then sent in the patch.
                        using var calendarResponse = await httpClient.GetAsync($"calendars/{graphEventItem.Calendar.Id}", cancellationToken).ConfigureAwait(false);
                        if (!calendarResponse.IsSuccessStatusCode)
                        {
                            Objects.ErrorResponse? calendarErrorResponse = await calendarResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
                            return new OnlineMeetingInfo(calendarErrorResponse?.Error?.Message ?? "ERROR");
                        }

                        Objects.Calendar? calendarItem = await calendarResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Calendar, cancellationToken).ConfigureAwait(false);
                        if (calendarItem is null) return new OnlineMeetingInfo("CalendarItem null");
                        // Unknown means the calendar names no default online meeting provider. The
                        // method returns the MSTeamsNoDefaultCalendar resource message instead of
                        // patching.
                        if (calendarItem.DefaultOnlineMeetingProvider == Objects.OnlineMeetingProvider.Unknown) return new OnlineMeetingInfo(Base.MSTeamsNoDefaultCalendar);
                        //patch this bitch

                        var patchEvent = new Objects.Event
                        {
                            IsOnlineMeeting = true,
                            OnlineMeetingProvider = calendarItem.DefaultOnlineMeetingProvider,
                        };

                        using var patchRequest = JsonContent.Create(patchEvent, MicrosoftTeamsJsonSourceGenerationContext.Default.Event);
                        // The same translated id addresses the event for the PATCH as for the
                        // earlier GET.
                        using var patchResponse = await httpClient.PatchAsync($"calendar/events/{translatedUniqueId}", patchRequest, cancellationToken).ConfigureAwait(false);
                        if (patchResponse.IsSuccessStatusCode)
                        {
                            // The patched event is read back to get the join URL, change key and
                            // body that the server produced.
                            Objects.Event? patchedEventItem = await patchResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Event, cancellationToken).ConfigureAwait(false);
                            if (patchedEventItem is null) return new OnlineMeetingInfo("GraphEventItem null");
                            else if (patchedEventItem.OnlineMeeting?.JoinUrl is null) return new OnlineMeetingInfo("JoinUrl null");
                            else
                            {
                                eventItem.DataObject.VersionId = patchedEventItem.ChangeKey ?? String.Empty; //required by WaitForEventDataResetCondition, polls for external data changes otherwise
                                // The local description is replaced by the body the server
                                // returned, which may be null. The link is not appended locally
                                // here as it is in the creation path.
                                eventItem.DataObject.Description = patchedEventItem.Body?.Content; //patchApproach
                                // The join URL string becomes the event's OnlineMeetingUri.
                                // Returning that Uri where an OnlineMeetingInfo is expected relies
                                // on a conversion from Uri to OnlineMeetingInfo.
                                eventItem.DataObject.OnlineMeetingUri = new Uri(patchedEventItem.OnlineMeeting.JoinUrl);
                                return eventItem.DataObject.OnlineMeetingUri;
                            }
                        }
                        else
                        {
                            Objects.ErrorResponse? errorResponse = await patchResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
                            return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR"); //send it to user in case it needs troubleshooting in beta 
                        }
                    }
                    else if (graphResponse.StatusCode is System.Net.HttpStatusCode.NotFound)
                    {
                        return await ScheduleOnlineMeetingWithEventCreation(eventItem, cancellationToken).ConfigureAwait(false);
                    }
                    else
                    {
                        Objects.ErrorResponse? errorResponse = await graphResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
                        return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR"); //send it to user in case it needs troubleshooting in beta 
                    }
                }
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
        /// Tactic 2 - Share from new account (no watched orig event)
        /// </summary>
        /// <param name="eventItem"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>OnlineMeetingInfo</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<OnlineMeetingInfo> ScheduleOnlineMeetingWithEventCreation(EventItem eventItem, CancellationToken cancellationToken)
        {
            // The creation path is also entered directly from ScheduleOnlineMeetingAsync, so it
            // re-checks authentication on its own.
            if (!SetHttpClientAuthentication(cancellationToken)) return new OnlineMeetingInfo(Base.AuthenticationFailedError);

            try
            {
                //default fallback if brand new account or new API integration (activation is time critical, if urls are not injected here yet POST panels must be used)
                using var getCalendarResponse = await httpClient.GetAsync($"calendar", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                // The 401 handling mirrors ScheduleOnlineMeetingAsync: clear credentials, force
                // re-authentication, then re-run only this creation method.
                if (getCalendarResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    ClearSavedCredentials();
                    if (!SetHttpClientAuthentication(cancellationToken, true)) return new OnlineMeetingInfo("Auth Error");
                    return await ScheduleOnlineMeetingWithEventCreation(eventItem, cancellationToken).ConfigureAwait(false);
                }
                else if (!getCalendarResponse.IsSuccessStatusCode)
                {
                    Objects.ErrorResponse? errorResponse = await getCalendarResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
                    return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR");
                }

                Objects.Calendar? calendarItem;
                // A body that cannot be parsed as a Calendar is reported with the HTTP status code
                // instead of throwing.
                try { calendarItem = await getCalendarResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Calendar, cancellationToken).ConfigureAwait(false); }
                catch { return new OnlineMeetingInfo($"GraphResponse {getCalendarResponse.StatusCode}"); }
                if (calendarItem is null) return new OnlineMeetingInfo("Calendar null");

                if (calendarItem is not null && calendarItem.DefaultOnlineMeetingProvider == Objects.OnlineMeetingProvider.Unknown) return new OnlineMeetingInfo(Base.MSTeamsNoDefaultCalendar);

                // The new event is built from the local EventItem and carries the online-meeting
                // flag with the default provider.
                var postEvent = new Objects.Event
                {
                    IsOnlineMeeting = true,
                    OnlineMeetingProvider = calendarItem.DefaultOnlineMeetingProvider,
                    Start = new Objects.DateTimeTimeZone(eventItem.Start, eventItem.StartTimeZone == TimeZoneConvert.Floating ? System.TimeZoneInfo.Local.Id : eventItem.StartTimeZone.Id),
                    End = new Objects.DateTimeTimeZone(eventItem.End, eventItem.EndTimeZone == TimeZoneConvert.Floating ? System.TimeZoneInfo.Local.Id : eventItem.EndTimeZone.Id),

                    Subject = eventItem.Summary,
                    Body = new Objects.Body(eventItem.Description, "html"),
                    IsAllDay = ScheduleUtils.IsAllDay(eventItem),
                    Recurrence = eventItem.Type == RecurringItemType.RecurringSeriesMaster ? ConvertRecurrence(eventItem.Recurrence) : null,
                };

                // For a recurring series, End is reset to StartLocal plus the recurrence's
                // RecurrenceDuration. For example, a 10:00 start with a one-hour duration gives an
                // 11:00 end.
                if (postEvent.Recurrence != null)
                {
                    postEvent.End.DateTime = eventItem.StartLocal + eventItem.Recurrence.RecurrenceDuration;
                }
                using var postRequest = JsonContent.Create(postEvent, MicrosoftTeamsJsonSourceGenerationContext.Default.Event);
                using var postResponse = await httpClient.PostAsync($"calendar/events", postRequest, cancellationToken).ConfigureAwait(false);

                // A 500 response is handled on its own branch, but the result is the same as for
                // other failures: the server's message or "ERROR".
                if (postResponse.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                {
                    Objects.ErrorResponse? errorResponse = await postResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false); ;
                    return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR"); //send it to user in case it needs troubleshooting in beta 
                }
                else if (postResponse.IsSuccessStatusCode)
                {
                    // The created event supplies the join URL and the server id stored on the
                    // EventItem below.
                    Objects.Event? createEventResponseItem = await postResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.Event, cancellationToken).ConfigureAwait(false);
                    if (createEventResponseItem is null) return new OnlineMeetingInfo("Event null");
                    else if (createEventResponseItem.OnlineMeeting?.JoinUrl is null) return new OnlineMeetingInfo("JoinUrl null");

                    Uri onlineMeetingUri = new(createEventResponseItem.OnlineMeeting.JoinUrl);
                    // OnlineMeetingConfigurationUid ties the event to this provider's
                    // configuration. OnlineMeetingId falls back to an empty string when the server
                    // returns no id.
                    eventItem.DataObject.OnlineMeetingUri = onlineMeetingUri; //ensure add onlineMeetingUri to watched object, don't wait for server sync or other fields may override/reset
                    eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
                    eventItem.OnlineMeetingId = createEventResponseItem.Id ?? String.Empty;

                    // In an HTML description, every closing html tag (matched case-insensitively)
                    // is replaced by a rule, a link and the tag itself. The link's text comes from
                    // eventItem.OnlineMeetingUri, while its href is the new join URL.
                    if (eventItem.Description.Contains("</html>", StringComparison.OrdinalIgnoreCase)) //edge case - don't waste time searching the base64 encoded text from bad clients
                    {
                        eventItem.Description = eventItem.Description.Replace("</html>", $"<hr><div><a href=\"{onlineMeetingUri.AbsoluteUri}\">{eventItem.OnlineMeetingUri}</a></div></html>", StringComparison.OrdinalIgnoreCase);
                    }
                    else
                    {
                        // For a plain description, the join URL is appended after two line breaks,
                        // or alone when the description is empty. For example, "Notes" becomes
                        // "Notes<br /><br />" followed by the URL.
                        string bodyPayload = String.Empty;
                        if (eventItem.Description != String.Empty) bodyPayload += "<br /><br />";
                        bodyPayload += onlineMeetingUri.AbsoluteUri;
                        eventItem.Description += bodyPayload;
                    }

                    // The Uri stored on DataObject is returned through the same
                    // Uri-to-OnlineMeetingInfo conversion as in the patch path.
                    return eventItem.DataObject.OnlineMeetingUri;
                }
                else
                {
                    Objects.ErrorResponse? errorResponse = await postResponse.Content.ReadFromJsonAsync(MicrosoftTeamsJsonSourceGenerationContext.Default.ErrorResponse, cancellationToken).ConfigureAwait(false);
                    return new OnlineMeetingInfo(errorResponse?.Error?.Message ?? "ERROR"); //send it to user in case it needs troubleshooting in beta 
                }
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
        /// Maps a recurrence rule to a PatternedRecurrence for the event body. It returns null when
        /// the frequency is None or when the rule's shape has no matching pattern below.
        /// </summary>
        internal static PatternedRecurrence? ConvertRecurrence(IRecurrenceRule r)
        {
            if (r.Frequency is RecurrenceFrequency.None) return null;

            PatternedRecurrence outResult = new()
            {
                Pattern = new RecurrencePattern
                {
                    Interval = r.Interval,
                    FirstDayOfWeek = r.WeekStart
                }
            };

            // The range type is chosen in this order: a set Until (anything other than
            // DateTime.MinValue) gives EndDate, otherwise a positive Count gives Numbered,
            // otherwise NoEnd. EndDate is filled from Until in every case, and NumberOfOccurrences
            // only when Count is positive.
            RecurrenceRange range = new()
            {
                Type = r.Until != DateTime.MinValue ? RecurrenceRangeType.EndDate : r.Count > 0 ? RecurrenceRangeType.Numbered : RecurrenceRangeType.NoEnd,
                NumberOfOccurrences = r.Count > 0 ? r.Count : null,
                EndDate = new Date(r.Until.Year, r.Until.Month, r.Until.Day).ToString(),
                StartDate = new Date(r.RecurrenceStart.Year, r.RecurrenceStart.Month, r.RecurrenceStart.Day).ToString()
            };

            outResult.Range = range;

            // A daily pattern needs nothing beyond the interval and range already set.
            if (r.Frequency is RecurrenceFrequency.Daily)
            {
                outResult.Pattern.Type = RecurrencePatternType.Daily;
                return outResult;
            }

            if (r.Frequency is RecurrenceFrequency.Weekly)
            {
                outResult.Pattern.Type = RecurrencePatternType.Weekly;
                // Every ByDay entry contributes its weekday, and any week ordinal on those entries
                // is ignored. For example, MO and WE become Monday and Wednesday.
                outResult.Pattern.DaysOfWeek = r.ByDay.Select(d => d.Day).ToList();
                //WeekNum disregarded for these options
                return outResult;
            }

            if (r.Frequency is RecurrenceFrequency.Monthly)
            {
                // A monthly rule with exactly one month day is an absolute monthly pattern. The
                // checks are ordered, so a single ByMonthDay wins over a single ByDay.
                if (r.ByMonthDay.Length == 1)
                {
                    outResult.Pattern.Type = RecurrencePatternType.AbsoluteMonthly;
                    // A month day of -1 is sent as 31. Any other value, such as 15, is sent
                    // unchanged.
                    outResult.Pattern.DayOfMonth = r.ByMonthDay[0] == -1 ? 31 : r.ByMonthDay[0]; //special case: last day of month
                    return outResult;
                }

                // A monthly rule with exactly one weekday entry becomes a relative pattern, such
                // as the second Tuesday. Monthly rules matching neither shape fall through and end
                // with null.
                if (r.ByDay.Length == 1) //abstractly interpreted
                {
                    var c = r.ByDay[0];
                    outResult.Pattern.Type = RecurrencePatternType.RelativeMonthly;
                    // An ordinal of -1 maps to Last. Any other ordinal is cast and then reduced by
                    // one, so 1 gives WeekIndex value 0 and 2 gives value 1.
                    outResult.Pattern.Index = c.OrderWeek == -1 ? WeekIndex.Last : (WeekIndex)c.OrderWeek - 1; //offset by one for v2 only
                    outResult.Pattern.DaysOfWeek = new() { c.Day };
                    return outResult;
                }
            }

            if (r.Frequency is RecurrenceFrequency.Yearly)
            {
                // A yearly rule with one month and one month day becomes an absolute yearly
                // pattern, for example 25 in month 12.
                if (r.ByMonth.Length == 1 && r.ByMonthDay.Length == 1)
                {
                    outResult.Pattern.Type = RecurrencePatternType.AbsoluteYearly;
                    outResult.Pattern.Month = r.ByMonth[0];
                    outResult.Pattern.DayOfMonth = r.ByMonthDay[0];
                    return outResult;
                }

                // A yearly rule with one month and one weekday entry uses the same ordinal mapping
                // as relative monthly. Any other yearly shape returns null.
                if (r.ByMonth.Length == 1 && r.ByDay.Length == 1)
                {
                    var c = r.ByDay[0];
                    outResult.Pattern.Type = RecurrencePatternType.RelativeYearly;
                    outResult.Pattern.Month = r.ByMonth[0];
                    outResult.Pattern.Index = c.OrderWeek == -1 ? WeekIndex.Last : (WeekIndex)c.OrderWeek - 1; //default to last when -1 because WeekIndex.First==0
                    outResult.Pattern.DaysOfWeek = new() { c.Day };
                    return outResult;
                }
            }

            //unsupported recurrence
            return null;
        }
    }
}
