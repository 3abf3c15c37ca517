/*
 * Turns the application's schedule model into the short codes and multipart form fields a remote
 * calendar service expects. Each small switch method maps one schedule value (class, transparency,
 * attendee role, participation status) to a string code and falls back to a fixed code for values
 * it does not list. EmailAddressToUri builds a mailto URI. ConvertRecurrence appends recurrence
 * fields to a form the caller has already created, and adds nothing when the event does not recur.
 */
using RenriVel.Protocols.RalroVan.Calendar.Objects;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Recurrence;
using System;
using System.Linq;
using System.Net.Http;

namespace RenriVel.Protocols.RalroVan.Calendar
{
	internal static class ToRalroVanConversion
	{
		internal static string ConvertScheduleClass(ScheduleClass cl)
		{
			switch(cl.Class)
			{
				case StandardScheduleClass.Public:
					return "PUB";
				case StandardScheduleClass.Private:
					return "PRI";
				case StandardScheduleClass.Confidential:
					return "CON";
				// This matches the enum's zero value, which must differ from the three named cases
				// for the switch to compile, so an unset class is sent as PUB while any other
				// unlisted value becomes PRI.
				case default(StandardScheduleClass):
					return "PUB";
				default:
					return "PRI";
			}
		}

		internal static string ConvertScheduleTransparency(ScheduleTransparency tr)
		{
			switch(tr)
			{
				case ScheduleTransparency.Transparent:
					return "FREE";
				case ScheduleTransparency.Opaque:
					return "BUSY";
				case ScheduleTransparency.Tentative:
					return "TENTATIVE";
				case ScheduleTransparency.OutOfOffice:
					return "OUT_OF_OFFICE";
				default:
					return "BUSY";
			}
		}

		internal static Uri EmailAddressToUri(string emailAddress)
		{
			// A null or empty address becomes a fixed urn rather than a mailto URI with nothing
			// after the colon.
			if(string.IsNullOrEmpty(emailAddress))
			{
				return new Uri("urn:x-empty");
			}

			return new Uri("mailto:" + emailAddress);
		}

		internal static string ConvertAttendeeRole(AttendeeRole role)
		{
			switch(role.Role)
			{
				case StandardAttendeeRole.OptionalParticipant:
					return "OPT";
				case StandardAttendeeRole.RequiredParticipant:
					return "REQ";
				default:
					return "REQ";
			}
		}

		internal static string ConvertAttendeeParticipationStatus(AttendeePartStatus partStatus)
		{
			switch(partStatus.PartStatus)
			{
				case StandardAttendeePartStatus.Accepted:
					return "AC";
				case StandardAttendeePartStatus.Completed:
					return "CO";
				case StandardAttendeePartStatus.Declined:
					return "DE";
				case StandardAttendeePartStatus.InProcess:
					return "IN";
				case StandardAttendeePartStatus.NeedsAction:
					return "NE";
				case StandardAttendeePartStatus.Tentative:
					return "TE";
				default:
					// Unlisted statuses send the custom status text, or NE when no custom status
					// is set.
					return partStatus.CustomPartStatus?.ToString() ?? "NE";
			}
		}

		internal static void ConvertRecurrence(MultipartFormDataContent appointment, EventItem item, bool allDay)
		{
			ScheduleRecurrenceRule<EventItem> rrule = item.Recurrence;

			if(rrule.Frequency == RecurrenceFrequency.NoRecurrence)
			{
				return;
			}

			// The series end is the start plus the recurrence duration, then passed through
			// TimeZoneConvert with both the end and start zones to get the end as seen in the
			// event's end zone.
			DateTime fakedEnd = item.Start + rrule.RecurrenceDuration;
			DateTime realEnd = TimeZoneConvert.ConvertTimeToTimeZone(item.EndTimeZone, fakedEnd, item.StartTimeZone);

			// The end is sent as Unix milliseconds; ToUniversalTime treats a DateTime of
			// unspecified kind as local time.
			appointment.Add(new StringContent(((DateTimeOffset)realEnd.ToUniversalTime()).ToUnixTimeMilliseconds().ToString()), "end_time");

			if(allDay)
			{
				// The all-day end is exclusive, so one second is taken off first: an end at
				// midnight after the last day becomes 23:59:59 on that day, and that day's
				// yyyyMMdd is sent.
				appointment.Add(new StringContent(fakedEnd.AddSeconds(-1).ToString("yyyyMMdd")), "end_time_all_day");
			}

			if(rrule.Frequency == RecurrenceFrequency.Daily)
			{
				appointment.Add(new StringContent(Frequency.DAY.ToString()), "recurrence_freq");
			}
			else if(rrule.Frequency == RecurrenceFrequency.Weekly)
			{
				appointment.Add(new StringContent(Frequency.WEEK.ToString()), "recurrence_freq");

				for(int i = 0; i < rrule.ByDay.Length; i++)
				{
					// Day codes are the first two letters of the upper-cased day name, so Monday
					// becomes "MO".
					appointment.Add(new StringContent(rrule.ByDay[i].Day.ToString().ToUpperInvariant().Substring(0, 2)), $"recurrence_days[{i}]");
				}
			}
			else if(rrule.Frequency == RecurrenceFrequency.Monthly)
			{
				appointment.Add(new StringContent(Frequency.MONTH.ToString()), "recurrence_freq");

				// Only the last month-day is sent; any earlier ones are dropped.
				if(rrule.ByMonthDay.Any())
				{
					appointment.Add(new StringContent(rrule.ByMonthDay.Last().ToString()), "recurrence_by_month_day[0]");
				}
				else
				{
					// Last throws InvalidOperationException when ByDay is empty, so a monthly rule
					// needs either a month-day or a weekday.
					WeekDayNum last = rrule.ByDay.Last();

					for(int i = 0; i < rrule.ByDay.Length; i++)
					{
						appointment.Add(new StringContent(rrule.ByDay[i].Day.ToString().ToUpperInvariant().Substring(0, 2)), $"recurrence_days[{i}]");
					}

					int refer;

					// The days are sorted before comparison, and DayOfWeek counts from Sunday as
					// 0, so any order of all seven days matches. The position is -1 unless there
					// is exactly one set position; for example, all seven days with BYSETPOS=1
					// gives 1.
					if(rrule.ByDay.Select(d => d.Day).OrderBy(d => d).SequenceEqual(new DayOfWeek[] { DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday }))
					{
						refer = -1;

						if(rrule.BySetpos.Length == 1)
						{
							refer = rrule.BySetpos[0];
						}
					}
					else if(rrule.ByDay.Select(d => d.Day).OrderBy(d => d).SequenceEqual(new DayOfWeek[] { DayOfWeek.Sunday, DayOfWeek.Saturday }))
					{
						// For the weekend pair, the first entry's week order is replaced by a
						// single set position only when that order is 0; in every other case,
						// including a nonzero order, the position becomes -1.
						refer = rrule.ByDay[0].OrderWeek;

						if(refer == 0 && rrule.BySetpos.Length == 1)
						{
							refer = rrule.BySetpos[0];
						}
						else
						{
							refer = -1;
						}
					}
					else if(rrule.ByDay.Select(d => d.Day).OrderBy(d => d).SequenceEqual(new DayOfWeek[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday }))
					{
						refer = rrule.ByDay[0].OrderWeek;

						if(refer == 0 && rrule.BySetpos.Length == 1)
						{
							refer = rrule.BySetpos[0];
						}
						else
						{
							refer = -1;
						}
					}
					else
					{
						// Any other day set uses the week order of the last entry, so 2TU gives 2
						// and a plain TU gives 0.
						refer = last.OrderWeek;
					}

					// Only one position is sent, even when ByDay has entries with different week
					// orders.
					appointment.Add(new StringContent(refer.ToString()), "recurrence_pos_list[0]");
				}
			}
			else if(rrule.Frequency == RecurrenceFrequency.Yearly)
			{
				appointment.Add(new StringContent(Frequency.YEAR.ToString()), "recurrence_freq");
				// Only the last month is sent, and Last throws if ByMonth is empty.
				appointment.Add(new StringContent(rrule.ByMonth.Last().ToString()), "recurrence_by_month[0]");

				if(rrule.ByMonthDay.Any())
				{
					appointment.Add(new StringContent(rrule.ByMonthDay.Last().ToString()), "recurrence_by_month_day[0]");
				}
				else
				{
					// The weekday and position rules here match the monthly branch exactly.
					WeekDayNum last = rrule.ByDay.Last();

					for(int i = 0; i < rrule.ByDay.Length; i++)
					{
						appointment.Add(new StringContent(rrule.ByDay[i].Day.ToString().ToUpperInvariant().Substring(0, 2)), $"recurrence_days[{i}]");
					}

					int refer;

					if(rrule.ByDay.Select(d => d.Day).OrderBy(d => d).SequenceEqual(new DayOfWeek[] { DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday }))
					{
						refer = -1;

						if(rrule.BySetpos.Length == 1)
						{
							refer = rrule.BySetpos[0];
						}
					}
					else if(rrule.ByDay.Select(d => d.Day).OrderBy(d => d).SequenceEqual(new DayOfWeek[] { DayOfWeek.Sunday, DayOfWeek.Saturday }))
					{
						refer = rrule.ByDay[0].OrderWeek;

						if(refer == 0 && rrule.BySetpos.Length == 1)
						{
							refer = rrule.BySetpos[0];
						}
						else
						{
							refer = -1;
						}
					}
					else if(rrule.ByDay.Select(d => d.Day).OrderBy(d => d).SequenceEqual(new DayOfWeek[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday }))
					{
						refer = rrule.ByDay[0].OrderWeek;

						if(refer == 0 && rrule.BySetpos.Length == 1)
						{
							refer = rrule.BySetpos[0];
						}
						else
						{
							refer = -1;
						}
					}
					else
					{
						refer = last.OrderWeek;
					}

					appointment.Add(new StringContent(refer.ToString()), "recurrence_pos_list[0]");
				}
			}

			// The interval is sent for every recurring rule, even one whose frequency matches none
			// of the branches above and so gets no recurrence_freq.
			appointment.Add(new StringContent(item.Recurrence.Interval.ToString()), "recurrence_interval");

			// Count and until are each sent only when set: a positive count, or an until other
			// than DateTime.MinValue. The until time is written without a zone suffix.
			if(item.Recurrence.Count > 0)
			{
				appointment.Add(new StringContent(item.Recurrence.Count.ToString()), "recurrence_count");
			}

			if(item.Recurrence.Until != DateTime.MinValue)
			{
				appointment.Add(new StringContent(item.Recurrence.Until.ToString("yyyyMMddTHHmmss")), "recurrence_until_date");
			}
		}
	}
}
