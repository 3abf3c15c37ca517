/*
 * Creates and deletes Webex meetings over its REST API and fills in the account's display name.
 * Every operation first calls SetHttpClientAuthentication and gives up if it fails. When meeting
 * creation gets 401 Unauthorized, the method clears saved credentials, forces a new sign-in and
 * calls itself again. A scheduled meeting is built from an EventItem, and the created meeting's
 * id, link and configuration UID are written back onto that event. DeleteOnlineMeetingAsync later
 * uses that id to address the meeting and then clears those fields. All calls share the inherited
 * httpClient, which the constructor sets up.
 */
using System.Globalization;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.HtmlConversion;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.OnlineMeeting.Resources;
using RenriVel.Protocols.OnlineMeeting.Webex.Objects;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Storage.Application.Event;
using RenriVel.Utils.Text;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarProperties;

namespace RenriVel.Protocols.OnlineMeeting.Webex;

public class WebexOnlineMeetingProvider : OnlineMeetingProviderBase
{
    /// <summary>
    /// These are the capability flags this provider reports; the OnlineMeetingOptions flags that
    /// ScheduleOnlineMeetingAsync checks are drawn from this set.
    /// </summary>
    public override OnlineMeetingProperties OnlineMeetingProperties => OnlineMeetingProperties.Instant | OnlineMeetingProperties.SaveRecording | OnlineMeetingProperties.JoinBeforeHost | OnlineMeetingProperties.PasswordProtection;
    public WebexOnlineMeetingProvider(IInteractionController interactionController, WebexAccountConfiguration configuration) : base(interactionController, configuration)
    {
        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        // The trailing slash matters: relative paths such as "meetings" resolve to
        // ".../v1/meetings", whereas without it the "v1" segment would be replaced.
        httpClient.BaseAddress = new Uri("https://webexapis.com/v1/");
    }

    /// <summary>
    /// Returns silently when authentication fails. The three meeting fields are cleared once the
    /// request returns, whatever its status code. Any exception is swallowed and leaves them set.
    /// </summary>
    public override async Task DeleteOnlineMeetingAsync(EventItem scheduleItem, CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken)) { return; }

        try
        {
            using HttpResponseMessage response = await httpClient.DeleteAsync($"meetings/{scheduleItem.OnlineMeetingId}?sendEmail=false").ConfigureAwait(false);
            scheduleItem.OnlineMeetingId = null;
            scheduleItem.OnlineMeetingConfigurationUid = null;
            scheduleItem.OnlineMeetingUri = null;
        }
        catch { }
    }

    /// <summary>
    /// Scheduling on request is the same operation as ScheduleOnlineMeetingAsync.
    /// </summary>
    public override async Task<OnlineMeetingInfo> ScheduledOnlineMeetingRequestedAsync(EventItem scheduleItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        return await ScheduleOnlineMeetingAsync(scheduleItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Creates a one-hour meeting not tied to any event, so nothing is stored on an EventItem. Only
    /// the link is returned.
    /// </summary>
    public override async Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
        {
            return new OnlineMeetingInfo(Base.AuthenticationFailedError);
        }

        Meeting meeting = new()
        {
            Title = Base.MSTeamsInstantMeeting,
            Start = DateTime.UtcNow.AddMinutes(1),
            SendEmail = false
        };

        // Drops the sub-second part so the start is a whole second, e.g. 10:15:42.7391234 becomes
        // 10:15:42.0000000, since Ticks % TicksPerSecond is the fractional part.
        meeting.Start = meeting.Start.AddTicks(-(meeting.Start.Ticks % TimeSpan.TicksPerSecond));
        meeting.End = meeting.Start.AddMinutes(60);

        using JsonContent jsonContent = JsonContent.Create(meeting, WebexJsonSourceGenerationContext.Default.Meeting);

        try
        {
            using HttpResponseMessage response = await httpClient.PostAsync("meetings", jsonContent, cancellationToken).ConfigureAwait(false);

            // On 401 the stored credentials are discarded and authentication is forced with the
            // second argument true. If that succeeds, the whole method runs again with a freshly
            // built request.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                ClearSavedCredentials(); // reset Credentials and Retry
                if (!SetHttpClientAuthentication(cancellationToken, true))
                {
                    return new OnlineMeetingInfo("Auth Error");
                }
                return await ScheduleInstantMeetingAsync(cancellationToken).ConfigureAwait(false);
            }

            if (!response.IsSuccessStatusCode)
            {
                Error? error = await response.Content.ReadFromJsonAsync(WebexJsonSourceGenerationContext.Default.Error, cancellationToken).ConfigureAwait(false);
                // Joins every error description with spaces; if the body has no Errors list or
                // cannot be read into one, the text is just "Error".
                return new OnlineMeetingInfo(string.Join(' ', error?.Errors?.Select(e => e.Description) ?? ["Error"]));
            }
            
            Meeting? createdMeeting = await response.Content.ReadFromJsonAsync(WebexJsonSourceGenerationContext.Default.Meeting, cancellationToken).ConfigureAwait(false);
            if (createdMeeting is null)
            {
                return new OnlineMeetingInfo("createdMeeting null");
            }

            if (createdMeeting.WebLink is null)
            {
                return new OnlineMeetingInfo("createdMeeting.Weblink null");
            }

            // The Uri is returned through its conversion to OnlineMeetingInfo, which marks
            // success, while the string constructor carries an error.
            return new Uri(createdMeeting.WebLink);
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
    public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem scheduleItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken))
        {
            return new OnlineMeetingInfo(Base.AuthenticationFailedError);
        }

        // The API takes plain text, so the HTML description is converted first.
        string agenda = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(scheduleItem.Description, false);

        Meeting meeting = new()
        {
            Title = scheduleItem.Summary,
            Start = scheduleItem.StartUtc,
            End = scheduleItem.IsAllDay() ? scheduleItem.EndUtc.AddSeconds(-1) : scheduleItem.EndUtc,
            Agenda = agenda[..Math.Min(agenda.Length, 1300)], // maximum allowed character count is 1300
            SendEmail = false
        };

        // For one occurrence of a recurring series, the meeting covers the whole series instead.
        // It gets the series start and duration, and the RRULE of the calendar's first Event
        // component is written as text.
        if (scheduleItem.Type == RecurringItemType.Occurrence && scheduleItem.Recurrence.Frequency != RecurrenceFrequency.None)
        {
            StringBuilder sb = StringBuilderCache.Acquire();
            CalendarWriter.WriteRecurValue(new StringWriter(sb, CultureInfo.InvariantCulture), (scheduleItem.Calendar.Components.OfType<Event>().FirstOrDefault()?.RecurrenceRule)!.Rule);
            meeting.Start = scheduleItem.Recurrence.RecurrenceStart.ToUniversalTime();
            // This mirrors the all-day handling above: the series start plus 23:59:59.
            meeting.End = scheduleItem.IsAllDay() ? scheduleItem.Recurrence.RecurrenceStart.ToUniversalTime() + new TimeSpan(23, 59, 59) : scheduleItem.Recurrence.RecurrenceStart.ToUniversalTime() + scheduleItem.Recurrence.RecurrenceDuration;
            // Returns the cached builder for reuse, so sb must not be touched after this call.
            meeting.Recurrence = StringBuilderCache.GetStringAndRelease(sb);
        }

        if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.SaveRecording))
        {
            meeting.EnabledAutoRecordMeeting = true;
        }

        if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.JoinBeforeHost))
        {
            meeting.EnabledJoinBeforeHost = false;
        }

        // A password is sent only when the option is set and the requested text is not blank;
        // otherwise the server's own handling applies.
        if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.PasswordProtection) && !string.IsNullOrWhiteSpace(onlineMeetingOptions.RequestedPassword))
        {
            meeting.Password = onlineMeetingOptions.RequestedPassword;
        }
    
        using JsonContent jsonContent = JsonContent.Create(meeting, WebexJsonSourceGenerationContext.Default.Meeting);

        try
        {
            using HttpResponseMessage response = await httpClient.PostAsync("meetings", jsonContent, cancellationToken).ConfigureAwait(false);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                ClearSavedCredentials(); // reset Credentials and Retry
                if (!SetHttpClientAuthentication(cancellationToken, true))
                {
                    return new OnlineMeetingInfo("Auth Error");
                }
                return await ScheduleOnlineMeetingAsync(scheduleItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
            }

            if (!response.IsSuccessStatusCode)
            {
                Error? error = await response.Content.ReadFromJsonAsync(WebexJsonSourceGenerationContext.Default.Error, cancellationToken).ConfigureAwait(false);
                return new OnlineMeetingInfo(string.Join(' ', error?.Errors?.Select(e => e.Description) ?? ["Error"]));
            }

            Meeting? createdMeeting = await response.Content.ReadFromJsonAsync(WebexJsonSourceGenerationContext.Default.Meeting, cancellationToken).ConfigureAwait(false);
            if (createdMeeting is null)
            {
                return new OnlineMeetingInfo("createdMeeting null");
            }

            if (createdMeeting.WebLink is null)
            {
                return new OnlineMeetingInfo("createdMeeting.Weblink null");
            }

            // These three values are what DeleteOnlineMeetingAsync relies on later, with the id
            // forming the "meetings/{id}" path.
            scheduleItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
            scheduleItem.OnlineMeetingId = createdMeeting.Id;
            scheduleItem.OnlineMeetingUri = new Uri(createdMeeting.WebLink);

            // The password and meeting number that Webex actually assigned are written back into
            // the options for the caller to show, replacing the requested password.
            onlineMeetingOptions.RequestedPassword = createdMeeting.Password;
            onlineMeetingOptions.JoinMeetingId = createdMeeting.MeetingNumber;

            return scheduleItem.OnlineMeetingUri;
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
    /// Reads the signed-in person's profile and stores it as the credentials' Username. Responses
    /// other than 200 OK, empty bodies and request failures leave the name unchanged.
    /// </summary>
    protected override async Task GetUsernameAsync(CancellationToken cancellationToken)
    {
        if (!SetHttpClientAuthentication(cancellationToken)) { return; }

        try
        {
            using HttpResponseMessage response = await httpClient.GetAsync("people/me", HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                User? user = await response.Content.ReadFromJsonAsync(WebexJsonSourceGenerationContext.Default.User, cancellationToken).ConfigureAwait(false);
                if (user is null) { return; }

                // The format is "First Last (email)" using the first email listed, or empty
                // parentheses when there is none. The with expression replaces the Credentials
                // value with a copy that differs only in Username.
                baseConfiguration.Credentials = baseConfiguration.Credentials with { Username = $"{user.FirstName} {user.LastName} ({user.Emails?.FirstOrDefault() ?? string.Empty})" };
            }
        }
        catch (HttpRequestException) { }
    }
}
