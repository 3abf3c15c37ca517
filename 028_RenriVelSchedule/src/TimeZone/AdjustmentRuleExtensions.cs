using System;
using System.Text;

namespace RenriVel.Schedule.TimeZone
{
	public static class AdjustmentRuleExtensions
	{
		public static TimeSpan GetBaseUtcOffsetDelta(this TimeZoneInfo.AdjustmentRule rule) =>
			// net48 keeps the base UTC offset delta of a rule internal.
			(TimeSpan?)typeof(TimeZoneInfo.AdjustmentRule).GetProperty("BaseUtcOffsetDelta", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.GetValue(rule) ?? TimeSpan.Zero;

		public static TimeZoneInfo.AdjustmentRule CreateAdjustmentRule (DateTime startDate, DateTime endDate, TimeSpan daylightDelta,
			TimeZoneInfo.TransitionTime transitionStart, TimeZoneInfo.TransitionTime transitionEnd, TimeSpan baseUtcOffsetDelta) =>
			// net48 keeps the overload with a base UTC offset delta internal; without it the delta is dropped.
			(TimeZoneInfo.AdjustmentRule?)typeof(TimeZoneInfo.AdjustmentRule).GetMethod("CreateAdjustmentRule", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null,
				new[] { typeof(DateTime), typeof(DateTime), typeof(TimeSpan), typeof(TimeZoneInfo.TransitionTime), typeof(TimeZoneInfo.TransitionTime), typeof(TimeSpan) }, null)
				?.Invoke(null, new object[] { startDate, endDate, daylightDelta, transitionStart, transitionEnd, baseUtcOffsetDelta })
			?? TimeZoneInfo.AdjustmentRule.CreateAdjustmentRule(startDate, endDate, daylightDelta, transitionStart, transitionEnd);


		/// <summary>
		/// Considering another rule, are they equivalent and can share the same description?
		/// 
		/// The base UTC offsets of the optional UTC offsets are only relevant to
		/// equivalence testing when the daylight offsets are different.
		/// In such cases, the absolute daylight offset is compared (base + delta).
		/// </summary>
		public static bool IsEquivalentTo(this TimeZoneInfo.AdjustmentRule thisRule, TimeZoneInfo.AdjustmentRule thatRule, TimeSpan? thisUtcOffset = default, TimeSpan? thatUtcOffset = default)
		{
			// Start and end dates *must* be the same, however, the time element is
			// not important for equivalence testing
			if (thisRule.DateStart.Date == thatRule.DateStart.Date)
			{
				if (thisRule.DateEnd.Date == thatRule.DateEnd.Date)
				{
					// With both offsets given, rules with different deltas still match when the
					// absolute offsets agree, e.g. base +1h with delta 1h against base +2h with
					// delta 0 gives +2h on each side.
					var actualDaylightOffsetsAreEqual = thisUtcOffset.HasValue && thatUtcOffset.HasValue
						? GetAbsoluteDaylightOffset(thisRule, thisUtcOffset.Value) == GetAbsoluteDaylightOffset(thatRule, thatUtcOffset.Value)
						: thisRule.DaylightDelta == thatRule.DaylightDelta && thisRule.GetBaseUtcOffsetDelta() == thatRule.GetBaseUtcOffsetDelta();

					if (actualDaylightOffsetsAreEqual)
					{
						if (thisRule.DaylightTransitionStart.IsEquivalentTo(thatRule.DaylightTransitionStart))
						{
							if (thisRule.DaylightTransitionEnd.IsEquivalentTo(thatRule.DaylightTransitionEnd))
							{
								return true;
							}
						}
					}
				}
			}

			return false;
		}

		public static string Dump(this TimeZoneInfo.TransitionTime transitionTime)
		{
			if (!transitionTime.IsSet())
			{
				return "(unset)";
			}
			else if (transitionTime.IsFixedDateRule)
			{
				// Month is 1 to 12, so it is shifted to index the zero-based name table.
				return $"{transitionTime.TimeOfDay:HH:mm:ss}, {transitionTime.Day}. {System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat.MonthNames[transitionTime.Month - 1]}";
			}
			else
			{
				// Week 5 here means the last such weekday of the month.
				return $"{transitionTime.TimeOfDay:HH:mm:ss}, {transitionTime.Week}th {transitionTime.DayOfWeek,-9} in {System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat.MonthNames[transitionTime.Month - 1],-9}";
			}
		}

		public static string Dump(this TimeZoneInfo.AdjustmentRule rule)
		{
			var baseUtcOffsetDelta = rule.GetBaseUtcOffsetDelta();
			var baseUtcOffsetDeltaSuffix = baseUtcOffsetDelta != TimeSpan.Zero ? $", Base UTC offset delta: {baseUtcOffsetDelta}" : string.Empty;

			// Fixed-width padding lines up the columns when rules are listed one per line by the
			// overload below.
			return $"{rule.DateStart:yyyy-MM-dd} .. {rule.DateEnd:yyyy-MM-dd} daylight-delta: {rule.DaylightDelta, 9}, transition: {Dump(rule.DaylightTransitionStart), -36} .. {Dump(rule.DaylightTransitionEnd), -36}{baseUtcOffsetDeltaSuffix}";
		}

		public static string Dump(this IEnumerable<TimeZoneInfo.AdjustmentRule> rules)
		{
			var result = new StringBuilder();

			var counter = 0;

			foreach (var rule in rules)
			{
				result.AppendLine($"  [{counter}] {Dump(rule)}");
				counter += 1;
			}

			return result.ToString();
		}

		static TimeSpan GetAbsoluteDaylightOffset(this TimeZoneInfo.AdjustmentRule rule, TimeSpan utcOffset) =>
			utcOffset + rule.GetBaseUtcOffsetDelta() + rule.DaylightDelta;
	}
}
