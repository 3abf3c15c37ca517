/*
 * Account contract for online meetings. It exposes support and enable flags, the provider name and
 * username strings, and meeting properties. Async, cancellable calls schedule a meeting for an
 * event, handle a requested scheduling, create an instant meeting, and delete an event's meeting.
 * AcquireOnlineMeeetingProviderCredentials reports its outcome as a bool.
 */
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Storage.Application.Event;

namespace RenriVel.Accounts.OnlineMeeting;

public interface IOnlineMeetingProvider : IAccount
{
    bool SupportsOnlineMeeting { get; }

    bool OnlineMeetingEnabled { get; set; }

    string OnlineMeetingProviderName { get; }

    string OnlineMeetingUsername { get; }

    string OnlineMeetingProviderNameWithUsername { get; }

    OnlineMeetingProperties OnlineMeetingProperties { get; }

    Task<OnlineMeetingInfo> ScheduledOnlineMeetingRequestedAsync(EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken);

    Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken);

    Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken);

    Task DeleteOnlineMeetingAsync(EventItem eventItem, CancellationToken cancellationToken);

    bool AcquireOnlineMeeetingProviderCredentials();
}
