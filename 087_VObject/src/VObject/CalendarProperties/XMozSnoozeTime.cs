using System;
using VObject.Properties;

namespace VObject.CalendarProperties
{
    /// <summary>
    /// Mozilla Date-Time marking next snooze time.
    /// </summary>
    public class XMozSnoozeTime : UtcDateTimeProperty
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="XMozSnoozeTime"/> class, setting the value.
        /// </summary>
        /// <param name="dateTime"><see cref="System.DateTime"/> to insert into the property.</param>
        public XMozSnoozeTime(DateTime dateTime) : base("X-MOZ-SNOOZE-TIME", dateTime) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="XMozSnoozeTime"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="dateTime"><see cref="System.DateTime"/> to insert into the property.</param>
        public XMozSnoozeTime(ParameterCollection parameters, DateTime dateTime) : base("X-MOZ-SNOOZE-TIME", parameters, dateTime) { }
        /// <summary>
        /// Initialises a new instance of the <see cref="XMozSnoozeTime"/> class, setting the value.
        /// </summary>
        /// <param name="parameters">Parameter collection to use.</param>
        /// <param name="value">Value to insert into the property.</param>
        public XMozSnoozeTime(ParameterCollection parameters, Value value) : base("X-MOZ-SNOOZE-TIME", parameters, value) { }
    }
}
