using System;

using VObject.CalendarProperties;

namespace VObject.CalendarComponents {
    /// <summary>
    /// Represents a to-do.
    /// </summary>
    public class Todo : ScheduleComponent {

        #region Initialization

        /// <summary>
        /// Instantiates a new to-do.
        /// </summary>
        public Todo()
            : base("VTODO") {
        }

        /// <summary>
        /// Instantiates a new to-do, based on given properties.
        /// </summary>
        public Todo(PropertyCollection properties)
            : base("VTODO", properties) {
        }

        /// <summary>
        /// Returns an empty VTODO; the base class copies its properties.
        /// </summary>
        protected override Component CloneComponent() {
            return new Todo();
        }
        #endregion

        #region Properties

        /// <summary>
        /// The due date of this to-do.
        /// </summary>
        public Due Due {
            // Returns null when the to-do has no DUE property.
            get { return Properties.Find<Due>(); }
            set { Properties.Replace("DUE", value); }
        }

        /// <summary>
        /// The number of percent this task has been completed.
        /// </summary>
        public PercentComplete PercentComplete {
            get { return Properties.Find<PercentComplete>(); }
            // Replaces by the name PERCENT-COMPLETE, so at most one value is kept after a set.
            set { Properties.Replace("PERCENT-COMPLETE", value); }
        }

        /// <summary>
        /// The time and date when this to-do has been completed.
        /// </summary>
        public Completed Completed {
            get { return Properties.Find<Completed>(); }
            // Replaces by the name COMPLETED, so at most one completion time is kept.
            set { Properties.Replace("COMPLETED", value); }
        }
        #endregion
    }
}
