using System;

namespace VObject.CalendarComponents {

    /// <summary>
    /// Represents time zone information.
    /// </summary>
    public class TimeZone : Component {

        #region Initialization

        /// <summary>
        /// Instantiates a new component.
        /// </summary>
        public TimeZone()
            : base("VTIMEZONE") {
        }

        /// <summary>
        /// Instantiates a new component, based on given properties.
        /// </summary>
        public TimeZone(PropertyCollection properties)
            : base("VTIMEZONE", properties) {
        }

        /// <summary>
        /// Returns an empty VTIMEZONE; the base class copies its properties.
        /// </summary>
        protected override Component CloneComponent() {
            return new TimeZone();
        }
        #endregion

        #region Properties

        /// <summary>
        /// The identifier of this time zone.
        /// </summary>
        public CalendarProperties.TzId Id {
            get { return Properties.Find<CalendarProperties.TzId>(); }
            // Replaces by the name TZID, so only one identifier remains after a set.
            set { Properties.Replace("TZID", value); }
        }
        #endregion
    }
}
