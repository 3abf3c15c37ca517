/*
 * Holds one stored time zone as an oid plus two byte arrays, the lookup hash and the serialized
 * zone, as read and written by the time zone repository.
 */
using System;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Schedule.TimeZone.Data
{
    public class TimeZoneRepositoryItem : RepositoryItem, ITimeZoneRepositoryItem
    {
        private byte[] timeZoneHash;
        private byte[] timeZone;

        /// <summary>
        /// Oid 0 marks an item not yet stored. Store returns a new item carrying the assigned id.
        /// </summary>
        public TimeZoneRepositoryItem(byte[] timeZoneHash, byte[] timeZone)
            : this((ulong)0, timeZoneHash, timeZone)
        { }

        public TimeZoneRepositoryItem(ulong oid, byte[] timeZoneHash, byte[] timeZone)
            : base(oid)
        {
            this.timeZoneHash = timeZoneHash;
            this.timeZone = timeZone;
        }

        public byte[] TimeZoneHash => this.timeZoneHash;

        public byte[] TimeZone => this.timeZone;

        /// <summary>
        /// The copy gets oid 0 and shares the same hash and zone arrays rather than cloning them.
        /// </summary>
        public override IRepositoryItem Copy()
        {
            return new TimeZoneRepositoryItem((ulong)0, this.timeZoneHash, this.timeZone);
        }
    }
}
