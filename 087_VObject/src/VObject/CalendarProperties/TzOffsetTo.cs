using System;
using VObject.Properties;

namespace VObject.CalendarProperties
{
    /// <summary>
    /// The destination timezone offest.
    /// </summary>
    public class TzOffsetTo : UtcOffsetProperty
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="TzOffsetTo"/> class, setting the value.
        /// </summary>
        /// <param name="utcOffset">Value to insert into the property.</param>
        public TzOffsetTo(TimeSpan utcOffset) : base("TZOFFSETTO", utcOffset) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="TzOffsetTo"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="utcOffset">Value to insert into the property.</param>
        public TzOffsetTo(ParameterCollection parameters, TimeSpan utcOffset) : base("TZOFFSETTO", parameters, utcOffset) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="TzOffsetTo"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="value">Value to insert into the property.</param>
        public TzOffsetTo(ParameterCollection parameters, Value value) : base("TZOFFSETTO", parameters, value) { }
    }
}
