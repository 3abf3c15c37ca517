/*
 * Has the same shape as the part-status wrapper, but for roles: a standard role, or None plus
 * custom text. FromString maps the digits 0 to 4 onto the standard roles and keeps other text as
 * custom. ToString reverses this; for example, RequiredParticipant prints "2", and "2" parses back
 * to it.
 */
namespace RenriVel.Schedule.Attendee
{
    public class AttendeeRole
    {
        private readonly StandardAttendeeRole role;
        private readonly string customRole;

        public AttendeeRole(StandardAttendeeRole role)
        {
            this.role = role;
        }

        public AttendeeRole(string customRole)
        {
            this.role = StandardAttendeeRole.None;
            this.customRole = customRole;
        }

        public static AttendeeRole FromString(string roleString)
        {
            switch (roleString)
            {
                // Sometimes attendee role is a number, not a name when received from Icewarp calendar server.
                case "0":
                    return new AttendeeRole(StandardAttendeeRole.None);
                case "1":
                    return new AttendeeRole(StandardAttendeeRole.Chair);
                case "2":
                    return new AttendeeRole(StandardAttendeeRole.RequiredParticipant);
                case "3":
                    return new AttendeeRole(StandardAttendeeRole.OptionalParticipant);
                case "4":
                    return new AttendeeRole(StandardAttendeeRole.NonParticipant);
                default:
                    // Role names such as "CHAIR" are not matched here; they are kept as custom
                    // text with the role set to None.
                    return new AttendeeRole(roleString);
            }
        }

        public override string ToString()
        {
            // Custom text is printed only when the role is None; with no text, "0" is printed.
            return this.role == StandardAttendeeRole.None ?
                this.customRole ?? ((int)this.role).ToString() :
                ((int)this.role).ToString();
        }

        /// <summary>
        /// Gets the standard attendee role - chair, required participant,...
        /// </summary>
        public StandardAttendeeRole Role
        {
            get
            {
                return this.role;
            }
        }

        /// <summary>
        /// Gets the custom attendee role - non standard.
        /// </summary>
        public string CustomRole
        {
            get
            {
                return this.customRole;
            }
        }

        /// <summary>
        /// Two roles are equal when both the enum and the custom text match. Equals and GetHashCode
        /// use the same pair, so roles can serve as dictionary keys.
        /// </summary>
        public override bool Equals(object obj)
        {
            var customType = obj as AttendeeRole;
            if (customType != null)
            {
                return this.Role == customType.Role && this.CustomRole == customType.CustomRole;
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.Role, this.CustomRole);
        }
    }
    }
