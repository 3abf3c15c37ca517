using System;

using VObject.CalendarProperties;

namespace VObject.CalendarComponents {
    /// <summary>
    /// Represents free/busy information.
    /// </summary>
    public class FreeBusy : Component {

        #region Initialization

        /// <summary>
        /// Instantiates a new free/busy component.
        /// </summary>
        public FreeBusy()
            : base("VFREEBUSY") {
        }

        /// <summary>
        /// Instantiates a new free/busy component, based on given
        /// properties.
        /// </summary>
        public FreeBusy(PropertyCollection properties)
            : base("VFREEBUSY", properties) {
        }

        /// <summary>
        /// Returns an empty VFREEBUSY; the base class copies the properties.
        /// </summary>
        protected override Component CloneComponent() {
            return new FreeBusy();
        }
        #endregion

        #region Properties

        /// <summary>
        /// The time this free/busy information was created.
        /// </summary>
        public DtStamp Stamp {
            // The same lookups as on ScheduleComponent, declared again here because FreeBusy
            // derives straight from Component.
            get { return Properties.Find<DtStamp>(); }
            set { Properties.Replace("DTSTAMP", value); }
        }

        /// <summary>
        /// The unique identifier of this component.
        /// </summary>
        public Uid Uid {
            get { return Properties.Find<Uid>(); }
            set { Properties.Replace("UID", value); }
        }

        /// <summary>
        /// The starting date and time of this component.
        /// </summary>
        public DtStart Start {
            get { return Properties.Find<DtStart>(); }
            // Replaces by the name DTSTART, so at most one start survives a set.
            set { Properties.Replace("DTSTART", value); }
        }

        /// <summary>
        /// The ending date and time of this component.
        /// </summary>
        public DtEnd End {
            get { return Properties.Find<DtEnd>(); }
            set { Properties.Replace("DTEND", value); }
        }
        #endregion
    }
}
