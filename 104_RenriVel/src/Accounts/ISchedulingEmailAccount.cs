/*
 * Declares an account that combines scheduling with folder access and imports an ItipMessage with
 * its chosen action and source mail item.
 */
namespace RenriVel.Accounts
{
    using RenriVel.Schedule.Itip;
    using RenriVel.Storage.Application;
    using RenriVel.Storage.Schedule;
    using RenriVel.Storage.Application.Mail;

    public interface ISchedulingEmailAccount : ISchedulingAccount, IAccountWithFolder
    {
        void PerformImport(ItipMessage result, ItipAction action, MailItem mail);
    }
}
