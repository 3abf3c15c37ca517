using System;

using VObject.CalendarProperties;

namespace VObject.CalendarComponents {
    /// <summary>
    /// Represents an event.
    /// </summary>
    public class Event : ScheduleComponent {

        #region Initialization

        /// <summary>
        /// Instantiates a new event.
        /// </summary>
        public Event()
            : base("VEVENT") {
        }

        /// <summary>
        /// Instantiates a new event, based on given properties.
        /// </summary>
        public Event(PropertyCollection properties)
            : base("VEVENT", properties) {
        }

        /// <summary>
        /// Returns an empty VEVENT; the base class fills in the copied properties.
        /// </summary>
        protected override Component CloneComponent() {
            return new Event();
        }
        #endregion

        #region Properties

        /// <summary>
        /// The ending date and time of this event.
        /// </summary>
        public DtEnd End {
            // Returns null when the event has no DTEND property.
            get { return Properties.Find<DtEnd>(); }
            set { Properties.Replace("DTEND", value); }
        }

        /// <summary>
        /// The transparency of this event.
        /// </summary>
        /// <remarks>
        /// Legal values are "Opaque" and "Transparent".
        /// </remarks>
        public Transp Transparency {
            // The property name is TRANSP, not the longer member name, so lookups and replacements
            // stay keyed on TRANSP.
            get { return Properties.Find<Transp>(); }
            set { Properties.Replace("TRANSP", value); }
        }
        #endregion
    }
}
