/*
 * Wraps a participation status that is either one of the standard enum values or free-form text;
 * whenever text is set, the standard part is None. FromString turns the digit text 0 to 7 into the
 * matching standard value and keeps any other text as custom. ToString writes standard values back
 * as their numbers, so "2" parses to Accepted and prints as "2" again. Equality and the hash both
 * use the standard value and the custom text together.
 */
namespace RenriVel.Schedule.Attendee
{
    public class AttendeePartStatus
    {
        private readonly StandardAttendeePartStatus partStatus;
        private readonly string customPartStatus;

        /// <summary>
        /// customPartStatus stays null here, so an instance made with None equals one made from a
        /// null custom string.
        /// </summary>
        public AttendeePartStatus(StandardAttendeePartStatus partStatus)
        {
            this.partStatus = partStatus;
        }

        public AttendeePartStatus(string customPartStatus)
        {
            this.partStatus = StandardAttendeePartStatus.None;
            this.customPartStatus = customPartStatus;
        }

        public static AttendeePartStatus FromString(string partStatusString)
        {
            switch (partStatusString)
            {
                // Sometimes attendee part status is a number, not a name when received from Icewarp calendar server.
                case "0":
                    return new AttendeePartStatus(StandardAttendeePartStatus.None);
                case "1":
                    return new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction);
                case "2":
                    return new AttendeePartStatus(StandardAttendeePartStatus.Accepted);
                case "3":
                    return new AttendeePartStatus(StandardAttendeePartStatus.Declined);
                case "4":
                    return new AttendeePartStatus(StandardAttendeePartStatus.Tentative);
                case "5":
                    return new AttendeePartStatus(StandardAttendeePartStatus.Delegated);
                case "6":
                    return new AttendeePartStatus(StandardAttendeePartStatus.Completed);
                case "7":
                    return new AttendeePartStatus(StandardAttendeePartStatus.InProcess);
                default:
                    // Any non-digit text, including status names, becomes custom. A null argument
                    // also lands here and yields None with null text, which equals the standard
                    // None.
                    return new AttendeePartStatus(partStatusString);
            }
        }

        public override string ToString()
        {
            // None with custom text prints the text, and None without text prints "0"; every other
            // value prints its ordinal. A custom string made of digits, such as "3", would parse
            // back as Declined rather than as custom text.
            return this.partStatus == StandardAttendeePartStatus.None ?
                this.customPartStatus ?? ((int)this.partStatus).ToString() :
                ((int)this.partStatus).ToString();
        }

        /// <summary>
        /// Gets the standard participation status - needs action, accepted,...
        /// </summary>
        public StandardAttendeePartStatus PartStatus
        {
            get
            {
                return this.partStatus;
            }
        }

        /// <summary>
        /// Gets the custom participation status - non standard.
        /// </summary>
        public string CustomPartStatus
        {
            get
            {
                return this.customPartStatus;
            }
        }

        /// <summary>
        /// Any argument that is not an AttendeePartStatus falls to base.Equals, which is reference
        /// equality and so is false for such objects and for null.
        /// </summary>
        public override bool Equals(object obj)
        {
            var customType = obj as AttendeePartStatus;
            if (customType != null)
            {
                return this.PartStatus == customType.PartStatus && this.CustomPartStatus == customType.CustomPartStatus;
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.PartStatus, this.CustomPartStatus);
        }
    }
    }
