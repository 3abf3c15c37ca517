/*
 * Scheduling account that imports an iTIP message taken from a mail item, applying the given
 * action and options.
 */
using RenriVel.Schedule.Itip;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.Accounts {
    public interface ISchedulingEmailAccount : ISchedulingAccount {
        void PerformImport(ItipMessage result, ItipAction action, ItipOptions options, MailItem mail);
    }
}
