/*
 * Turns a list of attendee URIs and a local time window into an EWS availability request, then
 * converts the reply into free/busy objects. The lookup runs through the base class's request
 * machinery with commands built as ExchangeGenericCommand, so retries and error translation happen
 * there. The action fills a captured list that the completion callback reads to decide what to
 * hand the caller. Each calendar event's legacy status is mapped into the application's free/busy
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Schedule;
using RenriVel.Schedule.Freebusy;
using RenriVel.Schedule.TimeZone;
using Microsoft.Exchange.WebServices.Data;
using FreebusyType = RenriVel.Schedule.Freebusy.FreebusyType;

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


        /// <summary>
        /// Every request issued here is wrapped in ExchangeGenericCommand, whose error format
        /// receives the exception message as {0} followed by errorParams.
        /// </summary>
        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action,
            CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
        {
            return new ExchangeGenericCommand(account, action, cancellationToken, errorFormat, errorParams);
        }

        public FreebusyType LegacyFreeBusyStatusToFreeBusyStatus(LegacyFreeBusyStatus lfb)
        {
            switch (lfb)
            {
                case LegacyFreeBusyStatus.Busy:
                    return new FreebusyType(StandardFreebusyType.Busy);
                case LegacyFreeBusyStatus.Free:
                    return new FreebusyType(StandardFreebusyType.Free);
                case LegacyFreeBusyStatus.Tentative:
                    return new FreebusyType(StandardFreebusyType.OutOfOffice);
                case LegacyFreeBusyStatus.OOF:
                    return new FreebusyType(StandardFreebusyType.WorkingElsewhere);
                case LegacyFreeBusyStatus.WorkingElsewhere:
                    return new FreebusyType(StandardFreebusyType.WorkingElsewhere);
                // Any status not listed above maps to Undefined.
                default:
                    return new FreebusyType(StandardFreebusyType.Undefined);
            }
        }

        public Command LookupFreeBusyAsync(Uri[] attendees, DateTime startLocal, DateTime endLocal, string maskUid, CancellationToken cancellationToken, Action<CompletionEventArgs, IFreebusy[]> completed)
        {
            List<IFreebusy> freeBusyIntervals = null;

            return RunRequest(
                (a, c) =>
                    {
                        var exchangeService = account.ExchangeService;

                        // Only absolute mailto URIs are sent, and the first seven characters, the
                        // "mailto:" prefix, are cut off to leave the bare address.
                        var attendeeList =
                            attendees.Where(m => m.IsAbsoluteUri && m.Scheme == "mailto")
                                .Select(o => new AttendeeInfo(o.OriginalString.Substring(7))).ToList();

                        var startUtc = TimeZoneConvert.ConvertTimeToUtc(startLocal, TimeZoneInfo.Local);
                        var endUtc = TimeZoneConvert.ConvertTimeToUtc(endLocal, TimeZoneInfo.Local);

                        var availability = exchangeService.GetUserAvailability(attendeeList,
                            new TimeWindow(startUtc, endUtc), AvailabilityData.FreeBusy);

                        // Assigned afresh on every run of the action, so if the command retries, a
                        // new attempt starts from an empty list.
                        freeBusyIntervals = new List<IFreebusy>();

                        // Responses are paired with requested attendees by position, so the reply
                        // is taken to follow the order of attendeeList. Walking stops if the reply
                        // is longer than the list, and attendees whose lookup failed are skipped.
                        var xenumerator = attendeeList.GetEnumerator();
                        foreach (var attendeeAvailability in availability.AttendeesAvailability)
                        {
                            if (!xenumerator.MoveNext()) break;
                            if (attendeeAvailability.Result == ServiceResult.Success)
                            {
                                // Event times are marked as UTC without being shifted, matching
                                // the UTC window sent in the request.
                                var freebusyInfo = new Freebusy.Freebusy(new Uri("mailto:" + xenumerator.Current.SmtpAddress), startUtc, endUtc,
                                    attendeeAvailability.CalendarEvents.Select(p =>
                                        new FreebusyPeriod(DateTime.SpecifyKind(p.StartTime, DateTimeKind.Utc), DateTime.SpecifyKind(p.EndTime, DateTimeKind.Utc),
                                            LegacyFreeBusyStatusToFreeBusyStatus(p.FreeBusyStatus))).ToArray());
                                freeBusyIntervals.Add(freebusyInfo);
                            }
                        }
                    },
                cancellationToken, OperationPriority.Normal, e =>
                    {
                        // Once the action has built the list, its contents are passed on whatever
                        // the completion status. Otherwise success yields an empty array and
                        // failure yields null.
                        if (freeBusyIntervals != null)
                            completed(e, freeBusyIntervals.ToArray());
                        else if (e.CompletionStatus == CompletionStatus.Success)
                        {
                            completed(e, new IFreebusy[0]);
                        }
                        else
                            completed(e, null);
                    }, "{0}");
        }
    }
}
