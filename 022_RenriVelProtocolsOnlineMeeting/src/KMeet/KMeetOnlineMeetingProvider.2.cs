/*
 * Makes kMeet meeting links on the device without calling any kMeet service. An instant meeting is
 * the kMeet base address with a fresh GUID as its path. Scheduling for an event takes one of these
 * links and writes the configuration UID, a new meeting id and the URI onto the event. Deleting
 * only clears those same three event fields. Credential acquisition always reports success, and
 * the username is empty.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Protocols.OnlineMeeting.Resources;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Data;
using System;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.OnlineMeeting.KMeet;

public class KMeetAccountConfiguration : OnlineMeetingProviderConfigurationBase
{
    /// <summary>
    /// The setter ignores assignments, so the name is always "kMeet".
    /// </summary>
    public override string AccountName { get => "kMeet"; set { } }
    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
        => new KMeetOnlineMeetingProvider(interactionController, this);
}

public class KMeetOnlineMeetingProvider : OnlineMeetingProviderBase
{
    public override OnlineMeetingProperties OnlineMeetingProperties => OnlineMeetingProperties.InstantMeeting;

    public KMeetOnlineMeetingProvider(IInteractionController interactionController, KMeetAccountConfiguration configuration) : base(interactionController, configuration) { }

    public override bool AcquireOnlineMeeetingProviderCredentials() => true;
    public override string OnlineMeetingUsername => string.Empty;

    public override string OnlineMeetingProviderNameWithUsername
    {
        // If the configuration's name is null, an empty string is returned instead.
        get => baseConfiguration.AccountName ?? "";
    }

    /// <summary>
    /// Clears exactly the three fields that ScheduleOnlineMeetingAsync sets, so the event no longer
    /// refers to any meeting.
    /// </summary>
    public override Task DeleteOnlineMeetingAsync(EventItem scheduleItem, CancellationToken cancellationToken)
    {
        //Just update Event properties, no call to kMeet service
        scheduleItem.OnlineMeetingId = null;
        scheduleItem.OnlineMeetingConfigurationUid = null;
        scheduleItem.OnlineMeetingUri = null;

        return Task.CompletedTask;
    }

    public override async Task<OnlineMeetingInfo> ScheduledOnlineMeetingRequestedAsync(EventItem scheduleItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        // A requested meeting is handled the same way as a directly scheduled one.
        return await ScheduleOnlineMeetingAsync(scheduleItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Each call makes a new link whose path is the 36-character hyphenated text of a new GUID. It
    /// relies on the Uri converting implicitly to OnlineMeetingInfo.
    /// </summary>
    public override Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken) => Task.FromResult<OnlineMeetingInfo>(new Uri("https://kmeet.infomaniak.com/" + Guid.NewGuid().ToString()));

    public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem scheduleItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        var onlineMeeting = await ScheduleInstantMeetingAsync(cancellationToken);

        // If no URI comes back, an error info is returned and the event is left unchanged.
        if (onlineMeeting?.Uri == null)
            return new OnlineMeetingInfo("Something went wrong");

        scheduleItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
        // This GUID is separate from the one in the URL, so the meeting id cannot be used to
        // rebuild the link.
        scheduleItem.OnlineMeetingId = Guid.NewGuid().ToString();
        scheduleItem.OnlineMeetingUri = onlineMeeting.Uri;

        return onlineMeeting;
    }
}
