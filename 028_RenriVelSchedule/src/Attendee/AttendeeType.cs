/*
 * Holds an attendee's user type as either a standard value or None with custom text. FromString
 * handles the digits 0 to 5, so "4" becomes Room. ToString prints standard values back as digits,
 * so those values round-trip through the pair.
 */
namespace RenriVel.Schedule.Attendee
{
    public class AttendeeType
    {
        private readonly StandardAttendeeType type;
        private readonly string customType;

        public AttendeeType(StandardAttendeeType type)
        {
            this.type = type;
        }

        public AttendeeType(string customType)
        {
            this.type = StandardAttendeeType.None;
            this.customType = customType;
        }

        public static AttendeeType FromString(string typeString)
        {
            switch (typeString)
            {
                // Sometimes attendee type is a number, not a name when received from Icewarp calendar server.
                case "0":
                    return new AttendeeType(StandardAttendeeType.None);
                case "1":
                    return new AttendeeType(StandardAttendeeType.Individual);
                case "2":
                    return new AttendeeType(StandardAttendeeType.Group);
                case "3":
                    return new AttendeeType(StandardAttendeeType.Resource);
                case "4":
                    return new AttendeeType(StandardAttendeeType.Room);
                case "5":
                    return new AttendeeType(StandardAttendeeType.Unknown);
                default:
                    // Null input also arrives here and gives type None with null text. That result
                    // equals new AttendeeType(StandardAttendeeType.None).
                    return new AttendeeType(typeString);
            }
        }

        public override string ToString()
        {
            // Unknown is a standard value and prints "5", unlike None, which is the value that
            // goes with custom text.
            return this.type == StandardAttendeeType.None ?
                this.customType ?? ((int)this.type).ToString() :
                ((int)this.type).ToString();
        }

        /// <summary>
        /// Gets the standard calendar user type - unknown, individual,...
        /// </summary>
        public StandardAttendeeType Type
        {
            get
            {
                return this.type;
            }
        }

        /// <summary>
        /// Gets the custom calendar user type - non standard.
        /// </summary>
        public string CustomType
        {
            get
            {
                return this.customType;
            }
        }

        /// <summary>
        /// Compares the enum and the custom text together. base.Equals handles any other kind of
        /// object by reference, which returns false for it.
        /// </summary>
        public override bool Equals(object obj)
        {
            var customType = obj as AttendeeType;
            if (customType != null)
            {
                return this.Type == customType.Type && this.CustomType == customType.CustomType;
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.Type, this.CustomType);
        }
    }
    }
