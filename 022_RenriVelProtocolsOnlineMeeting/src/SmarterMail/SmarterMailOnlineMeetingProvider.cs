/*
 * Creates and deletes meetings through a SmarterMail server's team-workspaces plugin API. It uses
 * an HttpClient whose base address is set in the constructor, and each JSON request carries the
 * user's credentials and an auth protocol name. Until GoOnline runs, that protocol name is IMAP.
 * Scheduling builds a MeetingRequest from an event, or from a fixed title for instant meetings,
 * posts it to create, and on success returns a join link; for events it also writes the meeting
 * ids and link back onto the event. Delete posts the stored full id and clears those fields, and a
 * 401 response clears saved credentials and repeats the whole call once new ones are obtained.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application.Event;
using System.Net;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text.Json;
using static RenriVel.Protocols.OnlineMeeting.Resources.Base;
using SmarterMailJsonSourceGenerationContext = RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailMeetingJsonSourceGenerationContext;

namespace RenriVel.Protocols.OnlineMeeting.SmarterMail;
public class SmarterMailOnlineMeetingProvider : OnlineMeetingProviderBase
{
    /// <summary>
    /// Protocol name sent in every request; it starts as IMAP and is changed only by GoOnline.
    /// </summary>
    string authProtocol = "IMAP";

    public SmarterMailOnlineMeetingProvider(IInteractionController interactionController, IBindingAccount bindingAccount, SmarterMailAccountConfiguration configuration) : base(interactionController, configuration)
    {
        BindingAccount = bindingAccount;

        httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
        // The trailing slash keeps the last path segment, so the relative names "create" and
        // "delete" resolve to ServerRoot/api/v1/team-workspaces/plugin/create and .../delete; if
        // the combined string isn't an absolute URI, no base address is set.
        if (Uri.TryCreate($"{configuration.ServerRoot}/api/v1/team-workspaces/plugin/", UriKind.Absolute, out var baseUri))
        {
            httpClient.BaseAddress = baseUri;
        }
    }

    public override void GoOnline()
    {
        base.GoOnline();

        // Switches to EWS only when the bound account is a MailAccount with no IImapAccount among
        // its accounts; otherwise the current value is kept.
        if(BindingAccount is MailAccount account)
        {
			if (!account.Accounts.OfType<IImapAccount>().Any())
				authProtocol = "EWS";
		}
	}

	public override bool OnlineMeetingEnabled
    {
        // The enabled state lives on the shared configuration, so it is read and written there
        // rather than held by this provider.
        get => baseConfiguration.Enabled;
        set => baseConfiguration.Enabled = value;
    }

    /// <summary>
    /// These are the two options that ScheduleOnlineMeetingAsync acts on.
    /// </summary>
    public override OnlineMeetingProperties OnlineMeetingProperties => RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties.Lobby | RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties.SetPassword;

    public override async Task DeleteOnlineMeetingAsync(EventItem eventItem, CancellationToken cancellationToken)
    {
        // Without credentials or a stored meeting id there is nothing to send, so the method
        // returns without touching the event.
        var credentials = GetCredentials(cancellationToken);
        if(credentials is null)
            return;

        if(eventItem.OnlineMeetingId is null)
			return;

		try
		{
			// FullId is the value ScheduleOnlineMeetingAsync stored from the server's FullId, so
			// the same identifier is sent back for deletion.
			var deleteMeetingRequest = new DeleteMeetingRequest
			{
				AuthUsername = credentials.UserName,
				AuthPassword = credentials.Password,
				AuthProtocol = authProtocol,
				FullId = eventItem.OnlineMeetingId.ToString()
			};

			using var content = JsonContent.Create(deleteMeetingRequest, SmarterMailJsonSourceGenerationContext.Default.DeleteMeetingRequest);
			using var response = await httpClient.PostAsync("delete", content, cancellationToken).ConfigureAwait(false);

			// These run only when the post completes without throwing; an exception skips them,
			// the catch returns normally, and the event keeps its meeting fields.
			eventItem.OnlineMeetingId = null;
			eventItem.OnlineMeetingConfigurationUid = null;
			eventItem.OnlineMeetingUri = null;
		}
		catch
		{
		}
    }

    public override async Task<OnlineMeetingInfo> ScheduledOnlineMeetingRequestedAsync(EventItem scheduleItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        // Event-driven requests go through the same path as ScheduleOnlineMeetingAsync, including
        // its write-back to the event.
        return await ScheduleOnlineMeetingAsync(scheduleItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
    }

    public override async Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
    {
        var credentials = GetCredentials(cancellationToken);
        if (credentials is null)
            return new OnlineMeetingInfo(AuthenticationFailedError);

        // An instant meeting has no event, so only the resource title is sent, with no times, and
        // nothing is stored afterwards.
        var meetingRequest = new MeetingRequest
        {
            AuthUsername = credentials.UserName,
            AuthPassword = credentials.Password,
            AuthProtocol = authProtocol,
            Title = MSTeamsInstantMeeting
        };

        using var content = JsonContent.Create(meetingRequest, SmarterMailJsonSourceGenerationContext.Default.MeetingRequest);

        try
        {
            using var meetingResponse = await httpClient.PostAsync("create", content, cancellationToken).ConfigureAwait(false);
            // On 401 the saved credentials are cleared and GetCredentials is called with its
            // second argument true; a null result ends with "Auth Error", otherwise the whole
            // method runs again with a newly built request body.
            if (meetingResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                ClearSavedCredentials();

                if (GetCredentials(cancellationToken, true) is null)
                    return new OnlineMeetingInfo("Auth Error");
                else
                    return await ScheduleInstantMeetingAsync(cancellationToken).ConfigureAwait(false);
            }

            if (meetingResponse.IsSuccessStatusCode == false)
            {
                // Error bodies are read as ErrorMessage JSON, and a null result or missing message
                // becomes "Error"; a body that isn't valid JSON throws JsonException, which is
                // caught below.
                var errorMessage = await meetingResponse.Content.ReadFromJsonAsync<ErrorMessage>(SmarterMailJsonSourceGenerationContext.Default.ErrorMessage, cancellationToken).ConfigureAwait(false);

                return new OnlineMeetingInfo(errorMessage?.Message ?? "Error");
            }

            var createdMeeting = await meetingResponse.Content.ReadFromJsonAsync<MeetingResponse>(SmarterMailJsonSourceGenerationContext.Default.MeetingResponse, cancellationToken).ConfigureAwait(false);
            if (createdMeeting is null)
                return new OnlineMeetingInfo("createdMeeting null");

            if (createdMeeting.Success == false)
                return new OnlineMeetingInfo(createdMeeting.Message);

            // Returning a Uri relies on an implicit conversion to OnlineMeetingInfo; the link is
            // ServerRoot plus /interface/meeting#/ plus FullId, so a FullId of abc gives
            // ServerRoot/interface/meeting#/abc.
            return new Uri($"{((SmarterMailAccountConfiguration)baseConfiguration).ServerRoot}/interface/meeting#/{createdMeeting.FullId}");
        }
        catch (HttpRequestException ex)
        {
            // Only these three exception types become error results; others, such as cancellation,
            // propagate to the caller.
            return new OnlineMeetingInfo(ex.Message);
        }
        catch(HttpResponseException ex)
        {
            return new OnlineMeetingInfo(ex.Message);
        }
        catch(JsonException ex)
        {
            return new OnlineMeetingInfo(ex.Message);
        }
    }

    public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        var credentials = GetCredentials(cancellationToken);
        if (credentials is null)
            return new OnlineMeetingInfo(AuthenticationFailedError);

		MeetingRequest meetingRequest;

		// Only a recurring item with a recurrence whose frequency isn't NoRecurrence takes this
		// branch, and its meeting is created without start, end or time zones.
		if (eventItem.Type == Schedule.Recurrence.RecurringItemType.Recurring && eventItem.Recurrence != null && eventItem.Recurrence?.Frequency != Schedule.Recurrence.RecurrenceFrequency.NoRecurrence)
        {
            meetingRequest = new MeetingRequest
            {
                AuthUsername = credentials.UserName,
                AuthPassword = credentials.Password,
                AuthProtocol = authProtocol,
                Title = eventItem.Summary,
                Description = eventItem.Description
            };
        }
        else
        {
            // Each zone is sent as its Olson name when TimeZoneConvert finds one for the zone's
            // id, else as its display name; start and end are resolved separately, so they may
            // differ.
            var startTzName = eventItem.StartTimeZone.DisplayName;
            if(TimeZoneConvert.TryGetOlsonName(eventItem.StartTimeZone.Id, out var name1))
                startTzName = name1;
            
            var endTzName = eventItem.EndTimeZone.DisplayName;
            if(TimeZoneConvert.TryGetOlsonName(eventItem.EndTimeZone.Id, out var name2))
                endTzName = name2;

			meetingRequest = new MeetingRequest
			{
				AuthUsername = credentials.UserName,
				AuthPassword = credentials.Password,
				AuthProtocol = authProtocol,
				ScheduledStart = eventItem.Start,
                StartTzId = startTzName,
				ScheduledEnd = eventItem.End,
                EndTzId = endTzName,
				Title = eventItem.Summary,
				Description = eventItem.Description
			};
		}

        // With the lobby on, the owner must start the meeting: attendees are explicitly denied start rights.
        if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties.Lobby))
            meetingRequest.AttendeesCanStart = false;

        // A password is sent only when the flag is set and the requested value is non-blank; a
        // whitespace-only password leaves the field unset.
        if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties.SetPassword)
            && !string.IsNullOrWhiteSpace(onlineMeetingOptions.RequestedPassword))
            meetingRequest.Password = onlineMeetingOptions.RequestedPassword;

        using var content = JsonContent.Create(meetingRequest, SmarterMailJsonSourceGenerationContext.Default.MeetingRequest);

        try
        {
            using var meetingResponse = await httpClient.PostAsync("create", content, cancellationToken).ConfigureAwait(false);
            // Same 401 handling as the instant path; the retry rebuilds the request, so it picks
            // up the new credentials and re-reads the event.
            if (meetingResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                ClearSavedCredentials();

                if (GetCredentials(cancellationToken, true) is null)
                    return new OnlineMeetingInfo("Auth Error");
                else
                    return await ScheduleOnlineMeetingAsync(eventItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
            }

            if (meetingResponse.IsSuccessStatusCode == false)
            {
                var errorMessage = await meetingResponse.Content.ReadFromJsonAsync<ErrorMessage>(SmarterMailJsonSourceGenerationContext.Default.ErrorMessage, cancellationToken).ConfigureAwait(false);

                return new OnlineMeetingInfo(errorMessage?.Message ?? "Error");
            }

            var createdMeeting = await meetingResponse.Content.ReadFromJsonAsync<MeetingResponse>(SmarterMailJsonSourceGenerationContext.Default.MeetingResponse, cancellationToken).ConfigureAwait(false);
            if (createdMeeting is null)
                return new OnlineMeetingInfo("createdMeeting null");

            if (createdMeeting.Success == false)
                return new OnlineMeetingInfo(createdMeeting.Message);

            // Id goes to the options as the join meeting id, while FullId is stored on the event
            // and used later by DeleteOnlineMeetingAsync and in the join link.
            onlineMeetingOptions.JoinMeetingId = createdMeeting.Id.ToString();
			eventItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
			eventItem.OnlineMeetingId = createdMeeting.FullId;
            eventItem.OnlineMeetingUri = new Uri($"{((SmarterMailAccountConfiguration)baseConfiguration).ServerRoot}/interface/meeting#/{createdMeeting.FullId}");
            return eventItem.OnlineMeetingUri;
        }
        catch (HttpRequestException ex)
        {
            return new OnlineMeetingInfo(ex.Message);
        }
        catch (HttpResponseException ex)
        {
            return new OnlineMeetingInfo(ex.Message);
        }
        catch (JsonException ex)
        {
            return new OnlineMeetingInfo(ex.Message);
        }
    }
}
