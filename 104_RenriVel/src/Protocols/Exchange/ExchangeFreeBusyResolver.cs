/*
 * Fetches Exchange free/busy data for mailto attendees and maps it onto the program's free/busy
 * types. LookupFreeBusyAsync queues a foreground request that converts the local window to UTC,
 * calls GetUserAvailability and builds one Freebusy per successful attendee. The completion
 * callback then gives the caller the built list, an empty array or null, depending on how far the
 * request got.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Schedule.Freebusy;
using RenriVel.Protocols.Common;
using Microsoft.Exchange.WebServices.Data;
using RenriVel.TimeZone;
using RenriVel.Schedule.TimeZone;

namespace RenriVel.Protocols.Exchange
{
    internal class ExchangeFreeBusyResolver : RequestIssuer
    {
        private readonly ExchangeAccount account;
        public ExchangeFreeBusyResolver(ExchangeAccount account)
            : base(account)
        {
            this.account = account;
        }

        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
        {
            return new ExchangeGenericCommand(account, action, cancellationToken, errorFormat, errorParams);
        }

        /// <summary>
        /// Out-of-office and working elsewhere count as Busy, Tentative becomes BusyTentative, and
        /// NoData or any unlisted value becomes None.
        /// </summary>
        public FreebusyType LegacyFreeBusyStatusToFreeBusyStatus(LegacyFreeBusyStatus lfb)
        {
            switch (lfb)
            {
                case LegacyFreeBusyStatus.Busy:
                    return new FreebusyType(StandardFreebusyType.Busy);
                case LegacyFreeBusyStatus.Free:
                    return new FreebusyType(StandardFreebusyType.Free);
                case LegacyFreeBusyStatus.Tentative:
                    return new FreebusyType(StandardFreebusyType.BusyTentative);
                case LegacyFreeBusyStatus.NoData:
                    return new FreebusyType(StandardFreebusyType.None);
                case LegacyFreeBusyStatus.OOF:
                    return new FreebusyType(StandardFreebusyType.Busy);
                case LegacyFreeBusyStatus.WorkingElsewhere:
                    return new FreebusyType(StandardFreebusyType.Busy);
                default:
                    return new FreebusyType(StandardFreebusyType.None);
            }
        }

        public Command LookupFreeBusyAsync(Uri[] attendees, DateTime startLocal, DateTime endLocal, string maskUid, CancellationToken cancellationToken, Action<CompletionEventArgs, IFreebusy[]> completed)
        {
            // Shared by the request action and the completion callback; it stays null unless the
            // availability call returned.
            List<IFreebusy> freeBusyIntervals = null;

            return RunRequest((status, ct) =>
            {
                ExchangeService service = account.ExchangeService;

                // Only mailto URIs are kept, and Substring(7) drops the seven-character "mailto:"
                // prefix; other schemes are dropped silently, so infos can be shorter than
                // attendees.
                List<AttendeeInfo> infos = attendees.Where(a => a.Scheme == "mailto").Select(a => new AttendeeInfo(a.OriginalString.Substring(7))).ToList();

                // Both bounds are read as this machine's local time; the same UTC bounds become
                // the period of every result.
                DateTime dtStart = TimeZoneConvert.ConvertTimeToUtc(startLocal, System.TimeZoneInfo.Local);
                DateTime dtEnd = TimeZoneConvert.ConvertTimeToUtc(endLocal, System.TimeZoneInfo.Local);

                GetUserAvailabilityResults results = service.GetUserAvailability(
                    infos, new TimeWindow(dtStart, dtEnd), AvailabilityData.FreeBusy);

                freeBusyIntervals = new List<IFreebusy>();

                // Responses are matched to requested attendees by position, and the loop stops if
                // responses outnumber attendees.
                var atts = infos.GetEnumerator();
                foreach (var a in results.AttendeesAvailability)
                {
                    if (!atts.MoveNext())
                    {
                        break;
                    }

                    // A failed response adds no entry, but the enumerator has already advanced, so
                    // later responses still line up with their attendees.
                    if (a.Result == ServiceResult.Success)
                    {
                        // Event times are relabeled as UTC with SpecifyKind, not converted.
                        freeBusyIntervals.Add(
                            new Schedule.Freebusy.Freebusy(
                                new Uri("mailto:" + atts.Current.SmtpAddress),
                                dtStart,
                                dtEnd,
                                a.CalendarEvents.Select(
                                   ev => (IFreebusyPeriod)new FreebusyPeriod(
                                       DateTime.SpecifyKind(ev.StartTime, DateTimeKind.Utc),
                                       DateTime.SpecifyKind(ev.EndTime, DateTimeKind.Utc),
                                       LegacyFreeBusyStatusToFreeBusyStatus(
                                            ev.FreeBusyStatus))).ToArray()));
                    }
                }

            }, cancellationToken, OperationPriority.Foreground, (e) =>
            {
                // A built list is passed even when the command did not complete; a completed run
                // without a list gets an empty array, and any other case gets null, which callers
                // must handle.
                if (freeBusyIntervals != null)
                {
                    completed(e, freeBusyIntervals.ToArray());
                }
                else if (e.CompletionStatus == CompletionStatus.RanToCompletion)
                {
                    completed(e, new IFreebusy[0]);
                }
                else
                {
                    completed(e, null);
                }
            }, "");
        }
    }
}
