using VObject.CalendarProperties;

namespace VObject.CalendarComponents {

    /// <summary>
    /// Represents an observation component, which is either of type
    /// <see cref="Standard"/> or <see cref="Daylight"/> to describe time zone
    /// information.
    /// </summary>
    public abstract class ObservanceComponent : RecurringComponent {

        #region Initialization

        /// <summary>
        /// The name is passed straight to the base, so Standard and Daylight decide which
        /// observance this is.
        /// </summary>
        protected ObservanceComponent(string name)
            : base(name) {
        }

        protected ObservanceComponent(string name, PropertyCollection properties)
            : base(name, properties) {
        }
        #endregion

        #region Properties

        /// <summary>
        /// The time zone name of this component.
        /// </summary>
        public TzName TimezoneName {
            // Read-only; there is no setter, so a TZNAME can only come in through the properties
            // given at construction.
            get { return Properties.Find<TzName>(); }
        }

        /// <summary>
        /// The UTC offset being observed from this component.
        /// </summary>
        public TzOffsetFrom OffsetFrom {
            // Read-only, like the other observance values here.
            get { return Properties.Find<TzOffsetFrom>(); }
        }

        /// <summary>
        /// The UTC offset being observed after this component.
        /// </summary>
        public TzOffsetTo OffsetTo {
            get { return Properties.Find<TzOffsetTo>(); }
        }

        /// <summary>
        /// The comment of this component.
        /// </summary>
        public Comment Comment {
            // Returns only the first COMMENT that Find locates, even though ScheduleComponent
            // exposes all of them.
            get { return Properties.Find<Comment>(); }
        }
        #endregion
    }
}
