/*
 * Decides whether two VTIMEZONE components describe the same time zone and reads the custom
 * properties that comparison relies on. The zone check runs as a chain, from the id, display name
 * and base UTC offset down to each observance and then to its recurrence dates and recurrence
 * rule. GetObservances sorts by start so that observances can be matched by position in the
 * comparison. No state is shared; every method reads only its arguments.
 */
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.Properties;
using RenriVel.VObject.Values;
using System.Linq;
using TimeZoneComponent = RenriVel.VObject.CalendarComponents.TimeZone;
using DateTime = System.DateTime;

namespace RenriVel.Schedule.TimeZone
{
	public static class ICalendarExtensions
	{
		public static string GetId(this TimeZoneComponent timeZone) =>
			(string?)timeZone.Id ?? string.Empty;

		/// <summary>
		/// Yields null when the property is missing or its value is not text, and IsEquivalentTo
		/// then skips the name check.
		/// </summary>
		public static string? GetDisplayName(this TimeZoneComponent timeZone) =>
			(timeZone.Properties.Find<XProperty>("X-EM-DISPLAYNAME")
				?.Value as Text)?.Value;

		public static TimeSpan? GetBaseUtcOffset(this TimeZoneComponent timeZone) =>
			(timeZone.Properties.Find<XProperty>("X-EM-BASEUTCOFFSET")
				?.Value as UtcOffset)?.Value;

		/// <summary>
		/// Start is taken as set on every observance; sorting makes two zones whose observances
		/// were listed in a different order still pair up index by index.
		/// </summary>
		public static IReadOnlyCollection<ObservanceComponent> GetObservances(this TimeZoneComponent timeZone) =>
			timeZone.Components.FindAll<ObservanceComponent>().OrderBy(o => o.Start!.DateTime).ToArray();

		/// <summary>
		/// Only the first date of the first RDATE property is returned; any further dates are
		/// ignored.
		/// </summary>
		public static DateTime? GetRDate(this ObservanceComponent component)
		{
			var recurrenceDates = component.RecurrenceDates.ToArray();

			if (recurrenceDates.Any() && recurrenceDates.First().DateTimes.Any())
			{
				return recurrenceDates.First().DateTimes.First();
			}
			return null;
		}

		public static bool IsEquivalentTo(this TimeZoneComponent? thisTimeZone, TimeZoneComponent? thatTimeZone)
		{
			// Two missing zones count as equal, so callers can compare optional zones without
			// checking for null first.
			if (thisTimeZone == null && thatTimeZone == null)
			{
				return true;
			}

			if (thisTimeZone == null || thatTimeZone == null)
			{
				return false;
			}

			var thisDisplayName = thisTimeZone.GetDisplayName();
			var thatDisplayName = thatTimeZone.GetDisplayName();

			var thisBaseUtcOffset = thisTimeZone.GetBaseUtcOffset();
			var thatBaseUtcOffset = thatTimeZone.GetBaseUtcOffset();

			var thisObservances = thisTimeZone.GetObservances().ToArray();
			var thatObservances = thatTimeZone.GetObservances().ToArray();

			if (object.Equals(thisTimeZone.Id, thatTimeZone.Id))
			{
				// A name missing on either side does not block a match; names that differ only in
				// case, such as "Central" and "CENTRAL", match.
				if (thisDisplayName == null || thatDisplayName == null || thisDisplayName.Equals(thatDisplayName, StringComparison.OrdinalIgnoreCase))
				{
					// The same leniency applies to the base offset: it is compared only when both
					// zones carry it.
					if (!thisBaseUtcOffset.HasValue || !thatBaseUtcOffset.HasValue || thisBaseUtcOffset.Value == thatBaseUtcOffset.Value)
					{
						if (AreEquivalentTo(thisObservances, thatObservances))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		public static bool AreEquivalentTo(this ObservanceComponent[] thisObservances, ObservanceComponent[] thatObservances)
		{
			// Pairing is by index, so this assumes both arrays come in the same order, as
			// GetObservances returns them.
			if (thisObservances.Length != thatObservances.Length)
			{
				return false;
			}

			for (int i = 0; i < thisObservances.Length; i++)
			{
				var thisObservance = thisObservances[i];
				var thatObservance = thatObservances[i];

				if (!thisObservance.IsEquivalentTo(thatObservance))
				{
					return false;
				}
			}

			return true;
		}

		public static bool IsEquivalentTo(this ObservanceComponent thisObservance, ObservanceComponent thatObservance)
		{
			// The concrete observance types must match, so observances of different types never
			// count as equal, even with the same dates and offsets.
			if (thisObservance.GetType() != thatObservance.GetType())
			{
				return false;
			}

			return
				(DateTime)thisObservance.Start!    == (DateTime)thatObservance.Start! &&
				(TimeSpan)thisObservance.OffsetFrom! == (TimeSpan)thatObservance.OffsetFrom! &&
				(TimeSpan)thisObservance.OffsetTo! == (TimeSpan)thatObservance.OffsetTo! &&
				HasEquivalentOccurrencesAs(thisObservance, thatObservance);
		}

		public static bool HasEquivalentOccurrencesAs(this ObservanceComponent thisObservance, ObservanceComponent thatObservance)
		{
			var thisOccurrences = thisObservance.RecurrenceDates.SelectMany(rd => rd.DateTimes).ToHashSet();
			var thatOccurrences = thatObservance.RecurrenceDates.SelectMany(rd => rd.DateTimes).ToHashSet();

			// Start is added as one more occurrence, so a start given again as an RDATE changes
			// nothing; with DTSTART 2000-03-26 and RDATE 2000-03-26 the set holds one date.
			thisOccurrences.Add((DateTime)thisObservance.Start!);
			thatOccurrences.Add((DateTime)thatObservance.Start!);

			if (!thisOccurrences.SetEquals(thatOccurrences))
				return false;

			var rruleA = thisObservance.RecurrenceRule;
			var rruleB = thatObservance.RecurrenceRule;

			if (rruleA == null && rruleB == null)
			{
				return true;
			}
			if (rruleA == null || rruleB == null)
			{
				return false;
			}

			return rruleA.IsEquivalentTo(rruleB);
		}

		public static bool IsEquivalentTo(this RRule thisRRule, RRule thatRRule)
		{
			var thisRule = thisRRule.Rule;
			var thatRule = thatRRule.Rule;

			// Frequency and Until must match exactly, and each BY list must hold the same values
			// in any order.
			if (thisRule.Frequency == thatRule.Frequency)
			{
				if (thisRule.Until == thatRule.Until)
				{
					if (thisRule.ByDay.IsEquivalentTo(thatRule.ByDay))
					{
						if (thisRule.ByMonth.IsEquivalentTo(thatRule.ByMonth))
						{
							if (thisRule.ByMonthDay.IsEquivalentTo(thatRule.ByMonthDay))
							{
								if (thisRule.ByHour.IsEquivalentTo(thatRule.ByHour))
								{
									if (thisRule.ByMinute.IsEquivalentTo(thatRule.ByMinute))
									{
										if (thisRule.BySecond.IsEquivalentTo(thatRule.BySecond))
										{
											if (thisRule.ByWeekNo.IsEquivalentTo(thatRule.ByWeekNo))
											{
												if (thisRule.ByYearDay.IsEquivalentTo(thatRule.ByYearDay))
												{
													if (thisRule.BySetpos.IsEquivalentTo(thatRule.BySetpos))
													{
														return true;
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// The arrays are compared as sets, so order and repeats are ignored: {1, 2, 2} matches {2,
		/// 1}.
		/// </summary>
		public static bool IsEquivalentTo<T>(this T[] thisArray, T[] thatArray)
			where T : struct =>
			thisArray.ToHashSet().SetEquals(thatArray);
	}
}
