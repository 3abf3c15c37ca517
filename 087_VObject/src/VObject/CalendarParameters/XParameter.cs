namespace VObject.CalendarParameters {
    /// <summary>
    /// Represents a non-standard parameter.
    /// </summary>
    public class XParameter : Parameter {
        /// <summary>
        /// The parameter name is passed to the base while the value is kept here, stored as given
        /// and never checked.
        /// </summary>
        private string value;

        /// <summary>
        /// Instantiates a new non-standard parameter.
        /// </summary>
        public XParameter(string name, string value)
            : base(name) {
            this.value = value;
        }

        public override string Value {
            get { return value; }
        }
    }

}
