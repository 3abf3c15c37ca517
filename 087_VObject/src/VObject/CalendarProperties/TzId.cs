using VObject.Properties;

namespace VObject.CalendarProperties
{
    /// <summary>
    /// An ID of a timezone.
    /// </summary>
    public class TzId : TextProperty
    {
        /// <summary>
        /// Creates a new instance of the <see cref="TzId"/> class, setting the value.
        /// </summary>
        /// <param name="timeZoneId">Value to insert into the property.</param>
        public TzId(string timeZoneId) : base("TZID", timeZoneId) { }
        /// <summary>
        /// Creates a new instance of the <see cref="TzId"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="timeZoneId">Value to insert into the property.</param>
        public TzId(ParameterCollection parameters, string timeZoneId) : base("TZID", parameters, timeZoneId) { }
        /// <summary>
        /// Creates a new instance of the <see cref="TzId"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="value">Value to insert into the property.</param>
        public TzId(ParameterCollection parameters, Value value) : base("TZID", parameters, value) { }
    }
}
