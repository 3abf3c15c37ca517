using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenriVel.Schedule;
using RenriVel.Storage.Application;

namespace RenriVel.Accounts;

/// <summary>
/// Represents the account provides capability to schedule meetings. 
/// </summary>
public interface ISchedulingAccount : IAccount, IDisposable
{
    /// <summary>
    /// Display name of the user.
    /// </summary>
    string UserDisplayName { get; }

    /// <summary>
    /// List of addresses that belongs to the user.
    /// </summary>
    Uri[] UserAddresses { get; }

    /// <summary>
    /// Address used as the SENT-BY value when acting for another user.
    /// </summary>
    Uri SentByAddress { get; }

    /// <summary>
    /// Returns free / busy info for specified attendees.
    /// </summary>
    RenriVel.Schedule.Freebusy.IFreebusyInfo GetFreebusyInfo(params Uri[] attendees);

    bool SupportsInvites { get; }

    bool SupportsCounterProposal { get; }

    /// <summary>
    /// Returns value indicating whether the account can perform scheduling the specified item.
    /// </summary>
    /// <param name="newObject">Determines whether the item represents a new or modified ScheduleObject.</param>
    bool CanSchedule(IScheduleObject scheduleObject, bool newObject, RenriVel.Schedule.Itip.ItipAction action);

	RenriVel.Schedule.Itip.ItipProcessor.ItipResponseOptions SupportedResponseOptions { get; }

	bool SearchForAttendeeInOtherAccounts { get; }

    /// <summary>
    /// int.MaxValue means the number of reminders is not limited.
    /// </summary>
    int MaximumEventReminders { get; }

    int MaximumTaskReminders { get; }

    /// <summary>
    /// The string result may be null.
    /// </summary>
    Task<string?> PerformScheduling(IScheduleObject scheduleObject, bool newObject,
        RenriVel.Schedule.Itip.ItipAction action, RenriVel.Schedule.Itip.ItipContext context, RenriVel.Schedule.Itip.ItipOptions options);

    /// <summary>
    /// Returns value indicating whether this account supports task delegation.
    /// If true, the corresponding account <see cref="TaskItem.Owner"/> account will act on behalf of task and not the current account.
    /// </summary>
    bool SupportsTaskDelegation { get; }

    /// <summary>
    /// Chooses the user's own address that applies to the item or folder, for accounts whose user
    /// has more than one address.
    /// </summary>
    Uri GetPrimaryUserAddress(IScheduleObject scheduleObject);
    Uri GetPrimaryUserAddress(Folder folder);

    /// <summary>
    /// Accounts that support delegate, usually means that they do this via SENT-BY handling.
    /// </summary>
    bool SupportsDelegationViaSentBy { get; }

    /// <summary>
    /// Returns a value indicating whether the account supports scheduling yearly meetings.
    /// </summary>
    bool SupportsYearlyInterval { get; }

    /// <summary>
    /// Returns a value that can be used to specify unsupported features for this account.
    /// </summary>
    RenriVel.Schedule.Event.UnsupportedFields UnsupportedEventFields { get; }

    /// <summary>
    /// Returns a value that can be used to specify unsupported features for this account.
    /// </summary>
    RenriVel.Schedule.Task.UnsupportedFields UnsupportedTaskFields { get; }

    /// <summary>
    /// null means no restriction on which transparency values can be used.
    /// </summary>
    IEnumerable<ScheduleTransparency>? SupportedTransparency { get; }

    bool SupportsThisAndFutureChange { get; }
    bool SupportsMeetingInvitationForward(IScheduleObject item);
    bool SupportsMeetingCancellationForward(IScheduleObject item);

    RenriVel.Schedule.Task.TaskOccurrenceMode TaskOccurrenceMode { get; }
}
