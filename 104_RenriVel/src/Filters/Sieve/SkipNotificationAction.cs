/*
 * Sieve action with no local effect: Perform does nothing, and ToString returns the keyword
 * skip-notification.
 */
using RenriVel.Schedule;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Category;
using RenriVel.Storage.Category.Query;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Query;
using RenriVel.Filters.Logic;
using RenriVel.Filters.Sieve;
using RenriVel.Protocols.ManageSieve;

namespace RenriVel.Filters.Sieve
{
    internal class SkipNotificationAction : ISieveAction
    {
        public void Perform()
        {
        }

        public override string ToString()
        {
            return "skip-notification";
        }
    }
}
