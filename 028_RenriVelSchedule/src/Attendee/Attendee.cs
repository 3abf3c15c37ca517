/*
 * Holds one calendar attendee as a value object with readonly fields. Four chained constructors
 * fill in defaults for whatever they leave out, and all of them end in the full constructor, which
 * rejects a null address. Changes are made only through the With methods. Each returns the same
 * instance when nothing differs, and otherwise copies every field into a new instance. Equality
 * checks the scalar fields and uses UriCompare for the two URIs, while the hash is built from the
 * address text alone.
 */
using System;
using RenriVel.Utils;

namespace RenriVel.Schedule.Attendee
{
    public class Attendee
    {
        /// <summary>
        /// Every field is readonly and is assigned only in the full constructor. The two Uri arrays
        /// are stored by reference, so DelegatedTo and DelegatedFrom return the very arrays the
        /// caller passed in.
        /// </summary>
        private readonly string displayName;
        private readonly Uri attendeeAddress;
        private readonly AttendeeType type;
        private readonly AttendeeRole role;
        private readonly AttendeePartStatus partStatus;
        private readonly bool rsvp;
        private readonly Uri[] delegatedTo;
        private readonly Uri[] delegatedFrom;
        private readonly Uri sentBy;
        private readonly int lastSequence;
        private readonly DateTime lastDtStamp;
        private readonly string scheduleStatus;
        private readonly ScheduleAgent scheduleAgent;

        /// <summary>
        /// Only this constructor assigns fields, and the others chain to it. A null address throws
        /// ArgumentNullException, and a null display name becomes an empty string. Every other
        /// argument, including nulls, is kept as given.
        /// </summary>
        public Attendee(string displayName, Uri attendeeAddress, AttendeeType type, AttendeeRole role,
            AttendeePartStatus partStatus, bool rsvp, Uri[] delegatedTo, Uri[] delegatedFrom, Uri sentBy,
            int lastSequence, DateTime lastDtStamp, string scheduleStatus, ScheduleAgent scheduleAgent)
        {
            if (attendeeAddress == null)
            {
                throw new ArgumentNullException("attendeeAddress");
            }
            this.displayName = displayName ?? string.Empty;
            this.attendeeAddress = attendeeAddress;
            this.type = type;
            this.role = role;
            this.partStatus = partStatus;
            this.rsvp = rsvp;
            this.delegatedTo = delegatedTo;
            this.delegatedFrom = delegatedFrom;
            this.sentBy = sentBy;
            this.lastSequence = lastSequence;
            this.lastDtStamp = lastDtStamp;
            this.scheduleStatus = scheduleStatus;
            this.scheduleAgent = scheduleAgent;
        }

        /// <summary>
        /// Sets ScheduleStatus to an empty string and ScheduleAgent to Server. An attendee built
        /// here is not equal to one built with a null schedule status, because Equals compares the
        /// two strings with !=.
        /// </summary>
        public Attendee(string displayName, Uri attendeeAddress, AttendeeType type, AttendeeRole role,
            AttendeePartStatus partStatus, bool rsvp, Uri[] delegatedTo, Uri[] delegatedFrom, Uri sentBy,
            int lastSequence, DateTime lastDtStamp)
            : this(displayName, attendeeAddress, type, role, partStatus, rsvp, delegatedTo, delegatedFrom, sentBy,
                lastSequence, lastDtStamp, string.Empty, ScheduleAgent.Server)
        {
        }

        /// <summary>
        /// A new attendee: no sequence or stamp seen yet (0 and DateTime.MinValue).
        /// </summary>
        public Attendee(string displayName, Uri attendeeAddress, AttendeeType type, AttendeeRole role,
            AttendeePartStatus partStatus, bool rsvp, Uri[] delegatedTo, Uri[] delegatedFrom, Uri sentBy)
            : this(displayName, attendeeAddress, type, role, partStatus, rsvp, delegatedTo, delegatedFrom, sentBy,
                0, DateTime.MinValue)
        {
        }

        /// <summary>
        /// A new attendee that is not delegated and sent by nobody else.
        /// </summary>
        public Attendee(string displayName, Uri attendeeAddress, AttendeeType type, AttendeeRole role,
            AttendeePartStatus partStatus, bool rsvp)
            : this(displayName, attendeeAddress, type, role, partStatus, rsvp, Array.Empty<Uri>(), Array.Empty<Uri>(), null)
        {
        }

        public string DisplayName
        {
            get
            {
                return this.displayName;
            }
        }
        public Uri AttendeeAddress
        {
            get
            {
                return this.attendeeAddress;
            }
        }

        public AttendeeType Type
        {
            get
            {
                return this.type;
            }
        }

        public AttendeeRole Role
        {
            get
            {
                return this.role;
            }
        }

        public AttendeePartStatus PartStatus
        {
            get
            {
                return this.partStatus;
            }
        }

        public bool Rsvp
        {
            get
            {
                return this.rsvp;
            }
        }

        public Uri[] DelegatedTo
        {
            get
            {
                return this.delegatedTo;
            }
        }

        public Uri[] DelegatedFrom
        {
            get
            {
                return this.delegatedFrom;
            }
        }

        public Uri SentBy
        {
            get
            {
                return this.sentBy;
            }
        }

        public int LastSequence
        {
            get
            {
                return this.lastSequence;
            }
        }

        public DateTime LastDtStamp
        {
            get
            {
                return this.lastDtStamp;
            }
        }
        public string ScheduleStatus
        {
            get
            {
                return this.scheduleStatus;
            }
        }

        public ScheduleAgent ScheduleAgent
        {
            get
            {
                return this.scheduleAgent;
            }
        }

        /// <summary>
        /// Returns this when the new status is unchanged, as judged by AttendeePartStatus.Equals. A
        /// caller can therefore compare references to tell whether a change happened. Otherwise
        /// every other field is carried into a new instance.
        /// </summary>
        public Attendee WithPartStatus(AttendeePartStatus partStatus)
        {
            if (Object.Equals(partStatus, this.PartStatus))
            {
                return this;
            }
            return new Attendee(this.DisplayName, this.AttendeeAddress, this.Type, this.Role, partStatus, this.Rsvp,
                this.DelegatedTo,
                this.DelegatedFrom, this.SentBy, this.LastSequence, this.LastDtStamp, this.ScheduleStatus, this.ScheduleAgent);
        }

        /// <summary>
        /// Follows the same pattern with two values: a new instance is made if either the status or
        /// the Rsvp flag differs. For example, the same status with Rsvp going from true to false
        /// still produces a copy.
        /// </summary>
        public Attendee WithPartStatusAndRsvp(AttendeePartStatus partStatus, bool rsvp)
        {
            if (Object.Equals(partStatus, this.PartStatus) && this.Rsvp == rsvp)
            {
                return this;
            }
            return new Attendee(this.DisplayName, this.AttendeeAddress, this.Type, this.Role, partStatus, rsvp,
                this.DelegatedTo,
                this.DelegatedFrom, this.SentBy, this.LastSequence, this.LastDtStamp, this.ScheduleStatus, this.ScheduleAgent);
        }

        /// <summary>
        /// The unchanged test uses UriCompare.UriEquals, the same helper Equals uses for SentBy, so
        /// the two agree on what counts as the same sender.
        /// </summary>
        public Attendee WithSentBy(Uri sentBy)
        {
            if (UriCompare.UriEquals(sentBy, this.SentBy))
            {
                return this;
            }
            return new Attendee(this.DisplayName, this.AttendeeAddress, this.Type, this.Role, this.PartStatus,
                this.Rsvp, this.DelegatedTo,
                this.DelegatedFrom, sentBy, this.LastSequence, this.LastDtStamp, this.ScheduleStatus, this.ScheduleAgent);
        }

        /// <summary>
        /// Roles compare through AttendeeRole.Equals, so a current Chair role and
        /// AttendeeRole.FromString("1") count as unchanged and this is returned.
        /// </summary>
        public Attendee WithRole(AttendeeRole role)
        {
            if (Object.Equals(role, this.Role))
            {
                return this;
            }
            return new Attendee(this.DisplayName, this.AttendeeAddress, this.Type, role, this.PartStatus, this.Rsvp,
                this.DelegatedTo,
                this.DelegatedFrom, this.SentBy, this.LastSequence, this.LastDtStamp, this.ScheduleStatus, this.ScheduleAgent);
        }
        /// <summary>
        /// The enum values are compared through Object.Equals, and an unchanged agent returns this.
        /// </summary>
        public Attendee WithScheduleAgent(ScheduleAgent agent)
        {
            if (Object.Equals(agent, this.ScheduleAgent))
            {
                return this;
            }
            return new Attendee(this.DisplayName, this.AttendeeAddress, this.Type, this.Role, this.PartStatus, this.Rsvp,
                this.DelegatedTo,
                this.DelegatedFrom, this.SentBy, this.LastSequence, this.LastDtStamp, this.ScheduleStatus, agent);
        }

        /// <summary>
        /// Only the address's OriginalString feeds the hash, so attendees with the same address
        /// text share a bucket whatever their status. The constructor's null check keeps this line
        /// from throwing.
        /// </summary>
        public override int GetHashCode()
        {
            return this.AttendeeAddress.OriginalString.GetHashCode();
        }

        /// <summary>
        /// Fields are checked one at a time, and the method returns false at the first difference.
        /// DelegatedTo and DelegatedFrom take no part, so attendees that differ only in their
        /// delegation lists compare equal. Type, Role and PartStatus compare through their own
        /// Equals overrides.
        /// </summary>
        public override bool Equals(object obj)
        {
            var onlineMeeting = obj as Attendee;
            if (onlineMeeting == null)
            {
                return false;
            }
            // This is an ordinal string comparison, so display names that differ only in case are
            // unequal.
            if (onlineMeeting.DisplayName != this.DisplayName)
            {
                return false;
            }
            if (!UriCompare.UriEquals(this.AttendeeAddress, onlineMeeting.AttendeeAddress))
            {
                return false;
            }
            if (!Object.Equals(this.Type, onlineMeeting.Type))
            {
                return false;
            }
            if (!Object.Equals(this.Role, onlineMeeting.Role))
            {
                return false;
            }
            if (!Object.Equals(this.PartStatus, onlineMeeting.PartStatus))
            {
                return false;
            }
            if (this.Rsvp != onlineMeeting.Rsvp)
            {
                return false;
            }
            if (!UriCompare.UriEquals(this.SentBy, onlineMeeting.SentBy))
            {
                return false;
            }
            if (this.LastSequence != onlineMeeting.LastSequence)
            {
                return false;
            }
            // DateTime != compares ticks and ignores Kind, so a UTC stamp and a local stamp with
            // the same ticks count as equal.
            if (this.LastDtStamp != onlineMeeting.LastDtStamp)
            {
                return false;
            }
            if (this.ScheduleStatus != onlineMeeting.ScheduleStatus)
            {
                return false;
            }
            if (this.ScheduleAgent != onlineMeeting.ScheduleAgent)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Type, Role and PartStatus print through their own ToString, which gives numbers for
        /// standard values; for example, a Chair role shows as 1. A null SentBy prints as nothing
        /// after its label.
        /// </summary>
        public override string ToString()
        {
            return
                $"{this.DisplayName} <{this.AttendeeAddress}> {this.Type} {this.Role} {this.PartStatus} RSVP:{this.Rsvp} SentBy:{this.SentBy} Seq:{this.LastSequence} DtStamp:{this.LastDtStamp} ScheduleStatus:{this.ScheduleStatus} ScheduleAgent:{this.ScheduleAgent}";
        }
    }
}
