/*
 * Supplies a zero-touch online meeting provider and the configuration that creates it; the
 * provider needs no credentials or username. Scheduling first builds an instant meeting link from
 * a newly generated Guid. It then stamps the event item with the configuration's UID, a second
 * fresh Guid as meeting ID and the link. Deleting clears those same three event fields, so the two
 * methods act as a pair, and neither makes a network call.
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

namespace RenriVel.Protocols.OnlineMeeting.KMeet
{
    public class KMeetAccountConfiguration : OnlineMeetingProviderConfigurationBase
    {
        
        /// <summary>
        /// Fixed display name; the empty setter drops any assigned value.
        /// </summary>
        public override string AccountName { get => "kMeet"; set { } }

        public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
        {
            return new KMeetOnlineMeetingProvider(interactionController, this);
        }
    }

    public class KMeetOnlineMeetingProvider : OnlineMeetingProviderBase
    {
        public override OnlineMeetingProperties OnlineMeetingProperties => OnlineMeetingProperties.ZeroTouch;

        public KMeetOnlineMeetingProvider(IInteractionController interactionController, KMeetAccountConfiguration configuration)
          : base(interactionController, configuration)
        {
        }

        /// <summary>
        /// No sign-in is needed, so acquiring credentials succeeds at once.
        /// </summary>
        public override bool AcquireOnlineMeeetingProviderCredentials()
        {
            return true;
        }

        public override string OnlineMeetingUsername { get => string.Empty; }

        /// <summary>
        /// Shows only the account name, falling back to an empty string when it is null, since
        /// there is no username to append.
        /// </summary>
        public override string OnlineMeetingProviderNameWithUsername { get => baseConfiguration.AccountName ?? ""; }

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
            // Each call yields a distinct room because the path is a fresh Guid in its default
            // hyphenated 36-character form; the cancellation token is not checked.
            var url = $"https://kmeet.infomaniak.com/{Guid.NewGuid()}";
            return Task.FromResult((OnlineMeetingInfo)new Uri(url));
        }

        public async override Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem scheduleItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
        {
            var scheduleOnlineMeetingInformation = await ScheduleInstantMeetingAsync(cancellationToken);

            // Without a URI, an info carrying the error text is returned and the event item keeps
            // its previous values.
            if (scheduleOnlineMeetingInformation?.Uri == null){
                return new OnlineMeetingInfo("Something went wrong");
            }

            scheduleItem.OnlineMeetingConfigurationUid = baseConfiguration.ConfigurationUID;
            // This is a separate Guid from the one in the URL, so the ID cannot be used to rebuild
            // the link.
            scheduleItem.OnlineMeetingId = Guid.NewGuid().ToString();
            scheduleItem.OnlineMeetingUri = scheduleOnlineMeetingInformation.Uri;

            return scheduleOnlineMeetingInformation;
        }
    }
}
