/*
 * Links every Meetn meeting to the user's one fixed meetn.com room, named by RoomName in the
 * configuration. Instant and scheduled meetings both produce the same room URL. Scheduling writes
 * the configuration UID, a new meeting id and that URL onto the event. Deleting only clears those
 * fields, and no Meetn service is called. Credential acquisition always succeeds, and the
 * displayed username combines a resource label with the room name.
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

namespace RenriVel.Protocols.OnlineMeeting.Meetn;

public class MeetnAccountConfiguration : OnlineMeetingProviderConfigurationBase
{
    /// <summary>
    /// The setter ignores assignments, so the name always reads "Meetn".
    /// </summary>
    public override string AccountName { get => "Meetn"; set { } }
    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
     => new MeetnOnlineMeetingProvider(interactionController, this);

    /// <summary>The user's own meetn.com room, which every meeting links to.</summary>
    public string RoomName { get; set; } = string.Empty;
}

public class MeetnOnlineMeetingProvider : OnlineMeetingProviderBase
{
    /// <summary>
    /// The constructor accepts only MeetnAccountConfiguration, so this cast holds for instances
    /// built through it.
    /// </summary>
    public MeetnAccountConfiguration MeetnAccountConfiguration => (MeetnAccountConfiguration)baseConfiguration;

    public override OnlineMeetingProperties OnlineMeetingProperties => OnlineMeetingProperties.InstantMeeting;

    public MeetnOnlineMeetingProvider(IInteractionController interactionController, MeetnAccountConfiguration configuration) : base(interactionController, configuration) { }

    public override bool AcquireOnlineMeeetingProviderCredentials() => true;

    /// <summary>
    /// The resource label, then one space, then the room name. With the default empty RoomName, the
    /// result ends in a trailing space.
    /// </summary>
    public override string OnlineMeetingUsername => Base.MeetnRoomName + " " + MeetnAccountConfiguration.RoomName;

    /// <summary>
    /// For example, with AccountName "Meetn" the result is "Meetn - " followed by the username.
    /// </summary>
    public override string OnlineMeetingProviderNameWithUsername { get => baseConfiguration.AccountName + " - " + OnlineMeetingUsername; }

    /// <summary>
    /// Clears the three fields that ScheduleOnlineMeetingAsync sets, without contacting Meetn.
    /// </summary>
    public override Task DeleteOnlineMeetingAsync(EventItem scheduleItem, CancellationToken cancellationToken)
    {
        //Just update Event properties, no call to Meetn service
        scheduleItem.OnlineMeetingId = null;
        scheduleItem.OnlineMeetingConfigurationUid = null;
        scheduleItem.OnlineMeetingUri = null;

        return Task.CompletedTask;
    }

    public override async Task<OnlineMeetingInfo> ScheduledOnlineMeetingRequestedAsync(EventItem scheduleItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        return await ScheduleOnlineMeetingAsync(scheduleItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// The room name is appended to the address as it is. RoomName "team" gives the meetn.com
    /// address with path /team, and an empty RoomName gives the site root.
    /// </summary>
    public override Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken) => Task.FromResult<OnlineMeetingInfo>(new Uri("http://meetn.com/" + MeetnAccountConfiguration.RoomName));

    public override async Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem scheduleItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        var onlineMeeting = await ScheduleInstantMeetingAsync(cancellationToken);

        // If no URI comes back, an error info is returned and the event is not modified.
        if (onlineMeeting?.Uri == null)
            return new OnlineMeetingInfo("Something went wrong");

        scheduleItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
        // Every event shares the same room URI, so this new id is the only per-event value.
        scheduleItem.OnlineMeetingId = Guid.NewGuid().ToString();
        scheduleItem.OnlineMeetingUri = onlineMeeting.Uri;

        return onlineMeeting;
    }
}
