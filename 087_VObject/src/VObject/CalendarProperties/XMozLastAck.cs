using System;
using VObject.Properties;

namespace VObject.CalendarProperties
{
    /// <summary>
    /// Mozilla Date-Time marking last acknowledgement.
    /// </summary>
    public class XMozLastAck : UtcDateTimeProperty
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="XMozLastAck"/> class, setting the value.
        /// </summary>
        /// <param name="dateTime"><see cref="System.DateTime"/> to insert into the property.</param>
        public XMozLastAck(DateTime dateTime) : base("X-MOZ-LASTACK", dateTime) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="XMozLastAck"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="dateTime"><see cref="System.DateTime"/> to insert into the property.</param>
        public XMozLastAck(ParameterCollection parameters, DateTime dateTime) : base("X-MOZ-LASTACK", parameters, dateTime) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="XMozLastAck"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="value">Value to insert into the property.</param>
        public XMozLastAck(ParameterCollection parameters, Value value) : base("X-MOZ-LASTACK", parameters, value) { }
    }
}
