using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.RalroVan.Calendar.Objects;
using RenriVel.Schedule.Freebusy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Threading;

namespace RenriVel.Protocols.RalroVan
{
    /// <summary>
    /// The calendar side of a RalroVan account. Only the free/busy look-up is part of this build: one request per
    /// attendee, its free, busy, tentative and unavailable slots turned into free/busy periods (slots without data
    /// give no period).
    /// </summary>
    internal class RalroVanCalendarItemSynchronizer : RequestIssuer
    {
        private RalroVanAccount RalroVanAccount => (RalroVanAccount)Account;

        public RalroVanCalendarItemSynchronizer(RalroVanAccount account) : base(account) { }

        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
            => new GenericRalroVanCommand(RalroVanAccount, action, cancellationToken, errorFormat, errorParams);

        public void GetFreeBusy(DateTime startUtc, DateTime endUtc, Uri[] attendees, string maskUid, Action<FreeBusyCompletionEventArgs> completed, CancellationToken cancellationToken)
        {
            var freebusyInfo = new List<IFreebusy>();
            RunRequest(
                (w, ct) =>
                {
                    long start = new DateTimeOffset(startUtc, TimeSpan.Zero).ToUnixTimeMilliseconds();
                    long end = new DateTimeOffset(endUtc, TimeSpan.Zero).ToUnixTimeMilliseconds();
                    foreach (var attendee in attendees.Where(a => a.Scheme == Uri.UriSchemeMailto))
                    {
                        string email = attendee.OriginalString.Substring(7);
                        var freeBusy = RalroVanAccount.HttpClient.GetFromJsonAsync<FreeBusy>($"calendars/freebusy?email={Uri.EscapeDataString(email)}&start_time={start}&end_time={end}", ct).ConfigureAwait(false).GetAwaiter().GetResult();
                        if (freeBusy == null)
                            continue;

                        var periods = new List<IFreebusyPeriod>();
                        AddPeriods(periods, freeBusy.FreeSlot, StandardFreebusyType.Free);
                        AddPeriods(periods, freeBusy.BusySlot, StandardFreebusyType.Busy);
                        AddPeriods(periods, freeBusy.TentativeSlots, StandardFreebusyType.BusyTentative);
                        AddPeriods(periods, freeBusy.UnavailableSlot, StandardFreebusyType.BusyUnavailable);
                        freebusyInfo.Add(new Freebusy(attendee, startUtc, endUtc, periods));
                    }
                },
                cancellationToken,
                e => completed(e.CompletionStatus == CompletionStatus.RanToCompletion ? new FreeBusyCompletionEventArgs(freebusyInfo.ToArray()) : new FreeBusyCompletionEventArgs(e)),
                "{0}");
        }

        private static void AddPeriods(List<IFreebusyPeriod> periods, List<Slot> slots, StandardFreebusyType type)
        {
            periods.AddRange(slots.Select(s => new FreebusyPeriod(s.StartTimeDateTime, s.EndTimeDateTime, new FreebusyType(type))));
        }
    }
}
