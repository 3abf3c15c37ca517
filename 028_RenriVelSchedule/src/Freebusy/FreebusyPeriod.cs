/*
 * Holds one free/busy block as start and end in both UTC and local time, plus its type. The
 * three-argument constructor derives the local times from the UTC values; the five-argument one
 * stores the caller's values unchecked.
 */
using RenriVel.Schedule.TimeZone;
using System;

namespace RenriVel.Schedule.Freebusy
{
	/// <summary>
	/// Defines the startDate and endDate of a period that describes a free/busy block.
	/// </summary>
	public class FreebusyPeriod : IFreebusyPeriod
	{
		private DateTime startUtc;
		private DateTime startLocal;
		private DateTime endUtc;
		private DateTime endLocal;
		private FreebusyType type;

		public FreebusyPeriod(DateTime startUtc, DateTime endUtc, FreebusyType type)
		{
			this.startUtc = startUtc;
			// Local time uses the zone of the host running this constructor, so it reflects that
			// machine rather than the attendee.
			this.startLocal = TimeZoneConvert.ConvertTimeFromUtc(startUtc, System.TimeZoneInfo.Local);
			this.endUtc = endUtc;
			this.endLocal = TimeZoneConvert.ConvertTimeFromUtc(endUtc, System.TimeZoneInfo.Local);
			this.type = type;
		}

		public FreebusyPeriod(DateTime startUtc, DateTime startLocal, DateTime endUtc, DateTime endLocal, FreebusyType type)
		{
			this.startUtc = startUtc;
			this.startLocal = startLocal;
			this.endUtc = endUtc;
			this.endLocal = endLocal;
			this.type = type;
		}

		public DateTime StartUtc => this.startUtc;

		public DateTime EndUtc => this.endUtc;

		public DateTime StartLocal => this.startLocal;

		public DateTime EndLocal => this.endLocal;

		public FreebusyType Type => this.type;
	}
}
