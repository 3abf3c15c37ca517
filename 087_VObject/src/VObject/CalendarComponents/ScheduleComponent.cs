using System;
using System.Collections.Generic;

namespace VObject.CalendarComponents {

    /// <summary>
    /// Represents a component which can be planned, such as an
    /// <see cref="Event"/> or a <see cref="Todo"/>.
    /// </summary>
    public abstract class ScheduleComponent : RecurringComponent {

        #region Initialization

        protected ScheduleComponent(string name)
            : base(name) {
        }

        protected ScheduleComponent(string name, PropertyCollection properties)
            : base(name, properties) {
        }
        #endregion

        #region Properties

        /// <summary>
        /// The time this schedule component is created.
        /// </summary>
        public CalendarProperties.DtStamp Stamp {
            get { return Properties.Find<CalendarProperties.DtStamp>(); }
            set { Properties.Replace("DTSTAMP", value); }
        }

        /// <summary>
        /// The unique identifier of this component.
        /// </summary>
        public CalendarProperties.Uid Uid {
            get { return Properties.Find<CalendarProperties.Uid>(); }
            set { Properties.Replace("UID", value); }
        }

        /// <summary>
        /// The class of this component, either Public, Private, or
        /// Confidential.
        /// </summary>
        public CalendarProperties.Class Class {
            get { return Properties.Find<CalendarProperties.Class>(); }
            set { Properties.Replace("CLASS", value); }
        }

        /// <summary>
        /// The date and time this component is created.
        /// </summary>
        public CalendarProperties.Created Created {
            get { return Properties.Find<CalendarProperties.Created>(); }
            set { Properties.Replace("CREATED", value); }
        }

        /// <summary>
        /// The description of this component.
        /// </summary>
        public CalendarProperties.Description Description {
            get { return Properties.Find<CalendarProperties.Description>(); }
            set { Properties.Replace("DESCRIPTION", value); }
        }

        /// <summary>
        /// The HTML description of this component.
        /// </summary>
        public CalendarProperties.AlternateDescription HtmlDescription {
            get {
                // Any X-ALT-DESC is found first; it only counts as the HTML description when its
                // FMTTYPE is text/html.
                CalendarProperties.AlternateDescription result = Properties.Find<CalendarProperties.AlternateDescription>();
                
                // The format type is compared case-insensitively, and a missing FMTTYPE yields
                // null rather than throwing.
                if (result != null &&
                    result.Parameters.Find<CalendarParameters.FmtType>()?.Value.Equals("text/html", StringComparison.InvariantCultureIgnoreCase) == true)
                    return result;
                else
                    return null;
            }

            set {
                // The setter tags the value as text/html before storing it, so the getter will
                // recognise it, and a null value skips the tagging. A value that already has an
                // FMTTYPE gets another one added.
                value?.Parameters.Add(new CalendarParameters.FmtType("text/html"));
                // Replaces by the name X-ALT-DESC, so setting null here clears the alternate
                // description whatever its format.
                Properties.Replace("X-ALT-DESC", value);
            }
        }

        /// <summary>
        /// The geographical position of this event.
        /// </summary>
        public CalendarProperties.Geo Geo {
            // Returns null when the component has no GEO property.
            get { return Properties.Find<CalendarProperties.Geo>(); }
            set { Properties.Replace("GEO", value); }
        }

        /// <summary>
        /// The time when this component is last modified.
        /// </summary>
        public CalendarProperties.LastModified LastModified {
            get { return Properties.Find<CalendarProperties.LastModified>(); }
            set { Properties.Replace("LAST-MODIFIED", value); }
        }

        /// <summary>
        /// The location of this component.
        /// </summary>
        public CalendarProperties.Location Location {
            get { return Properties.Find<CalendarProperties.Location>(); }
            set { Properties.Replace("LOCATION", value); }
        }

        /// <summary>
        /// The organizer (or owner) of this component.
        /// </summary>
        public CalendarProperties.Organizer Organizer {
            get { return Properties.Find<CalendarProperties.Organizer>(); }
            set { Properties.Replace("ORGANIZER", value); }
        }

        /// <summary>
        /// The priority of this component.
        /// </summary>
        public CalendarProperties.Priority Priority {
            get { return Properties.Find<CalendarProperties.Priority>(); }
            set { Properties.Replace("PRIORITY", value); }
        }

        /// <summary>
        /// The revision number of this component.
        /// </summary>
        /// <remarks>
        /// The revision number should increment each time a component is
        /// revised.
        /// </remarks>
        public CalendarProperties.Sequence Sequence {
            // Nothing here increments the sequence; callers must set a higher value themselves on
            // each revision.
            get { return Properties.Find<CalendarProperties.Sequence>(); }
            set { Properties.Replace("SEQUENCE", value); }
        }

        /// <summary>
        /// The status of this component.
        /// </summary>
        public CalendarProperties.Status Status {
            get { return Properties.Find<CalendarProperties.Status>(); }
            set { Properties.Replace("STATUS", value); }
        }

        /// <summary>
        /// The summary of this component.
        /// </summary>
        public CalendarProperties.Summary Summary {
            get { return Properties.Find<CalendarProperties.Summary>(); }
            set { Properties.Replace("SUMMARY", value); }
        }

        /// <summary>
        /// The URL of this component.
        /// </summary>
        public CalendarProperties.Url Url {
            // Read-only; a URL only comes from the properties supplied at construction.
            get { return Properties.Find<CalendarProperties.Url>(); }
        }

        /// <summary>
        /// The revision to take into account for this component when
        /// recurrence rules are in place.
        /// </summary>
        public CalendarProperties.RecurrenceId RecurrenceId {
            get { return Properties.Find<CalendarProperties.RecurrenceId>(); }
            // Replaces by the name RECURRENCE-ID, so at most one is kept.
            set { Properties.Replace("RECURRENCE-ID", value); }
        }

        /// <summary>
        /// The duration of this component.
        /// </summary>
        public CalendarProperties.Duration Duration {
            get { return Properties.Find<CalendarProperties.Duration>(); }
            set { Properties.Replace("DURATION", value); }
        }

        /// <summary>
        /// The attachments of this component.
        /// </summary>
        public IEnumerable<CalendarProperties.Attach> Attachments {
            // Every ATTACH is returned, and attachments cannot be set through this member.
            get { return Properties.FindAll<CalendarProperties.Attach>(); }
        }

        /// <summary>
        /// The atendees of this component.
        /// </summary>
        public IEnumerable<CalendarProperties.Attendee> Attendees {
            // Every ATTENDEE is returned, and attendees cannot be set through this member.
            get { return Properties.FindAll<CalendarProperties.Attendee>(); }
        }

        /// <summary>
        /// The comments of this component.
        /// </summary>
        public IEnumerable<CalendarProperties.Comment> Comments {
            get { return Properties.FindAll<CalendarProperties.Comment>(); }
        }

        /// <summary>
        /// The contact information of this component.
        /// </summary>
        public IEnumerable<CalendarProperties.Contact> Contacts {
            get { return Properties.FindAll<CalendarProperties.Contact>(); }
        }
        #endregion
    }
}
