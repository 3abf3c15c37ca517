/*
 * Answers a free/busy request for a fixed set of attendees through the account's Exchange
 * resolver, blocking until the lookup ends. The lookup starts only if RunIfOnline runs its first
 * action; otherwise no command exists and an empty list is returned.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Schedule.Freebusy;

namespace RenriVel.Protocols.Exchange
{
    internal class ExchangeFreeBusyInfo : IFreebusyInfo
    {
        private ExchangeAccount account;
        private Uri[] attendees;

        public ExchangeFreeBusyInfo(ExchangeAccount account, Uri[] attendees)
        {
            this.account = account;
            this.attendees = attendees;
        }

        public IEnumerable<IFreebusy> GetFreebusyInformation(DateTime startLocal, DateTime endLocal, string maskUid)
        {
            List<IFreebusy> result = new List<IFreebusy>();

            Command command = null;
            account.RunIfOnline(
                () =>
                    command = account.freeBusyResolver.LookupFreeBusyAsync(
                        attendees, startLocal, endLocal, maskUid,
                        CancellationToken.None,
                        (c, a) =>
                        {
                            // Results are added only when the command ran to completion, so a
                            // failed or cancelled lookup also yields an empty list.
                            if (c.CompletionStatus == CompletionStatus.RanToCompletion)
                            {
                                result.AddRange(a);
                            }
                        }),
                () => { }
            );

            if (command != null)
            {
                command.Wait();
            }


            return result;
        }
    }
}
