/*
 * Static entry point for schedule role and status lookups: every method forwards to one shared
 * ScheduleRoleBase, so all callers use the same account manager. The overload without a predicate
 * passes null to the shared base method.
 */
using RenriVel.Accounts;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Task;
using RenriVel.Storage.Application;
using System;

namespace RenriVel.Schedule
{
    public static class ScheduleRole
    {
        /// <summary>
        /// Created once when the class is first used, from the account manager held by Program at
        /// that moment; every static method below calls this single instance.
        /// </summary>
        private static ScheduleRoleBase scheduleRoleBase = new ScheduleRoleBase(Program.AccountManager);

        public static ScheduleUserRole GetScheduleUserRole(IScheduleObject scheduleObject,
            out ISchedulingAccount matchedAccount, out Attendee.Attendee matchedAttendee) =>
            scheduleRoleBase.GetScheduleUserRole(scheduleObject, null, out matchedAccount, out matchedAttendee);

        public static ScheduleUserRole GetScheduleUserRole(IScheduleObject scheduleObject,
            Predicate<ISchedulingAccount> predicate, out ISchedulingAccount matchedAccount, out Attendee.Attendee matchedAttendee) =>
            scheduleRoleBase.GetScheduleUserRole(scheduleObject, predicate, out matchedAccount, out matchedAttendee);

        public static ScheduleStatus GetUserStatus(ITask task) => scheduleRoleBase.GetUserStatus(task);

        public static ISchedulingAccount GetSuitableScheduleAccount(Folder folder, IScheduleObject scheduleObject) =>
            scheduleRoleBase.GetSuitableScheduleAccount(folder, scheduleObject);
    }
}
