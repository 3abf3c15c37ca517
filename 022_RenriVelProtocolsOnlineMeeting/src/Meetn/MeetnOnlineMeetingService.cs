/*
 * Supplies a zero-touch provider that maps every meeting to one fixed room named in the account
 * configuration. The configuration creates the provider, and the provider casts its stored base
 * configuration back to that type to read RoomName. Scheduling builds the room URL, then writes
 * the configuration's UID, a fresh Guid as meeting ID and the URL onto the event item; deleting
 * clears those three fields again. Because the URL depends only on RoomName, events scheduled
 * through one configuration share a link and differ only in meeting ID.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Protocols.Authentication;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Storage.Data;
using RenriVel.Storage.Application.Calendar;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace RenriVel.Protocols.OnlineMeeting.Meetn
{
    public class MeetnAccountConfiguration : OnlineMeetingProviderConfigurationBase
    {
        public override string AccountName
        {
            get => "Meetn";
            set { }
        }

        public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
        {
            return new MeetnOnlineMeetingProvider(interactionController, this);
        }
    }

    public class MeetnOnlineMeetingProvider : OnlineMeetingProviderBase
    {
        /// <summary>
        /// Relies on the constructor accepting only a MeetnAccountConfiguration; any other
        /// configuration type here would make the cast throw.
        /// </summary>
        public MeetnAccountConfiguration MeetnAccountConfiguration => (MeetnAccountConfiguration)baseConfiguration;


        public override OnlineMeetingProperties OnlineMeetingProperties => OnlineMeetingProperties.ZeroTouch;
        

        public MeetnOnlineMeetingProvider(IInteractionController interactionController, MeetnAccountConfiguration configuration)
          : base(interactionController, configuration)
        {
        }
        

        public override bool AcquireOnlineMeeetingProviderCredentials()
        {
            return true;
        }

        /// <summary>
        /// A localized label followed by the configured room name; with room sales, the
        /// name-with-username text below reads Meetn, a dash, the label and sales.
        /// </summary>
        public override string OnlineMeetingUsername { get => $"{Resources.Base.MeetnRoomName} {MeetnAccountConfiguration.RoomName}"; }

        public override string OnlineMeetingProviderNameWithUsername { get => $"{baseConfiguration.AccountName} - {OnlineMeetingUsername}"; }

        public override Task DeleteOnlineMeetingAsync(EventItem scheduleItem, CancellationToken cancellationToken)
        {
            scheduleItem.OnlineMeetingId = null;
            scheduleItem.OnlineMeetingConfigurationUid = null;
            scheduleItem.OnlineMeetingUri = null;

            return Task.CompletedTask;
        }

        public async override Task<OnlineMeetingInfo> ScheduledOnlineMeetingRequestedAsync(EventItem scheduleItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
        {
            return await ScheduleOnlineMeetingAsync(scheduleItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
        }

        public override Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
        {
            // No per-call value enters the URL, so repeated calls return the same room link; a
            // null RoomName leaves only the host path, and the token is not checked.
            var url = $"http://meetn.com/{MeetnAccountConfiguration.RoomName}";
            return Task.FromResult((OnlineMeetingInfo)new Uri(url));
        }

        public async override Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem scheduleItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
        {
            var scheduleOnlineMeetingInformation = await ScheduleInstantMeetingAsync(cancellationToken);

            // A missing URI returns an info carrying the error text and leaves the event item
            // unchanged.
            if (scheduleOnlineMeetingInformation?.Uri == null){
                return new OnlineMeetingInfo("Something went wrong");
            }

            scheduleItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
            // The meeting ID is new for each event even though the room URL repeats.
            scheduleItem.OnlineMeetingId = Guid.NewGuid().ToString();
            scheduleItem.OnlineMeetingUri = scheduleOnlineMeetingInformation.Uri;

            return scheduleOnlineMeetingInformation;
        }
    }
}
