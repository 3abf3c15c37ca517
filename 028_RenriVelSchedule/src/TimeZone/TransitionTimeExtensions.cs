/*
 * Extension methods that tell whether a TimeZoneInfo.TransitionTime is set and that order or match
 * two transitions by the moment each falls on in a common year.
 */
using System;

namespace RenriVel.Schedule.TimeZone
{
	public static class TransitionTimeExtensions
	{
		public static bool IsSet(this TimeZoneInfo.TransitionTime transitionTime)
		{
			// A transition on January 1 whose time of day is under one second, 10,000,000 ticks,
			// counts as unset.
			return !(transitionTime.Day == 1 && transitionTime.Month == 1 && transitionTime.TimeOfDay.TimeOfDay.Ticks < 10000000L);
		}
		
		public static bool IsLessThan(this TimeZoneInfo.TransitionTime thisTransitionTime, TimeZoneInfo.TransitionTime thatTransitionTime)
		{
			// Both transitions are placed in year 1, so only their month, week or day and time
			// decide the order.
			DateTime dateTime = TimeZoneConvert.TransitionPoint(thisTransitionTime, 1);
			DateTime dateTime2 = TimeZoneConvert.TransitionPoint(thatTransitionTime, 1);
			return dateTime < dateTime2;
		}

		public static bool IsGreaterThan(this TimeZoneInfo.TransitionTime thisTransitionTime, TimeZoneInfo.TransitionTime thatTransitionTime)
		{
			DateTime dateTime = TimeZoneConvert.TransitionPoint(thisTransitionTime, 1);
			DateTime dateTime2 = TimeZoneConvert.TransitionPoint(thatTransitionTime, 1);
			return dateTime > dateTime2;
		}

		public static bool IsEquivalentTo(this TimeZoneInfo.TransitionTime thisTransitionTime, TimeZoneInfo.TransitionTime thatTransitionTime)
		{
			int year = DateTime.Now.Year;
			// Two unset transitions match; two set ones match when they fall on the same moment in
			// the current year.
			return (!thisTransitionTime.IsSet() && !thatTransitionTime.IsSet()) || (thisTransitionTime.IsSet() && thatTransitionTime.IsSet() && TimeZoneConvert.TransitionPoint(thisTransitionTime, year) == TimeZoneConvert.TransitionPoint(thatTransitionTime, year));
		}
	}
}
