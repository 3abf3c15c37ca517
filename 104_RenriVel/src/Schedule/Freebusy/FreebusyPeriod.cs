/*
 * Holds one free/busy interval as start and end instants in both UTC and local time, together with
 * its free/busy type. The three-argument constructor derives both local times from the UTC ones
 * through TimeZoneConvert, using the machine's local time zone. The five-argument one stores all
 * four times as given, so nothing checks that they agree. Fields are set only in the constructors
 * and exposed read-only.
 */
using System;
using RenriVel.TimeZone;
using RenriVel.Schedule.TimeZone;

namespace RenriVel.Schedule.Freebusy
{
    public class FreebusyPeriod : IFreebusyPeriod
    {
        private DateTime startUtc;
        private DateTime startLocal;
        private DateTime endUtc;
        private DateTime endLocal;
        private FreebusyType type;

        /// <summary>
        /// The local times reflect TimeZoneInfo.Local as it was at construction and are never
        /// recomputed afterwards.
        /// </summary>
        public FreebusyPeriod(DateTime startUtc, DateTime endUtc, FreebusyType type)
        {
            this.startUtc = startUtc;

            startLocal = TimeZoneConvert.ConvertTimeFromUtc(startUtc, TimeZoneInfo.Local);

            this.endUtc = endUtc;

            endLocal = TimeZoneConvert.ConvertTimeFromUtc(endUtc, TimeZoneInfo.Local);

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

        public DateTime StartUtc { get { return startUtc; } }
        public DateTime EndUtc { get { return endUtc; } }
        public DateTime StartLocal { get { return startLocal; } }
        public DateTime EndLocal { get { return endLocal; } }
        public FreebusyType Type { get { return type; } }
    }
}
