using RenriVel.Accounts;
using RenriVel.Schedule.Task;
using RenriVel.Storage.Application;
using System;
using System.Linq;

namespace RenriVel.Schedule
{
    /// <summary>
    /// The user's part in a schedule object (organizer, attendee or neither) among the scheduling
    /// accounts of an account manager, and the account that schedules for a folder.
    /// </summary>
    public class ScheduleRoleBase
    {
        private readonly AccountManager accountManager;

        public ScheduleRoleBase(AccountManager accountManager)
        {
            this.accountManager = accountManager;
        }

        /// <summary>
        /// The role of the user in the first scheduling account (of those the predicate lets
        /// through; a null predicate lets all through) that finds the user as organizer or attendee.
        /// </summary>
        public ScheduleUserRole GetScheduleUserRole(IScheduleObject scheduleObject, Predicate<ISchedulingAccount> predicate,
            out ISchedulingAccount matchedAccount, out Attendee.Attendee matchedAttendee)
        {
            foreach (var account in accountManager.AllAccounts.OfType<ISchedulingAccount>())
            {
                if (predicate != null && !predicate(account))
                    continue;

                var role = AccountScheduleRole.GetRoleForAccount(scheduleObject, account, out matchedAttendee);
                if (role != ScheduleUserRole.Independent)
                {
                    matchedAccount = account;
                    return role;
                }
            }

            matchedAccount = null;
            matchedAttendee = null;
            return ScheduleUserRole.Independent;
        }

        /// <summary>The status the user gives the task: its own status, as for a stored task item.</summary>
        public ScheduleStatus GetUserStatus(ITask task) => task.Status;

        /// <summary>
        /// The folder's account or the first of its binding accounts that schedules; without one,
        /// the account in which the user takes part in the object; otherwise null.
        /// </summary>
        public ISchedulingAccount GetSuitableScheduleAccount(Folder folder, IScheduleObject scheduleObject)
        {
            IAccount account = folder?.Account;
            while (account != null)
            {
                if (account is ISchedulingAccount schedulingAccount)
                    return schedulingAccount;
                account = (account as IBindableAccount)?.BindingAccount;
            }

            if (scheduleObject != null && GetScheduleUserRole(scheduleObject, null, out var matchedAccount, out _) != ScheduleUserRole.Independent)
                return matchedAccount;

            return null;
        }

        /// <summary>Whether a counter proposal to the event can be sent through the account.</summary>
        public static bool CanCounterPropose(IScheduleObject scheduleObject, ISchedulingAccount account) => account?.SupportsCounterProposal == true;
    }
}
