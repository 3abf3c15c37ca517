namespace VObject.CalendarComponents {

    /// <summary>
    /// Represents standard saving information.
    /// </summary>
    public class Standard : ObservanceComponent {

        #region Initialization

        /// <summary>
        /// Instantiates a new component.
        /// </summary>
        public Standard()
            : base("STANDARD") {
        }

        /// <summary>
        /// Instantiates a new component, based on given properties.
        /// </summary>
        public Standard(PropertyCollection properties)
            : base("STANDARD", properties) {
        }

        /// <summary>
        /// Returns an empty STANDARD component; the base clone copies the properties.
        /// </summary>
        protected override Component CloneComponent() {
            return new Standard();
        }
        #endregion
    }
}
