using System;
using System.Collections.Generic;

namespace VObject.CalendarComponents {

    /// <summary>
    /// Represents a recurring component, in other words a component which can
    /// repeat given information for a while in the future.
    /// </summary>
    public abstract class RecurringComponent : Component {

        #region Initialization

        /// <summary>
        /// Constructors are protected because only concrete components set the component name.
        /// </summary>
        protected RecurringComponent(string name)
            : base(name) {
        }

        protected RecurringComponent(string name, PropertyCollection properties)
            : base(name, properties) {
        }
        #endregion

        #region Properties

        /// <summary>
        /// The starting date and time of this component.
        /// </summary>
        public CalendarProperties.DtStart Start {
            get { return Properties.Find<CalendarProperties.DtStart>(); }
            set { Properties.Replace("DTSTART", value); }
        }

        /// <summary>
        /// The recurrence rule for this component.
        /// </summary>
        public CalendarProperties.RRule RecurrenceRule {
            get { return Properties.Find<CalendarProperties.RRule>(); }
            // Replaces by the name RRULE, so at most one rule is kept after a set.
            set { Properties.Replace("RRULE", value); }
        }

        /// <summary>
        /// The dates when this component reoccurs.
        /// </summary>
        public IEnumerable<CalendarProperties.RDate> RecurrenceDates {
            // Every RDATE is returned and there is no setter, because several may legitimately be
            // present.
            get { return Properties.FindAll<CalendarProperties.RDate>(); }
        }

        /// <summary>
        /// The dates when the recurrence doesn't occur.
        /// </summary>
        public IEnumerable<CalendarProperties.ExDate> ExceptionDates {
            // Like RecurrenceDates, this returns every EXDATE and cannot be set.
            get { return Properties.FindAll<CalendarProperties.ExDate>(); }
        }
        #endregion
    }
}
