/*
 * Holds a start and an end instant as a read-only pair; the constructor stores both exactly as
 * given, without comparing them.
 */
using System;

namespace RenriVel.Schedule.Recurrence
{
	public class TimeInterval
	{
		private DateTime start;
		private DateTime end;

		public DateTime Start
		{
			get { return start; }
		}

		public DateTime End
		{
			get { return end; }
		}

		public TimeInterval(DateTime start, DateTime end)
		{
			this.start = start;
			this.end = end;
		}
	}
}
