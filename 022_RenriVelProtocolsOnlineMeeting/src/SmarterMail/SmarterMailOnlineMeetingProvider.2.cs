/*
 * Creates and deletes SmarterMail online meetings for calendar events by posting JSON to the
 * server's team-workspaces plugin API, authenticating each request with the user's mail
 * credentials plus a protocol name. The constructor derives the API base address from the
 * configured server root. GoOnline switches that protocol name from IMAP to EWS when the bound
 * mail account holds no IMAP sub-accounts, and requests read the field when they are built.
 * Scheduling posts to "create"; on a 401 it clears saved credentials, asks for new ones and calls
 * itself again, and any failure comes back as an OnlineMeetingInfo carrying a message. Deletion
 * posts the event's stored full meeting id to "delete" and then clears the event's meeting fields.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.OnlineMeeting.Resources;
using RenriVel.Protocols.OnlineMeeting.SmarterMail.Objects;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Recurrence;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using SmarterMailJsonSourceGenerationContext = RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailMeetingJsonSourceGenerationContext;

namespace RenriVel.Protocols.OnlineMeeting.SmarterMail
{
    public class SmarterMailOnlineMeetingProvider : OnlineMeetingProviderBase
    {
        /// <summary>
        /// Starts with IMAP as the auth protocol and asks the server for JSON replies; every later
        /// request uses a path relative to the base address set here.
        /// </summary>
        public SmarterMailOnlineMeetingProvider(IInteractionController interactionController, IBindingAccount bindingAccount, SmarterMailAccountConfiguration configuration) : base(interactionController, configuration)
        {
            authProtocol = "IMAP";
            BindingAccount = bindingAccount;
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // The trailing slash keeps relative paths under the plugin segment: server root R
            // gives R/api/v1/team-workspaces/plugin/create, whereas without the slash "create"
            // would replace "plugin". If R does not form an absolute URI, no base address is
            // assigned here.
            if (System.Uri.TryCreate(string.Concat(configuration.ServerRoot, "/api/v1/team-workspaces/plugin/"), System.UriKind.Absolute, out System.Uri baseAddress))
            {
                httpClient.BaseAddress = baseAddress;
            }
        }

        /// <summary>
        /// Runs the base logic first, then inspects the account. Only a MailAccount can trigger the
        /// switch; any other binding account keeps IMAP. Nothing here switches back to IMAP once
        /// EWS is chosen.
        /// </summary>
        public override void GoOnline()
        {
            base.GoOnline();
            //If the Account does not have IMAP accounts try to use the EWS protocol
            if (BindingAccount is MailAccount mailAccount && !mailAccount.Accounts.OfType<IImapAccount>().Any())
            {
                authProtocol = "EWS";
            }
        }

        /// <summary>
        /// Stored on the SmarterMail configuration; the cast relies on the constructor having
        /// passed that configuration type to the base class.
        /// </summary>
        public override bool OnlineMeetingEnabled
        {
            get => ((SmarterMailAccountConfiguration)baseConfiguration).OnlineMeetingEnabled;
            set => ((SmarterMailAccountConfiguration)baseConfiguration).OnlineMeetingEnabled = value;
        }

        /// <summary>
        /// Advertises instant meetings, the option to stop attendees starting the meeting, and
        /// password setting, which ScheduleOnlineMeetingAsync honours.
        /// </summary>
        public override OnlineMeetingProperties OnlineMeetingProperties => OnlineMeetingProperties.InstantMeeting | OnlineMeetingProperties.NoStartMeeting | OnlineMeetingProperties.SetPassword;

        /// <summary>
        /// Returns quietly when no credentials are available or the event has no meeting id. The
        /// response status is not inspected, so the event's meeting fields are cleared whenever the
        /// post completes without throwing. If any exception occurs, it is swallowed and the fields
        /// stay as they were.
        /// </summary>
        public override async Task DeleteOnlineMeetingAsync(EventItem eventItem, CancellationToken cancellationToken)
        {
            Credentials credentials = GetCredentials(cancellationToken, false);
            if (credentials is null || eventItem.OnlineMeetingId is null)
            {
                return;
            }

            try
            {
                DeleteMeetingRequest deleteRequest = new DeleteMeetingRequest()
                {
                    AuthUsername = credentials.UserName,
                    AuthPassword = credentials.Password,
                    AuthProtocol = authProtocol,
                    FullId = eventItem.OnlineMeetingId.ToString()
                };
                using JsonContent content = JsonContent.Create(deleteRequest, SmarterMailJsonSourceGenerationContext.Default.DeleteMeetingRequest);
                using HttpResponseMessage meetingResponse = await httpClient.PostAsync("delete", content, cancellationToken).ConfigureAwait(false);

                // Clearing the id, owning configuration and link together detaches the event from
                // the meeting, so no stale join link is kept.
                eventItem.OnlineMeetingId = null;
                eventItem.OnlineMeetingConfigurationUid = null;
                eventItem.OnlineMeetingUri = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Simply delegates to ScheduleOnlineMeetingAsync with the same arguments.
        /// </summary>
        public override async Task<OnlineMeetingInfo> ScheduledOnlineMeetingRequestedAsync(EventItem scheduleItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
        {
            return await ScheduleOnlineMeetingAsync(scheduleItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends only a title and credentials, with no times, so the server makes an unscheduled
        /// meeting. No event is updated; the caller receives only the link.
        /// </summary>
        public override async Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
        {
            Credentials credentials = GetCredentials(cancellationToken, false);
            if (credentials is null)
            {
                return new OnlineMeetingInfo(Base.AuthenticationFailedError);
            }

            MeetingRequest meetingRequest = new MeetingRequest()
            {
                AuthUsername = credentials.UserName,
                AuthPassword = credentials.Password,
                AuthProtocol = authProtocol,
                Title = Base.MSTeamsInstantMeeting
            };

            using JsonContent content = JsonContent.Create(meetingRequest, SmarterMailJsonSourceGenerationContext.Default.MeetingRequest);
            try
            {
                using HttpResponseMessage meetingResponse = await httpClient.PostAsync("create", content, cancellationToken).ConfigureAwait(false);

                // On 401 the saved credentials are dropped and GetCredentials is called with true
                // rather than false. If that still yields none, the method stops with "Auth
                // Error"; otherwise it recurses with a fresh request, which repeats for as long as
                // the server keeps answering 401 and credentials keep being supplied.
                if (meetingResponse.StatusCode == HttpStatusCode.Unauthorized)
                {
                    ClearSavedCredentials();
                    if (GetCredentials(cancellationToken, true) is null)
                    {
                        return new OnlineMeetingInfo("Auth Error");
                    }

                    return await ScheduleInstantMeetingAsync(cancellationToken).ConfigureAwait(false);
                }

                // A failed reply is read as an ErrorMessage; a null body or null message falls
                // back to "Error". A body that is not valid JSON raises JsonException, which the
                // catch below turns into a message.
                if (!meetingResponse.IsSuccessStatusCode)
                {
                    ErrorMessage errorMessage = await meetingResponse.Content.ReadFromJsonAsync(SmarterMailJsonSourceGenerationContext.Default.ErrorMessage, cancellationToken).ConfigureAwait(false);
                    return new OnlineMeetingInfo(errorMessage?.Message ?? "Error");
                }

                MeetingResponse createdMeeting = await meetingResponse.Content.ReadFromJsonAsync(SmarterMailJsonSourceGenerationContext.Default.MeetingResponse, cancellationToken).ConfigureAwait(false);
                if (createdMeeting is null)
                {
                    return new OnlineMeetingInfo("createdMeeting null");
                }

                if (!createdMeeting.Success)
                {
                    return new OnlineMeetingInfo(createdMeeting.Message);
                }

                // The join link is the server root followed by /interface/meeting#/ and the full
                // id: root R and full id F give R/interface/meeting#/F. The Uri is returned as an
                // OnlineMeetingInfo through conversion.
                return new System.Uri(string.Concat(((SmarterMailAccountConfiguration)baseConfiguration).ServerRoot, "/interface/meeting#/", createdMeeting.FullId));
            }
            catch(HttpRequestException e)
            {
                return new OnlineMeetingInfo(e.Message);
            }
            catch(HttpResponseException e)
            {
                return new OnlineMeetingInfo(e.Message);
            }
            catch(JsonException e)
            {
                return new OnlineMeetingInfo(e.Message);
            }
        }

        public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
        {
            Credentials credentials = GetCredentials(cancellationToken, false);
            if (credentials is null)
            {
                return new OnlineMeetingInfo(Base.AuthenticationFailedError);
            }

            MeetingRequest meetingRequest;
            // A recurring occurrence is sent with title and description only, with no start, end
            // or zones. Only a single item or an occurrence without a recurrence frequency carries
            // its schedule.
            if (eventItem.Type == RecurringItemType.Occurrence && eventItem.Recurrence is not null && eventItem.Recurrence?.Frequency != 0)
            {
                meetingRequest = new MeetingRequest()
                {
                    AuthUsername = credentials.UserName,
                    AuthPassword = credentials.Password,
                    AuthProtocol = authProtocol,
                    Title = eventItem.Summary,
                    Description = eventItem.Description,
                };
            }
            else
            {
                //Compliance with SmarterMail syntax
                string startTz = eventItem.StartTimeZone.DisplayName;
                if (TimeZoneConvert.TryGetOlsonName(eventItem.StartTimeZone.Id, out string startOlson))
                {
                    startTz = startOlson;
                }
                string endTz = eventItem.EndTimeZone.DisplayName;
                if (TimeZoneConvert.TryGetOlsonName(eventItem.EndTimeZone.Id, out string endOlson))
                {
                    endTz = endOlson;
                }

                meetingRequest = new MeetingRequest()
                {
                    AuthUsername = credentials.UserName,
                    AuthPassword = credentials.Password,
                    AuthProtocol = authProtocol,
                    ScheduledStart = eventItem.Start,
                    StartTzId = startTz,
                    ScheduledEnd = eventItem.End,
                    EndTzId = endTz,
                    Title = eventItem.Summary,
                    Description = eventItem.Description,
                };
            }

            // Attendees are barred from starting only when the caller asked for it; otherwise
            // AttendeesCanStart keeps whatever default the request object has.
            if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.NoStartMeeting))
            {
                meetingRequest.AttendeesCanStart = false;
            }
            // A password is sent only when requested and non-blank, so whitespace-only input
            // leaves the meeting without one.
            if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.SetPassword) && !string.IsNullOrWhiteSpace(onlineMeetingOptions.RequestedPassword))
            {
                meetingRequest.Password = onlineMeetingOptions.RequestedPassword;
            }

            using JsonContent content = JsonContent.Create(meetingRequest, SmarterMailJsonSourceGenerationContext.Default.MeetingRequest);
            try
            {
                using HttpResponseMessage meetingResponse = await httpClient.PostAsync("create", content, cancellationToken).ConfigureAwait(false);

                if (meetingResponse.StatusCode == HttpStatusCode.Unauthorized)
                {
                    ClearSavedCredentials();
                    if (GetCredentials(cancellationToken, true) is null)
                    {
                        return new OnlineMeetingInfo("Auth Error");
                    }

                    return await ScheduleOnlineMeetingAsync(eventItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
                }

                if (!meetingResponse.IsSuccessStatusCode)
                {
                    ErrorMessage errorMessage = await meetingResponse.Content.ReadFromJsonAsync(SmarterMailJsonSourceGenerationContext.Default.ErrorMessage, cancellationToken).ConfigureAwait(false);
                    return new OnlineMeetingInfo(errorMessage?.Message ?? "Error");
                }

                MeetingResponse createdMeeting = await meetingResponse.Content.ReadFromJsonAsync(SmarterMailJsonSourceGenerationContext.Default.MeetingResponse, cancellationToken).ConfigureAwait(false);
                if (createdMeeting is null)
                {
                    return new OnlineMeetingInfo("createdMeeting null");
                }
                if (!createdMeeting.Success)
                {
                    return new OnlineMeetingInfo(createdMeeting.Message);
                }

                // The short Id goes back to the caller as the join id. The full id is stored on
                // the event, because DeleteOnlineMeetingAsync later sends it, and the
                // configuration UID records which account owns the meeting.
                onlineMeetingOptions.JoinMeetingId = createdMeeting.Id.ToString();
                eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
                eventItem.OnlineMeetingId = createdMeeting.FullId;
                eventItem.OnlineMeetingUri = new System.Uri(string.Concat(((SmarterMailAccountConfiguration)baseConfiguration).ServerRoot, "/interface/meeting#/", createdMeeting.FullId));

                // Returns the same link stored on the event, converted to OnlineMeetingInfo as in
                // the instant path.
                return eventItem.OnlineMeetingUri;
            }
            catch(HttpRequestException e)
            {
                return new OnlineMeetingInfo(e.Message);
            }
            catch(HttpResponseException e)
            {
                return new OnlineMeetingInfo(e.Message);
            }
            catch(JsonException e)
            {
                return new OnlineMeetingInfo(e.Message);
            }
        }
    }
}
