/*
 * Maps calendar data from the RalroVan objects into the schedule model. Short string codes become
 * class, transparency, role, participation and status values, and an unknown code falls back to a
 * None or NoStatus value. Attendee emails become URIs. Attachments are downloaded over HTTP, and a
 * recurrence description with its exception dates becomes a recurrence rule. The helpers are
 * static functions with no shared state, but ConvertAttachments blocks on network calls and sleeps
 * between retries.
 */
using RenriVel.Attachments;
using RenriVel.Protocols.RalroVan.Calendar.Objects;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;

namespace RenriVel.Protocols.RalroVan.Calendar
{
    internal static class FromRalroVanConversion
    {
        internal static ScheduleClass ConvertScheduleClass(string cl) => cl switch
        {
            "PUB" => new ScheduleClass(StandardScheduleClass.Public),
            "PRI" => new ScheduleClass(StandardScheduleClass.Private),
            "CON" => new ScheduleClass(StandardScheduleClass.Confidential),
            _ => new ScheduleClass(StandardScheduleClass.None),
        };       

        internal static ScheduleTransparency ConvertScheduleTransparency(string tr) => tr switch
        {
            "FREE" => ScheduleTransparency.Transparent,
            "BUSY" => ScheduleTransparency.Opaque,
            "TENTATIVE" => ScheduleTransparency.Tentative,
            "OUT_OF_OFFICE" => ScheduleTransparency.OutOfOffice,
            _ => ScheduleTransparency.None,
        };

        internal static Uri EmailAddressToUri(string emailAddress)
        {
            if (string.IsNullOrEmpty(emailAddress))
                return new Uri("urn:x-empty");

            return new Uri($"mailto:{emailAddress}");
        }

        /// <summary>
        /// Each attendee is typed as an individual and counts as RSVP only when the flag equals
        /// exactly 1. Both Uri arrays are empty, and the created time passed in is stamped on every
        /// entry. Role and participation codes go through the private mappers below.
        /// </summary>
        internal static List<Schedule.Attendee.Attendee>? ConvertAttendees(List<Objects.Attendee> attendees, DateTime created)
        {
            return attendees.Select(a => new Schedule.Attendee.Attendee(
                a.Name,
                EmailAddressToUri(a.Email),
                new AttendeeType(StandardAttendeeType.Individual),
                ConvertAttendeeRole(a.Role),
                ConvertAttendeeParticipationStatus(a.ParticipationStatus),
                a.RSVP == 1,
                Array.Empty<Uri>(),
                Array.Empty<Uri>(),
                null,
                int.MinValue,
                created)
            ).ToList();
        }

        private static AttendeeRole ConvertAttendeeRole(string role) => role switch
        {
            "REQ" => new AttendeeRole(StandardAttendeeRole.RequiredParticipant),
            "OPT" => new AttendeeRole(StandardAttendeeRole.OptionalParticipant),
            _ => new AttendeeRole(StandardAttendeeRole.None),
        };

        private static AttendeePartStatus ConvertAttendeeParticipationStatus(string partStatus) => partStatus switch
        {
            "NE" => new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction),
            "TE" => new AttendeePartStatus(StandardAttendeePartStatus.Tentative),
            "AC" => new AttendeePartStatus(StandardAttendeePartStatus.Accepted),
            "DE" => new AttendeePartStatus(StandardAttendeePartStatus.Declined),
            _ => new AttendeePartStatus(StandardAttendeePartStatus.None),
        };

        public static ScheduleStatus ConvertStatus(string status) => status switch
        {
            "TENT" => ScheduleStatus.Tentative,
            "CONF" => ScheduleStatus.Confirmed,
            "CANC" => ScheduleStatus.Cancelled,
            "NEED" => ScheduleStatus.WaitingOnOthers,
            "COMP" => ScheduleStatus.Completed,
            "INPR" => ScheduleStatus.InProcess,
            _ => ScheduleStatus.NoStatus,
        };

        /// <summary>
        /// An empty input list returns null rather than an empty list. For each attachment, its
        /// link gets a calendar type and the owner email appended as query parameters. The HTTP
        /// request is awaited synchronously, so the calling thread blocks for each download.
        /// </summary>
        internal static List<IAttachment>? ConvertAttachments(List<Attachment> attachments, HttpClient httpClient, string OwnerEmail, CancellationToken cancellationToken)
        {
            if (attachments.Count == 0)
                return null;
            List<IAttachment> result = new();
            foreach (Attachment attachment in attachments)
            {
                var url = attachment.Link + "?type=calendar&owner_email=" + OwnerEmail;
                int retryCount = 0;
                // Each attachment gets up to three attempts, one second apart, and any exception
                // counts as a failed attempt. After the third failure the attachment is left out
                // without error, so the result can hold fewer items than the input.
                while (retryCount < 3)
                {
                    try
                    {
                        var response = httpClient.GetAsync(url, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                        response.EnsureSuccessStatusCode();

                        // The attachment is marked Local and is built on the response content
                        // stream, with its name and content type copied from the source
                        // attachment.
                        result.Add(new AttachmentComposer(AttachmentType.Local, attachment.Name, null, response.Content.ReadAsStream(), null, attachment.ContentType));
                        break;
                    }
                    catch
                    {
                        Thread.Sleep(1000);
                        retryCount++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null when there is no recurrence or when no branch below matches. For example, a
        /// monthly or yearly recurrence with neither a month day nor a position list produces no
        /// rule.
        /// </summary>
        internal static IRecurrenceRule? ConvertRecurrence(AppointmentDetail appointmentDetail, DateTime startUtc, DateTime endUtc, TimeZoneInfo startTimeZone)
        {
            Objects.Recur? recurrence = appointmentDetail.Recurrence;
            if (recurrence is null)
                return null;

            IRecurrenceRule? rule = null;
            DateTime until = DateTime.MinValue;

            // Only the date part of Until is kept, combined with the start's UTC time of day. An
            // until on the 10th with a 09:30 UTC start gives the 10th at 09:30 UTC. Without Until,
            // DateTime.MinValue is passed on.
            if (recurrence.Until.HasValue)
                until = DateTime.SpecifyKind(recurrence.Until.Value.Date + startUtc.TimeOfDay, DateTimeKind.Utc);

            List<DateTime> exceptions = new();
            // Each exception time is read as UTC when its Kind says so. Otherwise it uses the zone
            // resolved for its property, and if there is none it is treated as floating. It is
            // then re-expressed in the series start zone, so exceptions are compared in the same
            // zone as the occurrences.
            foreach (ExDate property in appointmentDetail.Exceptions)
            {
                TimeZoneInfo? zone = ScheduleConvert.GetTimeZone(property.TimeZone, property);
                foreach (DateTime exceptionDateTime in property.DateTimes)
                {
                    TimeZoneInfo exceptionDateTimeZone;
                    if (exceptionDateTime.Kind == DateTimeKind.Utc)
                        exceptionDateTimeZone = TimeZoneInfo.Utc;
                    else if (zone is not null)
                        exceptionDateTimeZone = zone;
                    else
                        exceptionDateTimeZone = TimeZoneConvert.Floating;

                    exceptions.Add(TimeZoneConvert.ConvertTimeToTimeZone(exceptionDateTimeZone, exceptionDateTime, startTimeZone));
                }
            }

            if (recurrence.Frequency == Objects.Frequency.DAY)
            {
                // Daily rules carry only the interval, the count and the exception instances. A
                // missing count is passed as 0.
                rule = new RecurrenceRuleComposer(
                    RecurrenceFrequency.Daily,
                    until,
                    recurrence.RecurrenceCount ?? 0,
                    recurrence.Interval,
                    instances: exceptions.ToArray());
            }
            else if (recurrence.Frequency == Objects.Frequency.WEEK)
            {
                // Each stored recurrence day is cast directly to DayOfWeek, so 0 means Sunday and
                // 6 means Saturday.
                rule = new RecurrenceRuleComposer(
                    RecurrenceFrequency.Weekly,
                    until,
                    recurrence.RecurrenceCount ?? 0,
                    recurrence.Interval,
                    days: recurrence.CustomRecurrence.RecurrenceDays.Select(d => new WeekDayNum(0, (DayOfWeek)d)).ToArray(),
                    instances: exceptions.ToArray());
            }
            else if (recurrence.Frequency == Objects.Frequency.MONTH)
            {
                if (recurrence.CustomRecurrence?.RecurrenceByMonthDay is not null)
                {
                    int[]? monthDay;
                    int[]? monthDayList = null;
                    // Single() throws unless exactly one month day is listed.
                    int day = recurrence.CustomRecurrence.RecurrenceByMonthDay.Single();
                    // Day 0 gives no month-day filter, and 31 becomes -1. For 29 or 30, the month
                    // days become the range 28 up to that day, with -1 as an extra list. Any other
                    // day is used as it is.
                    if (day == 0)
                    {
                        monthDay = null;
                    }
                    else if (day == 31)
                    {
                        monthDay = new int[] { -1 };
                    }
                    else if (day == 29 || day == 30)
                    {
                        // Range(28, day - 28 + 1) gives 28, 29 for day 29 and 28, 29, 30 for day
                        // 30.
                        monthDay = Enumerable.Range(28, day - 28 + 1).ToArray();
                        monthDayList = new int[] { -1 };
                    }
                    else
                    {
                        monthDay = new int[] { day };
                    }

                    // monthDayList goes into the same argument slot that the position-list branch
                    // below fills with RecurrencePosList. So for day 29 or 30, the -1 is applied
                    // as a position over the candidate days 28 and up.
                    rule = new RecurrenceRuleComposer(
                        RecurrenceFrequency.Monthly,
                        until,
                        recurrence.RecurrenceCount ?? 0,
                        recurrence.Interval,
                        null,
                        null,
                        null,
                        null,
                        monthDay,
                        null,
                        null,
                        null,
                        monthDayList,
                        exceptions.ToArray(), null, DateTime.MaxValue, DayOfWeek.Monday);
                }
                else if (recurrence.CustomRecurrence?.RecurrencePosList is not null)
                {
                    // Position-based monthly rules pair the stored weekdays with the position list
                    // from the source. The month-day and month slots are left null.
                    rule = new RecurrenceRuleComposer(
                        RecurrenceFrequency.Monthly,
                        until,
                        recurrence.RecurrenceCount ?? 0,
                        recurrence.Interval,
                        null,
                        null,
                        null,
                        recurrence.CustomRecurrence.RecurrenceDays.Select(d => new WeekDayNum(0, (DayOfWeek)d)).ToArray(),
                        null,
                        null,
                        null,
                        null,
                        recurrence.CustomRecurrence.RecurrencePosList.ToArray(),
                        exceptions.ToArray(), null, DateTime.MaxValue, DayOfWeek.Monday);
                }
            }
            else if (recurrence.Frequency == Objects.Frequency.YEAR)
            {
                // Yearly rules use the same month-day mapping as the monthly branch and add the
                // single month from RecurrenceByMonth. Single() requires exactly one month to be
                // listed.
                if (recurrence.CustomRecurrence?.RecurrenceByMonthDay is not null)
                {
                    int[]? monthDay;
                    int[]? monthDayList = null;
                    int day = recurrence.CustomRecurrence.RecurrenceByMonthDay.Single();
                    if (day == 0)
                    {
                        monthDay = null;
                    }
                    else if (day == 31)
                    {
                        monthDay = new int[] { -1 };
                    }
                    else if (day == 29 || day == 30)
                    {
                        monthDay = Enumerable.Range(28, day - 28 + 1).ToArray();
                        monthDayList = new int[] { -1 };
                    }
                    else
                    {
                        monthDay = new int[] { day };
                    }

                    rule = new RecurrenceRuleComposer(
                        RecurrenceFrequency.Yearly,
                        until,
                        recurrence.RecurrenceCount ?? 0,
                        recurrence.Interval,
                        null,
                        null,
                        null,
                        null,
                        monthDay,
                        null,
                        null,
                        new int[] { recurrence.CustomRecurrence.RecurrenceByMonth.Single() },
                        monthDayList,
                        exceptions.ToArray(), null, DateTime.MaxValue, DayOfWeek.Monday);
                }
                else if (recurrence.CustomRecurrence?.RecurrencePosList is not null)
                {
                    // Position-based yearly rules combine the weekdays, one month from
                    // RecurrenceByMonth and the position list.
                    rule = new RecurrenceRuleComposer(
                        RecurrenceFrequency.Yearly,
                        until,
                        recurrence.RecurrenceCount ?? 0,
                        recurrence.Interval,
                        null,
                        null,
                        null,
                        recurrence.CustomRecurrence.RecurrenceDays.Select(d => new WeekDayNum(0, (DayOfWeek)d)).ToArray(),
                        null,
                        null,
                        null,
                        new int[] { recurrence.CustomRecurrence.RecurrenceByMonth.Single() },
                        recurrence.CustomRecurrence.RecurrencePosList.ToArray(),
                        exceptions.ToArray(), null, DateTime.MaxValue, DayOfWeek.Monday);
                }
            }

            if (rule is not null)
            {
                // Duration is end minus start, so a 09:00 to 10:30 UTC appointment gives 1.5 hours
                // per occurrence.
                rule.RecurrenceDuration = endUtc - startUtc;
                // For a floating start zone, the start's clock time is kept but its Kind becomes
                // Unspecified. Otherwise the start comes from RecurrenceStart, read as Unix
                // milliseconds and converted from UTC into the start zone. If neither case
                // applies, the rule's RecurrenceStart is not set here.
                if (startTimeZone == TimeZoneConvert.Floating)
                    rule.RecurrenceStart = DateTime.SpecifyKind(startUtc, DateTimeKind.Unspecified);
                else if (appointmentDetail.RecurrenceStart.HasValue)
                    rule.RecurrenceStart =
                        DateTime.SpecifyKind(TimeZoneConvert
                            .ConvertTimeFromUtc(startTimeZone, DateTimeOffset.FromUnixTimeMilliseconds(appointmentDetail.RecurrenceStart.Value).UtcDateTime),
                        DateTimeKind.Unspecified);
            }

            return rule;
        }
    }
}
