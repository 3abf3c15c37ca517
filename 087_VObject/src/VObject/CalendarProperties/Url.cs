using System;
using VObject.Properties;

namespace VObject.CalendarProperties
{
    /// <summary>
    /// The event's URL.
    /// </summary>
    public class Url : UrlProperty
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="Url"/> class, setting the value.
        /// </summary>
        /// <param name="value">Value to insert into the property.</param>
        public Url(Uri value) : base("URL", value) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="Url"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="value">Value to insert into the property.</param>
        public Url(ParameterCollection parameters, Uri value) : base("URL", parameters, value) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="Url"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="value">Value to insert into the property.</param>
        public Url(ParameterCollection parameters, Value value) : base("URL", parameters, value) { }
    }
}
