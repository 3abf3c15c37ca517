/*
 * Pairs an unsigned object id with a recurrence DateTime as an immutable value whose equality and
 * hash use both fields, so instances can act as dictionary or set keys.
 */
using System;

namespace RenriVel.Schedule
{
    public class OidRecurrenceIdPair
    {
        public OidRecurrenceIdPair(ulong oid, DateTime recurrenceId)
        {
            Oid = oid;
            this.recurrenceId = recurrenceId;
        }
        public ulong Oid { get; }
        public DateTime RecurrenceId => recurrenceId;

        public override int GetHashCode() =>
            HashCode.Combine(Oid, recurrenceId);
        public override bool Equals(object obj)
        {
            // Any other argument type falls back to reference equality.
            if (!(obj is OidRecurrenceIdPair other))
                return base.Equals(obj);
            if (!Oid.Equals(other.Oid))
                return false;
            return RecurrenceId.Equals(other.RecurrenceId);
        }
        public override string ToString() =>
            $"{Oid}: {RecurrenceId}";

        readonly DateTime recurrenceId;
    }
}
