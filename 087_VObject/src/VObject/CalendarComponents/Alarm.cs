using VObject.CalendarProperties;

namespace VObject.CalendarComponents {
    /// <summary>
    /// Represents an alarm.
    /// </summary>
    /// <remarks>
    /// This alarm class is not based on events. However, all alarms should
    /// have a relation to an event or a to-do.
    /// </remarks>
    public class Alarm : Component {

        #region Initialization

        /// <summary>
        /// Instantiates a new alarm.
        /// </summary>
        public Alarm()
            : base("VALARM") {
        }

        /// <summary>
        /// Instantiates a new alarm, based on given properties.
        /// </summary>
        public Alarm(PropertyCollection properties)
            : base("VALARM", properties) {
        }

        /// <summary>
        /// Returns an empty alarm of the same type; the base class is expected to copy the
        /// properties, so only the concrete type is decided here.
        /// </summary>
        protected override Component CloneComponent() {
            return new Alarm();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The action of this alarm.
        /// </summary>
        /// <remarks>
        /// Legal values are AUDIO, DISPLAY, and EMAIL.
        /// </remarks>
        public Action Action {
            // Returns null when no ACTION property is present.
            get { return Properties.Find<Action>(); }
            // Replace works by property name, so an existing ACTION is swapped rather than a
            // second one added.
            set { Properties.Replace("ACTION", value); }
        }

        /// <summary>
        /// The trigger of this alarm.
        /// </summary>
        public Trigger Trigger {
            // Returns null when the alarm has no TRIGGER property.
            get { return Properties.Find<Trigger>(); }
            set { Properties.Replace("TRIGGER", value); }
        }

        /// <summary>
        /// The duration of this alarm.
        /// </summary>
        public Duration Duration {
            // Returns null when no DURATION property is present.
            get { return Properties.Find<Duration>(); }
            set { Properties.Replace("DURATION", value); }
        }

        /// <summary>
        /// The number of times this alarm repeats itself.
        /// </summary>
        public Repeat Repeat {
            // Returns null when no REPEAT property is present.
            get { return Properties.Find<Repeat>(); }
            set { Properties.Replace("REPEAT", value); }
        }

        /// <summary>
        /// The description of this alarm.
        /// </summary>
        public Description Description {
            get { return Properties.Find<Description>(); }
            set { Properties.Replace("DESCRIPTION", value); }
        }

        /// <summary>
        /// The time this alarm has been acknowledged.
        /// </summary>
        public Acknowledged Acknowledged {
            get { return Properties.Find<Acknowledged>(); }
            // Replaces by the name ACKNOWLEDGED, which must match the name the Acknowledged
            // property carries for the getter to find it again.
            set { Properties.Replace("ACKNOWLEDGED", value); }
        }
        #endregion
    }
}
