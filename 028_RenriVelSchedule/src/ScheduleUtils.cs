using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Task;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.Properties;

namespace RenriVel.Schedule;

public static class ScheduleUtils
{
	/// <summary>
	/// URI scheme.
	/// Example: zaltavik:icewarp/create
	/// </summary>
	public const string ScheduleOnlineMeetingRequestIndicationScheme = "zaltavik";
	public static readonly Uri IceWarpBookIndicationUri = new Uri(ScheduleOnlineMeetingRequestIndicationScheme + ":icewarp/create", UriKind.Absolute);

	public static bool IsAllDay(IScheduleObject scheduleObject)
	{
		DateTime start, end;
		if (scheduleObject.Type == RecurringItemType.Recurring)
		{
			start = scheduleObject.Recurrence.RecurrenceStart;
			end   = scheduleObject.Recurrence.RecurrenceStart + scheduleObject.Recurrence.RecurrenceDuration;
		}
		else
		{
			start = scheduleObject.StartLocal;
			end   = scheduleObject.EndLocal;
		}

		return IsAllDay(start, end, scheduleObject is ITask);
	}

	static bool HasBusyStatus(IScheduleObject scheduleObject)
	{
		if (scheduleObject.IsInvitation) return false;
		var transparency = scheduleObject.Transparency;
		return transparency == ScheduleTransparency.Opaque
			|| transparency == ScheduleTransparency.Tentative
			|| transparency == ScheduleTransparency.OutOfOffice;
	}

	/// <summary>
	/// Computes the local-day busy background segment for a single-day cell.
	/// Returns false when the item is not eligible for a primary background segment
	/// (not busy status, invitation, or starting and ending on the same date).
	/// </summary>
	public static bool TryGetBusyBackgroundRange(
		IScheduleObject scheduleObject,
		DateTime start, DateTime end, DateTime day,
		out DateTime rangeStart, out DateTime rangeEnd)
	{
		rangeStart = default;
		rangeEnd   = default;

		// Items under a non-busy transparency, invitations, and items that start and end on the
		// same calendar date get no band; the band only appears in day cells of items that cross
		// midnight.
		if (!HasBusyStatus(scheduleObject) || start.Date == end.Date) return false;

		var dayStart = day.Date;
		var dayEnd   = dayStart.AddDays(1);

		// Clip the interval to the cell's day, e.g. 22:00 Mon to 03:00 Tue in Tuesday's cell gives
		// 00:00 to 03:00; an item that misses the day leaves start not before end, so false.
		rangeStart = start > dayStart ? start : dayStart;
		rangeEnd   = end   < dayEnd   ? end   : dayEnd;

		return rangeStart < rangeEnd;
	}

	/// <summary>
	/// Splits busy intervals into sequential non-overlapping segments.
	/// Each segment is given to the highest-priority item active in it;
	/// priority is the meeting type rank, then the re-sequence rank (lower first).
	/// Adjacent segments of the same item are merged.
	///
	/// Parameters:
	///   candidates — sequence of (start, end, item, meetingTypeRank, reSequenceRank); sorted in place
	/// Returns list of (segStart, segEnd, item) ordered left-to-right, non-overlapping.
	/// </summary>
	public static List<(DateTime Start, DateTime End, T Item)> GetPrimaryBusyBackgroundRanges<T>(
		List<(DateTime Start, DateTime End, T Item, int MeetingTypeRank, int ReSequenceRank)> candidates)
	{
		// Lower ranks first: meeting type, then re-sequence
		candidates.Sort((left, right) =>
		{
			// The sort mutates the caller's list; the stable order after it is what makes the
			// first match in the sweep the winner.
			int byMeetingType = left.MeetingTypeRank.CompareTo(right.MeetingTypeRank);
			return byMeetingType != 0 ? byMeetingType : left.ReSequenceRank.CompareTo(right.ReSequenceRank);
		});

		var greedyCandidates = new List<(DateTime Start, DateTime End, T Item)>(candidates.Count);
		foreach (var c in candidates)
		{
			greedyCandidates.Add((c.Start, c.End, c.Item));
		}

		// Boundary-based sweep: each elementary segment goes to the first active candidate.
		var boundaries = new List<DateTime>(greedyCandidates.Count * 2);
		foreach (var c in greedyCandidates)
		{
			// Empty or inverted intervals add no boundaries, so they can never own a segment.
			if (c.Start < c.End)
			{
				boundaries.Add(c.Start);
				boundaries.Add(c.End);
			}
		}
		boundaries.Sort();

		var result = new List<(DateTime, DateTime, T)>();
		// Duplicate boundaries from shared start or end times produce zero-length pairs, which are
		// skipped.
		for (int bi = 1; bi < boundaries.Count; bi++)
		{
			var segStart = boundaries[bi - 1];
			var segEnd   = boundaries[bi];
			if (segStart == segEnd) continue;

			// Find the first (highest-priority) candidate overlapping the segment
			for (int ci = 0; ci < greedyCandidates.Count; ci++)
			{
				var c = greedyCandidates[ci];
				// Half-open overlap test: an interval ending exactly at segStart does not count as
				// active.
				if (c.Start >= segEnd || c.End <= segStart) continue;

				// Merge with previous segment if same item and contiguous
				if (result.Count > 0)
				{
					var prev = result[^1];
					// Merge only when the previous segment ends exactly here, so a gap with no
					// candidate keeps two separate entries for the same item.
					if (prev.Item2 == segStart && EqualityComparer<T>.Default.Equals(prev.Item3, c.Item))
					{
						result[^1] = (prev.Item1, segEnd, prev.Item3);
						break;
					}
				}

				result.Add((segStart, segEnd, c.Item));
				break;
			}
		}

		return result;
	}

	public static bool IsAllDay(DateTime start, DateTime end, bool isTask = false)
	{
		//Task doesn't sent StartDate.ValueDate but only floating start.
		// 1. the event MUST not have a duration of zero
		if ((isTask || (start != default && end != default)) && start != end
			// 2. Its start time MUST be set
			// 3. ... and have its time components all set to zero (midnight)
			&& (start.TimeOfDay == TimeSpan.Zero && end.TimeOfDay == TimeSpan.Zero))
		{
			return true;
		}
		return false;
	}



	public static void MergeCalendars(Calendar baseCalendar, Calendar mergedCalendar)
	{
		foreach (var comp in mergedCalendar.Components)
		{
			// Time zones are added only when their Id is not yet in the base calendar, so the
			// first definition wins; all other components are appended without checks.
			if (comp is RenriVel.VObject.CalendarComponents.TimeZone timeZone)
			{
				if (timeZone.Id != null && baseCalendar.GetTimeZone(timeZone.Id!) == null)
					baseCalendar.AddTimeZone(timeZone);
			}
			else
			{
				baseCalendar.Components.Add(comp);
			}
		}
	}

	public static Calendar MergeCalendars(ICollection<Calendar> calendars)
	{
		var mergedCalendar = new Calendar();
		var exceptions = new Dictionary<string,List<DateTime>>();
		foreach (var c in calendars)
		{
			foreach (var p in c.Components)
			{
				if (p is RenriVel.VObject.CalendarComponents.TimeZone tz)
				{
					if (tz.Id is not null && mergedCalendar.GetTimeZone(tz.Id) == null)
						mergedCalendar.AddTimeZone(tz);
				}
				else
				{
					//Redmine.12892 - same UID can be in multiple ICS for exceptions
					var uid = (string?)p.Properties.Find<Uid>();
					List<DateTime>? newOverride;
					// Components without a RECURRENCE-ID record the default date, so a second
					// master with the same UID is dropped like a repeated exception.
					var recIdDt = p.Properties.Find<RecurrenceId>()?.DateTime ?? default;
					// Components with no UID are always added and never deduplicated.
					if (uid != null)
					{
						if (exceptions.TryGetValue(uid, out newOverride))
						{
							if (newOverride.Contains(recIdDt))
								continue; //do not merge same exception
							// allow merging several altered instances of one recurring item into one calendar
							newOverride.Add(recIdDt);
						}
						else
						{
							exceptions[uid] = newOverride = new();
							newOverride.Add(recIdDt);
						}
					}
					mergedCalendar.Components.Add(p);
				}
			}
		}
		return mergedCalendar;
	}

	public static List<DateTime> GetCalendarRecurrenceIds(Calendar calendarObject, string setUid, TimeZoneInfo targetTimeZone)
	{
		var ret = new List<DateTime>();
		foreach (var comp in calendarObject.Components.FindAll<ScheduleComponent>())
		{
			// Only components without an RRULE, i.e. the changed occurrences of the set, are
			// collected; each must carry a RECURRENCE-ID.
			if ((string?)comp.Uid == setUid && comp.RecurrenceRule == null)
			{
				TimeZoneInfo? sourceTimeZone = null;
				if (comp.RecurrenceId != null)
				{
					sourceTimeZone = ScheduleConvert.GetTimeZone(comp.RecurrenceId);
					ret.Add(TimeZone.TimeZoneConvert.ConvertTimeToTimeZone(sourceTimeZone!, comp.RecurrenceId.DateTime, targetTimeZone));
				}
				else
				{
					//No valid RecurringID for this Event -> invalid format ICS
					throw new FormatException(Resources.ScheduleConvert.TheRecurringResourceComponent);
				}
			}
		}

		return ret;
	}

	public static bool IsAllDay(ScheduleComponent component)
	{
		if (component is not VObject.CalendarComponents.Event
			|| component.Start is null
			|| !component.Start!.IsDate
			|| ((VObject.CalendarComponents.Event)component).End is null
			|| !((VObject.CalendarComponents.Event)component).End!.IsDate)
		{
			return false;
		}

		//Redmine #7104
		if (((VObject.CalendarComponents.Event)component).Properties.Find<XProperty>("X-MICROSOFT-CDO-ALLDAYEVENT") is { } evType)
		{
			// The vendor flag marks the event as all-day even if the zone checks below would
			// reject it.
			if (evType.Value.ToString() == "TRUE")
			{
				return true;
			}
		}

		var startTimeZone = ScheduleConvert.GetTimeZone(component.Start!);
		// Date-only values must also be floating; a value bound to a named zone is not treated as
		// all-day.
		if (startTimeZone is null || startTimeZone != TimeZone.TimeZoneConvert.Floating)
		{
			return false;
		}
		var startDate = component.Start.DateTime;
		if (startDate == default || startDate.TimeOfDay != TimeSpan.Zero)
		{
			return false;
		}

		var endTimeZone = ScheduleConvert.GetTimeZone(((VObject.CalendarComponents.Event)component).End!);
		if (endTimeZone is null || endTimeZone != TimeZone.TimeZoneConvert.Floating)
		{
			return false;
		}
		var endDate = ((VObject.CalendarComponents.Event)component).End!.DateTime;
		if (endDate == default || endDate.TimeOfDay != TimeSpan.Zero)
		{
			return false;
		}

		// A zero-length date range is not all-day.
		return startDate != endDate;
	}

	/// <summary>
	/// Reads the online meeting options that a booking indication link carries in its query
	/// (e.g. zaltavik:icewarp/create?properties=Recording,Lobby&amp;password=secret).
	/// </summary>
	public static OnlineMeeting.OnlineMeetingOptions GetOnlineMeetingOptionsFromUri(Uri uri)
	{
		var options = new OnlineMeeting.OnlineMeetingOptions();
		int queryStart = uri.OriginalString.IndexOf('?');
		if (queryStart < 0)
			return options;

		foreach (string pair in uri.OriginalString.Substring(queryStart + 1).Split('&'))
		{
			int separator = pair.IndexOf('=');
			string name = separator < 0 ? pair : pair.Substring(0, separator);
			string value = separator < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(separator + 1));
			if (name.Equals("properties", StringComparison.OrdinalIgnoreCase) && Enum.TryParse(value, true, out OnlineMeeting.OnlineMeetingProperties properties))
				options.OnlineMeetingProperties = properties;
			else if (name.Equals("password", StringComparison.OrdinalIgnoreCase))
				options.RequestedPassword = value;
		}

		return options;
	}
}
