using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.VObject.SharedParameters;

namespace RenriVel.VObject.CalendarComponents
{
    using RenriVel.VObject.CalendarProperties;
    public abstract class ScheduleComponent : RecurringComponent
    {
        protected ScheduleComponent(string name)
            : base(name)
        {

        }

        protected ScheduleComponent(string name, PropertyCollection properties)
            : base(name, properties)
        {

        }

        public DtStamp Stamp
        {
            get => Properties.Find<DtStamp>();
            set => Properties.Replace("DTSTAMP", value);
        }

        public Uid Uid
        {
            get => Properties.Find<Uid>();
            set => Properties.Replace("UID", value);
        }

        public Class Class
        {
            get => Properties.Find<Class>();
            set => Properties.Replace("CLASS", value);
        }

        public Created Created
        {
            get => Properties.Find<Created>();
            set => Properties.Replace("CREATED", value);
        }

        public Description Description
        {
            get => Properties.Find<Description>();
            set => Properties.Replace("DESCRIPTION", value);
        }

        public AlternateDescription HtmlDescription
        {
            get
            {
                AlternateDescription component = Properties.Find<AlternateDescription>();
                // The stored X-ALT-DESC is returned only when its FmtType parameter equals
                // "text/html" ignoring case, so "TEXT/HTML" matches. A "text/plain" value, a
                // property without FmtType, or no property at all yields null.
                if (component?.Parameters.Find<FmtType>()?.Value.
                    Equals("text/html", StringComparison.InvariantCultureIgnoreCase) == true)
                {
                    return component;
                }

                return null;
            }
            set
            {
                // The caller's own object is tagged with a text/html FmtType before it is stored,
                // so the getter will recognise it later. A null value skips the tagging and is
                // passed straight to Replace.
                value?.Parameters.Add(new FmtType("text/html"));
                
                Properties.Replace("X-ALT-DESC", value);
            }
        }

        public Geo Geo
        {
            get => Properties.Find<Geo>();
            set => Properties.Replace("GEO", value);
        }

        public LastModified LastModified
        {
            get => Properties.Find<LastModified>();
            set => Properties.Replace("LAST-MODIFIED", value);
        }

        public Location Location
        {
            get => Properties.Find<Location>();
            set => Properties.Replace("LOCATION", value);
        }

        public Organizer Organizer
        {
            get => Properties.Find<Organizer>();
            set => Properties.Replace("ORGANIZER", value);
        }

        public Priority Priority
        {
            get => Properties.Find<Priority>();
            set => Properties.Replace("PRIORITY", value);
        }

        public Sequence Sequence
        {
            get => Properties.Find<Sequence>();
            set => Properties.Replace("SEQUENCE", value);
        }

        public Status Status
        {
            get => Properties.Find<Status>();
            set => Properties.Replace("STATUS", value);
        }

        public Summary Summary
        {
            get => Properties.Find<Summary>();
            set => Properties.Replace("SUMMARY", value);
        }

        /// <summary>
        /// Read-only: there is no setter, so URL cannot be assigned through this class.
        /// </summary>
        public Url Url
        {
            get => Properties.Find<Url>();
        }

        public RecurrenceId RecurrenceId
        {
            get => Properties.Find<RecurrenceId>();
            set => Properties.Replace("RECURRENCE-ID", value);
        }

        public Duration Duration
        {
            get => Properties.Find<Duration>();
            set => Properties.Replace("DURATION", value);
        }

        /// <summary>
        /// This and the other multi-valued properties below are exposed read-only as the sequences
        /// FindAll&lt;T&gt; returns.
        /// </summary>
        public IEnumerable<Attach> Attachments
        {
            get => Properties.FindAll<Attach>();
        }

        public IEnumerable<Attendee> Attendees
        {
            get => Properties.FindAll<Attendee>();
        }

        public IEnumerable<Comment> Comments
        {
            get => Properties.FindAll<Comment>();
            // Only the first comment in the sequence is stored and the rest are dropped. An empty
            // sequence passes null to Replace, and a null sequence makes FirstOrDefault throw
            // ArgumentNullException.
            set => Properties.Replace("COMMENT", value.FirstOrDefault());
        }

        public IEnumerable<Contact> Contacts
        {
            get => Properties.FindAll<Contact>();
        }

        public XRenriVelOnlineMeeting OnlineMeeting
        {
            get => Properties.Find<XRenriVelOnlineMeeting>();
            set => Properties.Replace("X-RENRIVEL-ONLINE-MEETING", value);
        }

        public XIceWarpMeetingUrl IceWarpOnlineMeetingUrl
        {
            get => Properties.Find<XIceWarpMeetingUrl>();
            set => Properties.Replace("X-ICEWARP-MEETING-URL", value);
        }

        public IEnumerable<Categories> Categories
        {
            get => Properties.FindAll<Categories>();
        }

        public IEnumerable<RequestStatus> RequestStatuses
        {
            get => Properties.FindAll<RequestStatus>();
        }

        public IEnumerable<RelatedTo> RelatedTo
        {
            get => Properties.FindAll<RelatedTo>();
        }

        public IEnumerable<Resources> Resources
        {
            get => Properties.FindAll<Resources>();
        }
    }
}
