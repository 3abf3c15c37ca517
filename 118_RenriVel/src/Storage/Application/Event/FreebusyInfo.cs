/*
 * Picks free/busy data for an account from the first calendar-flagged account among its bound
 * accounts and itself, falling back to a FreebusyInfo holding a null event collection.
 */
using RenriVel.Accounts;
using RenriVel.Schedule.Freebusy;
using System.Linq;

namespace RenriVel.Storage.Application.Event
{
    public class FreebusyInfo : IFreebusyInfo
    {
        private readonly EventItemCollection eventCollection;

        public FreebusyInfo(EventItemCollection eventCollection)
        {
            this.eventCollection = eventCollection;
        }

        public static IFreebusyInfo GetAccountFreebusyInfo<T>(T account)
            where T : IBindingAccount, IAccountWithFolder
        {
            // Union yields the bound accounts first and the account itself last, visiting it only
            // once even if it is also bound.
            foreach (var item in account.Accounts.OfType<IAccountWithFolder>().Union(
                [account]))
            {
                if ((item.AccountType & AccountType.Calendar) == 0) continue;

                return item.FolderCache.AllItemFolder.EventItems.FreebusyInformation;
            }

            // Reached when no account has the Calendar flag, including when there are no bound
            // accounts.
            return new FreebusyInfo(null);
        }
    }
}
