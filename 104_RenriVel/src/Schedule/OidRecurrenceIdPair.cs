/*
 * Identifies one occurrence of a recurring event as an immutable pair of an oid and a recurrence
 * time, with value equality so pairs work as dictionary or set keys.
 */
using System;

namespace RenriVel.Schedule
{
    /// <summary>
    /// Identifies a single occurrence of an event by the event's oid and the occurrence's recurrence id.
    /// </summary>
    public class OidRecurrenceIdPair
    {
        private ulong oid;

        private DateTime recurrenceId;

        public OidRecurrenceIdPair(ulong oid, DateTime recurrenceId)
        {
            this.oid = oid;
            this.recurrenceId = recurrenceId;
        }

        public ulong Oid
        {
            get { return oid; }
        }

        public DateTime RecurrenceId
        {
            get { return recurrenceId; }
        }

        public override int GetHashCode()
        {
            // Equal pairs always hash alike, since Equals compares the same two values combined
            // here by XOR.
            return Oid.GetHashCode() ^ recurrenceId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            OidRecurrenceIdPair other = obj as OidRecurrenceIdPair;
            if (other == null)
            {
                // A null or non-pair argument falls back to reference equality, which yields
                // false.
                return base.Equals(obj);
            }

            if (Oid.Equals(other.Oid))
            {
                // DateTime equality compares ticks only, so equal times with different Kind still
                // match.
                return RecurrenceId.Equals(other.RecurrenceId);
            }

            return false;
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", Oid, RecurrenceId);
        }
    }
}
