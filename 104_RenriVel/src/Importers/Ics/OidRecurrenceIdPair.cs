/*
 * Wraps a numeric id and a recurrence timestamp as one key, so that two instances holding equal
 * values compare equal and hash alike in dictionaries or sets.
 */
namespace RenriVel.Importers.Ics
{
    internal class OidRecurrenceIdPair
    {
        private ulong oid;
        private System.DateTime recurrenceId;

        public OidRecurrenceIdPair(ulong oid, System.DateTime recurrenceId)
        {
            this.oid = oid;
            this.recurrenceId = recurrenceId;
        }

        public ulong Oid { get { return oid; } }
        public System.DateTime RecurrenceId { get { return recurrenceId; } }

        public override int GetHashCode()
        {
            // XOR keeps equal pairs hashing alike, though different pairs may still collide.
            return this.Oid.GetHashCode() ^ this.recurrenceId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            OidRecurrenceIdPair pair = obj as OidRecurrenceIdPair;

            if (pair == null)
            {
                // Here obj is null or another type, so object's reference equality returns false.
                return base.Equals(obj);
            }

            if (this.Oid.Equals(pair.Oid))
            {
                // DateTime equality compares ticks only, so values differing just in Kind count as
                // equal.
                return this.RecurrenceId.Equals(pair.RecurrenceId); 
            }

            return false;
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", this.Oid, this.RecurrenceId);
        }
    }
}
