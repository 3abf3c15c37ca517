using System;
using VObject.Properties;

namespace VObject.CalendarProperties
{
    /// <summary>
    /// The URL to the timezone information.
    /// </summary>
    public class TzUrl : UrlProperty
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="TzUrl"/> class, setting the value.
        /// </summary>
        /// <param name="value">Value to insert into the property.</param>
        public TzUrl(Uri value) : base("TZURL", value) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="TzUrl"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="value">Value to insert into the property.</param>
        public TzUrl(ParameterCollection parameters, Uri value) : base("TZURL", parameters, value) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="TzUrl"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="value">Value to insert into the property.</param>
        public TzUrl(ParameterCollection parameters, Value value) : base("TZURL", parameters, value) { }
    }
}
