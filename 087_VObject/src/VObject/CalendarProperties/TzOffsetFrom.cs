using System;
using VObject.Properties;

namespace VObject.CalendarProperties
{
    /// <summary>
    /// The timezone's origin offset.
    /// </summary>
    public class TzOffsetFrom : UtcOffsetProperty
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="TzOffsetFrom"/> class, setting the value.
        /// </summary>
        /// <param name="utcOffset">Value to insert into the property.</param>
        public TzOffsetFrom(TimeSpan utcOffset) : base("TZOFFSETFROM", utcOffset) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="TzOffsetFrom"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="utcOffset">Value to insert into the property.</param>
        public TzOffsetFrom(ParameterCollection parameters, TimeSpan utcOffset) : base("TZOFFSETFROM", parameters, utcOffset) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="TzOffsetFrom"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="value">Value to insert into the property.</param>
        public TzOffsetFrom(ParameterCollection parameters, Value value) : base("TZOFFSETFROM", parameters, value) { }
    }
}
