namespace VObject.CalendarComponents {

    /// <summary>
    /// Represents daylight saving information.
    /// </summary>
    public class Daylight : ObservanceComponent {

        #region Initialization

        /// <summary>
        /// Instantiates a new component.
        /// </summary>
        public Daylight()
            : base("DAYLIGHT") {
        }

        /// <summary>
        /// Instantiates a new component, based on given properties.
        /// </summary>
        public Daylight(PropertyCollection properties)
            : base("DAYLIGHT", properties) {
        }

        /// <summary>
        /// Returns an empty DAYLIGHT component; copying the properties is left to the base clone.
        /// </summary>
        protected override Component CloneComponent() {
            return new Daylight();
        }
        #endregion
    }
}
