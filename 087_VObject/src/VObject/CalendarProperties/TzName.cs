using VObject.Properties;

namespace VObject.CalendarProperties
{
    /// <summary>
    /// The localised name of a timezone.
    /// </summary>
    public class TzName : TextProperty
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="TzName"/> class, setting the value.
        /// </summary>
        /// <param name="value">Value to insert into the property.</param>
        public TzName(string value) : base("TZNAME", value) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="TzName"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="value">Value to insert into the property.</param>
        public TzName(ParameterCollection parameters, string value) : base("TZNAME", parameters, value) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="TzName"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="value">Value to insert into the property.</param>
        public TzName(ParameterCollection parameters, Value value) : base("TZNAME", parameters, value) { }
    }
}
