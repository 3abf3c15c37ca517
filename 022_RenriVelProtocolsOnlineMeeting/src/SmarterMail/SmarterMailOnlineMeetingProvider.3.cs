/*
 * Creates SmarterMail team-workspace meetings for calendar events over HTTP. The constructor
 * points the shared HttpClient at the server's plugin API, taking the address from the
 * configuration. ScheduleOnlineMeetingAsync turns an event into a JSON meeting request and posts
 * it to "create". On success it writes the meeting id and join link back onto the event. Failures
 * come back as OnlineMeetingInfo error results: missing credentials, error responses, malformed
 * JSON and HTTP errors are all reported this way. A 401 response clears the saved credentials,
 * asks for new ones and retries the whole call.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Protocols.OnlineMeeting.SmarterMail.Objects;
using RenriVel.Accounts;
using RenriVel.Schedule;
using RenriVel.Storage;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Folders;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Protocols.Common;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using SmarterMailJsonSourceGenerationContext = RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailMeetingJsonSourceGenerationContext;

namespace RenriVel.Protocols.OnlineMeeting.SmarterMail
{
    public class SmarterMailOnlineMeetingProvider : OnlineMeetingProviderBase, IBindableAccount
    {
        public SmarterMailOnlineMeetingProvider(IInteractionController interactionController, IBindingAccount? bindingAccount, SmarterMailAccountConfiguration configuration) : base(interactionController, configuration)
        {
            this.BindingAccount = bindingAccount;

            // Asks the server for JSON, because every response body is parsed as JSON below.
            this.httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            // The trailing slash makes the relative path "create" resolve beneath "plugin/". For a
            // ServerRoot of R, requests go to R/api/v1/team-workspaces/plugin/create. If the
            // result is not an absolute URI, for example when ServerRoot is empty, BaseAddress
            // stays unset.
            if (Uri.TryCreate(configuration.ServerRoot + "/api/v1/team-workspaces/plugin/", UriKind.Absolute, out Uri? baseUri))
            {
                this.httpClient.BaseAddress = baseUri;
            }
        }

        public IBindingAccount? BindingAccount { get; private set; }

        public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
        {
            Credentials? credentials = this.GetCredentials(cancellationToken);
            // Without credentials the request is never sent.
            if (credentials == null)
            {
                return new OnlineMeetingInfo(Resources.Base.AuthenticationFailedError);
            }

            MeetingRequest meetingRequest;

            // An occurrence of a recurring series gets a request with only a title and
            // description. It carries no start, end or time zones.
            if (eventItem.Type == RecurringItemType.Occurrence && eventItem.Recurrence is { Frequency: not FrequencyType.None })
            {
                meetingRequest = new MeetingRequest
                {
                    AuthUsername = credentials.UserName,
                    AuthPassword = credentials.Password,
                    Title = eventItem.Summary,
                    Description = eventItem.Description,
                };
            }
            else
            {
                // Prefers the Olson name mapped from the Windows time-zone id. When no mapping
                // exists, it falls back to the zone's display name. The end zone is resolved the
                // same way below.
                String startTzId = eventItem.StartTimeZone.DisplayName;
                if (TimeZoneConvert.TryGetOlsonName(eventItem.StartTimeZone.Id, out String? startTzName))
                {
                    startTzId = startTzName;
                }

                String endTzId = eventItem.EndTimeZone.DisplayName;
                if (TimeZoneConvert.TryGetOlsonName(eventItem.EndTimeZone.Id, out String? endTzName))
                {
                    endTzId = endTzName;
                }

                meetingRequest = new MeetingRequest
                {
                    AuthUsername = credentials.UserName,
                    AuthPassword = credentials.Password,
                    ScheduledStart = eventItem.Start,
                    StartTzId = startTzId,
                    ScheduledEnd = eventItem.End,
                    EndTzId = endTzId,
                    Title = eventItem.Summary,
                    Description = eventItem.Description,
                };
            }

            // AttendeesCanStart is set only when this flag is present. Otherwise it keeps whatever
            // default MeetingRequest gives it.
            if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.DisableNonOrganizerBypass))
            {
                meetingRequest.AttendeesCanStart = false;
            }

            // A requested password is sent only when the user-chosen-code flag is set and the
            // password is not blank or whitespace.
            if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.EnableUserChosenCode) 
                && !String.IsNullOrWhiteSpace(onlineMeetingOptions.RequestedPassword))
            {
                meetingRequest.Password = onlineMeetingOptions.RequestedPassword;
            }

            using JsonContent content = JsonContent.Create(meetingRequest, SmarterMailJsonSourceGenerationContext.Default.MeetingRequest);

            try
            {
                using HttpResponseMessage response = await this.httpClient.PostAsync("create", content, cancellationToken).ConfigureAwait(false);

                // This branch is checked before the general failure check, so a 401 never reaches
                // the error-body parsing below.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    this.ClearSavedCredentials();

                    // Saved credentials were cleared just above, so a null here means no new
                    // credentials were supplied.
                    if (this.GetCredentials(cancellationToken, true) == null)
                    {
                        return new OnlineMeetingInfo("Auth Error");
                    }

                    // The retry re-enters the whole method. It fetches the new credentials and
                    // rebuilds the request from scratch.
                    return await this.ScheduleOnlineMeetingAsync(eventItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
                }

                if (!response.IsSuccessStatusCode)
                {
                    // The error body may be missing or lack a message, in which case the generic
                    // "Error" is used. A body that is not JSON ends up in the JsonException
                    // handler.
                    ErrorMessage? message = await response.Content.ReadFromJsonAsync(SmarterMailJsonSourceGenerationContext.Default.ErrorMessage, cancellationToken).ConfigureAwait(false);
                    return new OnlineMeetingInfo(message?.Message ?? "Error");
                }

                MeetingResponse? createdMeeting = await response.Content.ReadFromJsonAsync(SmarterMailJsonSourceGenerationContext.Default.MeetingResponse, cancellationToken).ConfigureAwait(false);

                if (createdMeeting == null)
                {
                    return new OnlineMeetingInfo("createdMeeting null");
                }

                // A 2xx response can still report failure in its body. In that case the server's
                // message is passed on.
                if (!createdMeeting.Success)
                {
                    return new OnlineMeetingInfo(createdMeeting.Message);
                }

                // Changes the caller's event in place: it records which configuration created the
                // meeting, the meeting's id and its join link. The link is ServerRoot followed by
                // /interface/meeting#/ and the FullId.
                eventItem.OnlineMeetingConfigurationUid = this.baseConfiguration.ConfigurationUID;
                eventItem.OnlineMeetingId = createdMeeting.FullId;
                eventItem.OnlineMeetingUri = new Uri($"{((SmarterMailAccountConfiguration)this.baseConfiguration).ServerRoot}/interface/meeting#/{createdMeeting.FullId}");

                // The stored join URI is what the caller receives as the result.
                return eventItem.OnlineMeetingUri;
            }
            catch (HttpRequestException exception)
            {
                // Network and HTTP failures become error results rather than exceptions, so
                // callers check the returned info instead of catching.
                return new OnlineMeetingInfo(exception.Message);
            }
            catch (HttpResponseException exception)
            {
                return new OnlineMeetingInfo(exception.Message);
            }
            catch (JsonException exception)
            {
                return new OnlineMeetingInfo(exception.Message);
            }
        }
    }
}
