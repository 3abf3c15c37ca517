/*
 * Fetches free/busy data for a fixed set of attendee URIs through the account's resolver and
 * blocks until the lookup finishes, then returns whatever successful results arrived as a list.
 */
using System;
using System.Collections.Generic;
using RenriVel.Schedule.Freebusy;

namespace RenriVel.Protocols.Exchange
{
    internal class ExchangeFreeBusyInfo : IFreebusyInfo
    {
        private readonly ExchangeAccount account;
        private readonly Uri[] attendees;

        public ExchangeFreeBusyInfo(ExchangeAccount account, Uri[] attendees)
        {
            this.account = account;
            this.attendees = attendees;
        }

        public IEnumerable<IFreebusy> GetFreebusyInformation(DateTime startLocal, DateTime endLocal, string maskUid)
        {
            var result = new List<IFreebusy>();
            Commands.Command command = null;

            // If the first delegate never starts a command, command stays null, nothing is awaited
            // and the list comes back empty. Only successful completions with a non-null array add
            // entries.
            account.RunIfOnline(
                () => command = account.freeBusyResolver.LookupFreeBusyAsync(
                    attendees, startLocal, endLocal, maskUid, System.Threading.CancellationToken.None, (c, a) =>
                    {
                        if (c.CompletionStatus == Commands.CompletionStatus.Success && a != null)
                        {
                            result.AddRange(a);
                        }
                    }),
                () => { });
            command?.Wait();

            return result;
        }
    }
}
