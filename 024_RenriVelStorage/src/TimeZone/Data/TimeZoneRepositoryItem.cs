/*
 * Holds a time zone's hash and serialized bytes with its oid; the two-argument constructor uses
 * oid 0 for items that have not been stored yet.
 */
using RenriVel.Collections;
using RenriVel.Storage.Data;

using System;

namespace RenriVel.Storage.TimeZone.Data
{
    public class TimeZoneRepositoryItem : RepositoryItem, ITimeZoneRepositoryItem
    {
        byte[] timeZoneHash;
        byte[] timeZone;

        public TimeZoneRepositoryItem(byte[] timeZoneHash, byte[] timeZone) : this(oid: 0, timeZoneHash, timeZone)
        {
        }

        public TimeZoneRepositoryItem(ulong oid, byte[] timeZoneHash, byte[] timeZone) : base(oid)
        {
            this.timeZoneHash = timeZoneHash;
            this.timeZone = timeZone;
        }

        public byte[] TimeZoneHash => timeZoneHash;

        public byte[] TimeZone => timeZone;

        /// <summary>
        /// The copy gets oid 0 but holds the same two array references, since neither array is
        /// cloned.
        /// </summary>
        public override IRepositoryItem Copy()
        {
            return new TimeZoneRepositoryItem(oid: 0UL, timeZoneHash, timeZone);
        }
    }
}
