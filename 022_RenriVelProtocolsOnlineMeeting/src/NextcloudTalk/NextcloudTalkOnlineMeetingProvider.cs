/*
 * Creates Nextcloud Talk conversations for calendar events and instant meetings through the
 * server's OCS REST API, using one shared HttpClient that the constructor points at the server's
 * /ocs/ path. CreateConversation drives each request: it sets Basic authentication, checks the
 * server's capabilities for Talk, creates a room, makes it public and turns the token into a call
 * link. ScheduleOnlineMeetingAsync builds the room name from the event, then adds the description
 * and mailto attendees and writes the token and link back onto the event. On a 401 response, saved
 * credentials are cleared and reacquired before the request is repeated.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Authentication;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.OnlineMeeting.Resources;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Storage.Application.Event;
using RenriVel.Utils.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.OnlineMeeting.NextcloudTalk
{
    /// <summary>
    /// Provider whose results come back as OnlineMeetingInfo values, carrying either a call Uri or
    /// an error text instead of exceptions for HTTP failures.
    /// </summary>
    internal class NextcloudTalkOnlineMeetingProvider : OnlineMeetingProviderBase
    {
        /// <summary>
        /// No meeting property is declared as supported by this provider.
        /// </summary>
        public override OnlineMeetingProperties OnlineMeetingProperties => OnlineMeetingProperties.None;

        /// <summary>
        /// Request bodies leave out properties that are null, so only the fields that were set
        /// reach the server.
        /// </summary>
        private static readonly JsonSerializerOptions RequestJsonSerializerOptions = new() { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };
        /// <summary>
        /// Response JSON is matched to properties regardless of casing, so the server's lower-case
        /// keys bind to the PascalCase models.
        /// </summary>
        private static readonly JsonSerializerOptions ResponseJsonSerializerOptions = new() { PropertyNameCaseInsensitive = true };

        /// <summary>
        /// Views baseConfiguration as the Nextcloud configuration so ServerRoot can be read when
        /// building the call link.
        /// </summary>
        private NextCloudTalkAccountConfiguration NextCloudTalkAccountConfiguration
            => (NextCloudTalkAccountConfiguration)(object)baseConfiguration;

        /// <summary>
        /// Sets headers and the base address once, so every later relative request path inherits
        /// them.
        /// </summary>
        public NextcloudTalkOnlineMeetingProvider(IInteractionController interactionController, NextCloudTalkAccountConfiguration configuration)
            : base(interactionController, configuration)
        {
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (Uri.TryCreate(configuration.ServerRoot + "/ocs/", UriKind.Absolute, out Uri? baseAddress))
            {
                httpClient.BaseAddress = baseAddress;
            }
            // Nextcloud OCS endpoints expect this header on API calls.
            httpClient.DefaultRequestHeaders.Add("OCS-APIREQUEST", "true");
        }

        /// <summary>
        /// Only detaches the meeting from the event by clearing its three meeting fields; no
        /// request is sent to the server.
        /// </summary>
        public override Task DeleteOnlineMeetingAsync(EventItem scheduleItem, CancellationToken cancellationToken)
        {
            scheduleItem.OnlineMeetingId = null;
            scheduleItem.OnlineMeetingConfigurationUid = null;
            scheduleItem.OnlineMeetingUri = null;

            // We do not want to delete the online conversation when the event is deleted since the meeting should
            // have been over and read-only by then, and the server can decide to delete old conversations when
            // they are no longer needed
            return Task.CompletedTask;
        }

        /// <summary>
        /// Scheduling on request follows exactly the same path as ScheduleOnlineMeetingAsync.
        /// </summary>
        public override async Task<OnlineMeetingInfo> ScheduledOnlineMeetingRequestedAsync(EventItem scheduleItem, OnlineMeetingOptions? onlineMeetingOptions, CancellationToken cancellationToken)
            => await ScheduleOnlineMeetingAsync(scheduleItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);

        public override async Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
        {
            // Room name is a resource string followed by the local time as day, month, year, then
            // hour and minute.
            string roomName = $"{Base.MSTeamsInstantMeeting}-{DateTime.Now:ddMMyyyy-HHmm}";
            // The token is unused here because there is no event to store it on.
            var (token, info) = await CreateConversation(roomName, cancellationToken).ConfigureAwait(false);
            return info;
        }

        public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem eventItem, OnlineMeetingOptions? onlineMeetingOptions, CancellationToken cancellationToken)
        {
            // Nextcloud Talk does not support recurring meetings, return a failed result
            if (eventItem.Type == Schedule.Recurrence.RecurringItemType.Recurring && eventItem.Recurrence.Frequency != Schedule.Recurrence.RecurrenceFrequency.NoRecurrence)
            {
                // Only items whose type is Recurring and whose frequency is something other than
                // NoRecurrence are refused; single events and items with NoRecurrence go ahead.
                return new OnlineMeetingInfo(Base.RecurrenceUnsupported);
            }

            // Create a room with the subject
            string roomName = eventItem.Summary;
            // The maximum room name length is 255 characters, we append a 14 character timestamp after the subject
            // so the subject cannot be longer than 241 characters
            if (roomName.Length > 241)
            {
                // Cutting to 241 characters leaves room for the 14-character "-ddMMyyyy-HHmm"
                // suffix, giving at most 255.
                roomName = roomName[..241];
            }
            // The event's local start time is used, so two events with the same summary at
            // different times get distinct names.
            roomName += $"-{eventItem.StartLocal:ddMMyyyy-HHmm}";
            // When creation fails, token is null and info holds the error text.
            var (token, info) = await CreateConversation(roomName, cancellationToken).ConfigureAwait(false);
            try
            {
                // Add the event description into the room if there is any
                if (!string.IsNullOrWhiteSpace(eventItem.Description))
                {
                    // HTML in the event description is turned into plain text before it is sent as
                    // the room description.
                    DescriptionRequest descriptionRequest = new()
                    {
                        Description = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(eventItem.Description),
                    };
                    // A network or response exception here is swallowed, so a missing description
                    // does not stop attendees from being added.
                    await httpClient.PutAsync($"v2.php/apps/spreed/api/v4/room/{token}/description", JsonContent.Create(descriptionRequest, options: RequestJsonSerializerOptions), cancellationToken).ConfigureAwait(false);
                }
            }
            catch (HttpRequestException) { }
            catch (HttpResponseException) { }

            // Add the attendees as conversation participants
            IEnumerable<Attendee> attendees = eventItem.Attendees.Where(a => a.AttendeeAddress.IsAbsoluteUri && a.AttendeeAddress.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase));
            // Each attendee has its own try block, so one failed add does not skip the rest.
            foreach (Attendee attendee in attendees)
            {
                try
                {
                    ParticipantRequest participantRequest = new()
                    {
                        NewParticipant = attendee.AttendeeAddress.OriginalString[7..],
                    };
                    await httpClient.PostAsync($"v2.php/apps/spreed/api/v4/room/{token}/participants", JsonContent.Create(participantRequest, options: RequestJsonSerializerOptions), cancellationToken).ConfigureAwait(false);
                }
                catch (HttpRequestException) { }
                catch (HttpResponseException) { }
            }

            // Set details on the event
            if (token != null)
            {
                // The event is tied to this configuration and token only when a token was
                // returned; otherwise it keeps its earlier meeting fields.
                eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
                eventItem.OnlineMeetingId = token;
                eventItem.OnlineMeetingUri = info.Uri;
            }

            return info;
        }

        /// <summary>
        /// Returns a token together with a link on success; every failure path returns a null token
        /// with an error message instead.
        /// </summary>
        private async Task<(string? Token, OnlineMeetingInfo Info)> CreateConversation(string roomName, CancellationToken cancellationToken)
        {
            // Authentication goes first because SupportsTalk already needs credentials on the
            // client.
            if (!SetHttpClientAuthentication(cancellationToken))
            {
                return (null, new OnlineMeetingInfo(Base.AuthenticationFailedError));
            }

            if (!await SupportsTalk(cancellationToken))
            {
                return (null, new OnlineMeetingInfo(Base.NextCloudTalkNotSupported));
            }

            CreateConversation conversationRequest = new()
            {
                RoomName = roomName,
            };
            try
            {

                using HttpResponseMessage createConversationsResponse = await httpClient.PostAsync("v2.php/apps/spreed/api/v4/room", JsonContent.Create(conversationRequest, options: RequestJsonSerializerOptions), cancellationToken).ConfigureAwait(false);
                // After reacquiring credentials the method calls itself, so the retry goes through
                // authentication, the capability check and room creation again.
                if (createConversationsResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    // recreate the http client for the server, and refresh the credentials
                    // If the credentials fail on a repeated occasion after reacquiring the
                    // credentials, we will bubble up the auth issue
                    ClearSavedCredentials();
                    if (!SetHttpClientAuthentication(cancellationToken, true))
                    {
                        return (null, new OnlineMeetingInfo("Auth Error"));
                    }
                    return await CreateConversation(roomName, cancellationToken).ConfigureAwait(false);
                }
                else if (!createConversationsResponse.IsSuccessStatusCode)
                {
                    return (null, new OnlineMeetingInfo("Failed to create"));
                }
                ConversationResponse? conversationResponse = await createConversationsResponse.Content.ReadFromJsonAsync<ConversationResponse>(ResponseJsonSerializerOptions, cancellationToken).ConfigureAwait(false);
                // A missing ocs, data or token node becomes an empty string and is treated as a
                // failure.
                string token = conversationResponse?.Ocs?.Data?.Token ?? string.Empty;

                if (token == string.Empty)
                {
                    return (null, new OnlineMeetingInfo("Failed to create"));
                }

                using HttpResponseMessage createPublicLinkResponse = await httpClient.PostAsync($"v2.php/apps/spreed/api/v4/room/{token}/public", null, cancellationToken).ConfigureAwait(false);
                // The room already exists at this point, yet a failure here is reported as failure
                // to create and no token is returned.
                if (!createPublicLinkResponse.IsSuccessStatusCode)
                {
                    return (null, new OnlineMeetingInfo("Failed to create"));
                }

                // The join link is the server root followed by /index.php/call/ and the token.
                return (token, (OnlineMeetingInfo)new Uri($"{NextCloudTalkAccountConfiguration.ServerRoot}/index.php/call/{token}"));
            }
            catch (HttpRequestException ex)
            {
                return (null, new OnlineMeetingInfo(ex.Message));
            }
            catch (HttpResponseException ex)
            {
                return (null, new OnlineMeetingInfo(ex.Message));
            }
        }

        /// <summary>
        /// Reports whether the server's capabilities list the Talk app; every failure, including a
        /// failed reauthentication, yields false.
        /// </summary>
        private async Task<bool> SupportsTalk(CancellationToken cancellationToken)
        {
            try
            {
                using HttpResponseMessage capabilitiesResponse = await httpClient.GetAsync("v1.php/cloud/capabilities", cancellationToken).ConfigureAwait(false);
                // Handled like the 401 in CreateConversation: clear, reacquire with force, then
                // repeat the whole check.
                if (capabilitiesResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    // recreate the http client for the server, and refresh the credentials
                    // If the credentials fail on a repeated occasion after reacquiring the
                    // credentials, we will bubble up the auth issue
                    ClearSavedCredentials();
                    if (!SetHttpClientAuthentication(cancellationToken, true))
                    {
                        return false;
                    }
                    return await SupportsTalk(cancellationToken).ConfigureAwait(false);
                }
                else if (!capabilitiesResponse.IsSuccessStatusCode)
                {
                    return false;
                }
                string content = await capabilitiesResponse.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // The response contains a spreed object if the server is enabled
                if (content == null)
                {
                    return false;
                }
                // A plain text search for the "spreed": key, case-insensitive, rather than parsing
                // the JSON.
                if (content.Contains("\"spreed\":", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                return false;
            }
            catch (HttpRequestException)
            {
                return false;
            }
            catch (HttpResponseException)
            {
                return false;
            }
        }

        /// <summary>
        /// Puts Basic credentials on the shared client's default headers, so they apply to every
        /// later request; reacquireCredentials is passed to GetCredentials to ask for fresh ones.
        /// </summary>
        protected bool SetHttpClientAuthentication(CancellationToken cancellationToken, bool reacquireCredentials = false)
        {
            // authenticate against the configured Nextcloud server
            Credentials? credentials = GetCredentials(cancellationToken, reacquireCredentials);
            // Cancellation is checked after GetCredentials, so a cancel during that call still
            // yields false.
            if (cancellationToken.IsCancellationRequested || credentials == null)
            {
                return false;
            }
            ClientCredential clientCredentials = credentials.GetClientCredential();
            var authenticationString = $"{clientCredentials.AuthenticationIdWithDomain}:{clientCredentials.Password}";
            // Basic authentication value: Base64 of the UTF-8 bytes of "id:password", where the id
            // includes the domain.
            var encodedAuthenticationString = Convert.ToBase64String(Encoding.GetEncoding("UTF-8").GetBytes(authenticationString));
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", encodedAuthenticationString);
            return true;
        }
    }
}
